/*
 * Registers the Parameters.TAM water quality parameter with its name, description and
 * abbreviation, marked editable with one component, and uses moles per cubic metre for both unit
 * slots.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class TotalActiveMetal : WaterQuality
    {
        public TotalActiveMetal(Model model) : base(model, Parameters.TAM)
        {
            Name = "Total Active Metal";
            Desc = "Total Active Metal (TAM)";
            Abbr = "TAM";
            m_editable = true;
            m_units = new Units[2]
            {
                new UnitMolePerCubicMeter(),
                new UnitMolePerCubicMeter()
            };
            m_NC = 1;
        }
    }
}
