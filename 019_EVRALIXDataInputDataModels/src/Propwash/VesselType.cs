namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>A vessel type of the catalog, with its code range and its vessel group.</summary>
public class VesselType
{
  /// <summary>The first code of the type's range.</summary>
  public int? CodeFrom { get; init; }

  /// <summary>The last code of the type's range.</summary>
  public int? CodeTo { get; init; }

  /// <summary>The AIS vessel type code.</summary>
  public int? AisCode { get; init; }

  /// <summary>The vessel group, such as "Cargo" or "Tug Tow".</summary>
  public string Group { get; init; } = "";

  /// <summary>The type's description.</summary>
  public string Description { get; init; } = "";

  /// <summary>Whether the code lies in the type's range.</summary>
  public bool Contains(int code) =>
    CodeFrom is { } from && CodeTo is { } to && code >= from && code <= to;

  /// <summary>
  /// A range prints as "70-79 " followed by the description. Equal bounds print one code, and when
  /// both are null only a leading space precedes the description.
  /// </summary>
  public override string ToString() =>
    CodeFrom == CodeTo ? $"{CodeFrom} {Description}" : $"{CodeFrom}-{CodeTo} {Description}";
}
