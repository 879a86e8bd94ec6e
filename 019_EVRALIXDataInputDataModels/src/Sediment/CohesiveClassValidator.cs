/*
 * Checks one cohesive sediment class before it is used. The class needs a name of at most 100
 * characters and a water-column limit in [0, 1]. Its diameter and settling speed must not be
 * negative, its specific gravity must be positive, and both critical shear stresses must be above
 * 1e-15.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class CohesiveClassValidator : AbstractValidator<CohesiveClass>
    {
        public CohesiveClassValidator()
        {
            RuleFor(x => x.Name).NotEmpty()
                .WithMessage("Name is required.")
                .Length(0, 100)
                .WithMessage("Name must be 100 characters or less.");
            RuleFor(x => x.WCLimit).InclusiveBetween(0f, 1f);
            RuleFor(x => x.EffectiveDiameter).GreaterThanOrEqualTo(0.0).WithName("Effective Diameter");
            RuleFor(x => x.SpecificGravity).GreaterThan(0.0).WithName("Specific Gravity");
            RuleFor(x => x.SettlingSpeed).GreaterThanOrEqualTo(0.0).WithName("Settling Speed");
            // TAUR and TAUD both default to 0, so a class whose values were never entered fails
            // here; testing against 1e-15 rather than 0 also rejects tiny nonzero leftovers.
            RuleFor(x => x.ClassErosion.CriticalShear).GreaterThan(1.0E-15).WithName("Critical Shear Stress for Erosion (TAUR)")
                .WithMessage("Critical Shear Stress for Erosion (TAUR) has not been set. Go to sediment input form and correct.");
            RuleFor(x => x.Deposition.ShearDeposition).GreaterThan(1.0E-15).WithName("Critical Shear Stress for Deposition (TAUD)")
                .WithMessage("Critical Shear Stress for Deposition (TAUD) has not been set. Go to sediment input form and correct.");
        }
    }
}
