/*
 * Reads, writes and labels the C46C card: the location used for solar radiation, two solar flags,
 * the evaporation option with its wind-function coefficients, and optional COARE settings. Read
 * takes the data line after ctx.Index, needs at least eight fields and accepts three more optional
 * ones. It then clamps the evaporation option into range. Write emits all eleven values in the
 * header's column order with fixed-width formats, writing the two flags as .true. or .false. so
 * that Read accepts them again.
 */
using System;
using System.IO;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
    public class CardC46C : EfdcCard
    {
        public override string CardId => "C46C";

        /// <summary>
        /// Always returns the full header; its last line lists the eleven columns in the order
        /// Write emits them and Read indexes them.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter swMain = new StringWriter();

            swMain.WriteLine(strSeparator);
            swMain.WriteLine("C46C ATMOSPHERIC LOCATION AND WIND FUNCTION COEFFICIENTS");
            swMain.WriteLine("*");
            swMain.WriteLine("* SOLAR_LNG = LONGITUDE TO BE USED TO COMPUTE SOLAR RADIATION (Decimal degree)");
            swMain.WriteLine("* SOLAR_LAT = LATITUDE  TO BE USED TO COMPUTE SOLAR RADIATION (Decimal degree)");
            swMain.WriteLine("* COMPUTESR = OVERRIDE SOLAR RADIATION IN ASER.INP WITH COMPUTED [.TRUE/.FALSE.]");
            swMain.WriteLine("* USESHADE  = USE CELL SPECIFIC SHADE VALUES USING SHADE.INP [.TRUE/.FALSE.]");
            swMain.WriteLine("* IEVAP     = EVAPORATION OPTION FOR WATER FLUX ONLY (ALWAYS USED FOR HEAT EXCHANGE)");
            swMain.WriteLine("*             RAINFALL IN ASER FILE IS ALWAYS USED FOR WATER BUDGET UNLESS IEVAP = 0");
            swMain.WriteLine("*             0    - DO NOT INCLUDE EVAPORATION OR RAINFALL IN WATER BUDGET");
            swMain.WriteLine("*             1    - USE SPECIFIED EVAP FROM ASER.INP");
            swMain.WriteLine("*             2    - COMPUTE EVAP USING ORIGINAL EFDC+ EQUATION");
            swMain.WriteLine("*             3-10 - COMPUTE USING WIND FUNCTION USING WINDFA, WINDFB, WINDFC");
            swMain.WriteLine("*             11   - COMPUTE EVAP USING RYAN-HARLEMAN");
            swMain.WriteLine("*             12   - COMPUTED BY COARE 3.6");
            swMain.WriteLine("* WINDFA    = WIND FUNCTION FACTOR A     FUNCTION = A + B*WIND2M + C*WIND2M^2");
            swMain.WriteLine("* WINDFB    = WIND FUNCTION FACTOR B                UNITS:  W/M^2/millibar");
            swMain.WriteLine("* WINDFC    = WIND FUNCTION FACTOR C");
            swMain.WriteLine("* PBLZ      = Planetary boundary layer height (m)");
            swMain.WriteLine("* TEMPZ     = Temperature/RH sensor height (m)");
            swMain.WriteLine("* NITS      = Number of iterations of COARE algorithm");
            swMain.WriteLine("C46C  SOLAR_LNG   SOLAR_LAT COMPUTESR  USESHADE     IEVAP    WINDFA    WINDFB    WINDFC      PBLZ     TEMPZ      NITS");

            return swMain.ToString();
        }
        /// <summary>
        /// Fewer than eight fields leaves every setting unchanged and counts one error. The option
        /// clamps at the end run in every case, even after an exception.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;

            string[] args;
            string strComment = "";
            int lineErrors = 0;

            string strLine = ctx.Lines[ctx.Index]; // The current line.

            string tmp;
            string tmp2;

            try
            {
                // ctx.Index is advanced before the line is fetched, so the data line counts as
                // consumed even when parsing fails.
                int iValues = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out args, out strComment, true);

                if (iValues >= 8)
                {
                    model.AtmModule.ControlData.Longitude = EVRALIX.Common.Parse.ParseDblSafe(args[0], model.AtmModule.ControlData.Longitude);
                    model.AtmModule.ControlData.Latitude = EVRALIX.Common.Parse.ParseDblSafe(args[1], model.AtmModule.ControlData.Latitude);
                    // A flag turns true if its upper-cased text contains TRUE or equals YES or 1,
                    // e.g. .true. or yes. Anything else, such as .false. or 0, leaves the flag at
                    // its current value rather than clearing it.
                    tmp = args[2].ToUpper();
                    if (tmp.Contains("TRUE") || tmp == "YES" || tmp == "1") model.AtmModule.ControlData.ComputeSolarRad = true;
                    tmp2 = args[3].ToUpper();
                    if (tmp2.Contains("TRUE") || tmp2 == "YES" || tmp2 == "1") model.TempModule.ControlData.SolarRadiation.UseShading = true;

                    model.TempModule.ControlData.EvaporativeLosses.Option = EVRALIX.Common.Parse.ParseInt(args[4], model.TempModule.ControlData.EvaporativeLosses.Option);
                    model.TempModule.ControlData.EvaporativeLosses.WINDFA = EVRALIX.Common.Parse.ParseDblSafe(args[5], model.TempModule.ControlData.EvaporativeLosses.WINDFA);
                    model.TempModule.ControlData.EvaporativeLosses.WINDFB = EVRALIX.Common.Parse.ParseDblSafe(args[6], model.TempModule.ControlData.EvaporativeLosses.WINDFB);
                    model.TempModule.ControlData.EvaporativeLosses.WINDFC = EVRALIX.Common.Parse.ParseDblSafe(args[7], model.TempModule.ControlData.EvaporativeLosses.WINDFC);
                    // Fields 9 to 11 (PBLZ, TEMPZ, NITS) are optional, so a count of 9 or 10 sets
                    // only the first one or two COARE settings and leaves the rest unchanged.
                    if (iValues >= 9)
                    {
                        model.TempModule.ControlData.SurfaceHeat.CoareOptions.BoundaryThickness = EVRALIX.Common.Parse.ParseFltSafe(args[8], model.TempModule.ControlData.SurfaceHeat.CoareOptions.BoundaryThickness);
                    }
                    if (iValues >= 10)
                    {
                        model.TempModule.ControlData.SurfaceHeat.CoareOptions.SensorHeight = EVRALIX.Common.Parse.ParseFltSafe(args[9], model.TempModule.ControlData.SurfaceHeat.CoareOptions.SensorHeight);
                    }
                    if (iValues >= 11)
                    {
                        model.TempModule.ControlData.SurfaceHeat.CoareOptions.Iterations = EVRALIX.Common.Parse.ParseInt(args[10], model.TempModule.ControlData.SurfaceHeat.CoareOptions.Iterations);
                    }
                }
                else
                {
                    lineErrors++;
                }
            }
            catch
            {
                lineErrors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
            }

            // A negative option becomes 2 and anything above 11 becomes 12, e.g. -1 gives 2 and 15
            // gives 12; values 0 to 11 pass unchanged.
            if (model.TempModule.ControlData.EvaporativeLosses.Option < 0) model.TempModule.ControlData.EvaporativeLosses.Option = 2; // Don't allow setting to original method
            if (model.TempModule.ControlData.EvaporativeLosses.Option > 11) model.TempModule.ControlData.EvaporativeLosses.Option = 12; // Added COARE as option 12.

            // Check-in needs both at least eight fields and no exception.
            if (lineErrors == 0) InputMaster.AddToCheckin(ctx.CardId);
        }
        /// <summary>
        /// Writes the eleven values with fixed formats after four leading spaces. F5 gives five
        /// decimals, e.g. a latitude of 45.5 becomes 45.50000 right-aligned in 11 characters, and
        /// integers use D right-aligned in 9.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            var model = ctx.Model;
            var sw = ctx.Writer;

            EVRALIX.Data.InputDataModels.Temperature.EvaporativeLosses evap = model.TempModule.ControlData.EvaporativeLosses;
            sw.Write("    {0,11:F5}", model.AtmModule.ControlData.Longitude);
            sw.Write(" {0,11:F5}", model.AtmModule.ControlData.Latitude);
            // The .true. text maps back to true through Read's Contains("TRUE") test.
            sw.Write(" {0,9}", model.AtmModule.ControlData.ComputeSolarRad ? ".true." : ".false.");
            sw.Write(" {0,9}", model.TempModule.ControlData.SolarRadiation.UseShading ? ".true." : ".false.");

            sw.Write(" {0,9:D}", model.TempModule.ControlData.EvaporativeLosses.Option);
            sw.Write(" {0,9:F5}", evap.WINDFA);
            sw.Write(" {0,9:F5}", evap.WINDFB);
            sw.Write(" {0,9:F5}", evap.WINDFC);
            sw.Write(" {0,9:F5}", model.TempModule.ControlData.SurfaceHeat.CoareOptions.BoundaryThickness);
            sw.Write(" {0,9:F5}", model.TempModule.ControlData.SurfaceHeat.CoareOptions.SensorHeight);
            sw.Write(" {0,9:D}", model.TempModule.ControlData.SurfaceHeat.CoareOptions.Iterations);

            sw.WriteLine();
        }
    }
}
