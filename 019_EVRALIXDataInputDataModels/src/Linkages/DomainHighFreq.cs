/*
 * Describes the list of high-frequency output periods for the model domain and whether they are
 * used. Clone copies each period record into a new list. Validate reports failures from
 * DomainHighFreqValidator on the console and returns whether it passed.
 */
using FluentValidation;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class DomainHighFreq
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        /// <summary>
        /// Calculated, not set.
        /// </summary>
        [JsonProperty("count")]
        public int Count => Periods.Count;

        /// <summary>
        /// Count is written to JSON as this list's size and has no setter, so a count read from a
        /// file cannot override it. Adding or removing periods changes Count at once.
        /// </summary>
        [JsonProperty("periods")]
        public List<HighFreqPeriod> Periods { get; set; } = new();

        public DomainHighFreq Clone()
        {
            return new DomainHighFreq
            {
                Enable = Enable,
                Periods = Periods.Select(p => p with { }).ToList()
            };
        }

        public bool Validate()
        {
            var validator = new DomainHighFreqValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(DomainHighFreq)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class DomainHighFreqValidator : AbstractValidator<DomainHighFreq>
    {
        public DomainHighFreqValidator()
        {
        }
    }
}
