/*
 * Holds bed consolidation settings that Json.NET maps to upper-case JSON keys such as SEDVDRD and
 * HBEDMAX, with record value equality and with-copies.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record BedConsolidation
{
    [JsonProperty("IBMECH")]
    public int IBMech { get; set; }

    [JsonProperty("SEDVRDT")]
    public double SedVrdt { get; set; }

    [JsonProperty("SEDVDRD")]
    public double VoidRatio { get; set; }

    [JsonProperty("SEDVDRM")]
    public double MinimumVoidRatio { get; set; }

    [JsonProperty("HBEDMAX")]
    public double HBedMax { get; set; }
}
