/*
 * Reads and writes the C11A card, one line with the two-layer momentum flux and curvature
 * correction option (ICK2COR) and its eight correction factors. Read parses the line into the
 * model's MomentumCorrection settings and resets the option to 0 unless the grid has exactly two
 * layers. Write prints the option and factors in the same column order. Check-in happens only if
 * the line parsed without error.
 */
using System;
using System.IO;

using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Hydrodynamics;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC11A : EfdcCard
    {
        public override string CardId
        {
            get { return "C11A"; }
        }

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter output = new StringWriter();


            // Start of EFDC+ section
            output.WriteLine(strSeparator);
            output.WriteLine("C11A TWO-LAYER MOMENTUM FLUX AND CURVATURE ACCELERATION CORRECTION FACTORS");
            output.WriteLine("*  (ONLY USED FOR 2 TIME LEVEL SOLUTION & ISDRY=0  XYZ-Check to see if still true)");
            output.WriteLine("*  ICK2COR: 0 NO CORRECTION");
            output.WriteLine("*  ICK2COR: 1 CORRECTION USING CK2UUC,CK2VVC,CK2UVC FOR CURVATURE");
            output.WriteLine("*  ICK2COR: 2 CORRECTION USING CK2FCX,CK2FCY FOR CURVATURE");
            output.WriteLine("*  CK2UUM:  CORRECTION FOR UU MOMENTUM FLUX");
            output.WriteLine("*  CK2VVM:  CORRECTION FOR UU MOMENTUM FLUX");
            output.WriteLine("*  CK2UVM:  CORRECTION FOR UU MOMENTUM FLUX");
            output.WriteLine("*  CK2UUC:  CORRECTION FOR UU CURVATURE ACCELERATION   (NOT ACTIVE)");
            output.WriteLine("*  CK2VVC:  CORRECTION FOR VV CURVATURE ACCELERATION   (NOT ACTIVE)");
            output.WriteLine("*  CK2UVC:  CORRECTION FOR UV CURVATURE ACCELERATION   (NOT ACTIVE)");
            output.WriteLine("*  CK2FCX:  CORRECTION FOR X EQUATION CURVATURE ACCELERATION");
            output.WriteLine("*  CK2FCY:  CORRECTION FOR Y EQUATION CURVATURE ACCELERATION");
            output.WriteLine("*");
            output.WriteLine("C11A ICK2COR CK2UUM  CK2VVM  CK2UVM  CK2UUC  CK2VVC  CK2UVC  CK2FCX  CK2FCY");
            // End of EFDC+ Section

            return output.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            int retVal, errorOccurred = 0;

            string[] temp; string curCol = "";

            Model model = ctx.Model;

            string strCard = ctx.Lines[ctx.Index];

            // Only the single data line after the header is consumed.
            retVal = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out temp, out curCol, true);
            errorOccurred = 0;
            // Nine columns are required: the integer option followed by CK2UUM, CK2VVM, CK2UVM,
            // CK2UUC, CK2VVC, CK2UVC, CK2FCX and CK2FCY. Each parse is given the current value as
            // its fallback.
            if (retVal >= 9)
            {
                try
                {

                    var tf = model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.MomentumCorrection;

                    tf.Option = Parse.ParseInt(temp[0], tf.Option);
                    tf.CK2UUM = Parse.ParseDblSafe(temp[1], tf.CK2UUM);
                    tf.CK2VVM = Parse.ParseDblSafe(temp[2], tf.CK2VVM);
                    tf.CK2UVM = Parse.ParseDblSafe(temp[3], tf.CK2UVM);
                    tf.CK2UUC = Parse.ParseDblSafe(temp[4], tf.CK2UUC);
                    tf.CK2VVC = Parse.ParseDblSafe(temp[5], tf.CK2VVC);
                    tf.CK2UVC = Parse.ParseDblSafe(temp[6], tf.CK2UVC);
                    tf.CK2FCX = Parse.ParseDblSafe(temp[7], tf.CK2FCX);
                    tf.CK2FCY = Parse.ParseDblSafe(temp[8], tf.CK2FCY);

                    // The correction is defined for two-layer models, so any KC other than 2 turns
                    // the option off; the factor values read above are kept.
                    if (model.Grid.KC != 2)
                    {
                        model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.MomentumCorrection.Option = 0;
                    }
                }
                catch
                {
                    // Any parsing exception is logged with code 2, and the card is not checked in.
                    errorOccurred++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                }

            }
            else
            {
                errorOccurred++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
            }

            if (errorOccurred == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        /// <summary>
        /// Writes the option and the eight factors in 7-wide MasterWrite formats, in the column
        /// order Read expects, so the line can be read back.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {

            var w = ctx.Writer;
            var hmodel = ctx.Model.HydroModule;

            var rfmt = 7;
            var rmft = MasterWrite.FormatExpG(rfmt);
            var imft = MasterWrite.FormatInt(rfmt);

            var tf = hmodel.ControlData.SolutionMethod.TwoTimeLevel.MomentumCorrection;

            w.Write(MasterWrite.formatIndent + $"{imft}", tf.Option);
            w.Write(rmft, tf.CK2UUM);
            w.Write(rmft, tf.CK2VVM);
            w.Write(rmft, tf.CK2UVM);
            w.Write(rmft, tf.CK2UUC);
            w.Write(rmft, tf.CK2VVC);
            w.Write(rmft, tf.CK2UVC);
            w.Write(rmft, tf.CK2FCX);
            w.Write(rmft, tf.CK2FCY);
            w.WriteLine();

        }
    }
}
