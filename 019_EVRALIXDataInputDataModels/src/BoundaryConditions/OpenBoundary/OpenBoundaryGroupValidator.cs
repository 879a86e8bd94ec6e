/*
 * Requires an open boundary group's Name. A null, empty or whitespace name fails with 'Name is
 * required.', and more than 100 characters fails the length rule.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class OpenBoundaryGroupValidator : AbstractValidator<OpenBoundaryGroup>
    {
        public OpenBoundaryGroupValidator()
        {
            RuleFor(x => x.Name)
                .NotEmpty().WithMessage("Name is required.")
                .Length(0, 100).WithMessage("Name must be 100 characters or less.");
        }
    }
}
