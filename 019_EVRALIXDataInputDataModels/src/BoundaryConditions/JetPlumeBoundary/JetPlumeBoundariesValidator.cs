/*
 * FluentValidation rules for JetPlumeBoundaries; the constructor adds none, so nothing is checked.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundariesValidator : AbstractValidator<JetPlumeBoundaries>
    {
        public JetPlumeBoundariesValidator()
        {
        }
    }
}
