/*
 * Holds a rating structure's length, Manning's roughness, upstream and downstream invert
 * elevations and hydraulic coefficients. By default the upstream invert is 0.75 and the
 * coefficients are 1.45, 0.61, 0.60 and 0.50. The coefficient property uses
 * ObjectCreationHandling.Replace because Json.NET otherwise appends to an existing list: JSON [1,
 * 2] would yield six values, the four defaults followed by 1 and 2. Clone duplicates the list so
 * copies can be edited apart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class RatingStructureParams
    {
        /// <summary>
        /// Length of the hydraulic structure (metres)
        /// </summary>
        [JsonProperty("length", Order = 1)]
        public float Length { get; set; } 

        /// <summary>
        /// Manning's roughness factor
        /// </summary>
        [JsonProperty("mannings_roughness_factor", Order = 2)]
        public float ManningsRoughnessFactor { get; set; }

        /// <summary>
        /// Upstream invert elevation (metres)
        /// </summary>
        [JsonProperty("upstream_invert_elev", Order = 3)]
        public float UpstreamInvertElev { get; set; } = 0.75f;
        
        /// <summary>
        /// Downstream invert elevation (metres)
        /// </summary>
        [JsonProperty("downstream_invert_elev", Order = 4)]
        public float DownstreamInvertElev { get; set; }

        /// <summary>
        /// Hydraulic coefficient (Default is {1.45, 0.61, 0.60, 0.50})
        /// </summary>
        [JsonProperty("hydraulic_coefficient", Order = 5, ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<float> HydraulicCoefficient { get; set; } = new List<float> { 1.45f, 0.61f, 0.60f, 0.50f };

        public RatingStructureParams Clone()
        {
            RatingStructureParams clone = (RatingStructureParams)MemberwiseClone();
            
            // ToList builds a new list, keeping the copy independent. A null list stays null here,
            // whereas the label lists in PhysicEquationsInfo and RatingTablesInfo become empty.
            clone.HydraulicCoefficient = HydraulicCoefficient?.ToList();

            return clone;
        }

        public bool Validate()
        {
            RatingStructureParamsValidator validator = new RatingStructureParamsValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(RatingStructureParams)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
