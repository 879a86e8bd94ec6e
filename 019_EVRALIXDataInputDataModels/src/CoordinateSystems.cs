/*
 * Groups the horizontal coordinate system with a vertical system name; both default to new
 * instances, so neither starts null.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels;

public record VerticalCoordSys
{
    [JsonProperty("system")]
    public string System { get; set; } = "";
}

public class CoordinateSystems
{
    [JsonProperty("horizontal")]
    public CoordinateSystem Horizontal { get; set; } = new();

    [JsonProperty("vertical")]
    public VerticalCoordSys Vertical { get; set; } = new();
}
