/*
 * FluentValidation validator for TurbulenceVertical that defines no rules, so it accepts every
 * instance.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceVerticalValidator : AbstractValidator<TurbulenceVertical>
{
    public TurbulenceVerticalValidator()
    {
        
    }
}
