/*
 * Defines a withdrawal/return boundary group as a BaseBoundaryGroup of WRBoundaryPair cells,
 * adding a time-control block and a derived cell-pair count to its JSON. The inherited flow
 * multiplier, series indices and constant concentration are marked JsonIgnore here, so this group
 * type neither reads nor writes them. WRBoundaryGroupValidator checks the group's Name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;
using FluentValidation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    public class WRBoundaryGroup : BaseBoundaryGroup<WRBoundaryPair>
    {
        [JsonIgnore] public override int FlowMultiplier { get; set; }

        #region jsonProperties

        /// <summary>
        /// Starts with one entry for every SeriesKey value, each mapped to 0, so a lookup by any
        /// key succeeds before indices are assigned.
        /// </summary>
        [JsonIgnore] public override Dictionary<SeriesKey, int> SeriesIndices { get; set; } = Enum.GetValues(typeof(SeriesKey)).Cast<SeriesKey>().ToDictionary(k => k, k => 0);

        [JsonIgnore] public override TimeConstantConcentrations ConstantConcentration { get; set; }

        // Below are used to emulate the 2D struct from HECRAS. Initial conditions are times 0.

        [JsonProperty("time_control", Order = 3)]
        public TimeControlGroup TimeControl { get; set; } = new TimeControlGroup();

        /// <summary>
        /// Read-only and computed from GroupCells, so it is written to JSON but never set from it;
        /// a null list counts as 0.
        /// </summary>
        [JsonProperty("number_of_cell_pairs", Order = 4)]
        public int NumberofCells => GroupCells?.Count ?? 0;
            

        [JsonProperty("cell_pairs", Order = 5)]
        public override List<WRBoundaryPair> GroupCells { get; set; } = new List<WRBoundaryPair>();
        #endregion

        #region public methods
        /// <summary>
        /// Create a new WRBoundaryGroup, copying values from WRBoundaryGroup structure.
        /// </summary>
        /// <returns> A new WRBoundaryGroup with the same values as original
        /// WRBoundaryGroup.</returns>
        public WRBoundaryGroup Clone()
        {
            var clone = new WRBoundaryGroup();
            CloneBaseTo(clone);

            clone.TimeControl = this.TimeControl.Clone();
            clone.GroupCells = GroupCells.Select(c => c.Clone()).ToList();

            return clone;
        }

        #endregion public methods
    }

    public class WRBoundaryGroupValidator : AbstractValidator<WRBoundaryGroup>
    {
        public WRBoundaryGroupValidator()
        {
            // An empty or null name fails NotEmpty, which the length rule lets through; a
            // 101-character name fails the 100-character limit.
            RuleFor(x => x.Name)
                .NotEmpty()
                .WithMessage("Name is required.")
                .Length(0, 100)
                .WithMessage("Name must be 100 characters or less.");
        }
    }
}
