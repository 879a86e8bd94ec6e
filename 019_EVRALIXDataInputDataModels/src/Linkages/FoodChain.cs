/*
 * Holds the food chain linkage settings as a record of numbers only, so a with expression gives a
 * copy fully independent of the source.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public record FoodChain
    {
        [JsonProperty("option")]
        public int Option { get; set; }

        [JsonProperty("interval")]
        public double Interval { get; set; }

        [JsonProperty("number_of_zones")]
        public int NumberOfZones { get; set; }

        [JsonProperty("top_bed_thickness")]
        public double TopBedThickness { get; set; }
    }
}
