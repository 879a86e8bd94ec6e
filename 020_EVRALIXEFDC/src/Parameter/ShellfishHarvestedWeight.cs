/*
 * Defines the harvested shellfish biomass parameter in UnitWeightGramCarbon units, sized to KC
 * layers per cell; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishHarvestedWeight : Shellfish
    {
        public ShellfishHarvestedWeight(Model model) : base(model, Parameters.WQSFHARVES_C)
        {
            Name = "Harvested Weight";
            Desc = "Harvested Biomass";
            Abbr = "HARV_C";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }
}
