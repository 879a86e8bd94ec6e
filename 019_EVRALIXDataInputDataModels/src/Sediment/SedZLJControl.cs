/*
 * Holds the full set of options for one sediment model setup, with classes, cores and
 * active-deposited data, all serialized by Json.NET under snake_case keys. Counts such as
 * number_of_classes come from list sizes, and properties marked JsonIgnore stay in memory only.
 * Clone builds a new control and rebuilds the lists it holds, so list edits on the copy do not
 * reach this one. Validate runs the control validator and writes every error to the console. The
 * records at the end group special conditions, bedload options and active-deposited classes.
 */
using EVRALIX.Common.Observables;
using EVRALIX.Common.Repositories;
using EVRALIX.Data.Components;
using EVRALIX.Data.Converters;
using EVRALIX.Data.InputDataModels.Restart;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public class SedZLJControl : IConstituentControl<SedZLJClass>
    {
        [JsonProperty("enabled")]
        public bool IsActive { get; set; }

        /// <summary>
        /// This count is computed from Classes and has no setter, so it is written to JSON but
        /// never read back from it.
        /// </summary>
        [JsonProperty("number_of_classes")]
        public int NumberOfClasses => Classes.ClassList.Count;

        [JsonProperty("number_of_time_series")]
        public int NumberOfTimeSeries { get; set; }

        [JsonProperty("number_shear_cats")]
        public int NumberShearCategories { get; set; }

        /// <summary>
        /// JsonIgnore takes precedence over JsonProperty, so this name is never written or read;
        /// the same holds for FluxCorrector and Restart.
        /// </summary>
        [JsonIgnore]
        [JsonProperty("anti_diffusion")]
        public int AntiDiffusion { get; set; }

        [JsonIgnore]
        [JsonProperty("flux_corrector")]
        public int FluxCorrector { get; set; }

        [JsonProperty("deposition_fraction")]
        public float DepositionFraction { get; set; } = 1.0f;

        [JsonProperty("number_of_cores")]
        public int NumberOfCores { get; set; } = 0;

        [JsonIgnore]
        public int TransportOption { get; set; }

        [JsonProperty("option")]
        public int Option { get; set; }

        [JsonProperty("settling_option")]
        public int SettlingOption { get; set; }

        [JsonProperty("wave_option")]
        public int WaveOption { get; set; }

        [JsonProperty("min_shear_depth")]
        public float MinShearDepth { get; set; }

        [JsonProperty("special_conditions")]
        public SedzljSpecialConditions SpecialConditions { get; set; } = new();

        [JsonProperty("bedload")]
        public SedzljBedloadOptions Bedload { get; set; } = new();

        [JsonProperty("active_layer_multiplier")]
        public float ActiveLayerMultiplier { get; set; } = 1.0f;

        [JsonProperty("max_layer_thickness")]
        public float MaxLayerThickness { get; set; }


        [JsonProperty("density_water")]
        public float DensityWater { get; set; } = 1.0f;

        [JsonIgnore]
        [JsonProperty("restart")]
        public RestartOptions Restart { get; set; } = new();


        [JsonProperty("classes")]
        public EntityRepository<SedZLJClass> Classes { get; set; } = new();

        [JsonProperty("active_deposited")]
        public SedzljActiveDeposited ActiveDeposited { get; set; } = new();

        [JsonProperty("core_field")]
        public CoreFieldConditions CoreField { get; set; } = new();

        [JsonProperty("shear_stress_applied")]
        [JsonConverter(typeof(InlineArrayJsonConverter))]
        public List<double> ShearStressApplied { get; set; } = new();


        [JsonProperty("cores")]
        public ObservableList<SedzljCore> Cores { get; set; } = new();


        public SedZLJControl Clone()
        {
            // Plain values are copied directly. Records get with-copies, which are shallow.
            // ShearStressApplied gets a new list, and Classes is copied through the repository's
            // own Clone.
            var control = new SedZLJControl
            {
                IsActive = IsActive,
                AntiDiffusion = AntiDiffusion,
                FluxCorrector = FluxCorrector,
                TransportOption = TransportOption,
                Restart = Restart with { },
                Option = Option,
                NumberOfTimeSeries = NumberOfTimeSeries,
                NumberShearCategories = NumberShearCategories,
                NumberOfCores = NumberOfCores,
                SettlingOption = SettlingOption,
                WaveOption = WaveOption,
                DepositionFraction = DepositionFraction,
                MinShearDepth = MinShearDepth,
                SpecialConditions = SpecialConditions with { },
                Bedload = Bedload with { },
                ActiveLayerMultiplier = ActiveLayerMultiplier,
                MaxLayerThickness = MaxLayerThickness,
                DensityWater = DensityWater,
                CoreField = (CoreFieldConditions)CoreField.Clone(),
                ShearStressApplied = new List<double>(ShearStressApplied),

                Classes = Classes.Clone()
            };


            // The new control starts with an empty ActiveDeposited from its initializer. Each
            // class is therefore added as a with-copy that holds its own ErosionRates list.
            foreach (var c in ActiveDeposited.Classes)
            {
                control.ActiveDeposited.Classes.Add(c with { ErosionRates = new List<float>(c.ErosionRates) });
            }

            foreach (var core in Cores)
            {
                // Each core gets a new Layers list. Every layer is copied with its own
                // SizeDistribution and ErosionRate lists, so changing a layer in the copy does not
                // change the original's layer.
                var c = core with
                {
                    Layers = core.Layers.Select(l => l with
                    {
                        SizeDistribution = new(l.SizeDistribution),
                        ErosionRates = l.ErosionRates with { ErosionRate = new(l.ErosionRates.ErosionRate) },
                    }).ToList()
                };
                control.Cores.Add(c);
            }

            return control;
        }

        /// <summary>
        /// Prints each failure as "SedZLJControl - &lt;property&gt; invalid. &lt;message&gt;" and
        /// returns whether the check passed, so a caller only sees true or false.
        /// </summary>
        public bool Validate()
        {
            var validator = new SedZLJControlValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var e in results.Errors)
                {
                    Console.WriteLine($"{nameof(SedZLJControl)} - {e.PropertyName} invalid. {e.ErrorMessage}");
                }
            }

            return results.IsValid;
        }


    }

    public record SedzljSpecialConditions
    {
        [JsonProperty("constant_tau")]
        public float ConstantTau { get; set; }

        [JsonProperty("fixed_skin_friction")]
        public float FixedSkinFriction { get; set; }
    }


    public record SedzljBedloadOptions
    {

        [JsonProperty("use_slopes")]
        public int UseSlopes { get; set; }

        [JsonProperty("size_cutoff")]
        public float SizeCutoff { get; set; }
    }

    public record SedzljActiveDeposited
    {
        private ObservableList<SedzljActiveDepositedClass> _classes;

        /// <summary>
        /// The count always equals the list size. Setting it can only grow the list.
        /// </summary>
        [JsonProperty("number_of_classes")]
        public int NumberOfClasses
        {
            get => Classes.Count;
            set
            {
                // Missing entries are padded with default classes: with 2 classes, setting 5 adds
                // 3. A value at or below the current count leaves the list unchanged, so setting 1
                // with 2 classes removes nothing.
                if (value > Classes.Count)
                {
                    while (Classes.Count < value)
                    {
                        Classes.Add(new());
                    }
                }
            }
        }

        /// <summary>
        /// Replace makes Json.NET build a new list from the classes array and assign it, rather
        /// than append to the list made by the constructor.
        /// </summary>
        [JsonProperty("classes", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ObservableList<SedzljActiveDepositedClass> Classes
        {
            get => _classes;
            set => _classes = value;
        }

        /// <summary>
        /// The list is created here so that NumberOfClasses and Clone can use Classes right after
        /// construction.
        /// </summary>
        public SedzljActiveDeposited()
        {
            _classes = new ();
        }
    }
}
