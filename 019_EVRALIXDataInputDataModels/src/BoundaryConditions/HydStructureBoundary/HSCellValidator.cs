/*
 * FluentValidation rules for HSCell; none are registered, so no errors are reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSCellValidator : AbstractValidator<HSCell>
    {
        public HSCellValidator()
        {
        }
    }
}
