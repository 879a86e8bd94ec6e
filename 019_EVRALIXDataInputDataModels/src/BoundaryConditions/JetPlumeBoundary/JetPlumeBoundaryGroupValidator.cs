/*
 * Requires a jet/plume group's Name. A null, empty or whitespace name fails with 'Name is
 * required.', and 101 or more characters fails the length rule.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundaryGroupValidator : AbstractValidator<JetPlumeBoundaryGroup>
    {
        public JetPlumeBoundaryGroupValidator()
        {
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");
        }
    }
}
