#nullable disable

using EVRALIX.Common.Enums;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>
    /// What frmMassLoading hands to MassLoading.ComputeMassLoading on its worker: the model, the
    /// quantity and class, the time window (Time1 to Time2), the units option and the chart to fill.
    /// </summary>
    public class MassLoadingArgument
    {
        public Model Model;
        public Parameters ParId;
        public int ClassId;
        public double Time1, Time2;
        public int UnitOpts;
        public EFDCChart Chart;
    }
}
