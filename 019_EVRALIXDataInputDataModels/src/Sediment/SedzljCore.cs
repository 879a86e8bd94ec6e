/*
 * Models a sediment core read from JSON as an identifier, an average grain density and its layers.
 * Its position and water density are kept out of JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace EVRALIX.Data.InputDataModels.Sediment
{
    public record SedzljCore
    {
        [JsonProperty("id")]
        public string ID { get; set; }
        [JsonProperty("avg_grain_density")]
        public float AvgGrainDensity { get; set; }
        /// <summary>
        /// Ignored properties are neither read nor written, so they keep the constructor defaults
        /// unless set in code.
        /// </summary>
        [JsonIgnore]
        public double X { get; set; }
        [JsonIgnore]
        public double Y { get; set; }
        [JsonIgnore]
        public float Z { get; set; }
        [JsonIgnore]
        public float WaterDens { get; set; }
        [JsonProperty("layers")]
        public List<SedzljCoreLayer> Layers { get; set; }
        public SedzljCore()
        {
            ID = string.Empty;
            AvgGrainDensity = 2.65f;
            WaterDens = 1.0f;
            Layers = new List<SedzljCoreLayer>();
        }
    }
}
