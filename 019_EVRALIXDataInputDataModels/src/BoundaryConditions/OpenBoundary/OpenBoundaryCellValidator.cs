/*
 * FluentValidation rules for OpenBoundaryCell; the constructor adds none, so no errors are
 * reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class OpenBoundaryCellValidator : AbstractValidator<OpenBoundaryCell>
    {
        public OpenBoundaryCellValidator()
        {
        }
    }
}
