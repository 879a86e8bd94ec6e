/*
 * Pairs the domain and time series high-frequency settings, each created empty so neither is null
 * on a new object or when its JSON key is absent. Clone calls both parts' Clone methods to make a
 * deep copy. Validate prints every failure from HighFrequencyValidator and returns whether it
 * passed.
 */
using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class HighFrequency
    {
        [JsonProperty("domain")]
        public DomainHighFreq Domain { get; set; } = new();

        [JsonProperty("time_series")]
        public TimeSeriesHighFreq TimeSeries { get; set; } = new();

        public HighFrequency Clone()
        {
            return new HighFrequency
            {
                Domain = Domain.Clone(),
                TimeSeries = TimeSeries.Clone()
            };
        }

        public bool Validate()
        {
            var validator = new HighFrequencyValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(HighFrequency)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class HighFrequencyValidator : AbstractValidator<HighFrequency>
    {
        public HighFrequencyValidator()
        {
        }
    }
}
