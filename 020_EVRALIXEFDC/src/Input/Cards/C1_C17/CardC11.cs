/*
 * Reads and writes the C11 card, a single line holding the uniform cell sizes, the unit-conversion
 * factors and adjustments for roughness, depth and bed elevation, and the wetting/drying depths.
 * Read maps the line's columns onto the grid and HydroModule settings. It then forces non-positive
 * conversion factors to 1, disables the move depth when wetting/drying is off, and clears the
 * two-layer momentum correction option. Write applies the same factor reset to three of the
 * factors and prints all fourteen columns in header order.
 */
using System;
using System.IO;

using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data.InputDataModels.Hydrodynamics;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    public class CardC11 : EfdcCard
    {
        public override string CardId
        {
            get { return "C11"; }
        }

        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter output = new StringWriter();

            // Start of EFDC+ section
            output.WriteLine(strSeparator);
            output.WriteLine("C11 GRID, ROUGHNESS AND DEPTH PARAMETERS");
            output.WriteLine("*");
            output.WriteLine("*  DX:       CARTESIAN CELL LENGTH IN X OR I DIRECTION");
            output.WriteLine("*  DY:       CARTESIAN CELL LENGTH IN Y OR J DIRECTION");
            output.WriteLine("*  DXYCVT:   MULTIPLY DX AND DY BY TO OBTAIN METERS");
            output.WriteLine("*  IMDXDY:   GREATER THAN 0 TO READ MODDXDY.INP FILE");
            output.WriteLine("*  ZBRADJ:   LOG BDRY LAYER CONST OR VARIABLE ROUGH HEIGHT ADJ IN METERS");
            output.WriteLine("*  ZBRCVRT:  LOG BDRY LAYER VARIABLE ROUGHNESS HEIGHT CONVERT TO METERS");
            output.WriteLine("*  HMIN:     MINIMUM DEPTH OF INPUTS DEPTHS IN METERS");
            output.WriteLine("*  HADJ:     ADJUSTMENT TO DEPTH FIELD IN METERS");
            output.WriteLine("*  HCVRT:    CONVERTS INPUT DEPTH FIELD TO METERS");
            output.WriteLine("*  HDRY:     DEPTH AT WHICH CELL OR FLOW FACE BECOMES DRY");
            output.WriteLine("*  HWET:     DEPTH AT WHICH WITHDRAWALS FROM CELL ARE TURNED OFF");
            output.WriteLine("*  BELADJ:   ADJUSTMENT TO BOTTOM BED ELEVATION FIELD IN METERS");
            output.WriteLine("*  BELCVRT:  CONVERTS INPUT BOTTOM BED ELEVATION FIELD TO METERS");
            output.WriteLine("*  HDRYMOVE: IF ISDRY > 0 AND HDRYMOVE > HDRY, THEN MINIMUM DEPTH IN METERS TO ALLOW");
            output.WriteLine("*              QSER INFLOWS BEFORE TEMPORARILY MOVING INFLOW TO DEEPEST ADJACENT CELL");
            output.WriteLine("*            IF ISDRY = 0 OR  HDRYMOVE = 0,    THEN DISABLE.");
            output.WriteLine("*");
            output.WriteLine("C11      DX      DY   DXYCVT    IMD  ZBRADJ ZBRCVRT    HMIN    HADJ   HCVRT    HDRY    HWET  BELADJ BELCVRT HDRYMOVE");
            // End of EFDC+ Section

            return output.ToString();
        }

        /// <summary>
        /// Only the one data line after the header is consumed, and ctx.Index is left on it.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            int retVal, errorOccurred = 0;

            string[] temp; string curCol = "";

            Model model = ctx.Model;

            string strCard = ctx.Lines[ctx.Index];


            retVal = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out temp, out curCol, true);
            errorOccurred = 0;
            // Thirteen columns, DX through BELCVRT, are required; HDRYMOVE in column 13 is
            // optional. A short line is logged with code 1 and nothing is assigned.
            if (retVal >= 13)
            {
                try
                {
                    model.Grid.ControlData.GridHorizontal.UniformDX = Parse.ParseDblSafe(temp[0], model.Grid.ControlData.GridHorizontal.UniformDX);
                    model.Grid.ControlData.GridHorizontal.UniformDY = Parse.ParseDblSafe(temp[1], model.Grid.ControlData.GridHorizontal.UniformDY);
                    model.HydroModule.DXYCVT = Parse.ParseDblSafe(temp[2], model.HydroModule.DXYCVT);

                    // Column 3, the IMDXDY flag, is never read, and Write always emits 0 in that
                    // slot.
                    model.HydroModule.ControlData.BottomDrag.ZBRADJ = Parse.ParseDbl(temp[4], model.HydroModule.ControlData.BottomDrag.ZBRADJ);
                    model.HydroModule.ControlData.BottomDrag.ZBRCVRT = Parse.ParseDbl(temp[5], model.HydroModule.ControlData.BottomDrag.ZBRCVRT);
                    model.HydroModule.ControlData.WettingDrying.HMin = Parse.ParseFlt(temp[6], model.HydroModule.ControlData.WettingDrying.HMin);
                    model.HydroModule.HADJ = Parse.ParseDbl(temp[7], model.HydroModule.HADJ);
                    model.HydroModule.HCVRT = Parse.ParseDbl(temp[8], model.HydroModule.HCVRT);
                    model.HydroModule.ControlData.WettingDrying.DryDepth = Parse.ParseFlt(temp[9], model.HydroModule.ControlData.WettingDrying.DryDepth);
                    model.HydroModule.ControlData.WettingDrying.WetDepth = Parse.ParseFlt(temp[10], model.HydroModule.ControlData.WettingDrying.WetDepth);
                    model.HydroModule.BELADJ = Parse.ParseDbl(temp[11], model.HydroModule.BELADJ);
                    model.HydroModule.BELCVRT = Parse.ParseDbl(temp[12], model.HydroModule.BELCVRT);

                    // Without a fourteenth column, MoveDepth keeps its prior value.
                    if (retVal > 13)
                    {
                        model.HydroModule.ControlData.WettingDrying.MoveDepth = Parse.ParseFlt(temp[13], model.HydroModule.ControlData.WettingDrying.MoveDepth);
                    }

                    // Zero or negative conversion factors become 1. Multiplying inputs by them
                    // then leaves values unchanged instead of zeroing them or flipping their sign;
                    // for example, HCVRT of 0 becomes 1, so depths stay as given.
                    if (model.HydroModule.ControlData.BottomDrag.ZBRCVRT <= 0)
                        model.HydroModule.ControlData.BottomDrag.ZBRCVRT = 1;
                    if (model.HydroModule.DXYCVT <= 0)
                        model.HydroModule.DXYCVT = 1;
                    if (model.HydroModule.HCVRT <= 0)
                        model.HydroModule.HCVRT = 1;
                    if (model.HydroModule.BELCVRT <= 0)
                        model.HydroModule.BELCVRT = 1;

                    // A wetting/drying option of 0 forces MoveDepth to 0, matching the header's
                    // rule that HDRYMOVE is disabled when ISDRY is 0.
                    if (model.HydroModule.ControlData.WettingDrying.Option == 0)
                        model.HydroModule.ControlData.WettingDrying.MoveDepth = 0;

                    // Reading C11 always clears the two-layer momentum correction option; C11A's
                    // Read assigns it again from its own line.
                    model.HydroModule.ControlData.SolutionMethod.TwoTimeLevel.MomentumCorrection.Option = 0;

                }
                catch
                {
                    // Any exception thrown while parsing the columns is logged with code 2, and
                    // the card is not checked in.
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
        /// Non-positive ZBRCVRT, HCVRT and BELCVRT are reset to 1 in the model itself before
        /// printing, so a later read sees the same values. Every column uses a 7-wide format from
        /// MasterWrite.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {

            var w = ctx.Writer;
            var hmod = ctx.Model.HydroModule;

            var rfmt = 7;
            var rmft = MasterWrite.FormatExpG(rfmt);
            var imft = MasterWrite.FormatInt(rfmt);

            hmod.ControlData.BottomDrag.ZBRCVRT = hmod.ControlData.BottomDrag.ZBRCVRT <= 0 ? 1 : hmod.ControlData.BottomDrag.ZBRCVRT;
            hmod.HCVRT = hmod.HCVRT <= 0 ? 1 : hmod.HCVRT;
            hmod.BELCVRT = hmod.BELCVRT <= 0 ? 1 : hmod.BELCVRT;

            w.Write(MasterWrite.formatIndent + $"{rmft}", ctx.Model.Grid.ControlData.GridHorizontal.UniformDX);
            w.Write(rmft, ctx.Model.Grid.ControlData.GridHorizontal.UniformDY);
            w.Write(rmft, hmod.DXYCVT);
            // The IMDXDY slot is written as 0.
            w.Write(imft, 0);
            w.Write(rmft, hmod.ControlData.BottomDrag.ZBRADJ);
            w.Write(rmft, hmod.ControlData.BottomDrag.ZBRCVRT);
            w.Write(rmft, hmod.ControlData.WettingDrying.HMin);
            w.Write(rmft, hmod.HADJ);
            w.Write(rmft, hmod.HCVRT);
            w.Write(rmft, hmod.ControlData.WettingDrying.DryDepth);
            w.Write(rmft, hmod.ControlData.WettingDrying.WetDepth);
            w.Write(rmft, hmod.BELADJ);
            w.Write(rmft, hmod.BELCVRT);
            w.Write(rmft, hmod.ControlData.WettingDrying.MoveDepth);
            w.WriteLine();


        }
    }
}
