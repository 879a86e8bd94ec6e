using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

/// <summary>
/// Both members have no initializer, so keys missing from the JSON leave them at zero.
/// </summary>
public record SmagorinskyOptions
{
    /// <summary>
    /// Apply horizontal Smagorinsky on a spatially varying Cd?
    ///</summary>
    [JsonProperty("spatially_vary")] public int SpatiallyVary { get; set; }
    /// <summary>
    /// Magnitude of constant viscosity (if spatially_vary = 0). Used in lieu of roughness_height, spatially_vary.
    ///</summary>
    [JsonProperty("constant")] public float Constant { get; set; }
}
