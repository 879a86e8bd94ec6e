/*
 * Reads and writes the single time step, in seconds, that the tracer kinetics share, stored in
 * TracerModule.ControlData.KineticTimeStep. The card is written, and its data line read, only when
 * at least one tracer class exists.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Extensions;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    /// <summary>
    /// Source file EFDC.for ... This subroutine, READINP_C46G, reads the shared time step for all tracers kinetics 
    /// simulations (DYESTEPW).
    /// </summary>
    public class CardC46G : EfdcCard
    {
        public override string CardId => "C46G";

        public override bool ShouldWrite(Model model, Constants.Enums.InputFormat fileFormat)
        {
            return (!model.IsEFDC_GVC) && (model.TracerModule.ClassCount > 0);
        }

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C46G DYE KINETIC TIME STEPS");
            sw.WriteLine("*");
            sw.WriteLine("*    DYESTEPW:  TIME STEP IN SECONDS FOR DYE KINETICS IN WATER COLUMN AND BED");
            sw.WriteLine("*");
            sw.WriteLine("C46G  STEPW");
            return sw.ToString();
        }
        
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var pstr = new string[0];
            string tstr = "";
            int n;
            var j = 0;

            string card = ctx.Lines[ctx.Index];

            // With no tracer classes, the data line is not consumed and ctx.Index stays on the
            // card line, yet j stays 0, so the card is still checked in.
            if (model.TracerModule.ClassCount > 0)
            {
                n = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out pstr, out tstr);

                // A line with no fields logs code (1, 1); a value that makes ParseTo throw logs
                // code (1, 2).
                if (n >= 1)
                {
                    try
                    {
                        model.TracerModule.ControlData.KineticTimeStep = pstr[0].ParseTo(0.0F);
                    }
                    catch
                    {
                        j = 1;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                    }
                }
                else
                {
                    j = 1;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                }
            }

            if (j == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var model = ctx.Model;
            var write = ctx.Writer;

            var wa = 7;
            var v1a = MasterWrite.FormatExpG(wa);

            // The indent and the width-7 format are joined into one format string, so the step is
            // the only value on the line.
            write.Write(MasterWrite.formatIndent + v1a, model.TracerModule.ControlData.KineticTimeStep);
            write.WriteLine();
        }
    }
}
