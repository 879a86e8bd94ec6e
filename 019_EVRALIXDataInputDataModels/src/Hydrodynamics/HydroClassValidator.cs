/*
 * Name must be non-empty and no longer than 100 characters, and each rule reports its own message.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class HydroClassValidator : AbstractValidator<HydroClass>
{
    public HydroClassValidator()
    {
        RuleFor(x => x.Name)
            .NotEmpty().WithMessage("Name is required.")
            .Length(0, 100).WithMessage("Name must be 100 characters or less.");
    }
}
