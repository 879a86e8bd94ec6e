namespace EVRALIX.Data.InputDataModels.Propwash;

/// <summary>
/// The FAIRWAY vessel type classification, read from VesselTypeCodes.csv.
/// Each row gives a vessel group, an AIS code or range of codes, and a description.
/// </summary>
public class VesselTypeCatalog
{
    /// <summary>
    /// The vessel types, in table order. A vessel type is either an AIS code, or a range
    /// of codes within one group.
    /// </summary>
    public IReadOnlyList<VesselType> Types => m_types;

    /// <summary>The file is incomplete or malformed, or could not be read.</summary>
    public string LoadError { get; private set; }

    /// <summary>Rows that were skipped in an otherwise usable table.</summary>
    public IReadOnlyList<string> Warnings => m_warnings;

    /// <summary>
    /// The group of the table row that carries no AIS code ("-"); 'Other' when the table
    /// has no such row.
    /// </summary>
    public string BlankCodeGroup { get; private set; } = KnownGroups[1];

    /// <summary>
    /// Index 1 must stay Other, because BlankCodeGroup takes its default by position. FindGroupName
    /// returns these exact spellings, so a table's "cargo" is stored as "Cargo".
    /// </summary>
    public static readonly IReadOnlyList<string> KnownGroups =
    [
        VesselTypeCatalog.NotAvailable,
        VesselTypeCatalog.Other,
        VesselTypeCatalog.TugTow,
        VesselTypeCatalog.Fishing,
        VesselTypeCatalog.Military,
        VesselTypeCatalog.Pleasure,
        VesselTypeCatalog.Passenger,
        VesselTypeCatalog.Cargo,
        VesselTypeCatalog.Tanker,
    ];

    // The general vessel groups.
    public const string NotAvailable = "Not Available";
    public const string Other = "Other";
    public const string TugTow = "Tug Tow";
    public const string Fishing = "Fishing";
    public const string Military = "Military";
    public const string Pleasure = "Pleasure Craft/Sailing";
    public const string Passenger = "Passenger";
    public const string Cargo = "Cargo";
    public const string Tanker = "Tanker";

    /// <summary>The table shipped with the application.</summary>
    public static readonly string DefaultPath = Path.Combine(AppContext.BaseDirectory, "Data", "VesselTypeCodes.csv");

    /// <summary>
    /// Load never throws, so the first result is kept for the life of the process, even one
    /// carrying a LoadError. The file is read on first use of Default.
    /// </summary>
    private static readonly Lazy<VesselTypeCatalog> s_default = new(() => Load(DefaultPath));

    /// The table shipped with the application.
    public static VesselTypeCatalog Default => s_default.Value;

    private readonly List<VesselType> m_types = new();
    private readonly Dictionary<int, VesselType> m_byCode = new();
    private readonly List<string> m_warnings = new();

    // The placeholders a quantised AIS feed puts in ais_type, and legacy hand-made values.
    private static readonly string[] s_placeholderTypes =
    [
        "Local type",
        "Unknown type",
        "Vessel (function unknown)",
        "Unknown",
        "Missing",
        "Not Found",
        "Encrypted",
    ];

    /// <summary>
    /// Loads the catalog from a file. A missing or unreadable file is not an exception:
    /// <see cref="LoadError"/> tells why, and the catalog stays empty.
    /// </summary>
    public static VesselTypeCatalog Load(string path)
    {
        var catalog = new VesselTypeCatalog();

        // Any exception from reading or parsing ends up in LoadError and does not reach the
        // caller.
        try
        {
            if (!File.Exists(path))
            {
                catalog.LoadError = $"Vessel type table not found: {path}";
                return catalog;
            }

            catalog.Parse(File.ReadAllLines(path));
        }
        catch (Exception ex)
        {
            catalog.LoadError = $"Vessel type table could not be read ({path}): {ex.Message}";
        }

        return catalog;
    }

    /// <summary>A catalog built from lines already in memory, the first being the header line.</summary>
    public static VesselTypeCatalog FromLines(IEnumerable<string> lines)
    {
        var catalog = new VesselTypeCatalog();
        catalog.Parse(lines);
        return catalog;
    }

    /// <summary>The vessel type an AIS code belongs to; false when it is unknown to the table.</summary>
    public bool TryGet(int code, out VesselType type) => m_byCode.TryGetValue(code, out type!);

