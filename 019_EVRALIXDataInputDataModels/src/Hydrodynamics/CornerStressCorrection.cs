/*
 * Holds corner stress correction settings from the JSON keys option, diagnostics and factor;
 * factor is 0.5 unless the JSON sets it.
 */
using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record CornerStressCorrection
{
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("diagnostics")]
    public int Diagnostics { get; set; }

    [JsonProperty("factor")]
    public double Factor { get; set; } = 0.5;
}
