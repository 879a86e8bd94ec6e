/*
 * Reads and writes the C10 card, the vertical thicknesses (DZC) of the grid's KC layers, held in
 * GlobalDzc. GetHeader picks its explanation text from the vertical grid option. Read checks the
 * heading line, then takes one line of layer number and thickness per layer. Write first replaces
 * near-zero thicknesses for the dimensionless options and checks that they sum to 1, then prints
 * one line per layer.
 */
using System;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Grid;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC10 : EfdcCard
    {
        public override string CardId
        {
            get { return "C10"; }
        }

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter output = new StringWriter();

            // Start of EFDC+ section
            output.WriteLine(strSeparator);
            output.WriteLine("C10 LAYER THICKNESS IN VERTICAL");
            output.WriteLine("*");
            output.WriteLine("*    K:  LAYER NUMBER, K=1,KC");

            // Each of the three sigma-zed options gets its own DZC explanation; any other option
            // gets two empty comment lines instead.
            if (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedUserLayers)
            {
                output.WriteLine("*  DZC:  DIMENSIONLESS LAYER THICKNESS (THICKNESSES MUST SUM TO 1.0)");
                output.WriteLine("*         FOR IGRIDV=1, THE LAYERS ABOVE THE BOTTOM ACTIVE SGZ LAYER ARE ");
                output.WriteLine("*         PROPORTIONATELY RESCALED TO A TOTAL OF 1.0  SIGMA-ZED (SGZ)");
            }
            else if (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedEqualThickness)
            {
                output.WriteLine("*  DZC:  DIMENSIONLESS LAYER THICKNESS (THICKNESSES MUST SUM TO 1.0)");
                output.WriteLine("*         FOR IGRIDV=2, THE LAYER THICKNESSES ARE SCALED BY EFDC+ TO GENERATE A");
                output.WriteLine("*         NEARLY UNIFORM VERTICAL GRID STRUCTURE ACROSS CELLS.  SIGMA-ZED (SGZ)");
            }
            else if (model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedUserThicknesses) // SigmaUserDefinedGrid
            {
                output.WriteLine("*  DZC:  USER SPECIFIED LAYER THICKNESSES, SPECIFIED IN METERS");
                output.WriteLine("*         FOR IGRIDV=3, THE DZC'S FOR EACH CELL ARE CALCULATED FROM THE SPCIFIED");
                output.WriteLine("*          LAYER THICKNESSES AND THE CELLS DEPTHS.    SIGMA-ZED (SGZ)");
            }
            else
            {
                output.WriteLine("*");
                output.WriteLine("*");
            }
            output.WriteLine("*");
            output.WriteLine("C10  K   DZC");
            // End of EFDC+ Section

            return output.ToString();
        }


        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int retVal, errorOccurred = 0, chk;

            string[] temp; string curCol = "";

            string strCard = ctx.Lines[ctx.Index];
            // Which heading text is checked depends on the file generation. EFDC GVC files or
            // GenEVRALIX above 1 use the K/DZC labels; other files use the DIMENSIONLESS THICKNESS
            // wording. A failed check logs a message, sets InputMaster.FuncCancel and returns
            // before any data line is consumed.
            if (model.IsEFDC_GVC || model.GenEVRALIX > 1)
            {
                if (strCard.IndexOf("K") == 0 && strCard.IndexOf("DZC") == 0 &&
                strCard.IndexOf("LAYER") == 0 && strCard.IndexOf("THICKNESS") == 0)
                {
                    LimitedLogger.Log("Can't find the Layering information (DZC)!  Looking for headings 'K' and 'DZC' on the line just before the data.");
                    InputMaster.FuncCancel = true;
                    return;
                }
            }
            else if (strCard.IndexOf("DIMENSIONLESS") == 0 && strCard.IndexOf("THICKNESS") == 0 &&
                strCard.IndexOf("DIMESIONLESS") == 0 && strCard.IndexOf("THICKNESS") == 0)
            {
                LimitedLogger.Log("Can't find the KC data");
                InputMaster.FuncCancel = true;
                return;
            }

            chk = 0;
            // Line k fills GlobalDzc[k]. The layer number in column 0 is parsed into chk, but it
            // does not choose the slot, so the lines are taken strictly in file order.
            for (int k = 0; k < model.Grid.KC; k++)
            {
                retVal = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out temp, out curCol, true);

                // At least two columns are required, the layer number and its thickness; shorter
                // lines are logged with code 1.
                if (retVal > 1)
                {
                    try
                    {
                        chk = Parse.ParseInt(temp[0], chk);
                        model.Grid.ControlData.GridVertical.GlobalDzc[k] = Parse.ParseFltSafe(temp[1], model.Grid.ControlData.GridVertical.GlobalDzc[k]);

                    }
                    catch
                    {
                        errorOccurred++;
                        InputMaster.AddToErrorLog(ctx.CardId, k + 1, 2);
                    }

                }
                else
                {
                    errorOccurred++;
                    InputMaster.AddToErrorLog(ctx.CardId, k + 1, 1);
                }
            }

            if (errorOccurred == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx)
        {

            var w = ctx.Writer;
            var Grid = ctx.Model.Grid;

            // For options whose enum value is below SigmaZedUserThicknesses, the DZC values are
            // fractions that must sum to 1. Entries under 0.001 are replaced in the model itself
            // by 1/KC. For example, with KC=4 and 0.25, 0, 0.25, 0.25, the 0 becomes 0.25 and the
            // sum is 1.0. The user-thickness option is in meters, so it is left untouched.
            if (Grid.ControlData.GridVertical.Option < VerticalGridOption.SigmaZedUserThicknesses )
            {
                var sum = 0f;
                for (var i = 0; i < Grid.KC; i++)
                {
                    Grid.ControlData.GridVertical.GlobalDzc[i] = Grid.ControlData.GridVertical.GlobalDzc[i] < 0.001 ? 1f / Grid.KC : Grid.ControlData.GridVertical.GlobalDzc[i];
                    sum += Grid.ControlData.GridVertical.GlobalDzc[i];
                }

                // A sum off by more than 0.0001 is only logged; the thicknesses are still written
                // as they stand.
                if (!Common.Numerics.MathHelpers.IsClose(sum, 1, 0.0001))
                {
                    LimitedLogger.Log("Bad Sigma Stretch Coordinates!");
                }

            }

            for (var k = 0; k < Grid.KC; k++)
            {
                // The layer number is right-aligned in 5 characters and the thickness is printed
                // with seven decimals in 9 characters.
                w.WriteLine(" {0,5:D} {1,9:F7}", k + 1, Grid.ControlData.GridVertical.GlobalDzc[k]);
            }

        }
    }
}
