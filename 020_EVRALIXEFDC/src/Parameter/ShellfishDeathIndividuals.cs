/*
 * Defines the count of dead shellfish individuals, in UnitCountIndividuals for both unit slots,
 * sized to KC layers; reading is inherited from the Shellfish base.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.Parameter
{
    public class ShellfishDeathIndividuals : Shellfish
    {
        public ShellfishDeathIndividuals(Model model) : base(model, Parameters.WQSFDEATH_I)
        {
            Name = "Number of Death Individuals";
            Desc = "Number of Death Individuals";
            Abbr = "INDI_D";
            m_units = new Units[2] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = model.Grid.KC;
        }
    }
}
