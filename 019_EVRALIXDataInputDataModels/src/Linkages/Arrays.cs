/*
 * Holds the enable flag and the integer settings of the arrays output, read from and written to
 * JSON under the keys shown. Clone returns a copy that shares no mutable object with the source.
 * Validate runs ArraysValidator and prints each failure to the console before returning the
 * result.
 */
using Newtonsoft.Json;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Linkages
{
    public class Arrays
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("params")]
        public ArraysParams Params { get; set; } = new();

        /// <summary>
        /// The with expression copies the record, and ArraysParams holds only ints, so changing the
        /// clone's Params leaves the source's Params unchanged.
        /// </summary>
        public Arrays Clone()
        {
            return new Arrays
            {
                Enable = Enable,
                Params = Params with { },
            };
        }

        public bool Validate()
        {
            var validator = new ArraysValidator();
            var results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (var failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(Arrays)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public record ArraysParams
    {
        [JsonProperty("invariant")]
        public int Invariant { get; set; }

        [JsonProperty("hydrodynamics")]
        public int Hydrodynamics { get; set; }

        [JsonProperty("turbulence")]
        public int Turbulence { get; set; }

        [JsonProperty("thermal")]
        public int Thermal { get; set; }

        [JsonProperty("eutrophication")]
        public int Eutrophication { get; set; }

    }

    public class ArraysValidator : AbstractValidator<Arrays>
    {
        public ArraysValidator()
        {
        }
    }
}
