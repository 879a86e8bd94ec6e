/*
 * Groups point-source cells under BaseBoundaryGroup. It overrides FlowMultiplier and
 * ConstantConcentration to give them JSON names and positions, and derives the cell count from
 * GroupCells. Clone copies base members through CloneBaseTo, then gives the result its own list of
 * cloned cells. PointSourceBoundaryGroupValidator requires a non-empty Name of at most 100
 * characters.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using EVRALIX.Common.Enums;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary
{
    [Serializable]
    public class PointSourceBoundaryGroup : BaseBoundaryGroup<PointSourceBoundaryCell>
    {
        [JsonProperty("number_of_cells", Order = 3)]
        public int NumberOfCells => GroupCells?.Count ?? 0;

        [JsonProperty("flow_multiplier_switch", Order = 4)]
        public override int FlowMultiplier { get; set; }
     
        [JsonProperty("time_constant_concentrations", Order = 8)]
        public override TimeConstantConcentrations ConstantConcentration { get; set; }
        
        public PointSourceBoundaryGroup() { }

        public PointSourceBoundaryGroup Clone()
        {
            var result = new PointSourceBoundaryGroup();
            CloneBaseTo(result);
            // Set after CloneBaseTo, so the result ends up with its own list of cloned cells
            // whatever the base copy did.
            result.GroupCells = GroupCells.Select(c => (PointSourceBoundaryCell)c.Clone()).ToList();
            return result;
        }

    }

    public class PointSourceBoundaryGroupValidator : AbstractValidator<PointSourceBoundaryGroup>
    {
        public PointSourceBoundaryGroupValidator()
        {
            RuleFor(x => x.Name)
                .NotEmpty()
                .WithMessage("Name is required.")
                .Length(0, 100)
                .WithMessage("Name must be 100 characters or less.");
        }
    }

}
