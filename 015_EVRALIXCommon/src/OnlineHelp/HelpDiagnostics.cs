using System.Globalization;
using System.Text;

namespace EVRALIX.Common.OnlineHelp;

/// <summary>
/// The plain-text block behind a window's Help menu: which key the window carries and what it
/// resolves to. A support tool for figuring out why help is missing or different from the user's
/// expectation (catalog.md §10).
///
/// Pure text in, text out, no UI: the menu wraps it in a dialog.
/// </summary>
public static class HelpDiagnostics
{
    /// <summary>
    /// Describes one window's help key and what it would open, or that it has no key at all.
    /// </summary>
    /// <param name="catalog">The catalog in use, or null when there is none.</param>
    /// <param name="catalogOrigin">Where the catalog came from; see <see cref="HelpCatalogSource.CurrentOrigin"/>.</param>
    /// <param name="product">The active product name, or null.</param>
    /// <param name="version">The active product version, or null.</param>
    /// <param name="key">The window's help key; null or empty for a keyless window.</param>
    /// <param name="formTitle">The window's title, or null.</param>
    /// <param name="formType">The window's class name.</param>
    public static string Describe(
        HelpCatalog? catalog,
        string catalogOrigin,
        string? product,
        string? version,
        string? key,
        string? formTitle,
        string formType)
    {
        var text = new StringBuilder();
        // For example, "Orders  (OrderForm)". A blank title shows the class name alone.
        var who = string.IsNullOrWhiteSpace(formTitle) ? formType : formTitle + "  (" + formType + ")";

        // Trimming makes a whitespace-only key count as no key at all.
        key = key?.Trim();
        if (string.IsNullOrEmpty(key))
        {
            // A window that never assigned its Tag answers nothing, which is the common shape
            // of "F1 does nothing here": say so instead of resolving an empty name into the
            // legacy URL and opening that (catalog.md §4, §7).
            text.AppendLine("This window has no help key (its Tag is empty), so F1 opens nothing.");
            text.AppendLine($"Window:      {who}");
            return text.ToString().TrimEnd();
        }

        var resolution = HelpResolver.Resolve(catalog, product, version, key!, formTitle);
        var edition = HelpResolver.SelectEdition(catalog, product, version);

        text.AppendLine($"Help key:    {key}");
        text.AppendLine($"Window:      {who}");
        text.AppendLine($"Product:     {product ?? "(not initialized)"} {version}");
        if (edition != null)
        {
            // Any chain problem is ignored here. The chain is shown as far as it walks, and the
            // validator reports the problem.
            var chain = HelpResolver.WalkChain(catalog!.GetEditions(product!), edition, out _);
            text.AppendLine($"Edition:     {string.Join(" → ", chain.Select(e => e.Id))}");
        }
        text.AppendLine($"Resolved:    {Explain(resolution)}");

        // The title is looked up in the edition that defined the topic, which may be an ancestor
        // of the selected edition.
        var title = TopicTitle(catalog, product, key!, resolution);
        if (title != null)
        {
            text.AppendLine($"Page title:  {title}");
        }
        text.AppendLine($"URL:         {resolution.Url}");
        // The origin string is shown as given. "none loaded" appears only when no catalog was
        // passed at all.
        text.AppendLine(catalog == null
            ? "Catalog:     none loaded"
            : "Catalog:     " + catalogOrigin + ", updated "
              + (catalog.Updated?.ToString("yyyy-MM-dd HH:mm 'UTC'", CultureInfo.InvariantCulture) ?? "unknown"));

        return text.ToString().TrimEnd();
    }

    /// <summary>
    /// Any other kind of resolution is reported as having nothing to open.
    /// </summary>
    private static string Explain(HelpResolution resolution) => resolution.Kind switch
    {
        HelpResolutionKind.Topic => "mapped in edition " + resolution.DefiningEditionId,
        HelpResolutionKind.Unmapped => "not mapped in any edition; the edition's fallback applies",
        HelpResolutionKind.LegacyFallback => "no usable catalog entry; compiled legacy URL",
        _ => "nothing to open",
    };

    private static string? TopicTitle(HelpCatalog? catalog, string? product, string key, HelpResolution resolution)
    {
        if (catalog == null || resolution.Kind != HelpResolutionKind.Topic)
        {
            return null;
        }
        var edition = catalog.GetEditions(product!)
            .FirstOrDefault(e => string.Equals(e.Id, resolution.DefiningEditionId, StringComparison.OrdinalIgnoreCase));
        // The key is already trimmed, so it matches the trimmed keys stored from the catalog.
        if (edition == null || !edition.Topics.TryGetValue(key, out var topic))
        {
            return null;
        }
        return topic.Title;
    }
}
