/*
 * Defines the C78 card, whose ISCEVPV, NIJVPV, ANGVPV and SEC ID fields are marked NOT USED.
 * GetHeader returns the comment block and column line. Read validates the field count of the line
 * after ctx.Index, and Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC78 : EfdcCard {

        public override string CardId => TokenC78;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC78}  NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISCEVPV: NOT USED");
            w.WriteLine("*  NIJVPV:  NOT USED");
            w.WriteLine("*  ANGVPV:  NOT USED");
            w.WriteLine("*  SEC ID:  NOT USED");
            w.WriteLine(strCompLine);


            w.WriteLine("C78 ISECVPV  NIJVPV  ANGVPV     SEC     ID");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // Only three values are required, although the column line names five tokens. A line
            // carrying just three values passes, and two or fewer log an error with arguments 1,
            // 1.
            if (c <= 2)
            {
                errorChecker++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, strEfdcInp);
            }

            // errorChecker can only be 0 or 1 here, so the card is checked in exactly when the
            // count test passed.
            if (errorChecker == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx) {
            StreamWriter w = ctx.Writer;
            Model m = ctx.Model;

            int i = 7;
            string S = MasterWrite.FormatInt(i);
            string Q = MasterWrite.FormatExpG(i);
        }
    }
}
