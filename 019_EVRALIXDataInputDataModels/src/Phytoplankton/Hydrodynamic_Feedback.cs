/*
 * Holds the four float parameters for hydrodynamic feedback with their starting values, plus a
 * copy method and a validation step that prints each failed rule to the console and returns
 * whether the instance passed.
 */
using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Phytoplankton;

public class Hydrodynamic_Feedback
{
    /**
     * 
        blocking factor
        stem diameter (a)
        stem density (m)
        drag coefficient (Cd)
     */

    public float blocking_factor = 0.0f;

    public float dragcoefficient = 1.0f;
    public float stemdiameter = 0.02f;
    public float stemdensity = 30.0f;


    public Hydrodynamic_Feedback Clone()
    {
        // MemberwiseClone copies every field, and since all four are floats the copy shares no
        // state with the original.
        return (Hydrodynamic_Feedback)this.MemberwiseClone();
    }

    public bool Validate()
    {
        var validator = new Hydrodynamic_FeedbackValidator();
        var result = validator.Validate(this);

        if (!result.IsValid)
        {
            string module_name = nameof(Hydrodynamic_Feedback);

            foreach (var failure in result.Errors)
            {
                Console.WriteLine($"{module_name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return result.IsValid;
    }

}

public class Hydrodynamic_FeedbackValidator : AbstractValidator<Hydrodynamic_Feedback>
{
    public Hydrodynamic_FeedbackValidator()
    {

    }
}
