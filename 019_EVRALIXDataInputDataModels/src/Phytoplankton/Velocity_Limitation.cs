/*
 * Holds the velocity limitation parameters for phytoplankton as public float fields with default
 * values, plus Clone and Validate.
 */
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.Phytoplankton;

public class Velocity_Limitation
{
  public float half_saturation_velocity = 0.25f;
  public float mininum_velocity = 0.15f;
  public float lf_param_a = 1.0f;
  public float lf_param_b = 12.0f;
  public float lf_param_c = 0.3f;
  public float lf_param_d = 0.25f;
  public float lf_param_e = 2.0f;

  /// <summary>
  /// All fields are floats, so the shallow MemberwiseClone already gives a fully independent copy.
  /// </summary>
  public Velocity_Limitation Clone()
  {
    return (Velocity_Limitation)MemberwiseClone();
  }

  /// <summary>
  /// Runs Velocity_LimitationValidator, writes each failure to the console and returns its IsValid
  /// result.
  /// </summary>
  public bool Validate()
  {
    Velocity_LimitationValidator validator = new Velocity_LimitationValidator();
    var result = validator.Validate(this);
    if (!result.IsValid)
    {
      foreach (var failure in result.Errors)
      {
        Console.WriteLine($"{nameof(Velocity_Limitation)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
      }
    }
    return result.IsValid;
  }

}

public class Velocity_LimitationValidator : AbstractValidator<Velocity_Limitation>
{
  public Velocity_LimitationValidator()
  {

  }
}
