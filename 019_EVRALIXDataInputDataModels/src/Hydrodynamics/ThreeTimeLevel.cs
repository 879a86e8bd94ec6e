using System.ComponentModel;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

#if OTHER_VERSION // repeat of the record ThreeTimeLevelDynamicStepping (SolutionMethod.cs), which the callers use
/// <summary>
/// Numbering starts at 1. Without a string enum converter, Newtonsoft stores these integers, so
/// renumbering breaks saved files.
/// </summary>
public enum ThreeTimeLevelDynamicStepping
{
    [Description("Trial 3rd-level velocities are adjusted to be less than or equal to max velocity.")]
    Equal = 1,
    
    [Description("Trial 3rd-level velocities are adjusted to be less than or equal to max velocity, then scaled by the factor U_max/U_trial.")]
    Scale = 2,
    
    [Description("Trial 3rd-level velocities remain unchanged and the code is halted.")]
    Halt = 3
}
#endif

/// <summary>
/// A record, so with { } gives a field-by-field copy.
/// </summary>
public record ThreeTimeLevel
{
    [JsonProperty("trapezoidal_correction")]
    public int TrapezoidalCorrection { get; set; } = 4;

    [JsonProperty("momentum_advection")]
    public int MomentumAdvection { get; set; } = 0; // 1–3rd order accurate, 0–2nd order accurate

    [JsonProperty("dynamic_stepping")]
    public ThreeTimeLevelDynamicStepping DynamicStepping { get; set; } = new();
}
