/*
 * Groups the settings shared by all chemical fate classes, such as restart, transport correction,
 * time steps and organic carbon options, together with the repository of ChemFateClass entries.
 * DeepClone produces a copy with its own nested option objects and cloned classes. Validate runs
 * ChemicalFateValidator and reports each failure on the console.
 */
using System;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.ChemFate;

/// <summary>
/// Represents the chemical fate input data model.
/// These are in part SI specific data.
/// </summary>
public record ChemicalFate : IConstituentControl<ChemFateClass>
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
    /// Written from Classes.Count. Having no setter, it is never read back from input, so the count
    /// always matches the repository.
    /// </summary>
    [JsonProperty("number_of_classes")]
    public int NumberOfClasses => Classes.Count;

    [JsonProperty("kinetic_time_step")]
    public float KineticTimeStep { get; set; }

    [JsonProperty("diffusive_time_step")]
    public float DiffusiveTimeStep { get; set; }

    [JsonProperty("organic_carbon_options")] public OrganicCarbonOptions OrganicCarbonOptions { get; set; } = new();
    /// <summary>
    /// Not part of the API JSON; retained in the model only.
    /// </summary>
    [JsonIgnore]
    public int TransportOption { get; set; }
    [JsonProperty("bed_input_units")]
    public int BedInputUnits { get; set; }
    [JsonProperty("classes")]
    public EntityRepository<ChemFateClass> Classes { get; set; } = new();

    public ChemicalFate()
    {
        Classes = new EntityRepository<ChemFateClass>();
    }

    /// <summary>
    /// NumberOfClasses needs no copy because it follows the cloned Classes. Restart is copied with
    /// a with expression, which is shallow.
    /// </summary>
    public ChemicalFate DeepClone()
    {
        return new ChemicalFate
        {
            IsActive = IsActive,
            NumberOfTimeSeries = NumberOfTimeSeries,
            Restart = Restart with { },
            AntiDiffusion = AntiDiffusion,
            FluxCorrector = FluxCorrector,
            KineticTimeStep = KineticTimeStep,
            DiffusiveTimeStep = DiffusiveTimeStep,
            OrganicCarbonOptions = OrganicCarbonOptions.DeepClone(),
            TransportOption = TransportOption,
            BedInputUnits = BedInputUnits,
            Classes = Classes.Clone(),
        };
    }

    /// <summary>
    /// Returns the validator's verdict. A missing class name, for example, prints "ChemicalFate -
    /// Classes[0].Name invalid. Name is required."
    /// </summary>
    public bool Validate()
    {
        var chemfateValidator = new ChemicalFateValidator();
        var results = chemfateValidator.Validate(this);
        if (!results.IsValid)
        {
            foreach (var failure in results.Errors)
                Console.WriteLine($"{nameof(ChemicalFate)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }

        return results.IsValid;
    }
}

public class ChemicalFateValidator : AbstractValidator<ChemicalFate>
{
    public ChemicalFateValidator()
    {
        // Class rules apply only while the model is enabled, so an inactive model passes
        // regardless of what its classes contain.
        When(
            x => x.IsActive,
            () =>
            {
                RuleForEach(x => x.Classes).SetValidator(new ChemFateClassValidator());
            }
        );
    }
}
