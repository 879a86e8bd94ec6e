/*
 * Groups the vertical turbulence settings read from JSON: background, max value, a constant AV and
 * the nested closure. Clone gives the copy its own Background, MaxValue and Closure objects.
 * Validate runs TurbulenceVerticalValidator, prints each failure, and returns whether validation
 * passed.
 */
using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class TurbulenceVertical
{
    [JsonProperty("background")]
    public TurbulenceVerticalBackground Background { get; set; } = new TurbulenceVerticalBackground();
    [JsonProperty("max_value")]
    public MaxValue MaxValue { get; set; } = new MaxValue();
    [JsonProperty("constant_av")]
    public double ConstantAV { get; set; } = 1.0;
    [JsonProperty("closure")]
    public TurbulenceClosure Closure { get; set; } = new TurbulenceClosure();

    public TurbulenceVertical Clone()
    {
        var retVal = new TurbulenceVertical();
        retVal.Background = Background with {};
        retVal.MaxValue = MaxValue with {};
        retVal.ConstantAV = ConstantAV;
        // TurbulenceClosure is a class, not a record, so with {} cannot copy it and its own Clone
        // is used instead.
        retVal.Closure = Closure.Clone();
        return retVal;
    }

    public bool Validate()
    {
        var instance = new TurbulenceVerticalValidator();
        var results = instance.Validate(this);
        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
            {
                Console.WriteLine($"{typeof(TurbulenceVertical).Name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }
        return results.IsValid;
    }
}
