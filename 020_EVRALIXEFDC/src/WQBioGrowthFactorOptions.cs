/*
 * Codes which growth limitation factor of a biota is reported: labelled factors 0 to 6, aliases
 * that reuse those codes, three further factors that follow them, and options from 100 up.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WQBioGrowthFactorOptions
    {
        /// <summary>
        /// Implicit values count up from 0, so Net_Growth_Factor is 0 and Density_Limitation is 6.
        /// </summary>
        [Description("Net Growth Factor")]
        Net_Growth_Factor,
        [Description("Light Limitation")]
        Light_Limitation,
        [Description("Temperature Limitation")]
        Temperature_Limitation,
        [Description("Limiting Nutrient: P or N")]
        Limiting_Nutrient_PorN,
        [Description("Phosphorous Limitation")]
        Phosphorous_Limitation,
        [Description("Nitrogen Limitation")]
        Nitrogen_Limitation,
        [Description("Density Limitation")]
        Density_Limitation,
        // The names Parameter/WaterQuality/BiotaGrowthFactor uses: the factors above, and three appended
        [Description("Net Growth Factor")] TOTAL_LIMITATION = Net_Growth_Factor,
        /// <summary>
        /// An alias equals its target, so ALGAE_LIMITATION_FACTOR == Nitrogen_Limitation is true
        /// and both read the same label; ToString on such a value may yield either name.
        /// </summary>
        [Description("Light Limitation")] ALGAE_LIMITATION_FACTOR_LIGHT = Light_Limitation,
        [Description("Temperature Limitation")] ALGAE_LIMITATION_FACTOR_TEMP = Temperature_Limitation,
        [Description("Limiting Nutrient: P or N")] MIN_OVERALL_LIMITATION = Limiting_Nutrient_PorN,
        [Description("Phosphorous Limitation")] ALGAE_LIMITATION_FACTOR_PO4 = Phosphorous_Limitation,
        [Description("Nitrogen Limitation")] ALGAE_LIMITATION_FACTOR = Nitrogen_Limitation,
        [Description("Density Limitation")] ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY = Density_Limitation,
        /// <summary>
        /// ALGAE_LIMITATION_FACTOR_SI has no explicit value, so it is one more than the member
        /// before it, which is 6: SI is 7, DOC 8 and POC 9.
        /// </summary>
        [Description("Silica Limitation")] ALGAE_LIMITATION_FACTOR_SI,
        [Description("DOC Limitation")] ALGAE_LIMITATION_FACTOR_DOC,
        [Description("POC Limitation")] ALGAE_LIMITATION_FACTOR_POC,
        // The names the time series and calibration windows of 017 (frmExtractTS, frmCalibParams) give
        // a factor above, and their options of their own (100 on).
        [Description("Net Growth Factor")] Total = Net_Growth_Factor,
        /// <summary>
        /// Because these aliases equal 0, 1 and 2, a switch cannot list an alias and its target as
        /// separate cases.
        /// </summary>
        [Description("Light Limitation")] LightLimitationFunction = Light_Limitation,
        [Description("Temperature Limitation")] TemperatureFunction = Temperature_Limitation,
        /// <summary>
        /// The explicit codes from 100 sit above the implicit run, which ends at 9, so none of them
        /// coincides with a factor code.
        /// </summary>
        [Description("Concentration (g/m³)")] Concentration_g_m3 = 100,
        [Description("Minimum Light")] MinimumLight = 101,
        [Description("Daily Minimum Light")] DailyMinimumLight = 102,
        [Description("Dissolved Nutrient")] DissolvedNutrient = 103,
        [Description("Inorganic Nutrient")] InorganicNutrient = 104,
        [Description("Stimulated Growth")] StimulatedGrowth = 105,
        [Description("Macroalgae Light Limitation")] MacroalgaeLightLimitationFunction = 106,
        [Description("Total SOC PO4")] TotalSocPO4 = 107,
        [Description("Temperature Kinetics Limits")] Tkinlimits = 108,
        [Description("Limits 1")] Limits1 = 109,
        [Description("Limits 2")] Limits2 = 110,
        [Description("Zero")] ZERO = 111,
        [Description("Light Only")] LightOnly = 112,
        [Description("FALGL")] FALGL = 113,
        [Description("Salinity Switch")] SalSwitch = 114
    }
}
