/*
 * Maps two Coriolis settings to JSON keys, and both default to zero.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record Coriolis
{
    [JsonProperty("constant")]
    public double Constant { get; set; } = 0.0;

    [JsonProperty("spatially_varying")]
    public int SpatiallyVarying { get; set; } = 0;
}
