/*
 * Requires a group Name that is not null, empty or whitespace and is at most 100 characters; a
 * 101-character name fails.
 */
using EVRALIX.Common.Enums;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundaryGroupValidator : AbstractValidator<StructureBoundaryGroup>
  {
    public StructureBoundaryGroupValidator()
    {
      RuleFor(x => x.Name)
        .NotEmpty().WithMessage("Name is required.")
        .Length(0, 100).WithMessage("Name must be 100 characters or less.");
    }
  }
}
