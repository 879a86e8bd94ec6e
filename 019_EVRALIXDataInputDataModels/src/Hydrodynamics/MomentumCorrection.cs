/*
 * Maps an option flag and eight CK2 coefficients to JSON keys of the same name; each coefficient
 * starts at 0.0825, so a document that leaves one out keeps that value.
 */
using Newtonsoft.Json;


namespace EVRALIX.Data.InputDataModels.Hydrodynamics;

public record MomentumCorrection
{
    /// <summary>
    /// Option has no initializer, so it stays 0 unless the JSON sets it.
    /// </summary>
    [JsonProperty("option")]
    public int Option { get; set; }

    [JsonProperty("CK2UUM")]
    public double CK2UUM { get; set; } = 0.0825;

    [JsonProperty("CK2VVM")]
    public double CK2VVM { get; set; } = 0.0825;

    [JsonProperty("CK2UVM")]
    public double CK2UVM { get; set; } = 0.0825;

    [JsonProperty("CK2UUC")]
    public double CK2UUC { get; set; } = 0.0825;

    [JsonProperty("CK2VVC")]
    public double CK2VVC { get; set; } = 0.0825;

    [JsonProperty("CK2UVC")]
    public double CK2UVC { get; set; } = 0.0825;

    [JsonProperty("CK2FCX")]
    public double CK2FCX { get; set; } = 0.0825;

    [JsonProperty("CK2FCY")]
    public double CK2FCY { get; set; } = 0.0825;
}
