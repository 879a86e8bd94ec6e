using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;

namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The ship particulars, each with its database key, validation and normalization, and the reading, merging and
/// comparing of ship records built on them.
/// </summary>
public static class ShipParticulars
{
    /// <summary>Key for the per-particular source datasets.</summary>
    public const string FieldSourcesKey = "FieldSources";

    public const double MinTonnagePerArea = 0.1;

    /// <summary>Returns a copy of a ship record: its MMSI and every particular it has.</summary>
    public static ShipInfoData CopyOf(ShipInfoData ship)
    {
        // The MMSI is set directly because it is not one of the particulars.
        var copy = new ShipInfoData { mmsi = ship.mmsi };
        foreach (var p in All)
            if (p.HasValue(ship))
                p.Copy(ship, copy);
        return copy;
    }

    // MMSIs of ships are in the MID range 201-775 (filters out search-and-rescue MMSIs and AIS aids to navigation; other mobile stations exist technically).
    public static bool IsShipMmsi(long mmsi) => mmsi is >= 201_000_000 and <= 775_999_999;

    /// <summary>Reads a ship record from a ShipInfos MongoDB document; unrecognized or inappropriately typed fields are ignored (type, text/value, and plausibility per particular).</summary>
    public static ShipInfoData ReadRecord(BsonDocument record)
    {
        var ship = new ShipInfoData();
        foreach (var p in All)
            if (record.TryGetValue(p.DbKey, out var value) && !value.IsBsonNull)
            {
                // Numbers and strings each go to the matching TrySet, and other BSON types are
                // skipped.
                if (value.IsNumeric) p.TrySet(ship, value.ToDouble());
                else if (value.IsString) p.TrySet(ship, value.AsString);
            }
        return ship;
    }

    /// <summary>Whether a stored ShipInfos record belongs to this MMSI — numeric or string MMSI field, surrounding white space ignored.</summary>
    public static bool IsRecordOf(BsonDocument record, long mmsi)
    {
        if (!record.TryGetValue("MMSI", out var value)) return false;
        // Compared as a double. This is exact for any MMSI, since these are far below 2^53.
        if (value.IsNumeric) return value.ToDouble() == mmsi;
        // NumberStyles.None rejects signs, separators and inner white space, so only the Trim
        // above tolerates spaces.
        return value.IsString && long.TryParse(value.AsString.Trim(), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out var stored) && stored == mmsi;
    }

    // Key particulars the ship lacks: its length, its beam and a size measure (deadweight, gross tonnage or max power).
    public static IReadOnlyList<string> MissingKeyParticulars(ShipInfoData ship)
    {
        var missing = new List<string>();
        if (!Length.HasValue(ship)) missing.Add(Length.Label);
        if (!Beam.HasValue(ship)) missing.Add(Beam.Label);
        // Any one of the three size measures is enough.
        if (!Deadweight.HasValue(ship) && !GrossTonnage.HasValue(ship) && !MaxPower.HasValue(ship))
            missing.Add("Deadweight, gross tonnage or max power");
        return missing;
    }

    public static readonly ShipParticular Name = ShipParticular.Text("Name", "Name", s => s.name, (s, v) => s.name = v, IsShipName, NormalizeName);
    public static readonly ShipParticular Imo = ShipParticular.Text("IMO", "IMO", s => s.IMO, (s, v) => s.IMO = v, IsImoNumber, NormalizeImo, true);
    public static readonly ShipParticular Uscg = ShipParticular.Text("USCG", "USCG", s => s.USCG, (s, v) => s.USCG = v, IsNotPlaceholder);
    public static readonly ShipParticular CallSign = ShipParticular.Text("Call sign", "CallSign", s => s.call_sign, (s, v) => s.call_sign = v, IsCallSign);
    public static readonly ShipParticular Type = ShipParticular.Text("Type", "type", s => s.type, (s, v) => s.type = v,
        t => IsNotPlaceholder(t) && !VesselTypeCatalog.IsPlaceholderType(t));
    public static readonly ShipParticular YearBuilt = ShipParticular.Text("Year built", "YearBuilt", s => s.year_built, (s, v) => s.year_built = v, IsYearBuilt, null, true);
    public static readonly ShipParticular Country = ShipParticular.Text("Country", "Country", s => s.country, (s, v) => s.country = v, IsCountry, NormalizeCountry);

