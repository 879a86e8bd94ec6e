/*
 * Defines the shellfish spawn parameter in UnitWeightGramCarbon units, sized to KC layers per
 * cell; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishSpawn : Shellfish
    {
        public ShellfishSpawn(Model model) : base(model, Parameters.WQSFSPAWN)
        {
            Name = "Shellfish Spawn";
            Desc = "Shellfish Spawn";
            Abbr = "SPAWN";
            m_units = new Units[2] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }
}
