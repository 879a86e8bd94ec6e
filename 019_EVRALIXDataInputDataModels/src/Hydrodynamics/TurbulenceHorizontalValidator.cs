/*
 * FluentValidation validator for TurbulenceHorizontal with no rules, so its result is always
 * valid.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceHorizontalValidator : AbstractValidator<TurbulenceHorizontal>
{
    public TurbulenceHorizontalValidator()
    {
        
    }
}
