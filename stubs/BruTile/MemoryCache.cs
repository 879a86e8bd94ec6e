// Stand-in for BruTile.Cache.MemoryCache (BruTile is not served for net48): tiles kept in memory
// by index; past maxTiles the least recently used are dropped down to minTiles.
namespace BruTile.Cache
{
    public class MemoryCache<T>
    {
        readonly Dictionary<TileIndex, T> tiles = new Dictionary<TileIndex, T>();
        readonly Dictionary<TileIndex, long> lastUsed = new Dictionary<TileIndex, long>();
        readonly object sync = new object();
        long clock;

        public MemoryCache(int minTiles = 100, int maxTiles = 200)
        {
            if (minTiles > maxTiles)
                throw new ArgumentException("minTiles must not exceed maxTiles.");
            MinTiles = minTiles;
            MaxTiles = maxTiles;
        }

        readonly int MinTiles;
        readonly int MaxTiles;

        public void Add(TileIndex index, T tile)
        {
            lock (sync)
            {
                tiles[index] = tile;
                lastUsed[index] = ++clock;
                if (tiles.Count > MaxTiles)
                    foreach (var old in lastUsed.OrderBy(kvp => kvp.Value).Take(tiles.Count - MinTiles).Select(kvp => kvp.Key).ToList())
                    {
                        tiles.Remove(old);
                        lastUsed.Remove(old);
                    }
            }
        }

        /// <summary>The tile at index, or the default (null) when it is not cached.</summary>
        public T Find(TileIndex index)
        {
            lock (sync)
            {
                if (!tiles.TryGetValue(index, out T tile))
                    return default(T);
                lastUsed[index] = ++clock;
                return tile;
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                tiles.Clear();
                lastUsed.Clear();
            }
        }
    }
}
