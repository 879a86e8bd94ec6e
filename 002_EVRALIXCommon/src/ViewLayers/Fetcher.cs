using System;
using System.Collections.Generic;
using BruTile;
using BruTile.Cache;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>Which tiles a view of the given extent and level needs, in fetch order.</summary>
    public interface IFetchStrategy
    {
        IList<TileInfo> GetTilesWanted(ITileSchema schema, Extent extent, int level);
    }

    /// <summary>
    /// Fetches the tiles a tile layer's view needs from its tile source, in the background. Each
    /// tile not in the cache and not already on its way is asked for once; its bytes come back
    /// through DataChanged (raised off the UI thread), which also reports a failed fetch.
    /// AbortFetch drops the results of every fetch started before it.
    /// </summary>
    public class Fetcher<T>
    {
        private readonly ITileSource _tileSource;
        private readonly MemoryCache<Tile<T>> _memoryCache;
        private readonly IFetchStrategy _strategy = new FetchStrategy();
        private readonly HashSet<TileIndex> _inProgress = new HashSet<TileIndex>();
        private int _generation;

        public event EventHandler<DataChangedEventArgs<T>> DataChanged;

        public Fetcher(ITileSource tileSource, MemoryCache<Tile<T>> memoryCache)
        {
            _tileSource = tileSource ?? throw new ArgumentNullException(nameof(tileSource));
            _memoryCache = memoryCache ?? throw new ArgumentNullException(nameof(memoryCache));
        }

        public void ViewChanged(Extent extent, double unitsPerPixel)
        {
            ITileSchema schema = _tileSource.Schema;
            int level = BruTile.Utilities.GetNearestLevel(schema.Resolutions, unitsPerPixel);
            int generation;
            lock (_inProgress) generation = _generation;
            foreach (TileInfo info in _strategy.GetTilesWanted(schema, extent, level))
            {
                if (_memoryCache.Find(info.Index) != null) continue;
                lock (_inProgress)
                {
                    if (!_inProgress.Add(info.Index)) continue;
                }
                Fetch(info, generation);
            }
        }

        public void AbortFetch()
        {
            lock (_inProgress)
            {
                _generation++;
                _inProgress.Clear();
            }
        }

        private async void Fetch(TileInfo info, int generation)
        {
            byte[] data = null;
            Exception error = null;
            try
            {
                data = await _tileSource.GetTileAsync(info).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            lock (_inProgress)
            {
                if (generation != _generation) return;
                _inProgress.Remove(info.Index);
            }
            Tile<T> tile = data == null ? null : new Tile<T> { Info = info, Data = data };
            DataChanged?.Invoke(this, new DataChangedEventArgs<T>(error, false, tile));
        }
    }
}
