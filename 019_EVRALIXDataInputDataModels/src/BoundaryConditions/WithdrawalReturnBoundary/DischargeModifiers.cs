using System;
using EVRALIX.Common.Enums;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    /// <summary>
    /// Per-pair discharge settings. Enable defaults to false, while every conserve flag defaults to
    /// true. The eight flags match TimeConstantConcentrations one to one: salinity, temperature,
    /// tracers, shellfish larvae, chemfate, cohesive and noncohesive sediment, eutrophication.
    /// </summary>
    public class DischargeModifiers
    {
        /// <summary>
        /// Identifies if the discharge modifiers are enabled
        /// </summary>
        [JsonProperty("enable", Order = 1)]
        public bool Enable { get; set; } = false;

        /// <summary>
        /// Constant flow
        /// </summary>
        [JsonProperty("constant_flow", Order = 2)]
        public float ConstantFlow { get; set; } = 0;

        /// <summary>
        /// Flow series id
        /// </summary>
        [JsonProperty("flow_series_id", Order = 3)]
        public int FlowSeriesId { get; set; } = 0;

        #region flags to determine if constant concentrations are used

        /// <summary>
        /// Identifies if the constant salinity is enabled
        /// </summary>
        [JsonProperty("conserve_salinity", Order = 4)]
        public bool ConserveSalinity { get; set; } = true;

        /// <summary>
        /// Identifies if the constant temperature is enabled
        /// </summary>
        [JsonProperty("conserve_temperature", Order = 5)]
        public bool ConserveTemperature { get; set; } = true;

        /// <summary>
        /// Identifies if the constant tracers array enabled
        /// </summary>
        [JsonProperty("conserve_tracers", Order = 6)]
        public bool ConserveTracers { get; set; } = true;

        /// <summary>
        /// Identifies if the constant shellfish larvae is enabled
        /// </summary>
        [JsonProperty("conserve_shellfish_larvae", Order = 7)]
        public bool ConserveShellfishLarvae { get; set; } = true;

        /// <summary>
        /// Identifies if the constant chem fate array is enabled
        /// </summary>
        [JsonProperty("conserve_chemfate", Order = 8)]
        public bool ConserveChemfate { get; set; } = true;

        /// <summary>
        /// Identifies if the constant cohesive sediment array is enabled
        /// </summary>
        [JsonProperty("conserve_cohesive_sediment", Order = 9)]
        public bool ConserveCohesiveSediment { get; set; } = true;

        /// <summary>
        /// Identifies if the constant noinc cohesive sediment array is enabled
        /// </summary>
        [JsonProperty("conserve_noncohesive_sediment", Order = 10)]
        public bool ConserveNonCohesiveSediment { get; set; } = true;

        /// <summary>
        /// Identifies if the constant eutrophication array is enabled
        /// </summary>
        [JsonProperty("conserve_eutrophication", Order = 11)]
        public bool ConserveEutrophication { get; set; } = true;

        #endregion

        public DischargeModifiers Clone()
        {
            // Every member is a bool, float or int. A memberwise copy is therefore independent of
            // the source.
            return (DischargeModifiers)this.MemberwiseClone();
        }
        
        public bool Validate()
        {
            // Failures are printed to the console; the caller only receives the bool.
            var validator = new DischargeModifiersValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine(
                        $"{nameof(DischargeModifiers)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
    }

    public class DischargeModifiersValidator : AbstractValidator<DischargeModifiers>
    {
        public DischargeModifiersValidator()
        {

        }

    }
}
