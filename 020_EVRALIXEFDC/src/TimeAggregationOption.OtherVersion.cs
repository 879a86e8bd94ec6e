/*
 * Selects how values are aggregated over time: none (the 0 default), average, cumulative, minimum,
 * maximum or time integration, valued 0 to 5.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum TimeAggregationOption
    {
        [Description("None")]
        None,
        [Description("Average")]
        Average,
        [Description("Cumulative")]
        Cumulative,
        [Description("Minimum")]
        Minimum,
        [Description("Maximum")]
        Maximum,
        [Description("Time Integration")]
        Integration,
    }
}
