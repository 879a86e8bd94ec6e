// Stand-in for BruTile, which no registry serves for net48. Only the members that 002
// ViewLayers/TileLayer.cs and OpenGL/Viewer.cs call, written from those callers: extents, tile
// indices, resolutions and the tiles of a schema that cover an extent.
namespace BruTile
{
    /// <summary>An axis-aligned rectangle in map units.</summary>
    public struct Extent : IEquatable<Extent>
    {
        public Extent(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }
        public double CenterX => (MinX + MaxX) / 2;
        public double CenterY => (MinY + MaxY) / 2;
        public double Width => MaxX - MinX;
        public double Height => MaxY - MinY;

        public bool Equals(Extent other)
        {
            return MinX == other.MinX && MinY == other.MinY && MaxX == other.MaxX && MaxY == other.MaxY;
        }

        public override bool Equals(object obj) => obj is Extent other && Equals(other);

        public override int GetHashCode()
        {
            return ((MinX.GetHashCode() * 31 + MinY.GetHashCode()) * 31 + MaxX.GetHashCode()) * 31 + MaxY.GetHashCode();
        }

        public static bool operator ==(Extent a, Extent b) => a.Equals(b);
        public static bool operator !=(Extent a, Extent b) => !a.Equals(b);

    }

    /// <summary>Where a tile sits: its column, row (0 at the top) and zoom level.</summary>
    public struct TileIndex : IEquatable<TileIndex>
    {
        public TileIndex(int col, int row, int level)
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; }
        public int Row { get; }
        public int Level { get; }

        public bool Equals(TileIndex other) => Col == other.Col && Row == other.Row && Level == other.Level;
        public override bool Equals(object obj) => obj is TileIndex other && Equals(other);
        public override int GetHashCode() => (Col * 397 ^ Row) * 397 ^ Level;
        public static bool operator ==(TileIndex a, TileIndex b) => a.Equals(b);
        public static bool operator !=(TileIndex a, TileIndex b) => !a.Equals(b);
    }

    /// <summary>A tile: its index and the extent it covers.</summary>
    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public Extent Extent { get; set; }
    }

    /// <summary>One zoom level: map units per pixel.</summary>
    public class Resolution
    {
        public Resolution(double unitsPerPixel)
        {
            UnitsPerPixel = unitsPerPixel;
        }

        public double UnitsPerPixel { get; }
    }

    /// <summary>How a tile set divides the map: levels, extent and the tiles over an extent.</summary>
    public interface ITileSchema
    {
        Extent Extent { get; }
        IDictionary<int, Resolution> Resolutions { get; }
        IEnumerable<TileInfo> GetTileInfos(Extent extent, int level);
    }

    /// <summary>A schema with the tiles it serves.</summary>
    public interface ITileSource
    {
        ITileSchema Schema { get; }

        /// <summary>The tile's image bytes; null when it cannot be had.</summary>
        Task<byte[]> GetTileAsync(TileInfo tileInfo);
    }

    public static class Utilities
    {
        /// <summary>
        /// The level whose units per pixel is nearest (by ratio) to unitsPerPixel; 0 when there
        /// are no levels.
        /// </summary>
        public static int GetNearestLevel(IDictionary<int, Resolution> resolutions, double unitsPerPixel)
        {
            int best = 0;
            double bestDistance = double.MaxValue;
            foreach (var kvp in resolutions)
            {
                double distance = Math.Abs(Math.Log(kvp.Value.UnitsPerPixel / unitsPerPixel));
                if (double.IsNaN(distance))
                    distance = double.MaxValue;
                if (distance < bestDistance || (distance == bestDistance && kvp.Key < best))
                {
                    best = kvp.Key;
                    bestDistance = distance;
                }
            }
            return best;
        }
    }
}
