/*
 * Groups every hydrodynamics section under one JSON object keyed by snake_case names. Each section
 * starts as a fresh default instance, so a section missing from the file keeps its defaults. Clone
 * builds an independent copy section by section, and Validate runs HydrodynamicsValidator and
 * reports failures to the console.
 */
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public class Hydrodynamics
{
    [JsonProperty("solution_method")]
    public SolutionMethod SolutionMethod { get; set; } = new();

    [JsonProperty("wind_drag")]
    public WindDrag WindDrag { get; set; } = new();

    [JsonProperty("bottom_drag")]
    public BottomDrag BottomDrag { get; set; } = new();

    [JsonProperty("wetting_drying")]
    public WettingDrying WettingDrying { get; set; } = new();

    [JsonProperty("coriolis")]
    public Coriolis Coriolis { get; set; } = new();

    [JsonProperty("buoyancy")]
    public Buoyancy Buoyancy { get; set; } = new();

    [JsonProperty("vegetation")]
    public Vegetation Vegetation { get; set; } = new();

    [JsonProperty("turbulence")]
    public Turbulence Turbulence { get; set; } = new();

    [JsonProperty("waves")]
    public Waves Waves { get; set; } = new();

    [JsonProperty("miscellaneous")]
    public Miscellaneous Miscellaneous { get; set; } = new();

    /// <summary>
    /// The record sections are copied with `with { }`, which copies their members one level deep,
    /// and the other three use their own clone methods. A section set to null, for example by a
    /// JSON null, makes this throw.
    /// </summary>
    public Hydrodynamics Clone()
    {
        return new Hydrodynamics
        {
            SolutionMethod = this.SolutionMethod with { },
            WindDrag = this.WindDrag with { },
            BottomDrag = this.BottomDrag with { },
            WettingDrying = this.WettingDrying with { },
            Coriolis = this.Coriolis with { },
            Buoyancy = this.Buoyancy with { },
            Vegetation = this.Vegetation.DeepClone(),
            Turbulence = this.Turbulence.Clone(),
            Waves = this.Waves.Clone(),
            Miscellaneous = this.Miscellaneous with { }
        };
    }

    public bool Validate()
    {
        var validator = new HydrodynamicsValidator();
        var result = validator.Validate(this);
        // Returns true at once when nothing failed, so output is written only for failures.
        if (result.IsValid) return result.IsValid;
        
        // Each failure prints as "Hydrodynamics - <property> invalid. <message>", and the method
        // then returns false.
        foreach (ValidationFailure failure in result.Errors)
        {
            Console.WriteLine($"{nameof(Hydrodynamics)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
            
        return result.IsValid;
    }
}
