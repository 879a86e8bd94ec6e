/*
 * Defines the cumulative reproductive biomass parameter in UnitWeightGramCarbon units, sized to
 * the grid's KC layers per cell; it keeps whatever ViewOpt the Shellfish base leaves.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishCumulativeReproductiveBiomass : Shellfish
    {
        public ShellfishCumulativeReproductiveBiomass(Model model) : base(model, Parameters.WQSFREPROD_C)
        {
            Name = "Cumulative Reproductive Biomass";
            Desc = "Cumulative Reproductive Biomass";
            Abbr = "CRB";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }
}
