/*
 * Validates growth inputs. Relative N2 fixation must lie in 0 through 1, inclusive.
 */
using System;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    /// <summary>
    /// PhytoplanktonGrowth validator
    /// </summary>
    public class PhytoplanktonGrowthValidator : AbstractValidator<PhytoplanktonGrowth>
    {
        public PhytoplanktonGrowthValidator()
        {
            RuleFor(x => x.nitrogen_fixation_relative_growth).InclusiveBetween(0, 1).WithName("N2 Fixation Relative Growth");
            // Applies only to groups that fix N2. Relative growth 0 skips this check, while 0.5
            // with a half-saturation of 0 fails.
            RuleFor(x => x.nitrogen_half_saturation).GreaterThan(0).When(x => x.nitrogen_fixation_relative_growth > 0).WithName("Nitrogen Half-Saturation").WithMessage("Nitrogen Half-Saturation must be greater than 0 for a group that fixes N2.");
        }

    }
}
