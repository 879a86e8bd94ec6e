/*
 * Checks one non-cohesive sediment class with FluentValidation. Each failed rule reports the
 * display name and message set here, and NonCohesiveControlValidator runs this check on every
 * class of an active control.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment;

public class NonCohesiveClassValidator : AbstractValidator<NonCohesiveClass>
{
    public NonCohesiveClassValidator()
    {
        // An empty name fails NotEmpty first, so the 0 lower bound of Length never applies.
        RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100)
            .WithMessage("Name must be 100 characters or less.");

        RuleFor(x => x.WCLimit).InclusiveBetween(0f, 1f);

        // A diameter below 1, including an unset 0, fails with a message telling the user to
        // return to the sediment input form.
        RuleFor(x => x.EffectiveDiameter).GreaterThanOrEqualTo(1).WithName("Grainsize (SEDDIA)")
            .WithMessage("Grainsize (SEDDIA) has not been set. Go to sediment input form and correct.");

        RuleFor(x => x.SpecificGravity).GreaterThan(0).WithName("Specific Gravity");

        RuleFor(x => x.Erosion.EquilConcOpt).InclusiveBetween(0, 5).WithName("Equilibrium Concentration Option");
    }
}
