namespace EVRALIX.Common.OnlineHelp;

/// <summary>
/// The program's help catalog: Initialize loads the cached or built-in catalog for the running
/// product and version and refreshes it in the background; Resolve turns a help key into the
/// page to open.
/// </summary>
public static class HelpService
{
    private static HelpCatalogSource? s_source;
    private static string? s_product;
    private static string? s_version;

    public static void Initialize(string product, string version)
    {
        s_product = product;
        s_version = version;
        var source = new HelpCatalogSource(HelpCatalogSource.GetDefaultCacheFilePath(version),
            legacyCacheFilePath: HelpCatalogSource.GetLegacyCacheFilePath(version));
        source.LoadLocal();
        s_source = source;
        // Offline, the refresh fails quietly and the local catalog stays in use.
        _ = source.RefreshAsync();
    }

    public static HelpResolution Resolve(string key, string? formTitle)
    {
        return HelpResolver.Resolve(s_source?.Current, s_product, s_version, key?.Trim() ?? "", formTitle);
    }
}
