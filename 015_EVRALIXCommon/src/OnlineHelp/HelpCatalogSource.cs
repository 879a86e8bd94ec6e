using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Common.OnlineHelp;

/// <summary>
/// Owns the help catalog for the life of the application: the embedded seed, the disk cache, and
/// the refresh from the server.
///
/// The order of what we use, and why it is that order, is the whole contract of offline help
/// (catalog.md §9):
/// <list type="number">
///   <item><description>the freshest catalog available when the product starts (disk cache, else the seed);</description></item>
///   <item><description>a newer catalog, atomically, for the next open.</description></item>
/// </list>
/// A catalog already in use is never swapped mid-session.
/// </summary>
public sealed class HelpCatalogSource : IDisposable
{
    public const string DefaultCatalogUrl = "https://helpcatalog.example/eems/help/v1.json";

    /// <summary>The hard cap on a catalog response. A misbehaving server cannot make us buffer unbounded data.</summary>
    public const int MaxResponseBytes = 512 * 1024;

    private const string SeedResourceName = "EVRALIX.Common.OnlineHelp.v1.json";

    private readonly string _cacheFilePath;
    private readonly string? _legacyCacheFilePath;
    private readonly string _catalogUrl;
    private readonly HttpClient _http;

    private HelpCatalog? _seed;
    private volatile HelpCatalog? _current;
    private string? _etag;
    private readonly object _sync = new object();
    private volatile string _currentOrigin = "none";

    /// <summary>
    /// Creates the source.
    /// </summary>
    /// <param name="cacheFilePath">Where the freshest downloaded catalog is kept between runs.</param>
    /// <param name="catalogUrl">The catalog URL; null for the production address.</param>
    /// <param name="handler">An injectable HTTP handler, chiefly for tests.</param>
    public HelpCatalogSource(string cacheFilePath, string? catalogUrl = null, HttpMessageHandler? handler = null, string? legacyCacheFilePath = null)
    {
        _legacyCacheFilePath = legacyCacheFilePath;
        if (string.IsNullOrWhiteSpace(cacheFilePath))
        {
            throw new ArgumentException("cacheFilePath cannot be null or empty", nameof(cacheFilePath));
        }

        _cacheFilePath = cacheFilePath;
        _catalogUrl = string.IsNullOrWhiteSpace(catalogUrl) ? DefaultCatalogUrl : catalogUrl;
        // The handler is owned by this client and is disposed with it in Dispose.
        _http = handler != null ? new HttpClient(handler) : new HttpClient();
        // A timeout or an oversized body throws inside SendAsync. RefreshAsync swallows that as
        // the offline path.
        _http.Timeout = TimeSpan.FromSeconds(10);
        _http.MaxResponseContentBufferSize = MaxResponseBytes;
        _http.DefaultRequestHeaders.Add("app-identifier", "eems-app");
    }

    /// <summary>Gets the catalog the client is currently resolving with; null until one arrives.</summary>
    public HelpCatalog? Current => _current;

    /// <summary>
    /// Gets where <see cref="Current"/> came from: <c>none</c>, <c>seed</c>, <c>cache</c> or
    /// <c>download</c>. Diagnostic display, not logic (catalog.md §10).
    /// </summary>
    public string CurrentOrigin => _currentOrigin;

    private string EtagFilePath => _cacheFilePath + ".etag";

    /// <summary>The catalog path for one EEMS version, inside its own data root.</summary>
    public static string GetDefaultCacheFilePath(string productVersion)
        => Path.Combine(AppDataPaths.CacheDirOf(productVersion), "help-catalog.json");

    /// <summary>The legacy path one version read from: under <c>%APPDATA%\EVRALIX</c>.</summary>
    public static string GetLegacyCacheFilePath(string productVersion)
        => Path.Combine(AppDataPaths.LegacyEvralixRoot, "EEMS" + productVersion?.Trim(), "help-catalog.json");

