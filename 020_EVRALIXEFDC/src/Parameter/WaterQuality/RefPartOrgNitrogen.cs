/*
 * Registers the Parameters.RPON water quality parameter with its display name, description and
 * abbreviation, marked editable and with one component.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class RefPartOrgNitrogen : WaterQuality
    {
        public RefPartOrgNitrogen(Model model) : base(model, Parameters.RPON)
        {
            Name = "Refractory Particulate Organic Nitrogen";
            Desc = "Refractory Particulate Organic Nitrogen (RPON)";
            Abbr = "RPON";
            m_editable = true;
            m_NC = 1;
        }
    }
}
