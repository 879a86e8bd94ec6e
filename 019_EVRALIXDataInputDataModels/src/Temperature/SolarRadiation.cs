/*
 * Holds solar radiation settings deserialized from JSON: an option switch, a shading flag, and
 * fast and slow extinction values with the fast fraction. The initializers supply defaults for any
 * of these that the JSON leaves out.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Temperature;

public record SolarRadiation
{
    [JsonProperty("option")]
    public int Option { get; set; }                            // 0: no solar radiation, 1: solar radiation time series
    [JsonProperty("use_shading")]
    public bool UseShading { get; set; }
    [JsonProperty("spatially_vary_background")]
    public int SpatiallyVaryBackground { get; set; }
    [JsonProperty("extinction_fast")]
    public float ExtinctionFast { get; set; } = 0.35f;
    [JsonProperty("extinction_slow")]
    public float ExtinctionSlow { get; set; } = 0.23f;
    [JsonProperty("fraction_fast")]
    public float FractionFast { get; set; } = 0.58f;
    [JsonProperty("min_fraction_top")]
    public float MinFractionTop { get; set; }
}
