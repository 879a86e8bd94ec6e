using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels
{
    /// <summary>
    /// Settings for surface exchange.
    /// Landing page for surface exchange coefficients.
    /// </summary>
    public record VolatilizationSettings
    {

        /// <summary>
        /// Apply surface exchange calculation based on methods EQU 2.9.2.5, EQU 2.9.3.5, and ASC.
        /// 1 to 7 corresponds to W2 input file VOL (1).
        /// </summary>
        [JsonProperty("quiescent_conditions")]
        public QuiescentConditions QuiescentConditions { get; set; }

        /// <summary>
        /// Water temperature estimation switch.  Corresponds to W2 input file ITEMP.
        /// </summary>
        [JsonProperty("temperature_option")]
        public int TemperatureOption { get; set; }

        public VolatilizationSettings()
        {
            // Starts with an empty QuiescentConditions so the property is never null after
            // construction; JSON reading may fill or replace it.
            QuiescentConditions = new();
        }
    }

}
