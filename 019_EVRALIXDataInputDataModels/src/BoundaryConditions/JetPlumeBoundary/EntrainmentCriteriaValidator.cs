/*
 * FluentValidation rules for EntrainmentCriteria; none exist, so validation reports no errors.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class EntrainmentCriteriaValidator : AbstractValidator<EntrainmentCriteria>
    {
        public EntrainmentCriteriaValidator()
        {
        }
    }
}
