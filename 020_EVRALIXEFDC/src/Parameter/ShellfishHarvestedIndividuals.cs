/*
 * Defines the count of harvested shellfish individuals, in UnitCountIndividuals for both unit
 * slots, sized to KC layers; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishHarvestedIndividuals : Shellfish
    {
        public ShellfishHarvestedIndividuals(Model model) : base(model, Parameters.WQSFHARVES_I)
        {
            Name = "Harvested Individuals";
            Desc = "Harvested Individuals";
            Abbr = "INDI_D";
            m_units = new Units[2] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = model.Grid.KC;
        }
    }
}
