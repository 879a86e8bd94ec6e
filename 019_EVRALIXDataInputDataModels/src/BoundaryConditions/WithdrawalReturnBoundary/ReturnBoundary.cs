/*
 * Extends WRWithdrawal with a horizontal momentum-flux angle. It redeclares Clone and Validate
 * with new, so they return and check a WRReturn.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    public class WRReturn : WRWithdrawal
    {
        [JsonProperty("momentum_flux_horizontal_angle", Order = 6)]
        public float MomentumFluxHorizontalAngle { get; set; }

        /// <summary>
        /// Which Clone runs depends on the compile-time type. Called through a WRWithdrawal
        /// reference, the base Clone runs, but MemberwiseClone still yields a WRReturn object, so
        /// the angle is copied either way.
        /// </summary>
        public new WRReturn Clone()
        {
            return (WRReturn)MemberwiseClone();
        }

        /// <summary>
        /// Also chosen by compile-time type: through a WRWithdrawal reference,
        /// WRWithdrawalValidator runs instead.
        /// </summary>
        public new bool Validate()
        {
            var validator = new WRReturnValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(WRReturn)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }
    public class WRReturnValidator : AbstractValidator<WRReturn>
    {
        public WRReturnValidator() { }
    }
}
