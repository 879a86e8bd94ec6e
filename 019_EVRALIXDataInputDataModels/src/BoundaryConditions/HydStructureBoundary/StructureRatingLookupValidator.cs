/*
 * Requires Name to be non-empty and at most 100 characters; failures are printed by
 * StructureRatingLookup.Validate.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureRatingLookupValidator : AbstractValidator<StructureRatingLookup>
  {
    public StructureRatingLookupValidator()
    {
      RuleFor(x => x.Name)
        .NotEmpty().WithMessage("Name is required.")
        .Length(0, 100).WithMessage("Name must be 100 characters or less.");
    }
  }
}
