/*
 * One high-frequency output period. Time is not serialized, so after loading it keeps its default
 * until code sets it.
 */
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public record HighFreqPeriod
    {
        [JsonProperty("jdate")]
        public double JDate { get; set; }

        [JsonProperty("duration")]
        public float Duration { get; set; }

        [JsonProperty("interval")]
        public float Interval { get; set; }

        [JsonIgnore]
        public DateTime Time { get; set; }
    }
}
