/*
 * Selects which part of the water column a value is taken from; depth average is 0 and every other
 * mode is negative, from -1 for a specific layer to -7 for the bottom layer.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WCOption
    {
        [Description("Specific Layer")]
        SpecificLayer = -1,
        [Description("Depth Average")]
        DepthAveraged = 0,
        [Description("Fixed Depth")]
        FixedDepth = -2,
        [Description("Fixed Elevation")]
        FixedElevation = -3,
        [Description("Withdrawal/Return")]
        WithdrawalReturn = -4,
        [Description("All Layers")]
        AllLayers = -5,
        [Description("Min-Avg-Max")]
        MinMaxAvg = -6,
        [Description("Bottom Layer")]
        BotLay = -7
    }
}