    /// <summary>The vessel group carrying the given name, or null.</summary>
    public static string FindGroupName(string text)
    {
        // Throws on null. IsCoarseType checks for a blank type before calling this.
        var t = text.Trim();
        return KnownGroups.FirstOrDefault(g => string.Equals(g, t, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// True when a type is one that should be narrowed: empty, a bare number, a group name,
    /// or a placeholder.
    /// </summary>
    public static bool IsCoarseType(string type) =>
        string.IsNullOrWhiteSpace(type) || FindGroupName(type) is not null || double.TryParse(type.Trim(), out _) ||
        IsPlaceholderType(type);

    /// <summary>
    /// True when a type says nothing at all - the placeholders a quantised AIS feed puts in
    /// ais_type, and legacy hand-made values. A blank type is not one of these.
    /// </summary>
    public static bool IsPlaceholderType(string type) =>
        type is not null && s_placeholderTypes.Contains(type.Trim(), StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The first vessel type with this description, or null.
    /// </summary>
    public VesselType FindByDescription(string text)
    {
        var t = text.Trim();
        // Matches the whole trimmed description, ignoring case. Rows coded "-" are searched too.
        return m_types.FirstOrDefault(v => string.Equals(v.Description, t, StringComparison.OrdinalIgnoreCase));
    }

    private void Parse(IEnumerable<string> lines)
    {
        // Every input line is counted, blank ones included, so warnings give the file's own line
        // numbers.
        int line = 0;

        foreach (var raw in lines)
        {
            line++;

            // The first line is always dropped as the header, even if it holds data.
            if (line == 1 || string.IsNullOrWhiteSpace(raw))
                continue; // The header row and blank lines.

            var cols = SplitCsvLine(raw);

            // Columns after the fourth are ignored.
            if (cols.Count < 4)
            {
                m_warnings.Add($"Line {line}: expected 4 columns, found {cols.Count}.");
                continue;
            }

            // An unrecognised group keeps its own name rather than being dropped.
            var group = FindGroupName(cols[0]) ?? cols[0];
            // FindGroupName gives the standard spelling of a known group. Columns are already
            // trimmed, so this rejects only a blank first column.
            if (group.Length == 0)
            {
                m_warnings.Add($"Line {line}: vessel group is empty.");
                continue;
            }

            // These rows get no code range and are not indexed, so TryGet never returns them. If
            // there are several, the last one sets BlankCodeGroup.
            if (cols[1] == "-")
            {
                // The row for vessels recorded with no AIS code.
                BlankCodeGroup = group;
                m_types.Add(new VesselType { Group = group, Description = cols[3] });
                continue;
            }

            if (!TryParseRange(cols[1], out var from, out var to))
            {
                m_warnings.Add($"Line {line}: vessel type '{cols[1]}' is not a code or a range.");
                continue;
            }

            // The AIS code is kept only when the third column starts at the same code. With "15 to
            // 17" in the second column, a third column of "15" gives 15 and "16" gives null.
            int? aisCode = TryParseRange(cols[2], out var f, out var t) && f == from ? from : null;

            var type = new VesselType
            {
                CodeFrom = from,
                CodeTo = to,
                AisCode = aisCode,
                Group = group,
                Description = cols[3]
            };

            m_types.Add(type);

            // A code that overlaps stays with the earlier row, but the later row is still listed
            // in Types.
            for (int code = from; code <= to; code++)
            {
                if (!m_byCode.TryAdd(code, type))
                    m_warnings.Add($"Line {line}: code {code} is already defined; first definition kept.");
            }
        }

        // A table holding only "-" rows counts as valid. When every row is skipped, LoadError is
        // set and Warnings tell why each row was dropped.
        if (m_types.Count == 0 && LoadError is null)
            LoadError = "Vessel type table contains no valid rows.";
    }

    /// <summary>"12", or "15 to 17" - the value written in the table's type columns.</summary>
    private static bool TryParseRange(string text, out int from, out int to)
    {
        from = to = 0;
        // The separator must be " to " with single spaces, matched case-sensitively, so "15 TO 17"
        // and "15-17" are rejected.
        var parts = text.Split(new[] { " to " }, StringSplitOptions.None).Select(p => p.Trim()).ToArray();

        if (parts.Length == 1)
        {
            // int.TryParse accepts a leading sign, so "-5" parses as code -5.
            if (!int.TryParse(parts[0], out from)) return false;
            to = from;
            return true;
        }

        // More than one " to ", or a reversed range such as "17 to 15", is rejected.
        return parts.Length == 2 &&
               int.TryParse(parts[0], out from) &&
               int.TryParse(parts[1], out to) &&
               from <= to;
    }

    /// <summary>A minimal RFC-4180 splitter: quoted fields may hold commas and doubled quotes.</summary>
    private static List<string> SplitCsvLine(string line)
    {
        var columns = new List<string>();
        var current = new System.Text.StringBuilder();
        bool quoted = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];

            // A quote toggles quoting wherever it appears in a field, and the quote itself is
            // dropped from the value.
            if (c == '"')
            {
                // Inside quotes, a doubled quote gives one quote character. Outside quotes, ""
                // opens and closes an empty quoted run.
                if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    current.Append('"');
                    i++;
                }
                else
                {
                    quoted = !quoted;
                }
            }
            else if (c == ',' && !quoted)
            {
                // Trimming also strips spaces that were inside quotes.
                columns.Add(current.ToString().Trim());
                current.Clear();
            }
            else
            {
                current.Append(c);
            }
        }

        // The last field is always added. A line without commas gives one column, and a trailing
        // comma gives an empty last column.
        columns.Add(current.ToString().Trim());
        return columns;
    }
}
