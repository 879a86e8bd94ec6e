/*
 * Draws the grid's north–south and east–west cell connections as a map layer, and lets the user
 * edit them. In 2-D, SyncNative records every input that affects the picture in a ShapeState and
 * rebuilds the ShapeSetLayer only when that record changes. In 3-D, DrawScene uses
 * SyncSceneShapes, which does the same with its own tuple. Editing works directly on
 * m_model.Grid.NS and Grid.EW. A new link takes two calls: AddConnectorE or AddConnectorN picks
 * the first cell, then AddConnectorEW or AddConnectorNS picks the second. Group linking needs
 * Add2ListCells first, then AddGroupNS or AddGroupEW, which pick partners by distance or bed
 * elevation according to ConnOpt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;
using Viewer = EVRALIX.Common.OpenGL.Viewer;

namespace EVRALIX.EFDC
{
    /// Connection line for cell connection
    public class ConnectionLayer : EFDC_Layer, EVRALIX.Common.ViewLayers.ILayerNativeRender
    {
        /// <summary>
        /// Builds the context menu before setting m_type, then sets ID again after the base
        /// constructor.
        /// </summary>
        public ConnectionLayer(int id, Model model)
                :base(id, model)
        {
            InitContexMenu();
            m_type = EVRALIX.Common.ViewLayers.LayerType.Connection;
            ID = id;
        }
        /// <summary>
        /// Stamps the grid-family identity from the parameter and view kind, then starts with the
        /// legend and labels turned off.
        /// </summary>
        public ConnectionLayer(int id, Model model, Parameter.Parameter par, bool isView3D )
                :this(id, model)
        {
            StampGridFamilyIdentity(par, isView3D);
            IsLegendOn = false;
            IsLabeled = false;
        }

        public override EVRALIX.Common.ViewLayers.ZBand ZBand => EVRALIX.Common.ViewLayers.ZBand.Connection;

        /// <summary>
        /// Passed with m_offset to every Cell.Center call, so both values decide where on a cell
        /// each connector end and glyph sits.
        /// </summary>
        protected bool m_isBottom;
        protected bool m_ShowSymbol = true;
        protected float m_offset = 0.1f;
        /// <summary>
        /// The NS pen draws north–south connectors and glyphs, and the EW pen draws east–west ones.
        /// Both are saved and loaded through the ini file, and their colour, width and dash style
        /// are part of both bake stamps.
        /// </summary>
        public      Pen StyleNS = new Pen(Color.Blue,1.5f), StyleEW = new Pen(Color.Green ,1.5f);
        /// <summary>
        /// Hold the first cell of a two-click link: AddConnectorN sets NCell and AddConnectorE sets
        /// ECell, then AddConnectorNS or AddConnectorEW uses it as the partner. Each is set back to
        /// null once a link is added.
        /// </summary>
        public Cell NCell, ECell;
        /// <summary>
        /// Filled by Add2ListCells and read by AddGroupNS and AddGroupEW, so it must be set before
        /// either of those runs.
        /// </summary>
        private List<Cell> ListCells;
        public int FindCells=2;
        public int ConnOpt=0; //Connection option for finding connected cells
        //0=Default, simple closet cell
        //1=Bottom lowest, 2=Bottom highest of the candidate cells
        #region ILayerNativeRender
        public override EVRALIX.Visualization.Layers.LegendContent GetLegend()
        {
            // The legend shows the EW pen only when the grid has east–west connectors and no
            // north–south ones; otherwise it shows the NS pen. With no model or grid, LineStyle
            // keeps its previous value.
            if (m_model?.Grid != null)
            {
                LineStyle = m_model.Grid.NS.Count < 1 && m_model.Grid.EW.Count > 0 ? StyleEW : StyleNS;
            }
            EVRALIX.Visualization.Layers.LegendLine main =
                new EVRALIX.Visualization.Layers.LegendLine(Name, EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(LineStyle));

            return new EVRALIX.Visualization.Layers.LegendContent(Name, new EVRALIX.Visualization.Layers.LegendItem[] { main });
        }
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            // Opens the settings editor for this layer, then asks the manager to refresh so that
            // changed pens or flags reach the next bake.
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            m_manager.RefreshData(null);
        }



        /// <summary>The baked shape set: connector lines + glyph strokes, so pan/zoom is the
        /// composite's affine.</summary>
        public EVRALIX.Visualization.Layers.ShapeSetLayer ShapeLayer =>
            m_shapeLayer ?? (m_shapeLayer = new EVRALIX.Visualization.Layers.ShapeSetLayer { Name = "Connection" });

        /// <summary>Shared orchestration: one composite, one content signature, backdrop trim.</summary>
        private NativeLayerSet Native => m_native ??= new NativeLayerSet(ShapeLayer);

        /// <summary>The native surface: the composite set, replaced every bake for the engine's
        /// pass.</summary>
        public override IReadOnlyList<EVRALIX.Visualization.Layers.MapLayer> NativeLayers => Native.Layers;
        /// <summary>
        /// Created on first use of ShapeLayer and then kept. SetShapes replaces its contents on
        /// each 2-D bake.
        /// </summary>
        private EVRALIX.Visualization.Layers.ShapeSetLayer m_shapeLayer;
        private NativeLayerSet m_native;

        /// <summary>
        /// Inputs of the last 2-D bake. m_shapeStamped tells whether a stamp exists yet, so the
        /// first call always bakes.
        /// </summary>
        private ShapeState m_shapeStamp;
        private bool m_shapeStamped;

        /// <summary>How many times the base shapes were rebaked.</summary>
        public int ShapeBakes { get; private set; }

        /// <summary>Drop every derived shape layer (cache seams only).</summary>
        public override void ClearDisplayList() => Native.Invalidate();

        /// <summary>Bake the base shapes once per change affecting them; otherwise the composite's
        /// affine alone handles pan/zoom.</summary>
        public override void SyncNative(Viewer viewer)
        {
            // When Native.Gate returns false, nothing is rebaked and the shapes already in
            // ShapeLayer stay as they are.
            if (!Native.Gate(m_visible, viewer, false)) return;
            UpdateTransformations(viewer);
            var g = m_model?.Grid;
            // The connector lists are recorded both as references and as counts, so adding to or
            // removing from the same list changes the stamp through its count. Pens are recorded
            // as ARGB colour, width and dash, so a pen edited in place still counts as a change.
            var next = new ShapeState(viewer, g, g?.NS, g?.NS?.Count ?? 0, g?.EW, g?.EW?.Count ?? 0,
                IsLabeled, StyleNS.Color.ToArgb(), StyleNS.Width, (int)StyleNS.DashStyle,
                StyleEW.Color.ToArgb(), StyleEW.Width, (int)StyleEW.DashStyle,
                Symbol, Symbol?.Scale ?? 0f, m_isBottom, m_offset, _toViewer, Native.Revision);
            // Returns early when every recorded input matches the last bake, leaving pan and zoom
            // to the composite's affine.
            if (m_shapeStamped && next.SameBake(in m_shapeStamp)) return;
            m_shapeStamp = next;
            m_shapeStamped = true;
            ShapeBakes++;
            // Stores the stamp before baking, and counts each rebuild in ShapeBakes.
            ShapeLayer.SetShapes(BuildShapes(viewer));
        }

        /// <summary>The connector lines plus the labeled cells' glyphs.</summary>
        private EVRALIX.Visualization.Geometry.ICoordinateTransform2D m_toView;

        /// <summary>
        /// Adds one stroke per connector, then the face glyphs when IsLabeled is set. With no grid
        /// it returns an empty list.
        /// </summary>
        protected List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> BuildShapes(Viewer viewer)
        {
            // Created once. The lambda reads _toViewer each time it is called, so later changes to
            // the viewer transform reach the glyphs without rebuilding this object.
            if (m_toView == null)
                m_toView = new EVRALIX.Common.Mapping.ProjNetTransform2D(() => _toViewer);

            var shapes = new List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape>();
            var g = m_model?.Grid;
            if (g == null) return shapes;

            // A Custom dash style on the NS pen turns off connector lines of both directions. The
            // glyphs below are still drawn when labels are on.
            if (StyleNS.DashStyle != DashStyle.Custom)
            {
                var nsPen = LinePen(StyleNS);
                var ewPen = LinePen(StyleEW);
                foreach (var c in g.NS) BakeConnector(shapes, c.North, c.South, nsPen);
                foreach (var c in g.EW) BakeConnector(shapes, c.East, c.West, ewPen);
            }
            // Each connector gives two glyphs, one at each end cell. For example, an NS link gives
            // a North glyph on its north cell and a South glyph on its south cell, both in the NS
            // pen.
            if (IsLabeled)
            {
                foreach (var c in g.NS)
                {
                    BakeFaceGlyph(shapes, c.North, SymbolStyle.North, StyleNS, viewer);
                    BakeFaceGlyph(shapes, c.South, SymbolStyle.South, StyleNS, viewer);
                }
                foreach (var c in g.EW)
                {
                    BakeFaceGlyph(shapes, c.East, SymbolStyle.East, StyleEW, viewer);
                    BakeFaceGlyph(shapes, c.West, SymbolStyle.West, StyleEW, viewer);
                }
            }
            return shapes;
        }
        private void BakeConnector(List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes,
            Cell a, Cell b, EVRALIX.Visualization.Styles.PenStyle pen)
        {
            // Both ends use the same bottom flag and offset, so a connector always runs between
            // matching points of its two cells.
            var pa = a.Center(m_isBottom, m_offset);
            var pb = b.Center(m_isBottom, m_offset);
            shapes.Add(new EVRALIX.Visualization.Layers.ShapeSetLayer.Stroke(
                new[] { ToView(pa.X, pa.Y), ToView(pb.X, pb.Y) }, pen));
        }

        /// <summary>One cell's glyph, baked through the shared cell projection.</summary>
        private void BakeFaceGlyph(List<EVRALIX.Visualization.Layers.ShapeSetLayer.Shape> shapes,
            Cell cell, SymbolStyle style, Pen outline, Viewer viewer)
        {
            var p = cell.Center(m_isBottom, m_offset);
            // Writes to the shared Symbol for every glyph, so after a bake Symbol keeps the size,
            // style and colours of the last cell drawn. The drawn size is Scale × Size; for
            // example, a radius of 40 with Scale 1.5 gives 0.5 × 40 × 1.5 = 30.
            Symbol.Size = 0.5f * (float)cell.Radius(viewer);
            Symbol.Style = style;
            Symbol.FillColor = outline.Color;
            Symbol.Outline = outline;
            // Glyph points go through m_toView, while connector points go through
            // Cartography.Transform in ToView. Both read _toViewer.
            EVRALIX.Common.ViewLayers.SymbolShapeBridge.Bake(shapes, Symbol.Style, p.X, p.Y,
                Symbol.Scale * Symbol.Size, m_toView, EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(Symbol.Outline), Symbol.FillColor);
        }

        /// <summary>Pen style for a connector stroke, floored at 1 px.</summary>
        private static EVRALIX.Visualization.Styles.PenStyle LinePen(Pen style)
        {
            var p = EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(style);
            // Any width that is not greater than zero becomes 1 px. For example, a pen of width 0
            // gives a 1 px stroke, and a 2.5 width is kept as it is.
            return p.Width > 0f ? p : p with { Width = 1f };
        }

        /// <summary>Project a model-space position at the EFDC bake's build-time transform.</summary>
        private Vector3d ToView(double x, double y)
        {
            (x, y) = Cartography.Transform(_toViewer, x, y);
            // Drops depth, so every 2-D shape lies in the z = 0 plane.
            return new Vector3d(x, y, 0.0);
        }
        #endregion

        #region ILayerSceneRender

        /// <summary>
        /// The 3-D bake is kept apart from the 2-D ShapeLayer and gets its own stamp, so either
        /// view can rebuild without the other.
        /// </summary>
        private ShapeSetLayer m_sceneLayer;
        private EVRALIX.Visualization.Geometry.ICoordinateTransform2D m_sceneToView;
        /// <summary>
        /// Holds grid lists, counts, label flag, NS pen and a nested tuple with the EW pen, the
        /// viewer transform, NS dash, bottom flag and offset. The tuple's Equals compares each part
        /// with its own Equals.
        /// </summary>
        private (object, int, object, int, bool, int, float, (int, float, object))
            m_sceneStamp;

        /// <summary>The composite 3-D bake lane: the same connector lines and cell-face glyph
        /// strokes as 2-D.</summary>
        public override bool DrawScene(IRenderContext ctx,
            in SceneState state, IViewport view)
        {
            // A hidden layer draws nothing and returns false before any transform update or
            // rebake.
            if (!m_visible) return false;
            // Refreshes _toViewer from m_viewer before stamping, so a projection change shows up
            // in the stamp.
            UpdateTransformations(m_viewer);
            var layer = SyncSceneShapes();
            if (layer == null) return false;
            EVRALIX.Common.ViewLayers.SceneLayerBridge.Render(ctx,in state, layer, view);
            return true;
        }

        /// <summary>The 3-D shape layer, rebaked when the grid, a style, the label or the viewer
        /// projection changes; <c>null</c> while no grid is loaded or nothing was baked.</summary>
        protected ShapeSetLayer SyncSceneShapes()
        {
            // With no grid there is nothing to draw, and DrawScene returns false.
            var g = m_model?.Grid;
            if (g == null) return null;
            (object, int, object, int, bool, int, float, (int, float, object)) stamp =
                (g.NS, g.NS?.Count ?? 0, g.EW, g.EW?.Count ?? 0, IsLabeled,
                StyleNS.Color.ToArgb(), StyleNS.Width,
                (StyleEW.Color.ToArgb(), StyleEW.Width,
                (object)(_toViewer, (int)StyleNS.DashStyle, m_isBottom, m_offset)));
            // Rebuilds only when some stamped value differs from the last 3-D bake. Unlike the 2-D
            // stamp, this one holds neither the EW dash style nor the symbol.
            if (!stamp.Equals(m_sceneStamp))
            {
                // Created once and reads _toViewer on each call, like m_toView.
                m_sceneToView ??= new EVRALIX.Common.Mapping.ProjNetTransform2D(() => _toViewer);
                var shapes = new List<ShapeSetLayer.Shape>();
                // A Custom NS dash style suppresses lines and glyphs of both directions here,
                // because the label block sits inside this branch.
                if (StyleNS.DashStyle != DashStyle.Custom)
                {
                    var nsPen = new EVRALIX.Visualization.Styles.PenStyle(StyleNS.Color, StyleNS.Width > 0f ? StyleNS.Width : 1f);
                    var ewPen = new EVRALIX.Visualization.Styles.PenStyle(StyleEW.Color, StyleEW.Width > 0f ? StyleEW.Width : 1f);
                    if (g.NS != null)
                        foreach (var c in g.NS)
                        {
                            var pa = c.North.Center(m_isBottom, m_offset);
                            var pb = c.South.Center(m_isBottom, m_offset);
                            // x and y come from the cell's Xc and Yc centre, while z comes from
                            // Center, so the bottom flag and offset change only the height of a
                            // 3-D connector.
                            shapes.Add(new ShapeSetLayer.Stroke(new[]
                            {
                                ToSceneView(c.North.Xc, c.North.Yc, pa.Z),
                                ToSceneView(c.South.Xc, c.South.Yc, pb.Z)
                            }, nsPen));
                        }
                    if (g.EW != null)
                        foreach (var c in g.EW)
                        {
                            var pa = c.East.Center(m_isBottom, m_offset);
                            var pb = c.West.Center(m_isBottom, m_offset);
                            shapes.Add(new ShapeSetLayer.Stroke(new[]
                            {
                                ToSceneView(c.East.Xc, c.East.Yc, pa.Z),
                                ToSceneView(c.West.Xc, c.West.Yc, pb.Z)
                            }, ewPen));
                        }
                    // Each 3-D glyph is sized at a quarter of the cell radius and drawn in the
                    // connector pen. Radius is called with a null viewer, so it does not depend on
                    // a view.
                    if (IsLabeled)
                    {
                        if (g.NS != null)
                            foreach (var c in g.NS)
                            {
                                var cn = c.North;           // the north cell: UP arrow
                                var cs = c.South;           // the south cell: DOWN arrow
                                var pn = cn.Center(m_isBottom, m_offset);
                                var ps = cs.Center(m_isBottom, m_offset);
                                // For example, a north cell of radius 20 gets a North glyph of
                                // size 0.25 × 20 = 5 at its Center point.
                                EVRALIX.Common.ViewLayers.SymbolGlyphBridge.Bake(shapes, SymbolStyle.North,
                                    pn.X, pn.Y, pn.Z, 0.25f * (float)cn.Radius(null), nsPen, m_sceneToView);
                                EVRALIX.Common.ViewLayers.SymbolGlyphBridge.Bake(shapes, SymbolStyle.South,
                                    ps.X, ps.Y, ps.Z, 0.25f * (float)cs.Radius(null), nsPen, m_sceneToView);
                            }
                        if (g.EW != null)
                            foreach (var c in g.EW)
                            {
                                var ce = c.East;            // the east cell: RIGHT arrow
                                var cw = c.West;            // the west cell: LEFT arrow
                                var pe = ce.Center(m_isBottom, m_offset);
                                var pw = cw.Center(m_isBottom, m_offset);
                                EVRALIX.Common.ViewLayers.SymbolGlyphBridge.Bake(shapes, SymbolStyle.East,
                                    pe.X, pe.Y, pe.Z, 0.25f * (float)ce.Radius(null), ewPen, m_sceneToView);
                                EVRALIX.Common.ViewLayers.SymbolGlyphBridge.Bake(shapes, SymbolStyle.West,
                                    pw.X, pw.Y, pw.Z, 0.25f * (float)cw.Radius(null), ewPen, m_sceneToView);
                            }
                    }
                }
                (m_sceneLayer ??= new ShapeSetLayer { Name = "Connection3D" }).SetShapes(shapes);
                m_sceneStamp = stamp;
            }
            // Returns null when no layer has been built yet or the last bake produced no shapes,
            // such as with empty connector lists.
            return m_sceneLayer is { Shapes.Count: > 0 } ? m_sceneLayer : null;
        }
        /// <summary>Project a model-space position through the scene transform, keeping z.</summary>
        private Vector3d ToSceneView(double x, double y, double z)
        {
            // While no scene transform exists, x and y are passed on unchanged.
            m_sceneToView?.Transform(x, y, out x, out y);
            return new Vector3d(x, y, z);
        }
#endregion
        /// <summary>
        /// Returns the cell at (col, row) from the first NS connector that contains it, checking
        /// the north end before the south end. It returns the cell, not the connector, and null
        /// when the cell has no NS link.
        /// </summary>
        public object GetConnectorNS(int col, int row)
        {
            foreach (EVRALIX.EFDC.NorthSouthConnector con in m_model.Grid.NS)
            {
                // Cells are matched by Col and Row, not by reference.
                if (con.North.Col == col && con.North.Row == row)
                {
                    return con.North;
                }
                if (con.South.Col == col && con.South.Row == row)
                {
                    return con.South;
                }
            }
            return null;
        }
        public object GetConnectorEW(int col, int row)
        {
            foreach (EVRALIX.EFDC.EastWestConnector con in m_model.Grid.EW)
            {
                if (con.East.Col == col && con.East.Row == row)
                {
                    return con.East;
                }
                if (con.West.Col == col && con.West.Row == row)
                {
                    return con.West;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes only the first NS connector that touches (col, row). Before taking it out of the
        /// grid list, it clears the two cells' links to each other.
        /// </summary>
        public void RemoveCellNS(int col, int row)
        {
            NorthSouthConnector ncon = null;
            foreach (EVRALIX.EFDC.NorthSouthConnector con in m_model.Grid.NS)
            {
                if ((con.North.Col == col && con.North.Row == row) ||
                    (con.South.Col == col && con.South.Row == row))
                {
                    // Both directions are cleared so that neither cell still points at the other
                    // once the connector is gone.
                    con.South.North = null;
                    con.North.South = null;
                    ncon = con;
                    break;
                }
            }
            if (ncon != null)
            {
                // Removal happens after the loop, because changing a List<T> while iterating it
                // with foreach throws InvalidOperationException.
                m_model.Grid.NS.Remove(ncon);
            }
        }
        public void RemoveCellEW(int col, int row)
        {
            EVRALIX.EFDC.EastWestConnector ncon = null;
            foreach (EVRALIX.EFDC.EastWestConnector con in m_model.Grid.EW)
            {
                if ((con.East.Col == col && con.East.Row == row) ||
                    (con.West.Col == col && con.West.Row == row))
                {
                    con.West.East = null;
                    con.East.West = null;
                    ncon = con;
                    break;
                }
            }
            if (ncon != null)
            {
                m_model.Grid.EW.Remove(ncon);
            }
        }

        //remove all E-W connections
        public void RemoveGroupEW()
        {
            // Nothing changes unless the user answers Yes.
            DialogResult dr = EVRALIX.Common.SystemHelpers.DialogService.Show("Are you sure to delete all E-W cell connections?",
                                                      "Remove Connection", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                // Clears each pair's mutual west–east links first, so no cell keeps a neighbour
                // whose connector no longer exists; then empties the list in one step.
                foreach (EVRALIX.EFDC.EastWestConnector con in m_model.Grid.EW)
                {
                    Cell westCell = con.West as Cell;
                    Cell eastCell = con.East as Cell;
                    westCell.East = null;
                    eastCell.West = null;
                }
                // Clears the list itself, so every holder of Grid.EW sees it empty. The 2-D and
                // 3-D stamps detect this through the count.
                m_model.Grid.EW.Clear();
            }
        }
        //remove all N-S connections
        public void RemoveGroupNS()
        {
            DialogResult dr = EVRALIX.Common.SystemHelpers.DialogService.Show("Are you sure to delete all N-S cell connections?",
                                                       "Remove Connection", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                foreach (EVRALIX.EFDC.NorthSouthConnector con in m_model.Grid.NS)
                {
                    Cell southCell = con.South as Cell;
                    Cell northCell = con.North as Cell;
                    southCell.North = null;
                    northCell.South = null;
                }
                m_model.Grid.NS.Clear();
            }
        }
        /// <summary>
        /// After a Yes answer, removes every EW connector that touches any selected cell, matched
        /// by Col and Row, and unlinks both cells of each one.
        /// </summary>
        public void RemoveSelectedEWs(List<Cell> cells)
        {
            DialogResult dr = EVRALIX.Common.SystemHelpers.DialogService.Show("Are you sure to delete the selected E-W connections?",
                                                        "Delete E-W Connections", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                // Connectors are collected first and removed afterwards, because Grid.EW is being
                // iterated. A connector that touches two selected cells is collected twice; the
                // second Remove finds nothing and just returns false.
                List<EVRALIX.EFDC.EastWestConnector> cons = new List<EastWestConnector>();
                foreach (Cell cell in cells)
                {
                    foreach (EVRALIX.EFDC.EastWestConnector con in m_model.Grid.EW)
                    {
                        if ((con.East.Col == cell.Col && con.East.Row == cell.Row) ||
                            (con.West.Col == cell.Col && con.West.Row == cell.Row))
                        {
                            con.West.East = null;
                            con.East.West = null;
                            cons.Add(con);
                        }
                    }
                }
                foreach (EVRALIX.EFDC.EastWestConnector con in cons)
                {
                    m_model.Grid.EW.Remove(con);
                }
            }
        }
        public void RemoveSelectedNSs(List<Cell> cells)
        {
            DialogResult dr = EVRALIX.Common.SystemHelpers.DialogService.Show("Are you sure to delete the selected N-S connections?",
                                                        "Delete N-S Connections", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                List<EVRALIX.EFDC.NorthSouthConnector> cons = new List<NorthSouthConnector>();
                foreach (Cell cell in cells)
                {
                    foreach (EVRALIX.EFDC.NorthSouthConnector con in m_model.Grid.NS)
                    {
                        if ((con.North.Col == cell.Col && con.North.Row == cell.Row) ||
                            (con.South.Col == cell.Col && con.South.Row == cell.Row))
                        {
                            con.South.North = null;
                            con.North.South = null;
                            cons.Add(con);
                        }
                    }
                }
                foreach (EVRALIX.EFDC.NorthSouthConnector con in cons)
                {
                    m_model.Grid.NS.Remove(con);
                }
            }
        }
        /// <summary>
        /// Returns the first grid cell, in Cells order, whose outline contains the point's x and y,
        /// or null when no cell does.
        /// </summary>
        private Cell Pt2Cell(EVRALIX.Common.Geometry.Point3D pt)
        {
            foreach (Cell cell in m_model.Grid.Cells)
            {
                if (cell.Contains(pt.X, pt.Y, false))
                {
                    return cell;
                }
            }
            return null;
        }
        //Add Connection that does not exit in Model yet, E-W first
        public void AddConnectorEW(EVRALIX.Common.Geometry.Point3D pt)
        {
            // Second step of a two-click EW link. It needs a cell under pt and an ECell chosen
            // earlier by AddConnectorE.
            EFDC.EastWestConnector con = null;
            Cell cell = Pt2Cell(pt);

            if (cell != null && ECell != null)
            {
                // A neighbour with Code −9 is marked inactive, so it counts as a free side in the
                // checks below.
                if (cell.East != null && cell.East.Code == -9)
                {
                    cell.East.IsActive = false;
                }
                if (cell.West != null && cell.West.Code == -9)
                {
                    cell.West.IsActive = false;
                }
                if (ECell.East != null && ECell.East.Code == -9)
                {
                    ECell.East.IsActive = false;
                }
                if (ECell.West != null && ECell.West.Code == -9)
                {
                    ECell.West.IsActive = false;
                }
                // First tries cell's east side with ECell's west side, passing ECell first. That
                // is the same order ConnectTwoSides type 2 uses, where the first cell is the one
                // whose west side is free. If that pair is taken, it tries the mirrored pair.
                if ((cell.East == null || !cell.East.IsActive) &&
                    (ECell.West == null || !ECell.West.IsActive))
                {
                    con = new EastWestConnector(ECell, cell);
                }
                else if ((cell.West == null || !cell.West.IsActive) &&
                        (ECell.East == null || !ECell.East.IsActive))
                {
                    // When neither pairing has both sides free, con stays null and nothing is
                    // added.
                    con = new EastWestConnector(cell, ECell);
                }
                bool isExisted = false;
                if (con != null)
                {
                    foreach (EastWestConnector connector in m_model.Grid.EW)
                    {
                        // Compares with ==, as it resolves for EastWestConnector, against each
                        // existing connector.
                        if (con == connector)
                        {
                            isExisted = true;
                            break;
                        }
                    }
                    if (!isExisted)
                    {
                        m_model.Grid.EW.Add(con);
                        // ECell is cleared only after a successful add, so a failed or duplicate
                        // attempt leaves the first cell chosen for another click.
                        ECell = null;
                    }
                }
            }
        }

        /// <summary>
        /// First step of a two-click EW link. It clears ECell, then chooses the cell at (col, row)
        /// when at least one of its east or west sides is missing or inactive.
        /// </summary>
        public void AddConnectorE(int col, int row)
        {
            // Cleared first, so an invalid cell or a cell with both sides linked leaves no pending
            // first cell.
            ECell = null;
            Cell cell = m_model.Grid.Cell(col, row);
            if (cell != null)
            {
                if ((cell.East != null && cell.East.Code == -9))
                {
                    cell.East.IsActive = false;
                }
                if (cell.West != null && cell.West.Code == -9)
                {
                    cell.West.IsActive = false;
                }
                // Only one free side is needed here; AddConnectorEW then decides which side the
                // link uses.
                if (cell.East == null || !cell.East.IsActive ||
                    cell.West == null || !cell.West.IsActive)
                {
                    ECell = cell;
                }
            }
        }
        //Add Connection that does not exit in Model yet, N-S second
        public void AddConnectorNS(EVRALIX.Common.Geometry.Point3D pt)
        {
            // Same two-step scheme as AddConnectorEW, on north and south sides, with NCell as the
            // first cell chosen by AddConnectorN.
            NorthSouthConnector con = null;
            Cell cell = Pt2Cell(pt);

            // Code −9 neighbours on either cell become inactive below, so they count as free.
            if (cell != null && NCell != null)
            {
                if (cell.North != null && cell.North.Code == -9)
                {
                    cell.North.IsActive = false;
                }
                if (cell.South != null && cell.South.Code == -9)
                {
                    cell.South.IsActive = false;
                }
                if (NCell.North != null && NCell.North.Code == -9)
                {
                    NCell.North.IsActive = false;
                }
                if (NCell.South != null && NCell.South.Code == -9)
                {
                    NCell.South.IsActive = false;
                }
                // Prefers cell's north side with NCell's south side, passing NCell first. This
                // matches ConnectTwoSides type 0, where the first cell is the one with a free
                // south side.
                if ((cell.North == null || !cell.North.IsActive) &&
                    (NCell.South == null || !NCell.South.IsActive))
                {
                    con = new NorthSouthConnector(NCell, cell);
                }
                else if ((cell.South == null || !cell.South.IsActive) &&
                        (NCell.North == null || !NCell.North.IsActive))
                {
                    // Mirrored pairing: cell goes first, because here cell has the free south
                    // side.
                    con = new NorthSouthConnector(cell, NCell);
                }
                bool isExisted = false;
                if (con != null)
                {
                    foreach (NorthSouthConnector connector in m_model.Grid.NS)
                    {
                        if (con == connector)
                        {
                            isExisted = true;
                            break;
                        }
                    }
                    if (!isExisted)
                    {
                        m_model.Grid.NS.Add(con);
                        // Cleared only when a new connector is added, so a failed attempt keeps
                        // NCell for a retry.
                        NCell = null;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces ListCells with the Cell objects in the selection, in selection order; other
        /// selected objects are skipped.
        /// </summary>
        public void Add2ListCells(Model model, EE_Selection selection)
        {
            ListCells = new List<Cell>();
            foreach (object obj in selection.Objects)
            {
                if (obj is Cell)
                {
                    ListCells.Add(obj as Cell);
                }
            }
        }

        /// <summary>
        /// First step of a two-click NS link. It chooses the cell when its north or south side is
        /// missing or inactive, and leaves NCell null otherwise.
        /// </summary>
        public void AddConnectorN(int col, int row)
        {
            NCell = null;
            Cell cell = m_model.Grid.Cell(col, row);
            if (cell != null)
            {
                if (cell.North != null && cell.North.Code == -9)
                {
                    cell.North.IsActive = false;
                }
                if (cell.South != null && cell.South.Code == -9)
                {
                    cell.South.IsActive = false;
                }
                // A −9 neighbour was just marked inactive, so it satisfies this test.
                if (cell.North == null || !cell.North.IsActive ||
                    cell.South == null || !cell.South.IsActive)
                {
                    NCell = cell;
                }
            }
        }

        /// <summary>
        /// Builds candidate NS connectors for ListCells and adds those not already in Grid.NS.
        /// Add2ListCells must run first. With no candidates it does nothing.
        /// </summary>
        public void AddGroupNS()
        {
            // Null when no selected cell has a free north or south side.
            List<CellConnector> listCon = FindNSConnectors(ListCells);
            if (listCon == null)
            {
                return;
            }
            foreach (NorthSouthConnector con in listCon)
            {
                if (!IsConnectorExists(con, m_model.Grid.NS))
                {
                    m_model.Grid.NS.Add(con);
                }
            }
        }

        public void AddGroupEW()
        {
            List<CellConnector> listCon = FindEWConnectors(ListCells);
            if (listCon == null)
            {
                return;
            }
            foreach (EastWestConnector con in listCon)
            {
                if (!IsConnectorExists(con, m_model.Grid.EW))
                {
                    m_model.Grid.EW.Add(con);
                }
            }
        }

        /// <summary>
        /// Sorts the selected cells by free side. listScell holds cells with no active south
        /// neighbour, and listNcell holds those with no active north neighbour; a cell can be in
        /// both. It then pairs cells within the selection, or searches the whole grid when only one
        /// side is free.
        /// </summary>
        private List<CellConnector> FindNSConnectors(List<Cell> cells)
        {
            List<CellConnector> cons = null;
            List<Cell> listScell = new List<Cell>();
            List<Cell> listNcell = new List<Cell>();
            // Neighbours with Code −9 are marked inactive as the cells are sorted. This changes
            // the grid even when no connector is made later.
            foreach (Cell cell in cells)
            {
                if (cell.South == null)
                {
                    listScell.Add(cell);
                }
                else if (cell.South != null)
                {
                    if (cell.South.Code == -9)
                    {
                        cell.South.IsActive = false;
                    }
                    if (!cell.South.IsActive)
                    {
                        listScell.Add(cell);
                    }
                }
                if (cell.North == null)
                {
                    listNcell.Add(cell);
                }
                else if (cell.North != null)
                {
                    if (cell.North.Code == -9)
                    {
                        cell.North.IsActive = false;
                    }
                    if (!cell.North.IsActive)
                    {
                        listNcell.Add(cell);
                    }
                }
            }
            // When both sides have cells, the smaller list leads the pairing. For example, 2
            // south-free and 3 north-free cells give ConnectTwoSides(listScell, listNcell, 0),
            // with each connector built as (south-free cell, north-free cell).
            if (listScell.Count > 0 && listNcell.Count > 0)
            {
                // Equal counts take the else branch, so type 1 leads with the north-free list.
                if (listScell.Count < listNcell.Count)
                {
                    cons = ConnectTwoSides(listScell, listNcell, 0);
                }
                else
                {
                    cons = ConnectTwoSides(listNcell, listScell, 1);
                }
            }
            else if (listScell.Count > 0)
            {
                // Only south-free cells: each looks for a partner anywhere in the grid whose north
                // side is free.
                cons = ConnectFromOneSide(listScell, 0);
            }
            else if (listNcell.Count > 0)
            {
                cons = ConnectFromOneSide(listNcell, 1);
            }
            return cons;
        }
        /// <summary>
        /// Same as FindNSConnectors for the west and east sides: listWcell holds cells with no
        /// active west neighbour, listEcell those with no active east neighbour, and types 2 and 3
        /// build EastWestConnector with the west-free cell first.
        /// </summary>
        private List<CellConnector> FindEWConnectors(List<Cell> cells)
        {
            List<CellConnector> cons = null;
            List<Cell> listWcell = new List<Cell>();
            List<Cell> listEcell = new List<Cell>();
            foreach (Cell cell in cells)
            {
                if (cell.West == null)
                {
                    listWcell.Add(cell);
                }
                else if (cell.West != null)
                {
                    if (cell.West.Code == -9)
                    {
                        cell.West.IsActive = false;
                    }
                    if (!cell.West.IsActive)
                    {
                        listWcell.Add(cell);
                    }
                }
                if (cell.East == null)
                {
                    listEcell.Add(cell);
                }
                else if (cell.East != null)
                {
                    if (cell.East.Code == -9)
                    {
                        cell.East.IsActive = false;
                    }
                    if (!cell.East.IsActive)
                    {
                        listEcell.Add(cell);
                    }
                }
            }
            // The smaller list leads; on equal counts the east-free list leads with type 3.
            if (listWcell.Count > 0 && listEcell.Count > 0)
            {
                if (listWcell.Count < listEcell.Count)
                {
                    cons = ConnectTwoSides(listWcell, listEcell, 2);
                }
                else
                {
                    cons = ConnectTwoSides(listEcell, listWcell, 3);
                }
            }
            else if (listWcell.Count > 0)
            {
                cons = ConnectFromOneSide(listWcell, 2);
            }
            else if (listEcell.Count > 0)
            {
                cons = ConnectFromOneSide(listEcell, 3);
            }
            return cons;
        }

        /// <summary>
        /// Greedily pairs each cell in listB with a cell in listE. Types 0 and 1 build NS
        /// connectors and types 2 and 3 build EW ones. Types 0 and 2 put the listB cell first;
        /// types 1 and 3 put the listE cell first.
        /// </summary>
        private List<CellConnector> ConnectTwoSides(List<Cell> listB, List<Cell> listE, int type)
        {
            List<CellConnector> cons = new List<CellConnector>();
            List<Cell> listFB = new List<Cell>();
            List<Cell> listFE = new List<Cell>();
            // East–west pairing sorts both lists by Row, and north–south pairing by Col, so that
            // the forward-only scan below meets partners in order along the shared edge.
            if (type == 2 || type == 3)
            {
                listB = listB.OrderBy(c => c.Row).ToList();
                listE = listE.OrderBy(c => c.Row).ToList();
            }
            else
            {
                listB = listB.OrderBy(c => c.Col).ToList();
                listE = listE.OrderBy(c => c.Col).ToList();
            }
            int lb = listB.Count;
            int le = listE.Count;
            double[] mind = new double[lb];
            int[] listind2 = new int[lb];

            // For each listB cell, scans listE from ie onward, skipping the cell itself and any
            // cell it already links to. listind2 keeps the nearest index found, or −1 when there
            // is none.
            for (int ib = 0, ie = 0; ib < lb; ib++)
            {
                listind2[ib] = -1;
                mind[ib] = double.MaxValue;
                if (!IsCellInList(listB[ib], listFB))
                {
                    for (int iie = ie; iie < le; iie++)
                    {
                        if (!IsCellInList(listE[iie], listFE) && !IsConnected(listB[ib], listE[iie]))
                        {
                            Double dist = Distance(listB[ib], listE[iie]);
                            if (mind[ib] > dist)
                            {
                                listind2[ib] = iie;
                                mind[ib] = dist;
                                // ie moves past each new best, so later listB cells never look at
                                // that candidate or any before it. For example, if B0 is at
                                // distances 3, 1 and 5 from E0, E1 and E2, B0 takes E1 and B1
                                // starts its scan at E2.
                                ie = iie + 1;
                            }
                        }
                    }
                }
            }

            // Second pass: commits each pair that has a match. listFE records used listE cells so
            // that later picks skip them.
            for (int ib = 0; ib < lb; ib++)
            {
                if (listind2[ib] >= 0)
                {
                    listFB.Add(listB[ib]);
                    int iie = listind2[ib];
                    // With ConnOpt 1 or 2, the nearest choice is replaced by the lowest or highest
                    // BELV cell between the previous cell's pick and the next cell's pick. When no
                    // cell in that range qualifies, the nearest stays.
                    if (ConnOpt > 0)
                    {
                        // s0 starts just after the previous listB cell's pick and s1 stops before
                        // the next one's. For example, picks 1 and 4 give cell 1 the range 0 up to
                        // 4.
                        int s0 = ib == 0 ? 0 : listind2[ib - 1] + 1;
                        int s1 = ib >= lb - 1 ? le : listind2[ib + 1];
                        float mval = float.MaxValue;
                        float Mval = float.MinValue;
                        for (int s = s0; s < s1; s++)
                        {
                            Cell cell = listE[s];
                            if (IsCellInList(cell, listFE) || IsConnected(listB[ib], cell))
                            {
                                continue;
                            }
                            // The comparisons are strict, so ties keep the first cell found in
                            // sorted order.
                            if (ConnOpt == 1 && mval > cell.BELV)
                            {
                                iie = s;
                                mval = cell.BELV;
                            }
                            if (ConnOpt == 2 && Mval < cell.BELV)
                            {
                                iie = s;
                                Mval = cell.BELV;
                            }
                        }
                    }
                    // The connector order matches FindNSConnectors and FindEWConnectors: the cell
                    // with the free south or west side always goes first.
                    switch (type)
                    {
                        case 0:
                            cons.Add(new NorthSouthConnector(listB[ib], listE[iie]));
                            break;
                        case 1:
                            cons.Add(new NorthSouthConnector(listE[iie], listB[ib]));
                            break;
                        case 2:
                            cons.Add(new EastWestConnector(listB[ib], listE[iie]));
                            break;
                        case 3:
                            cons.Add(new EastWestConnector(listE[iie], listB[ib]));
                            break;
                    }
                    // Marks the partner as used, so it cannot be taken again.
                    listFE.Add(listE[iie]);
                }
            }
            return cons;
        }
        /// <summary>
        /// For each cell with only one free direction, searches the whole grid for a partner inside
        /// a quadrilateral built from the cell's centre and one face edge. It then picks the
        /// nearest, the lowest BELV or the highest BELV cell, following ConnOpt.
        /// </summary>
        public List<CellConnector> ConnectFromOneSide(List<Cell> cells, int type)
        {
            List<CellConnector> cons = new List<CellConnector>();
            int ind1 = -1;
            int ind2 = -1;
            // Types 0 and 1 read the edge between nodes 1–2 or 3–0, and types 2 and 3 read nodes
            // 2–3 or 0–1. The node meanings follow the inline comments.
            switch (type)
            {
                case 0://Nodes:S0=NW,S1=SW,S2=SE,S3=NE
                    ind1 = 1;
                    ind2 = 2;
                    break;
                case 1://Nodes:S0=NW,S1=SW,S2=SE,S3=NE
                    ind1 = 3;
                    ind2 = 0;
                    break;
                case 2://Nodes:S0=SE,S1=NE,S2=NW,S3=SW, 
                    ind1 = 2;
                    ind2 = 3;
                    break;
                case 3://Nodes:S0=SE,S1=NE,S2=NW,S3=SW, 
                    ind1 = 0;
                    ind2 = 1;
                    break;
            }
            List<Cell> listF = new List<Cell>();
            int lc = cells.Count;
            for (int ic = 0; ic < lc; ic++)
            {
                double x0, y0, x4, y4, dx1, dy1;
                // dx1 and dy1 form the chosen face edge as a vector, which sets both the width and
                // the reach of the search area.
                dx1 = cells[ic].Nodes[ind2].Item1 - cells[ic].Nodes[ind1].Item1;
                dy1 = cells[ic].Nodes[ind2].Item2 - cells[ic].Nodes[ind1].Item2;
                x0 = cells[ic].Xc;
                y0 = cells[ic].Yc;
                // For example, with nodes (0,0) and (10,0) and centre (5,5): dx1 = 10, dy1 = 0, x4
                // = 5, y4 = 20, so the corners are (−5,5), (15,5), (15,20) and (−5,20).
                x4 = x0 + 1.5 * dy1;
                y4 = y0 + 1.5 * dx1;
                List<Common.Geometry.Point3D> pts = new List<Common.Geometry.Point3D>();
                pts.Add(new Common.Geometry.Point3D(x0 - dx1, y0 + dy1, 0));
                pts.Add(new Common.Geometry.Point3D(x0 + dx1, y0 - dy1, 0));
                pts.Add(new Common.Geometry.Point3D(x4 + dx1, y4 - dy1, 0));
                pts.Add(new Common.Geometry.Point3D(x4 - dx1, y4 + dy1, 0));
                double mind = double.MaxValue;
                double mbel = double.MaxValue;
                double Mbel = double.MinValue;
                List<Cell> listTarget = new List<Cell>();
                int Index = 0;
                int indexD = -1, indexH = -1, indexHD = -1;
                Cell cell = null;
                Cell cell2 = null;
                // Scans cells 0 to Grid.LC − 1. A candidate's opposite side must be free: its
                // north for type 0, south for type 1, east for type 2, west for type 3.
                for (int inCell = 0; inCell < m_model.Grid.LC; inCell++)
                {
                    cell = m_model.Grid.Cells[inCell];
                    // Only the link that the new connector would fill is checked on the candidate.
                    switch (type)
                    {
                        case 0:
                            cell2 = cell.North;
                            break;
                        case 1:
                            cell2 = cell.South;
                            break;
                        case 2:
                            cell2 = cell.East;
                            break;
                        case 3:
                            cell2 = cell.West;
                            break;
                    }
                    // A missing neighbour, or one that is or becomes inactive (Code −9 is marked
                    // inactive here), counts as a free side.
                    bool bCell2Inactive = false;
                    if (cell2 == null)
                    {
                        bCell2Inactive = true;
                    }
                    else if (cell2 != null)
                    {
                        if (cell2.Code == -9)
                        {
                            cell2.IsActive = false;
                        }
                        if (!cell2.IsActive)
                        {
                            bCell2Inactive = true;
                        }
                    }
                    // A candidate must also not be taken yet, must not be the cell itself or
                    // already linked to it, and must have its centroid inside the quadrilateral.
                    if (bCell2Inactive && !IsCellInList(cell, listF) && !IsConnected(cells[ic], cell) &&
                        Common.Geometry.PointInPolygon.CrossingsTest(cell.Centroid, pts, false))
                    {
                        double d = Distance(cells[ic], cell);
                        if (mind > d)
                        {
                            indexD = Index;
                            mind = d;
                        }
                        if (mbel > cell.BELV)
                        {
                            indexH = Index;
                            mbel = cell.BELV;
                        }
                        if (Mbel < cell.BELV)
                        {
                            indexHD = Index;
                            Mbel = cell.BELV;
                        }
                        listTarget.Add(cell);
                        Index++;
                    }
                }
                cell = null;
                // ConnOpt 0 takes the nearest candidate, 1 the lowest BELV and 2 the highest.
                // Strict comparisons keep the first such candidate in grid order. Any other
                // ConnOpt value links nothing.
                if (ConnOpt == 0 && indexD >= 0)
                {
                    cell = listTarget[indexD];
                }
                if (ConnOpt == 1 && indexH >= 0)
                {
                    cell = listTarget[indexH];
                }
                if (ConnOpt == 2 && indexHD >= 0)
                {
                    cell = listTarget[indexHD];
                }
                if (cell != null)
                {
                    switch (type)
                    {
                        case 0:
                            cons.Add(new NorthSouthConnector(cells[ic], cell));
                            break;
                        case 1:
                            cons.Add(new NorthSouthConnector(cell, cells[ic]));
                            break;
                        case 2:
                            cons.Add(new EastWestConnector(cells[ic], cell));
                            break;
                        case 3:
                            cons.Add(new EastWestConnector(cell, cells[ic]));
                            break;
                    }
                    // listF stops a later source cell from taking the same target in this call.
                    listF.Add(cell);
                }
            }
            return cons;
        }

        /// <summary>
        /// Compares with ==, as it resolves for CellConnector, against each item. An empty list
        /// returns false.
        /// </summary>
        private bool IsConnectorExists<T>(T con, List<T> list) where T : CellConnector
        {
            foreach (var item in list)
            {
                if (con == item)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when second is the same cell as first, or is any of first's four neighbours,
        /// matched by Row and Col. Only first's links are checked, whether or not they are active.
        /// </summary>
        private bool IsConnected(Cell first, Cell second)
        {
            if ((second.Row == first.Row && second.Col == first.Col) ||
                (first.North != null && first.North.Row == second.Row && first.North.Col == second.Col) ||
                (first.South != null && first.South.Row == second.Row && first.South.Col == second.Col) ||
                (first.East != null && first.East.Row == second.Row && first.East.Col == second.Col) ||
                (first.West != null && first.West.Row == second.Row && first.West.Col == second.Col))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses == on Cell for each item; an empty list returns false.
        /// </summary>
        private bool IsCellInList(Cell cell, List<Cell> list)
        {
            foreach (var item in list)
            {
                if (item == cell)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Straight-line distance between cell centres Xc and Yc. For example, centres (0,0) and
        /// (3,4) give 5.
        /// </summary>
        private static double Distance(Cell c1, Cell c2)
        {
            double x1 = c2.Xc - c1.Xc;
            double y1 = c2.Yc - c1.Yc;
            return Math.Sqrt(x1 * x1 + y1 * y1);
        }

        /// <summary>
        /// Builds the menu with Properties, Edit, a separator and Remove. Zoom to Layer is added
        /// only when m_isView3D is false at the time this runs.
        /// </summary>
        public override System.Windows.Forms.ContextMenuStrip InitContexMenu()
        {
            m_menu = new System.Windows.Forms.ContextMenuStrip();
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", 
                                                       null, new EventHandler(ChangePropertiesClick)));
            // Zooming to the layer extent is offered only outside the 3-D view.
            if (!m_isView3D)
            {
                m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", 
                                                         null, new EventHandler(ViewExtentClick)));
            }
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Edit ...", 
                                                    null, new EventHandler(ModifyDataClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", 
                                        null, new EventHandler(RemoveLayerClick)));
            return m_menu;
        }

        /// <summary>
        /// Writes the base settings, then the symbol flag and both pens under the keys that
        /// ReadIniFile reads back.
        /// </summary>
        public override void WriteIniFile(System.IO.StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            fo.WriteLine("IsVisibleSymb={0}", m_ShowSymbol);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "StyleNS", StyleNS);
            EVRALIX.Common.SystemHelpers.IniWriter.WritePen(fo, "StyleEW", StyleEW);
        }
        /// <summary>
        /// Missing keys keep the current pens and turn the symbol flag on. A pen read here is
        /// recorded in the next bake stamp through its colour, width and dash, so it triggers a
        /// rebake.
        /// </summary>
        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
        {
            base.ReadIniFile(fi, Section);
            m_ShowSymbol = fi.ReadBoolean(Section, "IsVisibleSymb", true);
            StyleNS = fi.ReadPen(Section, "StyleNS", StyleNS);
            StyleEW = fi.ReadPen(Section, "StyleEW", StyleEW);
        }

        /// <summary>The baked content's inputs and source revision, for reuse or rebake.</summary>
        private readonly record struct ShapeState(
            object Viewer, object Grid, object Ns, int NsCount, object Ew, int EwCount,
            bool Labeled, int NsColor, float NsWidth, int NsDash,
            int EwColor, float EwWidth, int EwDash,
            object Symbol, float SymbolScale, bool IsBottom, float Offset,
            object ToViewer, int Revision)
        {
            /// <summary>Whether this bake already holds for the given next state.</summary>
            public bool SameBake(in ShapeState o) =>
                ReferenceEquals(Viewer, o.Viewer) && ReferenceEquals(Grid, o.Grid) &&
                ReferenceEquals(Ns, o.Ns) && NsCount == o.NsCount &&
                ReferenceEquals(Ew, o.Ew) && EwCount == o.EwCount &&
                Labeled == o.Labeled && NsColor == o.NsColor &&
                NsWidth.Equals(o.NsWidth) && NsDash == o.NsDash &&
                EwColor == o.EwColor && EwWidth.Equals(o.EwWidth) && EwDash == o.EwDash &&
                ReferenceEquals(Symbol, o.Symbol) &&
                SymbolScale.Equals(o.SymbolScale) &&
                IsBottom == o.IsBottom && Offset.Equals(o.Offset) &&
                ReferenceEquals(ToViewer, o.ToViewer) && Revision == o.Revision;
        }

}
}
