/*
 * Checks a phytoplankton group's settings with FluentValidation: a name of at most 100 characters,
 * WCLimit within 0 to 1, a settling velocity not below zero, the four ratios above zero, and the
 * nested growth rules, plus one rule linking the actinobacteria flag to N2 fixation.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    public class PhytoplanktonClassValidator : AbstractValidator<PhytoplanktonClass>
    {
        public PhytoplanktonClassValidator()
        {
            RuleFor(x => x.Name).NotEmpty().WithMessage("Name is required.").Length(0, 100).WithMessage("Name must be 100 characters or less.");
            RuleFor(x => x.WCLimit).InclusiveBetween(0, 1);
            RuleFor(x => x.settling_velocity).GreaterThanOrEqualTo(0).WithName("Settling Velocity");
            RuleFor(x => x.carbon_to_chla_ratio).GreaterThan(0).WithName("Carbon to Chlorophyll-a Ratio");
            RuleFor(x => x.carbon_to_biomass_ratio).GreaterThan(0).WithName("Carbon to Biomass Ratio");
            RuleFor(x => x.O2_to_C_ratio).GreaterThan(0).WithName("O2 to C Ratio");
            RuleFor(x => x.O2_to_N_ratio).GreaterThan(0).WithName("O2 to N Ratio");
            RuleFor(x => x.growth).SetValidator(new PhytoplanktonGrowthValidator());
            // Runs only when the actinobacteria flag is nonzero and growth is not null, so the
            // rule never reads through a null growth. Example: flag 1 with relative growth 0.3
            // fails, and relative growth 0 passes.
            RuleFor(x => x.growth.nitrogen_fixation_relative_growth).Equal(0).When(x => x.actinobacteria_flag != 0 && x.growth != null).WithName("N2 Fixation Relative Growth").WithMessage("Actinobacteria cannot fix N2: N2 Fixation Relative Growth must be 0.");
        }
    }
}
