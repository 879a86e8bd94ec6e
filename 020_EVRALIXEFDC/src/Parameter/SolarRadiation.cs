/*
 * Defines shortwave solar radiation as an Atmospheric parameter in watts per square metre for both
 * unit slots, with a lower bound of 0, viewable as time series, map and 3D.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter
{
    public class SolarRadiation : Atmospheric
    {
        public SolarRadiation(Model model) : base(model, Parameters.SOLSWRT)
        {
            Name = "Solar Radiation";
            Desc = "Shortwave Solar Radiation";
            Abbr = "Rs";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                new UnitRadiationWattPerSqMetter(),
                new UnitRadiationWattPerSqMetter()
            };

            m_ValidMin = 0; 

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }

    }
}
