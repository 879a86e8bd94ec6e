/*
 * Sets up the WQ_NO3 parameter with its display name, description and abbreviation, and marks it
 * editable with m_NC set to 1.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class Nitrate : WaterQuality
    {
        public Nitrate(Model model) : base(model, Parameters.WQ_NO3)
        {
            Name = "Nitrate Nitrogen";
            Desc = "Nitrate Nitrogen (NOX)";
            Abbr = "NOX";

            m_editable = true;
            m_NC = 1;
        }
    }
}
