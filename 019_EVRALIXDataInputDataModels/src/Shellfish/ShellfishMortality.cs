/*
 * Sets temperature-dependent mortality for shellfish and where dead shellfish go as carbon
 * components; the validator is empty.
 */
using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishMortality
    {
        public int temperature_dependent_flag = 1;
        public float ref_temperature = 20.0f;
        public float temperature_coeff = 1.066f;
        public float specific_rate = 0.005f;
        public CarbonComponents dead_shellfish;

        /// <summary>
        /// Creates dead_shellfish up front so a new instance never has it null.
        /// </summary>
        public ShellfishMortality()
        {
            this.dead_shellfish = new CarbonComponents();
        }
    }

    public class ShellfishMortalityValidator : AbstractValidator<ShellfishMortality>
    {
        public ShellfishMortalityValidator()
        {

        }
    }
}
