/*
 * Draws the grid of an EFDC model as 3D line meshes in one of many view types, picks cells under a
 * ray, edits the cell index layout and exports the grid, its lines and its outlines to several
 * file formats. RebuildGeometry turns the grid's vertex map, the bed and water-surface elevations
 * and optional sediment bed layers into viewer-space vertices, matching transformed positions and
 * a flat list of index pairs, one pair per segment. SyncSceneMesh reruns it only when a stamp of
 * its inputs changes, then hands the segments to two MeshLayer objects that DrawScene renders. The
 * ray pick in GetObjectAt reads the same m_vertices array, so its walk must follow the vertex
 * order RebuildGeometry wrote. Context-menu grid edits invalidate the native layers and the stamp
 * before asking every layer to reload, and the INI readers and writers persist pens, label
 * settings and the view type.
 */
using System;
using System.Collections.Generic; using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data;
using System.IO;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;
using NetTopologySuite.Geometries;
using NetTopologySuite.Features;
using NetTopologySuite.IO;
using Sentry;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Xml;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Layers;


namespace EVRALIX.EFDC
{
    public class GridLayer : EFDC_Layer, ILayerNativeRender
    {
        /// <summary>
        /// Selects which geometry RebuildGeometry builds and which surfaces the outline is draped
        /// on; it is part of the scene stamp, so a change causes a rebuild on the next sync.
        /// </summary>
        public GridView ViewType = GridView.WaterColumn;
        public bool UseCorners = true;
        /// <summary>
        /// When set, the outline polylines are fetched lazily in SyncNative or SyncSceneMesh and
        /// drawn as a second mesh; the flag is also stamped, so toggling it rebuilds the scene.
        /// </summary>
        public bool ShowOutline;
        public bool ShowEast;
        public bool ShowSouth;

        /// <summary>
        /// Pen of the outline mesh; a transparent colour or a Custom dash style hides the outline,
        /// and its colour, width and dash are stamped so a pen edit rebuilds the scene.
        /// </summary>
        public Pen GridOutline = new Pen(Color.Silver, .5f);
        /// <summary>Pen of the grid lines: the layer's LineStyle, which the options dialog edits.</summary>
        public Pen GridLine { get => LineStyle; set => LineStyle = value; }
        public Pen EastLine = new Pen(Color.Red, 1.0f);
        public Pen SouthLine = new Pen(Color.Blue, 1.0f);
        /// <summary>
        /// Outline polylines from Grid.Outline(), null until first needed; ExportGridOutlines
        /// replaces the list, and the new object changes the stamp so the next SyncSceneMesh drapes
        /// the new outlines.
        /// </summary>
        public List<EVRALIX.Common.Geometry.Polyline3D> Outlines;
        /// <summary>
        /// Only the fonts of these labels are persisted, under keys numbered from 1 ("Lable_1", …);
        /// on reading, fonts are applied only to labels already present in the list.
        /// </summary>
        public List<System.Windows.Forms.Label> Lables = new List<System.Windows.Forms.Label>();
        public List<System.Windows.Forms.Label> UserLables = new List<System.Windows.Forms.Label>();
        public Font LabelFont = new Font(FontFamily.GenericSansSerif, 8);
        public Color LableBgColor = Color.Transparent;
        public Color LabelColor = Color.Black;
        public ContentAlignment LabelAlign = ContentAlignment.MiddleCenter;
        public bool LabelIJ = true;
        public int LabelSkipI = 1;
        public int LabelSkipJ = 1;
        /// <summary>
        /// Raised by ViewElevationAreaVolume with the level, area and volume arrays; when no
        /// handler is attached the curves are not computed at all.
        /// </summary>
        public event EventHandler<VolumeElevationEventArgs> OnPlotCurves;
        /// <summary>
        /// Invoked after each cell-map edit with a null argument; it is a plain delegate field, so
        /// any holder can replace it rather than add to it.
        /// </summary>
        public EventHandler OnRefreshInput;
        /// <summary>Raised after an edit of the grid (flip, rotate …) so the view reloads every layer's data.</summary>
        public event EventHandler<EventArgs> OnReloadAllLayerData;
        /// <summary>
        /// Forwards the sender and arguments of the edit command unchanged; nothing happens when no
        /// handler is attached.
        /// </summary>
        private void ReloadAllLayerData(object sender, EventArgs e) => OnReloadAllLayerData?.Invoke(sender, e);

        /// <summary>
        /// Vertex-map number of each grid node, indexed [I, J]; cell (Col, Row) uses nodes
        /// Col-1..Col by Row-1..Row. RebuildGeometry refreshes it from the grid and NodeIndex reads
        /// it for outline draping.
        /// </summary>
        private int[,] m_map;
        /// <summary>
        /// Per-vertex bed and water-surface points taken from the grid right after BuildVertexMap;
        /// both are indexed by the numbers stored in m_map.
        /// </summary>
        private Vector3[] m_bed;
        private Vector3[] m_wsel;
        /// <summary>
        /// Per-cell depth and bottom elevation given to SetData3D; when non-null they replace
        /// cell.Depth and cell.BELV and are indexed by loop position over the cell list, not by
        /// cell id.
        /// </summary>
        private float[] m_depth;
        private float[] m_bottom;
        /// <summary>
        /// Optional subset and order of cells to draw; null means every entry of grid.Cells in
        /// order.
        /// </summary>
        private int[] m_cellList3D;
        /// <summary>
        /// Positions matching m_vertices one for one, with X and Y mapped through the _toViewer
        /// coordinate transformation but not through the viewer; the scene meshes are built from
        /// these.
        /// </summary>
        private Vector3d[] m_rawVertices;

        public override EVRALIX.Common.ViewLayers.ZBand ZBand { get { return EVRALIX.Common.ViewLayers.ZBand.OverlayTop; } }

        public override EVRALIX.Visualization.Layers.LegendContent GetLegend()
        {
            // The legend shows a miniature grid drawn with the current grid pen's colour and
            // width, under the layer name.
            var legendItem = new LegendMiniGrid(Name, LineStyle.Color, LineStyle.Width);
            return new EVRALIX.Visualization.Layers.LegendContent(Name, new EVRALIX.Visualization.Layers.LegendItem[] { legendItem });
        }

        /// <summary>
        /// Base constructor: sets the layer type and a half-width silver grid pen, and subscribes
        /// EditableChanged so the editable-dependent menu item follows IsEditable.
        /// </summary>
        public GridLayer(int id) : base(id)
        {
            m_type = EVRALIX.Common.ViewLayers.LayerType.Grid;
            LineStyle = new Pen(Color.Silver, .5f);
            OnEditableChanged += EditableChanged;
        }

        public GridLayer(int id, Model model, bool isView3D) : this(id)
        {
            ID = id;
            m_model = model;
            m_isView3D = isView3D;
            ShowGrid = true;
            UpdateCoordSys();
            if (m_model != null)
            {
                m_i2 = model.Grid.IC - 1;
                m_j2 = model.Grid.JC - 1;
                m_k2 = model.Grid.KC;
            }
            // InitContexMenu reads m_isView3D, so it must run after that field is set; a 3D view
            // gets Clipping/Blanking and no Zoom to Layer.
            InitContexMenu();
        }
        public GridLayer(int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, bool isView3D) : this(id, model, isView3D)
        {
            // The parameter stamps the family identity; FixedTime is cleared for 3D views only.
            StampGridFamilyIdentity(par, isView3D);
            if (isView3D) FixedTime = false;
        }
        GridMapLayer m_mapLayer;
        public GridMapLayer MapLayer
        {
            get
            {
                // Created on first access; the transform is read through a lambda, so the map
                // layer uses the current _toViewer on every call rather than the value present at
                // creation.
                return m_mapLayer ??= new GridMapLayer(this)
                {
                    LayerToView = new EVRALIX.Common.Mapping.ProjNetTransform2D(() => _toViewer)
                };
            }
        }

        /// <summary>The grid label layer held by the native layer set.</summary>
        public EVRALIX.Visualization.Layers.ShapeSetLayer LabelLayer
        {
            get
            {
                return Native.Labels;
            }
        }
        NativeLayerSet m_native;
        /// <summary>
        /// Built lazily around MapLayer, so the first use of Native, NativeLayers, LabelLayer or
        /// LabelBakes also creates the map layer.
        /// </summary>
        NativeLayerSet Native => m_native ??=
            new NativeLayerSet("Grid labels",
                new EVRALIX.Visualization.Layers.MapLayer[] { MapLayer });
        public override IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers => Native.Layers;
        public int LabelBakes => Native.LabelBakes;

        // ---- scene-mesh layers (grid lines and grid outline) ------------------------------------------------------
        protected MeshLayer m_sceneLayer;
        protected MeshLayer m_sceneOutlineLayer;
        /// <summary>
        /// Snapshot of every input that shapes the scene meshes; SyncSceneMesh compares it with a
        /// fresh one and rebuilds only on a difference. The outline inputs sit in a nested tuple,
        /// and reference-typed inputs are boxed as object, so those elements compare through their
        /// Equals.
        /// </summary>
        private (object model, GridView viewType, object cellList, double time, int timeIdx, int i1, int i2,
            int j1, int j2, int k1, int k2, Color gridLineColor, float gridLineWidth, DashStyle gridLineDash,
            (bool showOutline, object outlines, Color gridOutlineColor, float gridOutlineWidth, DashStyle gridOutlineDash,
            object viewerRef)) m_sceneStamp;
        public override void ClearDisplayList()
        {
            // Only the native map and label set is invalidated here; the 3D scene meshes are
            // refreshed through the stamp, which is why the grid-edit handlers also call
            // InvalidateSceneGeometry.
            Native.Invalidate();
        }

        public override void SyncNative(EVRALIX.Common.OpenGL.Viewer viewer)
        {
            // Gate decides from visibility, the viewer and the labelled state whether anything
            // needs syncing; when it declines, transforms, outlines and labels are all left as
            // they are.
            if (!Native.Gate(m_visible, viewer, IsLabeled))
                return;
            UpdateTransformations(viewer);
            // Outlines are fetched once and cached, so turning ShowOutline on later fetches them
            // on the next sync.
            if (ShowOutline && m_model != null && Outlines == null)
                Outlines = m_model.Grid.Outline();
            // Labels are synced only for a labelled layer, and receive both the forward and the
            // inverse viewer transform.
            if (IsLabeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer);
        }

        /// <summary>Store the viewer and the 3D cell data and rebuild the scene mesh.</summary>
        public void SetData3D(EVRALIX.Common.OpenGL.Viewer viewer, float[] depth, float[] bottom, int[] cellList = null)
        {
            // The three arrays are kept by reference. The stamp records the cell-list object but
            // not the depth and bottom arrays, so a rebuild happens here only when some stamped
            // input, such as time, time index or the cell-list object, differs from the last
            // build.
            m_viewer = viewer;
            m_depth = depth;
            m_bottom = bottom;
            m_cellList3D = cellList;
            SyncSceneMesh();
        }

