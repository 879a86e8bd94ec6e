/*
 * Holds the WASP linkage option. Because this is a record, a with expression gives an independent
 * copy.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public record Wasp
    {
        [JsonProperty("option")]
        public int Option { get; set; }
    }
}
