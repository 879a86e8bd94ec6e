/*
 * Validates a LayeredBoundaryCell with FluentValidation, requiring its Layer to be above zero; a
 * layer of 0 or below fails.
 */
using EVRALIX.Common.Enums;
using FluentValidation;
using FluentValidation.Results;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions;
public class LayeredBoundaryCellValidator : AbstractValidator<LayeredBoundaryCell>
{
    public LayeredBoundaryCellValidator()
    {
        RuleFor(x => x.Layer)
            .GreaterThan(0)
            .WithName("Layer");
        
    }
}
