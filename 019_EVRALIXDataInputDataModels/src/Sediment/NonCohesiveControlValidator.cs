/*
 * Applies its rules only when the control is active, so an inactive control passes whatever it
 * holds. When active, the counts must not be negative, and each class in the repository is checked
 * by NonCohesiveClassValidator.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment;

public class NonCohesiveControlValidator : AbstractValidator<NonCohesiveControl>
{
    public NonCohesiveControlValidator()
    {
        When(x => x.IsActive, () =>
        {
            RuleFor(x => x.NumberOfTimeSeries).GreaterThanOrEqualTo(0).WithName("Number Of Time Series");

            RuleFor(x => x.NumberOfClasses).GreaterThanOrEqualTo(0).WithName("Number Of Classes");

            RuleForEach(x => x.Classes).SetValidator(new NonCohesiveClassValidator());
        });
    }
}
