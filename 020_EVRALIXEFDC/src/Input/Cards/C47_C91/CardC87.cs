using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC87 : EfdcCard {

        public override string CardId => TokenC87;

        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC87} CONTROLS FOR WRITING TO TIME SERIES FILES");
            w.WriteLine(strCompLine);
            w.WriteLine("*  ILTS:    I CELL INDEX");
            w.WriteLine("*  JLTS:    J CELL INDEX");
            w.WriteLine("*  NTSSSS:  WRITE SCENARIO FOR THIS LOCATION");
            w.WriteLine("*  MTSP:  1 FOR TIME SERIES OF SURFACE ELEVATION");
            w.WriteLine("*  MTSC:  1 FOR TIME SERIES OF TRANSPORTED CONCENTRATION VARIABLES");
            w.WriteLine("*  MTSA:  1 FOR TIME SERIES OF EDDY VISCOSITY AND DIFFUSIVITY");
            w.WriteLine("*  MTSUE: 1 FOR TIME SERIES OF EXTERNAL MODE HORIZONTAL VELOCITY");
            w.WriteLine("*  MTSUT: 1 FOR TIME SERIES OF EXTERNAL MODE HORIZONTAL TRANSPORT");
            w.WriteLine("*  MTSU:  1 FOR TIME SERIES OF HORIZONTAL VELOCITY IN EVERY LAYER");
            w.WriteLine("*  MTSQE: 1 FOR TIME SERIES OF NET EXTERNAL MODE VOLUME SOURCE/SINK");
            w.WriteLine("*  MTSQ:  1 FOR TIME SERIES OF NET EXTERNAL MODE VOLUME SOURCE/SINK");
            w.WriteLine("*  CLTS:    LOCATION AS A CHARACTER VARIABLE");
            w.WriteLine("*");
            w.WriteLine(strCompLine);

            // The column line lists twelve fields after the card label, ending with CLTS.
            w.WriteLine("C87    ILTS    JLTS  NTSSSS    MTSP    MTSC    MTSA   MTSUE   MTSUT    MTSU   MTSQE    MTSQ    CLTS");

            return w.ToString();
        }

        /// <summary>
        /// Read never advances ctx.Index, so on return it still points at the line it had on entry
        /// rather than at a data line. The other cards here each move one line forward.
        /// </summary>
        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            int c = 0;

            

            // errorChecker is never raised in this method, so each call checks the card in.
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

        }
    }
}
