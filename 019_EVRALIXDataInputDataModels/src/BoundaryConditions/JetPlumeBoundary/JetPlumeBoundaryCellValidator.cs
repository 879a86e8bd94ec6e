/*
 * FluentValidation rules for JetPlumeBoundaryCell; the constructor adds none, so no errors are
 * reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundaryCellValidator : AbstractValidator<JetPlumeBoundaryCell>
    {
        public JetPlumeBoundaryCellValidator()
        {
        }
    }
}
