/*
 * Describes a structure's low chord: its elevation and the minimum number of timesteps above it
 * before flow occurs. Both members are value types, so the memberwise Clone yields a copy that
 * shares no state.
 */
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSLowChord
    {
        /// <summary>
        /// Elevation of the low chord (metres)
        /// </summary>
        [JsonProperty("elevation", Order = 1)]
        public float Elevation { get; set; }

        /// <summary>
        /// The minimum number of timesteps open above low chord before flow occurs
        /// </summary>
        [JsonProperty("min_number_timestep_above", Order = 2)]
        public int MinNumberTimestepAbove { get; set; }

        public HSLowChord Clone()
        {
            return (HSLowChord)MemberwiseClone();
        }
        
        /// <summary>
        /// Prints each failed rule from HSLowChordValidator to the console, then returns IsValid;
        /// nothing is thrown on failure.
        /// </summary>
        public bool Validate()
        {
            HSLowChordValidator validator = new HSLowChordValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(HSLowChord)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
