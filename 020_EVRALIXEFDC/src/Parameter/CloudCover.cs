/*
 * Defines cloud cover as an Atmospheric parameter with one component, given as a fraction bounded
 * 0 to 1, viewable as time series, map and 3D.
 */
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter
{
    public class CloudCover : Atmospheric
    {
        public CloudCover(Model model) : base(model, Parameters.CLOUD)
        {
            Name = "Cloud Cover";
            Desc = "Cloud Cover";
            Abbr = "";
            Group = Common.Enums.Group.Atmospheric;

            m_NC = 1; m_NK = 1;
            m_units = new Units[]
            {
                    new UnitFraction(),
                    new UnitFraction()
            };

            m_ValidMin = 0;
            m_ValidMax = 1;

            ViewOpt = VIEW_TS | VIEW_2DH | VIEW_3D;
        }
    }
}
