using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    /// <summary>
    /// max_concentration holds CFLMD2 and min_concentration holds CFLMD1, so the JSON key order is
    /// the reverse of the CFLMD numbering. All members are value types, so 'with { }' copies them
    /// fully.
    /// </summary>
    public record CohesiveFluidMudOptions()
    {
        /// <summary>Flag that controls the computation of the flocculation processes 
        /// (IFLMD)
        /// Default: false
        /// 
        /// Corresponds to: IFLMD
        /// </summary>
        [JsonProperty("enabled")]
        public bool Enabled { get; set; } = false;

        /// <summary>Upper mud concentration limit into fluid mud (CFLMD2)
        /// Default: 0.0
        /// 
        /// Corresponds to: CFLMD2
        /// </summary>
        [JsonProperty("max_concentration")]
        public double MaxMud { get; set; } = 0;

        /// <summary>Lower mud concentration limit into fluid mud (CFLMD1)
        /// Default: 0.0
        /// 
        /// Corresponds to: CFLMD1
        /// </summary>
        [JsonProperty("min_concentration")]
        public double MinMud { get; set; } = 0;
    }
}
