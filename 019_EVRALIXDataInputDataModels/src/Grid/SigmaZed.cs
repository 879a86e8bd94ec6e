/*
 * Sigma-zed settings: a minimum layer count that defaults to 1, and a depth adjustment.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Grid;

public record SigmaZed
{
    [JsonProperty("minimum_layers")]
    public int MinimumLayers { get; set; } = 1;

    [JsonProperty("depth_adjustment")]
    public double DepthAdjustment { get; set; }
}
