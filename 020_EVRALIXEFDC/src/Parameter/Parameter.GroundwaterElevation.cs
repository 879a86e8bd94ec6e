/*
 * Specialises the Groundwater base for the AGWELV id. The constructor sets only the names, the
 * unit pair and a lower bound, and leaves group, layer count and view flags to the Groundwater
 * base constructor.
 */
using EVRALIX.Common;
using EVRALIX.Common.Hydrodynamic;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Enums;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GroundwaterElevation : Groundwater
    {
        /// <summary>
        /// Groundwater elevation in metres or feet; the valid minimum is 0.
        /// </summary>
        public GroundwaterElevation(Model model) : base(model, Parameters.AGWELV)
        {
            Name = "Groundwater Elevation";
            Desc = "Groundwater Elevation";
            Abbr = "AGWELV";

            m_units = new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            m_ValidMin = 0;
        }
    }
}
