/*
 * Holds the non-cohesive sediment settings that are saved as JSON, with the sediment classes kept
 * in an entity repository. Clone builds a new control, making a new instance of each record option
 * with `with` and copying the class repository through its own Clone. Validate runs
 * NonCohesiveControlValidator over the whole object and returns whether it passed.
 */
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public class NonCohesiveControl : IConstituentControl<NonCohesiveClass>
{
    [JsonProperty("enabled")]
    public bool IsActive { get; set; }

    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }

    /// <summary>
    /// Computed from the repository, so it is written to JSON but never read back, and it always
    /// matches the number of classes.
    /// </summary>
    [JsonProperty("number_of_classes")]
    public int NumberOfClasses => Classes.ClassList.Count;

    /// <summary>
    /// JsonIgnore takes precedence over JsonProperty, so this value and the two other ignored
    /// members are neither written nor read.
    /// </summary>
    [JsonIgnore]
    [JsonProperty("anti_diffusion")]
    public int AntiDiffusion { get; set; }

    [JsonIgnore]
    [JsonProperty("flux_corrector")]
    public int FluxCorrector { get; set; }

    /// <summary>
    /// Stored under the antidiffusion_vertical key despite the property name.
    /// </summary>
    [JsonProperty("antidiffusion_vertical")]
    public int TransportOption { get; set; }

    [JsonIgnore]
    [JsonProperty("restart")]
    public RestartOptions Restart { get; set; } = new();

    [JsonProperty("settling_options")]
    public NonCohesiveSettlingOptions SettlingOptions { get; set; } = new();

    [JsonProperty("bedload")]
    public NonCohesiveBedLoadOptions Bedload { get; set; } = new();

    [JsonProperty("classes")]
    public EntityRepository<NonCohesiveClass> Classes { get; set; } = new();
    
    public NonCohesiveControl Clone()
    {
        return new NonCohesiveControl
        {
            IsActive = IsActive,
            NumberOfTimeSeries = NumberOfTimeSeries,
            AntiDiffusion = AntiDiffusion,
            FluxCorrector = FluxCorrector,
            TransportOption = TransportOption,
            Restart = Restart with { }, 
            SettlingOptions = SettlingOptions with { },
            Bedload = Bedload with { },
            Classes = Classes.Clone()
        };
    }

    public bool Validate()
    {
        var validator = new NonCohesiveControlValidator();
        var result = validator.Validate(this);

        // Failures are only printed to the console, one line per error, and the caller sees just
        // the boolean.
        if (!result.IsValid)
        {
            foreach (var failure in result.Errors)
            {
                Console.WriteLine($"{nameof(NonCohesiveControl)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return result.IsValid;
    }
}
