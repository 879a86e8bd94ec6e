/*
 * Reads the control line for drifters and Lagrangian particles into a newly created LPTModule, and
 * writes back only its activation flag. Read replaces any existing module, sets ISPD from the
 * first token and up to ten more settings from optional later tokens, then resizes with the final
 * NPD. CardC68 loops over NPD on this module, so this card has to be read before it.
 */
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C67 — LPT/drifter group activation flags (ISPD, NPD, NPDRT, NWPD, ISLRPD, ILRPD1/2, JLRPD1/2, MLRPDRT, IPLRPD).
    /// </summary>
    public class CardC67 : EfdcCard
    {
        public override string CardId => "C67";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C67 DRIFTER/OIL SPILL OPTIONS");
            sw.WriteLine("*");
            sw.WriteLine("* ISPD:     ACTIVATION FLAG FOR EVRALIX'S LAGRANGIAN PARTICLE TRANSPORT COMPUTATIONS,");
            sw.WriteLine("*           DRIFTER/OIL SPILL OPTIONS AND INITIAL POSITIONS CAN BE FOUND IN DRIFTER.INP");
            sw.WriteLine("*");
            sw.WriteLine("*         0 DEACTIVATE DRIFTERS/OIL SPILL MODULE");
            sw.WriteLine("*         1 ACTIVATE DRIFTERS/OIL SPILL MODULE");
            sw.WriteLine("*");
            sw.WriteLine("C67    ISPD");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string inputLine = ctx.Lines[ctx.Index];
            int failureCount = 0;

            // The pre-increment moves from the header line to the data line and leaves the cursor
            // on the line used.
            int tokenCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] tokens, out _);
            if (tokenCount > 0)
            {
                try
                {
                    // A new module is built on every read, so settings from an earlier read are
                    // lost, and fields with no token keep the values the constructor gives them.
                    model.LPTModule = new LPTModule(model);
                    model.LPTModule.ControlData.ISPD = Parse.ParseInt(tokens[0], model.LPTModule.ControlData.ISPD);
                    // NPD is taken only when token 1 parses as a positive integer; 0 or
                    // non-numeric text leaves the constructor's value. For example, '1 0' keeps
                    // the default NPD and '1 25' sets it to 25.
                    if (tokenCount > 1 && Parse.ParseInt(tokens[1], 0) > 0) model.LPTModule.NPD = Parse.ParseInt(tokens[1], model.LPTModule.NPD);
                    // Each later field is optional and read only when the line is long enough, so
                    // a one-token line sets just ISPD.
                    if (tokenCount > 2) model.LPTModule.NPDRT = Parse.ParseInt(tokens[2], model.LPTModule.NPDRT);
                    if (tokenCount > 3) model.LPTModule.NWPD = Parse.ParseInt(tokens[3], model.LPTModule.NWPD);
                    if (tokenCount > 4) model.LPTModule.ISLRPD = Parse.ParseInt(tokens[4], model.LPTModule.ISLRPD);
                    if (tokenCount > 5) model.LPTModule.ILRPD1 = Parse.ParseInt(tokens[5], model.LPTModule.ILRPD1);
                    if (tokenCount > 6) model.LPTModule.ILRPD2 = Parse.ParseInt(tokens[6], model.LPTModule.ILRPD2);
                    if (tokenCount > 7) model.LPTModule.JLRPD1 = Parse.ParseInt(tokens[7], model.LPTModule.JLRPD1);
                    if (tokenCount > 8) model.LPTModule.JLRPD2 = Parse.ParseInt(tokens[8], model.LPTModule.JLRPD2);
                    if (tokenCount > 9) model.LPTModule.MLRPDRT = Parse.ParseInt(tokens[9], model.LPTModule.MLRPDRT);
                    if (tokenCount > 10) model.LPTModule.IPLRPD = Parse.ParseInt(tokens[10], model.LPTModule.IPLRPD);
                    // This is called after NPD is final, so it gets the same count that CardC68
                    // loops over when it fills RI, RJ and RK.
                    model.LPTModule.ResizeRIJK(model.LPTModule.NPD);
                }
                catch
                {
                    failureCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                failureCount++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }

            if (failureCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter line = ctx.Writer;
            Model model = ctx.Model;
            int strWidth = 7;

            string d5 = MasterWrite.FormatInt(strWidth);
            string f = MasterWrite.formatIndent + d5;

            // Only ISPD is written, and 0 when IsLPTOn is false, so the optional settings read
            // above never reach the output for this card.
            line.Write(f, model.IsLPTOn ? model.LPTModule.ControlData.ISPD : 0);
            line.WriteLine();
        }
    }
}
