/*
 * FluentValidation rules for HSLowChord; none are registered, so no errors arise.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSLowChordValidator : AbstractValidator<HSLowChord>
    {
        public HSLowChordValidator()
        {
        }
    }
}
