/*
 * Names ten export items, from the master input through grid, forcings, boundary conditions and
 * flow fields to vegetation; values run 0 to 9 in order, so SWN is the default.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public enum SWANExportType
    {
        [Description("Master Input")]
        SWN,
        [Description("Computation Grid")]
        CGrid,
        [Description("Bottom Topography")]
        BotEle,
        [Description("Time Varying Forcings")]
        Time,
        [Description("Wind Forcings")]
        Wind,
        [Description("Open Boundary Conditions")]
        Bcs,
        [Description("Water Surface Elevation")]
        WS,
        [Description("Flow Velocities")]
        Flow,
        [Description("Output Locations")]
        Locations,
        [Description("vegetation")]
        VEG,
    }
}
