/*
 * Holds the hydrodynamic solution-method settings, which Newtonsoft.Json reads and writes under
 * the snake_case keys in the attributes. SolutionMethod gathers the time-step choice, two- and
 * three-time-level settings, external-mode solver settings and ramp-up periods. Each sub-object is
 * created with defaults, so none is null after construction. Its derived properties combine Option
 * with the two-time-level dynamic-stepping flag to pick which stored step to report.
 * ThreeTimeLevelDynamicStepping corrects its own flags once deserialization finishes.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics
{
    public record ThreeTimeLevelDynamicStepping
    {
        /// <summary>
        /// Newtonsoft.Json calls this after all properties are filled from JSON, so it sees the
        /// loaded Method rather than the default.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Any method other than StabilityCriteria, for example 1 or 3, is reset to 0, so after
            // loading Method is only ever 0 or 2.
            if (Method != StabilityCriteria)
            {
                Method = 0;
            }

            // Enabled is recomputed from Method, so a loaded "enabled" value is ignored: method 2
            // gives true and any other value gives false.
            Enabled = Method == StabilityCriteria;
        }

        [JsonProperty("enabled")]
        public bool Enabled { get; set; } = false;

        [JsonProperty("method")]
        public int Method { get; set; } = 0;
       
        [JsonProperty("min_time_step_seconds")]
        public double MinTimeStepSeconds { get; set; } = 0.02;

        [JsonProperty("max_time_step_seconds")]
        public double MaxTimeStepSeconds { get; set; } = 10;
        
        [JsonProperty("safety_factor")]
        public double SafetyFactor { get; set; } = 0.2; // 0 - 1.0

        // These are not exposed via the GUI
        [JsonProperty("rampup_iterations")]
        public int RampupIterations { get; set; } = 1000;

        [JsonProperty("depth_change_factor")]
        public double DepthChangeFactor { get; set; } = 0;

        [JsonProperty("growth_min_iterations")]
        public int GrowthMinIterations { get; set; } = 5;

        /// <summary>
        /// This is the only method value that survives deserialization and switches dynamic
        /// stepping on.
        /// </summary>
        public const int StabilityCriteria = 2;
    }

    public record SolutionMethod
    {
        /// <summary>
        /// The field is nullable so the code can tell an unset value from an explicit one; it stays
        /// null until the setter runs.
        /// </summary>
        private int? m_turbTransport;

        [JsonProperty("option")]
        public int Option { get; set; } = 1;  // 0 Fixed, 1 Variable
        [JsonProperty("turb_transport")]
        public int TurbTransport
        {
            // When the value was never set, 1 is reported.
            get => m_turbTransport ?? 1;
            set => m_turbTransport = value;
        }
        [JsonIgnore]
        public bool HasTurbTransport => m_turbTransport != null;

        [JsonProperty("time_step_seconds")]
        public double TimeStep { get; set; } = 1.0;

        [JsonProperty("fixed_time_step_seconds")]
        public double FixedTimeStepSeconds { get; set; } = 0;

        // Allows setting both the fixed and minimum timesteps
        public void SetTimeSteps(double fixedTimeStep, double minimumTimeStep)
        {
            FixedTimeStepSeconds =  fixedTimeStep;
            TwoTimeLevel.DynamicStepping.MinTimeStepSeconds = minimumTimeStep;
            // With Option 1 and dynamic stepping enabled, SetTimeSteps(5, 0.5) stores 0.5 in
            // TimeStep and keeps 5 in FixedTimeStepSeconds; otherwise TimeStep becomes 5.
            TimeStep = UsesMinimumTimeStep ? minimumTimeStep : fixedTimeStep;
        }

        [JsonProperty("2tl")]
        public TwoTimeLevel TwoTimeLevel { get; set; } = new ();

        [JsonProperty("3tl")]
        public ThreeTimeLevel ThreeTimeLevel { get; set; } = new ();

        [JsonProperty("external_mode")]
        public ExternalMode ExternalMode { get; set; } = new() ;
        
        [JsonProperty("ramp_up")]
        public RampUp RampUp { get; set; } = new ();

        [JsonIgnore]
        public bool UsesMinimumTimeStep => (Option >0 && TwoTimeLevel.DynamicStepping.Enabled);
        
        [JsonIgnore]
        public double FixedTimeStep => UsesMinimumTimeStep && FixedTimeStepSeconds > 0 ?
            FixedTimeStepSeconds : 
            TimeStep;

        [JsonIgnore]
        public double MinimumTimeStep => !UsesMinimumTimeStep && TwoTimeLevel.DynamicStepping.MinTimeStepSeconds > 0 ? 
            TwoTimeLevel.DynamicStepping.MinTimeStepSeconds :
            TimeStep;
    }

    public record RampUp
    {
        [JsonProperty("linearized_periods")]
        public int LinearizedPeriods { get; set; } = 0;
        [JsonProperty("nonlinear_periods")]
        public int TransitionPeriods { get; set; } = 0;
        [JsonProperty("buoyancy_periods")]
        public int VariableBuoyancyPeriods { get; set; } = 0;
    }

    public record ExternalMode
    {
        [JsonProperty("solver")]
        public int Solver { get; set; } = 9;
        [JsonProperty("over_relaxation")]
        public double OverRelaxation { get; set; } = 1.8;
        [JsonProperty("max_iterations")]
        public int MaxIterations { get; set; } = 200;
        [JsonProperty("residual")]
        public double Residual { get; set; } = 1e-9;
        [JsonProperty("atmospheric_pressure")]
        public int AtmosphericPressure { get; set; } = 0;
    }
}
