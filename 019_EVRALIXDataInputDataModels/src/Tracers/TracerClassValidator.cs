/*
 * Declares the range rules a TracerClass must meet. TracerClass.GetValidator returns it, and
 * TracerValidator applies it to each class of an active tracer. WithName sets the label shown in
 * error messages.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Tracers
{
    public class TracerClassValidator : AbstractValidator<TracerClass>
    {
        public TracerClassValidator()
        {
            // NotEmpty rejects null, empty and whitespace-only names, so the lower bound 0 of
            // Length never fails on its own; names over 100 characters fail.
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");

            RuleFor(x => x.ZeroOrderDecayRate)
                .InclusiveBetween(0.0f, 1.0f)
                .WithName("Zero Order Decay Rate");
                                                                 
            RuleFor(x => x.FirstOrderDecayRate)
                .InclusiveBetween(0.0f, 1.0f)
                .WithName("First Order Decay Rate");

            RuleFor(x => x.TemperatureAdjustmentCoefficient)
                .InclusiveBetween(0.0f, 10.0f)
                .WithName("Temperature Adjustment Coefficient");

            RuleFor(x => x.ReferenceTemperature)
                .InclusiveBetween(0.0f, 100.0f)
                .WithName("Reference Temperature");

            RuleFor(x => x.SettlingVelocity)
                .InclusiveBetween(0.0f, 1.0f)
                .WithName("Settling Velocity");

            RuleFor(x => x.BurialRate)
                .InclusiveBetween(0.0f, 1.0f)
                .WithName("Burial Rate");

            // Has no WithName, so messages use the default name for WCLimit.
            RuleFor(x => x.WCLimit)
                .InclusiveBetween(0.0f, 1.0f);
        }
    }
}
