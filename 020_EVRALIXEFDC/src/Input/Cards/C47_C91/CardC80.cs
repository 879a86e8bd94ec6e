using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Tokens;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C47_C91 {
    public class CardC80 : EfdcCard {

        public override string CardId => TokenC80;

        /// <summary>
        /// Every description line starts with an asterisk and sits between two strCompLine lines.
        /// The returned text ends with the column line.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat) {
            StringWriter w = new StringWriter();

            w.WriteLine(strSeparator);
            w.WriteLine($"{TokenC80} CONTROLS FOR 3D FIELD OUTPUT");
            w.WriteLine(strCompLine);
            // An IS3DO value of 1 covers two cases that depend on JS3DVAR from C57. It gives
            // integer files when JS3DVAR is 2 or less, and floating point files when it equals 3.
            w.WriteLine("*  IS3DO:  1 TO WRITE TO 3D ASCII INTEGER FORMAT FILES, JS3DVAR.LE.2     SEE|");
            w.WriteLine("*          1 TO WRITE TO 3D ASCII FLOAT POINT FORMAT FILES, JS3DVAR.EQ.3 C57|");
            w.WriteLine("*          2 TO WRITE TO 3D CHARACTER ARRAY FORMAT FILES (NOT ACTIVE)");
            w.WriteLine("*          3 TO WRITE TO 3D HDF IMAGE FORMAT FILES (NOT ACTIVE)");
            w.WriteLine("*          4 TO WRITE TO 3D HDF FLOATING POINT FORMAT FILES (NOT ACTIVE)");
            w.WriteLine("*  ISR3DO:   SAME AS IS3DO EXCEPT FOR RESIDUAL VARIABLES");
            w.WriteLine("*  NP3DO:    NUMBER OF WRITES PER LAST REF TIME PERIOD FOR INST VARIABLES");
            w.WriteLine("*  KPC:      NUMBER OF UNSTRETCHED PHYSICAL VERTICAL LAYERS");
            // The NWGG text says the index window changes meaning with NWGG. When NWGG is
            // positive, I3DMI, I3DMA, J3DMI and J3DMA refer to the graphics overlay grid; when it
            // is zero, they refer to the CELL.INP grid.
            w.WriteLine("*  NWGG:     IF NWGG IS GREATER THAN ZERO, NWGG DEFINES THE NUMBER OF !2877|");
            w.WriteLine("*            WATER CELLS IN CARTESIAN 3D GRAPHICS GRID OVERLAY OF THE");
            w.WriteLine("*            CURVILINEAR GRID. FOR NWGG>0 AND EFDC+ RUNS ON A CURVILINEAR");
            w.WriteLine("*            GRID, I3DMI,I3DMA,J3DMI,J3DMA REFER TO CELL INDICES ON THE");
            w.WriteLine("*            ON THE CARTESIAN GRAPHICS GRID OVERLAY DEFINED BY FILE");
            w.WriteLine("*            GCELL.INP.  THE FILE GCELL.INP IS NOT USED BY EFDC, BUT BY");
            w.WriteLine("*            THE COMPANION GRID GENERATION CODE GEFDC.F.  INFORMATION");
            w.WriteLine("*            DEFINING THE OVERLAY IS READ BY EFDC.F FROM THE FILE");
            w.WriteLine("*            GCELLMP.INP. IF NWGG EQUALS 0, I3DMI,I3DMA,J3DMI,J3DMA REFER");
            w.WriteLine("*            TO INDICES ON THE EFDC+ GRID DEFINED BY CELL.INP.");
            w.WriteLine("*            ACTIVATION OF THE REWRITE OPTION I3DRW=1 WRITES TO THE FULL");
            w.WriteLine("*            GRID DEFINED BY CELL.INP AS IF CELL.INP DEFINES A CARTESIAN");
            w.WriteLine("*            GRID.  IF NWGG EQ 0 AND THE EFDC+ COMP GRID IS CO, THE REWRITE");
            w.WriteLine("*            OPTION IS NOT RECOMMENDED AND A POST PROCESSOR SHOULD BE USED");
            w.WriteLine("*            TO TRANSFER THE SHORT FORM, I3DRW=0, OUTPUT TO AN APPROPRIATE");
            w.WriteLine("*            FORMAT FOR VISUALIZATION. CONTACT DEVELOPER FOR MORE DETAILS");
            w.WriteLine("*  I3DMI:    MINIMUM OR BEGINNING I INDEX FOR 3D ARRAY OUTPUT");
            w.WriteLine("*  I3DMA:    MAXIMUM OR ENDING I INDEX FOR 3D ARRAY OUTPUT");
            w.WriteLine("*  J3DMI:    MINIMUM OR BEGINNING J INDEX FOR 3D ARRAY OUTPUT");
            w.WriteLine("*  J3DMA:    MAXIMUM OR ENDING J INDEX FOR 3D ARRAY OUTPUT");
            w.WriteLine("*  I3DRW:  0 FILES WRITTEN FOR ACTIVE CO WATER CELLS ONLY");
            w.WriteLine("*          1 REWRITE FILES TO CORRECT ORIENTATION DEFINED BY GCELL.INP");
            w.WriteLine("*            AND GCELLMP.INP FOR CO WITH NWGG.GT.0 OR BY CELL.INP IF THE");
            w.WriteLine("*            COMPUTATIONAL GRID IS CARTESIAN AND NWGG.EQ.0");
            w.WriteLine("*  SELVMAX:  MAXIMUM SURFACE ELEVATION FOR UNSTRETCHING (ABOVE MAX SELV )");
            w.WriteLine("*  BELVMIN:  MINIMUM BOTTOM ELEVATION FOR UNSTRETCHING (BELOW MIN BELV)");
            w.WriteLine(strCompLine);

            // The column line names twelve fields, which matches the twelve values Read requires.
            w.WriteLine("C80   IS3DO  ISR3DO   NP3DO     KPC    NWGG   I3DMI   I3DMA   J3DMI   J3DMA   I3DRW SELVMAX BELVMIN");

            return w.ToString();
        }

        public override void Read(CardReadContext ctx) {
            Model m = ctx.Model;
            string arrows = ctx.Lines[ctx.Index];  //for error checking the validity of the card header
            int errorChecker = 0;

            //read data line
            int c = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] parms, out string errorDescription);
            // Twelve values are required. A count of 11 or less, for example a line that stops
            // after I3DRW with 10 values, logs an error and skips the check-in.
            if (c <= 11)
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

            // One empty line goes to ctx.Writer, with no field values.
            w.WriteLine();
        }
    }
}
