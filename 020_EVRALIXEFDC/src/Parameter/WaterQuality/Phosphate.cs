/*
 * Registers the Parameters.PO4D water quality parameter with its name, description and
 * abbreviation, marked editable and with one component.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class Phosphate : WaterQuality
    {
        public Phosphate(Model model) : base(model, Parameters.PO4D)
        {
            Name = "Total Phosphate";
            Desc = "Total Phosphate (PO4)";
            Abbr = "P4D";
            m_editable = true;
            m_NC = 1;
        }
    }
}
