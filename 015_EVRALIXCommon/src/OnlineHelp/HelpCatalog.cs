using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace EVRALIX.Common.OnlineHelp;

/// <summary>
/// The parsed form of the help catalog (catalog.md). Immutable once built and safe to read from
/// any thread; a published build is replaced wholesale, never mutated.
///
/// Parsing is deliberately forgiving below the top level: an entry that fails to resolve is
/// skipped with a warning rather than failing the whole catalog, so one bad entry cannot strand
/// every editor on help that silently stops updating (catalog.md §3, §7). Only a document that
/// is not a catalog at all, or that declares another schema version, is rejected wholesale.
/// </summary>
public sealed class HelpCatalog
{
    /// <summary>
    /// The only schema this client interprets. A catalog stating any other number is parsed as
    /// absent, which makes the client behave as if no catalog existed: no window opens and no
    /// error reaches the user. (catalog.md §2.)
    /// </summary>
    public const int SupportedSchema = 1;

    /// <summary>
    /// One optional leading '~' followed only by ASCII letters and digits, so "~abc1" passes and
    /// "a-b" fails. The edition space, legacySpace and topic space are all checked against this
    /// pattern.
    /// </summary>
    private static readonly Regex SpaceKeyPattern = new Regex("^~?[A-Za-z0-9]+$", RegexOptions.CultureInvariant);

