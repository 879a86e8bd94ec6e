/*
 * Holds the bed-load options that Newtonsoft.Json reads and writes under the snake_case keys
 * shown.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record NonCohesiveBedLoadOptions
{
    [JsonProperty("face_flux_opt")]
    public int FaceFluxOpt { get; set; }

    [JsonProperty("adverse_slope")]
    public double AdverseSlope { get; set; }
}
