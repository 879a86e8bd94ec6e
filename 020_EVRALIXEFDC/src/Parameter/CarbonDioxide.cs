using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Carbon Dioxide
    /// </summary>
    public class CarbonDioxide : WaterQuality
    {
        /// <summary>
        /// Initializer of the CO2 class
        /// </summary>
        /// <param name="model">The EFDC model that this layer is associated with</param>
        public CarbonDioxide(Model model) : base(model, Parameters.WQ_CO2)
        {
            Name = "Carbon Dioxide"; Desc = "Carbon Dioxide (CO2)"; Abbr = "CO2";
            m_units = new Units[] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
            // A single value set with no classes, read in mg/L through the base class behaviour.
            m_NC = 1;
        }
    }
}
