/*
 * Codes saved plot kinds from 1 to 6; no member has the default 0.
 */
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public enum SavedPlotType
    {
        TimeSeries = 1,
        VerticalProfile = 2,
        LongitudinalProfile = 3,
        View2DH = 4,
        View3D = 5,
        View2DV = 6
    }
}
