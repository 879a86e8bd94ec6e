/*
 * Rules for a zooplankton group: a non-empty name of at most 100 characters, a WCLimit between 0
 * and 1 inclusive, and a settling velocity of zero or more.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonClassValidator : AbstractValidator<ZooplanktonClass>
    {
        public ZooplanktonClassValidator()
        {
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");
            RuleFor(x => x.WCLimit).InclusiveBetween(0, 1);
            RuleFor(x => x.settling_velocity)
                .GreaterThanOrEqualTo(0).WithName("Settling Velocity");
        }
    }
}
