using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.DataView;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// Eutrophication.
    /// </summary>
    public class Eutrophication : IConstituentControl<WaterQualityClass>
    {
        /// <summary>
        /// Validation rules run only while this is true, so an inactive control always passes
        /// Validate.
        /// </summary>
        [JsonProperty("enabled")]
        public bool IsActive { get; set; }

        [JsonProperty("number_of_time_series")]
        public int NumberOfTimeSeries { get; set; } = 0;


        /// <summary>
        /// Gets or sets a value indicating whether [transport water quality with anti diffusion scheme].
        /// </summary>
        /// <value>
        /// <c>true</c> if [transport water quality with anti diffusion scheme]; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion { get; set; } = 0;
        /// <summary>
        /// Gets or sets the WQTRAN FCT option: 0 without flux-corrected transport, 1 flux corrected transport used.
        /// </summary>
        /// <value>
        /// The flux corrector.
        /// </value>
        [JsonProperty("flux_corrector")]
        public int FluxCorrector { get; set; } = 0;
        /// <summary>
        /// Gets the number classes.
        /// </summary>
        /// <value>
        /// The number classes.
        /// </value>
        [JsonProperty("number_of_classes")]
        public int NumberOfClasses
        {
            get
            {
                // Has no setter and always equals Classes.Count; it is written to JSON, but a
                // count read from JSON never sets it.
                return this.Classes.Count;
            }
        }

        /// <summary>
        /// Gets or sets the restart.
        /// </summary>
        /// <value>
        /// The restart.
        /// </value>
        [JsonProperty("restart")]
        public EVRALIX.Data.InputDataModels.Restart.RestartOptions Restart { get; set; } = new RestartOptions();
        /// <summary>
        /// Gets or sets the kinetic time step.
        /// </summary>
        /// <value>
        /// The kinetic time step.
        /// </value>
        [JsonProperty("kinetic_time_step")]
        public float KineticTimeStep { get; set; } = 60;

        /// <summary>
        /// Gets or sets the TRANS.
        /// Dependency option {1,2,3,4}
        /// 1: hydrodynamic and transport are calculated during the same time step.
        /// 2: hydrodynamic result from the previous time step was used to compute transport during the current time step.
        /// 3: transport option from previous time step was used to compute hydrodynamic results during the current time step.
        /// 4: hydrodynamic at current time step and transport of ac (total active metal during time step before).
        /// </summary>
        /// <value>
        /// The trans option.
        /// </value>
        [JsonIgnore]
        public int TransportOption { get; set; }

        /// <summary>
        /// Not serialized, so it lives only in memory and carries over only through Clone.
        /// </summary>
        [JsonIgnore]
        public InitialConditionsBase InitialConditions { get; set; } = new ();

        /// <summary>
        /// List of kinetic substance in this control
        /// </summary>
        /// <value>
        /// The classes.
        /// </value>
        [JsonProperty("classes")]
        public EntityRepository<WaterQualityClass> Classes { get; set; } = new ();

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public Eutrophication Clone()
        {
            // Restart is a record, so "with { }" makes a shallow copy whose reference-typed
            // members stay shared with the source. InitialConditions and Classes are cloned
            // through their own Clone methods.
            var clone = new Eutrophication
            {
                IsActive = this.IsActive,
                NumberOfTimeSeries = this.NumberOfTimeSeries,
                Restart = this.Restart with { },
                AntiDiffusion = this.AntiDiffusion,
                FluxCorrector = this.FluxCorrector,
                KineticTimeStep = this.KineticTimeStep,
                TransportOption = this.TransportOption,
                InitialConditions = (InitialConditionsBase)this.InitialConditions.Clone(),
                Classes = this.Classes.Clone(),
            };
            return clone;
        }
        /// <summary>
        /// Never throws on bad input: it writes one console line per failure and returns false.
        /// </summary>
        public bool Validate()
        {
            var validator = new EutrophicationValidator();
            FluentValidation.Results.ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Eutrophication)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
    }

    /// <summary>
    /// EutrophicationValidator.
    /// </summary>
    /// <seealso cref="AbstractValidator<Eutrophication>" />
    public class EutrophicationValidator : AbstractValidator<Eutrophication>
    {
        public EutrophicationValidator()
        {
            // When IsActive is false no rule below runs, including the per-class checks.
            When(x => x.IsActive, () =>
            {
                RuleFor(x => x.NumberOfTimeSeries).GreaterThanOrEqualTo(0).WithName("Number Of Time Series");
                RuleFor(x => x.NumberOfClasses).GreaterThanOrEqualTo(0).WithName("Number Of Classes");
                // Must be strictly positive; zero fails. The default is 60.
                RuleFor(x => x.KineticTimeStep).GreaterThan(0).WithName("Kinetic Time Step");
                // Each class goes through WaterQualityClassValidator, so every name must be
                // non-empty and at most 100 characters, and every WCLimit must be within 0 to 1.
                RuleForEach(x => x.Classes).SetValidator(new WaterQualityClassValidator());
            });
        }
    }
}
