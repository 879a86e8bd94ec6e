/*
 * Registers the Parameters.RPOP water quality parameter with its display name, description and
 * abbreviation, marked editable and with one component.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class RefPartOrgPhosphorus : WaterQuality
    {
        public RefPartOrgPhosphorus(Model model) : base(model, Parameters.RPOP)
        {
            Name = "Refractory Particulate Organic Phosphorus";
            Desc = "Refractory Particulate Organic Phosphorus (RPOP)";
            Abbr = "RPOP";
            m_editable = true;
            m_NC = 1;
        }
    }
}
