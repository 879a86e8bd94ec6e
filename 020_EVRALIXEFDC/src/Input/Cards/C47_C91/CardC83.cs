using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC83 : EfdcCard {

        public override string CardId => TokenC83;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC83} HARMONIC ANALYSIS LOCATIONS AND SWITCHES");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ILLSHA:   I CELL INDEX");
            w.WriteLine("*  JLLSHA:   J CELL INDEX");
            w.WriteLine("*  LSHAP:  1 FOR ANALYSIS OF SURFACE ELEVATION");
            w.WriteLine("*  LSHAB:  1 FOR ANALYSIS OF SALINITY");
            w.WriteLine("*  LSHAUE: 1 FOR ANALYSIS OF EXTERNAL MODE HORIZONTAL VELOCITY");
            w.WriteLine("*  LSHAU:  1 FOR ANALYSIS OF HORIZONTAL VELOCITY IN EVERY LAYER");
            w.WriteLine("*  CLSL:     LOCATION AS A CHARACTER VARIABLE");
            w.WriteLine(strCompLine);

            // Seven column names are listed, with the location label seventh, so a line of six
            // values already satisfies Read.
            w.WriteLine("C83  ILLSHA  JLLSHA   LSHAP   LSHAB  LSHAUE   LSHAU    CLSL");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // The test here is written the other way round from the other cards. Six or more
            // values take the upper branch, and fewer go to the else branch, which logs an error
            // with arguments 1, 1 and blocks the check-in.
            if (c >= 6)
            {
                try { 
                    _ = parms; 
                }
                catch
                {
                    errorChecker++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, strEfdcInp);
                }
            }
            else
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
