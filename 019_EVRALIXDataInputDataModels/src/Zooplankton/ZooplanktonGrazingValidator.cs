/*
 * Validator for ZooplanktonGrazing; it defines no rules, so every instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonGrazingValidator : AbstractValidator<ZooplanktonGrazing>
    {
        public ZooplanktonGrazingValidator()
        {
        }
    }
}
