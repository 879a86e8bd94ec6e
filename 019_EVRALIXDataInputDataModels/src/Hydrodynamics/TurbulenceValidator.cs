/*
 * FluentValidation validator for Turbulence that declares no rules, so any instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceValidator : AbstractValidator<Turbulence>
{
    public TurbulenceValidator()
    {
        
    }
}
