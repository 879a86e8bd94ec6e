using System;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions
{
    /// <summary>
    /// Settings for a navigation lock. Every member is a value type.
    /// </summary>
    public class NavigationLock
    {
        /// <summary>
        /// Time (sec) to transition into open-gate mode (i.e. fully departicularized in HS2D)
        /// </summary>
        [JsonProperty("transition_time")]
        public float TransitionTime { get; set; } = 0;

        /// <summary>
        /// If nonzero, uses the time series as the volume flux for the discharge
        /// and the constant flux as ramp-in flux, both over the transition time.
        /// </summary>
        [JsonProperty("withdrawal_return_series_id")]
        public int WithdrawalReturnSeriesId { get; set; } = 0;

        /// <summary>
        /// Null means never set, so the getter derives the value. An explicit false is kept apart
        /// from unset.
        /// </summary>
        private bool? _useDynamicFlows;
        [JsonProperty("use_dynamic_flows")]
        public bool UseDynamicFlows
        {
            // When unset, the value is derived: TransitionTime 30 with series 0 gives true, and
            // both 0 gives false. The getter is serialized, so a save and reload turns the derived
            // value into an explicit one.
            get => _useDynamicFlows ?? (TransitionTime > 0 || WithdrawalReturnSeriesId > 0);
            set { _useDynamicFlows = value; }
        }
        /// <summary>
        /// Create a new NavigationLock, copying values from NavigationLock structure.
        /// </summary>
        /// <returns> A new NavigationLock with the same values as original
        /// NavigationLock.</returns>
        public NavigationLock Clone()
        {
            // Memberwise copy is complete because all fields are value types. This includes
            // _useDynamicFlows, so an explicit setting carries over.
            return (NavigationLock)this.MemberwiseClone();
        }

        /// <summary>
        /// Perform some validation to ensure that expected values are within allowable
        /// limits.
        /// </summary>
        public bool Validate()
        {
            var validator = new NavigationLockValidator();
            ValidationResult results = validator.Validate(this);

            // Each failure is written to the console; the caller only gets the bool.
            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(NavigationLock)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class NavigationLockValidator : AbstractValidator<NavigationLock>
    {
        public NavigationLockValidator()
        {
        }
    }
}
