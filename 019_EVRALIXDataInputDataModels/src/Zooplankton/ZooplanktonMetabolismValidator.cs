/*
 * Validator for ZooplanktonMetabolism; it defines no rules, so every instance passes.
 */
using FluentValidation;


namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonMetabolismValidator : AbstractValidator<ZooplanktonMetabolism>
    {
        public ZooplanktonMetabolismValidator()
        {
        }
    }
}
