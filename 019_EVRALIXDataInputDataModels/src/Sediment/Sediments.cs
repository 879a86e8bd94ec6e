/*
 * Gathers the whole sediment setup: the SedOrg model, the SedZlj model, and shared bed and timing
 * settings, read from and written to JSON by Newtonsoft. Restart, anti-diffusion and
 * flux-corrector settings live inside SedOrg's cohesive and non-cohesive groups, but appear here
 * as single values. On write each becomes a 0/1 flag that is 1 when either group has it above
 * zero. On read the raw value is kept in a private field and later pushed into both groups. SedOrg
 * learns whether SedZlj is running through a delegate that this class wires on construction, after
 * deserialization and after cloning.
 */
using EVRALIX.Data.InputDataModels.Restart;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class Sediments
    {
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // This rebinds the delegate to whatever SedZlj instance is held once reading is done.
            // Values stored in the private fields are then re-applied, so they win over anything
            // set while the groups were read.
            SedOrg.IsSedZljActive = () => SedZlj.IsActive;
            if (_restart != null)
            {
                // Each group gets its own copy, so changing one group's restart flags leaves the
                // other's unchanged.
                SedOrg.Cohesives.Restart = _restart with { };
                SedOrg.NonCohesives.Restart = _restart with { };
            }
            // Only positive values are pushed, so a zero or negative value in the JSON leaves the
            // groups' own settings in place.
            if (_antiDiffusion > 0)
            {
                SedOrg.Cohesives.AntiDiffusion = _antiDiffusion;
                SedOrg.NonCohesives.AntiDiffusion = _antiDiffusion;
            }
            if (_fluxCorrector > 0)
            {
                SedOrg.Cohesives.FluxCorrector = _fluxCorrector;
                SedOrg.NonCohesives.FluxCorrector = _fluxCorrector;
            }
        }

        // -----  SedOrg Properties  -------------------------------------------------------

        [JsonProperty("enabled")]
        public bool IsActive => SedOrg.IsActive || SedZlj.IsActive;

        [JsonIgnore] private RestartOptions _restart;
        /// <summary>
        /// Replace makes the deserializer build a new RestartOptions and call the setter, instead
        /// of filling the throwaway object the getter returns. For example, cohesive InFlag 0 and
        /// non-cohesive InFlag 2 give InFlag 1.
        /// </summary>
        [JsonProperty("restart", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public RestartOptions Restart
        {
            get
            {
                return new RestartOptions
                {
                    InFlag = SedOrg.Cohesives.Restart.InFlag > 0 || SedOrg.NonCohesives.Restart.InFlag > 0 ? 1 : 0,
                    OutFlag = SedOrg.Cohesives.Restart.OutFlag > 0 || SedOrg.NonCohesives.Restart.OutFlag > 0 ? 1 : 0
                };
            }
            set
            {
                _restart = value;
                // A null is recorded in the field but leaves both groups' restart settings
                // unchanged.
                if (value != null)
                {
                    SedOrg.Cohesives.Restart = value with { }; // Correct shallow copy (new instance each time)
                    SedOrg.NonCohesives.Restart = value with { };
                }
            }
        }

        [JsonIgnore] private int _antiDiffusion;
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion
        {
            // The setter only records the value, which reaches the groups in the deserialization
            // callback. Until then this getter reflects the groups alone.
            get
            {
                return SedOrg.Cohesives.AntiDiffusion > 0 || SedOrg.NonCohesives.AntiDiffusion > 0 ? 1 : 0;
            }
            set { _antiDiffusion = value; }
        }

        [JsonIgnore] private int _fluxCorrector;
        [JsonProperty("flux_corrector")]
        public int FluxCorrector
        {
            get
            {
                return SedOrg.Cohesives.FluxCorrector > 0 || SedOrg.NonCohesives.FluxCorrector > 0 ? 1 : 0;
            }
            set { _fluxCorrector = value; }
        }

        [JsonProperty("ke_tss")]
        public float KeTss { get; set; } = 0.052f;

        // -----  SedOrg  -------------------------------------------------------

        [JsonProperty("sedorg")]
        public SedOrg SedOrg { get; set; } = new SedOrg();

        // -----  SedZlj Properties  -------------------------------------------------------
        [JsonProperty("sedzlj")]
        public SedZLJControl SedZlj { get; set; } = new SedZLJControl();

        /// <summary>
        /// The value is derived from SedZlj.Option: 1 for any positive option and 0 otherwise.
        /// </summary>
        [JsonProperty("sediment_module")]
        public int SedimentModule => SedZlj.Option > 0 ? 1 : 0;

        [JsonProperty("sediment_layers")]
        public int SedimentLayers { get; set; }

        [JsonProperty("bed_interaction_timestep")]
        public double BedInteractionTimestep { get; set; }

        [JsonProperty("sedtran_start")]
        public double SedtranStart { get; set; }

        [JsonProperty("morphology")]
        public int Morphology { get; set; }

        [JsonProperty("bed_porosity")]
        public double BedPorosity { get; set; }

        [JsonProperty("hard_bottom_option")]
        public int HardBottomOption { get; set; }


        [JsonProperty("bedload_option")]
        public int BedloadOption { get; set; }

        [JsonProperty("bed_input_units")]
        public int BedInputUnits { get; set; }

        [JsonIgnore]
        public int TransportOption { get; set; }

        // -----  back compatibility  -------------------------------------------------------
        [JsonIgnore]
        public int LegacyIsedint { get; set; } = -1;

        /// <summary>
        /// The lambda reads SedZlj on each call, so it follows a later reassignment of SedZlj but
        /// not a reassignment of SedOrg.
        /// </summary>
        public Sediments()
        {
            SedOrg.IsSedZljActive = () => SedZlj.IsActive;
        }

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public Sediments Clone()
        {
            // The private override fields are not carried over, because their values already live
            // inside the groups that SedOrg.Clone copies.
            var clone = new Sediments
            {
                SedimentLayers = this.SedimentLayers,
                KeTss = this.KeTss,
                BedInteractionTimestep = this.BedInteractionTimestep,
                SedtranStart = this.SedtranStart,
                Morphology = this.Morphology,
                BedPorosity = this.BedPorosity,
                HardBottomOption = this.HardBottomOption,
                BedloadOption = this.BedloadOption,
                BedInputUnits = this.BedInputUnits,

                // Deep-cloned sub-objects
                SedOrg = this.SedOrg.Clone(),
                SedZlj = this.SedZlj.Clone(),

                TransportOption = this.TransportOption
            };

            // update lambda to use the clone
            clone.SedOrg.IsSedZljActive = () => clone.SedZlj.IsActive;

            return clone;
        }

        /// <summary>
        /// Validates this Sediments instance using SedimentsValidator.
        /// </summary>
        public bool Validate()
        {
            // Each failure is printed to the console with its property name, and only the pass or
            // fail outcome is returned.
            var validator = new SedimentsValidator();

            ValidationResult result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{"Sediments"} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }

    public class SedimentsValidator : AbstractValidator<Sediments>
    {
        public SedimentsValidator()
        {
            // When the setup is inactive, no rule runs and validation always passes. When it is
            // active, an Option of 0 checks SedOrg and a positive Option checks SedZlj, so a
            // negative Option checks neither.
            When(x => x.IsActive, () =>
            {
                RuleFor(x => x.SedimentLayers).GreaterThan(0).WithName("Sediment Layers");
                RuleFor(x => x.BedPorosity).InclusiveBetween(0, 1).WithName("Bed Porosity");
                RuleFor(x => x.BedInteractionTimestep).GreaterThan(0).WithName("Bed Interaction Timestep");

                When(x => x.SedZlj.Option == 0, () =>
                {
                    RuleFor(x => x.SedOrg).SetValidator(new SedOrgValidator());                    
                });

                When(x => x.SedZlj.Option > 0, () =>
                {
                    RuleFor(x => x.SedZlj).SetValidator(new SedZLJControlValidator());
                });
            });
        }        

    }
}
