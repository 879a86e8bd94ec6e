/*
 * Maps buoyancy settings to JSON, and serialization uses each attribute's key rather than the
 * property name.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record Buoyancy
{
    [JsonProperty("option")]
    public int Option { get; set; } = 0;

    [JsonProperty("coefficient")]
    public double Coefficient { get; set; } = 1.0f;

    [JsonProperty("disable_edg_2cell")]
    public int ZeroExtDensGrad2Cells { get; set; } = 0;
}
