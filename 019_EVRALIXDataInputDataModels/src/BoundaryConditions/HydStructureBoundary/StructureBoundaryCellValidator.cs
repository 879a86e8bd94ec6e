/*
 * Validator for StructureBoundaryCell; its constructor adds no rules, so every cell passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundaryCellValidator : AbstractValidator<StructureBoundaryCell>
  {
    public StructureBoundaryCellValidator()
    {
    }
  }
}
