/*
 * Declares the FluentValidation validator whose target type is PhytoplanktonMetabolism.
 */
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
  public class PhytoplanktonMetabolismValidator : AbstractValidator<PhytoplanktonMetabolism>
  {
    public PhytoplanktonMetabolismValidator()
    {

    }
  }
}