    /// <summary>
    /// Reads the embedded seed catalog text, or null when the library was built without one.
    /// </summary>
    public static string? ReadSeedText()
    {
        try
        {
            using var stream = typeof(HelpCatalogSource).Assembly.GetManifestResourceStream(SeedResourceName);
            if (stream == null)
            {
                return null;
            }
            using var reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// The first step: establish a catalog with no network at all. The disk cache wins over the
    /// seed when it is newer, which is how a help editor sees corrections between releases even
    /// on a workstation that is offline ("why it works even across versions", catalog.md §9).
    /// </summary>
    public void LoadLocal()
    {
        lock (_sync)
        {
            _seed = HelpCatalog.Parse(ReadSeedText());
            HelpCatalog? cached = null;
            try
            {
                // The cache may be read from the legacy location. The ETag is then read from
                // beside whichever file was actually read.
                var path = AppDataPaths.ResolveForRead(_cacheFilePath, new[] { _legacyCacheFilePath });
                if (File.Exists(path))
                {
                    cached = HelpCatalog.Parse(File.ReadAllText(path));
                    var etagPath = path + ".etag";
                    // The ETag is kept only when the cached catalog parsed. Otherwise a 304 would
                    // pin the client to a file it cannot use.
                    _etag = cached != null && File.Exists(etagPath) ? File.ReadAllText(etagPath).Trim() : null;
                }
            }
            catch (Exception)
            {
                cached = null;
                _etag = null;
            }
            // This keeps the cache only when it is at least as new as the seed. An unreadable
            // cache leaves the seed.
            SetCurrent(cached, "cache");
        }
    }

    /// <summary>
    /// The second step: ask the server for a newer catalog. Never throws: any failure leaves the
    /// catalog already in use exactly as it was, which is the offline path, not an error.
    /// </summary>
    /// <returns><c>true</c> when a different catalog was installed.</returns>
    public async Task<bool> RefreshAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, _catalogUrl);
            // The ETag is read once without the lock. A concurrent refresh can at worst send an
            // older ETag and receive a full body.
            var etag = _etag;
            if (!string.IsNullOrEmpty(etag))
            {
                request.Headers.TryAddWithoutValidation("If-None-Match", etag);
            }

            using var response = await _http.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // This is checked before EnsureSuccessStatusCode, which would treat 304 as a failure.
            if (response.StatusCode == HttpStatusCode.NotModified)
            {
                return false;
            }
            response.EnsureSuccessStatusCode();

            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var fresh = HelpCatalog.Parse(json);
            if (fresh == null)
            {
                // A server can be wrong too; a malformed or unsupported-schema catalog is
                // treated as absent (catalog.md §2, §3) and the in-use catalog is kept.
                return false;
            }

            lock (_sync)
            {
                // A response without an ETag clears the stored one, and SaveCache then deletes the
                // .etag file.
                _etag = response.Headers.ETag?.Tag;
                SaveCache(json, _etag);
                SetCurrent(fresh, "download");
            }
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private void SetCurrent(HelpCatalog? other, string otherOrigin)
    {
        // The candidate is weighed against the seed, not against the catalog in use. A tie goes to
        // the candidate.
        var chosen = Newer(_seed, other);
        _current = chosen;
        _currentOrigin = chosen == null ? "none" : (ReferenceEquals(chosen, _seed) ? "seed" : otherOrigin);
    }

    private static HelpCatalog? Newer(HelpCatalog? seed, HelpCatalog? other)
    {
        if (other == null)
        {
            return seed;
        }
        if (seed == null)
        {
            return other;
        }
        // A missing Updated ranks as MinValue. An undated download therefore beats an undated seed
        // but loses to any dated seed.
        return (other.Updated ?? DateTimeOffset.MinValue) >= (seed.Updated ?? DateTimeOffset.MinValue) ? other : seed;
    }

    private void SaveCache(string json, string? etag)
    {
        try
        {
            var directory = Path.GetDirectoryName(_cacheFilePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            // The catalog is written before its ETag. A failure in between costs at most one full
            // re-download.
            WriteAtomic(_cacheFilePath, json);
            if (string.IsNullOrEmpty(etag))
            {
                if (File.Exists(EtagFilePath))
                {
                    File.Delete(EtagFilePath);
                }
            }
            else
            {
                WriteAtomic(EtagFilePath, etag!);
            }
        }
        catch (Exception)
        {
            // A failed cache write costs one future re-download, nothing more.
        }
    }

    private static void WriteAtomic(string path, string text)
    {
        // The temp file sits beside the target so Replace and Move stay on one volume. A .tmp left
        // by an earlier failure is simply overwritten.
        var temp = path + ".tmp";
        File.WriteAllText(temp, text);
        if (File.Exists(path))
        {
            // File.Replace requires an existing target, so the first write uses Move instead.
            File.Replace(temp, path, null);
        }
        else
        {
            File.Move(temp, path);
        }
    }

    public void Dispose() => _http.Dispose();
}
