/*
 * Declares cloud cover as an atmospheric parameter with one class and one layer. It is shown as a
 * fraction in time-series, 2D plan and 3D views, with values valid only from 0 to 1.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class CloudCover : Atmospheric
    {
        public CloudCover(Model model) : base(model, Parameters.AtmCloudCover)
        {
            Name = "Cloud Cover";
            Desc = "Cloud Cover";
            Abbr = "";
            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;
            // The same fraction unit is used for both unit choices.
            m_units = new Units[] { new UnitFraction(), new UnitFraction() };
            m_ValidMin = 0.0f;
            m_ValidMax = 1f;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
    }
}
