/*
 * Validator for ZooplanktonDeath; it defines no rules, so every instance passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Zooplankton
{
    public class ZooplanktonDeathValidator : AbstractValidator<ZooplanktonDeath>
    {
        public ZooplanktonDeathValidator()
        {
        }
    }
}
