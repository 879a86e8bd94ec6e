/*
 * Holds the settling option and the hindered-settling setting, saved under the control's
 * settling_options key.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record NonCohesiveSettlingOptions
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("hindered_settling")]
    public int HinderedSettling { get; set; }
}
