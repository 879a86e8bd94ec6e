/*
 * Plain holder for egg defaults (dry weight, caloric content, survival temperature and salinity
 * bounds); its validator defines no rules.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Shellfish;

public class ShellfishEggs
{
    public float dry_weight = 0.000013f;
    public float caloric_content = 6133.0f;
    public float min_temp_to_survive = 27.5f;
    public float max_temp_to_survive = 32.5f;
    public float min_salt_to_survive = 10.0f;
    public float max_salt_to_survive = 27.5f;
}

public class ShellfishEggsValidator : AbstractValidator<ShellfishEggs>
{
}
