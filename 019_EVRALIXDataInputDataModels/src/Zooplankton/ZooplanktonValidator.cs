/*
 * Checks Zooplankton settings only when they are enabled: the time-series count must be zero or
 * more, and each class must pass ZooplanktonClassValidator. Disabled settings always pass.
 */
using EVRALIX.Data.InputDataModels.Zooplankton;
using FluentValidation;


namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonValidator : AbstractValidator<Zooplankton>
    {
        public ZooplanktonValidator()
        {
            When(x => x.IsActive, () =>
            {
                RuleFor(x => x.NumberOfTimeSeries).GreaterThanOrEqualTo(0)
                    .WithName("Number Of Time Series");
                RuleForEach(x => x.Classes).SetValidator(new ZooplanktonClassValidator());
            });
        }
    }
}
