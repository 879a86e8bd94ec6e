/*
 * Declares evaporation input as an atmospheric parameter with one class and one layer. It is shown
 * in time-series, 2D plan and 3D views, in millimeters or inches per day, with negative values out
 * of range.
 */
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Variables;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class AtmEvaporation : Atmospheric
    {
        public AtmEvaporation(Model model) : base(model, Parameters.AtmEvaporation)
        {
            Name = "Evaporation (Input)";
            Desc = "Evaporation (Input)";
            Abbr = "EVP";
            Group = Group.Atmospheric;
            m_NC = 1;
            m_NK = 1;
            // The first unit is millimeters per day and the second inches per day.
            m_units = new Units[] { new UnitSpeedMillimeterPerDay(), new UnitSpeedInchPerDay() };
            m_ValidMin = 0.0f;
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
    }
}
