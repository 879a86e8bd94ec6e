/*
 * Record grouping the dynamic stepping and corner stress correction settings for JSON binding.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;


public record TwoTimeLevel
{
    [JsonProperty("dynamic_stepping")]
    public DynamicStepping DynamicStepping { get; set; } = new DynamicStepping();
    /// <summary>
    /// JsonIgnore keeps this out of JSON in both directions, so after deserialization it holds a
    /// fresh default instance.
    /// </summary>
    [JsonIgnore]
    public MomentumCorrection MomentumCorrection { get; set; } = new MomentumCorrection();
    [JsonProperty("corner_stress_correction")]
    public CornerStressCorrection CornerStressCorrection { get; set; } = new CornerStressCorrection();
}
