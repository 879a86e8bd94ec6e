/*
 * Holds turbulence settings, split into horizontal and vertical parts, as JSON-mapped models.
 * Turbulence can copy itself and check itself against its validator, and TurbulenceBackground
 * holds background-mixing parameters.
 */
using Newtonsoft.Json;
using System;

namespace EVRALIX.Data.InputDataModels.Hydrodynamics
{
    public class Turbulence
    {
        [JsonProperty("horizontal")]
        public TurbulenceHorizontal Horizontal { get; set; } = new();
        [JsonProperty("vertical")]
        public TurbulenceVertical Vertical { get; set; } = new();

        /// <summary>
        /// This builds a new Turbulence from the results of each part's own Clone method.
        /// </summary>
        public Turbulence Clone() =>
           new ()
           {
                Horizontal = Horizontal.Clone(),
                Vertical = Vertical.Clone()
           };

        /// <summary>
        /// This runs TurbulenceValidator on the object, prints one console line per failing
        /// property with its message, and returns whether validation passed.
        /// </summary>
        public bool Validate()
        {
            TurbulenceValidator validator = new();
            var validationResult = validator.Validate(this);
            if (!validationResult.IsValid)
            {
                var errors = validationResult.Errors;
                foreach (var error in errors)
                    Console.WriteLine($"{(nameof(Turbulence))} - {error.PropertyName} invalid. {error.ErrorMessage}");
            }
            return validationResult.IsValid;
        }
    }

    public record TurbulenceBackground
    {
        [JsonProperty("multiplier")]
        public float Multiplier { get; set; } = 0;
        // 0 - Sill control or Yegorov's formulas
        // 1 - constant multiplier
        [JsonProperty("spatially_vary")]
        public int SpatiallyVary { get; set; } = 0;
        /// <summary>
        /// Constant defaults to zero.
        /// </summary>
        [JsonProperty("constant")]
        public float Constant { get; set; } = 0.0f;
    }
}
