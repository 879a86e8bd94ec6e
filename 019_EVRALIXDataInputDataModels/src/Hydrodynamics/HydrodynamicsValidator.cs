/*
 * Only Waves and WettingDrying are checked, each by its own child validator, and a null section is
 * skipped rather than reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class HydrodynamicsValidator : AbstractValidator<Hydrodynamics>
{
    public HydrodynamicsValidator()
    {
        RuleFor(x => x.Waves)
            .SetValidator(new WavesValidator());

        RuleFor(x => x.WettingDrying)
            .SetValidator(new WettingDryingValidator());
    }
}
