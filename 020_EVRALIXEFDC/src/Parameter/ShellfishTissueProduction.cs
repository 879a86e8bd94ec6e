/*
 * Defines the reproductive tissue production parameter in UnitWeightGramCarbon units, sized to KC
 * layers per cell; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishTissueProduction : Shellfish
    {
        public ShellfishTissueProduction(Model model) : base(model, Parameters.WQSFPROD_RT)
        {
            Name = "Tissue Production";
            Desc = "Reproductive Tissue Production";
            Abbr = "PR";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }
}
