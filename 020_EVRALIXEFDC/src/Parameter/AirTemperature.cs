using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter
{

    /// <summary>
    /// Dry-bulb air temperature, read through the Atmospheric base. It is offered in Celsius or
    /// Fahrenheit, with -273 (absolute zero, in Celsius) as the lower valid bound.
    /// </summary>
    public class AirTemperature : Atmospheric
    {
        public AirTemperature(Model model) : base(model, Parameters.AT)
        {
            Name = "Air Temperature";
            Desc = "Dry Bulb Temperature";
            Abbr = "Ta";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitTemperatureCelsius(),
                    new UnitTemperatureFahrenheit()
            };

            m_ValidMin = -273;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

    }
}
