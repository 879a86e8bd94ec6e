using System.Text.RegularExpressions;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// How a vessel type is shown in the Propwash editor: the many spellings
/// stored in Propwash files are mapped onto the app's display names.
/// </summary>
public static class VesselTypeDisplay
{
    /// The name shown for a vessel with no type.
    public const string NoType = "Other Ship";

    /// <summary>
    /// The display name of every spelling the Propwash dictionaries use.
    /// </summary>
    public static IReadOnlyDictionary<string, string> Names => s_names;

    /// <summary>
    /// The name a stored vessel type is shown as in the app: <see cref="NoType"/> when
    /// blank, the name <see cref="Names"/> carries for a known spelling, and the type itself
    /// otherwise.
    /// </summary>
    public static string Name(string type)
    {
        var t = type?.Trim() ?? "";

        if (t.Length == 0)
            return NoType;

        // The lookup collapses whitespace and ignores case, so "[ tug.salvage_tug ]" gives "Tug"
        // and "search  and rescue vessel" gives "SAR". An unknown type comes back trimmed, with
        // its inner spacing as written.
        return s_names.TryGetValue(Key(t), out var name) ? name : t;
    }

    // The same spelling may be written with varying whitespace, also inside brackets;
    // the key collapses it so that each variant resolves alike.
    private static string Key(string type) => Regex.Replace(type, @"\s+", " ")
        .Replace("[ ", "[").Replace(" ]", "]");

    /// <summary>
    /// Keys must already be in the form Key produces, or they never match. A repeated key
    /// overwrites the earlier one instead of throwing.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, string> s_names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["[gas_tanker.flng]"] = "Gas tanker",
        ["[gas_tanker.fso]"] = "Gas tanker",
        ["[oil_and_chemical_tanker.fso]"] = "Tanker",
        ["[pleasure_craft.yacht]"] = "Pleasure craft",
        ["[service_ship.barge]"] = "Other Ship",
        ["[service_ship.crane_barge]"] = "Other Ship",
        ["[service_ship.hopper_barge]"] = "Other Ship",
        ["[service_ship.split_hopper_barge]"] = "Cargo Ship",
        ["[tug.fire_fighting_tug]"] = "Tug",
        ["[tug.salvage_tug]"] = "Tug",
        ["Crewboat"] = "Crew Boat",
        ["Leisure Vessels"] = "Pleasure craft",
        ["Lng Tanker"] = "LNG Tanker",
        ["Lpg Tanker"] = "LPG Tanker",
        ["Motor Hopper"] = "Cargo Ship",
        ["Other"] = "Other Ship",
        ["Other Non Merchant Ships"] = "Other Ship",
        ["Other type"] = "Other Ship",
        ["Search & Rescue Vessel"] = "SAR",
        ["Search And Rescue Vessel"] = "SAR",
        ["Towing vessel (tow>200)"] = "Towing vessel",
        ["Unknown (HAZ-A)"] = "Other Ship",
        ["Unknown (HAZ-B)"] = "Other Ship",
        ["Vessel (function unknown)"] = "Other Ship",
        ["Yacht"] = "Pleasure craft",
    };

    /// <summary>True when the stored type is the one the app would show it as.</summary>
    public static bool IsShownAs(string type, string displayName) =>
        string.Equals(Name(type), displayName?.Trim(), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The note that tells what a type is stored as, or null for a type the editor shows
    /// as itself.
    /// </summary>
    public static string StoredNote(string type)
    {
        var raw = type?.Trim() ?? "";
        // The comparison is ordinal. A blank type gives "Stored as: (no type)", and only a type
        // that Name returns unchanged gets null.
        return Name(raw) == raw ? null : $"Stored as: {(raw.Length == 0 ? "(no type)" : raw)}";
    }

    /// <summary>
    /// Unlike IsShownAs, this match is case-sensitive. With stored "Yacht", the text "Pleasure
    /// craft" keeps "Yacht", but "pleasure craft" replaces it. Null text gives null.
    /// </summary>
    public static string Edited(string stored, string text)
    {
        // Text left at the name the stored type is shown as keeps the stored type.
        var trimmed = text?.Trim() ?? "";
        return string.Equals(trimmed, Name(stored), StringComparison.Ordinal) ? stored : text?.Trim();
    }
}
