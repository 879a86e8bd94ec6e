/*
 * Holds shellfish respiration options and rates. respiration_opt defaults to 1, while the
 * temperature, salinity, sediment and dissolved-oxygen options stay at 0; the validator has no
 * rules.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishRespiration
    {
        public int respiration_opt = 1;
        public int temperature_opt, salinity_opt, sediment_opt, dissolved_oxygen_opt;

        public float basal_metabolic_rate = 1.0E-8f;
        public float ref_temperature = 20.0f;
        public float temperature_coeff = 1.066f;
        public float energy_consumption = 4.82f;
    }
    public class ShellfishRespirationValidator : AbstractValidator<ShellfishRespiration>
    {
        public ShellfishRespirationValidator()
        {

        }
    }
}
