using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.WaterQuality
{
    /// <summary>
    /// Definition of algae class dynamics that can vary by biological model zone including maximum growth rate, metabolism rate, predation(death) rate
    /// </summary>
    public class AlgaeDynamic
    {

        /// <summary>
        /// One algae max growth rate (1/day) per each WQ biological zone
        /// </summary>
        [JsonProperty("max_growth_rate")]
        public List<float> MaxGrowthRate { get; set; } = new List<float>();

        /// <summary>
        /// One algae metabolism rate (1/day) per each WQ biological zone
        /// </summary>
        [JsonProperty("metabolism_rate")]
        public List<float> MetabolismRate { get; set; } = new List<float>();

        /// <summary>
        /// One algae predation(death) rate (1/day) per each WQ biological zone
        /// </summary>
        [JsonProperty("predation(death)_rate")]
        public List<float> PredationDeathRate { get; set; } = new List<float>();
    }
}
