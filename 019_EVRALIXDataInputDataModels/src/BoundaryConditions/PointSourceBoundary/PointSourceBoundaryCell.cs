/*
 * Describes one point-source cell by column and row, plus its flow series, constant flow rate,
 * flow fraction and momentum-flux settings. Clone rebuilds the cell through the (column, row)
 * constructor and copies the five flow fields. All five are value types, so the copy shares
 * nothing with the source in those fields. Validate runs PointSourceBoundaryCellValidator and
 * prints each failure.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary
{
    public class PointSourceBoundaryCell : BoundaryCell, ICloneable
    {

        [JsonProperty("flow_series_id", Order = 3)]
        public int FlowSeriesId { get; set; }

        [JsonProperty("constant_flow_rate", Order = 4)]
        public float ConstantFlowRate { get; set; }

        [JsonProperty("flow_fraction", Order = 5)]
        public float FlowFraction { get; set; }

        [JsonProperty("momentum_flux_option", Order = 6)]
        public int MomentumFluxOption { get; set; }

        [JsonProperty("width_for_momentum_flux", Order = 7)]
        public float MomentumFlux { get; set; }

        public PointSourceBoundaryCell(int col, int row) :
            base(col, row)
        {

        }

        //Shallow clone
        public object Clone()
        {
            // column_idx and row_idx are passed to the constructor, so the clone sits on the same
            // cell as the source.
            return new PointSourceBoundaryCell(column_idx, row_idx)
            {
                FlowSeriesId = FlowSeriesId,
                ConstantFlowRate = ConstantFlowRate,
                FlowFraction = FlowFraction,
                MomentumFluxOption = MomentumFluxOption,
                MomentumFlux = MomentumFlux
            };
        }

        public bool Validate()
        {
            var validator = new PointSourceBoundaryCellValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(PointSourceBoundaryCell)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }
    }

    /// <summary>
    /// No rules are defined, so every cell passes Validate.
    /// </summary>
    public class PointSourceBoundaryCellValidator : AbstractValidator<PointSourceBoundaryCell>
    {
        public PointSourceBoundaryCellValidator()
        {
          
        }
    }

}
