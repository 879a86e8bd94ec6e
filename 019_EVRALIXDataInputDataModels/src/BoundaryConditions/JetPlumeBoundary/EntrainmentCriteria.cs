/*
 * Carries a jet/plume group's entrainment settings: iteration limit, option, convergence criterion
 * and Froude number adjustment factor. Unlike most models here, its JSON properties set no Order,
 * so Json.NET uses its default ordering. All four members are value types, so the memberwise Clone
 * is a fully separate copy. Validate reports through the console and returns a flag rather than
 * throwing.
 */
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class EntrainmentCriteria
    {
        /// <summary>
        /// Maximum number of iterations for entrainment calculations
        /// </summary>
        [JsonProperty("maximum_number_of_iterations")]
        public int MaximumNumberOfIterations { get; set; }

        /// <summary>
        /// Entrainment option
        /// </summary>
        [JsonProperty("option")]
        public int Option { get; set; }
        
        /// <summary>
        /// Entrainment convergence criterion
        /// </summary>
        [JsonProperty("convergence_criteria")]
        public float ConvergenceCriteria { get; set; }
        
        /// <summary>
        /// Entrainment Froude number adjustment factor
        /// </summary>
        [JsonProperty("froude_number_adjustment_factor")]
        public float FroudeNumberAdjustmentFactor { get; set; }

        public EntrainmentCriteria Clone()
        {
            return (EntrainmentCriteria)MemberwiseClone();
        }

        /// <summary>
        /// Each failure prints as 'EntrainmentCriteria - property invalid. message', and the method
        /// then returns false.
        /// </summary>
        public bool Validate()
        {
            EntrainmentCriteriaValidator validator = new EntrainmentCriteriaValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(EntrainmentCriteria)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
