using System;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    /// <summary>
    /// Pump state and flow at time zero for a time-control group.
    /// </summary>
    public class InitialConditions
    {

        /// <summary>
        /// Pumping Station Final Operations Status (off 1/ on 2)
        /// </summary>
        [JsonProperty("operation_state", Order = 1)]
        public int OperationState { get; set; } = 0;

        /// <summary>
        /// Initial pumping flow rate (m3/s)
        /// </summary>
        [JsonProperty("pump_flow", Order = 2)]
        public float PumpingFlow { get; set; } = 0;

        /// <summary>
        /// Create a new InitialConditions, copying values from InitialConditions structure.
        /// </summary>
        /// <returns> A new InitialConditions with the same values as original
        /// InitialConditions.</returns>
        public InitialConditions Clone()
        {
            // Only value-type members, so a memberwise copy shares nothing with the source.
            return (InitialConditions)this.MemberwiseClone();
        }
        
        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            // Prints each failure to the console and returns whether all rules passed.
            var validator = new InitialConditionsValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(InitialConditions)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;

        }
    }

    public class InitialConditionsValidator : AbstractValidator<InitialConditions>
    {
        public InitialConditionsValidator()
        {
        }
    }
}
