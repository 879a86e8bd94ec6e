/*
 * Reads six coordinate values from one data line into model.Dummy; the header it writes marks the
 * card as not used. Failures follow the pattern of the other cards here: a short line is logged
 * with code 1, an exception with code 2, and a checkin is recorded only when neither happens.
 */
using EVRALIX.Common;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C69 — not used; a read sets CDLON1-3 and CDLAT1-3.
    /// </summary>
    public class CardC69 : EfdcCard
    {
        public override string CardId => "C69";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C69 NOT USED");
            sw.WriteLine("*");
            sw.WriteLine("C69 END GROUP");
            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string inputLine = ctx.Lines[ctx.Index];
            int failureCount = 0;

            // The pre-increment skips the card's own header line, and the cursor ends on the data
            // line.
            int tokenCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] tokens, out _);
            // Six tokens are needed, three longitudes followed by three latitudes; any extra
            // tokens are ignored.
            if (tokenCount > 5)
            {
                try
                {
                    // Tokens 0 to 2 go to CDLON1 to CDLON3 and tokens 3 to 5 to CDLAT1 to CDLAT3,
                    // each passing its current value as the second argument.
                    model.Dummy.CDLON1 = Parse.ParseDblSafe(tokens[0], model.Dummy.CDLON1);
                    model.Dummy.CDLON2 = Parse.ParseDblSafe(tokens[1], model.Dummy.CDLON2);
                    model.Dummy.CDLON3 = Parse.ParseDblSafe(tokens[2], model.Dummy.CDLON3);
                    model.Dummy.CDLAT1 = Parse.ParseDblSafe(tokens[3], model.Dummy.CDLAT1);
                    model.Dummy.CDLAT2 = Parse.ParseDblSafe(tokens[4], model.Dummy.CDLAT2);
                    model.Dummy.CDLAT3 = Parse.ParseDblSafe(tokens[5], model.Dummy.CDLAT3);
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

            // A checkin is recorded only when the line was long enough and every parse finished
            // without throwing.
            if (failureCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
    }
}
