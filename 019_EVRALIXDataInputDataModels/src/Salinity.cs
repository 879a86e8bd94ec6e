/*
 * Models the salinity section of the input JSON, with its enabled flag, time-series count,
 * restart, anti-diffusion and flux-corrector settings, and initial conditions. TransportOption
 * reads and writes the initial conditions' Icflag, so setting it also changes where their provider
 * gets its data. Validate runs SalinityValidator and prints each failure to the console.
 */
using System;

using Newtonsoft.Json;

using FluentValidation;
using FluentValidation.Results;

using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using EVRALIX.Data.InputDataModels.WaterColumn;

namespace EVRALIX.Data.InputDataModels;

/// <summary>
/// EFDC Salinity input and data model.
/// </summary>
/// <remarks>
/// Salinity ordered as defined in the original file. You may need to reorder this data to match waste load index numbers.
/// </remarks>
public class Salinity : IConstituentControl<WaterColumnClass>
{
    [JsonProperty("enabled")]
    public bool IsActive { get; set; }

    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }

    [JsonProperty("restart")]
    public RestartOptions Restart { get; set; } = new();

    [JsonProperty("anti_diffusion")]
    public int AntiDiffusion { get; set; }

    [JsonProperty("flux_corrector")]
    public int FluxCorrector { get; set; }

    /// <summary>
    /// Not serialized, because the same value is already written as the flag inside
    /// initial_conditions.
    /// </summary>
    [JsonIgnore]
    public int TransportOption
    {
        get => InitialConditions.Icflag;
        set => InitialConditions.Icflag = value;
    }

    [JsonProperty("initial_conditions")]
    public InitialConditionsBase InitialConditions { get; set; } = new();

    [JsonIgnore]
    public EntityRepository<WaterColumnClass> Classes { get; set; } = new();

    /// <summary>
    /// Restart gets a shallow record copy. Initial conditions use their own Clone, which keeps a
    /// derived type such as InitialConditionsWithUnits.
    /// </summary>
    public Salinity Clone() =>
        new()
        {
            IsActive = IsActive,
            NumberOfTimeSeries = NumberOfTimeSeries,
            Restart = Restart with { },
            AntiDiffusion = AntiDiffusion,
            FluxCorrector = FluxCorrector,
            InitialConditions = (InitialConditionsBase)InitialConditions.Clone(),
            Classes = Classes.Clone()
        };

    public bool Validate()
    {
        var validationResult = new SalinityValidator().Validate(this);

        if (!validationResult.IsValid)
            foreach (var failure in validationResult.Errors)
                Console.WriteLine(
                    $"{"Salinity"} - {failure.PropertyName} invalid. {failure.ErrorMessage}");

        return validationResult.IsValid;
    }
}

public class SalinityValidator : AbstractValidator<Salinity>
{
    public SalinityValidator()
    {
        // This is the only rule, so an inactive section always validates as true.
        When(x => x.IsActive,
            () => RuleForEach(x => x.Classes).SetValidator(new WaterColumnClassValidator()));
    }
}
