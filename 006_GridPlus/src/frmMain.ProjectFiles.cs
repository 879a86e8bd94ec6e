/*
 * Keeps the form's project state: it sets the coordinate system and the transforms built from it,
 * stores the tuning parameters of the grid algorithms in Settings, and writes and reads project
 * files. SaveProject writes one BSON document with a header, a layers array in which each layer
 * writes its own record, and the layer and view bounds. LoadProject first empties the map except
 * for its first layer, then reads that document field by field and builds a layer object for each
 * record according to its LayerType. A file whose first four bytes equal m_signature is sent
 * instead to LoadProjectOld, which walks the older flat binary layout that SaveProjectOld writes.
 * Both loaders register each layer with m_layers, attach the form's handlers, and finish by
 * seeding the undo baselines and refreshing the title.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Text;
using MongoDB.Bson.IO;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System.Security.Permissions;
using EVRALIX;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.OpenGL;

namespace GridPlus
{
    public partial class frmMain : Form
    {
        #region Properties
        /// <summary>
        /// Sets the project coordinate system and rebuilds the transforms to and from the viewer's
        /// system and toward UTM and WGS84 geographic. The flag m_ISWGS84 is set by case: 1 for a
        /// geographic system, 3 for null, 2 for anything else (which also clears the zone), and 0
        /// is kept for a projected system only when the flag was already 0. A projected system that
        /// arrives while the flag is 1, 2 or 3 therefore takes the last branch.
        /// </summary>
        public void SetCoordSys(ProjNet.CoordinateSystems.CoordinateSystem coordSys)
        {
            _coordSys = coordSys;
            if (coordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem)
            {
                this.m_ISWGS84 = 1;
            }
            else if (this.m_ISWGS84 == 0 && coordSys is ProjNet.CoordinateSystems.ProjectedCoordinateSystem)
            {
                // Cartography.GetUtmZone receives the current zone together with the system, and
                // its result replaces m_UtmZone.
                this.m_UtmZone = Cartography.GetUtmZone(m_UtmZone, coordSys);
                this.m_ISWGS84 = 0;
            }
            else if (coordSys == null)
            {
                this.m_ISWGS84 = 3;
            }
            else
            {
                // Zone 0 means no UTM zone is set, so _toUtm below keeps its earlier value.
                this.m_ISWGS84 = 2;
                this.m_UtmZone = 0;
            }
            // Both viewer transforms are rebuilt on every call, a null system included;
            // Cartography.GetCoordTrans takes the source system first, so these two run in
            // opposite directions.
            _fromViewer = Cartography.GetCoordTrans(this.m_viewer.CoordSys, coordSys);
            _toViewer = Cartography.GetCoordTrans(coordSys, this.m_viewer.CoordSys);
            ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory factory = new ProjNet.CoordinateSystems.Transformations.CoordinateTransformationFactory();
            // The sign of m_UtmZone picks the hemisphere and its magnitude picks the zone: -33
            // gives WGS84 UTM zone 33 south, and 33 gives zone 33 north. The projection is built
            // even for zone 0 or a null system, but it is only used below when the zone is
            // non-zero.
            ProjNet.CoordinateSystems.ProjectedCoordinateSystem coordProjection = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(Math.Abs(this.m_UtmZone), this.m_UtmZone > 0);
            // With a null system _toUtm and _fromUtm keep their previous values; with zone 0
            // _toUtm does.
            if (coordSys != null)
            {
                if (this.m_UtmZone != 0) _toUtm = factory.CreateFromCoordinateSystems(coordSys, (ProjNet.CoordinateSystems.CoordinateSystem)coordProjection);
                ProjNet.CoordinateSystems.GeographicCoordinateSystem cs = ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84;
                // _fromUtm converts from the project system to WGS84 geographic. It is rebuilt
                // only for flags 0 and 2, so after a geographic system (flag 1) it keeps the
                // transform from the previous call.
                if (this.m_ISWGS84 == 2 || this.m_ISWGS84 == 0)
                {
                    _fromUtm = factory.CreateFromCoordinateSystems(coordSys, (ProjNet.CoordinateSystems.CoordinateSystem)cs);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Stores the viewer bounds, the static iteration counts and factors of GridOrtho,
        /// GridSmooth, GridMirror, GridSpacing and GridRefine, and the legend flag, all as strings.
        /// The keys must match the ones LoadSettings reads, or a saved value is never picked up.
        /// </summary>
        private void SaveSettings()
        {
            Settings.SaveString("Bounds", m_viewer.Bounds.ToString());
            Settings.SaveString("OuterIter", GridOrtho.ITATP.ToString());
            Settings.SaveString("InnerIter", GridOrtho.ITIN.ToString());
            Settings.SaveString("BoundIter", GridOrtho.ITBND.ToString());
            Settings.SaveString("OrthoFact", GridOrtho.ATPF.ToString());
            Settings.SaveString("BoundSmooth", GridOrtho.BFAC.ToString());
            Settings.SaveString("InnerSmooth", GridSmooth.ITSMO.ToString());
            Settings.SaveString("SmoothFact", GridSmooth.CSMO.ToString());
            Settings.SaveString("MirrorFact", GridMirror.FACMIR.ToString());
            Settings.SaveString("AttrFact", GridSpacing.RFAC.ToString());
            Settings.SaveString("RefineMFact", GridRefine.MFAC.ToString());
            Settings.SaveString("RefineNFact", GridRefine.NFAC.ToString());

            Settings.SaveString("ShowLegend", this.showLegend.ToString());
        }

        /// <summary>
        /// Reads back into the same static fields the values that SaveSettings stores. Passing each
        /// field by ref lets Settings write straight into it, and GetInt or GetDouble is chosen per
        /// key to match the field's type.
        /// </summary>
        private void LoadSettings()
        {
            string s = Settings.GetString("Bounds", m_viewer.Bounds.ToString());
            Settings.GetInt("OuterIter", ref GridOrtho.ITATP);
            Settings.GetInt("InnerIter", ref GridOrtho.ITIN);
            Settings.GetInt("BoundIter", ref GridOrtho.ITBND);
            Settings.GetDouble("OrthoFact", ref GridOrtho.ATPF);
            Settings.GetDouble("BoundSmooth", ref GridOrtho.BFAC);
            Settings.GetInt("InnerSmooth", ref GridSmooth.ITSMO);
            Settings.GetDouble("SmoothFact", ref GridSmooth.CSMO);
            Settings.GetDouble("MirrorFact", ref GridMirror.FACMIR);
            Settings.GetDouble("AttrFact", ref GridSpacing.RFAC);
            Settings.GetInt("RefineMFact", ref GridRefine.MFAC);
            Settings.GetInt("RefineNFact", ref GridRefine.NFAC);

            Settings.GetBool("ShowLegend", ref this.showLegend);
            
        }
        /// <summary>
        /// Writes the whole project to fileName as one BSON document, replacing any existing file.
        /// The wait cursor and the status line cover the write.
        /// </summary>
        public void SaveProject(string fileName)
        {
            Cursor = Cursors.WaitCursor;

            int i = 1;
            int n = m_layers.Count;
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (BsonBinaryWriter writer = new BsonBinaryWriter(fs))
            {
                writer.WriteStartDocument();

                // Header
                writer.WriteString("name", "Grid+");
                // count and the layers array both come from m_layers, so count equals the number
                // of records written into the array.
                writer.WriteInt32("count", n);
                // A project with no coordinate system writes none, as a raster layer does.
                if (_coordSys != null) writer.WriteString("coordSys", _coordSys.WKT);
                // On load utm_zone is read after coordSys, so the stored zone overwrites the
                // m_UtmZone that SetCoordSys derived there.
                writer.WriteInt32("utm_zone", m_UtmZone);

                // The layers array must come after coordSys, because LoadProject hands _coordSys
                // to each layer as it reads that layer, so the system has to be set by then.
                writer.WriteStartArray("layers");
                foreach (Layer lay in m_layers.Layers)
                {
                    lblStatus.Text = string.Format("Saving layers {0}/{1}", i++, n);
                    // DoEvents lets the status text repaint between layers while the write runs on
                    // the UI thread.
                    Application.DoEvents();

                    // Write the layer record (+ optional grid extension)
                    lay.Write(writer);

                    // The flag is cleared for each layer right after its record is written, so a
                    // layer written before a later failure is already marked as saved.
                    lay.IsModified = false;
                }
                writer.WriteEndArray();
                // bbox and view are written through BsonSerializer. LoadProject only picks them up
                // inside its Array case, so the serialized Bounds must come out as a BSON array.
                writer.WriteName("bbox");
                BsonSerializer.Serialize(writer, m_layers.Bounds);

                writer.WriteName("view");
                BsonSerializer.Serialize(writer, m_viewer.Bounds);

                writer.WriteEndDocument();
            }

            UpdateAppTitle(null);
            lblStatus.Text = "Project is saved.";
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// Replaces the current layers with the ones in fileName; a missing file returns with
        /// nothing changed. The format is chosen by the first four bytes: if they equal
        /// m_signature, the file uses the older flat layout handled by LoadProjectOld; otherwise it
        /// is read as BSON, where those bytes hold the document length.
        /// </summary>
        public void LoadProject(string fileName)
        {
            long count = 0;

            if (!System.IO.File.Exists(fileName))
            {
                return;
            }

            // Impose an empty map
            if (m_layers != null && m_layers.Count > 1)
            {
                // Layers are removed from the end down to index 1, so the indices still to visit
                // do not shift, and the layer at index 0 stays; with 4 layers, indices 3, 2 and 1
                // are removed.
                for (int i = m_layers.Count - 1; i > 0; i--)
                {
                    m_layers.RemoveAt(i);
                }
            }
            try
            {
                int signature = 0; ;

                // Only the first Int32 is read here, little-endian, and this stream is closed
                // before the file is opened again with the chosen reader.
                using (BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    signature = br.ReadInt32();
                }

                // Backwards compatability
                if (signature == m_signature)
                {
                    // LoadProjectOld has no try block of its own, so its exceptions land in the
                    // catch below. It seeds the undo baselines and updates the title itself, which
                    // is why this path returns at once.
                    LoadProjectOld(fileName);
                    return;
                }

                lblStatus.Text = String.Format("Loading {0}", fileName);
                Application.DoEvents();

                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (BsonBinaryReader reader = new BsonBinaryReader(fs))
                {
                    fs.Position = 0;
                    reader.ReadStartDocument();

                    // Top-level fields are handled by BSON type first and then by name, so their
                    // order in the file does not matter, except that coordSys must come before
                    // layers. A field that no case consumes is passed over by the checks after the
                    // switch.
                    while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                    {
                        string name = reader.ReadName();
                        var type = reader.GetCurrentBsonType();

                        switch (type)
                        {
                            case MongoDB.Bson.BsonType.String:
                                if (name == "name")
                                {
                                    string temp = reader.ReadString();
                                }
                                else if (name == "coordSys")
                                {
                                    // The WKT string is kept in _coordSysInfo, parsed by
                                    // Cartography.GetCoordSys and applied through SetCoordSys,
                                    // which rebuilds the viewer and UTM transforms; _spatialRef
                                    // records that the project carried a system.
                                    _coordSysInfo = reader.ReadString();
                                    _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                                    _spatialRef = true;
                                    SetCoordSys(_coordSys);
                                }
                                break;
                            case MongoDB.Bson.BsonType.Int32:
                                if (name == "count") count = (long)reader.ReadInt32();
                                else if (name == "utm_zone") m_UtmZone = reader.ReadInt32();
                                break;
                            case MongoDB.Bson.BsonType.Array:
                                if (name == "layers")
                                {
                                    // Each array element is one layer record, and the inner loop
                                    // ends at the array's EndOfDocument marker.
                                    reader.ReadStartArray();
                                    while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                                    {
                                        // A record written as a sub-document is opened here so
                                        // that Layer.ReadHeader starts on its first field; the
                                        // ReadEndDocument after the switch closes it.
                                        if (reader.GetCurrentBsonType() == MongoDB.Bson.BsonType.Document) reader.ReadStartDocument();

                                        // ReadHeader reads the fields common to every record. The
                                        // rest of the record is read by the concrete layer's
                                        // ReadData, and the header is then passed to that layer's
                                        // UpdateHeader.
                                        RecordHeader header = Layer.ReadHeader(reader);

                                        // Each case must consume the rest of its record, because
                                        // ReadEndDocument below expects the reader to be at the
                                        // record's end. The cases share one pattern: give the
                                        // project system before ReadData, pass the header after
                                        // it, update the bounds, add the layer to m_layers, wire
                                        // it to the form's handlers and refresh the layer list.
                                        switch ((LayerType)header.LayerType)
                                        {

                                            case LayerType.Radial:
                                                RadialGrid radialGrid = new RadialGrid();
                                                radialGrid.SetCoordSys(_coordSys, false);
                                                radialGrid.ReadData(reader);
                                                radialGrid.UpdateHeader(header);
                                                // Grid layers also route their property and cell-map
                                                // requests to the form's handlers.
                                                radialGrid.OnShowProperties += SetGridProperties_Click;
                                                radialGrid.ShowCellMap += ShowCellMapClick;
                                                radialGrid.UpdateBounds();
                                                m_layers.AddLayer(radialGrid, false, true);
                                                this.AddLayerHandlers(radialGrid);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Regular:
                                                RegularGrid regularGrid = new RegularGrid();
                                                regularGrid.SetCoordSys(_coordSys, false);
                                                regularGrid.ReadData(reader);
                                                regularGrid.UpdateHeader(header);
                                                regularGrid.OnShowProperties += SetGridProperties_Click;
                                                regularGrid.ShowCellMap += ShowCellMapClick;
                                                regularGrid.UpdateBounds();
                                                m_layers.AddLayer(regularGrid, false, true);
                                                this.AddLayerHandlers(regularGrid);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Attribute:
                                            case LayerType.Attrib3D:
                                            case LayerType.ActiveZone:
                                            // The types the editor gives the grids it makes and imports (their records hold the curvilinear data only)
                                            case LayerType.Grid: case LayerType.GridFile: case LayerType.CurvilinearGrid: case LayerType.CurvilinearRGF: case LayerType.CurvGrid: case LayerType.RGFGrid: case LayerType.EFDC_grid:
                                                CurvilinearGrid curvilinearGrid = new CurvilinearGrid();
                                                curvilinearGrid.SetCoordSys(_coordSys, false);
                                                curvilinearGrid.ReadData(reader);
                                                curvilinearGrid.UpdateHeader(header);
                                                curvilinearGrid.OnShowProperties += SetGridProperties_Click;
                                                curvilinearGrid.ShowCellMap += ShowCellMapClick;
                                                curvilinearGrid.UpdateBounds();
                                                m_layers.AddLayer(curvilinearGrid, false, true);
                                                this.AddLayerHandlers(curvilinearGrid);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Spline:
                                                SplineLayer splineLayer = new SplineLayer(m_viewer);
                                                splineLayer.SetCoordSys(_coordSys, false);
                                                splineLayer.ReadData(reader);
                                                splineLayer.UpdateHeader(header);
                                                // Spline layers send property requests to
                                                // UpdateProperties rather than to the grid
                                                // properties handler.
                                                splineLayer.OnShowProperties += UpdateProperties;
                                                splineLayer.UpdateBounds();
                                                m_layers.AddLayer(splineLayer, false, true);
                                                this.AddLayerHandlers(splineLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Line:
                                            case LayerType.Markers:
                                            case LayerType.ScatterData: // the type Import Scatter Data gives
                                                ScatterLayer scatterLayer = new ScatterLayer(m_viewer);
                                                scatterLayer.SetCoordSys(_coordSys, false);
                                                scatterLayer.ReadData(reader);
                                                scatterLayer.UpdateHeader(header);
                                                scatterLayer.UpdateBounds();
                                                m_layers.AddLayer(scatterLayer, false, true);
                                                this.AddLayerHandlers(scatterLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Transect:
                                            case LayerType.Transect_layer: // the type Import Cross-Section gives
                                                TransectLayer transectLayer = new TransectLayer(m_viewer);
                                                transectLayer.SetCoordSys(_coordSys, false);
                                                transectLayer.ReadData(reader);
                                                transectLayer.UpdateHeader(header);
                                                transectLayer.UpdateBounds();
                                                m_layers.AddLayer(transectLayer, false, true);
                                                this.AddLayerHandlers(transectLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.Area:
                                            case LayerType.Line3D:
                                            case LayerType.Volume:
                                            case LayerType.Filled3D:
                                            case LayerType.Marker3D:
                                            case LayerType.Text3D:
                                            // The types Import Overlay gives (OverlayLayer.ReadFromFile)
                                            case LayerType.LandBoundary: case LayerType.Polyline3D: case LayerType.Shapefile: case LayerType.Keyhole: case LayerType.XYZ: case LayerType.Mapinfo:
                                                OverlayLayer overlayLayer = new OverlayLayer(m_viewer);
                                                overlayLayer.SetCoordSys(_coordSys, false);
                                                overlayLayer.ReadData(reader);
                                                overlayLayer.UpdateHeader(header);
                                                overlayLayer.UpdateBounds();
                                                m_layers.AddLayer(overlayLayer, false, true);
                                                this.AddLayerHandlers(overlayLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.DemImage:
                                            case LayerType.DemSparse:
                                            case LayerType.DemTIN:
                                            case LayerType.DemSynth:
                                            case LayerType.DemByte:
                                            case LayerType.DemShort:
                                            case LayerType.DemInt:
                                            // The types Import DEM gives (DemLayer.LoadFromFile)
                                            case LayerType.DEM_ArcGIS_Ascii: case LayerType.DEM_Surfer_Ascii: case LayerType.DEM_Surfer_6: case LayerType.DEM_Surfer_7: case LayerType.DEM_TB2: case LayerType.DEM_VerticalMapper:
                                                DemLayer demLayer = new DemLayer(m_viewer);
                                                demLayer.SetCoordSys(_coordSys, false);
                                                demLayer.ReadData(reader);
                                                demLayer.UpdateHeader(header);
                                                // The DEM layer is added only when its record named
                                                // a source file, which LoadFromFile then reads
                                                // again. With an empty FileName the record has still
                                                // been read in full, so the reader stays aligned and
                                                // the layer is dropped.
                                                if (!string.IsNullOrEmpty(demLayer.FileName))
                                                {
                                                    demLayer.Show3D = true;
                                                    // IsLatLon follows whether the layer's CoordSys,
                                                    // after ReadData, is a geographic system.
                                                    demLayer.IsLatLon = demLayer.CoordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
                                                    demLayer.LoadFromFile(demLayer.FileName);
                                                    demLayer.UpdateBounds();
                                                    // Unlike the other layers, the DEM layer is added
                                                    // with true as the second argument.
                                                    m_layers.AddLayer(demLayer, true, true);
                                                    this.AddLayerHandlers(demLayer);
                                                    UpdateLayers(null, null);
                                                }
                                                break;
                                            case LayerType.MapImage:
                                                RasterLayer rasterLayer = new RasterLayer(m_viewer, false);
                                                rasterLayer.SetCoordSys(_coordSys, false);
                                                rasterLayer.ReadData(reader);
                                                rasterLayer.UpdateHeader(header);
                                                rasterLayer.UpdateBounds();
                                                m_layers.AddLayer(rasterLayer, false, true);
                                                this.AddLayerHandlers(rasterLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.TextLabels:
                                                // LabelLayer is given m_layers.Count + 1, computed
                                                // before it is added; for a map holding 5 layers it
                                                // gets 6.
                                                LabelLayer textLayer = new LabelLayer(m_layers.Count + 1, false);
                                                textLayer.SetCoordSys(_coordSys, false);
                                                textLayer.ReadData(reader);
                                                textLayer.UpdateHeader(header);
                                                textLayer.UpdateBounds();
                                                m_layers.AddLayer(textLayer, false, true);
                                                this.AddLayerHandlers(textLayer);
                                                UpdateLayers(null, null);
                                                break;
                                            case LayerType.TileLayer:
                                                // Only one tile layer exists per form. The first
                                                // tile record creates m_tile and adds it to
                                                // m_layers, with false as the third argument, before
                                                // its data are read. If m_tile already exists,
                                                // including from before this load, its data are
                                                // replaced in place and it is not added again.
                                                if (m_tile == null)
                                                {
                                                    m_tile = new TileLayer(m_viewer);
                                                    m_tile.Name = "Online Background";
                                                    m_tile.Invalidated += new System.EventHandler(this.map_Invalidated);
                                                    this.AddLayerHandlers(m_tile);
                                                    m_layers.AddLayer(m_tile, false, false);
                                                }
                                                m_tile.ReadData(reader);
                                                m_tile.UpdateHeader(header);
                                                m_tile.UpdateBounds();
                                                UpdateLayers(null, null);
                                                break;
                                            default:
                                                // An unknown layer type is skipped field by field to
                                                // the end of its record, which positions the reader
                                                // for ReadEndDocument and the next record.
                                                while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                                                {
                                                    reader.SkipName();
                                                    reader.SkipValue();
                                                }
                                                break;
                                        }

                                        reader.ReadEndDocument();
                                    }

                                    reader.ReadEndArray();
                                }
                                else if (name == "bbox")
                                {
                                    // In files that SaveProject writes, bbox comes after layers,
                                    // so this is the last value this method assigns to
                                    // m_layers.Bounds.
                                    m_layers.Bounds = BsonSerializer.Deserialize<Bounds>(reader);
                                }
                                else if (name == "view")
                                {
                                    // view restores the viewer window that was saved with the
                                    // project.
                                    m_viewer.Bounds = BsonSerializer.Deserialize<Bounds>(reader);
                                }
                                break;
                        }

                        // After ReadName the reader waits on the value. A case that read nothing,
                        // such as an unknown name or an unlisted type, leaves the reader there,
                        // and SkipValue moves past the value so the loop can go on; for example, a
                        // Double field named scale matches no case and is skipped.
                        if (reader.State == MongoDB.Bson.IO.BsonReaderState.Name)
                        {
                            reader.SkipName();
                        }

                        if (reader.State == MongoDB.Bson.IO.BsonReaderState.Value)
                        {
                            reader.SkipValue();
                        }
                    }

                    reader.ReadEndDocument();
                }
            }
            catch (Exception ex)
            {
                // Layers read before the failure stay in the map; only the message and the cleared
                // file name mark the load as failed.
                DialogService.Show(String.Format("Failed to load the project.{0}{1}", Environment.NewLine, ex.Message), "Load Grid+ Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A project that did not load is not the one Save writes over.
                m_prj_file = string.Empty;
            }

            // These run after both success and failure, so the undo history starts from whatever
            // layers are loaded at that point.
            m_Undo.SeedBaselines();
            UpdateAppTitle(null);
            lblStatus.Text = "Ready";
        }

        /// <summary>
        /// Event-handler form of UpdateAppTitle, so that an event can refresh the title.
        /// </summary>
        public void UpdateTitle(object sender, EventArgs e)
        {
            UpdateAppTitle(null);
        }

        /// <summary>
        /// Reads the older flat binary layout that SaveProjectOld writes: an Int32 signature, an
        /// Int32 layer count, then layer records back to back, each opened by a header whose Size
        /// gives the record's length. A missing file returns silently, and a wrong signature shows
        /// an error and returns without touching the layers.
        /// </summary>
        public void LoadProjectOld(string fileName)
        {
            if (!System.IO.File.Exists(fileName))
            {
                return;
            }
            // load is always true and updatePrj always false here; both are passed unchanged to
            // the header and data loaders.
            bool load = true;
            bool updatePrj = false;

            lblStatus.Text = String.Format("Loading {0}", fileName);
            Application.DoEvents();

            using (BinaryReader br = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                int signature = br.ReadInt32();
                if (signature != m_signature)
                {
                    DialogService.Show("Invalid Grid+ Project File:\n" + fileName, "Load Grid+ Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                int layerCount = br.ReadInt32();
                // m_layers is cleared only when the file holds at least one layer, so a count of 0
                // leaves the current map as it is, including the layer LoadProject kept.
                if (layerCount > 0)
                {
                    m_layers.Clear();
                    // recNum is the byte offset of the next record; 8 skips the signature and the
                    // count.
                    long recNum = 8;
                    int layers = 0;
                    // The loop stops after layerCount records or at the end of the stream,
                    // whichever comes first, so a short file ends the loop instead of reading past
                    // its end.
                    while (layers < layerCount && recNum < br.BaseStream.Length)
                    {
                        // Seeking to recNum before every record means that a LoadData reading less
                        // or more than its record does not shift the next one; with header sizes
                        // 120 and 400, records start at offsets 8, 128 and 528.
                        br.BaseStream.Position = recNum;

                        RecordHeader header = Layer.LoadHeader(br, updatePrj);
                        // There is no default case: a record of an unlisted type builds nothing
                        // and is passed over by the Size step below.
                        switch ((LayerType)header.LayerType)
                        {
                            case LayerType.Radial:
                                RadialGrid radialGrid = new RadialGrid();
                                radialGrid.LoadData(br, load);
                                radialGrid.OnShowProperties += SetGridProperties_Click;
                                m_layers.AddLayer(radialGrid, false, true);
                                this.AddLayerHandlers(radialGrid);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Regular:
                                RegularGrid regularGrid = new RegularGrid();
                                regularGrid.LoadData(br, load);
                                regularGrid.OnShowProperties += SetGridProperties_Click;
                                m_layers.AddLayer(regularGrid, false, true);
                                this.AddLayerHandlers(regularGrid);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Attribute:
                            case LayerType.Attrib3D:
                            case LayerType.ActiveZone:
                                CurvilinearGrid curvilinearGrid = new CurvilinearGrid();
                                curvilinearGrid.LoadData(br, load);
                                curvilinearGrid.OnShowProperties += SetGridProperties_Click;
                                curvilinearGrid.ShowCellMap += ShowCellMapClick;
                                m_layers.AddLayer(curvilinearGrid, false, true);
                                this.AddLayerHandlers(curvilinearGrid);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Spline:
                                SplineLayer splineLayer = new SplineLayer(m_viewer);
                                // The spline layer is the only case here given the project system
                                // before loading; the other cases set none.
                                splineLayer.SetCoordSys(_coordSys, false);
                                splineLayer.LoadData(br, load);
                                splineLayer.OnShowProperties += UpdateProperties;
                                m_layers.AddLayer(splineLayer, false, true);
                                this.AddLayerHandlers(splineLayer);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Line:
                            case LayerType.Markers:
                                ScatterLayer scatterLayer = new ScatterLayer(m_viewer);
                                scatterLayer.LoadData(br, load);
                                m_layers.AddLayer(scatterLayer, false, true);
                                this.AddLayerHandlers(scatterLayer);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Transect:
                                TransectLayer transectLayer = new TransectLayer(m_viewer);
                                transectLayer.LoadData(br, load);
                                m_layers.AddLayer(transectLayer, false, true);
                                this.AddLayerHandlers(transectLayer);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.Area:
                            case LayerType.Line3D:
                            case LayerType.Volume:
                            case LayerType.Filled3D:
                                OverlayLayer overlayLayer = new OverlayLayer(m_viewer);
                                overlayLayer.LoadData(br, load);
                                m_layers.AddLayer(overlayLayer, false, true);
                                this.AddLayerHandlers(overlayLayer);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.DemImage:
                            case LayerType.DemSparse:
                            case LayerType.DemTIN:
                            case LayerType.DemSynth:
                            case LayerType.DemByte:
                            case LayerType.DemShort:
                            case LayerType.DemInt:
                                DemLayer demLayer = new DemLayer(m_viewer);
                                demLayer.LoadData(br, load);
                                // As in LoadProject, the DEM layer is added only when its record
                                // named a source file.
                                if (!string.IsNullOrEmpty(demLayer.FileName))
                                {
                                    demLayer.Show3D = true;
                                    demLayer.IsLatLon = demLayer.CoordSys is ProjNet.CoordinateSystems.GeographicCoordinateSystem;
                                    demLayer.LoadFromFile(demLayer.FileName);
                                    m_layers.AddLayer(demLayer, true, true);
                                    this.AddLayerHandlers(demLayer);
                                    UpdateLayers(null, null);
                                }
                                break;
                            case LayerType.MapImage:
                                RasterLayer rasterLayer = new RasterLayer(m_viewer, false);
                                rasterLayer.LoadData(br, load);
                                m_layers.AddLayer(rasterLayer, false, true);
                                this.AddLayerHandlers(rasterLayer);
                                UpdateLayers(null, null);
                                break;
                            case LayerType.TileLayer:
                                // As in LoadProject, an existing m_tile is reused; here, though,
                                // the AddLayer call sits outside the null check and runs after
                                // LoadData.
                                if (m_tile == null)
                                {
                                    m_tile = new TileLayer(m_viewer);
                                    m_tile.Name = "Online Background";
                                    m_tile.Invalidated += new System.EventHandler(this.map_Invalidated);
                                    this.AddLayerHandlers(m_tile);
                                }
                                m_tile.LoadData(br, load);
                                m_layers.AddLayer(m_tile, false, false);
                                UpdateLayers(null, null);
                                break;
                        }
                        // header.Size must cover the whole record, header included, for recNum to
                        // land on the start of the next record.
                        recNum += header.Size;
                    }
                }
            }

            m_Undo.SeedBaselines();
            UpdateAppTitle(null);
            lblStatus.Text = "Ready";
        }
        /// <summary>
        /// Writes the older flat layout that LoadProjectOld reads: the signature and the layer
        /// count, 8 bytes in all, then each layer's record from Layer.Save. The count is taken from
        /// the same list the records are written from, so the two match.
        /// </summary>
        public void SaveProjectOld(string fileName)
        {
            Cursor = Cursors.WaitCursor;

            int i = 1;
            int n = m_layers.Count;
            using (BinaryWriter bw = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write)))
            {
                bw.Write(m_signature);
                bw.Write(n);
                foreach (Layer lay in m_layers.Layers)
                {
                    lblStatus.Text = String.Format("Saving layers {0}/{1}", i++, n);
                    Application.DoEvents();

                    lay.Save(bw);
                }
            }

            // Modified flags are cleared only after the writer has closed the file, unlike
            // SaveProject, which clears each layer as it is written.
            foreach (Layer lay in m_layers.Layers)
            {
                lay.IsModified = false;
            }

            UpdateAppTitle(null);
            lblStatus.Text = "Project is saved.";
            Cursor = Cursors.Default;
        }
        #endregion
    }
}