    /// <summary>
    /// Trailing commas and comments are tolerated so a hand-edited catalog still parses. Any other
    /// JSON error rejects the whole document.
    /// </summary>
    private static readonly JsonDocumentOptions DocumentOptions = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
    };

    /// <summary>Gets when the catalog was generated (distinct from its publication).</summary>
    public DateTimeOffset? Updated { get; private init; }

    /// <summary>Gets the named destinations, keyed case-insensitively by their name.</summary>
    public IReadOnlyDictionary<string, HelpSite> Sites { get; private init; } = null!;

    /// <summary>
    /// Gets the products, keyed case-insensitively by product name. Each holds its editions in
    /// their written order, newest first.
    /// </summary>
    public IReadOnlyDictionary<string, IReadOnlyList<HelpEdition>> Products { get; private init; } = null!;

    /// <summary>Gets the editions of one product, or none when the product is unknown.</summary>
    public IReadOnlyList<HelpEdition> GetEditions(string product)
    {
        // The backing dictionary throws on a null key, so null is caught first and answered like
        // an unknown product.
        if (product == null || !Products.TryGetValue(product, out var editions))
        {
            return Array.Empty<HelpEdition>();
        }
        return editions;
    }

    /// <summary>
    /// Parses one catalog document.
    /// </summary>
    /// <param name="json">The document text, or null for no catalog.</param>
    /// <param name="issues">
    /// Receives one entry per skipped or invalid item. Null when the caller does not care.
    /// </param>
    /// <returns>The catalog, or null when there is no usable catalog in the text.</returns>
    public static HelpCatalog? Parse(string? json, ICollection<string>? issues = null)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            issues?.Add("Catalog is empty.");
            return null;
        }

        // Every exception from JSON parsing becomes one issue and a null result, so Parse never
        // throws to its callers.
        try
        {
            using var document = JsonDocument.Parse(json, DocumentOptions);
            return Parse(document.RootElement, issues);
        }
        catch (Exception exception)
        {
            issues?.Add("Catalog is not valid JSON: " + exception.Message);
            return null;
        }
    }

    private static HelpCatalog? Parse(JsonElement root, ICollection<string>? issues)
    {
        if (root.ValueKind != JsonValueKind.Object)
        {
            issues?.Add("Catalog root must be a JSON object.");
            return null;
        }

        var schema = Property(root, "schema");
        // The value must be a JSON number that fits an int and equals SupportedSchema. A quoted
        // "1" or a fraction is rejected.
        if (!schema.HasValue || schema.Value.ValueKind != JsonValueKind.Number || !schema.Value.TryGetInt32(out var version) || version != SupportedSchema)
        {
            issues?.Add($"Catalog 'schema' must be {SupportedSchema}.");
            return null;
        }

        DateTimeOffset? updated = null;
        // A missing or non-text 'updated' reaches TryParse as null and leaves Updated null. A
        // timestamp without an offset is read as UTC, not local time.
        if (DateTimeOffset.TryParse(Scalar(root, "updated"), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var parsedUpdated))
        {
            updated = parsedUpdated;
        }

        return new HelpCatalog
        {
            Updated = updated,
            Sites = ParseSites(root, issues),
            Products = ParseProducts(root, issues),
        };
    }

    private static Dictionary<string, HelpSite> ParseSites(JsonElement root, ICollection<string>? issues)
    {
        // Case-insensitive so an edition's 'site' finds its entry whatever the casing. Names that
        // differ only by case overwrite each other, and the later one wins.
        var sites = new Dictionary<string, HelpSite>(StringComparer.OrdinalIgnoreCase);
        var element = Property(root, "sites");
        if (!element.HasValue || element.Value.ValueKind != JsonValueKind.Object)
        {
            return sites;
        }

        foreach (var property in element.Value.EnumerateObject())
        {
            if (property.Value.ValueKind != JsonValueKind.Object)
            {
                issues?.Add("Site '" + property.Name + "' is not an object; skipped.");
                continue;
            }

            sites[property.Name] = new HelpSite
            {
                PageUrl = Scalar(property.Value, "pageUrl"),
                HomeUrl = Scalar(property.Value, "homeUrl"),
                SearchUrl = Scalar(property.Value, "searchUrl"),
            };
        }
        return sites;
    }

    private static Dictionary<string, IReadOnlyList<HelpEdition>> ParseProducts(JsonElement root, ICollection<string>? issues)
    {
        // As with sites, a later product whose name differs only by case replaces the earlier one.
        var products = new Dictionary<string, IReadOnlyList<HelpEdition>>(StringComparer.OrdinalIgnoreCase);
        var container = Property(root, "products");
        if (!container.HasValue || container.Value.ValueKind != JsonValueKind.Object)
        {
            return products;
        }

        foreach (var productProperty in container.Value.EnumerateObject())
        {
            var product = productProperty.Value;
            // A product that is not an object gets no editions element and is skipped the same way
            // as one without the array.
            var editions = product.ValueKind == JsonValueKind.Object ? Property(product, "editions") : null;
            if (!editions.HasValue || editions.Value.ValueKind != JsonValueKind.Array)
            {
                issues?.Add("Product '" + productProperty.Name + "' has no 'editions' array; skipped.");
                continue;
            }

            var parsed = new List<HelpEdition>();
            foreach (var editionElement in editions.Value.EnumerateArray())
            {
                var edition = ParseEdition(productProperty.Name, editionElement, issues);
                if (edition == null)
                {
                    continue;
                }

                // Two editions of one product answering the same version name makes resolution
                // ambiguous, so repetition is rejected the same way a missing field is: the
                // entry is skipped with a warning and the rest of the product is unaffected.
                if (parsed.Exists(existing => string.Equals(existing.Id, edition.Id, StringComparison.OrdinalIgnoreCase)))
                {
                    issues?.Add($"Product '{productProperty.Name}': duplicate edition id '{edition.Id}'; later one skipped.");
                    continue;
                }
                // Version compares by value. Of two editions starting at the same release, the one
                // written first is kept.
                if (parsed.Exists(existing => existing.From == edition.From))
                {
                    issues?.Add($"Product '{productProperty.Name}': edition '{edition.Id}' repeats 'from' {edition.From}; skipped.");
                    continue;
                }
                parsed.Add(edition);
            }
            // The product is kept even when every edition was skipped. GetEditions then returns an
            // empty list for it.
            products[productProperty.Name] = parsed;
        }
        return products;
    }

    private static HelpEdition? ParseEdition(string product, JsonElement element, ICollection<string>? issues)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            issues?.Add($"Product '{product}': an edition is not an object; skipped.");
            return null;
        }

        var id = Scalar(element, "id");
        if (id == null)
        {
            issues?.Add($"Product '{product}': an edition has no 'id'; skipped.");
            return null;
        }

        if (!TryParseVersion(Scalar(element, "from"), out var from))
        {
            issues?.Add($"Edition '{id}': 'from' is missing or not a version; skipped.");
            return null;
        }

        HelpUnmappedPolicy? unmapped = null;
        var unmappedText = Scalar(element, "unmapped");
        if (unmappedText != null)
        {
            // IsDefined is required because TryParse also accepts a numeric string that names no
            // member, such as "7".
            if (Enum.TryParse<HelpUnmappedPolicy>(unmappedText, ignoreCase: true, out var parsedPolicy)
                && Enum.IsDefined(typeof(HelpUnmappedPolicy), parsedPolicy))
            {
                unmapped = parsedPolicy;
            }
            else
            {
                issues?.Add($"Edition '{id}': unknown 'unmapped' value '{unmappedText}'; inherited instead.");
            }
        }

        var space = Scalar(element, "space");
        // An invalid space degrades to null, meaning inherited, instead of dropping the whole
        // edition.
        if (space != null && !SpaceKeyPattern.IsMatch(space))
        {
            issues?.Add($"Edition '{id}': invalid 'space' '{space}'; inherited instead.");
            space = null;
        }

        var legacySpace = Scalar(element, "legacySpace");
        if (legacySpace != null && !SpaceKeyPattern.IsMatch(legacySpace))
        {
            issues?.Add($"Edition '{id}': invalid 'legacySpace' '{legacySpace}'; inherited instead.");
            legacySpace = null;
        }

        // Topic keys are matched ordinally (case-sensitive), unlike products and sites. Keys are
        // trimmed, so two keys that trim alike collide and the later one wins.
        var topics = new Dictionary<string, HelpTopic>(StringComparer.Ordinal);
        var container = Property(element, "topics");
        if (container.HasValue && container.Value.ValueKind == JsonValueKind.Object)
        {
            foreach (var property in container.Value.EnumerateObject())
            {
                var normalized = property.Name.Trim();
                var topic = ParseTopic(id, normalized, property.Value, issues);
                // The topic is parsed before the empty-key check so its own problems are still
                // reported. A key that is empty after trimming is dropped without its own message.
                if (topic != null && normalized.Length > 0)
                {
                    topics[normalized] = topic;
                }
            }
        }

        return new HelpEdition
        {
            Id = id,
            From = from,
            Inherits = Scalar(element, "inherits"),
            Site = Scalar(element, "site"),
            Space = space,
            Unmapped = unmapped,
            LegacySpace = legacySpace,
            Topics = topics,
        };
    }

    private static HelpTopic? ParseTopic(string editionId, string key, JsonElement element, ICollection<string>? issues)
    {
        var where = $"Edition '{editionId}', topic '{key}'";
        if (element.ValueKind != JsonValueKind.Object)
        {
            issues?.Add(where + ": not an object; skipped.");
            return null;
        }

        var page = Scalar(element, "page");
        var url = Scalar(element, "url");
        // Only a literal JSON true counts. "home": false or "home": "true" counts as no home.
        var home = Property(element, "home") is { ValueKind: JsonValueKind.True };
        var space = Scalar(element, "space");

        // Exactly one location is allowed. For example, page plus url gives 2 and none gives 0,
        // and both are rejected.
        var locations = (page != null ? 1 : 0) + (url != null ? 1 : 0) + (home ? 1 : 0);
        if (locations != 1)
        {
            issues?.Add(where + ": needs exactly one of 'page', 'url' or 'home'; skipped.");
            return null;
        }
        if (page != null && !IsAllDigits(page))
        {
            issues?.Add(where + ": 'page' must be a numeric page ID; skipped.");
            return null;
        }
        if (space != null && !SpaceKeyPattern.IsMatch(space))
        {
            issues?.Add(where + ": invalid 'space' '" + space + "'; skipped.");
            return null;
        }
        if (url != null && !HelpResolver.IsAllowedUrl(url))
        {
            issues?.Add(where + ": 'url' must be https on an allowed host; skipped.");
            return null;
        }

        return new HelpTopic
        {
            Page = page,
            Space = space,
            Anchor = Scalar(element, "anchor")?.TrimStart('#'),
            Url = url,
            Home = home,
            Title = Scalar(element, "title"),
        };
    }

    /// <summary>
    /// Parses the release versions catalog.md uses, which are <c>&lt;major&gt;.&lt;minor&gt;</c> and
    /// occasionally carry a suffix (<c>9.65.2</c>, <c>9.36 CW3B</c>). The suffix is ignored,
    /// because help ranges only ever switch at release boundaries.
    /// </summary>
    public static bool TryParseVersion(string? text, out Version version)
    {
        version = null!;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        // Cut at a space, '+' or '-'; of what remains only the first two numbers count.
        var trimmed = text.Trim();
        // "9.36 CW3B" becomes "9.36". "9.65.2" splits into 9, 65 and 2, and only 9.65 is kept. "9"
        // alone becomes 9.0.
        var cut = trimmed.IndexOfAny(new[] { '+', '-', ' ' });
        if (cut >= 0)
        {
            trimmed = trimmed.Substring(0, cut);
        }

        var parts = trimmed.Split('.');
        // NumberStyles.None rejects signs and spaces. Text starting with '-' is cut to nothing and
        // fails here.
        if (!int.TryParse(parts[0], NumberStyles.None, CultureInfo.InvariantCulture, out var major))
        {
            return false;
        }
        var minor = 0;
        if (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.None, CultureInfo.InvariantCulture, out minor))
        {
            return false;
        }

        version = new Version(major, minor);
        return true;
    }

    internal static bool IsAllDigits(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return false;
        }
        foreach (var c in text)
        {
            // Only ASCII '0' to '9' pass. Other Unicode digits that char.IsDigit would accept are
            // rejected.
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }

    internal static bool IsValidSpaceKey(string? space) => space != null && SpaceKeyPattern.IsMatch(space);

    private static JsonElement? Property(JsonElement obj, string name)
    {
        // Names are matched case-insensitively. When a name appears twice in any casing, the first
        // occurrence wins.
        foreach (var property in obj.EnumerateObject())
        {
            if (string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return property.Value;
            }
        }
        return null;
    }

    private static string? Scalar(JsonElement obj, string name)
    {
        var value = Property(obj, name);
        // Numbers come back as their raw text, so "page": 123 and "page": "123" are read alike.
        // Booleans, objects, arrays and whitespace-only strings all read as absent.
        var text = value?.ValueKind switch
        {
            JsonValueKind.String => value.Value.GetString(),
            JsonValueKind.Number => value.Value.GetRawText(),
            _ => null,
        };
        return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
    }
}
