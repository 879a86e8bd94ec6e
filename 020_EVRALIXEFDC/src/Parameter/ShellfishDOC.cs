/*
 * Defines the shellfish DOC output parameter: one value per cell (m_NK = 1) in
 * UnitWeightGramCarbon units, enabled for the VIEW_TS, VIEW_LP, VIEW_2DH and VIEW_3D views.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishDOC : Shellfish
    {
        public ShellfishDOC(Model model) : base(model, Parameters.WQSFDOC)
        {
            Name = "Shellfish DOC";
            Desc = "Shellfish DOC";
            Abbr = "DOC";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }
}
