/*
 * FluentValidation validator for AlgaeDynamic; it defines no rules, so every instance passes.
 */
using EVRALIX.Data.InputDataModels.WaterQuality;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    public class AlgaeDynamicValidator : AbstractValidator<AlgaeDynamic>
    {
        public AlgaeDynamicValidator()
        {

        }
    }
}
