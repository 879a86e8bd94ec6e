/*
 * Builds and validates the C86 card, which gives the start and stop times TSSTRT and TSSTOP for
 * scenario ISSS together with MTSSS. Read requires four values on the line after ctx.Index, and
 * Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC86 : EfdcCard {

        public override string CardId => TokenC86;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC86} CONTROLS FOR WRITING TO TIME SERIES FILES");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ITSSS:  START-STOP SCENARIO NUMBER 1.GE.ISSS.LE.NTSSTSP");
            w.WriteLine("*  MTSSS:  NUMBER OF STOP-START PAIRS FOR SCENARIO ISSS");
            w.WriteLine("*  TSSTRT: STARTING TIME FOR SCENARIO ITSSS, SAVE INTERVAL MTSSS");
            w.WriteLine("*  TSSTOP: STOPPING TIME FOR SCENARIO ITSSS, SAVE INTERVAL MTSSS");
            w.WriteLine("*                   -1000.");

            // Five columns are listed, the last being COMMENT.
            w.WriteLine("C86    ISSS   MTSSS  TSSTRT  TSSTOP   COMMENT");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // c < 4 is the same cutoff as c <= 3. ISSS, MTSSS, TSSTRT and TSSTOP must all be
            // present, while COMMENT may be left off, so a line of four values passes and a line
            // of three logs an error.
            if (c < 4)
            {
                errorChecker++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, strEfdcInp);
            }

            // The check-in follows only a passing count.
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
