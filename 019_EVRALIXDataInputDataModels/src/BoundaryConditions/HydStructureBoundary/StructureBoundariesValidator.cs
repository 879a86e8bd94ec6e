/*
 * Validator for StructureBoundaries; its constructor adds no rules, so every instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundariesValidator : AbstractValidator<StructureBoundaries>
  {
    public StructureBoundariesValidator()
    {
    }
  }
}
