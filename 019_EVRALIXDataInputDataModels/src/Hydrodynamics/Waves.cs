/*
 * Holds wave settings and a nested WavesParameters. Clone copies the two scalars and gives
 * Parameters a shallow with-expression copy. Validate runs WavesValidator, prints each failed rule
 * to the console and returns whether every rule passed.
 */
using System;

using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class Waves
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("fluid_mud_viscosity")]
    public double FluidMudViscosity { get; set; }

    [JsonProperty("parameters")]
    public WavesParameters Parameters { get; set; } = new WavesParameters();

    public Waves Clone()
    {
        return new Waves
        {
            Option = Option,
            FluidMudViscosity = FluidMudViscosity,
            Parameters = Parameters with { }
        };
    }

    public bool Validate()
    {
        var validator = new WavesValidator();
        var results = validator.Validate(this);

        if (!results.IsValid)
        {
            var module = "Waves";
            foreach (var error in results.Errors)
            {
                // Each failure prints the module, the property and the validator's message, for
                // example "Waves - Option invalid." followed by that message.
                Console.WriteLine($"{module} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }

        return results.IsValid;
    }
}
