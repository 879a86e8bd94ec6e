using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Values are positional, 0 to 6, so a new factor should be appended after Density_Limitation
    /// rather than inserted.
    /// </summary>
    public enum WQBioGrowthFactorOptions
    {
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
        [Description("Silica Limitation")]
        ALGAE_LIMITATION_FACTOR_SI,
        [Description("POC Limitation")]
        ALGAE_LIMITATION_FACTOR_POC,
        [Description("DOC Limitation")]
        ALGAE_LIMITATION_FACTOR_DOC,

        // Other names the water-quality growth factor (Parameter/WaterQuality/BiotaGrowthFactor) uses.
        TOTAL_LIMITATION = Net_Growth_Factor,
        ALGAE_LIMITATION_FACTOR_LIGHT = Light_Limitation,
        ALGAE_LIMITATION_FACTOR_TEMP = Temperature_Limitation,
        MIN_OVERALL_LIMITATION = Limiting_Nutrient_PorN,
        ALGAE_LIMITATION_FACTOR_PO4 = Phosphorous_Limitation,
        ALGAE_LIMITATION_FACTOR = Nitrogen_Limitation,
        ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY = Density_Limitation,
    }
}
