using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Possible time aggregation options
    /// </summary>
    public enum TimeAggregationOption
    {
        /// <summary>
        /// No time aggregation option
        /// </summary>
        [Description("None")]
        None = 0,
        /// <summary>
        /// Average of the time steps
        /// </summary>
        [Description("Average")]
        Average = 1,
        /// <summary>
        /// Cumulative sum of time steps.
        /// </summary>
        [Description("Cumulative")]
        Cumulative = 2,
        /// <summary>
        /// Minimum of time steps.
        /// </summary>
        [Description("Minimum")]
        Minimum = 3,
        /// <summary>
        /// Maximum of time steps.
        /// </summary>
        [Description("Maximum")]
        Maximum = 4,
        /// <summary>
        /// Time integration of time steps.
        /// </summary>
        [Description("Time Integration")]
        Integration = 5,
        
    }

}
