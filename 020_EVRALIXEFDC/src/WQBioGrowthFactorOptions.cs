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
        Density_Limitation
    }
}
