/*
 * Builds and validates the C81 card, the activation and scaling controls for 3D field output.
 * GetHeader explains the IS3 activation flag and the JS3 scaling modes 0 to 3, and mode 2 uses the
 * SMAX and SMIN columns. Read parses the line after ctx.Index with an extra false argument and
 * checks the card in only when enough values are present. Write puts nothing on ctx.Writer.
 */
using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC81 : EfdcCard {

        public override string CardId => TokenC81;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC81} OUTPUT ACTIVATION AND SCALES FOR 3D FIELD OUTPUT");
            w.WriteLine(strCompLine);
            w.WriteLine("*  VARIABLE:     DUMMY VARIABLE ID (DO NOT CHANGE ORDER)");
            w.WriteLine("*  IS3(VARID): 1 TO ACTIVATE THIS VARIABLE");
            w.WriteLine("*  JS3(VARID): 0 FOR NO SCALING OF THIS VARIABLE");
            w.WriteLine("*              1 FOR AUTO SCALING OF THIS VARIABLE OVER RANGE 0<VAL<255");
            w.WriteLine("*                AUTO SCALES FOR EACH FRAME OUTPUT IN FILES OUT3D.DIA AND");
            w.WriteLine("*                ROUT3D.DIA  OUTPUT IN I4 FORMAT");
            w.WriteLine("*              2 FOR SCALING SPECIFIED IN NEXT TWO COLUMNS WITH OUTPUT");
            w.WriteLine("*                DEFINED OVER RANGE  0<VAL<255 AND WRITTEN IN I4 FORMAT");
            w.WriteLine("*              3 FOR MULTIPLIER SCALING BY MAX SCALE VALUE WITH OUTPUT");
            // The mode 3 text ties this card to C80: it needs IS3DO and ISR3DO both set to 1.
            w.WriteLine("*                WRITTEN IN F7.2 FORMAT (IS3DO AND ISR3DO MUST BE 1)");
            w.WriteLine(strCompLine);

            w.WriteLine("C81 VARIABLE    IS3D    JS3D    SMAX    SMIN");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription, false);
            // Four values are required against five column names. A short line only blocks the
            // check-in; unlike the neighbouring cards, no entry is added to the error log.
            if (c <= 3)
            {
                errorChecker++;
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
