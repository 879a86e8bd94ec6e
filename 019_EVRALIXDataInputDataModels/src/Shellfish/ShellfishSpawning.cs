/*
 * Keeps the spawning flag and the minimum dry weight, temperature and cumulative reproductive
 * biomass thresholds, all with defaults; no validation rules are defined.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishSpawning
    {
        public int spawning_flag = 1;
        public float min_dry_weight = 0.3f;
        public float min_temperature = 23.0f;
        public float min_cumulative_reproductive_biomass = 0.5f;
    }

    public class ShellfishSpawningValidator : AbstractValidator<ShellfishSpawning>
    {
        public ShellfishSpawningValidator()
        {

        }
    }
}
