using System;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    /// <summary>
    /// Holds no data members, so a copy only carries the runtime type.
    /// </summary>
    public class TimeControlCell
    {
        #region public methods
        /// <summary>
        /// Create a new TimeControlCell, copying values from TimeControlCell structure.
        /// </summary>
        /// <returns> A new TimeControlCell with the same values as original
        /// TimeControlCell.</returns>
        public TimeControlCell Clone()
        {
            // MemberwiseClone keeps the runtime type, so a derived instance is copied as that
            // derived type.
            return (TimeControlCell)this.MemberwiseClone();
        }

        /// <summary>
        /// Set some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            // Failures are written to the console; the caller only gets true or false.
            var validator = new TimeControlCellValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(TimeControlCell)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
        #endregion public methods
    }

    public class TimeControlCellValidator : AbstractValidator<TimeControlCell>
    {
        public TimeControlCellValidator()
        {
        }
    }
}
