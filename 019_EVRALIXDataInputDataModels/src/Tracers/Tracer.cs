/*
 * Holds the settings of a tracer constituent and its repository of tracer classes, mapped to and
 * from JSON through Newtonsoft attributes. The class count is computed from the repository rather
 * than stored, and TransportOption is kept out of JSON. Clone copies each setting, gives the copy
 * its own RestartOptions through a record copy, and takes the classes from the repository's Clone
 * method. Validate runs TracerValidator and prints each failure before returning pass or fail.
 */
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using Newtonsoft.Json;
using System;
using EVRALIX.Data.InputDataModels.Restart;

namespace EVRALIX.Data.InputDataModels.Tracers;
public class Tracer : IConstituentControl<TracerClass>, IConstituentControl, ICloneable
{
    private EntityRepository<TracerClass> _entityRepository;

    [JsonProperty("enabled")]
    public bool IsActive { get; set; }

    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }

    /// <summary>
    /// The class count is read-only, so it is written to JSON but an incoming number_of_classes
    /// value is not stored.
    /// </summary>
    [JsonProperty("number_of_classes")]
    public int NumberOfClasses => Classes.Count;

    [JsonIgnore]
    public int TransportOption { get; set; }

    [JsonProperty("classes")]
    [JsonConverter(typeof(ClassRepositoryJsonConverter<TracerClass>))]
    public EntityRepository<TracerClass> Classes
    {
        get => _entityRepository;
        // Deserialization and Clone replace the repository the constructor created.
        set => _entityRepository = value;
    }

    [JsonProperty("restart")]
    public RestartOptions Restart { get; set; } = new();

    [JsonProperty("anti_diffusion")]
    public int AntiDiffusion { get; set; } = 1;

    [JsonProperty("flux_corrector")]
    public int FluxCorrector { get; set; } = 1;

    [JsonProperty("kinetic_time_step")]
    public float KineticTimeStep { get; set; } = 60f;

    /// <summary>
    /// Starting with an empty repository lets NumberOfClasses return 0 before any classes are set.
    /// </summary>
    public Tracer() => _entityRepository = new EntityRepository<TracerClass>();

    public object Clone() =>
        new Tracer
        {
            IsActive = IsActive,
            NumberOfTimeSeries = NumberOfTimeSeries,
            Restart = Restart with { },
            AntiDiffusion = AntiDiffusion,
            FluxCorrector = FluxCorrector,
            KineticTimeStep = KineticTimeStep,
            TransportOption = TransportOption,
            Classes = _entityRepository.Clone(),
        };

    public bool Validate()
    {
        TracerValidator validator = new();

        FluentValidation.Results.ValidationResult results = validator.Validate(this);
        if (!results.IsValid)
        {
            foreach (var error in results.Errors)
            {
                // Each failure is printed with its property name, while the return value carries
                // only pass or fail.
                Console.WriteLine($"{nameof(Tracer)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }

        return results.IsValid;
    }
}
