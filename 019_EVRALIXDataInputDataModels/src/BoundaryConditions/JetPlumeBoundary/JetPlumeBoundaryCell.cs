/*
 * Models one jet/plume boundary cell: a discharge location, a withdrawal location, a diffuser port
 * and a per-cell flow. A flow of 0 is left out of the JSON. The grid indices are hidden from JSON
 * and travel only through Discharge, which packs them into a location object on write and unpacks
 * them on read. Clone copies the value members memberwise, then gives the copy its own
 * DiffuserPort and Withdrawal.
 */
using System;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary
{
    public class JetPlumeBoundaryCell : BoundaryCell
    {
        /// <summary>
        /// Not used
        /// </summary>
        [JsonIgnore]
        public int SecondaryId { get; set; }

        /// <summary>
        /// Discharge cell column index
        /// </summary>
        [JsonIgnore]
        public override int column_idx { get; set; }

        /// <summary>
        /// Discharge cell row index
        /// </summary>
        [JsonIgnore]
        public override int row_idx { get; set; }

        /// <summary>
        /// Discharge cell layer index
        /// </summary>
        [JsonIgnore]
        public int layer_idx { get; set; }

        /// <summary>
        /// Discharge structure location
        /// </summary>
        [JsonProperty("discharge", Order = 3)]
        public JetPlumeCellLocation Discharge
        {
            // Builds a new location on every read, so changing a field of the returned object does
            // not move the cell; assign a whole location instead.
            get { return new JetPlumeCellLocation { Column = column_idx, Row = row_idx, Layer = layer_idx };}
            set
            {
                // A null location, such as a JSON null, is ignored and the current indices are
                // kept.
                if (value is null)
                {
                    return;
                }
                // For a location of column 4, row 7 and layer 2, the cell ends with column_idx 4,
                // row_idx 7 and layer_idx 2.
                column_idx = value.Column;
                row_idx = value.Row;
                layer_idx = value.Layer;
            }
        }

        /// <summary>
        /// Withdrawal structure location
        /// </summary>
        [JsonProperty("withdrawal", Order = 4)]
        public JetPlumeCellLocation Withdrawal { get; set; } = new JetPlumeCellLocation();

        /// <summary>
        /// The cell's share of the group's flow given by Distribute Q (0: the group's constant flow)
        /// </summary>
        [JsonProperty("constant_flow", Order = 6, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public float ConstantFlowPerCell { get; set; }

        /// <summary>
        /// Diffuser port values
        /// </summary>
        [JsonProperty("diffuser_port", Order = 5)]
        public DiffuserPort DiffuserPort { get; set; }

        /// <summary>
        /// The diffuser port is created here, so a new cell has one before any JSON is applied.
        /// </summary>
        public JetPlumeBoundaryCell(int col, int row) : base(col, row)
        {
            DiffuserPort = new DiffuserPort();
        }

        public JetPlumeBoundaryCell Clone()
        {
            var clone = (JetPlumeBoundaryCell)MemberwiseClone();
            clone.DiffuserPort = DiffuserPort?.Clone();
            // Withdrawal is rebuilt field by field, so the copy's location is separate; a null
            // stays null.
            clone.Withdrawal = Withdrawal is not null ? new JetPlumeCellLocation
            {
                Column = Withdrawal.Column,
                Row = Withdrawal.Row,
                Layer = Withdrawal.Layer
            } : null;

            return clone;
        }

        public bool Validate()
        {
            JetPlumeBoundaryCellValidator validator = new JetPlumeBoundaryCellValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(JetPlumeBoundaryCell)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
