// Stand-in for BruTile.Predefined (BruTile is not served for net48): the global spherical
// mercator schema that 002 TileLayer.cs builds, and KnownTileSources, which knows no predefined
// source here.
namespace BruTile.Predefined
{
    /// <summary>
    /// The web-mercator tile grid (EPSG:3857): 256-pixel tiles, level z has 2^z by 2^z tiles
    /// covering ±20037508.34 m both ways, rows counted from the top.
    /// </summary>
    public class GlobalSphericalMercator : ITileSchema
    {
        const double HalfWorld = 20037508.342789244;
        const int TileSize = 256;

        public GlobalSphericalMercator(int minZoomLevel = 0, int maxZoomLevel = 19)
        {
            for (int level = minZoomLevel; level <= maxZoomLevel; level++)
                Resolutions[level] = new Resolution(2 * HalfWorld / TileSize / Math.Pow(2, level));
        }

        public Extent Extent { get; } = new Extent(-HalfWorld, -HalfWorld, HalfWorld, HalfWorld);
        public IDictionary<int, Resolution> Resolutions { get; } = new SortedDictionary<int, Resolution>();

        /// <summary>The level's tiles that overlap extent (none outside the world).</summary>
        public IEnumerable<TileInfo> GetTileInfos(Extent extent, int level)
        {
            double tileSpan = TileSize * Resolutions[level].UnitsPerPixel;
            double minX = Math.Max(extent.MinX, Extent.MinX), maxX = Math.Min(extent.MaxX, Extent.MaxX);
            double minY = Math.Max(extent.MinY, Extent.MinY), maxY = Math.Min(extent.MaxY, Extent.MaxY);
            if (!(minX < maxX && minY < maxY))
                yield break;
            int lastIndex = (int)Math.Round(Extent.Width / tileSpan) - 1;
            int firstCol = (int)Math.Floor((minX - Extent.MinX) / tileSpan);
            int lastCol = Math.Min(lastIndex, (int)Math.Ceiling((maxX - Extent.MinX) / tileSpan) - 1);
            int firstRow = (int)Math.Floor((Extent.MaxY - maxY) / tileSpan);
            int lastRow = Math.Min(lastIndex, (int)Math.Ceiling((Extent.MaxY - minY) / tileSpan) - 1);
            for (int row = firstRow; row <= lastRow; row++)
                for (int col = firstCol; col <= lastCol; col++)
                    yield return new TileInfo
                    {
                        Index = new TileIndex(col, row, level),
                        Extent = new Extent(Extent.MinX + col * tileSpan, Extent.MaxY - (row + 1) * tileSpan,
                            Extent.MinX + (col + 1) * tileSpan, Extent.MaxY - row * tileSpan),
                    };
        }
    }

    /// <summary>Predefined tile sources by number (TileLayer reads the number from saved files).</summary>
    public enum KnownTileSource
    {
    }

    public static class KnownTileSources
    {
        /// <summary>
        /// The predefined source of that number. This stand-in holds no list of predefined
        /// services, so there is none (null): TileLayer then keeps its current source.
        /// </summary>
        public static ITileSource Create(KnownTileSource source)
        {
            return null;
        }
    }
}
