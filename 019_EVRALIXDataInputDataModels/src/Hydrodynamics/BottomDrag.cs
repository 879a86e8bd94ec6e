/*
 * Holds bottom drag settings mapped to snake_case JSON keys, each with a default that stays when
 * its key is absent.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record BottomDrag
{
    [JsonProperty("option")]
    public int Option { get; set; } = 1;

    [JsonProperty("spatially_vary")]
    public bool SpatiallyVary { get; set; } = true;

    [JsonProperty("constant")]
    public float Constant { get; set; } = 0.01f;

    [JsonProperty("implicit_resistance")]
    public int ImplicitResistance { get; set; } = 2;

    /// <summary>
    /// JsonIgnore keeps this value and the next out of the file, so after loading they hold 0 and
    /// 1.0.
    /// </summary>
    [JsonIgnore]
    public double ZBRADJ { get; set; } = 0;
    
    [JsonIgnore]
    public double ZBRCVRT { get; set; } = 1.0;
}
