/*
 * Registers the Parameters.PSIL water quality parameter with its name, description and
 * abbreviation, marked editable and with one component.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class ParticulateSilica : WaterQuality
    {
        public ParticulateSilica(Model model) : base(model, Parameters.PSIL)
        {
            Name = "Particulate Silica";
            Desc = "Particulate Biogenic Silica (SiP)";
            Abbr = "SiP";
            m_editable = true;
            m_NC = 1;
        }
    }
}
