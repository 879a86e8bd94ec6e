/*
 * Declares shortwave solar radiation as an atmospheric parameter with one class and one layer. It
 * is shown in watts per square meter in time-series, 2D plan and 3D views, with a valid minimum of
 * zero.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SolarRadiation : Atmospheric
    {
        public SolarRadiation(Model model) : base(model, Parameters.AtmSolarRadiation)
        {
            Name = "Solar Radiation";
            Desc = "Shortwave Solar Radiation";
            Abbr = "Rs";
            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;
            // The same watts-per-square-meter unit is used for both unit choices.
            m_units = new Units[] { new UnitRadiationWattPerSqMetter(), new UnitRadiationWattPerSqMetter() };
            m_ValidMin = 0.0f;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
    }
}
