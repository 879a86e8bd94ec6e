/*
 * Checks every class of a Tracer with TracerClassValidator, and only while the tracer's IsActive
 * is true.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Tracers
{
    public class TracerValidator : AbstractValidator<Tracer>
    {
        public TracerValidator()
        {
            When(x => x.IsActive, () =>
            {
                RuleForEach(x => x.Classes)
                    .SetValidator(new TracerClassValidator());
            });
        }
    }
}