        /// <summary>Builds the line geometry of the selected view type in viewer coordinates, together with
        /// the matching raw positions.</summary>
        private void RebuildGeometry()
        {
            // Without a viewer or a grid nothing is built and the previously cached arrays stay as
            // they were.
            if (m_viewer == null || m_model?.Grid == null)
                return;

            var cellList = m_cellList3D;
            double time = Time;
            // Transforms are refreshed before any vertex is made, so every Forward call below uses
            // the _toViewer that matches this viewer.
            UpdateTransformations(m_viewer);

            // Plan view has no 3D lines; the cached arrays are cleared rather than left from the
            // previous view type.
            if (ViewType == GridView.Top)
            {
                m_vertices = null; m_indices = null; m_rawVertices = null;
                return;
            }

            string timingDetail = null;
            if (EVRALIX.Common.SystemHelpers.RenderTiming.Enabled)
                timingDetail = $"viewType={ViewType}";
            // The timing scope wraps the whole bake; the detail string is built only when render
            // timing is enabled.
            using (EVRALIX.Common.SystemHelpers.RenderTiming.Scope __rt = EVRALIX.Common.SystemHelpers.RenderTiming.Begin("Bake.Grid3D", timingDetail))
            {

            Grid grid = m_model.Grid;

            // BuildVertexMap with the current time and the optional per-cell depth and bottom
            // fills the grid's vertex map and per-vertex bed and surface points, so the four reads
            // that follow must come after it.
            grid.BuildVertexMap(time, m_depth, m_bottom, true);
            m_map = grid.VertexMap;
            int vertCount = grid.VertexCount;
            m_bed = grid.VertexBed;
            m_wsel = grid.VertexWSEL;

            // pt1 and pt2 start as copies of bed and surface and are corrected below for edges
            // where the bed lies above the water; only the WaterLayer branch reads them.
            Vector3[] pt1 = new Vector3[vertCount], pt2 = new Vector3[vertCount];

            int i, j, i1, j1, i2, j2, k, kk, idx;
            // When a cell list is given, m_depth and m_bottom are indexed by the loop position u,
            // not by the cell id. They must therefore be in cell-list order.
            int nid = cellList == null ? grid.Cells.Count : cellList.Length;
            // Loop counters are shared by all branches, so each branch resets what it uses before
            // its own loops.
            float delz;
            int km = grid.KC;
            // Highest layer index drawn is min(m_k2, KC) - 1, except that a single-layer grid uses
            // 1. Example: KC = 5 with m_k2 = 5 gives 4, with m_k2 = 3 gives 2, and KC = 1 gives 1
            // rather than 0.
            var kMax = (m_k2 < km ? m_k2 : km) - 1; if (km == 1) kMax = 1;
            // Running count of vertices added through Fd; branches that create vertices one by one
            // use it as the number of the next vertex.
            int indx0 = 0;
            // Both local functions add to vertices and rawPositions together, so every index in
            // indices is valid for both arrays.
            var vertices = new List<Vector3>();
            var indices = new List<int>();
            var rawPositions = new List<Vector3d>();

            // Adds a point given in model coordinates: the viewer-space position goes to vertices,
            // the transformed X and Y with the unchanged Z go to rawPositions.
            Vector3 Fd(double x, double y, float z, ICoordinateTransformation trans)
            {
                Vector3 pos = m_viewer.Forward(x, y, z, trans);
                vertices.Add(pos);
                var geo = Cartography.Transform(trans, x, y);
                rawPositions.Add(new Vector3d(geo.Item1, geo.Item2, z));
                return pos;
            }

            // Same as Fd for an existing point; zoffset is added to Z in both the viewer position
            // and the raw position, so Bottom's 0.001 lifts the bed lines by that amount in both.
            Vector3 Fe(Vector3 pt, ICoordinateTransformation trans, float zoffset = 0f)
            {
                Vector3 pos = m_viewer.Forward(pt, trans, zoffset);
                vertices.Add(pos);
                var geo = Cartography.Transform(trans, pt.X, pt.Y);
                rawPositions.Add(new Vector3d(geo.Item1, geo.Item2, pt.Z + zoffset));
                return pos;
            }

            for (i = 0; i < vertCount; i++) { pt1[i] = m_bed[i]; pt2[i] = m_wsel[i]; }
            // Every cell loop in this method uses the same rule: without a cell list u is the cell
            // index, otherwise cellList[u] is, while m_depth and m_bottom are still read at u.
            for (int u = 0; u < nid; u++)
            {
                int id = cellList == null ? u : cellList[u];

                Cell cell = grid.Cells[id];
                if (cell == null || !cell.IsPlotted)
                    continue;

                i = cell.Col - 1;
                j = cell.Row - 1;

                var depth = m_depth != null ? m_depth[u] : cell.Depth;
                // Cells outside the I/J display window, or whose depth does not exceed
                // m_model.HOFF, get no correction.
                if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2 || depth <= m_model.HOFF)
                    continue;

                // Corner vertex numbers in ring order (i,j), (i,j+1), (i+1,j+1), (i+1,j); edge idx
                // joins v[idx] and v[(idx+1)%4], and (idx+3)%4 is the corner before idx. Every
                // branch below uses this ring.
                int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };
                for (idx = 0; idx < 4; idx++)
                {
                    // An edge whose corner numbers fail the IsBetween check against vertCount is
                    // skipped, so unmapped corners are never indexed.
                    if (!MathHelpers.IsBetween(v[idx], 0, vertCount) || !MathHelpers.IsBetween(v[(idx + 1) % 4], 0, vertCount)) continue;
                    if (m_bed[v[idx]].Z <= m_wsel[v[idx]].Z || m_bed[v[(idx + 1) % 4]].Z <= m_wsel[v[(idx + 1) % 4]].Z) continue;
                    // both vertices of this edge have the bed above the water surface: move them onto the
                    // intersection with the neighbouring edges
                    pt1[v[idx]] = pt2[v[idx]] = EVRALIX.Common.Geometry.Geometry.IntersectLines_3D(m_wsel[v[idx]], m_bed[v[idx]], m_wsel[v[(idx + 3) % 4]], m_bed[v[(idx + 3) % 4]]);
                    // The second corner is intersected with the line toward the corner after it
                    // (idx+2), mirroring the first; since pt1 and pt2 get the same point, delz is
                    // zero there and every WaterLayer interface meets at that corner.
                    pt1[v[(idx + 1) % 4]] = pt2[v[(idx + 1) % 4]] = EVRALIX.Common.Geometry.Geometry.IntersectLines_3D(m_wsel[v[(idx + 1) % 4]], m_bed[v[(idx + 1) % 4]], m_wsel[v[(idx + 2) % 4]], m_bed[v[(idx + 2) % 4]]);
                }
            }

