/*
 * Holds the shellfish module's control settings, which are mapped to JSON names, plus a repository
 * of shellfish classes that JSON skips. TransportOption has no storage of its own: it reads and
 * writes InitialConditions.Icflag. Clone builds a new Shellfish, copying Restart with a record
 * `with` expression and calling the Clone methods of InitialConditions and Classes. Validate runs
 * ShellfishValidator, which checks each class only while the module is enabled, and prints each
 * failure to the console.
 */
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using Newtonsoft.Json;
using System;

namespace EVRALIX.Data.InputDataModels.Shellfish
{
    public class Shellfish : IConstituentControl<ShellfishClass>
    {
        [JsonProperty("enabled")]
        public bool IsActive { get; set; }
        [JsonProperty("number_of_time_series")]
        public int NumberOfTimeSeries { get; set; }
        [JsonProperty("restart")]
        public RestartOptions Restart { get; set; } = new RestartOptions();
        [JsonProperty("initial_conditions")]
        public InitialConditionsBase InitialConditions { get; set; } = new InitialConditionsBase();
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion { get; set; }
        [JsonProperty("flux_corrector")]
        public int FluxCorrector { get; set; }
        [JsonIgnore]
        public EntityRepository<ShellfishClass> Classes { get; set; } = new();
        [JsonIgnore]
        public int TransportOption { get => this.InitialConditions.Icflag; set => this.InitialConditions.Icflag = value; }

        public Shellfish Clone()
        {
            return new Shellfish
            {
                IsActive = this.IsActive,
                NumberOfTimeSeries = this.NumberOfTimeSeries,
                Restart = this.Restart with { },
                AntiDiffusion = this.AntiDiffusion,
                FluxCorrector = this.FluxCorrector,
                InitialConditions = (InitialConditionsBase)this.InitialConditions.Clone(),
                Classes = this.Classes.Clone()
            };
        }

        public bool Validate()
        {
            var validator = new ShellfishValidator();
            var result = validator.Validate(this);
            // The valid/invalid result is returned whatever is printed; each failure becomes one
            // line such as "Shellfish - Name invalid. Name is required.".
            if (!result.IsValid)
                foreach (var failure in result.Errors)
                    Console.WriteLine($@"{nameof(Shellfish)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
            return result.IsValid;
        }
    }

    public class ShellfishValidator : AbstractValidator<Shellfish>
    {
        public ShellfishValidator()
        {
            // When IsActive is false no rule is registered, so a disabled module passes validation
            // even with invalid classes.
            When(x => x.IsActive == true, () =>
            {
                RuleForEach(x => x.Classes).SetValidator(new ShellfishClassValidator());
            });
        }
    }
}
