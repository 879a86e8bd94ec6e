/*
 * Record of dynamic time-stepping settings bound to snake_case JSON keys. Keys missing from the
 * input keep their initializer values, so stepping starts disabled with 1000 ramp-up iterations.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record DynamicStepping
{
    [JsonProperty("enabled")]
    public bool Enabled { get; set; } = false;
    [JsonProperty("safety_factor")]
    public double SafetyFactor { get; set; }
    [JsonProperty("rampup_iterations")]
    public int RampupIterations { get; set; } = 1000;
    [JsonProperty("depth_change_factor")]
    public double DepthChangeFactor { get; set; }
    [JsonProperty("growth_min_iterations")]
    public int GrowthMinIterations { get; set; } = 2;
    [JsonProperty("min_time_step_seconds")]
    public double MinTimeStepSeconds { get; set; }
    [JsonProperty("max_time_step_seconds")]
    public double MaxTimeStepSeconds { get; set; } = 3600.0;
}
