/*
 * Defines the C79 card, whose ISECVPV, IVPV and JVPV fields are marked NOT USED. Read takes the
 * line after ctx.Index as the data line, logs an error when it is short and otherwise checks the
 * card in. Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC79 : EfdcCard {

        public override string CardId => TokenC79;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC79}  NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISECVPV: NOT USED");
            w.WriteLine("*  IVPV:    NOT USED");
            w.WriteLine("*  JVPV:    NOT USED");
            w.WriteLine(strCompLine);

            w.WriteLine("C79 ISECVPV    IVPV    JVPV");

            return w.ToString();
        }

        /// <summary>
        /// ctx.Index advances by one on every call, whether or not the count test passes.
        /// </summary>
        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // A line with three values passes. With two, c is 2 and the error branch runs, which
            // also stops the check-in.
            if (c <= 2)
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
