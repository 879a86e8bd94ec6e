/*
 * Reads one line of three coordinates and copies them into the position arrays of every drifter in
 * the LPTModule that CardC67 created. The header it writes marks the card as not used. The loop
 * runs NPD times on that module, so CardC67 must have been read first.
 */
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C68 — not used; a read sets all drifter positions from one line.
    /// </summary>
    public class CardC68 : EfdcCard
    {
        public override string CardId => "C68";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C68 NOT USED");
            sw.WriteLine("*");
            sw.WriteLine("C68 END GROUP");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string inputLine = ctx.Lines[ctx.Index];
            int failureCount = 0;

            int tokenCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] tokens, out _);
            // Three tokens are needed, and every drifter receives the same values: '10 20 1' sets
            // RI, RJ and RK of each particle to 10, 20 and 1.
            if (tokenCount > 2)
            {
                try
                {
                    for (int n = 0; n < model.LPTModule.NPD; n++)
                    {
                        model.LPTModule.RI[n] = Parse.ParseFltSafe(tokens[0], model.LPTModule.RI[n]);
                        model.LPTModule.RJ[n] = Parse.ParseFltSafe(tokens[1], model.LPTModule.RJ[n]);
                        model.LPTModule.RK[n] = Parse.ParseFltSafe(tokens[2], model.LPTModule.RK[n]);
                    }
                }
                catch
                {
                    // An exception partway through the loop is logged with code 2, and drifters
                    // after the failing one keep their earlier positions.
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
    }
}
