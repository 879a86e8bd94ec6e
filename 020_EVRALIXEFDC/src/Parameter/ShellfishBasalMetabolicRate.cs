/*
 * Defines the shellfish basal metabolic rate parameter: one value per cell (m_NK = 1) in per-day
 * units, printed with format 0.000e0, and enabled for the VIEW_TS, VIEW_LP, VIEW_2DH and VIEW_3D
 * views.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishBasalMetabolicRate : Shellfish
    {
        public ShellfishBasalMetabolicRate(Model model) : base(model, Parameters.WQSFBMR)
        {
            Name = "Basal Metabolic Rate";
            Desc = "Basal Metabolic Rate";
            Abbr = "BMG";
            m_units = new Units[2] { new UnitPerDay(), new UnitPerDay() };
            m_NK = 1;
            m_format = "0.000e0";

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }
}
