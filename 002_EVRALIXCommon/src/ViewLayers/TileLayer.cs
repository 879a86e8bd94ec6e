/*
 * Renders a web-map tile background in OpenGL: tiles are requested asynchronously from a BruTile
 * tile source, decoded on the UI thread, kept in a memory cache and drawn as textured quads in the
 * viewer. A fetcher owned by TileLayer downloads tiles for the viewer's current extent and
 * resolution and reports each one through DataChanged. The handler decodes the bytes, caches the
 * tile and raises Invalidated at most about once per 10 ms, leaving the rest to a timer. Draw
 * picks the level nearest the viewer's resolution, draws cached tiles from up to four coarser
 * levels as a backdrop and the wanted level on top, and frees textures of tiles that left the
 * view. The source is stored as an integer id that round-trips through BSON, binary and INI
 * persistence, each rebuilding source, cache and fetcher via SetTileSource.
 */
using BruTile;
using BruTile.Cache;
using BruTile.Predefined;
using BruTile.Web;
using EVRALIX.Common.OpenGL;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MongoDB.Bson.IO;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.ViewLayers.Settings;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// One tile: its BruTile position, the raw downloaded bytes, the decoded image and the OpenGL
    /// texture made from that image; TexID 0 means no texture exists yet.
    /// </summary>
    public class Tile<T>
    {
        public TileInfo Info { get; set; }
        public T Image { get; set; }

        public long StartAnimation { get; set; }
        public byte[] Data { get; set; }

        public int TexID { get; set; }
        /// <summary>
        /// Frees the GL texture and resets TexID to 0 so DrawTile rebuilds it from Image if the
        /// tile is drawn again; errors from the GL call are swallowed and TexID is still reset.
        /// </summary>
        public void Delete()
        {
            if (TexID > 0)
            {
                try
                {
                    GL.DeleteTexture(TexID);
                }
                catch { }
                TexID = 0;
            }

        }
    }

    /// <summary>
    /// Outcome of one tile fetch; FetcherOnDataChanged uses the tile only when Error is null and
    /// Tile is set.
    /// </summary>
    public class DataChangedEventArgs<T>
    {
        public DataChangedEventArgs(Exception error, bool cancelled, Tile<T> tile)
        {
            Error = error;
            Cancelled = cancelled;
            Tile = tile;
        }

        public Exception Error { get; }

        public bool Cancelled { get; }

        public Tile<T> Tile { get; }
    }

    class FetchStrategy : IFetchStrategy
    {
        #region IFetchStrategy Members

        public IList<TileInfo> GetTilesWanted(ITileSchema schema, Extent extent, int level)
        {
            IList<TileInfo> requests = new List<TileInfo>();

            double unitsPerPixel = schema.Resolutions[level].UnitsPerPixel;

            // Selects the requested level and every coarser one (larger units per pixel), coarsest
            // first, e.g. with resolutions 4, 2 and 1 and the requested level at 2, tiles at 4 are
            // listed before tiles at 2, so overview tiles come before detail.
            var levels =
            from kvp in schema.Resolutions
            where unitsPerPixel <= kvp.Value.UnitsPerPixel
            orderby kvp.Value.UnitsPerPixel descending
            select kvp;

            foreach (var resolution in levels)
            {
                IEnumerable<TileInfo> tiles = schema.GetTileInfos(extent, resolution.Key);

                // Currently there is no visible advantage of sorting. Sorting on 
                // distance to the center of the viewport may not give expected results for
                // oblique views. A sorting function that returns all hits on the viewport first 
                // and then sorts on distance, irrespective of the hit on the oblique viewport, 
                // will probably give better results.
                tiles = SortByPriority(tiles, extent.CenterX, extent.CenterY);

                foreach (TileInfo tile in tiles)
                {
                    // Negative row or column indexes lie outside the tile grid and are never
                    // requested.
                    if (tile.Index.Row >= 0 && tile.Index.Col >= 0) requests.Add(tile);
                }
            }

            return requests;
        }

        private static IEnumerable<TileInfo> SortByPriority(IEnumerable<TileInfo> tiles, double centerX, double centerY)
        {
            // Nearest tile center to viewport center first, using plain Euclidean distance in map
            // units.
            return tiles.OrderBy(t => Distance(centerX, centerY, t.Extent.CenterX, t.Extent.CenterY));
        }

        public static double Distance(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt(Math.Pow(x1 - x2, 2) + Math.Pow(y1 - y2, 2));
        }

        #endregion
    }

    /// <summary>
    /// Steps between discrete resolutions; with an empty list the value is halved or doubled, and
    /// the traced results below assume the list runs from largest to smallest units per pixel.
    /// </summary>
    public static class ZoomHelper
    {
        /// <summary>
        /// Returns the first entry finer than the current value, e.g. [100, 50, 25] with 60 gives
        /// 50 and with 50 gives 25; if even the last entry is larger than the current value, that
        /// last entry is returned, so nothing finer than it is ever returned.
        /// </summary>
        public static double ZoomIn(IList<double> unitsPerPixelList, double unitsPerPixel)
        {
            if (unitsPerPixelList.Count == 0) return unitsPerPixel / 2;
            if (unitsPerPixelList[unitsPerPixelList.Count - 1] > unitsPerPixel) return unitsPerPixelList[unitsPerPixelList.Count - 1];

            foreach (var i in unitsPerPixelList)
            {
                if (i < unitsPerPixel) return i;
            }
            return unitsPerPixelList[unitsPerPixelList.Count - 1];
        }

        /// <summary>
        /// Scanning from the finest end, returns the first entry coarser than the current value,
        /// e.g. [100, 50, 25] with 30 gives 50 and with 50 gives 100; a value already above the
        /// first entry is pulled back to that entry.
        /// </summary>
        public static double ZoomOut(IList<double> unitsPerPixelList, double unitsPerPixel)
        {
            if (unitsPerPixelList.Count == 0) return unitsPerPixel * 2;
            if (unitsPerPixelList[0] < unitsPerPixel) return unitsPerPixelList[0];

            for (int i = unitsPerPixelList.Count - 1; i >= 0; i--)
            {
                if (unitsPerPixelList[i] > unitsPerPixel) return unitsPerPixelList[i];
            }
            return unitsPerPixelList[0];
        }
    }

    public class TileLayer : Layer
    {
        /// <summary>
        /// Decoded tiles keyed by TileIndex; filled by FetcherOnDataChanged on the UI thread, read
        /// by Draw, and handed to each fetcher at construction.
        /// </summary>
        private readonly MemoryCache<Tile<Image>> _tileCache = new MemoryCache<Tile<Image>>(200, 300);
        /// <summary>
        /// SetTileSource unsubscribes the old instance before creating a new one, so only the
        /// current fetcher's tiles reach the cache.
        /// </summary>
        private Fetcher<Image> _fetcher;
        ITileSource _tileSource;

        #region Construction

        private int _srcId = 22; // 22 is ArcGIS World Imagery
        /// <summary>
        /// Setting an id outside 0 to 22 is ignored and leaves the old value.
        /// </summary>
        public int SourceId
        {
            get { return _srcId; }
            set { SetTileSource(value); }
        }
        #endregion
        /// <summary>
        /// Tiles drawn in the last frame; Draw compares them with the new frame to free textures no
        /// longer needed.
        /// </summary>
        List<Tile<Image>> _drawn = new List<Tile<Image>>();
        /// <summary>
        /// Time of the last Invalidated raised for incoming tiles; DateTime.MinValue forces the
        /// next tile to trigger a redraw at once.
        /// </summary>
        DateTime m_lastDraw;
        /// <summary>
        /// One-shot timer that delivers a deferred redraw when tiles arrive faster than m_interval.
        /// </summary>
        readonly System.Windows.Forms.Timer _refreshTimer;
        /// <summary>
        /// Minimum gap in milliseconds between immediate redraw requests; the timer interval is
        /// this plus 5, i.e. 15 ms.
        /// </summary>
        double m_interval = 10;
        /// <summary>
        /// Starts with the same ArcGIS imagery source that id 22 selects; the timer is created
        /// stopped and only started by FetcherOnDataChanged.
        /// </summary>
        public TileLayer(Viewer viewer)
        {
            m_viewer = viewer;

            _tileSource = new HttpTileSource(new GlobalSphericalMercator(0, 18), "http://server.arcgisonline.com/ArcGIS/rest/services/World_Imagery/MapServer/tile/{z}/{y}/{x}", null, "ArcGIS Imagery");
            m_viewer.UpdateExtent();
            _fetcher = new Fetcher<Image>(_tileSource, _tileCache);
            _fetcher.DataChanged += FetcherOnDataChanged;

            _refreshTimer = new System.Windows.Forms.Timer { Interval = (int)m_interval + 5 };
            _refreshTimer.Tick += RefreshTimerTick;
        }

        #region Overrides of Layer
        public override void Draw(Viewer viewer)
        {

            m_viewer = viewer;
            if (!m_visible) return;

            if (m_viewer == null)
            {
                m_viewer = viewer;
                if (!TryInitializeViewport(_tileSource.Schema)) return;
                UpdateFetcher();
            }
            int l = 0;
            // A NaN resolution means the viewer extent has not been computed yet; if it is still
            // NaN after updating, level 0 is tried.
            if (double.IsNaN(m_viewer.UnitsPerPixel))
            {
                m_viewer.UpdateExtent();
            }
            if (!double.IsNaN(m_viewer.UnitsPerPixel))
            {
                var unitsPerPixel = m_viewer.UnitsPerPixel;
                // Picks the schema level whose resolution is nearest the viewer's current units
                // per pixel.
                l = Utilities.GetNearestLevel(_tileSource.Schema.Resolutions, unitsPerPixel);
            }
            // Double-check that the level exists
            if (!_tileSource.Schema.Resolutions.ContainsKey(l))
            {
                // Fall back to a valid level (e.g., the lowest level)
                int defaultLevel = int.MaxValue;
                // Falls back to the smallest level key in the schema; with no levels at all
                // nothing is drawn.
                foreach (var key in _tileSource.Schema.Resolutions.Keys)
                {
                    if (key < defaultLevel)
                    {
                        defaultLevel = key;
                    }
                }
                if (defaultLevel == int.MaxValue) return; // no levels found
                l = defaultLevel;
            }
            // 1. The tiles that M_Viewer wants...
            IEnumerable<TileInfo> tilesWanted = _tileSource.Schema.GetTileInfos(m_viewer.TileExtent, l);

            // Backdrop levels are up to four levels below l, clamped at 0, e.g. l = 6 checks
            // levels 2 to 5 and l = 2 checks 0 and 1.
            int minLevel = Math.Max(0, l - 4);
            // 2. Tiles that are available in the cache for the levels below the desired level
            List<TileInfo> tilesAvailable = new List<TileInfo>();
            for (int levelCheck = minLevel; levelCheck < l; levelCheck++)
            {
                // Ensure the offscreen level exists before calling GetTileInfos
                if (_tileSource.Schema.Resolutions.ContainsKey(levelCheck))
                {
                    foreach (var offScreen in _tileSource.Schema.GetTileInfos(m_viewer.TileExtent, levelCheck))
                    {
                        // Try to find a tile at this OFFSCREEN level... 
                        if (_tileCache.Find(offScreen.Index) != null)
                            // ...is it cached? Add it to the list (candidate)
                            tilesAvailable.Add(offScreen);
                    }
                }
            }

            // 4. Create a hashset of the tiles that we should keep around
            //    and add them by the index of the TileInfo (call this a two-dimensional
            //    tile id).
            HashSet<TileIndex> tilesToKeep = new HashSet<TileIndex>();
            foreach (var wanted in tilesWanted) tilesToKeep.Add(wanted.Index);
            foreach (var available in tilesAvailable) tilesToKeep.Add(available.Index);

            // 5. Erase any tile textures that are not in the mastersheet
            foreach (Tile<Image> drop in _drawn)
            {
                // TileIndex carries the level, so a tile is kept only if its exact level, column
                // and row is still wanted or used as backdrop; dropped tiles stay cached but lose
                // their texture, which DrawTile recreates on demand.
                if (!tilesToKeep.Contains(drop.Info.Index))
                    drop.Delete();
            }

            // 6. Clear the current list of tiles we want to use
            _drawn.Clear();

            // *** START DRAWING ***
            GL.Enable(EnableCap.Texture2D);

            // 7. Draw lower-resolution cached tiles so we see them
            //    first since they're "furthest away".
            foreach (var fallback in tilesAvailable)
            {
                // Backdrop tiles go first so the wanted level, drawn afterwards, covers them
                // wherever its tiles are already cached.
                Tile<Image> drawTile = _tileCache.Find(fallback.Index);
                if (drawTile != null)
                {
                    _drawn.Add(drawTile);
                    DrawTile(m_viewer, drawTile);
                }
            }

            //    Now draw the high-detailed / wanted tiles so
            //    we are at the current level the camera wants.
            foreach (TileInfo info in tilesWanted)
            {
                // Wanted tiles not yet downloaded are skipped, leaving the coarser backdrop
                // visible; they appear once the fetcher delivers them and Invalidated triggers
                // another Draw.
                Tile<Image> drawTile = _tileCache.Find(info.Index);
                if (drawTile != null)
                {
                    _drawn.Add(drawTile);
                    DrawTile(m_viewer, drawTile);
                }
            }

            GL.Disable(EnableCap.Texture2D);
            // Cleared so a pending refresh timer tick does not raise another redraw for tiles
            // already shown.
            _invalid = false;
        }
        /// <summary>
        /// Draws one tile as a textured quad over its map extent, creating the texture from the
        /// bitmap on first use or after Delete.
        /// </summary>
        public void DrawTile(Viewer viewer, Tile<Image> tile)
        {
            m_viewer = viewer;
            Extent extent = tile.Info.Extent;
            if (tile.TexID == 0)
            {
                tile.TexID = Texture.CreateTexture(tile.Image as Bitmap);
            }

            // White so the current color does not tint the texture under the default modulate
            // mode.
            GL.Color4(1.0f, 1.0f, 1.0f, 1.0f);
            GL.BindTexture(TextureTarget.Texture2D, tile.TexID);
            GL.Begin(PrimitiveType.Quads);
            // Texture row 0 is the image's top, so it maps to MaxY, the tile's upper edge; corners
            // run clockwise from top-left.
            GL.TexCoord2(0, 0);
            viewer.Vertex(extent.MinX, extent.MaxY, 0.0, _toViewer);
            GL.TexCoord2(1, 0);
            viewer.Vertex(extent.MaxX, extent.MaxY, 0.0, _toViewer);
            GL.TexCoord2(1, 1);
            viewer.Vertex(extent.MaxX, extent.MinY, 0.0, _toViewer);
            GL.TexCoord2(0, 1);
            viewer.Vertex(extent.MinX, extent.MinY, 0.0, _toViewer);
            GL.End();
            // Unbinds so the texture does not stay bound for whatever is drawn next.
            GL.BindTexture(TextureTarget.Texture2D, 0);
        }
        #endregion

        /// <summary>
        /// Maps an integer id to a source: 0 to 21 are cast to BruTile's KnownTileSource enum, 22
        /// is ArcGIS World Imagery; any other id leaves the current source and _srcId unchanged.
        /// </summary>
        public void SetTileSource(int srcId)
        {
            ITileSource ts = null;
            if (srcId >= 0 && srcId <= 21)
            {
                ts = KnownTileSources.Create((KnownTileSource)srcId);
            }
            else if (srcId == 22)
            {
                ts = new HttpTileSource(new GlobalSphericalMercator(0, 18), "http://server.arcgisonline.com/ArcGIS/rest/services/World_Imagery/MapServer/tile/{z}/{y}/{x}", null, "ArcGIS Imagery");
            }
            if (ts != null) { _srcId = srcId; SetTileSource(ts); }

        }

        #region Load ArcGIS Service
        /// <summary>
        /// The old fetcher is unsubscribed before it is aborted so tiles it still reports cannot
        /// enter the new cache, the cache is cleared because indices from the old source would
        /// collide, and ViewChanged starts fetching for the new source.
        /// </summary>
        public void SetTileSource(ITileSource source)
        {
            _fetcher.DataChanged -= FetcherOnDataChanged;
            _fetcher.AbortFetch();
            _tileSource = source;
            m_viewer.UpdateExtent();
            _tileCache.Clear();
            _fetcher = new Fetcher<Image>(_tileSource, _tileCache);
            _fetcher.DataChanged += FetcherOnDataChanged;
            ViewChanged();
        }

        /// <summary>
        /// UpdateExtent runs first so the fetcher receives the current extent and resolution.
        /// </summary>
        public void UpdateFetcher()
        {
            if (m_viewer == null) return;
            m_viewer.UpdateExtent();
            _fetcher.ViewChanged(m_viewer.TileExtent, m_viewer.UnitsPerPixel);
        }

        public void cancelOutstandingJobs()
        {
        }
        #endregion
        /// <summary>
        /// Resetting m_lastDraw makes the first tile after a view change raise Invalidated
        /// immediately instead of waiting for the timer.
        /// </summary>
        public override void ViewChanged()
        {
            m_lastDraw = DateTime.MinValue;
            UpdateFetcher();
            _invalid = true;
        }
        /// <summary>
        /// Re-posts itself to the UI thread through the first open form, so the cache, textures and
        /// timer are touched only on that thread; with no open form the tile is dropped.
        /// </summary>
        private void FetcherOnDataChanged(object sender, DataChangedEventArgs<Image> e)
        {
            
            var frm = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (frm == null) return;

            if (frm.InvokeRequired)
            {
                frm.BeginInvoke(new Action(() => FetcherOnDataChanged(sender, e)));
                return;
            }
            if (e.Error == null && e.Tile != null)
            {
                e.Tile.Image = TileToImage(e.Tile.Data);
                if (e.Tile.Image == null) return;

                _tileCache.Add(e.Tile.Info.Index, e.Tile);
                _invalid = true;
                DateTime now = DateTime.Now;
                // If more than 10 ms have passed since the last redraw request, redraw now;
                // otherwise restart the 15 ms timer so a burst collapses, e.g. tiles at 0, 4 and 8
                // ms give one redraw at 0 ms and one when the timer fires at about 23 ms.
                bool willInvalidate = now.Subtract(m_lastDraw).TotalMilliseconds > m_interval;
                if (willInvalidate)
                {
                    _refreshTimer.Stop();
                    Invalidated?.Invoke(sender, null);
                    m_lastDraw = now;
                }
                else
                {
                    _refreshTimer.Stop();
                    _refreshTimer.Start();
                }
            }
        }
        /// <summary>
        /// Stops itself, and raises Invalidated only if Draw has not already cleared _invalid.
        /// </summary>
        private void RefreshTimerTick(object sender, EventArgs e)
        {
            _refreshTimer.Stop();
            m_lastDraw = DateTime.Now;
            if (_invalid && Invalidated != null)
                Invalidated(this, null);
        }
        private void CompositionTargetRendering(object sender, EventArgs e)
        {
            if (!_invalid) return;
            if (m_viewer == null)
            {
                if (!TryInitializeViewport(_tileSource.Schema)) return;
                UpdateFetcher();
            }
            _invalid = false;
        }

        /// <summary>
        /// Fits the schema's full extent to the viewer: extent width over viewer pixel width, times
        /// 256, is snapped to the nearest level, e.g. 1,024,000 units on 1,000 pixels gives 262,144
        /// before snapping; the view is then centered on the schema extent. NaN or non-positive
        /// widths return false and change nothing.
        /// </summary>
        private bool TryInitializeViewport(ITileSchema schema)
        {
            double width = m_viewer.Width;
            if (double.IsNaN(width)) return false;
            if (width <= 0) return false;
            var extentSize = 256 * schema.Extent.Width / width;
            var level = BruTile.Utilities.GetNearestLevel(schema.Resolutions, extentSize);

            m_viewer.UnitsPerPixel = schema.Resolutions[level].UnitsPerPixel;
            m_viewer.Center = new OpenTK.Mathematics.Vector2d(schema.Extent.CenterX, schema.Extent.CenterY);
            return true;
        }
        private static Image TileToImage(byte[] tile)
        {
            //  If you use dispose, you end up closing the pic. Do not dispose for now.
            // Undecodable bytes yield null, and the tile is then dropped by the caller.
            try
            {
                // A null array throws ArgumentNullException, a subclass of ArgumentException, so
                // it also yields null; image data is not validated up front (last argument false).
                var stream = new MemoryStream(tile);
                return Image.FromStream(stream, false, false);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            AddMenuItem("Properties ...", ChangePropertiesClick);
            AddMenuItem("Zoom to Layer", ViewExtentClick);
            return m_menu;
        }

        /// <summary>
        /// Opens the settings dialog modally; only an OK result marks the layer for redraw,
        /// refreshes the manager's data and raises PropertiesChanged.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            var frm = new frmBackgroundSettings(this);
            frm.ShowDialog();
            if (frm.DialogResult == DialogResult.OK)
            {
                this.IsReDrawn = false;
                m_manager.RefreshData();
                OnPropertiesChanged(this, e);
            }
        }
        public override void ViewExtentClick(object sender, EventArgs e)
        {
            // A fixed box in WGS84 geographic coordinates is transformed into the viewer's
            // coordinate system and assigned to its bounds, independent of the tile source's
            // extent.
            Bounds worldBounds = new Bounds(-120, 130, -52, 80, -100, 100);
            GeographicCoordinateSystem gcs = GeographicCoordinateSystem.WGS84;
            var coordTrans = Cartography.GetCoordTrans(gcs, m_viewer.CoordSys);
            m_viewer.Bounds.Assign(worldBounds.Transform(coordTrans));
            ReDraw();
            Invalidated?.Invoke(sender, e);
        }
        #region Read Write MongoDb
        /// <summary>
        /// Only the source id is written; ReadData restores it through SetTileSource.
        /// </summary>
        public override void WriteData(IBsonWriter writer)
        {
            writer.WriteInt32("srcId", _srcId);
        }

        public override void ReadData(IBsonReader reader)
        {
            // Reads fields until the document ends; isUtm and utmZone are read and discarded,
            // srcId rebuilds the source, and any field a case left unread is skipped so the next
            // ReadBsonType starts at the next field.
            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
            {
                var fieldName = reader.ReadName();
                var bsonTYpe = reader.GetCurrentBsonType();
                switch (bsonTYpe)
                {
                    case MongoDB.Bson.BsonType.Boolean:
                        if (fieldName == "isUtm")
                        {
                            bool b = reader.ReadBoolean();
                        }
                        break;
                    case MongoDB.Bson.BsonType.Int32:
                        if (fieldName == "srcId")
                        {
                            var i = reader.ReadInt32();
                            SetTileSource(i);
                        }
                        else if (fieldName == "utmZone")
                        {
                            var i = reader.ReadInt32();
                        }
                        break;
                    default:
                        break;
                }
                if (reader.State == BsonReaderState.Name)
                    reader.SkipName();
                if (reader.State == BsonReaderState.Value)
                    reader.SkipValue();
            }
        }
        #endregion
        #region Import
        /// <summary>
        /// The binary layout is a single Int32 source id, which LoadData reads back.
        /// </summary>
        public override void SaveData(BinaryWriter writer, bool saveSetting)
        {
            writer.Write(_srcId);
        }

        public override void LoadData(BinaryReader reader, bool loadSetting)
        {
            int srcId = reader.ReadInt32();
            SetTileSource(srcId);
        }

        /// <summary>
        /// Stops the refresh timer before disposing it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _refreshTimer.Stop();
                _refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Writes Title, Source and Visible after the base keys; ReadIniFile reads them back.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("LayerType={0}", "Online");
            fo.WriteLine("Title={0}", Name);
            fo.WriteLine("Source={0}", _srcId);
            fo.WriteLine("Visible={0}", m_visible);

        }
        public override void ReadIniFile(IniFile fi, string Section)
        {
            base.ReadIniFile(fi, Section);
            Name = fi.ReadString(Section, "Title", "");

            // A missing Source key yields 0, i.e. KnownTileSource value 0; exceptions while
            // switching are swallowed.
            try
            {
                int s = fi.ReadInteger(Section, "Source", 0);
                SetTileSource(s);
            }
            catch
            {
            }
            // Visible defaults to false when absent, so a section without it loads hidden.
            m_visible = fi.ReadBoolean(Section, "Visible", false);
            this.ReDraw();
        }
        /// <summary>
        /// Unlike WriteIniFile, writes no Visible key and does not call the base class.
        /// </summary>
        public override void WriteSection(string FileName, string Section)
        {
            IniFile fi = new IniFile(FileName);
            fi.WriteString(Section, "LayerType", "Online");
            fi.WriteString(Section, "Title", Name);
            fi.WriteInteger(Section, "Source", _srcId);
            fi.Flush();
            fi = null;
        }

        /// <summary>
        /// Reads the base keys, title and source; unlike ReadIniFile, Visible is not read and an
        /// exception from SetTileSource is not caught.
        /// </summary>
        public override void ReadSection(string FileName, string Section)
        {
            IniFile fi = new IniFile(FileName);

            base.ReadIniFile(fi, Section);
            Name = fi.ReadString(Section, "Title", "");

            int s = fi.ReadInteger(Section, "Source", 0);
            SetTileSource(s);
            fi = null;
        }
        #endregion
    }
}
