/*
 * Lists six LPT colouring choices, none and by elevation, depth, layer, time or group, with
 * explicit values 0 to 5.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum LPTColorBy
    {
        [Description("None")]
        None = 0,
        [Description("By Elevation")]
        byElev = 1,
        [Description("By Depth")]
        byDepth = 2,
        [Description("By Layer")]
        byLayer = 3,
        [Description("By Time")]
        byTime = 4,
        [Description("By Group")]
        byGrp = 5
    }
}
