/*
 * FluentValidation rules for HSTimeControl; the constructor adds none, so no errors are reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSTimeControlValidator : AbstractValidator<HSTimeControl>
    {
        public HSTimeControlValidator()
        {
        }
    }
}
