/*
 * Group of structure boundary cells with structure-specific options, navigation-lock and
 * time-control settings. The cell count written to JSON is derived from GroupCells, and two
 * inherited members are hidden from JSON. Clone copies base fields through CloneBaseTo, then the
 * group's own settings, then a clone of each cell.
 */
using EVRALIX.Common.Enums;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundaryGroup : BaseBoundaryGroup<StructureBoundaryCell>
  {
    [JsonProperty("number_of_cells", Order = 3)]
    public new int NumberofCells => GroupCells?.Count ?? 0;

    [JsonProperty("option", Order = 4)]
    public int Option { get; set; }

    [JsonProperty("flow_multiplier", Order = 5)]
    public override int FlowMultiplier { get; set; }

    [JsonProperty("auto_mask_control", Order = 6)]
    public int AutoMaskControl { get; set; }

    [JsonProperty("navigation_lock", Order = 7)]
    public NavigationLock NavigationLock { get; set; } = new();

    // Inherited from base but ignored for Structure
    [JsonIgnore]
    public override TimeConstantConcentrations? ConstantConcentration 
    { 
        get => base.ConstantConcentration;
        set => base.ConstantConcentration = value; 
    }

    /// <summary>
    /// Overridden only to attach JsonIgnore, so series indices are neither written nor read for
    /// this group.
    /// </summary>
    [JsonIgnore] 
    public override Dictionary<SeriesKey, int> SeriesIndices
    {
      get => base.SeriesIndices;
      set => base.SeriesIndices = value;
    }

    [JsonProperty("time_control", Order = 9)]
    public HSTimeControl TimeControl { get; set; } = new();

    public StructureBoundaryGroup() : base()
    {
    }

    public StructureBoundaryGroup Clone()
    {
      var newGroup = new StructureBoundaryGroup();
      CloneBaseTo(newGroup);

      newGroup.Option = this.Option;
      newGroup.AutoMaskControl = this.AutoMaskControl;
      newGroup.TimeControl = this.TimeControl.Clone();
      newGroup.NavigationLock = this.NavigationLock.Clone();

      // GroupCells, TimeControl and NavigationLock must be non-null here; each cell is cloned, so
      // the new group holds new cell objects.
      newGroup.GroupCells = GroupCells.Select(c => c.Clone()).ToList();
      return newGroup;
    }
  }
}
