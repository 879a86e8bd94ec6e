/*
 * Declares a FluentValidation validator for DaughterProductGroup with no rules, so every instance
 * passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Tracers;

public class DaughterProductGroupValidator : AbstractValidator<DaughterProductGroup>
{
    public DaughterProductGroupValidator()
    {
    }
}
