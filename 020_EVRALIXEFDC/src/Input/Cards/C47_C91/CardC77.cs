/*
 * Defines the C77 card, whose ISECVPV, NPVPV, ISVPV and ISRSPV fields are marked NOT USED. Read
 * moves ctx.Index onto the following data line and checks the card in only when that line carries
 * enough values. Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC77 : EfdcCard {

        public override string CardId => TokenC77;

        /// <summary>
        /// strCompLine splits the descriptions into three groups, and the final line lists the four
        /// column names.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC77}  NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISECVPV: NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  NPVPV:   NOT USED");
            w.WriteLine("*  ISVPV:   NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISRSPV:  NOT USED");
            w.WriteLine(strCompLine);

            w.WriteLine("C77 ISECVPV   NPVPV   ISVPV  ISRSPV");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // This card needs four values, one per column, where the cards around it need three.
            // With exactly three values the error is logged.
            if (c <= 3)
            {
                errorChecker++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, strEfdcInp);
            }


            if (errorChecker == 0) {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx) {
            StreamWriter w = ctx.Writer;
            Model m = ctx.Model;

            int i = 7;
            string S = MasterWrite.FormatInt(i);
        }
    }
}
