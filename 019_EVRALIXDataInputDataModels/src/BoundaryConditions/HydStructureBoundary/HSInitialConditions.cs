/*
 * Holds a hydraulic structure's starting state, height, width and sill level, written to JSON in
 * that order. Clone is a memberwise copy, and because every member is a value type the copy is
 * fully independent.
 */
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSInitialConditions
    {
        [JsonProperty("state", Order = 1)]
        public int State { get; set; }
        
        [JsonProperty("height", Order = 2)]
        public float Height { get; set; }

        [JsonProperty("width", Order = 3)]
        public float Width { get; set; }

        [JsonProperty("sill_level", Order = 4)]
        public float SillLevel { get; set; }

        public HSInitialConditions Clone()
        {
            return (HSInitialConditions)MemberwiseClone();
        }

        /// <summary>
        /// Runs HSInitialConditionsValidator and writes one console line per failed rule, as 'type
        /// - property invalid. message'. It then returns whether validation passed.
        /// </summary>
        public bool Validate()
        {
            HSInitialConditionsValidator validator = new HSInitialConditionsValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(HSInitialConditions)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
