/*
 * Builds the C84 card, the controls for writing time series files. It covers the ISTMSR switch,
 * the MLTMSR location count, the NBTMSR and NSTMSR step range marked inactive, the NWTMSR skip
 * count, the NTSSTSP scenario count and the TCTMSR time unit factor. Read parses the line after
 * ctx.Index and checks the card in, and Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC84 : EfdcCard {

        public override string CardId => TokenC84;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC84} CONTROLS FOR WRITING TO TIME SERIES FILES");
            w.WriteLine(strCompLine);
            // Per the text, an ISTMSR of 1 or 2 both enable writing, and 2 appends to existing
            // files.
            w.WriteLine("*  ISTMSR:  1 OR 2 TO WRITE TIME SERIES OF SURF ELEV, VELOCITY, NET");
            w.WriteLine("*           INTERNAL AND EXTERNAL MODE VOLUME SOURCE-SINKS, AND");
            w.WriteLine("*           CONCENTRATION VARIABLES,  2 APPENDS EXISTING TIME SERIES FILES");
            w.WriteLine("*  MLTMSR:  NUMBER HORIZONTAL LOCATIONS TO WRITE TIME SERIES OF SURF ELEV,");
            w.WriteLine("*           VELOCITY, AND CONCENTRATION VARIABLES");
            w.WriteLine("*  NBTMSR:  TIME STEP TO BEGIN WRITING TO TIME SERIES FILES (Inactive)");
            w.WriteLine("*  NSTMSR:  TIME STEP TO STOP WRITING TO TIME SERIES FILES (Inactive)");
            w.WriteLine("*  NWTMSR:  NUMBER OF TIME STEPS TO SKIP BETWEEN OUTPUT");
            // NTSSTSP bounds the scenario numbers used by C85 and C86, whose ITSSS text limits the
            // number to 1 through NTSSTSP.
            w.WriteLine("*  NTSSTSP: NUMBER OF TIME SERIES START-STOP SCENARIOS,  1 OR GREATER");
            w.WriteLine("*  TCTMSR:  UNIT CONVERSION FOR TIME SERIES TIME.  FOR SECONDS, MINUTES,");
            w.WriteLine("*           HOURS,DAYS USE 1.0, 60.0, 3600.0, 86400.0 RESPECTIVELY");
            w.WriteLine("*");
            w.WriteLine(strCompLine);

            w.WriteLine("C84  ISTMSR  MLTMSR  NBTMSR  NSTMSR  NWTMSR NTSSTSP   TCTMSR");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            

            // No count test follows the parse, so errorChecker stays 0 and the card is checked in
            // on every call, whatever the data line holds.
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
