/*
 * Holds the marine hydrokinetic input settings that Newtonsoft.Json reads and writes under the
 * snake_case keys in each JsonProperty attribute. The top-level class owns one control record, one
 * turbulence-coefficient object and a list of device types. Each device type owns one device
 * record and one support-structure record. Property initializers give every nested object and the
 * list a starting instance, so a fresh object, or JSON that omits a key, still has them. Clone
 * copies each record in this tree.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace EVRALIX.Data.InputDataModels.MarineHydrokinetic;

public class MarineHydrokinetic
{
  [JsonProperty("enable")]
  public bool Enable { get; set; }

  [JsonProperty("number_of_cells")]
  public int NumberOfCells { get; set; }

  [JsonProperty("control")]
  public MarineHydrokineticControl Control { get; set; } = new();

  [JsonProperty("device_types")]
  public List<MarineHydrokineticDeviceType> DeviceTypes { get; set; } = new();

  [JsonProperty("turbulence_coeff")]
  public MarineHydrokineticTurbulenceCoefficients TurbulenceCoefficients { get; set; } = new();

  /// <summary>
  /// The outer with expression copies each list entry, but on its own it would keep the same Device
  /// and SupportStructure instances, so those are copied again. A null Control,
  /// TurbulenceCoefficients, DeviceTypes or list entry, which JSON null can produce, makes this
  /// method throw.
  /// </summary>
  public MarineHydrokinetic Clone()
  {
    return new MarineHydrokinetic
    {
      Enable = Enable,
      NumberOfCells = NumberOfCells,
      Control = Control with { },
      DeviceTypes = DeviceTypes.Select(d => d with
      {
        Device = d.Device with { },
        SupportStructure = d.SupportStructure with { }
      }).ToList(),
      TurbulenceCoefficients = TurbulenceCoefficients with { }
    };
  }
}

public record MarineHydrokineticControl
{
  [JsonProperty("number_of_types")]
  public int NumberOfTypes { get; set; }

  [JsonProperty("power_curve_flag")]
  public int PowerCurveFlag { get; set; } = 1;

  [JsonProperty("upstream_velocity_flag")]
  public int UpstreamVelocityFlag { get; set; }

  [JsonProperty("output_flag")]
  public int OutputFlag { get; set; }
}

public record MarineHydrokineticDeviceType
{
  /// <summary>
  /// 1 indexed type id
  /// </summary>
  [JsonProperty("type_id")]
  public int TypeId { get; set; }

  [JsonProperty("device")]
  public MarineHydrokineticDevice Device { get; set; } = new();

  [JsonProperty("support_structure")]
  public MarineHydrokineticSupportStructure SupportStructure { get; set; } = new();

  [JsonProperty("name")]
  public string Name { get; set; } = "";

  /// <summary>
  /// Newtonsoft.Json builds instances through this parameterless constructor, leaving TypeId 0 and
  /// Name empty until the JSON fills them.
  /// </summary>
  public MarineHydrokineticDeviceType()
  {
  }

  public MarineHydrokineticDeviceType(int typeId)
  {
    TypeId = typeId;
    // For example, typeId 3 gives the name Device 3.
    Name = $"Device {typeId}";
  }
}

public record MarineHydrokineticDevice
{
  [JsonProperty("width")]
  public float Width { get; set; }

  [JsonProperty("bottom_offset")]
  public float BottomOffset { get; set; }

  [JsonProperty("top_offset")]
  public float TopOffset { get; set; }

  [JsonProperty("height")]
  public float Height { get; set; }

  [JsonProperty("reference_elevation")]
  public float ReferenceElevation { get; set; }

  [JsonProperty("thrust_coeff")]
  public float ThrustCoeff { get; set; } = 0.8f;

  [JsonProperty("cut_in_velocity")]
  public float CutInVelocity { get; set; }

  [JsonProperty("cut_out_velocity")]
  public float CutOutVelocity { get; set; } = 2.7f;

  [JsonProperty("devices_per_cell")]
  public float DevicesPerCell { get; set; }
}

public record MarineHydrokineticSupportStructure
{
  [JsonProperty("width")]
  public float Width { get; set; }

  [JsonProperty("bottom_offset")]
  public float BottomOffset { get; set; }

  [JsonProperty("top_offset")]
  public float TopOffset { get; set; }

  [JsonProperty("height")]
  public float Height { get; set; }

  [JsonProperty("drag_coeff")]
  public float DragCoeff { get; set; } = 1.2f;
}
