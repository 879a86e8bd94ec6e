/*
 * Describes one sediment class's erosion parameters as a JSON record, with a list of erosion rates
 * that is kept sized to the number of shear categories.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.Sediment;
public record SedzljActiveDepositedClass
{
    [JsonProperty("effective_diameter")]
    public float EffectiveDiameter { get;  set; }
    [JsonProperty("tau_critical")]
    public float TauCritical { get; set; }
    [JsonProperty("erosion_rates")]
    [JsonConverter(typeof(Converters.InlineArrayJsonConverter))]
    public List<float> ErosionRates { get; set; }
    [JsonProperty("exp_multiplier")]
    public float ExpMultiplier { get; set; }
    [JsonProperty("exp_exponent")]
    public float ExpExponent { get; set; }
    [JsonProperty("max_erosion_rate")]
    public float MaxErosionRate { get; set; }

    public SedzljActiveDepositedClass()
    {
        ErosionRates = new List<float>();
    }
    /// <summary>
    /// Pads with zeros or truncates from the end so the list has exactly the given length, and a
    /// negative count leaves it untouched. Example: three rates resized to five gain two 0.0
    /// entries, and three rates resized to two lose the third.
    /// </summary>
    public void ResizeErosionRates(int numberShearCategories)
    {
        if (numberShearCategories < 0)
        {
            return;
        }
        if (ErosionRates.Count > numberShearCategories)
        {
            ErosionRates.RemoveRange(numberShearCategories, ErosionRates.Count - numberShearCategories);
        }
        else if (ErosionRates.Count < numberShearCategories)
        {
            ErosionRates.AddRange(Enumerable.Repeat(0.0f, numberShearCategories - ErosionRates.Count));
        }
    }

}
