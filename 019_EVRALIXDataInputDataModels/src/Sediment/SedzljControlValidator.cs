/*
 * Checks sediment control settings only when the control is active, so an inactive one passes
 * whatever its values.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment;
public class SedZLJControlValidator : AbstractValidator<SedZLJControl>
{
    public SedZLJControlValidator()
    {
        When(x => x.IsActive, () =>
        {
            
            // WithName sets the label shown in error messages; zero counts pass and negative
            // counts fail.
            RuleFor(x => x.NumberOfClasses).GreaterThanOrEqualTo(0).WithName("Number Of Classes");
            RuleFor(x => x.NumberOfTimeSeries).GreaterThanOrEqualTo(0).WithName("Number Of Time Series");
            RuleFor(x => x.NumberShearCategories).GreaterThanOrEqualTo(0).WithName("Number Shear Categories");
            RuleFor(x => x.NumberOfCores).GreaterThanOrEqualTo(0).WithName("Number Of Cores");

            // Both bounds are inclusive, so 0 and 1 pass while 1.2 fails.
            RuleFor(x => x.DepositionFraction).InclusiveBetween(0.0f, 1.0f).WithName("Deposition Fraction");
            RuleFor(x => x.DensityWater).GreaterThan(0.0f).WithName("Density Water");
            RuleFor(x => x.MaxLayerThickness).GreaterThanOrEqualTo(0).WithName("Maximum Layer Thickness"); 

            // The per-class rules run for every entry, and also only when the control is active.
            RuleForEach(x => x.Classes).SetValidator(new SedZLJClassValidator());
        });


    }
}
