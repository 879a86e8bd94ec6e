/*
 * Models the input settings of the temperature constituent as JSON-mapped options, together with
 * state that is never serialized, and supports deep copying and validation. Nested option objects
 * start with defaults, so keys missing from the JSON leave usable objects in place. Clone copies
 * record-typed members with `with` and calls Clone on the other nested objects and on the class
 * repository. Validate runs TemperatureValidator and prints each error before returning the
 * result.
 */
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using EVRALIX.Data.InputDataModels.WaterColumn;
using FluentValidation;
using Newtonsoft.Json;
using EVRALIX.Common.Repositories;
using System;

namespace EVRALIX.Data.InputDataModels.Temperature;
public class Temperature : IConstituentControl<WaterColumnClass>
{
    [JsonProperty("enabled")]
    public bool IsActive { get; set; }

    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; } = 0;

    [JsonProperty("restart")]
    public RestartOptions Restart { get; set; } = new RestartOptions();

    [JsonProperty("anti_diffusion")]
    public int AntiDiffusion { get; set; } = 1;

    [JsonProperty("flux_corrector")]
    public int FluxCorrector { get; set; } = 1;

    [JsonProperty("initial_conditions")]
    public InitialConditionsBase InitialConditions { get; set; } = new() { IcConstant = 20.0f };

    [JsonProperty("surface_heat_exchange")]
    public SurfaceHeatExchange SurfaceHeat { get; set; } = new();

    [JsonProperty("solar_radiation")]
    public SolarRadiation SolarRadiation { get; set; } = new();

    [JsonProperty("bed_heat_exchange")]
    public BedHeatExchange BedHeat { get; set; } = new();

    [JsonProperty("evaporative_losses")]
    public EvaporativeLosses EvaporativeLosses { get; set; } = new();

    [JsonProperty("ice")]
    public IceOptions Ice { get; set; } = new();

    /// <summary>
    /// This property has no storage of its own: reads and writes go to SurfaceHeat.Option, and
    /// JsonIgnore keeps it out of the JSON.
    /// </summary>
    [JsonIgnore]
    public int TransportOption { get => SurfaceHeat.Option; set => SurfaceHeat.Option = value; }
    [JsonIgnore]
    public EntityRepository<WaterColumnClass> Classes { get; set; } = new EntityRepository<WaterColumnClass>();
    [JsonIgnore]
    public double EquilibriumTemp { get; set; } = 1E-6;
    /// <summary>
    /// The flag is packed into the sign: Icflag 1 with IcConstant 20 reads as -20. Setting -20
    /// stores IcConstant 20 with Icflag 1, and any nonnegative value sets Icflag 0.
    /// </summary>
    [JsonIgnore]
    public float TEMOCompat
    {
        get
        {
            return InitialConditions.Icflag == 1 ? -InitialConditions.IcConstant : InitialConditions.IcConstant;
        }
        set
        {
            InitialConditions.IcConstant = Math.Abs(value);
            InitialConditions.Icflag = value < 0 ? 1 : 0;
        }
    }

    public Temperature Clone()
    {
        // Each nested object is replaced by a `with` copy or by its own Clone result instead of
        // being shared by reference with this instance.
        return new Temperature 
        { 
            IsActive = IsActive,
            NumberOfTimeSeries = NumberOfTimeSeries,
            Restart = Restart with {},
            AntiDiffusion = AntiDiffusion,
            FluxCorrector = FluxCorrector,
            InitialConditions = (InitialConditionsBase)InitialConditions.Clone(),
            SurfaceHeat = SurfaceHeat.Clone(),
            SolarRadiation = SolarRadiation with {},
            BedHeat = BedHeat.Clone(),
            EvaporativeLosses = EvaporativeLosses with {},
            Ice = Ice with {},
            Classes = Classes.Clone(),
            EquilibriumTemp = EquilibriumTemp
        };
    }

    public bool Validate()
    {
        var validator = new TemperatureValidator();
        var validationResult = validator.Validate(this);
        if (!validationResult.IsValid)
        {
            foreach (var error in validationResult.Errors)
            {
                Console.WriteLine($"{nameof(Temperature)} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
        }
        return validationResult.IsValid;
    }
}

public class TemperatureValidator : AbstractValidator<Temperature>
{
    public TemperatureValidator()
    {
        RuleFor(x => x.Ice).SetValidator(new IceOptionsValidator());
        // Water-column classes are checked only when IsActive is true, so class errors are not
        // reported for a disabled constituent.
        When(x => x.IsActive, () =>
        {
            RuleForEach(x => x.Classes).SetValidator(new WaterColumnClassValidator());
        });
    }
}