    public static readonly ShipParticular Length = ShipParticular.Number("Length", "Length", s => s.length, (s, v) => s.length = v, 0.01f, float.MaxValue);
    public static readonly ShipParticular Beam = ShipParticular.Number("Beam", "Beam", s => s.beam, (s, v) => s.beam = v, 0.01f, float.MaxValue);
    public static readonly ShipParticular HullDepth = ShipParticular.Number("Hull depth", "HullDepth", s => s.hull_depth, (s, v) => s.hull_depth = v, 0.3f, float.MaxValue);
    public static readonly ShipParticular GrossTonnage = ShipParticular.Number("Gross tonnage", "GrossTonnage", s => s.gross_tonnage, (s, v) => s.gross_tonnage = v, 1f, float.MaxValue);
    public static readonly ShipParticular Deadweight = ShipParticular.Number("Deadweight", "DeadweightTonnage", s => s.deadweight_tonnage, (s, v) => s.deadweight_tonnage = v, 1f, float.MaxValue);
    public static readonly ShipParticular MaxPower = ShipParticular.Number("Max power", "MaxPower", s => s.max_power, (s, v) => s.max_power = v, 10f, float.MaxValue);
    public static readonly ShipParticular NumProps = ShipParticular.Number("Propellers", "NumProps", s => s.num_props, (s, v) => s.num_props = (int)System.Math.Round(v), 1, 6);
    public static readonly ShipParticular NumBlades = ShipParticular.Number("Blades", "NumBlades", s => s.num_blades, (s, v) => s.num_blades = (int)System.Math.Round(v), 2, 7);
    public static readonly ShipParticular PropDiameter = ShipParticular.Number("Propeller diameter", "PropDiameter", s => s.prop_diam, (s, v) => s.prop_diam = v, 0.2f, float.MaxValue);
    public static readonly ShipParticular PitchRatio = ShipParticular.Number("Pitch ratio", "PitchRatio", s => s.pitch_ratio, (s, v) => s.pitch_ratio = v, 0.5f, 2.5f);
    /// <summary>
    /// Math.Round rounds half to even, so 0.5 becomes 0 and 0.6 becomes 1. The same applies to the
    /// propeller and blade counts, where 2.5 becomes 2.
    /// </summary>
    public static readonly ShipParticular Ducted = ShipParticular.Number("Ducted", "Ducted", s => s.ducted, (s, v) => s.ducted = (float)System.Math.Round(v), 0, 1);

    /// <summary>
    /// The order matters. FillMissing, Contribute and Differences iterate it, and gained fields and
    /// difference lines come out in this order.
    /// </summary>
    public static IReadOnlyList<ShipParticular> All { get; } =
    [
        Name, Imo, Uscg, CallSign, Type, YearBuilt, Country,
        Length, Beam, HullDepth, GrossTonnage, Deadweight, MaxPower, NumProps, NumBlades, PropDiameter, PitchRatio, Ducted,
    ];

    /// <summary>The quantitative particulars — dimensions and propulsion figures.</summary>
    public static IReadOnlyList<ShipParticular> Measurements { get; } = All.Where(p => p.IsNumber).ToArray();

    /// <summary>
    /// "draught" has no particular in All, so ReadRecord never reads it.
    /// </summary>
    public static IReadOnlyDictionary<string, BsonValue> ReleasedBuildDefaults { get; } = new Dictionary<string, BsonValue>
    {
        ["Name"] = "",
        ["Country"] = "",
        ["IMO"] = "",
        ["type"] = "",
        ["draught"] = "",
        ["YearBuilt"] = "",
        ["Length"] = -999.0,
        ["Beam"] = -999.0,
        ["GrossTonnage"] = -999.0,
        ["DeadweightTonnage"] = -999.0,
    };

