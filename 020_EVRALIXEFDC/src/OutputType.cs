/*
 * Names the output categories, from water level and velocity through water quality, sediment,
 * RPEM, LPT and waves, with explicit values 0 to 12 and display text; None, at 0, is what an unset
 * field holds.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum OutputType
	{
        [Description("None")]
        None = 0,
        [Description("Water Level")]
        WS = 1,
        [Description("Velocity")]
        VEL = 2,
        [Description("Water Column")]
        WC = 3,
        [Description("Water Quality")]
        WQ = 4,
        [Description("Sediment Bed")]
        Bed = 5,
        [Description("SedZLJ")]
        SEDZLJ = 6,
        [Description("Sediment Diagenesis")]
        SD = 7,
        [Description("RPEM")]
        RPEM = 8,
        [Description("LPT")]
        LPT = 9,
        [Description("Derived WQ")]
        WQDP = 10,
        [Description("Sediment Flux")]
        SF = 11,
        [Description("Wave Parameters")]
        Wave = 12
    }
}
