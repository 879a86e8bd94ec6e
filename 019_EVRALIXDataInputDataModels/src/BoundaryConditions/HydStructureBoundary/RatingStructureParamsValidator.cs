/*
 * FluentValidation rules for RatingStructureParams; the constructor registers none, so no values
 * are checked.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class RatingStructureParamsValidator : AbstractValidator<RatingStructureParams>
    {
        public RatingStructureParamsValidator()
        {
        }
    }
}
