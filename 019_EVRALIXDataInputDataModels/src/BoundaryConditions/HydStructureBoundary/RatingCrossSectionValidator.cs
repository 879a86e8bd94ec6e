/*
 * FluentValidation rules for RatingCrossSection; the constructor adds none, so no errors are
 * reported.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class RatingCrossSectionValidator : AbstractValidator<RatingCrossSection>
    {
        public RatingCrossSectionValidator()
        {
        }
    }
}
