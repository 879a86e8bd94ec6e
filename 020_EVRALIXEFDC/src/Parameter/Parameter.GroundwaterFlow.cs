/*
 * Groundwater flow parameter with flow units of cubic meters or cubic feet per second and a
 * minimum of zero; reading and views come unchanged from Groundwater.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterFlow : Groundwater
    {
        public GroundwaterFlow(Model model) : base(model, Parameters.QGW)
        {
            Name = "Groundwater Flow";
            Desc = "Groundwater Flow";
            Abbr = "QGW";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_ValidMin = 0;
        }
    }
}
