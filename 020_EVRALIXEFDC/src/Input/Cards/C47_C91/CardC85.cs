/*
 * Builds and validates the C85 card, which pairs a start-stop scenario number ITSSS with MTSSTSP,
 * its count of stop-start pairs. Read checks that the line after ctx.Index has both values before
 * checking the card in. Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC85 : EfdcCard {

        public override string CardId => TokenC85;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC85} CONTROLS FOR WRITING TO TIME SERIES FILES");
            w.WriteLine(strCompLine);
            // The scenario number is bounded by NTSSTSP from C84, written in the Fortran form
            // 1.GE.ISSS.LE.NTSSTSP.
            w.WriteLine("*  ITSSS:   START-STOP SCENARIO NUMBER 1.GE.ISSS.LE.NTSSTSP");
            w.WriteLine("*  MTSSTSP: NUMBER OF STOP-START PAIRS FOR SCENARIO ISSS");
            w.WriteLine(strCompLine);

            w.WriteLine("C85 ITSSS MTSSTSP");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // Two values are needed. A line holding only ITSSS gives c of 1, logs an error with
            // arguments 1, 1 and leaves the card unchecked.
            if (c <= 1)
            {
                errorChecker++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, strEfdcInp);
            }

            // errorChecker is either 0 or 1 at this point, so one passing count gives exactly one
            // check-in.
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
