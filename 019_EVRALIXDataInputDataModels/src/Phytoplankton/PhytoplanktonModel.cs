/*
 * Describes the phytoplankton constituent: an on/off switch, run settings, initial conditions,
 * restart options and a repository of phytoplankton classes. Clone builds an independent copy, and
 * Validate runs PhytoplanktonValidator, printing each failure with the module name and property
 * before returning whether the model passed.
 */
using FluentValidation;
using EVRALIX.Common;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Phytoplankton;

public class Phytoplankton : IConstituentControl<PhytoplanktonClass>
{

    [JsonProperty("enabled")]
    public bool IsActive { get; set; }


    [JsonProperty("number_of_time_series")]
    public int NumberOfTimeSeries { get; set; }

    [JsonIgnore]
    [JsonProperty("anti_diffusion")]
    public int AntiDiffusion { get; set; }

    [JsonIgnore]
    [JsonProperty("flux_corrector")]
    public int FluxCorrector { get; set; }

    [JsonIgnore]
    public InitialConditionsBase InitialConditions { get; set; } = new();

    /// <summary>
    /// Has no storage of its own: it reads and writes Icflag on InitialConditions, so assigning a
    /// new InitialConditions object also changes this value.
    /// </summary>
    [JsonIgnore]
    public int TransportOption { get => InitialConditions.Icflag; set => InitialConditions.Icflag = value; }

    [JsonIgnore]
    [JsonProperty("restart")]
    public RestartOptions Restart { get; set; } = new();

    #region DATA TABLES / Repositories

    public EntityRepository<PhytoplanktonClass> Classes { get; set; } = new();

    #endregion

    #region METHODS

    /// <summary>
    /// Nested objects are copied, not shared: InitialConditions through its own Clone, Restart
    /// through a with-expression and Classes through the repository's Clone; TransportOption
    /// travels inside InitialConditions.
    /// </summary>
    public Phytoplankton Clone() => new()
    {
        IsActive = IsActive,
        NumberOfTimeSeries = NumberOfTimeSeries,
        AntiDiffusion = AntiDiffusion,
        FluxCorrector = FluxCorrector,

        InitialConditions = (InitialConditionsBase)this.InitialConditions.Clone(),

        Restart = Restart with { },

        Classes = Classes.Clone(),
    };

    /// <summary>
    /// Validates current model
    /// Prints all validation errors to console (if any)
    /// </summary>
    public bool Validate()
    {
        var validator = new PhytoplanktonValidator();
        var result = validator.Validate(this);

        if (!result.IsValid)
        {
            string module_name = nameof(Phytoplankton);

            foreach (var failure in result.Errors)
            {
                Console.WriteLine($"{module_name} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            }
        }

        return result.IsValid;
    }

    #endregion
}

public class PhytoplanktonValidator : AbstractValidator<Phytoplankton>
{
    public PhytoplanktonValidator()
    {
        // Class rules run only when the constituent is enabled, so a disabled model passes
        // whatever its classes hold.
        When(x => x.IsActive, () =>
        {
            RuleForEach(x => x.Classes).SetValidator(new PhytoplanktonClassValidator());
        });
    }
}
