/*
 * Specialises the Groundwater base for the EVAPSW id, which the collection registers under the
 * same ISGWIE condition as the evaporation entry; the constructor sets only names, the flow unit
 * pair and the bound.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterTranspirationRate : Groundwater
    {
        /// <summary>
        /// Groundwater transpiration rate in flow units; the valid minimum is 0.
        /// </summary>
        public GroundwaterTranspirationRate(Model model) : base(model, Parameters.EVAPSW)
        {
            Name = "Transpiration Rate";
            Desc = "Groundwater Transpiration Rate";
            Abbr = "EVAPSW";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_ValidMin = 0;
        }
    }
}
