/*
 * Groups the explorer output settings: an enable flag that defaults to on, an interval that
 * defaults to 60, the arrays and high-frequency subsections, and a sediment bed frequency. Keys
 * missing from the JSON keep these defaults. Clone copies the scalar values and calls each
 * subsection's own Clone method, so the copy shares no mutable object with the source.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class Explorer
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; } = true;

        [JsonProperty("interval")]
        public double Interval { get; set; } = 60.0;

        [JsonProperty("arrays")]
        public Arrays Arrays { get; set; } = new();

        [JsonProperty("high_frequency")]
        public HighFrequency HighFrequency { get; set; } = new();

        [JsonProperty("sediment_bed_frequency")]
        public int SedimentBedFrequency { get; set; }

        public Explorer Clone()
        {
            return new Explorer
            {
                Enable = Enable,
                Interval = Interval,
                SedimentBedFrequency = SedimentBedFrequency,
                HighFrequency = HighFrequency.Clone(),
                Arrays = Arrays.Clone()
            };
        }

        /// <summary>
        /// Only this object's validator runs here; Arrays.Validate and HighFrequency.Validate are
        /// not called.
        /// </summary>
        public bool Validate()
        {
            var validator = new ExplorerValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Explorer)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class ExplorerValidator : AbstractValidator<Explorer>
    {
        public ExplorerValidator()
        {
        }
    }
}
