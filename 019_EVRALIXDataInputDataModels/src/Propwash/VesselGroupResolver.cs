using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The outcome of resolving a survey's free-text vessel type.
/// </summary>
public sealed class VesselGroupResolution
{
  /// <summary>The vessel group that was resolved.</summary>
  public PropwashVesselGroup Group { get; init; }

  /// <summary>The importer's group name, such as "Cargo" or "Tug Tow".</summary>
  public string? CsvGroup { get; init; }

  /// <summary>How the decision was made, for display and for the audit log.</summary>
  public string Reason { get; init; } = "";

  /// <summary>A note for the user, such as a tugboat longer than Eq 4.3 is fitted on, or an unrecognised type.</summary>
  public string? Warning { get; init; }

  /// <summary>The type only says "cargo"; container and bulk carriers also lie in this group.</summary>
  public bool IsCargoSubtypeUnknown { get; init; }

  /// <summary>The type names a vessel without propulsion of its own, such as a barge or a pontoon.</summary>
  public bool IsNonPropelled { get; init; }

  /// <summary>The group was selected by the user rather than resolved.</summary>
  public bool IsOverride { get; init; }
}

/// <summary>
/// Maps a survey's free-text vessel type and length onto the propwash vessel groups.
/// </summary>
public static class VesselGroupResolver
{
  /// <summary>The length below which an otherwise unrecognised vessel is a small boat.</summary>
  public const float SmallBoatLength = 100f;

  /// <summary>
  /// The first rule with a key contained in the normalised text wins, so more specific keys come
  /// first. "passenger/container" is tried before "container" and "passenger". Keys are substrings,
  /// so "tug" also matches "tugboat".
  /// </summary>
  private static readonly Rule[] s_rules =
  [
    new(["passenger/container"],                    PropwashVesselGroup.ContainerShip, null),
    new(["tug"],                                    PropwashVesselGroup.Tugboat, null),
    new(["small boat"],                             PropwashVesselGroup.SmallBoat, null),
    new(["tanker", "tank ship", "tankship", "waste disposal", "sludge", "effluent"],
      PropwashVesselGroup.Tanker, null),

    new(["bulk", "ore/oil", "ore carrier", "aggregates carrier", "limestone carrier",
      "urea carrier", "cement carrier", "wood chip"],
      PropwashVesselGroup.BulkCarrier, null),

    new(["container"],                              PropwashVesselGroup.ContainerShip, null),
    new(["passenger", "ferry", "cruise"],           PropwashVesselGroup.Passenger, null),
    new(["ro-ro", "roro", "vehicle carrier", "vehicles carrier", "car carrier"],
      PropwashVesselGroup.RoRoCargo, null),

    new(["general cargo", "deck cargo", "palletised", "palletized", "heavy load", "livestock",
      "refrigerated cargo", "reefer", "cargo ship", "freight ship"],
      PropwashVesselGroup.GeneralCargo, null),

    new(["fish", "trawler", "whale catcher", "seal catcher"],
      null, "Fishing"),

    new(["sail", "yacht", "leisure", "pleasure", "recreational"],
      null, "Pleasure Craft/Sailing"),

    new(["naval", "military"],                      null, "Military"),
  ];

  /// <summary>Type words for a vessel without propulsion of its own.</summary>
  private static readonly string[] s_nonPropelledKeys =
    ["non propelled", "non-propelled", "pontoon", "float dock", "floating dock", "fpso", "fso", "dry storage", "moored vessel", "barge"];

  /// <summary>Resolves an AIS type name or code, the short English name, or free text.</summary>
  public static VesselGroupResolution Resolve(string? type, float? length, VesselTypeCatalog? catalog = null) =>
    Resolve(type, length, catalog ?? VesselTypeCatalog.Default, viaDisplayName: true);

