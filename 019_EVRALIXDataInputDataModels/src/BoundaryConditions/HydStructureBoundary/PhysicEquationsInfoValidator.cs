/*
 * FluentValidation rules for PhysicEquationsInfo; none are registered, so the count and labels go
 * unchecked.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class PhysicEquationsInfoValidator : AbstractValidator<PhysicEquationsInfo>
    {
        public PhysicEquationsInfoValidator()
        {
        }
    }
}
