/*
 * Validator for shear entries that defines no rules, so every instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Sediment;
public class SedZLJShearsValidator : AbstractValidator<SedZLJClass.SedZLJShears>
{
    public SedZLJShearsValidator()
    {

    }
}
