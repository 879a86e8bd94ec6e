
/*
 * Holds options read from snake_case JSON keys: boundary thickness, sensor height and iteration
 * count, with defaults of 600, 2 and 10.
 */
namespace EVRALIX.Data.InputDataModels.Temperature;
public record CoareOptions
{
    [Newtonsoft.Json.JsonProperty("boundary_thickness")]
    public float BoundaryThickness { get; set; } = 600.0f;

    [Newtonsoft.Json.JsonProperty("sensor_height")]
    public float SensorHeight { get; set; } = 2.0f;

    [Newtonsoft.Json.JsonProperty("iterations")]
    public int Iterations { get; set; } = 10;
}
