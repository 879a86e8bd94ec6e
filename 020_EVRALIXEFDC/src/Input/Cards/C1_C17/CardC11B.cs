/*
 * Converts section C11B, the corner-cell bed stress correction settings, between text and three
 * values on the model's two-time-level CornerStressCorrection object. GetHeader supplies the
 * comment block and column titles. Read takes the title line at ctx.Index and parses the line
 * after it. Write emits the three values on one line in the order Read expects them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Constants = EVRALIX.EFDC.Constants;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC11B : EfdcCard
    {
        public override string CardId => "C11B";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C11B CORNER CELL BOTTOM STRESS CORRECTION OPTIONS (2TL ONLY)");
            sw.WriteLine("*");

            sw.WriteLine("*    ISCORTBC: 1 TO CORRECT BED STRESS AVERAGING TO CELL CENTERS IN CORNERS");
            sw.WriteLine("*              2 TO USE SPATIALLY VARYING CORRECTION FOR CELLS IN CORNERC.INP");

            sw.WriteLine("*   ISCORTBCD: 1 WRITE DIAGNOSTICS EVERY NSPTC TIME STEPS (NOT USED)");
            sw.WriteLine("*    FSCORTBC: CORRECTION FACTOR, 0.0 GE FSCORTBC LE 1.0");
            sw.WriteLine("*              1.0 = NO CORRECTION, 0.0 = MAXIMUM CORRECTION, 0.5 SUGGESTED");
            sw.WriteLine("*");

            // Read looks for ISCORTBC and FSCORTBC in the title line it is given, so a title
            // without either name makes Read keep all three values at zero.
            sw.WriteLine("C11B ISCORTBC ISCORTBCD  FSCORTBC");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            // The title line is kept so its field names can be checked; the pre-increment leaves
            // ctx.Index on the data line when Read returns.
            string line = ctx.Lines[ctx.Index];
            int pCnt = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] pLines, out string errorMessage);
            int hitCount = 0;

            var csc = model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.CornerStressCorrection;
            // Reset to zero first: if the title lacks a field name, all three values stay zero and
            // the section is still checked in with no error.
            csc.Option = 0;
            csc.Diagnostics = 0;
            csc.Factor = 0.0;


            // Fewer than three fields logs code 1 and a parse exception logs code 2; either one
            // skips the check-in below.
            if (pCnt >= 3)
            {
                try
                {
                    if (line.Contains("ISCORTBC") && line.Contains("FSCORTBC"))
                    {
                        // Each parse gets the value just reset to zero as its second argument.
                        csc.Option = Parse.ParseInt(pLines[0], csc.Option);
                        csc.Diagnostics = Parse.ParseInt(pLines[1], csc.Diagnostics);
                        csc.Factor = Parse.ParseDblSafe(pLines[2], csc.Factor);
                    }
                }
                catch (Exception eX)
                {
                    hitCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                }
            }
            else
            {
                hitCount++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
            }


            if (hitCount == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter writer = ctx.Writer;
            HydrodynamicModule hydroModule = ctx.Model.HydroModule;

            // Each column is nine characters wide: two integers, then the factor in the
            // exponential/G format.
            int iLen = 9;
            string fmtInt = MasterWrite.FormatInt(iLen);
            string fmtExpG = MasterWrite.FormatExpG(iLen);

            var csc = hydroModule.ControlData.SolutionMethod.TwoTimeLevel.CornerStressCorrection;
            writer.Write(MasterWrite.formatIndent + fmtInt, csc.Option);
            writer.Write(fmtInt, csc.Diagnostics);
            writer.Write(fmtExpG, csc.Factor);
            writer.WriteLine();
        }
    }
}
