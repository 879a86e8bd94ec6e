/*
 * Declares no rules, so validating any PhytoplanktonDeath passes.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
    /// <summary>
    /// PhytoplanktonDeath validator
    /// </summary>
    public class PhytoplanktonDeathValidator : AbstractValidator<PhytoplanktonDeath>
    {
        public PhytoplanktonDeathValidator() { }
    }
}
