/*
 * Selects what controls a withdrawal/return: a time series (0), upstream elevation (1), elevation
 * difference (2) or navigation lock gates (3).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WRControlType
    {
        [Description("Controlled using Time-Series")]
        TimeSeries,
        [Description("Controlled based on Upstream Elevation")]
        Upstream,
        [Description("Controlled based on Elevation Difference")]
        Difference,
        [Description("Controlled based on Navigation Lock Opening/Closing")]
        NavGates
    }
}
