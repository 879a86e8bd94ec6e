/*
 * Configures how a hydraulic structure is driven over time: a control type, a data index whose
 * meaning depends on that type, a reference cell and initial conditions. Both nested objects start
 * as new instances, so Json.NET fills them in place and they exist even when the JSON leaves them
 * out. Clone copies the scalars memberwise, then clones each nested object so that the copy shares
 * neither.
 */
using System;
using Newtonsoft.Json;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
    public class HSTimeControl
    {
        /// <summary>
        /// 0: Time 1: Depth 2: Flow
        /// </summary>
        [JsonProperty("type", Order = 1)]
        public int Type { get; set; }

        /// <summary>
        /// If time type = 0, this is the time series index. If 1, zero. If 2, this is the WR_DATA index
        /// </summary>
        [JsonProperty("data_idx", Order = 2)]
        public int DataIndex { get; set; }


        [JsonProperty("reference_cell", Order = 3)]
        public WRReferenceCell ReferenceCell { get; set; } = new WRReferenceCell();

        [JsonProperty("initial_conditions", Order = 4)]
        public HSInitialConditions InitialConditions { get; set; } = new HSInitialConditions();

        public HSTimeControl Clone()
        {
            HSTimeControl clone = (HSTimeControl)MemberwiseClone();
            clone.ReferenceCell = ReferenceCell.Clone();
            // A null InitialConditions, which a JSON null would leave behind, makes this call
            // throw.
            clone.InitialConditions = InitialConditions.Clone();

            return clone;
        }
        public bool Validate()
        {
            HSTimeControlValidator validator = new HSTimeControlValidator();
            var validationResult = validator.Validate(this);

            if (!validationResult.IsValid)
            {
                foreach (var error in validationResult.Errors)
                {
                    Console.WriteLine($"{nameof(HSTimeControl)} - {error.PropertyName} invalid. {error.ErrorMessage}");
                }
            }

            return validationResult.IsValid;
        }
    }
}
