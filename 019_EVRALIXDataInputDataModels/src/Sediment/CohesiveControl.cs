/*
 * Holds the cohesive sediment settings and their list of classes, and can deep-copy and validate
 * them. Validate runs CohesiveControlValidator, which applies rules only while the block is
 * enabled and then checks each class with CohesiveClassValidator. It prints each failure to the
 * console and returns the overall result as a bool.
 */
using System;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class CohesiveControl : IConstituentControl<CohesiveClass>
    {
        [JsonProperty("enabled")]
        public bool IsActive { get; set; } = false;
        [JsonProperty("number_of_time_series")]
        public int NumberOfTimeSeries { get; set; }
        /// <summary>
        /// Derived from the class list on every read, so it has no setter and Clone has nothing to
        /// copy for it.
        /// </summary>
        [JsonProperty("number_of_classes")]
        public int NumberOfClasses { get { return Classes.ClassList.Count; } }
        [JsonIgnore]
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion { get; set; }
        [JsonIgnore]
        [JsonProperty("flux_corrector")]
        public int FluxCorrector { get; set; }
        /// <summary>
        /// The transport option flag indicates the vertical antidiffusion correction
        /// of the cohesive sediment class:
        /// 0: No
        /// 1: Yes
        /// </summary>
        [JsonProperty("antidiffusion_vertical")]
        public int TransportOption { get; set; }
        [JsonIgnore]
        [JsonProperty("restart")]
        public RestartOptions Restart { get; set; } = new();
        [JsonProperty("settling_option")]
        public int SettlingOption { get; set; }
        [JsonProperty("erosion")]
        public CohesiveErosion Erosion { get; set; } = new CohesiveErosion();
        [JsonProperty("fluid_mud")]
        public CohesiveFluidMudOptions FluidMud { get; set; } = new CohesiveFluidMudOptions();
        [JsonProperty("classes")]
        public EntityRepository<CohesiveClass> Classes { get; set; } = new();

        public CohesiveControl()
        {
        }

        /// <summary>
        /// Each record member is copied with `with { }`, which gives a new record whose fields are
        /// copied member by member, so any nested reference members stay shared; the class list is
        /// copied through the repository's own Clone.
        /// </summary>
        public CohesiveControl Clone()
        {
            return new CohesiveControl
            {
                IsActive = this.IsActive,
                NumberOfTimeSeries = this.NumberOfTimeSeries,
                AntiDiffusion = this.AntiDiffusion,
                FluxCorrector = this.FluxCorrector,
                TransportOption = this.TransportOption,
                Restart = this.Restart with { },
                SettlingOption = this.SettlingOption,
                Erosion = this.Erosion with { },
                FluidMud = this.FluidMud with { },
                Classes = this.Classes.Clone(),
            };
        }

        /// <summary>
        /// Returns true when every rule passes; when IsActive is false no rule is registered, so
        /// any settings pass, including an empty class list.
        /// </summary>
        public bool Validate()
        {
            var validator = new CohesiveControlValidator();
            FluentValidation.Results.ValidationResult results = validator.Validate(this);
            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(CohesiveControl)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }
            return results.IsValid;
        }
    }

    public class CohesiveControlValidator : AbstractValidator<CohesiveControl>
    {
        public CohesiveControlValidator()
        {
            // The rules sit inside When, so a disabled block is never checked; each class in
            // Classes is validated by CohesiveClassValidator, and its errors come back in the same
            // result.
            When(x => x.IsActive, () =>
            {
                RuleFor(x => x.NumberOfTimeSeries).GreaterThanOrEqualTo(0).WithName("Number Of Time Series");
                RuleFor(x => x.NumberOfClasses).GreaterThanOrEqualTo(0).WithName("Number Of Classes");
                RuleForEach(x => x.Classes)
                    .SetValidator(new CohesiveClassValidator());
            });
        }
    }
}
