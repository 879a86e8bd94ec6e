/*
 * Lists a hydraulic structure's physical rule equations as a count plus label strings. The count
 * is stored on its own and nothing here ties it to the list's length. A count of 3 beside two
 * labels is kept and serialised as it is. Clone gives the copy its own label list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class PhysicEquationsInfo
    {
        /// <summary>
        /// Number of physical rule equations
        /// </summary>
        [JsonProperty("number_of_equations", Order = 1)]
        public int NumberOfEquations { get; set; }

        /// <summary>
        /// Equation label names
        /// </summary>
        [JsonProperty("equation_labels", Order = 2)]
        public List<string> EquationLabels { get; set; } = new List<string>();

        /// <summary>
        /// Copies the labels into a new list, so edits to either list stay local. A null list
        /// becomes an empty one, so a clone never has null labels.
        /// </summary>
        public PhysicEquationsInfo Clone()
        {
            return new PhysicEquationsInfo
            {
                NumberOfEquations = NumberOfEquations,
                EquationLabels = EquationLabels != null
                    ? new List<string>(EquationLabels)
                    : new List<string>()
            };
        }
        
        public bool Validate()
        {
            PhysicEquationsInfoValidator validator = new PhysicEquationsInfoValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(PhysicEquationsInfo)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
