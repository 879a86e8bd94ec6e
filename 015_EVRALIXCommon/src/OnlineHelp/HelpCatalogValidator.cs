namespace EVRALIX.Common.OnlineHelp;

/// <summary>
/// A structured, human-readable description of whether a catalog.json would be served safely.
///
/// The parser deliberately skips a broken entry with a warning and keeps serving the rest
/// (catalog.md §3), which is right for a client but useless as a publish gate: one broken entry
/// would ship. This re-walks a parsed catalog and reports every defect.
/// </summary>
public static class HelpCatalogValidator
{
    /// <summary>
    /// Returns one entry per defect; empty means the catalog is safe to serve.
    /// </summary>
    /// <param name="json">The catalog text.</param>
    /// <returns>Human-readable findings.</returns>
    public static IReadOnlyList<string> Validate(string json)
    {
        var issues = new List<string>();
        // The parser's issues are kept as findings, so every entry the client would silently skip
        // blocks publishing.
        var catalog = HelpCatalog.Parse(json, issues);
        if (catalog == null)
        {
            // Without a catalog at all, only the parse issues can be reported.
            return issues;
        }

        // The client accepts an undated catalog, but the seed comparison ranks it as the oldest,
        // so it is flagged here.
        if (catalog.Updated == null)
        {
            issues.Add("Catalog 'updated' is missing or not a date.");
        }

        foreach (var (name, site) in catalog.Sites)
        {
            CheckTemplate(issues, name, "pageUrl", site.PageUrl, required: true, "{space}", "{page}");
            CheckTemplate(issues, name, "homeUrl", site.HomeUrl, required: false, "{space}");
            CheckTemplate(issues, name, "searchUrl", site.SearchUrl, required: false, "{space}", "{query}");
        }

        foreach (var (product, editions) in catalog.Products)
        {
            foreach (var edition in editions)
            {
                var where = $"Product '{product}', edition '{edition.Id}'";
                HelpResolver.WalkChain(editions, edition, out var chainProblem);
                if (chainProblem != null)
                {
                    issues.Add(where + ": " + chainProblem);
                }

                // Every edition must reach a site and a space, itself or by inheritance, so no
                // resolution is ever left without a destination.
                var site = HelpResolver.Effective(editions, edition, e => e.Site);
                if (site == null)
                {
                    issues.Add(where + ": no 'site' (own or inherited).");
                }
                else if (!catalog.Sites.ContainsKey(site))
                {
                    issues.Add(where + ": unknown site '" + site + "'.");
                }

                var space = HelpResolver.Effective(editions, edition, e => e.Space);
                if (space == null)
                {
                    issues.Add(where + ": no 'space' (own or inherited).");
                }

                // With no policy anywhere in the chain, the client's default LegacyPage applies,
                // so a legacySpace must be reachable.
                var policy = HelpResolver.Effective(editions, edition, e => e.Unmapped) ?? HelpUnmappedPolicy.LegacyPage;
                if (policy == HelpUnmappedPolicy.LegacyPage && HelpResolver.Effective(editions, edition, e => e.LegacySpace) == null)
                {
                    issues.Add(where + ": unmapped policy 'legacyPage' needs a 'legacySpace' (own or inherited).");
                }
            }
        }

        return issues;
    }

    private static void CheckTemplate(ICollection<string> issues, string site, string field, string? template, bool required, params string[] placeholders)
    {
        if (template == null)
        {
            if (required)
            {
                issues.Add($"Site '{site}': '{field}' is required.");
            }
            return;
        }

        foreach (var placeholder in placeholders)
        {
            // The search is ordinal and case-sensitive, so "{Space}" does not count as "{space}".
            if (!template.Contains(placeholder))
            {
                issues.Add($"Site '{site}': '{field}' lacks {placeholder}.");
            }
        }

        // A template that fails its own URL rule would fail at use time; check it filled in.
        var filled = HelpResolver.Fill(template, "SPACE", "1", "q") ?? "";
        if (!HelpResolver.IsAllowedUrl(filled))
        {
            issues.Add($"Site '{site}': '{field}' is not https on an allowed host.");
        }
    }
}
