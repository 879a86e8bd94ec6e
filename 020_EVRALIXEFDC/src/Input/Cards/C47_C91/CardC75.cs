/*
 * Defines the C75 card, whose ISECSPV, NIJSPV and SEC ID fields are all marked NOT USED. GetHeader
 * returns the comment block written ahead of the card. Read moves ctx.Index to the data line and
 * checks only how many values it holds. Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC75 : EfdcCard {

        public override string CardId => TokenC75;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC75}  NOT USED");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISECSPV: NOT USED");
            w.WriteLine("*  NIJSPV:  NOT USED");
            w.WriteLine("*  SEC ID:  NOT USED");
            w.WriteLine(strCompLine);


            w.WriteLine($"{TokenC75} ISECSPV  NIJSPV     SEC ID");

            return w.ToString();
        }

        /// <summary>
        /// ctx.Index is pre-incremented inside the indexer, so the data line is the one after the
        /// line at entry. The context is left pointing at that data line for whatever reads next.
        /// </summary>
        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // Three or more values pass. Two or fewer log an error and skip the check-in below.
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
            string Q = MasterWrite.FormatExpG(i);

        }
    }
}
