/*
 * Specialises the Groundwater base for the EVAPGW id, which the collection registers only while a
 * groundwater module exists with ISGWIE above zero; only names, the flow unit pair and the bound
 * are set.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterEvaporationRate : Groundwater
    {
        /// <summary>
        /// Groundwater evaporation rate in flow units; the valid minimum is 0.
        /// </summary>
        public GroundwaterEvaporationRate(Model model) : base(model, Parameters.EVAPGW)
        {
            Name = "Evaporation Rate";
            Desc = "Groundwater Evaporation Rate";
            Abbr = "EVAPGW";

            m_units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            m_ValidMin = 0;
        }
    }
}
