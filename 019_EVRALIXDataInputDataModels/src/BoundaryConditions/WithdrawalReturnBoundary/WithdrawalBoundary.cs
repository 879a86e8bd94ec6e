/*
 * Describes the withdrawal end of a withdrawal-return pair as a LayeredBoundaryCell with a
 * momentum-flux option and width. Clone copies it memberwise, and Validate prints each failure to
 * the console.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    public class WRWithdrawal : LayeredBoundaryCell
    {
        [JsonProperty("momentum_flux_option", Order = 4)]
        public int MomentumFluxOption { get; set; }

        [JsonProperty("momentum_flux_width", Order = 5)]
        public float MomentumFluxWidth { get; set; }

        /// <summary>
        /// Declared new rather than override, so which Clone runs depends on the reference's
        /// compile-time type. MemberwiseClone copies every field of the runtime object and shares
        /// any objects those fields refer to.
        /// </summary>
        public new WRWithdrawal Clone()
        {
            return (WRWithdrawal)MemberwiseClone();
        }

        public bool Validate()
        {
            var validator = new WRWithdrawalValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(WRWithdrawal)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }

    }
    /// <summary>
    /// No rules are defined, so Validate returns true.
    /// </summary>
    public class WRWithdrawalValidator : AbstractValidator<WRWithdrawal>
    {
        public WRWithdrawalValidator() { }
    }
}
