using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    /// <summary>
    /// A new section defaults to type 0, 5 m wide and 0.25 m high. Properties missing from the JSON
    /// keep these defaults.
    /// </summary>
    public class RatingCrossSection
    {
        /// <summary>
        /// Cross section type 0: Rectangular, 1: Triangular, 2: Trapezoidal: 3: Parabolic
        /// </summary>
        [JsonProperty("type", Order = 1)]
        public int Type { get; set; }

        /// <summary>
        /// Cross section width (metres)
        /// </summary>
        [JsonProperty("width", Order = 2)]
        public float Width { get; set; } = 5f;
        
        /// <summary>
        /// Cross section height (metres)
        /// </summary>
        [JsonProperty("height", Order = 3)]
        public float Height { get; set; } = 0.25f;
        
        /// <summary>
        /// Angle of the triangular(v-notch) weir (degrees)
        /// </summary>
        [JsonProperty("v_notch_angle", Order = 4)]
        public float VNotchAngle { get; set; }

        /// <summary>
        /// Side slope for the trapezoidal cross section
        /// </summary>
        [JsonProperty("slide_slope", Order = 5)]
        public float SlideSlope { get; set; }

        /// <summary>
        /// Every member is a value type, so this shallow copy is independent.
        /// </summary>
        public RatingCrossSection Clone()
        {
            return (RatingCrossSection)MemberwiseClone();
        }

        public bool Validate()
        {
            RatingCrossSectionValidator validator = new RatingCrossSectionValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(RatingCrossSection)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
