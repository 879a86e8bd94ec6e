using System;
using System.Linq;
using EVRALIX.Common.Enums;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    /// <summary>
    /// Withdrawal/return boundary set, registered with the base as BoundaryType.WRBoundary.
    /// </summary>
    public class WRBoundaries : Boundary<WRBoundaryGroup>
    {
        #region jsonProperties

        /// <summary>
        /// Identifies number of WR groups
        /// </summary>
        [JsonProperty("number_of_groups", Order = 1)]
        public int NumGroups { get { return Groups.Count; } }

        #endregion

        public WRBoundaries() : base(BoundaryType.WRBoundary) { }

        /// <summary>
        /// Create a new WRBoundaries, copying values from WRBoundaries.
        /// </summary>
        /// <returns> A new WRBoundaries with the same values as original
        /// WRBoundaries.</returns>
        public new WRBoundaries Clone()
        {
            // Declared with new, so a call through a base-typed reference runs the base Clone.
            // Each group is cloned; a null Groups stays null.
            var clone = new WRBoundaries
            {
                NumberOfTimeSeries = NumberOfTimeSeries,
                Groups = Groups?.Select(g => g.Clone()).ToList()
            };

            return clone;
        }
        
        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            // Failures are printed to the console; the return value is the only result.
            var validator = new WRBoundariesValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(WRBoundaries)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;

        }
    }

    public class WRBoundariesValidator : AbstractValidator<WRBoundaries>
    {
        public WRBoundariesValidator()
        {

        }
    }
}