            if (ViewType == GridView.Top) // plan view at the water surface
            {
                for (i = 0; i < vertCount; i++)
                    Fe(m_wsel[i], _toViewer);
                for (int u = 0; u < nid; u++)
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;
                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                        continue;
                    int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };
                    for (idx = 0; idx < 4; idx++)
                    {
                        indices.Add(v[idx]);
                        indices.Add(v[(idx + 1) % 4]);
                    }
                }
            }

            // Bed surface: one vertex per vertex-map vertex, lifted by 0.001, then each drawn cell
            // adds its four edges as index pairs into those shared vertices, so an edge shared by
            // two cells is listed twice.
            if (ViewType == GridView.Bottom) // bed surface
            {
                for (i = 0; i < vertCount; i++)
                    Fe(m_bed[i], _toViewer, 0.001f);

                for (int u = 0; u < nid; u++)
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;
                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    // The bed, column and outline branches filter only on the I/J window, not on
                    // depth, so cells at or below HOFF are drawn too.
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                        continue;
                    int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };
                    for (idx = 0; idx < 4; idx++)
                    {
                        indices.Add(v[idx]);
                        indices.Add(v[(idx + 1) % 4]);
                    }
                }
            }

            // WaterLayer makes its own vertices per cell rather than sharing vertex-map vertices.
            // For each drawn cell it writes first the layer-interface rings and then two vertices
            // per corner per wall layer; GetObjectAt relies on exactly this order.
            if (ViewType == GridView.WaterLayer)
            {
                // vertCount is reset to the number of bottom values, so this branch needs m_bottom
                // and m_depth set; elvz is bottom plus depth, the water-surface elevation of each
                // entry.
                vertCount = m_bottom.Length;
                float[][] botz = grid.GetCornerValues(m_bottom, false);
                var elvz = new float[vertCount];
                for (i = 0; i < vertCount; i++) elvz[i] = m_bottom[i] + m_depth[i];
                // GetCornerValues yields per-cell corner arrays, read below at cell.ID - 1 with
                // corner n.
                float[][] elvc = grid.GetCornerValues(elvz, false);  // water surface corners

                indx0 = 0;
                var indx4 = new int[4];

                int k0, k1;
                for (int u = 0; u < nid; u++)
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;

                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    k0 = cell.KL - 1;
                    // k0 is the cell's lowest layer index (KL - 1); k1 is the first drawn one,
                    // max(m_k1, KL) - 1. Example: KL = 2 and m_k1 = 3 give k0 = 1 and k1 = 2.
                    k1 = (m_k1 > cell.KL ? m_k1 : cell.KL) - 1;

                    var depth = m_depth != null ? m_depth[u] : cell.Depth;
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2 || depth <= m_model.HOFF)
                        continue;

                    int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };

                    // delo sums DZCK(id, layer, 1) and multiplies the bed-to-surface difference,
                    // so it acts as a fraction of the water column. Example: bed 2, surface 6 and
                    // delo 0.25 put an interface at 3.
                    float delo = 0, delz2 = 0;
                    // Interfaces run from k0 to km inclusive, one more than the layers, so the top
                    // surface is included; an interface is drawn when its index lies in
                    // k1..kMax+1.
                    for (k = k0; k <= km; k++)
                    {
                        if (k > k0) delo += grid.DZCK(id, k - 1, 1);
                        if (k >= k1 && k <= kMax + 1)
                        {
                            for (idx = 0; idx < 4; idx++)
                            {
                                var i1v = v[idx];
                                // Interface height interpolates between the corrected points pt1
                                // (bed) and pt2 (surface) of the shared vertex, while the
                                // horizontal position comes from cell.Nodes.
                                delz = pt2[i1v].Z - pt1[i1v].Z;
                                var zpt = pt1[i1v].Z + delz * delo;
                                Fd(cell.Nodes[idx].Item1, cell.Nodes[idx].Item2, zpt, _toViewer); // layer interfaces
                                indx4[idx] = indx0++;
                            }

                            for (idx = 0; idx < 4; idx++)
                            {
                                indices.Add(indx4[idx]);
                                indices.Add(indx4[(idx + 1) % 4]);
                            }
                        }
                    }

                    var za1 = (m_bottom != null) ? m_bottom[u] : cell.BELV; // water bottom
                    delo = 0; delz2 = 0;
                    // Walls: each drawn layer k in k1..kMax gives every corner two vertices, one
                    // at the layer top (delo after adding layer k) and one at delz2, joined as one
                    // vertical segment, so a layer adds eight vertices and four segments.
                    for (k = k0; k < km; k++)
                    {
                        delo += grid.DZCK(id, k, 1);
                        if (k >= k1 && k <= kMax)
                        {
                            // delz2 becomes the base fraction of layer k, delo minus its own
                            // thickness, only for layers below km - 1.
                            if (k < km - 1) delz2 = delo - grid.DZCK(id, k, 1);

                            // Bottom
                            for (int n = 0; n < 4; n++)
                            {
                                i1 = cell.ID - 1;
                                // Wall corners use this cell's corner values botz and elvc, not
                                // pt1 and pt2, so they ignore the dry-edge correction.
                                var zpt = botz[i1][n] + delo * (elvc[i1][n] - botz[i1][n]);
                                Fd(cell.Nodes[n].Item1, cell.Nodes[n].Item2, zpt, _toViewer);
                                indices.Add(indx0++);

                                za1 = botz[cell.ID - 1][n] + delz2 * (elvc[cell.ID - 1][n] - botz[cell.ID - 1][n]);
                                Fd(cell.Nodes[n].Item1, cell.Nodes[n].Item2, za1, _toViewer);
                                indices.Add(indx0++);
                            }
                        }
                    }
                }
            }

            // Bed vertices come first and surface vertices after them, so surface vertex n sits at
            // n + vertCount. Each corner idx adds six indices: bed edge, surface edge and the
            // vertical at corner idx. Example: vertCount 100 and v[0] = 7 give bed 7 and surface
            // 107.
            if (ViewType == GridView.WaterColumn || ViewType == GridView.WaterBedColumn)
            {
                // bed vertices followed by the water surface vertices
                for (i = 0; i < vertCount; i++) Fe(m_bed[i], _toViewer);
                for (i = 0; i < vertCount; i++) Fe(m_wsel[i], _toViewer);

                for (int u = 0; u < nid; u++)
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;
                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                        continue;

                    int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };

                    for (idx = 0; idx < 4; idx++)
                    {
                        indices.Add(v[idx]);
                        indices.Add(v[(idx + 1) % 4]);
                        indices.Add(v[idx] + vertCount);
                        indices.Add(v[(idx + 1) % 4] + vertCount);
                        indices.Add(v[idx]);
                        indices.Add(v[idx] + vertCount);
                    }
                }
            }

            // Per cell: a ring at the bottom elevation, a ring at each layer top found by adding
            // DZCK(id, kk, depth) from layer KL-1 upward, then four verticals. indx1[4..7] are
            // overwritten by every layer, so the verticals reach only the topmost ring.
            if (ViewType == GridView.WaterLayerOutline || ViewType == GridView.WaterBedLayerOutline)
            {
                // indx0 restarts at 0 because no earlier branch has added vertices for these view
                // types; for the combined water-and-bed types the bed branches keep counting from
                // where this one stops.
                indx0 = 0;
                for (int u = 0; u < nid; u++) // grid cells
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;
                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                        continue;

                    var za1 = (m_bottom != null) ? m_bottom[u] : cell.BELV;
                    var depth = (m_depth != null) ? m_depth[u] : cell.Depth;

                    var indx1 = new int[8];

                    var zpt = za1;
                    for (idx = 0; idx < 4; idx++)
                    {
                        Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, zpt, _toViewer);
                        indx1[idx] = indx0++;
                    }

                    for (idx = 0; idx < 4; idx++)
                    {
                        indices.Add(indx1[idx + 0]); // segment A
                        indices.Add(indx1[(idx + 1) % 4 + 0]); // segment B
                    }

                    for (kk = cell.KL - 1; kk < km; kk++) // segment C
                    {
                        // Here the DZCK result is added to an elevation and gets the depth as
                        // third argument, so it is used as a height, unlike the fractional use
                        // with 1 above.
                        zpt += grid.DZCK(id, kk, depth);

                        for (idx = 0; idx < 4; idx++)
                        {
                            Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, zpt, _toViewer);
                            indx1[idx + 4] = indx0++;
                        }

                        for (idx = 0; idx < 4; idx++)
                        {
                            indices.Add(indx1[idx + 4]); // segment B
                            indices.Add(indx1[(idx + 1) % 4 + 4]); // segment B
                        }
                    }


                    // Verticals join each bottom corner to the matching corner of the last ring
                    // written.
                    for (idx = 0; idx < 4; idx++)  // segment D
                    {
                        indices.Add(indx1[idx + 0]); // segment A
                        indices.Add(indx1[idx + 4]);
                    }
                }
            }

            // One box per cell from bottom za1 to za1 + depth: eight vertices, a bottom ring, a
            // top ring and four verticals. Example: bottom -3 and depth 2 give rings at -3 and -1.
            if (ViewType == GridView.WaterColumnOutline || ViewType == GridView.WaterBedColumnOutline)
            {
                indx0 = 0;
                // indx1 is shared across cells; every entry is rewritten for each cell before use.
                var indx1 = new int[8];

                for (int u = 0; u < nid; u++) // grid cells
                {
                    int id = cellList == null ? u : cellList[u];
                    Cell cell = grid.Cells[id];
                    if (cell == null || !cell.IsPlotted)
                        continue;
                    i = cell.Col - 1;
                    j = cell.Row - 1;
                    if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                        continue;

                    var za1 = (m_bottom != null) ? m_bottom[u] : cell.BELV;
                    var depth = (m_depth != null) ? m_depth[u] : cell.Depth;

                    for (idx = 0; idx < 4; idx++)
                    {
                        Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za1, _toViewer);
                        indx1[idx + 0] = indx0++;

                        Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za1 + depth, _toViewer);
                        indx1[idx + 4] = indx0++;
                    }

                    for (idx = 0; idx < 4; idx++)
                    {
                        indices.Add(indx1[idx + 0]); // segment A
                        indices.Add(indx1[(idx + 1) % 4 + 0]); // segment B

                        indices.Add(indx1[idx + 4]); // segment C
                        indices.Add(indx1[(idx + 1) % 4 + 4]); // segment D

                        indices.Add(indx1[idx + 0]); // segment E
                        indices.Add(indx1[idx + 4]); // segment E
                    }
                }
            }

            // One box over the grid extents, corners 0-3 at Zmin and 4-7 at Zmax, giving twelve
            // edges; the absolute indices 0..7 hold because no other branch adds vertices for
            // these view types.
            if (ViewType == GridView.DomainWaterOutline || ViewType == GridView.DomainWaterBedOutline)
            {
                var minx = (float)grid.Xmin; var miny = (float)grid.Ymin; var minz = (float)grid.Zmin;
                var maxx = (float)grid.Xmax; var maxy = (float)grid.Ymax; var maxz = (float)grid.Zmax;

                Fd(minx, miny, minz, _toViewer); Fd(maxx, miny, minz, _toViewer);
                Fd(maxx, maxy, minz, _toViewer); Fd(minx, maxy, minz, _toViewer);
                Fd(minx, miny, maxz, _toViewer); Fd(maxx, miny, maxz, _toViewer);
                Fd(maxx, maxy, maxz, _toViewer); Fd(minx, maxy, maxz, _toViewer);

                for (idx = 0; idx < 4; idx++)
                {
                    indices.Add(idx); // bottom
                    indices.Add((idx + 1) % 4);
                }

                for (idx = 0; idx < 4; idx++)
                {
                    indices.Add(idx + 4); // top
                    indices.Add((idx + 1) % 4 + 4);
                }

                for (idx = 0; idx < 4; idx++)
                {
                    indices.Add(idx + 0); // edges
                    indices.Add(idx + 4);
                }
            }

            // Sediment bed geometry is built only when sediment is on, both parameters exist and
            // both return data at the current time; otherwise the bed view types add no vertices
            // and SyncSceneMesh clears the grid mesh.
            if (m_model.IsSedimentOn)
            {
                var m_bedTop = (BedSedimentTop)m_model.GetParameter(Common.Enums.Parameters.SEDZLJ);
                var m_bedThk = (BedSedimentThickness)m_model.GetParameter(Common.Enums.Parameters.Bed_Thick);
                if (m_bedTop != null && m_bedThk != null)
                {
                    // bedTop[id] gives the starting bed layer number and bedThk[id][al] the
                    // thickness of bed layer al; both are indexed by cell id, unlike m_depth and
                    // m_bottom.
                    var bedTop = m_bedTop.GetBedTop(Time, TimeIdx);
                    var bedThk = m_bedThk.GetLayeredValues(Time, TimeIdx, new FieldRequest { ParameterId = m_bedThk.ID });

                    if (bedTop != null && bedThk != null)
                    {
                        int al;
                        float za;

                        // Shared bed vertices come first (vertCount of them), then each cell hangs
                        // one ring per bed layer below the bed by the cumulative thickness, with
                        // verticals back to the bed corners.
                        if (ViewType == GridView.BedLayer)
                        {
                            for (i = 0; i < vertCount; i++) Fe(m_bed[i], _toViewer);

                            // New bed-layer vertices are numbered from vertCount, right after the
                            // shared bed vertices.
                            int indx0v = vertCount;
                            for (int u = 0; u < nid; u++) // grid mesh.
                            {
                                int id = cellList == null ? u : cellList[u];
                                Cell cell = grid.Cells[id];
                                if (cell == null || !cell.IsPlotted)
                                    continue;

                                i = cell.Col - 1;
                                j = cell.Row - 1;
                                if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                                    continue;

                                int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };

                                za = 0;
                                var indx4 = new int[4];
                                for (idx = 0; idx < 4; idx++)
                                {
                                    indices.Add(v[idx]); // segment A (outline)
                                    indices.Add(v[(idx + 1) % 4]); // segment B
                                }

                                // Layer walk order: with SedZLJ from bedTop - 1 (0 when bedTop is
                                // 0 or less) up to KB - 1; otherwise from min(bedTop, KB) - 1 down
                                // to 0. Example with KB = 3 and bedTop = 2: SedZLJ visits layers 1
                                // and 2, the other walk visits 1 and 0.
                                if (m_model.SedimentModule.IsSedZLJ) // Reverse order (from KB-1 to sedZLJ-1)
                                {
                                    int k2 = bedTop[id] > 0 ? bedTop[id] - 1 : 0;
                                    for (al = k2; al < m_model.KB; al++)
                                    {
                                        // za sums thicknesses downward from the bed corner.
                                        // Example: thicknesses 0.2 then 0.3 put rings 0.2 and 0.5
                                        // below the bed.
                                        za = za - bedThk[id][al];
                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            int idxv = v[idx];
                                            Fd(m_bed[idxv].X, m_bed[idxv].Y, m_bed[idxv].Z + za, _toViewer);
                                            indx4[idx] = indx0v++;
                                        }

                                        // Each ring gets its four edges plus a vertical from every
                                        // ring corner up to the bed corner v[idx], so deeper
                                        // verticals overlap the shallower ones.
                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx4[idx]); // segment A (outline)
                                            indices.Add(indx4[(idx + 1) % 4]); // segment B
                                            indices.Add(v[idx]); // segment C
                                            indices.Add(indx4[idx]); // segment C
                                        }
                                    }


                                }

                                else
                                {
                                    int k2 = (bedTop[id] <= m_model.KB ? bedTop[id] : m_model.KB) - 1;
                                    for (al = k2; al >= 0; al--)
                                    {
                                        za = za - bedThk[id][al];
                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            int idxv = v[idx];
                                            Fd(m_bed[idxv].X, m_bed[idxv].Y, m_bed[idxv].Z + za, _toViewer);
                                            indx4[idx] = indx0v++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx4[idx]); // segment A (outline)
                                            indices.Add(indx4[(idx + 1) % 4]); // segment B
                                            indices.Add(v[idx]); // segment C
                                            indices.Add(indx4[idx]); // segment C
                                        }
                                    }
                                }
                            }
                        }

                        // Bed vertices, then surface vertices, then per cell the water-column
                        // edges, the water layer interfaces and the bed layer rings.
                        if (ViewType == GridView.WaterBedLayer)
                        {
                            // i1 and i2 are reused as the K range here: an interface for layer
                            // number k is drawn when m_k1 ≤ k ≤ m_k2.
                            i1 = m_k1;
                            i2 = m_k2;

                            var vc = grid.KC;

                            for (i = 0; i < vertCount; i++) Fe(m_bed[i], _toViewer);
                            for (i = 0; i < vertCount; i++) Fe(m_wsel[i], _toViewer);

                            // New vertices are numbered after both shared blocks, from 2 ×
                            // vertCount.
                            int indx0v = 2 * vertCount;
                            for (int u = 0; u < nid; u++) // grid cells
                            {
                                int id = cellList == null ? u : cellList[u];
                                Cell cell = grid.Cells[id];
                                if (cell == null || !cell.IsPlotted)
                                    continue;

                                i = cell.Col - 1;
                                j = cell.Row - 1;
                                if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                                    continue;

                                int[] v = { m_map[i, j], m_map[i, j + 1], m_map[i + 1, j + 1], m_map[i + 1, j] };


                                for (idx = 0; idx < 4; idx++)
                                {
                                    indices.Add(v[idx]); // segment A (outline)
                                    indices.Add(v[(idx + 1) % 4]); // segment B

                                    indices.Add(v[idx] + vertCount); // segment A (outline)
                                    indices.Add(v[(idx + 1) % 4] + vertCount); // segment B

                                    indices.Add(v[idx]); // segment C
                                    indices.Add(v[idx] + vertCount); // segment C
                                }

                                za = 0;
                                float delo = 0;
                                var indx4 = new int[4];
                                // k runs over layer numbers from KL to KC - 1 and delo includes
                                // layer k - 1 before use, so the first interface drawn is the top
                                // of the lowest layer; heights interpolate between m_bed and
                                // m_wsel directly.
                                for (k = cell.KL; k < vc; k++)
                                {
                                    delo += grid.DZCK(id, k - 1, 1);
                                    if (k >= i1 && k <= i2)
                                    {
                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            delz = m_wsel[v[idx]].Z - m_bed[v[idx]].Z;
                                            var zpt = m_bed[v[idx]].Z + delz * delo;
                                            Fd(m_bed[v[idx]].X, m_bed[v[idx]].Y, zpt, _toViewer);
                                            indx4[idx] = indx0v++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx4[idx]);
                                            indices.Add(indx4[(idx + 1) % 4]);
                                        }
                                    }
                                }

                                // za was reset to 0 above, so the bed rings hang from the bed
                                // vertex exactly as in BedLayer.
                                if (m_model.SedimentModule.IsSedZLJ) // Water bottom
                                {
                                    int k2 = bedTop[id] > 0 ? bedTop[id] - 1 : 0;
                                    for (al = k2; al < m_model.KB; al++)
                                    {
                                        za = za - bedThk[id][al];

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            int i1v = v[idx];
                                            Fd(m_bed[i1v].X, m_bed[i1v].Y, m_bed[i1v].Z + za, _toViewer);
                                            indx4[idx] = indx0v++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx4[idx]); // segment A (outline)
                                            indices.Add(indx4[(idx + 1) % 4]); // segment B
                                            indices.Add(v[idx]); // segment C
                                            indices.Add(indx4[idx]); // segment C
                                        }
                                    }
                                }

                                else
                                {
                                    int k2 = (bedTop[id] <= m_model.KB ? bedTop[id] : m_model.KB) - 1;
                                    for (al = k2; al >= 0; al--)
                                    {
                                        za = za - bedThk[id][al];

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            int i1v = v[idx];
                                            Fd(m_bed[i1v].X, m_bed[i1v].Y, m_bed[i1v].Z + za, _toViewer);
                                            indx4[idx] = indx0v++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx4[idx]); // segment A (outline)
                                            indices.Add(indx4[(idx + 1) % 4]); // segment B
                                            indices.Add(v[idx]); // segment C
                                            indices.Add(indx4[idx]); // segment C
                                        }
                                    }
                                }
                            }
                        }

                        // Per cell: a ring at the bottom elevation, one ring per bed layer below
                        // it, then verticals from the bottom ring to the deepest ring; indx0
                        // continues from the water outline branch for WaterBedLayerOutline.
                        if (ViewType == GridView.BedLayerOutline || ViewType == GridView.WaterBedLayerOutline)
                        {
                            for (int u = 0; u < nid; u++) // grid cells
                            {
                                int id = cellList == null ? u : cellList[u];
                                Cell cell = grid.Cells[id];
                                if (cell == null || !cell.IsPlotted)
                                    continue;

                                i = cell.Col - 1;
                                j = cell.Row - 1;
                                if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                                    continue;

                                // za starts at the cell's bottom elevation here, not at 0, so the
                                // rings sit at absolute elevations.
                                za = (m_bottom != null) ? m_bottom[u] : cell.BELV;

                                var indx1 = new int[8];

                                for (idx = 0; idx < 4; idx++)
                                {
                                    Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za, _toViewer);
                                    indx1[idx + 0] = indx0++;
                                }

                                for (idx = 0; idx < 4; idx++)
                                {
                                    indices.Add(indx1[idx + 0]); // segment A
                                    indices.Add(indx1[(idx + 1) % 4 + 0]); // segment B
                                }

                                if (m_model.SedimentModule.IsSedZLJ)
                                {
                                    int k2 = bedTop[id] > 0 ? bedTop[id] - 1 : 0;
                                    for (al = k2; al < m_model.KB; al++) // segment C
                                    {
                                        za -= bedThk[id][al];

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za, _toViewer);
                                            indx1[idx + 4] = indx0++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx1[idx + 4]); // segment C
                                            indices.Add(indx1[(idx + 1) % 4 + 4]); // segment D
                                        }
                                    }
                                }
                                else
                                {
                                    int k2 = (bedTop[id] <= m_model.KB ? bedTop[id] : m_model.KB) - 1;
                                    for (al = k2; al >= 0; al--) // segment C
                                    {
                                        za -= bedThk[id][al];

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za, _toViewer);
                                            indx1[idx + 4] = indx0++;
                                        }

                                        for (idx = 0; idx < 4; idx++)
                                        {
                                            indices.Add(indx1[idx + 4]); // segment C
                                            indices.Add(indx1[(idx + 1) % 4 + 4]); // segment D
                                        }
                                    }
                                }

                                for (idx = 0; idx < 4; idx++) // segment D
                                {
                                    indices.Add(indx1[idx + 0]); // segment A
                                    indices.Add(indx1[idx + 4]);
                                }
                            }

                        }

                        // Only the total bed thickness matters here: the layers are summed without
                        // rings, and one box joins the bottom elevation to bottom minus that sum.
                        // Example: bottom -3 with layers 0.2 and 0.3 gives a box from -3 to -3.5.
                        if (ViewType == GridView.BedColumnOutline || ViewType == GridView.WaterBedColumnOutline)
                        {
                            // indx1 is shared across cells and fully rewritten for each cell.
                            var indx1 = new int[8];

                            for (int u = 0; u < nid; u++) // grid cells
                            {
                                int id = cellList == null ? u : cellList[u];
                                Cell cell = grid.Cells[id];
                                if (cell == null || !cell.IsPlotted)
                                    continue;

                                i = cell.Col - 1;
                                j = cell.Row - 1;
                                if (i < m_i1 || i > m_i2 || j < m_j1 || j > m_j2)
                                    continue;

                                za = (m_bottom != null) ? m_bottom[u] : cell.BELV;

                                for (idx = 0; idx < 4; idx++)
                                {
                                    Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za, _toViewer);
                                    indx1[idx + 0] = indx0++;
                                }

                                if (m_model.SedimentModule.IsSedZLJ)
                                {
                                    int k2 = bedTop[id] > 0 ? bedTop[id] - 1 : 0;
                                    for (al = k2; al < m_model.KB; al++) // Water Profile (combined with discrete)
                                        za -= bedThk[id][al];
                                }
                                else
                                {
                                    int k2 = (bedTop[id] <= m_model.KB ? bedTop[id] : m_model.KB) - 1;
                                    for (al = k2; al >= 0; al--) // Water Profile (combined with discrete)
                                        za -= bedThk[id][al];
                                }

                                for (idx = 0; idx < 4; idx++)
                                {
                                    Fd((float)cell.Nodes[idx].Item1, (float)cell.Nodes[idx].Item2, za, _toViewer);
                                    indx1[idx + 4] = indx0++;
                                }

                                for (idx = 0; idx < 4; idx++)
                                {
                                    indices.Add(indx1[idx + 0]); // segment A
                                    indices.Add(indx1[(idx + 1) % 4 + 0]); // segment B

                                    indices.Add(indx1[idx + 4]); // segment C
                                    indices.Add(indx1[(idx + 1) % 4 + 4]); // segment D

                                    indices.Add(indx1[idx + 0]); // segment E
                                    indices.Add(indx1[idx + 4]); // segment E
                                }
                            }

                        }
                    }
                }
            }

            // Cache indexed geometry for ray-pick.
            m_vertices = vertices.ToArray();
            // m_indices holds pairs: entries 2n and 2n+1 are the ends of segment n, for both
            // m_vertices and m_rawVertices.
            m_indices = indices.ToArray();

            // Raw positions of the same vertices, used for the scene mesh.
            m_rawVertices = rawPositions.ToArray();

            }               // End of using timing block.
        }

        /// <summary>Clears the scene-mesh stamp so the next <see cref="SyncSceneMesh"/> rebuilds the geometry.</summary>
        private void InvalidateSceneGeometry()
        {
            // A fresh stamp always holds a non-null grid, so it never equals default, and the next
            // SyncSceneMesh rebuilds.
            m_sceneStamp = default;
        }

        /// <summary>Rebuilds the grid and outline scene meshes when any of their inputs changed and updates
        /// their line pens and visibility. Returns whether a mesh is available.</summary>
        protected bool SyncSceneMesh()
        {
            // Plan view, a missing viewer or a missing grid return false without touching the
            // meshes, so DrawScene draws nothing.
            if (m_viewer == null || m_model?.Grid == null || ViewType == GridView.Top)
                return false;
            // Outlines are fetched before the stamp is built, so the first sync with ShowOutline
            // set already stamps the fetched list.
            if (ShowOutline && Outlines == null)
                Outlines = m_model.Grid.Outline();
            // The pens' colour, width and dash are stamped along with the geometry inputs, so a
            // pen change also rebuilds.
            var stamp = (model: (object)m_model.Grid, viewType: ViewType, cellList: (object)m_cellList3D, time: Time, timeIdx: TimeIdx,
                 i1: m_i1, i2: m_i2, j1: m_j1, j2: m_j2, k1: m_k1, k2: m_k2,
                gridLineColor: GridLine.Color, gridLineWidth: GridLine.Width, gridLineDash: GridLine.DashStyle,
                (showOutline: ShowOutline, outlines: (object)Outlines, gridOutlineColor: GridOutline.Color,
                gridOutlineWidth: GridOutline.Width, gridOutlineDash: GridOutline.DashStyle, viewerRef: (object)_toViewer));
            if (!stamp.Equals(m_sceneStamp))
            {
                RebuildGeometry();
                // With no segments the grid mesh is set to null, so lines from an earlier view
                // type disappear.
                if (m_rawVertices != null && m_indices != null && m_rawVertices.Length > 0 && m_indices.Length > 0)
                {
                    m_sceneLayer ??= new MeshLayer
                    {
                        Name = "Grid3D",
                        ShowSurface = false,
                    };
                    // Expands index pairs into a flat point array, two entries per segment, as
                    // SetEdges takes them. Example: indices 7, 8, 8, 9 give the points of vertices
                    // 7, 8, 8 and 9, two segments.
                    var indexedVerts = new Vector3d[m_indices.Length];
                    for (int i = 0; i < m_indices.Length; i++)
                        indexedVerts[i] = m_rawVertices[m_indices[i]];
                    // The mesh gets the raw vertices and an empty triangle list, and with
                    // ShowSurface false only its edges are drawn.
                    m_sceneLayer.SetMesh(new EVRALIX.Visualization.Rendering.MeshData(m_rawVertices,
                        System.Array.Empty<int>()));
                    m_sceneLayer.SetEdges(indexedVerts);
                }
                else
                    m_sceneLayer?.SetMesh(null);
                // Outline segments are built after RebuildGeometry so m_bed, m_wsel and m_map are
                // current for draping.
                var outlineVerts = BuildOutlineSegments();
                if (outlineVerts != null)
                {
                    m_sceneOutlineLayer ??= new MeshLayer
                    {
                        Name = "GridOutline3D",
                        ShowSurface = false,
                    };
                    m_sceneOutlineLayer.SetMesh(new EVRALIX.Visualization.Rendering.MeshData(outlineVerts,
                        System.Array.Empty<int>()));
                    m_sceneOutlineLayer.SetEdges(outlineVerts);
                }
                else
                    m_sceneOutlineLayer?.SetMesh(null);
                // The stamp is stored only after both meshes are updated.
                m_sceneStamp = stamp;
            }
            // a transparent or custom-dashed pen hides the lines
            bool gridOn = GridLine.Color != Color.Transparent && GridLine.DashStyle != DashStyle.Custom;
            if (m_sceneLayer != null)
            {
                m_sceneLayer.EdgePen = EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(GridLine);
                // Grid edges show only when ShowGrid is on and the pen is visible.
                m_sceneLayer.ShowEdges = ShowGrid && gridOn;
            }
            if (m_sceneOutlineLayer != null)
            {
                bool outlineOn = ShowOutline && GridOutline.Color != Color.Transparent &&
                    GridOutline.DashStyle != DashStyle.Custom;
                m_sceneOutlineLayer.EdgePen = EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(GridOutline);
                // The outline also needs ShowGrid and a visible grid pen, besides its own flag and
                // pen.
                m_sceneOutlineLayer.ShowEdges = ShowGrid && gridOn && outlineOn;
            }
            // True when either mesh exists, even if its edges are hidden.
            return m_sceneLayer?.Mesh != null || m_sceneOutlineLayer?.Mesh != null;
        }

        /// <summary>Line segments of the grid outlines, draped on the bed and/or the water surface
        /// depending on the view type.</summary>
        private Vector3d[] BuildOutlineSegments()
        {
            // Null when there is nothing to drape, which clears the outline mesh.
            if (Outlines == null || Outlines.Count == 0)
                return null;
            // Each polyline can be added twice, once on the bed and once on the water surface.
            var (surfaces, derived) = OutlineSurfaces();
            var drape = BuildOutlineNodeElevations();
            var segments = new List<Vector3d>();
            foreach (var line in Outlines)
            {
                int n = line.PointCount;
                // Single points are skipped, and so are open polylines longer than two points; an
                // open two-point line becomes one segment.
                if (n < 2 || (!line.IsClosed && n > 2))
                    continue;
                if (surfaces)
                    AddOutlineRing(segments, line, drape, false);
                if (derived)
                    AddOutlineRing(segments, line, drape, true);
            }
            return segments.Count > 0 ? segments.ToArray() : null;
        }

        // Which surfaces carry the outline: (bed, water surface).
        private (bool surfaces, bool derived) OutlineSurfaces()
        {
            // Top drapes only on the water surface; Bottom and the bed-only types only on the bed;
            // every other type, including the water and combined ones, on both.
            switch (ViewType)
            {
                case GridView.Top:
                    return (false, true);
                case GridView.Bottom:
                    return (true, false);
                case GridView.BedLayer:
                case GridView.BedColumn:
                case GridView.BedLayerOutline:
                case GridView.BedColumnOutline:
                case GridView.DomainBedOutline:
                    return (true, false);
                default:
                    return (true, true);
            }
        }

        /// <summary>Bed and water surface elevations at the cell corner nodes.</summary>
        private Dictionary<(double X, double Y), (float Bed, float Wsel)> BuildOutlineNodeElevations()
        {
            var drape = new Dictionary<(double X, double Y), (float Bed, float Wsel)>();
            var cells = m_model.Grid.Cells;
            // Keys are the exact model X and Y of cell nodes, so DrapedXYZ finds elevations only
            // for outline points with identical coordinates.
            for (int pass = 0; pass < 2; pass++) // vertex-map elevations first, cell values fill the gaps
                foreach (var cell in cells)
                    if (cell != null)
                        for (int k = 0; k < 4; k++)
                        {
                            var key = (cell.Nodes[k].Item1, cell.Nodes[k].Item2);
                            if (pass == 0)
                            {
                                // In the first pass a node shared by several cells takes the value
                                // of the last cell visited.
                                int ni = NodeIndex(cell, k);
                                if (ni >= 0 && m_bed != null && m_wsel != null && ni < m_bed.Length && ni < m_wsel.Length)
                                    drape[key] = (m_bed[ni].Z, m_wsel[ni].Z);
                            }
                            else if (!drape.ContainsKey(key)) // cell fallback
                                drape[key] = (cell.BELV, cell.BELV + cell.Depth);
                        }
            return drape;
        }

        /// <summary>Vertex-map index of a cell corner, or -1 when it lies outside the vertex map.</summary>
        private int NodeIndex(Cell cell, int corner)
        {
            if (m_map == null)
                return -1;
            int iCell, jCell;
            if (cell.Area > 0)
            {
                iCell = corner >= 2 ? 1 : 0;
                jCell = corner == 1 || corner == 2 ? 1 : 0;
            }
            else
            {
                // cells with a negative area have their corners in the opposite order
                iCell = corner == 1 || corner == 2 ? 1 : 0;
                // With a negative area: 0 → (0,0), 1 → (1,0), 2 → (1,1), 3 → (0,1).
                jCell = corner >= 2 ? 1 : 0;
            }
            int vi = cell.Col - 1 + iCell;
            int vj = cell.Row - 1 + jCell;
            // Offsets beyond either dimension of m_map yield -1, which BuildOutlineNodeElevations
            // skips.
            return vi < 0 || vj < 0 || vi >= m_map.GetLength(0) || vj >= m_map.GetLength(1)
                ? -1 : m_map[vi, vj];
        }

        /// <summary>
        /// Consecutive points become segment pairs and a closed line adds one back to its first
        /// point. Example: a closed four-point ring gives four segments, eight entries.
        /// </summary>
        private void AddOutlineRing(List<Vector3d> segments, Polyline3D line,
            Dictionary<(double X, double Y), (float Bed, float Wsel)> drape, bool waterSurface)
        {
            int n = line.PointCount;
            var prev = DrapedXYZ(line.Points[0], drape, waterSurface);
            for (int k = 1; k < n; k++)
            {
                var next = DrapedXYZ(line.Points[k], drape, waterSurface);
                segments.Add(prev);
                segments.Add(next); // segment pair
                prev = next;
            }
            if (line.IsClosed)
            {
                segments.Add(prev);
                segments.Add(DrapedXYZ(line.Points[0], drape, waterSurface)); // closing segment
            }
        }

        /// <summary>Outline point transformed to the viewer frame, with Z taken from the bed or water surface.</summary>
        private Vector3d DrapedXYZ(Point3D pt, Dictionary<(double X, double Y), (float Bed, float Wsel)> drape, bool waterSurface)
        {
            // X and Y go through _toViewer like the grid mesh's raw positions, so outline and grid
            // share a frame; the drape lookup still uses the untransformed X and Y.
            var fwd = Cartography.Transform(_toViewer, pt.X, pt.Y);
            double x = fwd.Item1;
            double y = fwd.Item2;
            // A point with no drape entry keeps its own Z.
            double z = pt.Z;
            if (drape.TryGetValue((pt.X, pt.Y), out var elev))
            {
                // The water surface is used only when requested, finite and not below the bed;
                // otherwise Z is bed + 0.001. Example: bed 2 with surface 1.5 gives 2.001.
                bool wsel = waterSurface && float.IsFinite(elev.Wsel) && elev.Wsel >= elev.Bed;
                z = wsel ? elev.Wsel : elev.Bed + 0.001; // dry cells are drawn just above the bed
            }
            return new Vector3d(x, y, z);
        }


        /// <summary>Draws the grid lines and outline meshes in the scene.</summary>
        public override bool DrawScene(EVRALIX.Visualization.Rendering.IRenderContext ctx, in EVRALIX.Visualization.Rendering.SceneState state, EVRALIX.Visualization.Rendering.IViewport view)
        {
            // A hidden layer or a switched-off grid returns false before any sync or rebuild.
            if (!m_visible || !ShowGrid)
                return false;
            // Transforms are refreshed first, since _toViewer is part of the stamp that
            // SyncSceneMesh compares.
            UpdateTransformations(m_viewer);
            if (!SyncSceneMesh())
                return false;
            bool drew = false;
            // Each mesh is rendered only when it exists and its edges are shown; the result tells
            // whether anything was drawn.
            if (m_sceneLayer?.Mesh != null && m_sceneLayer.ShowEdges)
            {
                EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, state, m_sceneLayer, view);
                drew = true;
            }
            if (m_sceneOutlineLayer?.Mesh != null && m_sceneOutlineLayer.ShowEdges)
            {
                EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx, state, m_sceneOutlineLayer, view);
                drew = true;
            }
            return drew;
        }

        public override object GetObjectAt(Point3D point, float tolerance)
        {
            // Point picking is delegated to GetGridCellAtPoint with the same tolerance.
            return GetGridCellAtPoint(point, tolerance);
        }

        public override object GetObjectAt(EVRALIX.Common.OpenGL.Viewer viewer, Ray3D r_m, float tolerance)
        {
            object retobj = null;
            try
            {
                Grid grid = m_model.Grid;
                var map = grid.VertexMap;
                var bed = grid.VertexBed;
                int i1;
                int j1;
                int i2;
                int j2;
                int uCount = m_model.Grid.Cells.Count;
                int kCount = m_model.Grid.KC;
                // Same layer limit as in RebuildGeometry, so the pick walks the layers that were
                // drawn.
                var kMax = (m_k2 < kCount ? m_k2 : kCount) - 1; if (kCount == 1) kMax = 1;
                int campos;
                int norpos;
                int geopos;
                int farpos;

                // The WaterLayer pick walks m_vertices in the order RebuildGeometry wrote them,
                // advancing idxa four vertices per quad; it must skip exactly the same cells and
                // layers, or idxa points at another cell's quads.
                if (ViewType == GridView.WaterLayer)
                {
                    var idxa = 0;
                    int vertCount = m_bottom.Length;
                    var indx4 = new int[4];
                    for (int u = 0; u < uCount; u++) // grid cells
                    {
                        Cell cell = grid.Cells[u];
                        if (cell == null || !cell.IsPlotted)
                            continue;
                        i1 = cell.Col - 1;
                        j1 = cell.Row - 1;
                        int k1 = cell.KL - 1;
                        var kk = (m_k1 > cell.KL ? m_k1 : cell.KL) - 1;
                        var depth = (m_depth != null) ? m_depth[u] : cell.Depth;
                        if (i1 < m_i1 || i1 > m_i2 || j1 < m_j1 || j1 > m_j2 || depth <= m_model.HOFF)
                            continue;

                        // Interfaces run k1..KC and count when in kk..kMax+1, the same test
                        // RebuildGeometry used.
                        for (int k = k1; k <= kCount; k++) // layer planes
                        {
                            if (k >= kk && k <= kMax + 1)
                            {
                                campos = idxa;
                                norpos = idxa + 1;
                                farpos = idxa + 2;
                                geopos = idxa + 3;
                                // Each quad is split along the diagonal from vertex 0 to vertex 2
                                // into triangles (0,2,1) and (0,3,2); the first hit returns its
                                // cell.
                                if (r_m.IntersectTriangle(m_vertices[campos], m_vertices[farpos], m_vertices[norpos]) ||
                                    r_m.IntersectTriangle(m_vertices[campos], m_vertices[geopos], m_vertices[farpos]))
                                    return cell;
                                idxa = idxa + 4;
                            }
                        }

                        for (int k = k1; k < kCount; k++) // layer walls
                        {
                            if (k >= kk && k <= kMax)
                            {
                                // Each drawn wall layer wrote eight vertices, two per corner,
                                // tested here as two quads of four.
                                for (int um = 0; um < 2; um++)
                                {
                                    campos = idxa;
                                    norpos = idxa + 1;
                                    farpos = idxa + 2;
                                    geopos = idxa + 3;
                                    if (r_m.IntersectTriangle(m_vertices[campos], m_vertices[farpos], m_vertices[norpos]) ||
                                         r_m.IntersectTriangle(m_vertices[campos], m_vertices[geopos], m_vertices[farpos]))
                                        return cell;
                                    idxa = idxa + 4;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Other view types look corners up through the grid's vertex map and index
                    // m_vertices directly, which matches layouts whose vertex-map vertices come
                    // first: bed vertices in Bottom, WaterColumn, WaterBedColumn, BedLayer and
                    // WaterBedLayer. No window or IsPlotted filter applies here.
                    foreach (var cell in grid.Cells)
                    {
                        i1 = cell.Col - 1; i2 = i1 + 1;
                        j1 = cell.Row - 1; j2 = j1 + 1;
                        campos = map[i1, j1];
                        norpos = map[i1, j2];
                        farpos = map[i2, j2];
                        geopos = map[i2, j1];
                        if (r_m.IntersectTriangle(m_vertices[campos], m_vertices[farpos], m_vertices[norpos]) ||
                            r_m.IntersectTriangle(m_vertices[campos], m_vertices[geopos], m_vertices[farpos]))
                            return cell;
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // A NullReferenceException, for example before any geometry was built, is reported
                // to Sentry and the pick returns null.
                SentrySdk.CaptureException(ex);
            }
            return retobj;
        }

        /// <summary>
        /// The menu is rebuilt on each call; its items depend on m_isView3D. The Export items carry
        /// tags 0-4, which ExportGridClick maps to Grid+, RGF, cells, lines and outlines.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            AddMenuItem("Properties ...", ChangePropertiesClick, null);
            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            AddMenuItem("Edit ...", ModifyDataClick, null);
            if (m_isView3D)
                AddMenuItem("Clipping/Blanking ...", ClippingClick, null);
            AddMenuItem("View Elevation-Volume", ViewElevationAreaVolume, null);
            AddMenuItem("Export Elevation-Volume", ExportElevationAreaVolume, null);

            // Cell-map edits sit in one submenu; the rotate-corners entry does not raise
            // OnReloadAllLayerData.
            var itemEdit = AddMenuItem("Cell Map Editing", null, null);
            var item1 = new ToolStripMenuItem("Flip I Indices", null, FlipIClick);
            var item2 = new ToolStripMenuItem("Flip J Indices", null, FlipJClick);
            var item3 = new ToolStripMenuItem("Transpose I and J Indices", null, TransposeIJClick);
            var item4 = new ToolStripMenuItem("Rotate Indices Clockwise", null, RotateCWClick);
            var item5 = new ToolStripMenuItem("Rotate Indices Counter-Clockwise", null, RotateCCWClick);
            var item6 = new ToolStripMenuItem("Auto - rotate Cell Corners", null, RotateCornersClick);
            itemEdit.DropDownItems.Add(item1);
            itemEdit.DropDownItems.Add(item2);
            itemEdit.DropDownItems.Add(item3);
            itemEdit.DropDownItems.Add(item4);
            itemEdit.DropDownItems.Add(item5);
            itemEdit.DropDownItems.Add(item6);
            m_menu.Items.Add(itemEdit);

            AddMenuItem("-", null, null);
            AddMenuItem("Export to Grid+", ExportGridClick, 0);
            AddMenuItem("Export to RGFGrid", ExportGridClick, 1);
            AddMenuItem("Export Grid Cells", ExportGridClick, 2);
            AddMenuItem("Export Grid Lines", ExportGridClick, 3);
            AddMenuItem("Export Grid Outlines", ExportGridClick, 4);
            AddMenuItem("Remove", RemoveLayerClick, null);
            // EditableChanged toggles m_menu.Items[5] by position, so inserting items before it
            // changes which one is shown or hidden.
            EditableChanged(null, null);
            return m_menu;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            LayerSettingsEditor.Current.EditProperties(this, base.Manager.Parent);
            // The properties-changed event is raised only after the manager refresh.
            m_manager.RefreshData(null); //need to redo the grid  and axis values
            base.OnPropertiesChanged(sender, e);
        }
        public virtual void ClippingClick(object sender, EventArgs e)
        {
            // Only when EditClipping returns true is Update3D called with the current time and
            // time index.
            if (LayerSettingsEditor.Current.EditClipping(this, false, Manager?.Parent))
                Update3D(m_viewer, Time, TimeIdx, null, null);
        }
        /// <summary>
        /// Each index edit runs one order: change the grid, invalidate the native set, clear the
        /// scene stamp, ask all layers to reload, then raise OnRefreshInput; the invalidation comes
        /// first so reloads build from the edited grid. Nothing happens without a model or grid.
        /// </summary>
        public void FlipIClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                m_model.Grid.FlipI();
                ClearDisplayList();
                InvalidateSceneGeometry();
                ReloadAllLayerData(sender, e);
                OnRefreshInput?.Invoke(sender, null);
            }
        }
        public void FlipJClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                m_model.Grid.FlipJ();
                ClearDisplayList();
                InvalidateSceneGeometry();
                ReloadAllLayerData(sender, e);
                OnRefreshInput?.Invoke(sender, null);
            }
        }
        public void TransposeIJClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                m_model.Grid.TransposeIJ();
                ClearDisplayList();
                InvalidateSceneGeometry();
                ReloadAllLayerData(sender, e);
                OnRefreshInput?.Invoke(sender, null);
            }
        }
        public void RotateCWClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                m_model.Grid.RotateCW();
                ClearDisplayList();
                InvalidateSceneGeometry();
                ReloadAllLayerData(sender, e);
                OnRefreshInput?.Invoke(sender, null);
            }
        }
        public void RotateCCWClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                m_model.Grid.RotateCCW();
                ClearDisplayList();
                InvalidateSceneGeometry();
                ReloadAllLayerData(sender, e);
                OnRefreshInput?.Invoke(sender, null);
            }
        }
        public void RotateCornersClick(object sender, EventArgs e)
        {
            if (m_model != null && m_model.Grid != null)
            {
                // Corners are checked with the flag set; the layer invalidates its own geometry
                // and raises OnRefreshInput, but asks no other layer to reload.
                m_model.Grid.CheckCellCorners(true);
                ClearDisplayList();
                InvalidateSceneGeometry();
                OnRefreshInput?.Invoke(sender, null);
            }
        }

        public void ExportGridClick(object sender, EventArgs e) // export in the format selected by the menu item's tag
        {
            // The export kind comes from the Tag of the clicked menu item.
            int tag = Convert.ToInt16((sender as ToolStripMenuItem).Tag);
            try
            {
                string defName = "Grid";
                SaveFileDialog fileDlg = new SaveFileDialog();
                // Filter and default name depend on the tag; tags 2-4 share one filter whose
                // entries in order are P2D, LDB, KML, Shapefile, MapInfo, XYZ, DAT, TXT and
                // Tecplot.
                if (tag == 0)
                {
                    fileDlg.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl";
                    defName = "Grid+";
                }
                else if (tag == 1)
                {
                    fileDlg.Filter = "Delft3D RGF Grid (*.grd)|*.grd";
                    defName = "RgfGrid";
                }
                else
                {
                    fileDlg.Filter = "P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|KML files (*.kml;*.kmz)|*.kml;*.kmz|Shapefile (*.shp)|*.shp|Mapinfo (*.mif)|*.mif" +
                             "|Point Scatter (XYZ) Data (*.xyz, *.p2d, *.txt, *.dat)|*.xyz;*.p2d;*.txt;*.dat" +
                             "|Data Files (*.dat)|*.dat|Text Files (*.txt)|*.txt|Tecplot Files|*.plt";
                    if (tag == 2) defName = "ModelGridCells"; else if (tag == 3) defName = "ModelGridLines"; else if (tag == 4) defName = "ModelGridOutline";
                }
                fileDlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                fileDlg.FileName = defName;
                // Cancel ends without writing; on OK the chosen folder becomes the working folder.
                if (fileDlg.ShowDialog(Manager.Parent) != DialogResult.OK)
                    return;
                FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileDlg.FileName));

                string desc = "";
                bool result = false;

                switch (tag)
                {
                    case 0:
                        desc = "Grid+ format is";
                        result = ExportGridPlus(fileDlg.FileName);
                        break;
                    case 1:
                        desc = "RGF Grid format is";
                        result = ExportRgfGrid(fileDlg.FileName);
                        break;
                    case 2:
                        desc = "Model grid cells are";
                        // FilterIndex is one-based, so 3 is KML, 4 Shapefile and 5 MapInfo; any
                        // other choice goes to ExportGridCells, which picks the format from the
                        // file extension.
                        if (fileDlg.FilterIndex == 3)
                            result = ExportKML(fileDlg.FileName, null, null, null, false);
                        else if (fileDlg.FilterIndex == 4)
                            result = ExportShapefile(fileDlg.FileName, null);
                        else if (fileDlg.FilterIndex == 5)
                            result = ExportGridCellsMIF(fileDlg.FileName);
                        else
                            result = ExportGridCells(fileDlg.FileName);
                        break;
                    case 3:
                        desc = "Model grid lines are";
                        // Same mapping for grid lines; other choices go to ExportGridLines, which
                        // also dispatches by extension, including .plt for Tecplot.
                        if (fileDlg.FilterIndex == 3)
                            result = ExportGridLinesKML(fileDlg.FileName);
                        else if (fileDlg.FilterIndex == 4)
                            result = ExportGridLinesSHP(fileDlg.FileName);
                        else if (fileDlg.FilterIndex == 5)
                            result = ExportGridLinesMIF(fileDlg.FileName);
                        else
                            result = ExportGridLines(fileDlg.FileName);
                        break;
                    // Outlines pick their format from the extension alone, whatever filter entry
                    // was chosen.
                    case 4:
                        desc = "Model grid outline is";
                        result = ExportGridOutlines(fileDlg.FileName);
                        break;
                }

                // A success message appears only when the exporter returns true; an exception that
                // reaches here is shown in an error box.
                if (result)
                    DialogService.Show(String.Format("{0} written to {1} successfully.", desc, fileDlg.FileName));

            }
            catch (System.Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        public void ExportElevationAreaVolume(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog fileDlg = new SaveFileDialog();
                fileDlg.Filter = "Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                fileDlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (fileDlg.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(fileDlg.FileName));
                    // The table is written only after a file is chosen; write errors are handled
                    // inside ComputeElevationAreaVolume.
                    ComputeElevationAreaVolume(fileDlg.FileName);
                }
            }
            catch (System.Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        public void ViewElevationAreaVolume(object sender, EventArgs e)
        {
            // Levels are the distinct bed elevations in ascending order; a grid with only one
            // distinct level yields no curves.
            float[] levels = m_model.Grid.Cells.Select(c => c.BELV).OrderBy(z => z).Distinct().ToArray();
            int nlevels = levels.Length;
            // Curves need at least two levels and a handler on OnPlotCurves.
            if (nlevels > 1 && OnPlotCurves != null)
            {
                double[] areas = new double[nlevels];
                double[] volumes = new double[nlevels];
                for (int i = 0; i < nlevels; i++)
                {
                    // areas[i] sums the area of every cell whose bed is at or below level i, and
                    // volume grows by the trapezoid between successive levels. Example: levels 1,
                    // 2, 4 with areas 10, 30, 50 give volumes 0, 20 and 100.
                    areas[i] = (from c in m_model.Grid.Cells where (c.BELV <= levels[i]) select c.Area).Sum();
                    if (i == 0)
                        volumes[i] = 0;
                    else
                        volumes[i] = volumes[i - 1] + 0.5 * (areas[i] + areas[i - 1]) * (levels[i] - levels[i - 1]);
                }
                VolumeElevationEventArgs e1 = new VolumeElevationEventArgs(m_model, levels, volumes, areas);
                OnPlotCurves(sender, e1);
            }
        }

        public void ComputeElevationAreaVolume(string fileName)
        {
            // 1e-6 turns square metres into km² and cubic metres into millions of m³, matching the
            // header columns.
            double mFactor = 1e-6; // km2
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("Elevation (m)\tArea (km²)\tVolume (M m³)");
                    float[] levels = m_model.Grid.Cells.Select(c => c.BELV).OrderBy(z => z).Distinct().ToArray();
                    int nlevels = levels.Length;
                    double[] areas = new double[nlevels];
                    double[] volumes = new double[nlevels];
                    for (int i = 0; i < nlevels; i++)
                    {
                        areas[i] = (from c in m_model.Grid.Cells where (c.BELV <= levels[i]) select c.Area).Sum();
                        if (i == 0)
                            volumes[i] = 0;
                        else
                            volumes[i] = volumes[i - 1] + 0.5 * (areas[i] + areas[i - 1]) * (levels[i] - levels[i - 1]);
                        // Each row repeats the trapezoid sum of ViewElevationAreaVolume, written
                        // as level, scaled area and scaled volume, tab-separated with a trailing
                        // tab.
                        fo.WriteLine("{0:F3}\t{1:F6}\t{2:F6}\t", levels[i], areas[i] * mFactor, volumes[i] * mFactor);
                    }
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return;
            }
        }

        public void EditableChanged(object sender, EventArgs e)
        {
            // Shows or hides the sixth menu entry from IsEditable.
            m_menu.Items[5].Visible = IsEditable;
        }

        public bool ExportGridPlus(string fileName)
        {
            int i, j;
            int index, cellIndex;
            double[,,] gridNodes;
            int ie, je, nLC;
            // GetGridNodes yields ie × je nodes with [.., 0..2] as X, Y, Z and [.., 3] as a flag;
            // nodes whose flag is 0 or less are not written.
            GridNodes.GetGridNodes(m_model.Grid, out gridNodes, out ie, out je);

            var m_grid = m_model.Grid;
            nLC = m_grid.LC;
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    #region ASCII Grid header
                    fo.WriteLine("* EVRALIX EFDC+Explorer");
                    fo.WriteLine("* Time exported: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                    fo.WriteLine("* The 1st line:  Grid+ file format version");
                    fo.WriteLine("* The 2nd line: # row, # col, coordinate system (0-Cartesian),");
                    fo.WriteLine("*               UTM zone (default 0, > 0 for northern hemisphere, < 0 for southern hemisphere),");
                    fo.WriteLine("*               3 parameters (scale and shift for X and Y, default 1, 0, 0),");
                    fo.WriteLine("*               2 parameters (scale and shift, default 1 and 0) for vertical units conversion Z.");
                    fo.WriteLine("* Other lines:  I, J (corner nodes), Cell Type, X, Y, Z LL Corner Coordinate");
                    fo.WriteLine("Grid+Format=1.2");
                    // Second data line as the header text describes: node counts ie and je,
                    // coordinate system 0, the model's UTM zone, then scale 1 and shifts 0 for X
                    // and Y and scale 1 with shift 0 for Z.
                    fo.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,5:D} {4:F} {5:F} {6:F} {7:F} {8:F}", ie, je, 0,
                        m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, 1, 0, 0, 1, 0);
                    #endregion

                    #region Grid nodes coordinates with statuses of corresponding cells (like dry, wet, open, segment, etc.)
                    for (i = 0; i < ie; i++)
                    {
                        for (j = 0; j < je; j++)
                        {
                            if (gridNodes[i, j, 3] <= 0) continue;
                            index = m_model.Grid.CellMap[i, j];
                            // Cell type column: a cell-map entry in 1..LC writes that cell's Code,
                            // anything else writes the entry negated. Example: entry 0 writes 0,
                            // an entry above LC writes a negative number.
                            cellIndex = (index > 0 && index <= nLC) ? m_grid.Cells[index - 1].Code : -index;
                            fo.WriteLine(" {0,5:D} {1,5:D} {2,5:D} {3,24:E15} {4,24:E15} {5,10:F3}",
                                i + 1, j + 1, cellIndex, gridNodes[i, j, 0], gridNodes[i, j, 1], gridNodes[i, j, 2]);
                        }
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return false;
            }
            return true;
        }

        public bool ExportRgfGrid(string fileName) // Delft3D RGF grid (*.grd)
        {
            int i, j;
            double[,,] gridNodes;
            int ie, je;
            GridNodes.GetGridNodes(m_model.Grid, out gridNodes, out ie, out je);
            try
            {
                // The file is always written with the .grd extension, whatever was typed.
                using (StreamWriter fo = new StreamWriter(System.IO.Path.ChangeExtension(fileName, ".grd")))
                {
                    #region ASCII table header
                    fo.WriteLine(@"*");
                    fo.WriteLine(@"* Grid exported from EFDC+ Explorer");
                    fo.WriteLine(@"* File creation time: {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                    fo.WriteLine(@"*");
                    fo.WriteLine(@"Coordinate System = Cartesian");
                    fo.WriteLine(" {0,7:D} {1,7:D}", ie, je);
                    // Per the RGF layout, a line of three zeros follows the grid dimensions.
                    fo.WriteLine(" {0,7:D} {1,7:D} {2,7:D}", 0, 0, 0);
                    #endregion
                    #region X values of grid nodes
                    for (j = 0; j < je; j++)
                    {
                        fo.Write(" ETA={0,5:D}", j + 1);
                        for (i = 0; i < ie; i++)
                        {
                            fo.Write("   {0,23:E19}", gridNodes[i, j, 0]);
                            // Five values per line, continuation lines start with ten spaces.
                            // Example: ie = 12 breaks after the fifth and tenth values and 12 % 5
                            // = 2 ends the row; ie = 10 ends on its own break and adds no extra
                            // newline.
                            if ((i + 1) % 5 == 0)
                            {
                                fo.WriteLine();
                                if (i < ie - 1) fo.Write("{0,10}", " ");
                            }
                        }
                        if (ie % 5 > 0) fo.WriteLine();
                    }
                    #endregion
                    #region Y values of grid nodes
                    // Y values repeat the same ETA-row layout as the X block.
                    for (j = 0; j < je; j++)
                    {
                        fo.Write(" ETA={0,5:D}", j + 1);
                        for (i = 0; i < ie; i++)
                        {
                            fo.Write("   {0,23:E19}", gridNodes[i, j, 1]);
                            if ((i + 1) % 5 == 0)
                            {
                                fo.WriteLine();
                                if (i < ie - 1) fo.Write("{0,10}", " ");
                            }
                        }
                        if (ie % 5 > 0) fo.WriteLine();
                    }
                    #endregion
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return false;
            }
            return true;
        }

        public bool ExportTecplot(string filename)
        {
            // Tecplot export is delegated to the settings editor with the model and the manager's
            // parent window.
            return LayerSettingsEditor.Current.ExportTecplot(m_model, Manager.Parent);
        }

        public bool ExportGridCells(string fileName) // grid cell faces (*.p2d, *.xyz, *.ldb, *.plt)
        {
            string fmt;
            LayerType type;

            // The extension is compared in lower case; an unknown one becomes .p2d and the written
            // file name is changed to match.
            string ext = Path.GetExtension(fileName).ToLower();
            switch (ext)
            {
                case ".ldb":
                    type = LayerType.ShapeLDB;
                    break;
                case ".xyz":
                case ".dat":
                case ".txt":
                    type = LayerType.ShapeXYZ;
                    break;
                case ".plt":
                    return ExportTecplot(fileName);
                default:
                    ext = ".p2d";
                    type = LayerType.ShapeP2D;
                    break;
            }
            try
            {
                using (StreamWriter fo = new StreamWriter(Path.ChangeExtension(fileName, ext)))
                {
                    switch (type)
                    {
                        case LayerType.ShapeLDB: // Land Boundary Files (*.ldb)
                            // UTM coordinates get five decimals, other systems three.
                            fmt = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM ? "{0:F5}\t{1:F5}" : "{0:F3}\t{1:F3}";
                            fo.WriteLine("* Grid Cells exported on {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                            for (int u = 0; u < m_model.Grid.Cells.Count; u++)
                            {
                                Cell cell = m_model.Grid.Cells[u];
                                fo.WriteLine("L{0:D3}_I{1:D3}_J{2:D3}", cell.ID, cell.Col, cell.Row);
                                // Block header "5 2": five rows of two columns, the four corners
                                // closed by repeating the first through q % 4.
                                fo.WriteLine("{0}\t{1}", 5, 2);
                                for (int q = 0; q < 5; q++)
                                {
                                    int index = q % 4;
                                    fo.WriteLine(fmt, cell.Nodes[index].Item1, cell.Nodes[index].Item2);
                                }
                            }
                            break;
                        case LayerType.ShapeXYZ: // General text format XYZ Files (*.xyz) with vertex indexing for patches
                            fmt = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM ? "{0:F5}\t{1:F5}\t{2:F3}\t{3}" : "{0:F3}\t{1:F3}\t{2:F3}\t{3}";
                            for (int u = 0; u < m_model.Grid.Cells.Count; u++)
                            {
                                Cell cell = m_model.Grid.Cells[u];
                                for (int q = 0; q < 4; q++)
                                    fo.WriteLine(fmt, cell.Nodes[q].Item1, cell.Nodes[q].Item2, cell.BELV, q + 1);
                                // Each cell is written as four corners with BELV and corner number
                                // 1-4, then the first corner again with number 1 to close the
                                // patch.
                                fo.WriteLine(fmt, cell.Nodes[0].Item1, cell.Nodes[0].Item2, cell.BELV, 1);
                            }
                            break;
                        default: // P2D Files (*.p2d)
                            fmt = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM ? "{0:F5}\t{1:F5}\t{2}" : "{0:F3}\t{1:F3}\t{2}";
                            for (int u = 0; u < m_model.Grid.Cells.Count; u++)
                            {
                                Cell cell = m_model.Grid.Cells[u];
                                // P2D writes a named ring of five numbered points (the first
                                // corner repeated as point 5) and ends each cell with a "*" line.
                                fo.WriteLine("L{0:D3}_I{1:D3}_J{2:D3}", cell.ID, cell.Col, cell.Row);
                                for (int q = 0; q < 5; q++)
                                {
                                    int i = q % 4;
                                    fo.WriteLine(fmt, cell.Nodes[i].Item1, cell.Nodes[i].Item2, q + 1);
                                }
                                fo.WriteLine(@"*");
                            }
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return false;
            }
            return true;
        }

        public bool ExportGridCellsMIF(string fileName)
        {
            EVRALIX.Common.Mapping.Projection projection = new EVRALIX.Common.Mapping.Projection();
            // The MapInfo projection line is made from the model's UTM zone.
            projection.Zone = m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;
            try
            {
                using (StreamWriter foa = new StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mid")))
                using (StreamWriter fob = new StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mif")))
                {
                    fob.WriteLine(@"Version 300");
                    fob.WriteLine(@"Charset ""WindowsLatin1""");
                    fob.WriteLine(@"Delimiter "","""); // Comma .mid Delimiter
                    fob.WriteLine(projection.MiCoordSys());
                    fob.WriteLine(@"Columns 8");
                    fob.WriteLine(@"  I Integer");
                    fob.WriteLine(@"  J Integer");
                    fob.WriteLine(@"  L Integer");
                    fob.WriteLine(@"  X Float");
                    fob.WriteLine(@"  Y Float");
                    fob.WriteLine(@"  Z Float");
                    fob.WriteLine(@"  DX Float");
                    fob.WriteLine(@"  DY Float");
                    fob.WriteLine(@"Data" + "\r\n");
                    for (int u = 0; u < m_model.Grid.Cells.Count; u++)
                    {
                        Cell cell = m_model.Grid.Cells[u];
                        // Each cell is a one-ring region of four corners, and the .mid row written
                        // with it describes it, so row n belongs to region n.
                        fob.WriteLine("Region  1\r\n  {0}", 4);
                        for (int q = 0; q < 4; q++)
                            fob.WriteLine("{0:F3} {1:F3}", cell.Nodes[q].Item1, cell.Nodes[q].Item2);
                        fob.WriteLine(@"    Pen (1,2,43775)" + "\r\n    Brush (1,0,16777215)");
                        // .mid columns follow the Columns list: I, J, cell id, centre X and Y, bed
                        // elevation, DX and DY.
                        foa.WriteLine(@"{0},{1},{2},{3:F3},{4:F3},{5:F3},{6:F3},{7:F3}", cell.Col, cell.Row, cell.ID, cell.Xc, cell.Yc, cell.BELV, cell.DX, cell.DY);
                    }
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                return false;
            }
            return true;
        }
        public bool ExportGridLines(string fileName) // grid cell faces (*.p2d, *.xyz, *.ldb, *.plt)
        {
            // The writer is chosen by extension; unknown extensions fall back to P2D and change
            // the file name to .p2d.
            Func<StreamWriter, Polyline3D, string, bool> exportMethod = Polyline3D.ExportP2D;
            string ext = Path.GetExtension(fileName).ToLower();
            switch (ext)
            {
                case ".ldb":
                    exportMethod = Polyline3D.ExportLdb;
                    break;
                case ".xyz":
                case ".dat":
                case ".txt":
                    exportMethod = Polyline3D.ExportXYZ;
                    break;
                case ".plt":
                    return ExportTecplotGridLines(fileName);
                default:
                    ext = ".p2d";
                    exportMethod = Polyline3D.ExportP2D;
                    break;
            }

            bool result = true;
            try
            {
                using (StreamWriter fo = new StreamWriter(Path.ChangeExtension(fileName, ext)))
                {
                    // Every grid line is written under its own Name through the chosen writer.
                    var lines = GridNodes.GetGridLines(m_model.Grid);
                    foreach (var line in lines)
                        exportMethod(fo, line.line, line.line.Name);
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                result = false;
            }

            return result;
        }

        public bool ExportGridLinesKML(string fileName) // grid cell lines
        {
            // Zones outside -60..60, or 0, are refused before any work.
            if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone < -60 || m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 60 || m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0)
            {
                DialogService.Show(@"Invalid UTM Zone setting!");
                return false;
            }
            var _horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
            var wgs84 = GeographicCoordinateSystem.WGS84;
            // Grid coordinates are converted to WGS84 geographic coordinates for KML.
            var trans = new CoordinateTransformationFactory().CreateFromCoordinateSystems(_horizontalCoordSys, wgs84);

            string lineStyleName = "GridLine";
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = KeyHoleWriter.CreateDocument(xmlDoc, Name);
            // Add Style start - Features geometries don't support individual rendering style so need to combine style in the same file)
            XmlElement xmlStyle = KeyHoleWriter.CreateElement(xmlDoc, root, "Style");
            xmlStyle.SetAttribute("id", lineStyleName);
            // One shared line style with the grid pen's colour and width 1 is referenced by every
            // polyline.
            KeyHoleWriter.CreateLineStyle(xmlDoc, xmlStyle, GridLine.Color, 1);
            // Add Style end
            var lines = GridNodes.GetGridLines(m_model.Grid);
            foreach (var line in lines)
                KeyHoleWriter.CreatePolyline(xmlDoc, root, line.line, trans, line.line.Name, lineStyleName);
            return KeyHoleWriter.WriteToFile(xmlDoc, fileName);
        }

        public bool ExportGridLinesSHP(string fileName) // shape files (*.shp), Polyline lines
        {
            var horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
            var geometryFactory = new GeometryFactory();
            var features = new List<IFeature>();

            try
            {
                var lines = GridNodes.GetGridLines(m_model.Grid);
                foreach (var line in lines)
                {
                    var ln = line.line;
                    var coordinates = new List<CoordinateZ>();
                    for (int i = 0; i < ln.PointCount; i++)
                    {
                        var coordinate = new CoordinateZ(ln.Points[i].X, ln.Points[i].Y, ln.Points[i].Z);
                        coordinates.Add(coordinate);
                    }
                    // Each grid line becomes one line-string feature if it has two or more points.
                    AddFeatures(ref features, coordinates, geometryFactory);
                }

                // With no features nothing is written and false is returned.
                if (features.Count < 1)
                    return false;

                var writer = new ShapefileDataWriter(fileName, geometryFactory);
                // The shapefile header is built from the first feature and the feature count.
                writer.Header = ShapefileDataWriter.GetHeader(features[0], features.Count);
                writer.Write(features);

                // write the projection file
                if (horizontalCoordSys != null)
                    File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), horizontalCoordSys.WKT);

                return true;

            }
            catch (System.Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
                return false;
            }
        }

        private void AddFeatures(ref List<IFeature> features, List<CoordinateZ> coordinates, GeometryFactory geometryFactory)
        {
            // Lines with fewer than two coordinates are dropped; the ID is the count plus one, so
            // kept features are numbered 1, 2, 3 … without gaps.
            if (coordinates.Count > 1)
            {
                var lines = geometryFactory.CreateLineString(coordinates.ToArray());
                var attributes = new AttributesTable { { "ID", features.Count + 1 } };
                var feature = new Feature(lines, attributes);
                features.Add(feature);
            }
        }
        public bool ExportGridLinesMIF(string fileName) // grid cell faces (*.mif, *.mid), Polyline lines
        {

            var horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
            // The MapInfo coordinate line is derived from the model's horizontal coordinate
            // system.
            string mapinfoCoordSys = Cartography.GetMapinfoCoordSys(horizontalCoordSys);
            bool result = true;
            try
            {
                using (StreamWriter foa = new StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mid")))
                using (StreamWriter fob = new StreamWriter(System.IO.Path.ChangeExtension(fileName, ".mif")))
                {
                    fob.WriteLine(@"Version 300");
                    fob.WriteLine(@"Charset ""WindowsLatin1""");
                    fob.WriteLine(@"Delimiter "","""); // Comma .mid Delimiter
                    fob.WriteLine(mapinfoCoordSys);
                    fob.WriteLine(@"Columns 2");
                    fob.WriteLine(@"  M Integer");
                    fob.WriteLine(@"  N Integer");
                    fob.WriteLine(@"Data" + "\r\n");
                    var lines = GridNodes.GetGridLines(m_model.Grid);
                    foreach (var line in lines)
                    {
                        Polyline3D.ExportMif(fob, line.line, string.Format(@"L{0},{1}", line.I, line.J));
                        foa.WriteLine(@"{0},{1}", line.I, line.J);
                    }
                }
            }
            catch (System.Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
                result = false;
            }
            return result;
        }
        public bool ExportGridOutlineKML(string fileName, List<Polyline3D> lines) // grid outline polygon
        {
            if (m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone < -60 || m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone > 60 || m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone == 0)
            {
                DialogService.Show(@"Invalid UTM Zone setting!");
                return false;
            }
            double x;
            double y;
            string coordinates;
            var _horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
            var wgs84 = GeographicCoordinateSystem.WGS84;
            var trans = new CoordinateTransformationFactory().CreateFromCoordinateSystems(_horizontalCoordSys, wgs84);

            string lineStyleName = "GridOutline";
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = KeyHoleWriter.CreateDocument(xmlDoc, Name);
            // Add Style start
            XmlElement xmlStyle = KeyHoleWriter.CreateElement(xmlDoc, root, "Style"); // Features geometries don't support individual rendering style
            xmlStyle.SetAttribute("id", lineStyleName);
            KeyHoleWriter.CreateLineStyle(xmlDoc, xmlStyle, GridLine.Color, 1);
            // Outline polygons get the grid pen's colour for lines and a transparent fill style.
            KeyHoleWriter.CreatePolyStyle(xmlDoc, xmlStyle, Color.Transparent, false);
            // Add Style end
            for (int i = 0; i < lines.Count; i++)
            {
                // Each outline polyline becomes one placemark polygon referring to the shared
                // style.
                XmlElement placemarkEle = KeyHoleWriter.CreateElement(xmlDoc, root, "Placemark");
                KeyHoleWriter.CreateElement(xmlDoc, placemarkEle, "visisbility", "1");
                KeyHoleWriter.CreateElement(xmlDoc, placemarkEle, "styleUrl", "#" + lineStyleName);
                coordinates = "";
                for (int j = 0; j < lines[i].Points.Count; j++)
                {
                    var pt = lines[i].Points[j];
                    var geo = Cartography.Transform(trans, pt.X, pt.Y);
                    x = geo.Item1;
                    y = geo.Item2;
                    // Coordinates are written as longitude, latitude and 0 separated by spaces,
                    // with 12 and 13 decimals.
                    coordinates += String.Format("{0:f12},{1:f13},{2} ", x, y, 0);
                }
                KeyHoleWriter.CreatePolygon(xmlDoc, placemarkEle, coordinates);
            }
            return KeyHoleWriter.WriteToFile(xmlDoc, fileName);
        }
        public bool ExportGridOutlineSHP(string fileName, List<Polyline3D> lines) // shape files (*.shp), polygon outline
        {
            var horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);
            ICoordinateTransformation trans = null;
            var geometryFactory = new GeometryFactory();
            var features = new List<IFeature>();

            try
            {
                if (horizontalCoordSys != null && horizontalCoordSys != _coordSys)
                {
                    var ctFactory = new CoordinateTransformationFactory();
                    trans = ctFactory.CreateFromCoordinateSystems(_coordSys, horizontalCoordSys);
                }

                for (int i = 0; i < lines.Count; i++)
                {
                    var ln = lines[i];
                    // Polylines with one point or none are skipped; each kept one becomes a
                    // feature numbered by AddFeatures.
                    if (ln.PointCount > 1)
                    {
                        var coordinates = new List<CoordinateZ>();
                        for (int j = 0; j < ln.PointCount; j++)
                        {
                            var coordinate = new CoordinateZ(ln.Points[j].X, ln.Points[j].Y, ln.Points[j].Z);
                            coordinates.Add(coordinate);
                        }
                        AddFeatures(ref features, coordinates, geometryFactory);
                    }
                }

                if (features.Count < 1)
                    return false;

                var writer = new ShapefileDataWriter(fileName, geometryFactory);
                writer.Header = ShapefileDataWriter.GetHeader(features[0], features.Count);
                writer.Write(features);

                // A .prj with the coordinate system's WKT is written next to the shapefile when
                // that system is known.
                if (horizontalCoordSys != null)
                    File.WriteAllText(Path.ChangeExtension(fileName, ".prj"), horizontalCoordSys.WKT);
                return true;

            }
            catch (System.Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
                return false;
            }
        }
        public bool ExportGridOutlines(string fileName) // grid outline polygon (*.xyz, *.mif, *.ldb, *.kml, *.shp, *.p2d)
        {
            bool result = true;
            var horizontalCoordSys = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM);

            // The projection text written into LDB, XYZ and P2D headers is the WKT, or empty when
            // no coordinate system is known.
            string projString = horizontalCoordSys != null ? horizontalCoordSys.WKT : "";
            // Outlines are recomputed and stored, which also replaces the list draped in the 3D
            // view.
            Outlines = m_model.Grid.Outline();
            string ext = Path.GetExtension(fileName).ToLower();
            // The extension picks the format; anything not listed falls through to P2D.
            if (ext == ".kml" || ext == ".kmz")
                result = ExportGridOutlineKML(fileName, Outlines);
            else if (ext == ".shp")
                result = ExportGridOutlineSHP(fileName, Outlines);
            else if (ext == ".mif")
            {
                string mapinfoCoordSys = Cartography.GetMapinfoCoordSys(horizontalCoordSys);

                try
                {
                    using (StreamWriter foa = new StreamWriter(Path.ChangeExtension(fileName, ".mid")))
                    using (StreamWriter fob = new StreamWriter(Path.ChangeExtension(fileName, ".mif")))
                    {
                        fob.WriteLine(@"Version 300");
                        fob.WriteLine(@"Charset ""WindowsLatin1""");
                        fob.WriteLine(@"Delimiter "","""); // Comma .mid Delimiter
                        fob.WriteLine(mapinfoCoordSys);
                        fob.WriteLine(@"Columns 1");
                        fob.WriteLine(@"  ID Integer");
                        fob.WriteLine(@"Data" + "\r\n");
                        for (int i = 0; i < Outlines.Count; i++)
                        {
                            var ln = Outlines[i];
                            // MapInfo objects and .mid rows are written only for polylines with
                            // more than one point, each named with its position in the list.
                            if (ln.PointCount > 1)
                            {
                                Polyline3D.ExportMif(fob, ln, string.Format(@"L{0:D3}", i + 1));
                                foa.WriteLine(@"{0}", i + 1);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    result = false;
                }
            }
            else if (ext == ".ldb")
            {
                try
                {
                    using (StreamWriter fo = new StreamWriter(fileName))
                    {
                        // LDB files start with a timestamp and a projection comment line before
                        // the numbered polylines.
                        fo.WriteLine(@"* Grid Oulines exported on {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                        fo.WriteLine(@"*Projection={0}", projString);
                        for (int i = 0; i < Outlines.Count; i++)
                            Polyline3D.ExportLdb(fo, Outlines[i], string.Format("L{0:D3}", i + 1));
                    }
                }
                catch (System.Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    result = false;
                }
            }
            else if (ext == ".xyz" || ext == ".dat" || ext == ".txt")
            {
                try
                {
                    using (StreamWriter fo = new StreamWriter(fileName))
                    {
                        fo.WriteLine(@"*Projection={0}", projString);
                        for (int i = 0; i < Outlines.Count; i++)
                            Polyline3D.ExportXYZ(fo, Outlines[i], string.Format("L{0:D3}", i + 1));
                    }
                }
                catch (System.Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    result = false;
                }
            }
            else if (ext == ".plt")
            {
                // Tecplot output uses the Outlines just recomputed above.
                try { ExportTecplotGridOutLines(fileName); }
                catch (System.Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    result = false;
                }
            }
            else
            {
                // Unknown extensions are written as .p2d, and that changed name is the one
                // reported on error.
                fileName = Path.ChangeExtension(fileName, ".p2d");
                try
                {
                    using (StreamWriter fo = new StreamWriter(fileName))
                    {
                        fo.WriteLine(@"*Projection={0}", projString);
                        for (int i = 0; i < Outlines.Count; i++)
                            Polyline3D.ExportP2D(fo, Outlines[i], string.Format("L{0:D3}", i + 1));
                    }
                }
                catch (System.Exception ex)
                {
                    CommonLib.ShowReadWriteFileError(fileName, ex, true);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// This overload writes the base keys first and this layer's keys after them; the IniFile
        /// overload writes its own keys first and the base keys last.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("ShowGrid={0}", ShowGrid);
            fo.WriteLine("ShowOutline={0}", ShowOutline);
            fo.WriteLine("ShowEast={0}", ShowEast);
            fo.WriteLine("ShowSouth={0}", ShowSouth);
            fo.WriteLine("UseCorners={0}", UseCorners);
            IniWriter.WritePen(fo, "GridLine", GridLine);
            IniWriter.WritePen(fo, "GridOutline", GridOutline);
            IniWriter.WritePen(fo, "EastLine", EastLine);
            IniWriter.WritePen(fo, "SouthLine", SouthLine);
            for (var i = 0; i < Lables.Count; i++)
                IniWriter.WriteFont(fo, string.Format("Lable_{0}", i + 1), Lables[i].Font);
            for (var i = 0; i < UserLables.Count; i++)
                IniWriter.WriteFont(fo, string.Format("UserLable_{0}", i + 1), UserLables[i].Font);
            IniWriter.WriteFont(fo, "LabelFont", LabelFont);
            IniWriter.WriteColor(fo, "LableBgColor", LableBgColor);
            IniWriter.WriteColor(fo, "LabelColor", LabelColor);
            fo.WriteLine("LabelAlign={0}", (int)LabelAlign);
            fo.WriteLine("LabelIJ={0}", LabelIJ);
            fo.WriteLine("LabelSkipI={0}", LabelSkipI);
            fo.WriteLine("LabelSkipJ={0}", LabelSkipJ);
            // grid
            fo.WriteLine("IsView3D={0}", m_isView3D);
            fo.WriteLine("ViewType={0}", (int)ViewType);
        }
        public override void WriteIniFile(IniFile fi, string Section)
        {
            fi.WriteBoolean(Section, "ShowGrid", ShowGrid);
            fi.WriteBoolean(Section, "ShowOutline", ShowOutline);
            fi.WriteBoolean(Section, "ShowEast", ShowEast);
            fi.WriteBoolean(Section, "ShowSouth", ShowSouth);
            fi.WriteBoolean(Section, "UseCorners", UseCorners);
            fi.WritePen(Section, "GridLine", GridLine);
            fi.WritePen(Section, "GridOutline", GridOutline);
            fi.WritePen(Section, "EastLine", EastLine);
            fi.WritePen(Section, "SouthLine", SouthLine);
            for (var i = 0; i < Lables.Count; i++)
                fi.WriteFont(Section, string.Format("Lable_{0}", i + 1), Lables[i].Font);
            for (var i = 0; i < UserLables.Count; i++)
                fi.WriteFont(Section, string.Format("UserLable_{0}", i + 1), UserLables[i].Font);
            fi.WriteFont(Section, "LabelFont", LabelFont);
            fi.WriteColor(Section, "LableBgColor", LableBgColor);
            fi.WriteColor(Section, "LabelColor", LabelColor);
            fi.WriteInteger(Section, "LabelAlign", (int)LabelAlign);
            fi.WriteBoolean(Section, "LabelIJ", LabelIJ);
            fi.WriteInteger(Section, "LabelSkipI", LabelSkipI);
            fi.WriteInteger(Section, "LabelSkipJ", LabelSkipJ);
            fi.WriteBoolean(Section, "IsView3D", m_isView3D);
            fi.WriteInteger(Section, "ViewType", (int)ViewType);
            base.WriteIniFile(fi, Section);
        }
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Missing keys fall back to these defaults, so an empty section turns the grid off and
            // reads ViewType 0.
            ShowGrid = fi.ReadBoolean(Section, "ShowGrid", false);
            ShowOutline = fi.ReadBoolean(Section, "ShowOutline", false);
            ShowEast = fi.ReadBoolean(Section, "ShowEast", false);
            ShowSouth = fi.ReadBoolean(Section, "ShowSouth", false);
            UseCorners = fi.ReadBoolean(Section, "UseCorners", false);
            GridLine = fi.ReadPen(Section, "GridLine", null);
            GridOutline = fi.ReadPen(Section, "GridOutline", null);
            EastLine = fi.ReadPen(Section, "EastLine", null);
            SouthLine = fi.ReadPen(Section, "SouthLine", null);
            for (var i = 0; i < Lables.Count; i++)
                Lables[i].Font = fi.ReadFont(Section, string.Format("Lable_{0}", i + 1));
            for (var i = 0; i < UserLables.Count; i++)
                UserLables[i].Font = fi.ReadFont(Section, string.Format("UserLable_{0}", i + 1));
            LabelFont = fi.ReadFont(Section, "LabelFont");
            LableBgColor = fi.ReadColor(Section, "LableBgColor", "ff000000");
            LabelColor = fi.ReadColor(Section, "LabelColor", "ff000000");
            LabelAlign = (ContentAlignment)fi.ReadInteger(Section, "LabelAlign", 0);
            LabelIJ = fi.ReadBoolean(Section, "LabelIJ", true);
            LabelSkipI = fi.ReadInteger(Section, "LabelSkipI", 1);
            LabelSkipJ = fi.ReadInteger(Section, "LabelSkipJ", 1);
            // grid
            m_isView3D = fi.ReadBoolean(Section, "IsView3D", false);
            // ViewType is stored as an integer, so reordering the GridView members changes which
            // view a saved file restores.
            ViewType = (GridView)fi.ReadInteger(Section, "ViewType", 0);
            base.ReadIniFile(fi, Section);
            // ReDraw runs after the base settings are read, and the menu is rebuilt so its items
            // match the read m_isView3D.
            ReDraw();
            InitContexMenu();
        }
        private void WriteCellLines(StreamWriter fo, Polyline3D line)
        {
            // Same decimals rule as the other exports: five for UTM, three otherwise, Z always
            // three.
            var fmt = m_model.JsonInputData.CoordinateSystems.Horizontal.Option == CoordSysOpt.UTM ? "{0:F5}\t{1:F5}\t{2:F3}" : "{0:F3}\t{1:F3}\t{2:F3}";
            foreach (var pt in line.Points)
                fo.WriteLine(string.Format(fmt, pt.X, pt.Y, pt.Z));
            // Connectivity rows join consecutive points with one-based numbers. Example: four
            // points give "1 2", "2 3", "3 4", matching E = N - 1 in the zone header.
            for (int i = 0; i < line.Points.Count - 1; i++)
                fo.WriteLine($" {i + 1} {i + 2}");
        }

        private bool ExportTecplotGridLines(string m_filename)
        {
            string ZoneName = "";
            List<Polyline3D> XYLines = new List<Polyline3D>();

            int N = 0;
            int E = 0;

            var lines = GridNodes.GetGridLines(m_model.Grid);
            foreach (var line in lines)
            {
                // The "GridLine " prefix is written into the Name of the line objects returned by
                // GetGridLines.
                line.line.Name = "GridLine " + line.line.Name;
                XYLines.Add(line.line);
            }

            using (StreamWriter fo = new StreamWriter(m_filename))
            {
                // write header
                fo.WriteLine(@"TITLE = ""{0}""", Parameter.Desc);
                // Each line then becomes its own FELINESEG zone with N points and E = N - 1
                // segments in point packing.
                fo.WriteLine(@"VARIABLES = ""X"", ""Y"", ""Z""");
                string ZoneType = "FELINESEG";
                string header = $@"ZONE T={ZoneName}, N={N}, E={E}, DATAPACKING=POINT, ZONETYPE={ZoneType}";
                foreach (Polyline3D line in XYLines)
                {
                    ZoneName = @"""" + line.Name + @"""";
                    N = line.PointCount;
                    // E counts segments between consecutive points, so a two-point line has one
                    // element.
                    E = N - 1;
                    header = $@"ZONE T={ZoneName}, N={N}, E={E}, DATAPACKING=POINT, ZONETYPE={ZoneType}";
                    fo.WriteLine(header);

                    WriteCellLines(fo, line);
                }
            }

            return true;
        }
        private bool ExportTecplotGridOutLines(string m_filename)
        {
            string ZoneName = "";

            int N = 0;
            int E = 0;

            using (StreamWriter fo = new StreamWriter(m_filename))
            {
                // write header
                fo.WriteLine(@"TITLE = ""{0}""", Parameter.Desc);
                fo.WriteLine(@"VARIABLES = ""X"", ""Y"", ""Z""");
                string ZoneType = "FELINESEG";
                string header = $@"ZONE T={ZoneName}, N={N}, E={E}, DATAPACKING=POINT, ZONETYPE={ZoneType}";
                // Reads the current Outlines list, which ExportGridOutlines refreshes just before
                // calling.
                foreach (Polyline3D line in Outlines)
                {
                    ZoneName = @"""" + line.Name + @"""";
                    N = line.PointCount;
                    E = N - 1;
                    header = $@"ZONE T={ZoneName}, N={N}, E={E}, DATAPACKING=POINT, ZONETYPE={ZoneType}";
                    fo.WriteLine(header);

                    WriteCellLines(fo, line);
                }
            }

            return true;
        }
    }
}
