/*
 * Holds the PON, POP and POC Distribution settings for phytoplankton sediment, each starting from
 * the same defaults. Clone copies them, and Validate checks them with
 * PhytoplanktonSedimentValidator.
 */
using EVRALIX.Data.Components;
using FluentValidation;
using System;

#nullable disable

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
  public class PhytoplanktonSediment
  {

    public Distribution PON;
    public Distribution POP;
    public Distribution POC;

    public PhytoplanktonSediment()
    {

       // Each three-value array sums to 1.0 (0.6 + 0.3 + 0.1).
       PON = new Distribution("G", new float[] { 0.6f, 0.3f, 0.1f }, 1f);
       POP = new Distribution("G", new float[] { 0.6f, 0.3f, 0.1f }, 1f);
       POC = new Distribution("G", new float[] { 0.6f, 0.3f, 0.1f }, 1f);

    }

    /// <summary>
    /// Because of ?., a null field stays null in the copy instead of throwing.
    /// </summary>
    public PhytoplanktonSediment Clone()
    {
      return new PhytoplanktonSediment()
      {
         PON = PON?.Clone(),
         POP = POP?.Clone(),
         POC = POC?.Clone()
      };
    }

    /// <summary>
    /// Prints one console line per failure and returns whether all rules passed.
    /// </summary>
    public bool Validate()
    {
      PhytoplanktonSedimentValidator validator = new PhytoplanktonSedimentValidator();
      var result = validator.Validate(this);
      if (!result.IsValid)
      {
        foreach (var failure in result.Errors)
        {
          Console.WriteLine($"{nameof(PhytoplanktonSediment)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
      }
      return result.IsValid;
    }
  }

  public class PhytoplanktonSedimentValidator : AbstractValidator<PhytoplanktonSediment>
  {
    public PhytoplanktonSedimentValidator()
    {

    }
  }
}
