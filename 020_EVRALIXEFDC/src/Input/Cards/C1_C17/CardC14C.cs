/*
 * Reads and writes one line of thirteen integer flags that select time- and space-varying forcing
 * data. The flags cover bathymetry, roughness, vegetation, seepage, wind, pressure, rainfall,
 * evaporation, wind shelter, shading, snow, ice and SEDZLJ erosion rate. They live under
 * JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields, which Read fills and Write
 * emits. Nothing here is gated on model state: the header, the data line and the check-in are
 * always processed. Each value's column position, not its name, decides which flag it sets.
 */
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    #region C14C - TIME & SPACE VARYING FORCING
    /// <summary>
    /// Card ID: C14C - Time & Space Varying Forcing
    /// </summary>
    public class CardC14C : EfdcCard
    {
        public override string CardId => "C14C";

        /// <summary>
        /// The header is always produced. Its descriptive list names ISHEL and ISHAD before IRAIN
        /// and IEVAP, but the column line below gives the order that Read and Write use.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            var sw = new StringWriter();

            sw.WriteLine(strSeparator);
            sw.WriteLine("C14C TIME & SPACE VARYING FORCING");
            sw.WriteLine("*");
            sw.WriteLine("*  INTEGER FLAGS:  0 NOT USE TIME & SPACE VARYING DATA FILE");
            sw.WriteLine("*                  1 READ FROM AN ASCII FILE *FLD.INP");
            sw.WriteLine("*                  2 READ FROM A BINARY FILE *FLD.FLD");
            sw.WriteLine("*");
            sw.WriteLine("*   IBATH:     BATHYMETRIC UPDATES (E.G., DREDGING/DUMPING, LAND RECLAMATION)");
            sw.WriteLine("*   IROUG:     BOTTOM ROUGHNESS (E.G., SEASONAL ROUGHNESS)");
            sw.WriteLine("*   IVEGE:     VEGETATION (E.G., SEASONAL VEGETATION)");
            sw.WriteLine("*   ISEEP:     GROUNDWATER/SEEPAGE");
            sw.WriteLine("*   IWIND:     WIND (CYCLONES)");
            sw.WriteLine("*   IPRES:     BAROMETRIC PRESSURE (CYCLONES)");
            sw.WriteLine("*   ISHEL:     WIND SHELTER");
            sw.WriteLine("*   ISHAD:     ATMOSPHERIC SHADING");
            sw.WriteLine("*   IRAIN:     RAINFALL");
            sw.WriteLine("*   IEVAP:     EVAPORATION");
            sw.WriteLine("*   ISNOW:     SNOW (SNOW DEPTH AND SNOWFALL)");
            sw.WriteLine("*    IICE:     ICE THICKNESS");
            sw.WriteLine("*   ZLJER:     SEDZLJ EROSION RATE (A, N)");
            sw.WriteLine("*");

            // Thirteen columns, matching listOfValues indices 0 to 12 in Read and the write
            // sequence in Write.
            sw.WriteLine("C14C  IBATH   IROUG   IVEGE   ISEEP   IWIND   IPRES   IRAIN   IEVAP   ISHEL   ISHAD   ISNOW    IICE   ZLJER");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            var listOfValues = new string[] { };
            var comment = "";
            var cardLine = ctx.Lines[ctx.Index];
            // The pre-increment parses the line after the card line and leaves ctx.Index on that
            // data line.
            var numOfValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out listOfValues, out comment);
            var errorCount = 0;

            // The first twelve flags are required; ZLJER is optional. A shorter line is logged
            // with code 1 and leaves every flag unchanged.
            if (numOfValues >= 12)
            {
                try
                {
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric = Parse.ParseInt(listOfValues[0], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness = Parse.ParseInt(listOfValues[1], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation = Parse.ParseInt(listOfValues[2], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater = Parse.ParseInt(listOfValues[3], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind = Parse.ParseInt(listOfValues[4], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure = Parse.ParseInt(listOfValues[5], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure);
                    // Index 6 is rainfall and index 7 is evaporation; wind shelter and shading
                    // follow at 8 and 9, as in the column line.
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall = Parse.ParseInt(listOfValues[6], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation = Parse.ParseInt(listOfValues[7], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter = Parse.ParseInt(listOfValues[8], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading = Parse.ParseInt(listOfValues[9], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Snow = Parse.ParseInt(listOfValues[10], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Snow);
                    model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.IceThickness = Parse.ParseInt(listOfValues[11], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.IceThickness);
                    // ZLJER is read only when a thirteenth value exists.
                    if (numOfValues > 12)
                        model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate = Parse.ParseInt(listOfValues[12], model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate);

                }
                catch
                {
                    // Flags assigned before a failing parse keep their new values, and the failure
                    // is logged with code 2.
                    errorCount++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errorCount++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }


            // The card is checked in only when the line had enough values and no parse threw.
            if (errorCount == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var writer = ctx.Writer;
            var model = ctx.Model;

            // Each flag is a seven-wide integer column; only the first carries the indent.
            const int rowLength = 7;
            var strIntWidth = MasterWrite.FormatInt(rowLength);

            writer.Write(MasterWrite.formatIndent + strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Bathymetric);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Vegetation);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Groundwater);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Wind);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Pressure);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Rainfall);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Evaporation);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.WindShelter);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Shading);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.Snow);
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.IceThickness);
            // SedzljErosionRate is always written, so a twelve-value input line comes back out
            // with thirteen columns.
            writer.Write(strIntWidth, model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.SedzljErosionRate);
            writer.WriteLine();
        }
    }
    #endregion
}
