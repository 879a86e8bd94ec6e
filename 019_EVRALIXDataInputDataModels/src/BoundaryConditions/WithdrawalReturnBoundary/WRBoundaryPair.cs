using System;
using FluentValidation;
using FluentValidation.Results;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    /// <summary>
    /// One withdrawal cell paired with one return cell, with its flow, concentrations and discharge
    /// modifiers.
    /// </summary>
    public class WRBoundaryPair
    {
        #region json properties
        [JsonProperty("withdrawal", Order = 1)]
        public WRWithdrawal Withdrawal { get; set; } = new WRWithdrawal();
            
        [JsonProperty("return", Order = 2)]
        public WRReturn Return { get; set; } = new WRReturn();

        // Below are used to emulate the 2D struct from HECRAS. Initial conditions are times 0.
        [JsonProperty("flow_series_id", Order = 3)]
        public int FlowSeriesId { get; set; } = 0;

        [JsonProperty("constant_flow", Order = 4)]
        public float ConstantFlow { get; set; } = 0;

        /// <summary>
        /// Constant concentration
        /// </summary>
        [JsonProperty("time_constant_modifiers", Order = 5)]
        public TimeConstantConcentrations ConstantConcentration { get; set; }

        [JsonProperty("discharge_modifiers", Order = 6)]
        public DischargeModifiers DischargeModifiers { get; set; } = new DischargeModifiers();

        #endregion json properties

        /// <summary>
        /// Initialize a new WRBoundaryPair.
        /// </summary>
        public WRBoundaryPair()
        {
            // Created here so a new pair always has concentrations with non-null, empty lists.
            ConstantConcentration = new TimeConstantConcentrations();
        }

        /// <summary>
        /// Initialize a new WRBoundaryPair with the specified colum and row.
        /// </summary>
        /// <param name="col">The 0-based column index of the withdrawal.</param>
        /// <param name="row">The 0-based row index of the withdrawal.</param>
        public WRBoundaryPair(int col, int row)
            : this()
        {
            // Only the withdrawal location is set; the return cell keeps its defaults.
            this.Withdrawal.column_idx = col;
            this.Withdrawal.row_idx = row;
        }

        /// <summary>
        /// Copy the values from another WRBoundaryPair.
        /// </summary>
        /// <param name="wrcell"></param>
        public void Get(WRBoundaryPair wrcell)
        {
            // Copies only the flow series id, constant flow and return horizontal angle.
            // Withdrawal, concentrations and discharge modifiers are left unchanged. Both Return
            // objects must be non-null.
            this.FlowSeriesId = wrcell.FlowSeriesId;
            this.ConstantFlow = wrcell.ConstantFlow;
            this.Return.MomentumFluxHorizontalAngle = wrcell.Return.MomentumFluxHorizontalAngle;
        }

        #region public methods
        /// <summary>
        /// Create a new WRBoundaryPair, copying values from WRBoundaryPair structure.
        /// </summary>
        /// <returns> A new WRBoundaryPair with the same values as original
        /// WRBoundaryPair.</returns>
        public WRBoundaryPair Clone()
        {
            // The (0, 0) position is overwritten, because the initializer replaces Withdrawal with
            // the source's clone. The constructor's ConstantConcentration is also replaced.
            // Withdrawal, Return, ConstantConcentration and DischargeModifiers must all be
            // non-null, or this throws.
            return (new WRBoundaryPair(0, 0)
            {
                FlowSeriesId = this.FlowSeriesId,
                ConstantFlow = this.ConstantFlow,
                Withdrawal = this.Withdrawal.Clone(),
                Return = this.Return.Clone(),
                ConstantConcentration = this.ConstantConcentration.Clone(),
                DischargeModifiers = this.DischargeModifiers.Clone()
            });
        }
        /// <summary>
        /// Perform some basic data validation
        /// </summary>
        /// <returns>Valid/Invalid (true/false)</returns>
        public Boolean Validate()
        {
            // Each failure is printed to the console; the caller only gets the bool.
            var validator = new WRBoundaryPairValidator();
            ValidationResult results = validator.Validate(this);

            if (!results.IsValid)
            {
                foreach (ValidationFailure failure in results.Errors)
                {
                    Console.WriteLine($"{nameof(WRBoundaryPair)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return results.IsValid;
        }
            #endregion public methods
        }

    public class WRBoundaryPairValidator : AbstractValidator<WRBoundaryPair>
    {
        public WRBoundaryPairValidator()
        {

        }

    }
}
