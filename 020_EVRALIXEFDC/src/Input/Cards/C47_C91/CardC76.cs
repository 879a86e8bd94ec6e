/*
 * Defines the C76 card, whose ISECSPV, ISPV and JSPV fields are marked NOT USED. The header
 * hard-codes the C76 label instead of using the token. Read checks the field count of the line
 * after ctx.Index, and Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC76 : EfdcCard {

        public override string CardId => TokenC76;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine("C76  NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISECSPV: NOT USED");
            w.WriteLine("*  ISPV:    NOT USED");
            w.WriteLine("*  JSPV:    NOT USED");
            w.WriteLine(strCompLine);

            w.WriteLine("C76 ISECSPV    ISPV    JSPV");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // The header lists three columns, and three or more values pass. A count of 0, 1 or 2
            // logs an error with arguments 1, 1 and leaves errorChecker at 1, so the check-in
            // below is skipped.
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
            int Q = 0;

        }
    }
}
