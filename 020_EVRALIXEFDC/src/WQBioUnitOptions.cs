/*
 * Codes the unit a biota quantity is expressed in: five labelled units 0 to 4, aliases that reuse
 * those codes, and options of their own from 100 up.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WQBioUnitOptions
    {
        [Description("mg C/L")]
        mg_C_Per_L,
        [Description("ug Chl-a/L")]
        ug_Chla_Per_L,
        [Description("g C/m²")]
        g_C_Per_m2,
        [Description("mg Chl-a/m²")]
        mg_Chla_Per_m2,
        [Description("g Biomass/m²")]
        g_Biomass_Per_m2,
        // The names Parameter/WaterQuality/Biota and BiotaDensity use
        [Description("ug Chl-a/L")] MicrogramChlaPerLiter = ug_Chla_Per_L,
        /// <summary>
        /// Each alias equals its target, so GramCarbonPerSquareMeter and Carbon both equal
        /// g_C_Per_m2, code 2, and share its label.
        /// </summary>
        [Description("g C/m²")] GramCarbonPerSquareMeter = g_C_Per_m2,
        [Description("mg Chl-a/m²")] MilligramChlaPerSquareMeter = mg_Chla_Per_m2,
        [Description("g Biomass/m²")] GramBiomassPerSquareMeter = g_Biomass_Per_m2,
        // The names the time series and calibration windows of 017 (frmExtractTS, frmCalibParams) give
        // a unit above, and their options of their own (100 on).
        [Description("mg C/L")] Concentration = mg_C_Per_L,
        [Description("g C/m²")] Carbon = g_C_Per_m2,
        [Description("mg Chl-a/m²")] Chlorophyll = mg_Chla_Per_m2,
        [Description("g Biomass/m²")] Dry_Biomass_mgC_m2 = g_Biomass_Per_m2,
        /// <summary>
        /// Frond_Biomass starts the explicit codes at 100, above the last unit code 4; Total here
        /// is 102, unrelated to Total in WQBioGrowthFactorOptions, which is 0.
        /// </summary>
        [Description("Frond Biomass")] Frond_Biomass = 100,
        [Description("Benthic + Frond")] BenthicPlusFrond = 101,
        [Description("Total")] Total = 102,
        [Description("Limiting Nutrient")] LimitingNutrient = 103,
        [Description("Silicon Limitation")] SiliconLimitation = 104,
        [Description("Iron Limitation")] IronLimitation = 105,
        [Description("Manganese Limitation")] ManganeseLimitation = 106
    }
}
