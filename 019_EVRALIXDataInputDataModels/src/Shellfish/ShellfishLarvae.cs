/*
 * Keeps the larval fractions and life span of a shellfish group, each with a default value; the
 * validator defines no rules, so any values pass.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class ShellfishLarvae
    {
        public float fraction_hatched = 0.3f;
        public float fraction_to_spat_survival = 1.0E-8f;
        public float fraction_recruited_per_spawn = 0.3f;
        public float life_span = 15.0f;
    }

    public class ShellfishLarvaeValidator : AbstractValidator<ShellfishLarvae>
    {
        public ShellfishLarvaeValidator()
        {

        }
    }
}
