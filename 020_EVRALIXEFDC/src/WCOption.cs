using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Defines the different 3D Options that are possible.
    /// </summary>
    public enum WCOption
    {
        /// <summary>
        /// Work with a specific layer.
        /// </summary>
        [Description("By Layer")]
        SpecificLayer = -1,
        /// <summary>
        /// Depth average for a vertical cells.
        /// </summary>
        [Description("Depth Average")]
        DepthAveraged = 0,
        /// <summary>
        /// Work with a fixed depth.
        /// </summary>
        [Description("Fixed Depth")]
        FixedDepth = -2,
        /// <summary>
        /// Work with a fixed elevation
        /// </summary>
        [Description("Fixed Elevation")]
        FixedElevation = -3,
        /// <summary>
        /// Withdrawal/Return
        /// </summary>
        [Description("Withdrawal/Return")]
        WithdrawalReturn = -4,
        /// <summary>
        /// Work with all layers.
        /// </summary>
        [Description("All Layers")]
        AllLayers = -5,
        /// <summary>
        /// Work with the Max/Min/Avg layers.
        /// </summary>
        [Description("Min-Avg-Max")]
        MinMaxAvg = -6,
        /// <summary>
        /// Work with the bottom layer
        /// </summary>
        [Description("Bottom Layer")]
        BotLay = -7,
    }
}
