/*
 * Represents one open boundary cell with a time series index, a harmonic index and a tangential
 * current factor, serialised through InlineObjectJsonConverter. PrimaryId and SecondaryId are
 * written under those index names, while TertiaryId stays out of JSON. Clone is memberwise, and
 * the members declared here are all value types, so editing a copy leaves them unchanged on the
 * original.
 */
using System;
using EVRALIX.Data.Converters;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary
{
    [JsonConverter(typeof(InlineObjectJsonConverter))]
    public class OpenBoundaryCell : BoundaryCell
    {
        /// <summary>
        /// Time series index
        /// </summary>
        [JsonProperty("time_series_index")]
        public int PrimaryId { get; set; }

        /// <summary>
        /// Harmonic index
        /// </summary>
        [JsonProperty("harmonic_index")]
        public int SecondaryId { get; set; }

        [JsonIgnore]
        public int TertiaryId { get; set; }
        
        /// <summary>
        /// Tangential current factor
        /// </summary>
        [JsonProperty("tangential_factor")]
        public float TangentialFactor { get; set; }

        public OpenBoundaryCell(int col, int row) : base(col, row) { }

        public OpenBoundaryCell Clone()
        {
            return (OpenBoundaryCell)MemberwiseClone();
        }

        /// <summary>
        /// Prints each error to the console, then returns the FluentValidation verdict.
        /// </summary>
        public bool Validate()
        {
            OpenBoundaryCellValidator validator = new OpenBoundaryCellValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(OpenBoundaryCell)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
