using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Grid cell label map layer.  Renders each cell’s absolute index
    /// (1-based) or its col,row pair; rendering is limited to cells that
    /// pass the <see cref="m_skip_i"/> and <see cref="m_skip_j"/> throttles.
    /// </summary>
    public class EE_CellIndices : EFDC_Layer, ILayerNativeRender, ICellIndexFieldLayer, IFieldLayer
    {
        /// <summary>Grid providing the cell geometry.</summary>
        protected Grid m_grid;
        /// <summary>True to render south cell boundaries in 3D.</summary>
        protected bool m_south;
        /// <summary>True to render east cell boundaries in 3D.</summary>
        protected bool m_east;
        /// <summary>Horizontal skip width in the I (column) direction.</summary>
        protected int m_skip_i;
        /// <summary>Horizontal skip width in the J (row) direction.</summary>
        protected int m_skip_j;
        /// <summary>Display mode — none, cell index, or row/col pair label.</summary>
        protected CellIndices m_mode;

        private CellIndicesMapLayer m_mapLayer;

        /// <summary>
        /// The native layer set holding the <see cref="CellIndicesMapLayer"/>.
        /// </summary>
        private NativeLayerSet m_native;

        // -------------------- Scene (3D) backend state ---------------------
        // Grid-line geometry, rebuilt on demand and cached.

        /// <summary>East/south boundary lines as a scene-ready engine shape set (view-space transform already applied).</summary>
        private Visualization.Layers.ShapeSetLayer m_sceneLayer;
        /// <summary>Projected→view transform used to rebuild the cached scene geometry.</summary>
        private Visualization.Geometry.ICoordinateTransform2D m_sceneToView;
        /// <summary>Inputs the cached scene geometry was built from; any change forces a rebuild.</summary>
        private (object grid, bool east, bool south, object view) m_sceneStamp;

        /// <summary>
        /// Horizontal throttle attribute that controls how many cells are skipped in the
        /// I (East-West) direction when rendering labels.  Positive value causes labels
        /// to skip |i|, zero relegates to showing all labels in the grid.
        ///
        /// Calling this method triggers a OpenGL DisplayList rebuild.
        /// </summary>
        public int SkipI
        {
            get { return this.m_skip_i; }
            set { this.m_skip_i = value; this.ClearDisplayList(); }
        } // end SKip_I

        /// <summary>
        /// Vertical throttle attribute that controls how many cells are skipped in the
        /// J (North-South) direction when rendering labels.  Positive value causes labels
        /// to skip |j|, zero relegates to showing all labels in the grid.
        ///
        /// Calling this method triggers a OpenGL DisplayList rebuild.
        /// </summary>
        public int SkipJ
        {
            get { return this.m_skip_j; }
            set { this.m_skip_j = value; this.ClearDisplayList(); }
        } // end SKip_J


        /// <summary>
        /// Toggle the displayed mode of the labels.  Modes supported are none, index, and
        /// Row/Col pair — index is the absolute cell-index (1-based) and the Row/Col pair is
        /// the I,J value for that cell.
        ///
        /// Calling this method triggers a OpenGL DisplayList rebuild.
        /// </summary>
        public CellIndices DisplayMode
        {
            get { return this.m_mode; }
            set { this.m_mode = value; this.ClearDisplayList(); }
        } // end DisplayMode

        /// <summary>
        /// Enables drawing lines between each cell and its west neighbour.
        ///
        /// Calling this method triggers a OpenGL DisplayList rebuild.
        /// </summary>
        public bool ShowEast
        {
            get { return this.m_east; }
            set { this.m_east = value; this.ClearDisplayList(); }
        } // end ShowEast


        /// <summary>
        /// Enables drawing lines between each cell and its south neighbour.
        ///
        /// Calling this method triggers a OpenGL DisplayList rebuild.
        /// </summary>
        public bool ShowSouth
        {
            get { return this.m_south; }
            set { this.m_south = value; this.ClearDisplayList(); }
        } // end ShowSouth

        /// <summary>The user label collection (independent of grid IDs).</summary>
        protected LabelList m_list = new LabelList(1);
        /// <summary>
        /// This brush colour is the label colour for both text drawing and BridgeLabelColor.
        /// </summary>
        private SolidBrush m_brush = new SolidBrush(Color.Black);


        /// <summary>
        /// Construct a new CellIndices with the user 
        /// supplied Grid and Rendering parameters.
        /// </summary>
        /// <param name="grid">The grid associated 
        /// with this visualization, the layer will
        /// effectively ignore all other grid information
        /// contained within the model.</param>
        /// <param name="par">The default rendering parameters of the visualization.</param>
        public EE_CellIndices(int id, Grid grid,Parameter.Parameter par) : base(id)
        {
            this.m_grid = grid;
            this.m_model = grid.Model;
            this.m_par = par;

            // The coordinate system is set up after the grid, model and parameters have been
            // stored.
            this.UpdateCoordSys();
            this.InitContexMenu();
        } // end constructor

        public EE_CellIndices(int id, Model model, Parameter.Parameter par, bool isView3D)
            : this(id, model.Grid, par)
        {
            StampGridFamilyIdentity(par, isView3D);
            // Grid-cell labels never show a color legend, regardless of the
            // rendering parameter's IsLegendOn flag.
            this.IsLegendOn = false;
            // The parameter must be a GridCellIndices, otherwise this cast throws. Each property
            // setter below clears the display list again.
            GridCellIndices gpar = (GridCellIndices)par;
            this.DisplayMode = gpar.DisplayMode;
            this.SkipI = gpar.SkipI;
            this.SkipJ = gpar.SkipJ;
            this.ShowEast = gpar.ShowEast;
            this.ShowSouth = gpar.ShowSouth;
        } // end constructor


        /// <summary>
        /// Each call builds a new menu and replaces m_menu.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            this.m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null, this.ModifyDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Reset Custom List ...", null, ResetListClick));
            m_menu.Items.Add("-");

            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, this.RemoveLayerClick));
            return this.m_menu;
        } // end InitContextMenu


        public void ResetListClick(object sender, EventArgs e)
        { this.ClearUserLabel(); }

        public void AddUserLabel(TextLabel label)
        {
            m_list.Add(label);
        }

        public void ClearUserLabel()
        {
            m_list.Clear();
        }

        /// <summary>
        /// The map-space label layer the overlay and export paths render.
        /// Created on first access.
        /// </summary>
        public CellIndicesMapLayer MapLayer =>
            this.m_mapLayer ??= new CellIndicesMapLayer(this)
            {
                LayerToView = new EVRALIX.Common.Mapping.ProjNetTransform2D(() => this._toViewer)
            };

        /// <summary>
        /// The native set is created on first use and holds only the map layer.
        /// </summary>
        private NativeLayerSet Native => this.m_native ??= new NativeLayerSet(new EVRALIX.Visualization.Layers.MapLayer[] { this.MapLayer });

        /// <inheritdoc />
        public override IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers => this.Native.Layers;

        // Scene-label bridge accessors: expose the grid, the default label colour
        // and the user labels.
        internal Grid BridgeGrid => this.m_grid;
        internal Color BridgeLabelColor => this.m_brush.Color;
        internal LabelList BridgeUserLabels => this.m_list;

        /// <inheritdoc />
        public override void SyncNative(Viewer viewer)
        {
            // When the gate fails, the transformations are left as they are.
            if (!this.Native.Gate(this.m_visible, viewer, false)) return;
            this.UpdateTransformations(viewer); // Now sync the transformations
        }

        /// <summary>
        /// Draws this layer's cell-index (or col,row) labels and its user
        /// label list into <paramref name="ctx"/> at the projected position
        /// supplied by the host.  Pure label geometry — the "East"/"South"
        /// boundary lines are drawn separately by <see cref="DrawScene"/>.
        /// </summary>
        public void DrawSceneText(IRenderContext ctx, EVRALIX.Common.ViewLayers.SceneLabelBridge.Projector project)
        {
            // Render the cell labels
            if (this.m_grid == null)
                return;

            // The style is built once per call and passed by ref to every DrawText call, so all
            // labels share it.
            TextStyle style = new TextStyle(m_brush.Color, 13.3f,
                EVRALIX.Visualization.Styles.TextAlign.Center, 0.0f, null,
                EVRALIX.Visualization.Styles.TextFontStyle.Regular, default, default, default, 0, 0);

            if (m_mode == CellIndices.ShowL)
            {
                // The loop step is skip + 1, so SkipJ 0 visits every row and SkipJ 2 visits rows
                // 1, 4, 7 and so on; rows always start at 1.
                for (int j = 1; j <= m_grid.JC; j += m_skip_j + 1)
                {
                    // Columns follow the same rule with SkipI: SkipI 1 visits columns 1, 3, 5 and
                    // so on.
                    for (int i = 1; i <= m_grid.IC; i += m_skip_i + 1)
                    {
                        int cell_idx = m_grid.Sub2Ind(i, j);

                        // Only positive indices get a label. The text shows cell_idx + 1, so index
                        // 5 is drawn as "6".
                        if (cell_idx > 0)
                        {
                            Cell cell = m_grid.Cell(cell_idx);
                            SceneLabelBridge.DrawText(ctx, project, this._toViewer, string.Format("{0}", cell_idx + 1), cell.Xc, cell.Yc, CellLabelZ(cell), ref style);
                        } // end if
                    } // end for
                } // end for
            } // end
            else if (m_mode == CellIndices.ShowIJ)
            {
                for (int j = 1; j <= m_grid.JC; j += m_skip_j + 1)
                {
                    for (int i = 1; i <= m_grid.IC; i += m_skip_i + 1)
                    {
                        int cell_idx = m_grid.Sub2Ind(i, j);
                        if (cell_idx > 0)
                        {
                            Cell cell = m_grid.Cell(cell_idx);
                            SceneLabelBridge.DrawText(ctx, project, this._toViewer, string.Format("{0},{1}", cell.Col, cell.Row), cell.Xc, cell.Yc, CellLabelZ(cell), ref style);
                        } // end if
                    } // end for
                } // end for
            } // end

            // And the labels imported
            foreach (TextLabel tl in this.m_list)
            {
                SceneLabelBridge.DrawText(ctx, project, this._toViewer, tl.Text, tl.Position.X + tl.Offset.X, tl.Position.Y + tl.Offset.Y, tl.Position.Z, ref style);
            } // end for
        }

        /// <summary>
        /// Label height for a cell: its selection height, or its bottom
        /// elevation when the selection height is unset.
        /// </summary>
        private static double CellLabelZ(Cell cell)
        {
            double z = cell.SelectionHeight;
            // A selection height of exactly 0 counts as unset just like NaN, so such a cell is
            // labelled at its bottom elevation.
            if (double.IsNaN(z) || z == 0.0)
                z = cell.BELV;
            return z;
        }

        /// <inheritdoc />
        public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
        {
            if (!this.m_visible) return false;
            // Transformations are updated before the cached shapes are checked, because the stamp
            // includes _toViewer.
            this.UpdateTransformations(this.m_viewer);
            var set = this.SyncSceneShapes();
            if (set == null) return false;
            SceneLayerBridge.Render(ctx, in state, set, view);
            return true;
        }

        /// <summary>Projected coordinate → view-space coordinate.</summary>
        private OpenTK.Mathematics.Vector3d ToSceneView(double x, double y, double z)
        {
            // With no transform yet, x and y pass through unchanged.
            this.m_sceneToView?.Transform(x, y, out x, out y);
            return new OpenTK.Mathematics.Vector3d(x, y, z);
        }

        /// <summary>
        /// The east/south boundary lines 3D backend state.  The
        /// engine shape set is rebuilt from the grid only when the grid,
        /// the east/south flags, or the view transform change; otherwise the cached shapes are returned.
        /// </summary>
        protected ShapeSetLayer SyncSceneShapes()
        {
            if (this.m_grid == null) return null;
            // The stamp holds the grid and _toViewer by reference and is compared with Equals, so
            // only a different grid or transform object, or a toggled east/south flag, forces a
            // rebuild; editing the same grid in place leaves the cached lines as they were.
            var stamp = ((object)this.m_grid, this.m_east, this.m_south, (object)this._toViewer);
            if (!stamp.Equals(this.m_sceneStamp))
            {
                // The transform reads _toViewer through the lambda on every call, so it is created
                // once and still follows a later change of the viewer transform.
                this.m_sceneToView ??= new EVRALIX.Common.Mapping.ProjNetTransform2D(() => this._toViewer);

                var shapes = new List<ShapeSetLayer.Shape>();
                // ShowEast draws a line to the west neighbour, in red; ShowSouth draws to the
                // south neighbour, in blue. Both ends are lifted 0.1 above the bed elevation, so
                // the lines sit just above the bottom surface.
                if (this.m_east)
                {
                    var pen = new PenStyle(Color.Red, 1f, LineDash.Solid);
                    foreach (Cell cell in this.m_grid.Cells)
                    {
                        Cell t = cell.West;
                        // Cells on the edge with no west neighbour get no line.
                        if (t == null) continue;
                        shapes.Add(new ShapeSetLayer.Stroke(new[]
                        {
                            ToSceneView(cell.Xc, cell.Yc, cell.BELV + 0.1f),
                            ToSceneView(t.Xc, t.Yc, t.BELV + 0.1f)
                        }, pen));
                    }
                }
                if (this.m_south)
                {
                    var pen = new PenStyle(Color.Blue, 1f, LineDash.Solid);
                    foreach (Cell cell in this.m_grid.Cells)
                    {
                        Cell t = cell.South;
                        if (t == null) continue;
                        shapes.Add(new ShapeSetLayer.Stroke(new[]
                        {
                            ToSceneView(cell.Xc, cell.Yc, cell.BELV + 0.1f),
                            ToSceneView(t.Xc, t.Yc, t.BELV + 0.1f)
                        }, pen));
                    }
                }
                // The shape set is created once and reused; SetShapes replaces its previous
                // contents on every rebuild.
                this.m_sceneLayer ??= new ShapeSetLayer { Name = "CellIndices3D" };
                this.m_sceneLayer.SetShapes(shapes);
                // The stamp is stored only after the shapes are set, so the next call can reuse
                // them.
                this.m_sceneStamp = stamp;
            }
            // Returns null when both flags are off or no cell has a neighbour, which makes
            // DrawScene report that nothing was drawn.
            return this.m_sceneLayer != null && this.m_sceneLayer.Shapes.Count > 0 ? this.m_sceneLayer : null;
        }


        public override void WriteIniFile(StreamWriter fo, string section)
        {
            base.WriteIniFile(fo, section);
            fo.WriteLine("south={0}", m_south);
            fo.WriteLine("east={0}", m_east);

            // Keys written here must match the names ReadIniFile reads.
            fo.WriteLine("skip_i={0}", m_skip_i);
            fo.WriteLine("skip_j={0}", m_skip_j);
            fo.WriteLine("mode={0}", (int)m_mode);
        } // end WriteIniFile

        public override void ReadIniFile(IniFile fi, string section)
        {
            base.ReadIniFile(fi, section);
            this.m_south = fi.ReadBoolean(section, "south", false);
            this.m_east = fi.ReadBoolean(section, "east", false);

            this.m_skip_i = fi.ReadInteger(section, "skip_i", 0);
            this.m_skip_j = fi.ReadInteger(section, "skip_j", 0);
            // These fields are set directly rather than through the properties, so
            // ClearDisplayList is not called here; ReDraw below refreshes the layer once. Mode is
            // stored as its integer value, and a missing key falls back to 0.
            this.m_mode = (CellIndices)fi.ReadInteger(section, "mode", 0);

            this.ReDraw();
        } // end ReadIniFile

        string IFieldLayer.Name { get => base.Name; set => base.Name = value; }
        EVRALIX.Common.ViewLayers.LabelList IFieldLayer.Labels { get => this.Labels; set => this.Labels = value; }
    } // end class CellIndices
} // end namespace