    /// <summary>Copies into the target the particulars it can take from the source and returns them; length and beam are left out when the
    /// source's beam is not smaller than its length.</summary>
    public static IReadOnlyList<ShipParticular> FillMissing(ShipInfoData target, ShipInfoData source)
    {
        // Length and beam are taken together or not at all. When the source has both and its beam
        // is not smaller than its length (for example length 12, beam 30), neither is taken. If
        // either is missing, both are eligible.
        bool anyTypeDimensions = !(Length.HasValue(source) && Beam.HasValue(source) && source.beam >= source.length);
        var taken = new List<ShipParticular>();
        foreach (var p in All)
            if (anyTypeDimensions || (p != Length && p != Beam))
                if (p.CanFill(target, source)) { p.Copy(source, target); taken.Add(p); }
        return taken;
    }

    /// <summary>What a ship's found records — in priority order, most credible first — contribute beyond its stored record. With an
    /// <paramref name="authority"/>, its measurements that differ from the combined record replace them and are attributed to it.</summary>
    public static ShipContribution Contribute(ShipInfoData? stored, IEnumerable<(string Dataset, ShipInfoData Data)> found,
        (string Dataset, ShipInfoData Data)? authority = null)
    {
        var record = new ShipInfoData();
        // The stored values go in first, so found records only fill gaps. Stored values never
        // enter the origins, so they are not counted as gained.
        if (stored != null)
            FillMissing(record, stored);

        var sources = found.ToList();
        var origins = new Dictionary<ShipParticular, string>();
        foreach (var (dataset, data) in sources)
        {
            // This is a mutable copy, because Type may be removed from it below.
            var particulars = FillMissing(record, data).ToList();
            // A coarse type is not kept, which leaves the type open for a later record.
            if (particulars.Contains(Type) && VesselTypeCatalog.IsCoarseType(record.type)) { particulars.Remove(Type); record.type = ""; }
            foreach (var p in particulars)
                origins[p] = dataset;
        }

        // This runs after all found records, so an authority measurement overrides every other
        // source, including the stored record.
        if (authority is { } auth)
            foreach (var p in Measurements.Where(p => p.HasValue(auth.Data) && !Equals(p.ValueOf(record), p.ValueOf(auth.Data))))
            {
                p.Copy(auth.Data, record);
                origins[p] = auth.Dataset;
            }

        // The datasets in priority order, the authority first.
        var order = sources.Select(s => s.Dataset).ToList();

        if (authority != null)
            order.Insert(0, authority.Value.Dataset);
        ShipPlausibility.DropInconsistent(record, origins, order);

        // This is in All order, not in source order.
        var gained = All.Where(origins.ContainsKey).ToList();
        // Distinct is needed because the authority's dataset can also appear among the found
        // sources.
        var usedSources = order.Where(origins.ContainsValue).Distinct().ToList();
        return new ShipContribution { Record = record, Fields = gained, Sources = usedSources, FieldSources = origins };
    }

    /// <summary>Particulars on which a ship's found data contradicts its stored record: for each particular the database holds, the found records that
    /// say otherwise.</summary>
    public static IReadOnlyList<string> Differences(ShipInfoData? stored, IEnumerable<(string Dataset, ShipInfoData Data)> found)
    {
        var differences = new List<string>();
        foreach (var p in All)
        {
            if (p.ValueOf(stored) is not { } a)
                continue;
            var disagreeing = found.Select(f => (f.Dataset, Value: p.ValueOf(f.Data))).Where(f => f.Value != null && !Agree(p, a, f.Value))
                .Select(f => FormattableString.Invariant($"{f.Dataset} {f.Value}")).ToList();
            if (disagreeing.Count > 0)
                differences.Add(FormattableString.Invariant($"{p.Label}: database {a}, {string.Join(", ", disagreeing)}"));
        }
        return differences;
    }

    // Measurements agree within 1%; text agrees after collapsing white space, ignoring case; a coarse type on either side agrees with any type.
    private static bool Agree(ShipParticular p, object a, object b)
    {
        if (p.IsNumber)
        {
            // These are unboxing casts, so both values must be boxed doubles.
            double x = (double)a, y = (double)b;
            // The tolerance is 1% of the larger magnitude. 100 and 101 agree (1 ≤ 1.01), but 100
            // and 102 do not (2 > 1.02). Two zeros agree.
            return Math.Abs(x - y) <= 0.01 * Math.Max(Math.Abs(x), Math.Abs(y));
        }
        string x2 = (string)a, y2 = (string)b;
        if (p == Type && (VesselTypeCatalog.IsCoarseType(x2) || VesselTypeCatalog.IsCoarseType(y2)))
            return true;
        static string Norm(string t) => System.Text.RegularExpressions.Regex.Replace(t, @"\s+", " ");
        return string.Equals(Norm(x2), Norm(y2), System.StringComparison.OrdinalIgnoreCase);
    }

