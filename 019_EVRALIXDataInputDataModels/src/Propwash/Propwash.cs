/*
 * Holds propwash input read from JSON: an integer option plus mesh and parameter objects, both
 * created empty by default. Clone copies the option and duplicates mesh and parms, keeping nulls;
 * Validate runs PropwashValidator, writes each failure to the console and returns whether all
 * rules passed.
 */
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Propwash;

public class Propwash
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("mesh")]
    public PropwashMesh Mesh { get; set; } = new PropwashMesh();

    [JsonProperty("parms")]
    public PropwashParms Parms { get; set; } = new PropwashParms();

    public Propwash Clone()
    {
        return new Propwash
        {
            Option = Option,
            Mesh = Mesh is null ? null : Mesh with { },
            Parms = Parms is null ? null : Parms with { }
        };
    }

    /// <summary>
    /// Validate the input data
    /// </summary>
    /// <returns>True if valid</returns>
    public bool Validate()
    {
        var validator = new PropwashValidator();

        var results = validator.Validate(this);
        if (!results.IsValid)
        {
            foreach (ValidationFailure failure in results.Errors)
            {
                Console.WriteLine(nameof(Propwash) + $" - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return results.IsValid;
    }
}
