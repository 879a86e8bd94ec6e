/*
 * Holds a core layer's erosion rate list and exponential fit parameters, with defaults that stay
 * in place when the JSON omits a field.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.Sediment;

public record SedzljCoreErosion
{
    [JsonProperty("erosion_rate")]
    [JsonConverter(typeof(Converters.InlineArrayJsonConverter))]
    public List<double> ErosionRate { get; set; }
    [JsonProperty("exp_multiplier")]
    public double ExpMultiplier { get; set; }
    [JsonProperty("exp_exponent")]
    public double ExpExponent { get; set; }
    [JsonProperty("max_erosion_rate")]
    public double MaxErosionRate { get; set; }

    public SedzljCoreErosion()
    {
        ErosionRate = new List<double>();
        // ExpExponent is left at 0 because no value is set for it.
        ExpMultiplier = 1;
        MaxErosionRate = 1000;
    }
}
