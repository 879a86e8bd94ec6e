/*
 * Reads and writes the C46 card of efdc.inp, which holds the buoyancy coefficient and option, the
 * reference temperature, four open-boundary cell counts and volatilization settings. Read checks
 * the header line to choose between a fixed legacy layout marked by KBH and a newer layout in
 * which optional columns exist only when their names appear in the header. It then parses the next
 * line into the hydro, temperature, tracer and volatilization data of the model. Write emits one
 * data line in the column order that GetHeader titles, and computes the boundary counts from the
 * open boundary groups.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Data;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    public class CardC46 : EfdcCard
    {
        public override string CardId => @"C46";
        /// <summary>
        /// Read later searches the title line built here for IBSC, RKDYE, NCBS, TEMFLAG and
        /// VEL_MAX, so renaming or dropping one of them changes how a written file is parsed back.
        /// </summary>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            var output = new StringWriter();

            output.WriteLine(strSeparator);
            output.WriteLine(@"C46 BUOYANCY, TEMPERATURE, AND VOLATILIZATION");
            output.WriteLine(@"*");
            output.WriteLine(@"* BSC:         BUOYANCY INFLUENCE COEFFICIENT 0.0 TO 1.0, BSC = 1.0 FOR FULL DENSITY EFFECTS");
            output.WriteLine(@"* IBSC:        IF BSC > 0 THEN SUB OPTIONS FOR BSC ARE:");
            output.WriteLine(@"*               0 - USE IN-SITU TEMPERATURES, IF SIMULATED (DEFAULT)");
            output.WriteLine(@"*               1 - USE LINEAR FUNCTION OF SALINITY ONLY (DIAGNOSTIC ONLY)");
            output.WriteLine(@"*               2 - USE POTENTIAL TEMPERATURE INSTEAD OF IN-SITU TEMPERATURE");
            output.WriteLine(@"* TEMO:        REFERENCE, INITIAL, EQUILIBRIUM AND/OR ISOTHERMAL TEMP IN DEG C");
            output.WriteLine(@"*              IF NEGATIVE THEN USE TEMP.INP TO READ SPATIALLY VARIABLE TEMPERATURES");
            output.WriteLine(@"* HEQT:        Not Used");
            output.WriteLine(@"* RKDYE:       Not Used");
            output.WriteLine(@"* NCBS:        NUMBER OF SURFACE ELEVATION OR CONCENTRATION BOUNDARY CONDITIONS");
            output.WriteLine(@"*              CELLS ON SOUTH OPEN BOUNDARIES");
            output.WriteLine(@"* NCBW:        NUMBER OF SURFACE ELEVATION OR CONCENTRATION BOUNDARY CONDITIONS");
            output.WriteLine(@"*              CELLS ON WEST OPEN BOUNDARIES");
            output.WriteLine(@"* NCBE:        NUMBER OF SURFACE ELEVATION OR CONCENTRATION BOUNDARY CONDITIONS");
            output.WriteLine(@"*              CELLS ON EAST OPEN BOUNDARIES");
            output.WriteLine(@"* NCBN:        NUMBER OF SURFACE ELEVATION OR CONCENTRATION BOUNDARY CONDITIONS");
            output.WriteLine(@"*              CELLS ON NORTH OPEN BOUNDARIES");
            output.WriteLine(@"* TEMFLAG:     KINETICS AND VOLATILIZATION TEMPERATURE OVERRIDE IF ISTRAN(2) = 0");
            output.WriteLine(@"*                1 - USE A CONSTANT TEMPERATURE (TEMO)");
            output.WriteLine(@"*               >1 - TIME VARYING UNIFORM TEMPERATURE SERIES FROM TSER(KINTEMFLAG-1)");
            output.WriteLine(@"* VOL_VEL_MAX: VOLATILIZATION LIMIT: MAXIMUM VELOCITY FOR QUIESCENT CONDITIONS (M/S)");
            output.WriteLine(@"* VOL_DEP_MIN: VOLATILIZATION LIMIT: MINIMUM DEPTH FOR QUIESCENT CONDITIONS DEPTH (M)");
            output.WriteLine(@"*");
            output.WriteLine(@"C46     BSC    IBSC    TEMO        HEQT    RKDYE    NCBS    NCBW    NCBE    NCBN  TEMFLAG VEL_MAX DEP_MIN");

            return output.ToString();
        }
        /// <summary>
        /// Write puts this sentinel in the HEQT and RKDYE columns. Read leaves the equilibrium
        /// temperature alone when HEQT parses to this value, and a negative RKDYE never reaches the
        /// tracer decay rate, so a round trip leaves both settings unchanged.
        /// </summary>
        private const double Placeholder = -999.0;
        public override void Read(CardReadContext ctx)
        {
            var m = ctx.Model;
            int numEntries;
            var linePart = @"";
            var packParms = new string[13];
            double rkdye = 0;
            var numErrors = 0;
            // The header line sits at ctx.Index and the data line follows it. ctx.Index is left
            // pointing at the data line.
            var line1 = ctx.Lines[ctx.Index];

            numEntries = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out packParms, out linePart, true);

            try
            {
                // In the legacy layout, the values come from fixed columns 0 to 5, and the current
                // model value is passed as each fallback.
                if (line1.Contains("KBH"))
                {
                    m.HydroModule.ControlData.Buoyancy.Coefficient = EVRALIX.Common.Parse.ParseDblSafe(packParms[0], m.HydroModule.ControlData.Buoyancy.Coefficient, @"");
                    m.TempModule.ControlData.TEMOCompat = EVRALIX.Common.Parse.ParseFltSafe(packParms[1], m.TempModule.ControlData.TEMOCompat, @"");
                    m.TempModule.ControlData.EquilibriumTemp = EVRALIX.Common.Parse.ParseDblSafe(packParms[2], m.TempModule.ControlData.EquilibriumTemp, @"");
                    m.LegacyData.ISBEDTEMI = EVRALIX.Common.Parse.ParseInt(packParms[3], m.LegacyData.ISBEDTEMI, @"");
                    m.KBH = EVRALIX.Common.Parse.ParseInt(packParms[4], m.KBH, @"");
                    rkdye = EVRALIX.Common.Parse.ParseDblSafe(packParms[5], rkdye, @"");
                }
                else
                {
                    // In the newer layout, i walks the columns in order, and an optional column
                    // advances it only when its name is in the header. For the title GetHeader
                    // writes, the columns land at 0 to 4, columns 5 to 8 are skipped, and the rest
                    // fall at 9, 10 and 11. Without IBSC in the header, every later column shifts
                    // down by one.
                    int i = 0;
                    m.HydroModule.ControlData.Buoyancy.Coefficient = EVRALIX.Common.Parse.ParseDbl(packParms[i++], m.HydroModule.ControlData.Buoyancy.Coefficient);
                    if (line1.Contains("IBSC")) m.HydroModule.ControlData.Buoyancy.Option = EVRALIX.Common.Parse.ParseInt(packParms[i++], m.HydroModule.ControlData.Buoyancy.Option, @"");
                    m.TempModule.ControlData.TEMOCompat = EVRALIX.Common.Parse.ParseFlt(packParms[i++], m.TempModule.ControlData.TEMOCompat);
                    // Placeholder is the fallback here, so both the sentinel and an unparsed value
                    // leave EquilibriumTemp as it was.
                    var heqt = EVRALIX.Common.Parse.ParseDbl(packParms[i++], CardC46.Placeholder);
                    if (heqt != Placeholder) m.TempModule.ControlData.EquilibriumTemp = heqt;
                    if (line1.Contains("RKDYE")) rkdye = EVRALIX.Common.Parse.ParseDbl(packParms[i++], rkdye);
                    // The four boundary counts are derived again on write, so their columns are
                    // stepped over.
                    if (line1.Contains("NCBS")) i += 4; //Ignored
                    if (line1.Contains("TEMFLAG"))
                    {
                        var vol = m.JsonInputData.Constituents.Volatilization;
                        vol.TemperatureOption = EVRALIX.Common.Parse.ParseInt(packParms[i++], vol.TemperatureOption, @"");
                    }
                    if (line1.Contains("VEL_MAX"))
                    {
                        var vol = m.JsonInputData.Constituents.Volatilization;
                        vol.QuiescentConditions.VolatilizationMaxVelocity = EVRALIX.Common.Parse.ParseDblSafe(packParms[i++], vol.QuiescentConditions.VolatilizationMaxVelocity, @"");
                        vol.QuiescentConditions.VolatilizationMinDepth = EVRALIX.Common.Parse.ParseDblSafe(packParms[i++], vol.QuiescentConditions.VolatilizationMinDepth, @"");
                    };

                    // The newer layout has no columns for these two settings, so they are given
                    // fixed values.
                    m.LegacyData.ISBEDTEMI = 1;
                    m.KBH = 2;

                }

                // The value becomes the first tracer class's decay rate only if at least one class
                // exists and the value is positive. The default of 0 and the Placeholder both fail
                // this test.
                if ((m.TracerModule.ClassCount > 0) && (rkdye > 0.0)) m.TracerModule.Classes[0].FirstOrderDecayRate = (float)rkdye;

                InputMaster.AddToCheckin(ctx.CardId);
            }
            catch
            {
                // An exception here is counted and logged against efdc.inp instead of propagating.
                // Any assignments made before it stay in the model.
                numErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
            }

            if (numErrors == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }
        /// <summary>
        /// The header GetHeader writes has no KBH, so a file written here is read back through the
        /// newer, fully optional-column layout.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var m = ctx.Model;
            var sw = ctx.Writer;
            var bcs = m.JsonInputData.boundary_conditions.openbc;
            var vol = m.JsonInputData.Constituents.Volatilization;
            sw.Write($"    {m.HydroModule.ControlData.Buoyancy.Coefficient,7:F} {m.HydroModule.ControlData.Buoyancy.Option,7:D} "); //BSC, IBSC
            sw.Write($" {m.TempModule.ControlData.TEMOCompat,7:F}"); //TEMO
            sw.Write($" {Placeholder,8:G4}"); //HEQT
            sw.Write($" {Placeholder,8:G4}"); //RKDYE
            // Each count is the total number of cells in the open boundary groups on that face,
            // and a group with a null cell list counts as zero. For example, south groups of 3 and
            // 2 cells give NCBS = 5, and a face with no groups gives 0.
            var bcsSouthCount = bcs.Groups.Where(g => g.Face == Common.Enums.FaceType.South)?.Sum(g => g.GroupCells?.Count ?? 0);
            var bcsWestCount = bcs.Groups.Where(g => g.Face == Common.Enums.FaceType.West)?.Sum(g => g.GroupCells?.Count ?? 0);
            var bcsEastCount = bcs.Groups.Where(g => g.Face == Common.Enums.FaceType.East)?.Sum(g => g.GroupCells?.Count ?? 0);
            var bcsNorthCount = bcs.Groups.Where(g => g.Face == Common.Enums.FaceType.North)?.Sum(g => g.GroupCells?.Count ?? 0);
            sw.Write($" {bcsSouthCount,8:D}");
            sw.Write($" {bcsWestCount,8:D}");
            sw.Write($" {bcsEastCount,8:D}");
            sw.Write($" {bcsNorthCount,8:D}");
            // These three values come from the same volatilization object that Read fills for
            // TEMFLAG, VEL_MAX and DEP_MIN.
            sw.WriteLine($"{vol.TemperatureOption,7:D} {vol.QuiescentConditions.VolatilizationMaxVelocity,7:G4} {vol.QuiescentConditions.VolatilizationMinDepth,7:G4}");

        }
    }
}