    // Strips an "IMO" prefix and the separators after it.
    public static string NormalizeImo(string raw)
    {
        string t = raw.Trim();
        // "IMO: 1234567" becomes "1234567". Any text beginning with those three letters loses
        // them.
        return t.StartsWith("IMO", System.StringComparison.OrdinalIgnoreCase) ? t[3..].TrimStart(' ', ':', '.', '#', '-', '_') : t;
    }

    /// <summary>
    /// These match the -999 sentinel and a bare zero stored as text.
    /// </summary>
    private static bool IsNotPlaceholder(string t) => t != "0" && t != "-999";

    /// <summary>Collapses white space and strips a trailing country code in parentheses, e.g. "Panama (PA)".</summary>
    public static string NormalizeCountry(string raw) =>
        System.Text.RegularExpressions.Regex.Replace(
            System.Text.RegularExpressions.Regex.Replace(raw.Trim(), @"\s+", " "), @"\s*\([A-Z]{2,4}\)$", "");

    // A country has letters and is neither a placeholder nor "Unknown".
    private static bool IsCountry(string t) => IsNotPlaceholder(t) && t.Any(char.IsLetter) && !t.Equals("Unknown", System.StringComparison.OrdinalIgnoreCase);

    // A call sign has at least one letter; bare numbers are rejected.
    private static bool IsCallSign(string t) => IsNotPlaceholder(t) && t.Any(c => c is >= 'a' and <= 'z' or >= 'A' and <= 'Z');

    // Strips quote characters wrapped around a name, or a single stray one at either end.
    public static string NormalizeName(string raw)
    {
        static bool IsQuote(char c) => c is '"' or '\'' or '‘' or '’' or '“' or '”';
        string t = raw.Trim();
        // Quotes are stripped from both ends only when no quote is inside. "'Sea Star'" becomes
        // "Sea Star", while "'O'Brien'" has three quotes and is returned unchanged.
        if (t.Length >= 2 && IsQuote(t[0]) && IsQuote(t[^1]) && !t[1..^1].Any(IsQuote))
            return t[1..^1].Trim();
        if (t.Count(IsQuote) != 1)
            return t;
        // A single quote is stripped only at an end. "O'Brien" keeps its apostrophe.
        if (IsQuote(t[^1])) return t[..^1].TrimEnd();
        return IsQuote(t[0]) ? t[1..].TrimStart() : t;
    }

    // A name of digits only needs 3 to 8 digits, not all the same; any other name must not parse as a number nor be a generic "Ship_<n>".
    private static bool IsShipName(string t) =>
        IsNumberName(t) ? t.Length is >= 3 and <= 8 && t.Distinct().Count() > 1
        : !double.TryParse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _)
        && !System.Text.RegularExpressions.Regex.IsMatch(t, @"^Ship_\d+$");

    internal static bool IsNumberName(string t) => !string.IsNullOrEmpty(t) && t.Trim().All(c => c is >= '0' and <= '9');

    private static bool IsImoNumber(string t) // 7 digits, the last a check digit over the first six weighted 7 down to 2; all zeros is a placeholder.
    {
        // "0000000" has to be rejected here because its weighted sum 0 would pass the check-digit
        // test.
        if (t.Length != 7 || !t.All(c => c is >= '0' and <= '9') || t == "0000000") return false;
        // Worked example: "1234567" gives 1·7+2·6+3·5+4·4+5·3+6·2 = 77, and 77 % 10 = 7 matches
        // the last digit, so it is accepted.
        int sum = 0; for (int i = 0; i < 6; i++) sum += (t[i] - '0') * (7 - i);
        return sum % 10 == t[6] - '0';
    }

    /// <summary>
    /// The upper bound moves with the clock, two years past the current UTC year. NumberStyles.None
    /// also rejects signs and spaces.
    /// </summary>
    private static bool IsYearBuilt(string t) => int.TryParse(t, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int y) && y >= 1850 && y <= System.DateTime.UtcNow.Year + 2;
}
