/*
 * Defines the shellfish filtration rate parameter: one value per cell (m_NK = 1) in
 * UnitFiltrationRate units, enabled for the VIEW_TS, VIEW_LP, VIEW_2DH and VIEW_3D views.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishFiltrationRate : Shellfish
    {
        public ShellfishFiltrationRate(Model model) : base(model, Parameters.WQSFFLTRR)
        {
            Name = "Filtration Rate";
            Desc = "Filtration Rate";
            Abbr = "FR";
            m_units = new Units[2] { new UnitFiltrationRate(), new UnitFiltrationRate() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }
}
