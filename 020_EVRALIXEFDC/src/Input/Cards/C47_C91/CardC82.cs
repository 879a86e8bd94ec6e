/*
 * Builds and validates the C82 card, the in-place least squares harmonic analysis switches ISLSHA,
 * MLLSHA, NTCLSHA, ISLSTR and ISHTA. GetHeader returns the description block and column line. Read
 * checks that the line after ctx.Index holds all five values, and Write puts nothing on
 * ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC82 : EfdcCard {

        public override string CardId => TokenC82;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC82} INPLACE HARMONIC ANALYSIS PARAMETERS");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ISLSHA:  1 FOR IN PLACE LEAST SQUARES HARMONIC ANALYSIS");
            w.WriteLine("*  MLLSHA:  NUMBER OF LOCATIONS FOR LSHA");
            w.WriteLine("*  NTCLSHA: LENGTH OF LSHA IN INTEGER NUMBER OF REFERENCE TIME PERIODS");
            w.WriteLine("*  ISLSTR:  1 FOR TREND REMOVAL");
            w.WriteLine("*  ISHTA :  1 FOR SINGLE TREF PERIOD SURFACE ELEV ANALYSIS");
            w.WriteLine("*                    90");

            w.WriteLine("C82  ISLSHA  MLLSHA NTCLSHA  ISLSTR   ISHTA");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // Five values are needed, one per column. A count of 4 or less, say a line ending at
            // ISLSTR, logs an error with arguments 1, 1 and skips the check-in.
            if (c <= 4)
            {
                errorChecker++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, strEfdcInp);
            }

            // The check-in comes only after the count test, so each Read call makes at most one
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
