/*
 * Registers the Parameters.RPOC water quality parameter with its display name, description and
 * abbreviation, marked editable and with one component.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class RefractoryPOC : WaterQuality
    {
        public RefractoryPOC(Model model) : base(model, Parameters.RPOC)
        {
            Name = "Refractory Particulate Organic Carbon";
            Desc = "Refractory Particulate Organic Carbon (RPOC)";
            Abbr = "RPOC";
            m_editable = true;
            m_NC = 1;
        }
    }
}
