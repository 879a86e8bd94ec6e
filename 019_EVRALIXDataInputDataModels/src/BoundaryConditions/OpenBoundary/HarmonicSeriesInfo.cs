/*
 * Records how many harmonic series exist and their labels. Clone copies both, and Validate prints
 * each failure to the console before returning the result.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using EVRALIX.Common.Enums;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    public class HarmonicSeriesInfo
    {

        /// <summary>
        /// Stored independently of SeriesLabels.Count; nothing here keeps the two in step.
        /// </summary>
        [JsonProperty("number_of_series", Order = 1)]
        public int NumHarmonicSeries { get; set; }

        [JsonProperty("series_labels", Order = 2)]
        public List<string> SeriesLabels { get; set; } = new List<string>();

        public HarmonicSeriesInfo Clone()
        {
            // Copies the label list so the clone has a separate list. A null list becomes an empty
            // one.
            return new HarmonicSeriesInfo()
            {
                NumHarmonicSeries = NumHarmonicSeries,
                SeriesLabels = SeriesLabels != null ? new List<string>(SeriesLabels) : new List<string>(),
            };
        }

        public bool Validate()
        {
            var validator = new HarmonicSeriesInfoValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(HarmonicSeriesInfo)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    /// <summary>
    /// No rules are defined, so Validate returns true.
    /// </summary>
    public class HarmonicSeriesInfoValidator : AbstractValidator<HarmonicSeriesInfo>
    {
        public HarmonicSeriesInfoValidator()
        {
        }
    }
}
