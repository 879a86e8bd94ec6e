using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// Keys missing from the JSON keep the initializer values, so background diffusivity defaults to
/// 100 times below viscosity (1e-8 versus 1e-6).
/// </summary>
public record TurbulenceVerticalBackground
{
    ///<summary>
    /// Apply vertical background viscosity on spatially varying Cd?
    ///</summary>
    [JsonProperty("spatially_vary")] public int SpatiallyVary { get; set; }
    ///<summary>
    /// Background viscosity m2/s. Used in lieu of roughness_height, spatially_vary.
    ///</summary>
    [JsonProperty("constant_viscosity")] public float ConstantViscosity { get; set; } = 1e-06f;
    ///<summary>
    /// Vertical background diffusivity
    ///</summary>
    [JsonProperty("constant_diffusivity")] public float ConstantDiffusivity { get; set; } = 1e-08f;
}
