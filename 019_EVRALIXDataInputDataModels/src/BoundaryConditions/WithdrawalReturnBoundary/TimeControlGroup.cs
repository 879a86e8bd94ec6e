/*
 * Holds one time-control entry for a withdrawal/return group: two integer settings plus a
 * reference cell and initial conditions, all written to JSON. Clone copies the integers and gives
 * the copy its own reference cell and initial conditions. Validate runs TimeControlGroupValidator
 * and prints any failures to the console.
 */
using System;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    public class TimeControlGroup
    {
        #region json properties 

        [JsonProperty("option", Order = 1)]
        public int Option { get; set; } = 0;

        [JsonProperty("index", Order = 2)]
        public int Index { get; set; } = 0;

        [JsonProperty("reference_cell", Order = 3)]
        public WRReferenceCell ReferenceCell { get; set; } = new WRReferenceCell();

        [JsonProperty("initial_conditions", Order = 3)]
        public InitialConditions InitialConditions { get; set; } = new InitialConditions();

        #endregion json properties

    #region public methods
        /// <summary>
        /// Create a new TimeControlGroup, copying values from TimeControlGroup structure.
        /// </summary>
        /// <returns> A new TimeControlGroup with the same values as original
        /// TimeControlGroup.</returns>
        public TimeControlGroup Clone()
        {
            // MemberwiseClone copies Option and Index but leaves both reference members shared
            // with this object, so the next two lines replace them. A null ReferenceCell or
            // InitialConditions makes those lines throw NullReferenceException.
            var clone = (TimeControlGroup) this.MemberwiseClone();
            clone.ReferenceCell = this.ReferenceCell.Clone();
            clone.InitialConditions = this.InitialConditions.Clone();

            return clone;
        }
        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            var validator = new TimeControlGroupValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TimeControlGroup)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
        #endregion public methods
    }

    public class TimeControlGroupValidator : AbstractValidator<TimeControlGroup>
    {
        public TimeControlGroupValidator()
        {

        }
    }
}
