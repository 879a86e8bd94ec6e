/*
 * Validator for ZooplanktonPredation; it defines no rules, so every instance passes.
 */
using FluentValidation;


namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonPredationValidator : AbstractValidator<ZooplanktonPredation>
    {
        public ZooplanktonPredationValidator()
        {
        }
    }
}
