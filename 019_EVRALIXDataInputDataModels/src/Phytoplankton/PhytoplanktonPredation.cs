/*
 * Holds phytoplankton predation parameters: a rate, two temperature settings, and fraction
 * settings for the carbon, phosphorus, nitrogen and silica components. The constructor creates
 * every nested object and fills in default phosphorus and nitrogen splits. Clone copies the nested
 * records so the copy can be edited on its own, and Validate runs PhytoplanktonPredationValidator
 * and prints each failure.
 */
using EVRALIX.Data.InputDataModels.Stoichiometry;
using FluentValidation;
using System;

namespace EVRALIX.Data.InputDataModels.Phytoplankton
{
  public class PhytoplanktonPredation
  {
    public float predation_rate = .01f;
    public OptimalTemperature optimal_predation;
    public OptimalTemperature optimal_temperature;
    public CarbonComponents fraction_of_carbon;
    public PhosphorusComponents fraction_of_phosphorus;
    public NitrogenComponents fraction_of_nitrogen;
    public SilicaComponents fraction_of_silica;

    public PhytoplanktonPredation()
    {
      optimal_predation = new OptimalTemperature();
      fraction_of_carbon = new CarbonComponents();
      fraction_of_phosphorus = new PhosphorusComponents();
      // The four phosphorus fractions add up to 1.0 (0.1 + 0.2 + 0.5 + 0.2), and the nitrogen ones
      // below do too (0.35 + 0.55 + 0.10 + 0.0).
      fraction_of_phosphorus.RPOP = 0.1f;
      fraction_of_phosphorus.LPOP = 0.2f;
      fraction_of_phosphorus.DOP = 0.5f;
      fraction_of_phosphorus.PO4 = 0.2f;
      fraction_of_nitrogen = new NitrogenComponents();
      fraction_of_nitrogen.RPON = 0.35f;
      fraction_of_nitrogen.LPON = 0.55f;
      fraction_of_nitrogen.DON = 0.10f;
      fraction_of_nitrogen.NH4 = 0.0f;
      fraction_of_silica = new SilicaComponents();
      optimal_temperature = new OptimalTemperature();
    }

    /// <summary>
    /// MemberwiseClone alone would leave both objects sharing these records, so each with
    /// expression gives the copy its own; predation_rate is a float and is already copied.
    /// </summary>
    public PhytoplanktonPredation Clone()
    {
      // shallow copy
      PhytoplanktonPredation predation = (PhytoplanktonPredation)MemberwiseClone();

      // deep copy
      predation.optimal_predation = optimal_predation with { };
      predation.optimal_temperature = optimal_temperature with { };
      predation.fraction_of_carbon = fraction_of_carbon with { };
      predation.fraction_of_phosphorus = fraction_of_phosphorus with { };
      predation.fraction_of_nitrogen = fraction_of_nitrogen with { };
      predation.fraction_of_silica = fraction_of_silica with { };

      return predation;
    }

    /// <summary>
    /// Returns false when any rule fails, after writing one console line per failure that names the
    /// class and property.
    /// </summary>
    public bool Validate()
    {
      PhytoplanktonPredationValidator validator = new PhytoplanktonPredationValidator();
      var result = validator.Validate(this);
      if (!result.IsValid)
      {
        foreach (var failure in result.Errors)
        {
          Console.WriteLine($"{nameof(PhytoplanktonPredation)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
      }
      return result.IsValid;
    }
  }

  public class PhytoplanktonPredationValidator : AbstractValidator<PhytoplanktonPredation>
  {
    public PhytoplanktonPredationValidator()
    {

    }
  }

}
