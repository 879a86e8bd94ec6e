/*
 * Sets up the WQ_LPOP water-quality parameter with its display name, description and abbreviation,
 * and marks it editable with m_NC set to 1.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class LabPartOrgPhosphorus : WaterQuality
    {
        public LabPartOrgPhosphorus(Model model) : base(model, Parameters.WQ_LPOP)
        {
            Name = "Labile Particulate Organic Phosphorus";
            Desc = "Labile Particulate Organic Phosphorus (LPOP)";
            Abbr = "LPOP";

            m_editable = true;
            m_NC = 1;
        }
    }
}
