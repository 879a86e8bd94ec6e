using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A mask / blocked-cell overlay layer.
    /// <para>
    /// The 2D segment set is drawn by <see cref="MaskMapLayer"/> through the native map layers, and the
    /// 3D faces are drawn as a single mesh through <see cref="DrawScene"/>.
    /// </para>
    /// </summary>
    public class MaskLayer : EFDC_Layer, ILayerNativeRender
    {
        private MaskMapLayer m_mapLayer;
        private NativeLayerSet m_native;
        private MeshLayer m_sceneLayer;
        private (object grid, object bed, object wsel, int colorArgb, object viewKey) m_sceneStamp;
        private float[] m_depth;
        private float[] m_bottom;
        /// <summary>2D render pen for partially-blocked faces (drafts/sills).</summary>
        public Pen BlockLine;

        public override ZBand ZBand => ZBand.Mask;

        public MaskLayer(int id) : base(id)
        {
            InitContexMenu();
            m_type = LayerType.MASK;
            m_line = new Pen(Color.Black, 3);

            BlockLine = new Pen(Color.Black, 5) { DashStyle = DashStyle.Dash };
        }

        public MaskLayer(int id, Model model) : this(id)
        {
            m_model = model;
            UpdateCoordSys();
            UpdateBounds();
        }

        public MaskLayer(int id, Model model, bool isView3D) : this(id, model)
        {
            m_isView3D = isView3D;
            if (m_model != null)
            {
                // Upper window limits are set to one less than IC, JC and KC.
                m_i2 = model.Grid.IC - 1;
                m_j2 = model.Grid.JC - 1;
                m_k2 = model.Grid.KC - 1;
            }
        }

        /// <summary>Loads the grid and stamps the parameter's grid family identity.</summary>
        public MaskLayer(int id, Model model, Parameter.Parameter par, bool isView3D) : this(id, model)
        {
            StampGridFamilyIdentity(par, isView3D);
            // This constructor starts with the legend off.
            IsLegendOn = false;
            if (isView3D &&  m_model != null)
            {
                m_i2 = model.Grid.IC - 1;
                m_j2 = model.Grid.JC - 1;
                m_k2 = model.Grid.KC - 1;
            }
        }
        public override void UpdateBounds()
        {
            // Bounds cover the masked cell sides; with no masked side the whole grid extent is used.
            if (m_model == null) return;
            // The sentinels are replaced by the first masked side; any records whether that
            // happened.
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            bool any = false;
            foreach (var mcell in m_model.Grid.Cells)
            {
                if (mcell.MaskedSouth)
                {
                    any = true;
                    minX = Math.Min(minX, mcell.Nodes[0].Item1); maxX = Math.Max(maxX, mcell.Nodes[0].Item1);
                    minY = Math.Min(minY, mcell.Nodes[0].Item2); maxY = Math.Max(maxY, mcell.Nodes[0].Item2);
                    minX = Math.Min(minX, mcell.Nodes[3].Item1); maxX = Math.Max(maxX, mcell.Nodes[3].Item1);
                    minY = Math.Min(minY, mcell.Nodes[3].Item2); maxY = Math.Max(maxY, mcell.Nodes[3].Item2);
                }

                if (mcell.MaskedWest)
                {
                    any = true;
                    minX = Math.Min(minX, mcell.Nodes[0].Item1); maxX = Math.Max(maxX, mcell.Nodes[0].Item1);
                    minY = Math.Min(minY, mcell.Nodes[0].Item2); maxY = Math.Max(maxY, mcell.Nodes[0].Item2);
                    minX = Math.Min(minX, mcell.Nodes[1].Item1); maxX = Math.Max(maxX, mcell.Nodes[1].Item1);
                    minY = Math.Min(minY, mcell.Nodes[1].Item2); maxY = Math.Max(maxY, mcell.Nodes[1].Item2);
                }
            }

            if (any)
            {
                Bounds.SetLimX(minX, maxX);
                Bounds.SetLimY(minY, maxY);
            }
            else
            {
                Bounds.SetLimX(m_model.Grid.Xmin, m_model.Grid.Xmax);
                Bounds.SetLimY(m_model.Grid.Ymin, m_model.Grid.Ymax);
            }
        }

        // ---- Native layers: the 2D segment set is contributed through the map layers. ----

        /// <summary>The 2D mask-segment layer, built against the viewer reprojector (lazily created).</summary>
        public MaskMapLayer MapLayer => m_mapLayer ??= new MaskMapLayer(this)
        {
            LayerToView = new ProjNetTransform2D(() => _toViewer)
        };

        /// <summary>
        /// Creating the set also forces creation of MapLayer.
        /// </summary>
        private NativeLayerSet Native => m_native ??= new NativeLayerSet(MapLayer);

        public override IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

        public override void SyncNative(Viewer viewer)
        {
            // A null viewer keeps the previously stored one.
            if (viewer != null) m_viewer = viewer;
            if (!Native.Gate(m_visible, viewer)) return;   // gated by the visible checkbox
            UpdateTransformations(viewer);
        }

        /// <summary>Legend content: the two mask styles (solid = full/vertical block, dashed = partially blocked).</summary>
        public override LegendContent GetLegend()
        {
            if (m_model?.Grid == null) return null;
            var items = new List<LegendItem>();
            if (HasMask(false)) items.Add(new LegendLine(Name.Trim(), LineStyle.ToPenStyle()));
            // With BlockLine null the partial entry falls back to the solid line style.
            if (HasMask(true)) items.Add(new LegendLine(Name.Trim() + " (Partially)", (BlockLine ?? LineStyle).ToPenStyle()));
            if (items.Count == 0) return null;
            return new LegendContent(Name, items);
        }

        public bool HasMask(bool isPartially)
        {
            if (isPartially)
            {
                foreach (var cell in m_model.Grid.Cells)
                {
                    // A side counts as partially blocked when draft plus sill is non-zero; this is
                    // the same test the 2D renderer uses. Needs m_model and its Grid to be
                    // non-null.
                    if (cell.BLDRAFTU + cell.BLSILLU != 0) return true;
                    if (cell.BLDRAFTV + cell.BLSILLV != 0) return true;
                }
            }
            else
            {
                foreach (var cell in m_model.Grid.Cells)
                {
                    if (cell.MaskedSouth) return true;
                    if (cell.MaskedWest) return true;
                }
            }
            return false;
        }

        /// <summary>Sets the viewer, the depth/bottom buffers and the grid index window.</summary>
        public void SetDataMask(Viewer viewer, float[] depth, float[] bottom, int i1 = 0, int i2 = int.MaxValue, int j1 = 0,
            int j2 = int.MaxValue, int k1 = 0, int k2 = int.MaxValue)
        {
            m_viewer = viewer;
            m_depth = depth;
            m_bottom = bottom;
            m_i1 = i1;
            m_i2 = i2;
            m_j1 = j1;
            m_j2 = j2;
            m_k1 = k1;
            m_k2 = k2;
        }

        // ---- The 3D mask mesh. ----
        //
        // Keyed on grid, surfaces, colour and viewer transform rather than per frame; rebuilt lazily.

        /// <summary>Draws the 3D mask mesh when the layer is visible.</summary>
        public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
        {
            if (!m_visible) return false;
            // Transformations are refreshed before the mesh sync so the key sees the current
            // _toViewer.
            UpdateTransformations(m_viewer);
            var mesh = SyncSceneMesh();
            if (mesh == null) return false;
            SceneLayerBridge.Render(ctx, in state, mesh, view);
            return true;
        }

        /// <summary>Returns the mask mesh layer, rebuilding its single mesh only when the grid, the vertex
        /// surfaces, the colour or the viewer transform changed since the last build.</summary>
        protected MeshLayer SyncSceneMesh()
        {
            if (m_model?.Grid == null) return null;
            var grid = m_model.Grid;

            // The map is built on demand when absent or when the grid has no vertices yet.
            if (grid.VertexCount == 0 || grid.VertexMap == null)
                grid.BuildVertexMap(0, null, null, true);
            var vm = grid.VertexMap;
            var bed = grid.VertexBed;
            var wsel = grid.VertexWSEL;
            // Returning here leaves the stamp untouched, so the bake runs as soon as all three
            // surfaces exist.
            if (vm == null || bed == null || wsel == null) return null;

            (object, object, object, int, object) key = (grid, bed, wsel, LineStyle.Color.ToArgb(), _toViewer);
            // The tuple compares its object members with Equals, which for arrays and transforms
            // means reference identity. Replacing the grid, either surface array or the viewer
            // transform triggers a rebake; values edited inside the same arrays do not. The
            // default stamp holds nulls and zero, so the first call with surfaces present always
            // bakes.
            if (!key.Equals(m_sceneStamp))
            {
                var positions = new List<Vector3d>();
                var indices = new List<int>();
                var normals = new List<Vector3d>();
                BakeBlockFaces(grid, vm, bed, wsel, positions, indices, normals);
                if (m_sceneLayer == null)
                    m_sceneLayer = new MeshLayer { Name = "Mask3D", ShowVertices = false };
                if (positions.Count == 0)
                {
                    m_sceneLayer.SetMesh(null);
                }
                else
                {
                    m_sceneLayer.SetMesh(new MeshData(positions.ToArray(), indices.ToArray(), null, normals.ToArray()));
                    // Opaque, so the walls depth-test against the bottom/water.
                    var c = Color.FromArgb(255, LineStyle.Color);
                    m_sceneLayer.Material = new MaterialStyle(c, false, true, 0.2f, 0.7f, 0.4f, 32f);
                }
                // The stamp is stored even when no face was baked, so an empty grid is not
                // rescanned until one of the key members changes.
                m_sceneStamp = key;
            }

            // Null means nothing to draw, and the caller reports that no drawing took place.
            return m_sceneLayer.Mesh == null ? null : m_sceneLayer;
        }

        /// <summary>
        /// Bakes one mask mesh: per cell, up to six faces over the grid's per-corner surfaces
        /// (west and south walls, sills and drafts).
        /// </summary>
        private void BakeBlockFaces(Grid grid, int[,] map, Vector3[] bed, Vector3[] wsel, List<Vector3d> positions, List<int> indices, List<Vector3d> normals)
        {
            foreach (Cell c in grid.Cells)
            {
                // Col and Row are 1-based, and corners use the next index too, so the map needs
                // one more entry than cells on each axis. Col 1, Row 1 reads map[0,0], [0,1],
                // [1,1] and [1,0].
                int k = c.Col - 1;
                int j = c.Row - 1;
                int v0 = map[k, j];
                int v1 = map[k, j + 1];
                int v2 = map[k + 1, j + 1];
                int v3 = map[k + 1, j];
                // A negative entry cannot index bed or wsel, so one such corner skips every face
                // of the cell.
                if (v0 < 0 || v1 < 0 || v2 < 0 || v3 < 0) continue;

                // West faces run along corners v0 to v1 and south faces along v0 to v3; the same
                // pairs are used for walls, sills and drafts.
                if (c.MaskedWest)
                    AddFace(positions, indices, normals, bed[v0], bed[v1], wsel[v1], wsel[v0]);   // wall
                if (c.BLSILLU != 0)
                    AddFace(positions, indices, normals, bed[v0], bed[v1], Offset(bed[v1], c.BLSILLU), Offset(bed[v0], c.BLSILLU));   // sill
                if (c.BLDRAFTU != 0)
                    AddFace(positions, indices, normals, wsel[v0], wsel[v1], Anchor(wsel[v1], c.BLANCHORU, c.BLDRAFTU), Anchor(wsel[v0], c.BLANCHORU, c.BLDRAFTU));   // draft

                if (c.MaskedSouth)
                    AddFace(positions, indices, normals, bed[v0], bed[v3], wsel[v3], wsel[v0]);   // wall
                if (c.BLSILLV != 0)
                    AddFace(positions, indices, normals, bed[v0], bed[v3], Offset(bed[v3], c.BLSILLV), Offset(bed[v0], c.BLSILLV));   // sill
                if (c.BLDRAFTV != 0)
                    AddFace(positions, indices, normals, wsel[v0], wsel[v3], Anchor(wsel[v3], c.BLANCHORV, c.BLDRAFTV), Anchor(wsel[v0], c.BLANCHORV, c.BLDRAFTV));   // draft
            }
        }

        private static Vector3 Offset(Vector3 p, float dz) => new Vector3(p.X, p.Y, p.Z + dz);

        /// <summary>
        /// A non-zero anchor gives an absolute bottom elevation; zero hangs the draft below the
        /// corner's own surface. Anchor 10 with draft 2 gives z = 8; anchor 0 with surface z 5 and
        /// draft 2 gives z = 3.
        /// </summary>
        private static Vector3 Anchor(Vector3 p, float anchor, float draft) =>
            anchor != 0 ? new Vector3(p.X, p.Y, anchor - draft) : new Vector3(p.X, p.Y, p.Z - draft);

        private void AddFace(List<Vector3d> positions, List<int> indices, List<Vector3d> normals, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            // Positions are viewer-projected X/Y plus Z; the quad's face normal is shared by all four corners.
            var pa = ToScenePoint(a); var pb = ToScenePoint(b); var pc = ToScenePoint(c); var pd = ToScenePoint(d);
            int i = positions.Count;
            positions.Add(pa); positions.Add(pb); positions.Add(pc); positions.Add(pd);
            // Two triangles, (a, b, c) and (a, c, d), share the a to c diagonal.
            indices.Add(i); indices.Add(i + 1); indices.Add(i + 2);
            indices.Add(i); indices.Add(i + 2); indices.Add(i + 3);
            // The normal is taken from the projected points so it agrees with the positions
            // actually drawn; winding a, b, c sets its direction.
            Vector3d n = Vector3d.Cross(pb - pa, pc - pa);
            // A degenerate quad keeps a zero normal, since normalizing a zero vector would give
            // NaN.
            if (n.LengthSquared > 0) n.Normalize();
            normals.Add(n); normals.Add(n); normals.Add(n); normals.Add(n);
        }

        private Vector3d ToScenePoint(Vector3 p)
        {
            // Only X and Y are reprojected; Z stays an elevation in model units.
            var t = Cartography.Transform(_toViewer, p.X, p.Y);
            double x = t.Item1, y = t.Item2;
            return new Vector3d(x, y, p.Z);
        }

        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, ModifyDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Edit Cell Blocking Masks...", null, ModifyDataClick_EditMask));
            if (m_isView3D == false)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));

            return m_menu;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            bool isSuccess = LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            if (isSuccess)
                OnPropertiesChanged(sender, e);
        }

        public void ModifyDataClick_EditMask(object sender, EventArgs e)
        {
            // The cells with a block (the partially blocking masks HasMask finds).
            var cells = m_model.Grid.Cells.Where(c => c != null && c.BLDRAFTU + c.BLSILLU + c.BLDRAFTV + c.BLSILLV != 0).ToList();
            bool isSuccess = LayerSettingsEditor.Current.EditMaskBlocks(m_model, cells, Manager.Parent);
            if (isSuccess)
            {
                Manager.RefreshData(null);  // this would refresh the whole stuff
                ReDraw();
            }
        }

        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            // These keys must match those read back in ReadIniFile.
            IniWriter.WritePen(fo, "MaskLine", m_line);
            IniWriter.WritePen(fo, "MaskBlockLine", BlockLine);
        }

        public override void ReadIniFile(IniFile fi, string Section)
        {
            base.ReadIniFile(fi, Section);
            m_line = fi.ReadPen(Section, "MaskLine", null);
            BlockLine = fi.ReadPen(Section, "MaskBlockLine", null);
            // Redrawn once, after both pens are replaced.
            ReDraw();
        }
    }

    /// <summary>
    /// A thin <see cref="MapLayer"/> over a <see cref="MaskLayer"/>'s cell-side segment sets
    /// (masked sides and partially blocked sides). Each segment is emitted through the
    /// context (<c>IRenderContext.DrawPolyline</c>) with the layer's configured <see cref="PenStyle"/>
    /// (masking vs. blocking).
    /// </summary>
    public sealed class MaskMapLayer : MapLayer
    {
        private readonly MaskLayer m_layer;

        public MaskMapLayer(MaskLayer layer)
        {
            // A null owner is rejected here, so Render can read m_layer without checks.
            m_layer = layer ?? throw new ArgumentNullException(nameof(layer));
            Name = "Mask";
            // Segments are decoration only and take no part in selection.
            IsSelectable = false;
        }

        /// <summary>Model &#8594; viewer projection; null leaves coordinates unchanged.</summary>
        public ICoordinateTransform2D LayerToView { get; set; }

        /// <summary>Emits the cell-side segments: masked sides as 2-point segments with the layer's line pen,
        /// partially blocked sides with its block pen.</summary>
        public override void Render(IRenderContext ctx, IViewport view)
        {
            var grid = m_layer.Model?.Grid;
            if (grid == null) return;

            var maskPen = m_layer.LineStyle.ToPenStyle();
            var blockPen = (m_layer.BlockLine ?? m_layer.LineStyle).ToPenStyle();

            // Scratch 2-point segment, reused across cells.
            Span<Vector3d> segment = stackalloc Vector3d[2];
            // Each model-space corner goes through LayerToView right before it is drawn.
            foreach (var cell in grid.Cells)
            {
                // Per-cell corner order by area sign.
                var (westStart, southEnd) = CornerOrder(cell);

                if (cell.MaskedSouth)
                    EmitEdge(ctx, segment, cell, 0, southEnd, maskPen);
                if (cell.MaskedWest)
                    EmitEdge(ctx, segment, cell, 0, westStart, maskPen);
            }

            // Partial blocks go in a second pass after all masked sides, so their dashed lines are
            // drawn over solid ones on a shared side.
            foreach (var cell in grid.Cells)
            {
                var (westStart, southEnd) = CornerOrder(cell);

                if (cell.BLDRAFTU + cell.BLSILLU != 0)
                    EmitEdge(ctx, segment, cell, 0, westStart, blockPen);
                if (cell.BLDRAFTV + cell.BLSILLV != 0)
                    EmitEdge(ctx, segment, cell, 0, southEnd, blockPen);
            }
        }

        /// <summary>Corner indices ({west, south} ends) by area sign.</summary>
        private static (int westStart, int southEnd) CornerOrder(Cell cell) =>
            cell.Area > 0 ? (1, 3) : (3, 1);

        private void EmitEdge(IRenderContext ctx, Span<Vector3d> segment, Cell cell, int from, int to, PenStyle pen)
        {
            segment[0] = ToView(cell.Nodes[from].Item1, cell.Nodes[from].Item2);
            segment[1] = ToView(cell.Nodes[to].Item1, cell.Nodes[to].Item2);
            ctx.DrawPolyline(segment, pen);
        }

        /// <summary>Model coordinates &#8594; viewer projection (z stays 0).</summary>
        private Vector3d ToView(double x, double y)
        {
            // With no transform set, the model coordinates pass through unchanged.
            LayerToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, 0);
        }
    }
}
