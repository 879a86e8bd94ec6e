/*
 * Defines the shellfish net production parameter in UnitWeightGramCarbon units, sized to KC layers
 * per cell; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishNetProduction : Shellfish
    {
        public ShellfishNetProduction(Model model) : base(model, Parameters.WQSFNETPROD)
        {
            Name = "Net Production";
            Desc = "Net Production";
            Abbr = "NP";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }
}
