// Stand-in for BruTile.Web (BruTile is not served for net48): a tile source that fills an URL
// template ({x}, {y}, {z}, {s}) and fetches the tile over HTTP. Where there is no network (as on
// this project's machines) the fetch finds nothing and the tile is null.
using System.Net.Http;

namespace BruTile.Web
{
    public class HttpTileSource : ITileSource
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly string urlFormatter;
        readonly List<string> serverNodes;
        int nextNode;

        public HttpTileSource(ITileSchema tileSchema, string urlFormatter, IEnumerable<string> serverNodes = null, string name = null)
        {
            Schema = tileSchema;
            this.urlFormatter = urlFormatter;
            this.serverNodes = serverNodes?.ToList() ?? new List<string>();
            Name = name ?? "";
        }

        public string Name { get; }
        public ITileSchema Schema { get; }

        /// <summary>The tile's URL: the template with its column, row, level and server filled in.</summary>
        Uri GetUri(TileInfo tileInfo)
        {
            string url = urlFormatter
                .Replace("{x}", tileInfo.Index.Col.ToString())
                .Replace("{y}", tileInfo.Index.Row.ToString())
                .Replace("{z}", tileInfo.Index.Level.ToString());
            if (serverNodes.Count > 0)
                url = url.Replace("{s}", serverNodes[(nextNode++ & int.MaxValue) % serverNodes.Count]);
            return new Uri(url);
        }

        /// <summary>The tile's bytes from its URL; null when the request fails.</summary>
        public async Task<byte[]> GetTileAsync(TileInfo tileInfo)
        {
            try
            {
                using (var response = await client.GetAsync(GetUri(tileInfo)).ConfigureAwait(false))
                    return response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) : null;
            }
            catch (HttpRequestException) { return null; }
            catch (TaskCanceledException) { return null; }
        }
    }
}
