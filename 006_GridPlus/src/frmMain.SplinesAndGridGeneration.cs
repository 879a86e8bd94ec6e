/*
 * Handles spline editing and grid creation for the main form. Clicked points become splines in a
 * spline layer, and the cursor snaps to spline or polyline nodes in the active layer. Context
 * menus act on the chosen spline or spline collection, and curvilinear, regular and radial grids
 * are generated from them. ShowSplineEditMenu stores the node under the cursor in
 * m_selectedSpline, and its menu handlers later read that shared selection. Most spline edits then
 * mark the layer modified, invalidate glControl1 to redraw, and save an undo step. New grids are
 * shown in a dialog first and join m_layers only when the user confirms with OK.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Properties;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Sentry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GridPlus
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// A right click copies the label's text to the clipboard, a left click does nothing, and a
        /// sender that is not a Label is ignored.
        /// </summary>
        private void lblLayerInfo_MouseClick(object sender, MouseEventArgs e)
        {
            if ((sender as Label) == null) return;
            var lbl = (Label)sender;
            switch (e.Button)
            {
                case MouseButtons.Left:
                    break;
                case MouseButtons.Right:
                    EVRALIX.Common.CommonLib.ClipboardSetText(lbl.Text);
                    break;
            }
        }
        
        /// <summary>
        /// Builds a lime-drawn spline layer in _coordSys, registers it, refreshes the layer list
        /// and selects it. It records a CreateSpline undo step before returning, so a caller that
        /// then adds a spline records a second, separate step.
        /// </summary>
        private SplineLayer CreateSplineLayer()
        {
            var layer = new SplineLayer(m_viewer);
            layer.OnShowProperties += UpdateProperties;
            layer.LineStyle.Color = Color.Lime;
            layer.SetCoordSys(_coordSys, false);
            m_layers.AddLayer(layer, true, true);
            AddLayerHandlers(layer);
            UpdateLayers(null, null);
            SelectLayer(layer);
            m_Undo.Save(layer, ActionType.CreateSpline);
            return layer;
        }

        /// <summary>
        /// The object passed in is stored as the item's Tag so click handlers can read it back from
        /// the sender; GenerateRegularGrid_Click, for example, casts it to a Point3D. The image is
        /// set only when one is given.
        /// </summary>
        private static void AddMenuItem(ContextMenuStrip menu, string name, Object obj, EventHandler onClick, Image image = null)
        {
            var subMenu = new ToolStripMenuItem(name);
            if(image is not null) subMenu.Image = image;
            menu.Items.Add(subMenu);
            subMenu.Click += onClick;
            subMenu.Tag = obj;
        }

        /// <summary>
        /// With fewer than two points in m_points nothing happens. Otherwise the points are
        /// transformed from _coordSys into the target layer's coordinate system and added as one
        /// spline.
        /// </summary>
        private void AddSpline()
        {
            if (m_points == null || m_points.Count < 2) return;
            var layer = GetActiveLayer(true);
            SplineLayer splinelayer = null;
            if (layer != null && layer is SplineLayer)
            {
                splinelayer = (SplineLayer)layer;
                var cs = Cartography.GetCoordTrans(_coordSys, splinelayer.CoordSys);
                splinelayer.AddSpline(m_points, cs);
            }
            else
            {
                // Reached when there is no active layer or it is not a SplineLayer. The new layer
                // has already recorded a CreateSpline undo step, and AddSpline below then records
                // an AddSpline step as well.
                splinelayer = CreateSplineLayer();
                var cs = Cartography.GetCoordTrans(_coordSys, splinelayer.CoordSys);
                splinelayer.AddSpline(m_points, cs);
            }
            SelectLayer(splinelayer);
            splinelayer.IsModified = true;
            m_Undo.Save(splinelayer, ActionType.AddSpline);
        }

        /// <summary>
        /// Returns the node referenced by m_snapObject when it is a spline node or polyline node,
        /// and null for anything else.
        /// </summary>
        private Point3D GetSnapPoint()
        {
            Point3D pt = null;

            if (m_snapObject is SelectedObject)
            {
                var selobj = ((SelectedObject)m_snapObject);
                if (selobj.Type == ObjectType.SplineNode)
                {
                    // The selection's Objects holds an object array whose first element is the
                    // owning spline, and Indices[1] is the node index within it.
                    var spline = ((Spline)((object[])selobj.Objects)[0]);
                    int ndx = selobj.Indices[1];
                    // Steps the index down to the last valid node; for example, an index of 5 on a
                    // spline with 4 controls becomes 3.
                    if (ndx >= spline.Controls.Count) while (ndx >= spline.Controls.Count) { ndx--; }
                    pt = spline.Controls[ndx];
                    // Point3D is a reference type, so the Tag is set on the control point stored
                    // in the spline itself, which lets the caller find the owning line from the
                    // point.
                    pt.Tag = spline;
                }
                else if (selobj.Type == ObjectType.PolyLineNode)
                {
                    var polyline = ((Polyline3D)((object[])selobj.Objects)[0]);
                    int ndx = selobj.Indices[1];
                    if (ndx >= polyline.Points.Count) while (ndx >= polyline.Points.Count) { ndx--; }
                    pt = polyline.Points[ndx];
                    pt.Tag = polyline;
                }
            }
            return pt;
        }

        /// <summary>
        /// Clears m_snapObject, then converts the picked point into the active layer's coordinate
        /// system and the pick tolerance into layer units. It then runs the hit test that matches
        /// the layer type: a grid, a spline layer or an overlay. endNodeOnly and currentLine reach
        /// only the spline and polyline lookups, and any other layer type returns null.
        /// </summary>
        private Object GetSnapObject(Point3D pt, bool endNodeOnly, Object currentLine = null)
        {
            double x = pt.X;
            double y = pt.Y;
            m_snapObject = null;

            var layer = GetActiveLayer(true);
            if (layer == null) return null;
            // Two transforms are needed: cstr moves the point from _coordSys, while cstrInv, from
            // the viewer's system, scales the screen tolerance m_sel_tol into a layer distance.
            var cstr = Cartography.GetCoordTrans(_coordSys, layer.CoordSys);
            var cstrInv = Cartography.GetCoordTrans(m_viewer.CoordSys, layer.CoordSys);
            float tol = (float)m_viewer.Distance(m_sel_tol, cstrInv);

            // When the validity check fails, the raw x and y are kept untransformed.
            if (Cartography.IsCoordinatesValid(pt.X, pt.Y, layer.CoordSys))
            {
                (x, y) = Cartography.Transform(cstr, pt.X, pt.Y);
            }
            // Z is set to 0, so the hit test works in the plane only.
            pt = new Point3D(x, y, 0.0);

            if (layer is CurvilinearGrid)
            {
                var xyz = (CurvilinearGrid)layer;
                return xyz.GetObjectAt(pt, tol);
            }
            else if (layer is SplineLayer)
            {
                var shp = (SplineLayer)layer;
                return shp.GetSplineAt(pt, tol, endNodeOnly, currentLine);
            }
            else if (layer is OverlayLayer)
            {
                var shp = (OverlayLayer)layer;
                return shp.GetPolylineAt(pt, tol, endNodeOnly, currentLine);
            }
            return null;
        }

        /// <summary>
        /// For a spline node, stores the selection together with the clicked position, which Join,
        /// Break and Insert later use as their location. Delete Spline and Copy Spline appear
        /// whenever m_selectedSpline is set, which can be left over from an earlier menu when the
        /// current snap is not a spline node.
        /// </summary>
        private void ShowSplineEditMenu(Point3D pt, Point pos)
        {
            var menu = new ContextMenuStrip();
            if (m_snapObject is SelectedObject)
            {
                var selobj = ((SelectedObject)m_snapObject);
                if (selobj.Type == ObjectType.SplineNode)
                {
                    m_selectedSpline = selobj;
                    m_selectedSpline.X = pt.X;
                    m_selectedSpline.Y = pt.Y;
                    var spline = ((Spline)((object[])m_selectedSpline.Objects)[0]);
                    var ndx = m_selectedSpline.Indices[1];
                    // With 5 controls, index 0 or 4 is an end node and offers Join Splines, while
                    // index 2 is interior and offers Break Splines.
                    var stop = ndx == 0 || ndx == spline.Controls.Count - 1;
                    if (stop) AddMenuItem(menu, "Join Splines", new System.EventHandler(JoinSplines_Click), null);
                    else AddMenuItem(menu, "Break Splines", new System.EventHandler(BreakSpline_Click), null);
                    // Insert is offered only when the selection's Fraction is positive.
                    if (m_selectedSpline.Fraction > 0) AddMenuItem(menu, "Insert Spline Control Point", new System.EventHandler(InsertSplineControlPoint_Click), null);
                    // The separator is added only when at least one item comes before it.
                    if (menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
                    AddMenuItem(menu, "Delete Spline Control Point", new System.EventHandler(DeleteSplineControlPoint_Click), null);
                }
            }
            if (m_selectedSpline != null)
            {
                AddMenuItem(menu, "Delete Spline", new System.EventHandler(DeleteSpline_Click), null);
                menu.Items.Add(new ToolStripSeparator());
                AddMenuItem(menu, "Copy Spline", new System.EventHandler(CopySpline_Click), null);
            }
            menu.Items.Add(new ToolStripSeparator());
            AddMenuItem(menu, "Clear Selection", new System.EventHandler(ClearSelection_Click), null);
            if (menu.Items.Count > 0)
            {
                menu.Show(glControl1, pos);
            }
        }

        /// <summary>
        /// Joins splines at the stored click point within the pick tolerance, converted through
        /// _fromViewer, and records a JoinSpline undo step.
        /// </summary>
        private void JoinSplines_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
            var pt = new Point3D(m_selectedSpline.X, m_selectedSpline.Y, 0.0f);
            var layer = (SplineLayer)m_selectedSpline.Layer;
            layer.JoinSplinesAt(pt, tol);
            layer.IsModified = true;
            glControl1.Invalidate();
            m_Undo.Save(layer, ActionType.JoinSpline);
        }

        /// <summary>
        /// Same steps as joining: breaks the spline at the stored point within the tolerance and
        /// saves a BreakSpline undo step.
        /// </summary>
        private void BreakSpline_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
            var pt = new Point3D(m_selectedSpline.X, m_selectedSpline.Y, 0.0f);
            var layer = (SplineLayer)m_selectedSpline.Layer;
            layer.BreakSplineAt(pt, tol);
            layer.IsModified = true;
            glControl1.Invalidate();
            m_Undo.Save(layer, ActionType.BreakSpline);
        }

        /// <summary>
        /// The node is inserted into the spline object directly, so the layer's UpdateData is
        /// called afterwards, as the other direct node edits below also do.
        /// </summary>
        private void InsertSplineControlPoint_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            float tol = (float)m_viewer.Distance(m_sel_tol, _fromViewer);
            var pt = new Point3D(m_selectedSpline.X, m_selectedSpline.Y, 0.0f);
            var layer = (SplineLayer)m_selectedSpline.Layer;
            var spline = ((Spline)((object[])m_selectedSpline.Objects)[0]);
            spline.InsertNodeAt(pt, tol);
            layer.UpdateData();
            layer.IsModified = true;
            glControl1.Invalidate();
            m_Undo.Save(layer, ActionType.InsertSplineControlPoint);
        }

        /// <summary>
        /// Does nothing, not even an undo step, when the stored index is out of range. A spline
        /// left with fewer than two controls is removed from the layer; for example, deleting one
        /// node of a 2-node spline removes the whole spline.
        /// </summary>
        private void DeleteSplineControlPoint_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            var layer = (SplineLayer)m_selectedSpline.Layer;
            var spline = ((Spline)((object[])m_selectedSpline.Objects)[0]);
            int ndx = m_selectedSpline.Indices[1];
            if (ndx >= 0 && ndx < spline.Controls.Count)
            {
                spline.Remove(spline.Controls[ndx]);
                if (spline.Controls.Count < 2) layer.Objects.Remove(spline);
                layer.UpdateData();
                layer.IsModified = true;
                glControl1.Invalidate();
                m_Undo.Save(layer, ActionType.DeleteSplineControlPoint);
            }
        }

        /// <summary>
        /// Both m_selectedSpline and m_selectedObject are cleared so later menus and handlers do
        /// not act on the removed spline.
        /// </summary>
        private void DeleteSpline_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            var layer = (SplineLayer)m_selectedSpline.Layer;
            var spline = ((Spline)((object[])m_selectedSpline.Objects)[0]);
            layer.RemoveSpline(spline);
            layer.UpdateData();
            m_selectedSpline = null;
            m_selectedObject = null;
            layer.IsModified = true;
            glControl1.Invalidate();
            m_Undo.Save(layer, ActionType.DeleteSpline);
        }

        /// <summary>
        /// frmSelectLayer offers the spline layers and may create a new one. A new layer is named
        /// from its ID padded to three digits, so ID 7 gives "Spline 007", and it is registered
        /// with its own CreateSplineLayer undo step. The spline is then added as a new Spline built
        /// from the selected one, with a null second argument and a 1e-09 tolerance, and saved as a
        /// CopySpline step.
        /// </summary>
        private void CopySpline_Click(object sender, System.EventArgs e)
        {
            if (m_selectedSpline == null) return;
            var layer = (SplineLayer)m_selectedSpline.Layer;
            var spline = ((Spline)((object[])m_selectedSpline.Objects)[0]);
            var frm = new frmSelectLayer(m_viewer, m_layers.Layers, typeof(SplineLayer), true);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                var splinelayer = (SplineLayer)frm.Layer;
                if (splinelayer != null)
                {
                    if (frm.IsNewLayer)
                    {
                        splinelayer.Name = String.Format("Spline {0:D3}", splinelayer.ID);
                        m_layers.AddLayer(splinelayer, true, true);
                        AddLayerHandlers(splinelayer);
                        UpdateLayers(null, null);
                        m_Undo.Save(splinelayer, ActionType.CreateSplineLayer);
                    }
                    splinelayer.Add(new Spline(spline, null), (float)1e-09);
                    splinelayer.UpdateData();
                    splinelayer.IsModified = true;
                    m_Undo.Save(splinelayer, ActionType.CopySpline);
                    glControl1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Works like CopySpline but for every Spline in m_multiSel. Other object types are
        /// skipped, and all copies are saved as one CopySpline undo step. An empty or null
        /// selection returns at once.
        /// </summary>
        private void CopyMultiSpline_Click(object sender, System.EventArgs e)
        {
            if (m_multiSel == null || m_multiSel.Count == 0) return;
            var frm = new frmSelectLayer(m_viewer, m_layers.Layers, typeof(SplineLayer), true);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                var splinelayer = (SplineLayer)frm.Layer;
                if (splinelayer != null)
                {
                    if (frm.IsNewLayer)
                    {
                        splinelayer.Name = String.Format("Spline {0:D3}", splinelayer.ID);
                        m_layers.AddLayer(splinelayer, true, true);
                        AddLayerHandlers(splinelayer);
                        UpdateLayers(null, null);
                        m_Undo.Save(splinelayer, ActionType.CreateSplineLayer);
                    }
                    foreach (Object obj in m_multiSel.Objects)
                    {
                        if (obj is Spline) splinelayer.Add(new Spline((Spline)obj, null), (float)1e-09);
                    }
                    splinelayer.UpdateData();
                    splinelayer.IsModified = true;
                    m_Undo.Save(splinelayer, ActionType.CopySpline);
                    glControl1.Invalidate();
                }
            }
        }

        /// <summary>
        /// Opens only for a selected spline collection. Grid generation and Rotate Origin are
        /// offered only when the collection holds exactly four splines, while Delete and Clear are
        /// always offered.
        /// </summary>
        private void ShowSplineCollectionMenu(Point3D pt, Point pos)
        {
            if (!(m_selectedObject is SelectedObject)) return;
            var selobj = ((SelectedObject)m_selectedObject);
            if (selobj.Type != ObjectType.SplineCollection) return;
            var splines = ((SplineCollection)((object[])selobj.Objects)[0]);
            var menu = new ContextMenuStrip();
            if (splines.Count == 4)
            {
                AddMenuItem(menu, "Generate Curvilinear Grid", new System.EventHandler(GenerateCurvilinearGrid_Click), null);
                AddMenuItem(menu, "Rotate Origin", new System.EventHandler(RotateSplineCollection_Click), null);
            }
            if (menu.Items.Count > 0) menu.Items.Add(new ToolStripSeparator());
            AddMenuItem(menu, "Delete Selected Splines", new System.EventHandler(DeleteSplineCollection_Click), null);
            menu.Items.Add(new ToolStripSeparator());
            AddMenuItem(menu, "Clear Selection", new System.EventHandler(ClearSelection_Click), null);

            menu.Show(glControl1, pos);
        }

        /// <summary>
        /// Collects every Spline of the active layer into a new collection, each transformed into
        /// WGS84 geographic coordinates, and passes it to SplineToGrid. When the active layer is
        /// not a spline layer, the handler only redraws.
        /// </summary>
        private void GenerateCurvilinearGrid_Click(object sender, System.EventArgs e)
        {
            var geogcs = GeographicCoordinateSystem.WGS84;
            var layer = GetActiveLayer(true);
            if (layer is SplineLayer)
            {
                var layerSpl = (SplineLayer)layer;
                var cs = Cartography.GetCoordTrans(layerSpl.CoordSys, geogcs);
                var splines = new SplineCollection();
                foreach (var obj in layerSpl)
                {
                    if (obj is Spline)
                    {
                        var spl = new Spline((Spline)obj, cs);
                        splines.Add(spl, null, null);
                    }
                }
                SplineToGrid(splines);
            }
            glControl1.Invalidate();
        }

        /// <summary>
        /// Rotates the selected collection in place; no undo step is saved and no layer is marked
        /// modified.
        /// </summary>
        private void RotateSplineCollection_Click(object sender, System.EventArgs e)
        {
            if (!(m_selectedObject is SelectedObject)) return;
            var selobj = ((SelectedObject)m_selectedObject);
            if (selobj.Type != ObjectType.SplineCollection) return;
            var splines = ((SplineCollection)((object[])selobj.Objects)[0]);
            splines.Rotate();
            glControl1.Invalidate();
        }

        /// <summary>
        /// Deletes the splines of the selected collection and drops the selection, without saving
        /// an undo step.
        /// </summary>
        private void DeleteSplineCollection_Click(object sender, System.EventArgs e)
        {
            if (!(m_selectedObject is SelectedObject)) return;
            var selobj = ((SelectedObject)m_selectedObject);
            if (selobj.Type != ObjectType.SplineCollection) return;
            var splines = ((SplineCollection)((object[])selobj.Objects)[0]);
            splines.Delete();
            m_selectedObject = null;
            glControl1.Invalidate();
        }

        /// <summary>
        /// Clears only m_selectedObject; m_selectedSpline is kept.
        /// </summary>
        private void ClearSelection_Click(object sender, System.EventArgs e)
        {
            m_selectedObject = null;
            glControl1.Invalidate();
        }

        /// <summary>
        /// The dialog is seeded from GridRefine.MFAC and GridRefine.NFAC, and any value of 1 or
        /// less is replaced by 4. After OK, each dialog count minus one is passed to SplinesToGrid
        /// and stored back into GridRefine; for example, counts of 11 and 21 give 10 and 20.
        /// </summary>
        private void SplineToGrid(SplineCollection splines)
        {
            int mfac = GridRefine.MFAC;
            int nfac = GridRefine.NFAC;
            if (mfac <= 1) mfac = 4;
            if (nfac <= 1) nfac = 4;
            var m = new EVRALIX.Common.Geometry.GridFactor(mfac);
            var n = new EVRALIX.Common.Geometry.GridFactor(nfac);
            var frm = new frmFactors(m, n, "Create Grid from Splines", "Grid Points", "Number of Intervals:", 0, true);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                mfac = (m != null) ? m.Count : 0;
                nfac = (n != null) ? n.Count : 0;
                // Needs at least four splines and both counts above 1; otherwise confirming the
                // dialog does nothing.
                if (splines.Count >= 4 && mfac > 1 && nfac > 1)
                {
                    Cursor = Cursors.WaitCursor;
                    GridRefine.MFAC = mfac - 1;
                    GridRefine.NFAC = nfac - 1;
                    var grid = new CurvilinearGrid();
                    // The grid is built in WGS84 geographic coordinates to match the splines,
                    // which the caller transformed into that system, and is converted to _coordSys
                    // only after a successful build.
                    grid.SetCoordSys(GeographicCoordinateSystem.WGS84, false); // lat,lon  
                    int retVal = Spline2Grid.SplinesToGrid(splines, grid, mfac - 1, nfac - 1);
                    Cursor = Cursors.Default;
                    // A return value of 0 means success. Any other value is reported through
                    // ShowGridError, and the grid is discarded.
                    if (retVal == 0)
                    {
                        grid.SetCoordSys(_coordSys, true);
                        grid.UpdateBounds();
                        grid.Type = LayerType.Grid;
                        grid.IsModified = true;
                        grid.OnShowProperties += SetGridProperties_Click;
                        grid.ShowCellMap += ShowCellMapClick;
                        m_layers.AddLayer(grid, false, false);
                        AddLayerHandlers(grid);
                        UpdateLayers(null, null);
                        SelectLayer(grid);
                        m_Undo.Save(grid, ActionType.CreateGridFromSplines);
                    }
                    else
                    {
                        GridUtils.ShowGridError(retVal, "Grid Generation", "");
                    }
                }
            }
        }
        /// <summary>
        /// Only computes spline intersections on an active spline layer holding at least four
        /// objects, then redraws; no grid is created here.
        /// </summary>
        private void GenerateGridFromSplines_Click(object sender, System.EventArgs e)
        {
            var layer = GetActiveLayer(true);
            if (!(layer is SplineLayer) || layer.Objects.Count < 4) return;
            var shp = (SplineLayer)layer;
            shp.GetSplineIntersections(1e-9f);
            glControl1.Invalidate();
        }

        /// <summary>
        /// Places the grid at the centre of the current view, converted through _fromViewer. When a
        /// spline layer is active, the user is told to build the grid from splines instead, and
        /// nothing is created.
        /// </summary>
        private void btnRegularGrid_Click(object sender, System.EventArgs e)
        {
            Bounds bnd = m_viewer.Bounds.Transform(_fromViewer);
            var pt = bnd.Center;
            var layer = GetActiveLayer(true);
            if (layer is SplineLayer)
            {
                DialogService.Show("Please create grid from splines");
                return;
            }
            CreateRegularGrid(pt);
        }

        /// <summary>
        /// Places a radial grid at the view centre, with no check on the active layer type.
        /// </summary>
        private void btnRadialGrid_Click(object sender, System.EventArgs e)
        {
            Bounds bnd = m_viewer.Bounds.Transform(_fromViewer);
            var pt = bnd.Center;
            CreateRadialGrid(pt);
        }
        /// <summary>
        /// The point comes from the menu item's Tag, set by AddMenuItem.
        /// </summary>
        private void GenerateRegularGrid_Click(object sender, System.EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            var pt = (Point3D)menuItem.Tag;
            CreateRegularGrid(pt);
        }
        private void GenerateRadialGrid_Click(object sender, System.EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            var pt = (Point3D)menuItem.Tag;
            CreateRadialGrid(pt);
        }

        /// <summary>
        /// Proposes a square extending 5000 units each way around pt, measured in the UTM zone that
        /// contains the point. For example, a UTM centre of (500000, 4000000) gives corners
        /// (495000, 3995000) and (505000, 4005000), which are then transformed back to _coordSys.
        /// </summary>
        private void CreateRegularGrid(Point3D pt)
        {
            double dx = 5000.0;
            double dy = 5000.0;
            double x = pt.X;
            double y = pt.Y;
            double x1 = x - dx;
            double y1 = y - dy;
            double x2 = x + dx;
            double y2 = y + dy;

            // The UTM zone and hemisphere come from the picked point's longitude and latitude;
            // lat > 0 selects the northern hemisphere.
            GeographicCoordinateSystem geogWGS1984 = (_coordSys == null) ? null : GeographicCoordinateSystem.WGS84;
            var (lon, lat) = Cartography.Transform(Cartography.GetCoordTrans(_coordSys, geogWGS1984), pt.X, pt.Y);
            // The zone is forced positive, and 0 is used when there is no coordinate system.
            int zone = (_coordSys == null) ? 0 : Math.Abs(Cartography.GetZone(lon, lat));
            ProjectedCoordinateSystem utmWGS84 = (_coordSys == null) ? null : ProjectedCoordinateSystem.WGS84_UTM(zone, (lat > 0));
            var cstr = Cartography.GetCoordTrans(_coordSys, utmWGS84);
            (x, y) = Cartography.Transform(cstr, pt.X, pt.Y);
            var cstrInv = Cartography.GetCoordTrans(utmWGS84, _coordSys);
            // When this check fails, the corner keeps its default of pt plus or minus 5000 in
            // _coordSys units.
            if (Cartography.IsCoordinatesValid(x - dx, y - dy, _coordSys))
            {
                (x1, y1) = Cartography.Transform(cstrInv, x - dx, y - dy);
            }
            if (Cartography.IsCoordinatesValid(x + dx, y + dy, _coordSys))
            {
                (x2, y2) = Cartography.Transform(cstrInv, x + dx, y + dy);
            }
            var bnd = new Bounds(new Vector3((float)x1, (float)y1, 0), new Vector3((float)x2, (float)y2, 0));

            // The grid receives both the UTM system and _coordSys, and it is added as a layer only
            // if the user confirms frmRegularGrid.
            var grid = new RegularGrid(bnd, utmWGS84, _coordSys);
            grid.Type = LayerType.Grid;
            grid.OnShowProperties += SetGridProperties_Click;
            var frm = new frmRegularGrid(grid, zone);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                grid.IsModified = true;
                m_layers.AddLayer(grid, false, false);
                AddLayerHandlers(grid);
                UpdateLayers(null, null);
                SelectLayer(grid);
                glControl1.Invalidate();
                m_Undo.Save(grid, ActionType.CreateRegularGrid);
            }
        }

        /// <summary>
        /// Creates a radial grid from the centre point alone, using the UTM zone found from the
        /// point's WGS84 longitude and latitude. It is added only if the user confirms
        /// frmRadialGrid.
        /// </summary>
        private void CreateRadialGrid(Point3D pt)
        {
            double x = pt.X;
            double y = pt.Y;

            var (lon, lat) = Cartography.Transform(Cartography.GetCoordTrans(_coordSys, GeographicCoordinateSystem.WGS84), pt.X, pt.Y);
            int zone = (_coordSys == null) ? 0 : Math.Abs(Cartography.GetZone(lon, lat));
            // A positive latitude selects the northern-hemisphere UTM zone.
            ProjectedCoordinateSystem utmWGS84 = (_coordSys == null) ? null : ProjectedCoordinateSystem.WGS84_UTM(zone, (lat > 0));

            var grid = new RadialGrid(x, y, utmWGS84, _coordSys);
            grid.Type = LayerType.Grid;
            grid.OnShowProperties += SetGridProperties_Click;
            var frm = new frmRadialGrid(grid, zone);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                grid.IsModified = true;
                m_layers.AddLayer(grid, false, false);
                AddLayerHandlers(grid);
                UpdateLayers(null, null);
                SelectLayer(grid);
                glControl1.Invalidate();
                m_Undo.Save(grid, ActionType.CreateRadialGrid);
            }
        }
    }
}