  /// <summary>
  /// viaDisplayName limits the retry through the display name to one level of recursion.
  /// </summary>
  private static VesselGroupResolution Resolve(string? type, float? length, VesselTypeCatalog catalog, bool viaDisplayName)
  {
    string text = Normalize(type);
    // Worked out before any return so that every path carries it, except the empty type, which
    // passes false.
    bool nonPropelled = s_nonPropelledKeys.Any(text.Contains);

    // An empty or placeholder type becomes "Not Available", which maps to AllVessels.
    if (text.Length == 0 || VesselTypeCatalog.IsPlaceholderType(type))
    {
      return FromCsvGroup("Not Available", length, "no vessel type", "Vessel type not specified.", false);
    }

    // The propwash group names themselves.
    VesselGroupDefaults? group = VesselGroupDefaults.All.Values.FirstOrDefault(g => Normalize(g.Name) == text);
    if (group is not null)
    {
      // CsvGroup stays null on this path.
      return new VesselGroupResolution
      {
        Group = group.Group,
        Reason = "vessel group name",
        Warning = TugLengthWarning(group.Group, length),
        IsNonPropelled = nonPropelled
      };
    }

    // A whole number is an AIS vessel type code, looked up in the catalog.
    if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) && number == Math.Floor(number))
    {
      // "70" and "70.0" both give code 70.
      int code = (int)number;

      if (catalog.TryGet(code, out VesselType? vesselType))
      {
        nonPropelled |= s_nonPropelledKeys.Any(Normalize(vesselType!.Description).Contains);
        return FromCsvGroup(vesselType.Group, length, $"AIS code {code}", null, nonPropelled);
      }

      string reason = $"AIS code {code}";
      // A catalog load error is preferred as the warning, so a failed load is reported rather than
      // a missing code.
      return FromCsvGroup("Not Available", length, reason, catalog.LoadError ?? $"AIS vessel type code {code} is not in the vessel type table.", nonPropelled);
    }

    // The group names that the vessel type table uses.
    string? tableGroup = VesselTypeCatalog.FindGroupName(text);
    if (tableGroup is not null)
    {
      return FromCsvGroup(tableGroup, length, "vessel group", null, nonPropelled);
    }

    // The vessel type descriptions of the catalog.
    VesselType? byDescription = catalog.FindByDescription(text);
    if (byDescription is not null)
    {
      return FromCsvGroup(byDescription.Group, length, "vessel type description", null, nonPropelled);
    }

    foreach (Rule rule in s_rules)
    {
      if (rule.Keys.Any(text.Contains))
      {
        // type is not null here, because Normalize returns "" for null and that case has already
        // returned.
        return rule.Group is { } mapped
          ? new VesselGroupResolution { Group = mapped, Reason = $"vessel type \"{type!.Trim()}\"", Warning = TugLengthWarning(mapped, length), IsNonPropelled = nonPropelled }
          : FromCsvGroup(rule.CsvGroup!, length, $"vessel type \"{type!.Trim()}\"", null, nonPropelled);
      }
    }

    // The type's display name, tried once.
    string display = VesselTypeDisplay.Name(type);
    // Only on the first level, and only when the display name differs from the text, so the
    // recursion ends after one step.
    if (viaDisplayName && !string.Equals(Normalize(display), text, StringComparison.Ordinal))
    {
      VesselGroupResolution byName = Resolve(display, length, catalog, viaDisplayName: false);
      // "Other" means the display name was not recognised either. The outer "Other" is then given
      // instead, naming the type as entered; any other inner outcome is taken.
      if (byName.CsvGroup != "Other")
      {
        return new VesselGroupResolution
        {
          Group = byName.Group,
          CsvGroup = byName.CsvGroup,
          Reason = $"vessel type \"{type!.Trim()}\" shown as {byName.Reason}",
          Warning = byName.Warning,
          IsCargoSubtypeUnknown = byName.IsCargoSubtypeUnknown,
          IsNonPropelled = byName.IsNonPropelled || nonPropelled
        };
      }
    }

    // "Other" falls to the length rule in FromCsvGroup.
    return FromCsvGroup("Other", length, $"vessel type \"{type!.Trim()}\"", $"Vessel type \"{type!.Trim()}\" is not recognised; treated as \"Other\".", nonPropelled);
  }

  /// <summary>Resolves a vessel type that is already the importer's group name, as in the CSV.</summary>
  public static VesselGroupResolution FromCsvGroup(string csvGroup, float? length, string reason, string? warning, bool nonPropelled)
  {
    // A plain "Cargo" flags that container and bulk carriers cannot be told apart.
    bool unknownCargo = csvGroup == "Cargo";

    // Any other name, such as "Other", "Fishing" or "Military", goes by length. A length strictly
    // between 0 and SmallBoatLength gives SmallBoat, so 35 gives SmallBoat. A null, zero, negative
    // or longer length gives GeneralCargo.
    PropwashVesselGroup group = csvGroup switch
    {
      "Tanker"    => PropwashVesselGroup.Tanker,
      "Passenger" => PropwashVesselGroup.Passenger,
      "Cargo"     => PropwashVesselGroup.GeneralCargo,
      "Tug Tow"   => PropwashVesselGroup.Tugboat,
      "Not Available" => PropwashVesselGroup.AllVessels,
      _           => length is > 0f and < SmallBoatLength
        ? PropwashVesselGroup.SmallBoat
        : PropwashVesselGroup.GeneralCargo
    };

    // A warning passed in takes precedence over the tugboat length warning.
    return new VesselGroupResolution
    {
      Group = group,
      CsvGroup = csvGroup,
      Reason = $"{reason} → {csvGroup}",
      Warning = warning ?? TugLengthWarning(group, length),
      IsCargoSubtypeUnknown = unknownCargo,
      IsNonPropelled = nonPropelled,
    };
  }

  /// <summary>
  /// The group the user has selected, read from the ship's data; null when the ship has
  /// none, or stores a name that is not one of the propwash groups.
  /// </summary>
  public static PropwashVesselGroup? SelectedGroup(ShipInfoData ship) =>
    Enum.TryParse(ship.vessel_group, out PropwashVesselGroup group) && Enum.IsDefined(typeof(PropwashVesselGroup), group) ? group : null;

  /// <summary>
  /// Resolves a survey's ship as entered, honouring a group the user has selected: the
  /// selection overrides what the free text implies.
  /// </summary>
  public static VesselGroupResolution ResolveShip(ShipInfoData ship, VesselTypeCatalog? catalog = null)
  {
    // Resolved first, so an override keeps the resolved CsvGroup and non-propelled flag.
    VesselGroupResolution resolved = Resolve(ship.type, ship.length, catalog);

    // A selection equal to the resolved group keeps the resolved reason and warnings.
    return SelectedGroup(ship) is { } selected && selected != resolved.Group
      ? Override(resolved, selected)
      : resolved;
  }

  /// <summary>
  /// A type that is only a propwash group name, such as "General Cargo" or "Tugboat", and
  /// not a group name of the vessel type table, is moved into the group field when no group
  /// is selected, and the type is cleared. Returns true when the ship was changed.
  /// </summary>
  public static bool MoveGroupNameOutOfType(ShipInfoData ship)
  {
    string text = Normalize(ship.type);
    // A table group name stays in the type, since Resolve maps it through the table.
    if (text.Length == 0 || VesselTypeCatalog.FindGroupName(text) is not null)
    {
      return false;
    }

    VesselGroupDefaults? group = VesselGroupDefaults.All.Values.FirstOrDefault(g => Normalize(g.Name) == text);
    if (group is null)
    {
      return false;
    }

    // An existing selection is kept, and the type is cleared either way.
    if (SelectedGroup(ship) is null)
    {
      // Stored as the enum name, which SelectedGroup parses back.
      ship.vessel_group = group.Group.ToString();
    }
    ship.type = "";
    return true;
  }

  /// <summary>The resolution of the same type and length in another group, selected by the user.</summary>
  public static VesselGroupResolution Override(VesselGroupResolution resolved, PropwashVesselGroup group) =>
    new()
    {
      Group = group,
      CsvGroup = resolved.CsvGroup,
      Reason = "selected by user",
      IsNonPropelled = resolved.IsNonPropelled,
      IsOverride = true,
    };

  /// <summary>Eq 4.3 is fitted on tugboats shorter than 50 m.</summary>
  private static string? TugLengthWarning(PropwashVesselGroup group, float? length) =>
    group == PropwashVesselGroup.Tugboat && length is >= 50
      ? "Eq 4.3 is fitted on tugboats shorter than 50 m."
      : null;

  /// <summary>
  /// "Passenger / Container" becomes "passenger/container"; null or whitespace becomes "".
  /// </summary>
  private static string Normalize(string? text) =>
    string.IsNullOrWhiteSpace(text) ? "" : Regex.Replace(Regex.Replace(text.Trim().ToLowerInvariant(), @"\s+", " "), @"\s*/\s*", "/");

  /// <summary>
  /// In s_rules exactly one of Group and CsvGroup is set, and Resolve takes Group when it is
  /// present.
  /// </summary>
  private sealed record Rule(string[] Keys, PropwashVesselGroup? Group, string? CsvGroup);
}
