using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Solar radiation calculation options.
    /// </summary>
    public enum Solar_Radiation
    {
        /// <summary>
        /// Ignore solar radiation
        /// </summary>
        [Description("Ignore solar radiation")]
        Ignore_solar_radiation = 0,
        /// <summary>
        /// Absorb 100% solar radiation in top layer.
        /// </summary>
        [Description("Absorb 100% solar radiation in top layer")]
        Absorb_100_solar_radiation_in_top_layer = 1,
        /// <summary>
        /// Fast/Slow extention coefficients
        /// </summary>
        [Description("Use fast/slow extinction coefficients")]
        Use_fast_slow_extinction_coeff = 2,
        /// <summary>
        /// Spatial/Temperal varying extention coeffcients
        /// </summary>
        [Description("Spatially & temporally varying extinction coefficients")]
        Spatially_temp_varying_extinction_coeff = 3
    }
}
