/*
 * Groups the surface heat exchange settings, holding separate evaporative and convective option
 * records plus CoareOptions. It offers a copy method and a validation check. Validate runs the
 * validator and prints each failure to the console before returning whether the whole object
 * passed.
 */
using Newtonsoft.Json;
using FluentValidation.Results;

namespace EVRALIX.Data.InputDataModels.Temperature;

public class SurfaceHeatExchange
{
    [JsonProperty("option")] public int Option { get; set; } // 0: no Heat EXchange (_C_), 1: data for heat EXchange
    [JsonProperty("spatially_vary")] public int SpatiallyVary { get; set; } // 0: same everywhere (_C_), 1: spatially vary heat EXchange
    [JsonProperty("evaporative")] public HeatExchangeOptions Evaporative { get; set; } = new();
    [JsonProperty("convective")] public HeatExchangeOptions Convective { get; set; } = new();
    [JsonProperty("coare_options")] public CoareOptions CoareOptions { get; set; } = new();

    public SurfaceHeatExchange Clone()
    {
        // The with expressions make shallow copies of each record, so replacing or setting
        // properties on the clone's option objects leaves this instance's untouched.
        return new SurfaceHeatExchange
        {
            Option = Option,
            SpatiallyVary = SpatiallyVary,
            Evaporative = Evaporative with { },
            Convective = Convective with { },
            CoareOptions = CoareOptions with { },
        };
    }

    public bool Validate()
    {
        var validator = new SurfaceHeatExchangeValidator();
        ValidationResult results = validator.Validate(this);

        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
            {
                Console.WriteLine($"{nameof(SurfaceHeatExchange)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return results.IsValid;
    }
}
