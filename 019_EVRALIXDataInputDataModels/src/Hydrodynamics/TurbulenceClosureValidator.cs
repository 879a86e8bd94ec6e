/*
 * FluentValidation validator for TurbulenceClosure that declares no rules, so every instance
 * passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceClosureValidator : AbstractValidator<TurbulenceClosure>
{
    public TurbulenceClosureValidator()
    {

    }
}
