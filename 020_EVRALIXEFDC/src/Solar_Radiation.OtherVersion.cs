/*
 * Selects how solar radiation is handled, from ignored (0) through top-layer absorption and
 * fast/slow extinction coefficients to spatially and temporally varying ones (3).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum Solar_Radiation
    {
        [Description("Ignore solar radiation")]
        Ignore_solar_radiation,
        [Description("Absorb 100% solar radiation in top layer")]
        Absorb_100_solar_radiation_in_top_layer,
        [Description("Use fast/slow extinction coefficients")]
        Use_fast_slow_extinction_coeff,
        [Description("Spatially & temporally varying extinction coefficients")]
        Spatially_temp_varying_extinction_coeff
    }
}
