/*
 * FluentValidation rules for HSInitialConditions; the constructor adds none, so no errors are
 * reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSInitialConditionsValidator : AbstractValidator<HSInitialConditions>
    {
        public HSInitialConditionsValidator()
        {
        }
    }
}
