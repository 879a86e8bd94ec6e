/*
 * Grid cell of a structure boundary, with upstream and downstream cells, flow-split settings and a
 * low chord. The upstream cell and the inherited column_idx/row_idx are kept equal in both
 * directions: setting the indices writes into _upstream, and the upstream cell's OnChanged
 * callback copies its Column and Row back to the base. Each path that installs a new upstream cell
 * (constructor, Upstream setter, deserialization) re-attaches that callback.
 */
using EVRALIX.Common.Enums;
using FluentValidation;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary
{
  public class StructureBoundaryCell : BoundaryCell
  {
    private HSCell _upstream = new();
    [JsonProperty("upstream", Order = 1)]
    public HSCell Upstream {
      get => _upstream;
      set {
        // Null is ignored, so Upstream never becomes null and the current cell and its callback
        // stay in place.
        if (value == null)
          return;

        _upstream = value;
        AttachUpstream(_upstream);
        SyncToBase(_upstream);
      }
    }

    [JsonProperty("downstream", Order = 2)]
    public HSCell Downstream { get; set; } = new();

    [JsonProperty("table_control_id", Order = 3)]
    public int TableControlId { get; set; }

    [JsonProperty("flow_group_id", Order = 4)]
    public int FlowGroupId { get; set; }

    [JsonProperty("flow_split", Order = 5)]
    public float FlowSplit { get; set; }

    [JsonProperty("discharge_distribution_factor", Order = 6)]
    public float DischargeDistributionFactor { get; set; } = 1.0f;

    [JsonProperty("low_chord", Order = 7)]
    public HSLowChord LowChord { get; set; } = new();

    public StructureBoundaryCell(int col, int row) : base(col, row)
    {
      _upstream = new HSCell { Column = col, Row = row };
      AttachUpstream(_upstream);
    }

    public StructureBoundaryCell Clone()
    {
      // Built at (0,0), but Upstream is assigned last and its setter copies the cloned upstream
      // cell's Column and Row into the base indices, so the copy ends at the source position.
      return new StructureBoundaryCell(0,0)
      {
        TableControlId = this.TableControlId,
        FlowSplit = FlowSplit,
        DischargeDistributionFactor = this.DischargeDistributionFactor,
        FlowGroupId = this.FlowGroupId,
        LowChord = this.LowChord.Clone(),
        Downstream = this.Downstream?.Clone(),
        Upstream = Upstream.Clone()
      };
    }

    [JsonIgnore]
    public override int column_idx
    {
      get => base.column_idx;
      set
      {
        base.column_idx = value;
        _upstream.Column = value;
      }
    }

    [JsonIgnore]
    public override int row_idx
    {
      get => base.row_idx;
      set
      {
        base.row_idx = value;
        _upstream.Row = value;
      }
    }

    private void AttachUpstream(HSCell cell)
    {
      cell.OnChanged = SyncToBase;
    }

    private void SyncToBase(HSCell cell)
    {
      base.column_idx = cell.Column;
      base.row_idx = cell.Row;
    }

    [OnDeserialized]
    internal void OnDeserialized(StreamingContext context)
    {
      AttachUpstream(_upstream);
      SyncToBase(_upstream);
    }

    public bool Validate()
    {
      var validator = new StructureBoundaryCellValidator();
      var result = validator.Validate(this);

      if (!result.IsValid)
      {
        foreach (var failure in result.Errors)
        {
          System.Console.WriteLine($"{nameof(StructureBoundaryCell)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
        }
      }
      return result.IsValid;
    }
  }
}
