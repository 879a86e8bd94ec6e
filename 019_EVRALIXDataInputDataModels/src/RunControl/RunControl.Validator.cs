using FluentValidation;

namespace EVRALIX.Data.InputDataModels.RunControl;

/// <summary>
/// FluentValidation validator for RunControl; it declares no rules, so validation always succeeds.
/// </summary>
public class RunControlValidator : AbstractValidator<RunControl>
{
    public RunControlValidator()
    {
    }
}
