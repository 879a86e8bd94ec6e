/*
 * Checks a SedOrg with FluentValidation, and only when IsActive is true; the cohesive and
 * non-cohesive sections are handed to their own validators.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class SedOrgValidator : AbstractValidator<SedOrg>
     {
        public SedOrgValidator()
        {
            When(x => x.IsActive, () =>
            {
                // Passes when CoefTsBl and VisMudSt are both nonzero with the same sign, for
                // example 0.5 × 2 = 1 > 0, while a zero or a negative factor fails; checked only
                // for IsBedStr 1 or 2.
                RuleFor(x => x.CoefTsBl).Must((org, coef) => coef * org.VisMudSt > 0).When(x => x.IsBedStr == 1 || x.IsBedStr == 2).WithMessage("You have bad Mud Flow parameters [VISMUDST and COEFTSBL]. Go to sediment input form and correct.").WithName("Mud Flow Parameters");
                RuleFor(x => x.Cohesives).SetValidator(new CohesiveControlValidator());
                RuleFor(x => x.NonCohesives).SetValidator(new NonCohesiveControlValidator());
            });
        }
    }
}
