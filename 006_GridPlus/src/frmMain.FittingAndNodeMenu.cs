/*
 * Runs the context-menu actions for the grid block, grid node or polyline the user picked in the
 * map view: fitting block lines to splines or land boundaries, refining a grid with guide points,
 * clearing, editing, interpolating or extending elevations, exporting a block outline and rotating
 * polylines. The handlers share form state: m_selectedObject, set before the menu opens, m_layers,
 * the active layer from GetActiveLayer, the node selection m_multiSel, the undo stack m_Undo and
 * the m_bottomChanged flag. Menus are built with AddMenuItem, which stores each item's parameter
 * in its Tag, and the click handlers read that Tag back. Grid edits usually finish by marking the
 * grid modified, calling ReDraw and invalidating glControl1 so the GL view repaints, and several
 * also save an undo step.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GridPlus
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Needs a selected GridBlock, an active CurvilinearGrid and the guide spline stored in the
        /// clicked item's Tag. The refinement returns a new grid layer and leaves the current grid
        /// unchanged.
        /// </summary>
        private void RefineUsingGuidePoints_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            // The type tests also reject a missing Tag, because `is` is false for null.
            if (menuItem.Tag is Spline && m_selectedObject is GridBlock)
            {
                Layer lyr = GetActiveLayer(true);
                if (!(lyr is CurvilinearGrid))
                    return;
                CurvilinearGrid grid = (CurvilinearGrid)lyr;
                GridBlock block = (GridBlock)m_selectedObject;
                Spline spline = (Spline)menuItem.Tag;
                // At least two control points are needed to guide the refinement.
                if (spline != null && spline.Count > 1)
                {
                    CurvilinearGrid grid2 = grid.RefineGridUsingGuidePoints(block, spline.Controls);
                    if (grid2 != null)
                    {
                        // The new grid is added to the layer list before its handlers are attached
                        // and the list is refreshed. Only then is it selected and its undo state
                        // saved, so the undo entry belongs to the new layer.
                        m_layers.AddLayer(grid2, true, true);
                        AddLayerHandlers(grid2);
                        UpdateLayers(null, null);
                        SelectLayer(grid2);
                        m_Undo.Save(grid2, ActionType.GuidingRefineGrid);
                        glControl1.Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Converts each control point from the layer's coordinate system to WGS84 geographic
        /// coordinates and writes one "longitude&lt;TAB&gt;latitude" text line per point, so other
        /// programs can paste the spline.
        /// </summary>
        public void CopySplineToClipboard(Layer lyr, Spline spline)
        {
            GeographicCoordinateSystem coordSys = GeographicCoordinateSystem.WGS84;
            ICoordinateTransformation coordTransf = EVRALIX.Cartography.GetCoordTrans(lyr.CoordSys, coordSys);
            DataObject dataObj = new DataObject();
            StringWriter sw = new StringWriter();
            foreach (EVRALIX.Common.Geometry.Point3D pt in spline.Controls)
            {
                (var longitude, var latitude) = coordTransf.MathTransform.Transform(pt.X, pt.Y);
                sw.WriteLine("{0}\t{1}", longitude, latitude);
            }
            Clipboard.SetDataObject(sw.ToString());
        }
        /// <summary>
        /// Always returns a Spline, never null; the spline is empty when the clipboard holds no
        /// text or no line parses. Values are taken as they stand, with no coordinate conversion,
        /// so text made by CopySplineToClipboard comes back as WGS84 longitude/latitude.
        /// </summary>
        public Spline GetSplineFromClipboard()
        {
            Spline spline = new Spline();
            if (Clipboard.ContainsText())
            {
                string txt = Clipboard.GetText(TextDataFormat.Text);
                // Lines are split on '\n' only, so Windows line ends leave a trailing '\r' on the
                // second word. double.TryParse accepts that as trailing white space, so
                // "4.5\t52.1\r" still gives the point (4.5, 52.1).
                string[] lines = txt.Split('\n', StringSplitOptions.RemoveEmptyEntries);
                foreach (string line in lines)
                {
                    string[] words = line.Split('\t', StringSplitOptions.RemoveEmptyEntries);
                    // Lines with fewer than two tab-separated words, or whose first two words are
                    // not numbers in the current culture, are skipped. Any columns after the
                    // second are ignored.
                    if (words.Length > 1 && double.TryParse(words[0], out double X) && double.TryParse(words[1], out double Y))
                        spline.Add(new Point3D(X, Y));
                }
            }
            return spline;
        }
        /// <summary>
        /// Moves the first line of the selected block onto the nearest polyline of any visible
        /// overlay layer, using that overlay's coordinate system.
        /// </summary>
        private void FitToLandboundary_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            // FitToNearestSpline treats type 1 as a row and type 2 as a column; this fit is
            // refused for every type below 3.
            if (block.Type < 3)
                return;
            // get the boundary nodes
            double[][] coords = GetSelectedCoords(block, true);
            // GetSelectedCoords returns null when the block has no first line or it holds fewer
            // than two valid nodes.
            if (coords == null)
                return;

            Layer lyr = GetActiveLayer(true);
            if (!(lyr is CurvilinearGrid))
                return;

            Cursor = Cursors.WaitCursor;
            CurvilinearGrid grid = (CurvilinearGrid)lyr;

            int pointNum = 0;
            double dist = 0;
            // The search starts at double.MaxValue, so the first visible overlay that reports a
            // finite distance becomes the candidate. Because the comparison is strict, a tie keeps
            // the layer found earlier in m_layers.
            double minDist = double.MaxValue;
            Polyline3D closestPoly = null;
            CoordinateSystem closestCoordSys = null;
            for (int i = 0; i < m_layers.Count; i++)
            {
                if (m_layers[i] is OverlayLayer)
                {
                    OverlayLayer overlay = (OverlayLayer)m_layers[i];
                    if (overlay.IsVisible)
                    {
                        // The first line's node X and Y arrays are passed as the query;
                        // FindNearest reports the distance through dist, and pointNum is not used
                        // afterwards.
                        Polyline3D poly = overlay.FindNearest(coords[0], coords[1], out pointNum, out dist);
                        if (minDist > dist)
                        {
                            minDist = dist;
                            closestPoly = poly;
                            closestCoordSys = overlay.CoordSys;
                        }
                    }
                }
            }
            Cursor = Cursors.Default;
            if (closestPoly != null)
            {
                Cursor = Cursors.WaitCursor;
                // The grid is passed by ref, so the calls after it act on whatever grid reference
                // GridModify leaves in the variable.
                GridModify.FitToLandboundary(ref grid, block, closestPoly, closestCoordSys);

                grid.IsModified = true;
                grid.ReDraw();
                glControl1.Invalidate();
                // The fit is saved under the same undo action type that the spline fits use.
                m_Undo.Save(grid, ActionType.FitGridToNearestSpline);
                Cursor = Cursors.Default;
            }
            else
                DialogService.Show(this, "There is no visible overlay layer available.", "Fit to land boundary", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Same flow as FitToLandboundary_Click, but the candidates are splines from visible
        /// SplineLayers and GridModify.FitToSpline moves the block's first line onto the nearest
        /// one.
        /// </summary>
        private void FitToSpline_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            if (block.Type < 3)
                return;

            Layer lyr = GetActiveLayer(true);
            if (!(lyr is CurvilinearGrid))
                return;
            Cursor = Cursors.WaitCursor;
            CurvilinearGrid grid = (CurvilinearGrid)lyr;
            double[][] coords = GetSelectedCoords(block, true);
            if (coords == null)
                return;

            int pointNum = 0;
            double dist = 0;
            double minDist = double.MaxValue;
            Spline closestSpl = null;
            CoordinateSystem closestCoordSys = null;
            for (int i = 0; i < m_layers.Count; i++)
            {
                if (m_layers[i] is SplineLayer)
                {
                    SplineLayer splLayer = (SplineLayer)m_layers[i];
                    if (splLayer.IsVisible)
                    {
                        // As in the land-boundary search, the X and Y arrays of the first line are
                        // the query, and the smallest reported distance over all visible spline
                        // layers wins.
                        Spline spline = splLayer.FindNearest(coords[0], coords[1], out pointNum, out dist);
                        if (minDist > dist)
                        {
                            minDist = dist;
                            closestSpl = spline;
                            closestCoordSys = splLayer.CoordSys;
                        }
                    }
                }
            }
            Cursor = Cursors.Default;
            if (closestSpl != null)
            {
                Cursor = Cursors.WaitCursor;
                GridModify.FitToSpline(ref grid, block, closestSpl, closestCoordSys);

                grid.IsModified = true;
                grid.ReDraw();
                glControl1.Invalidate();
                m_Undo.Save(grid, ActionType.FitGridToNearestSpline);
                Cursor = Cursors.Default;
            }
            else
                DialogService.Show(this, "There is no visible spline available.", "Fit to spline", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Moves each node of a one-row or one-column block onto the spline that fits the whole row
        /// or column best. For every valid node a short grid line crossing the block is built, and
        /// each candidate spline is scored by the summed distance from the nodes to where it cuts
        /// those crossing lines. Block types other than 1 and 2 leave both lists empty and return.
        /// </summary>
        private void FitToNearestSpline_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;

            Layer lyr = GetActiveLayer(true);
            if (!(lyr is CurvilinearGrid))
                return;
            CurvilinearGrid grid = (CurvilinearGrid)lyr;

            GridBlock block = (GridBlock)m_selectedObject;

            List<GridNode> lstNodes = new List<GridNode>();
            List<Spline> lstSpl = new List<Spline>();
            switch (block.Type)
            {
                case 1: // a row
                    for (int i = block.I1; i <= block.I2; i++)
                    {
                        GridNode pt = grid.Node(i, block.J1);
                        if (pt != null && pt.IsValid)
                        {
                            // The crossing line runs along index i from J1-3 to J1+3, three nodes
                            // on each side of the row. A node is kept only with its line, so
                            // lstNodes[k] and lstSpl[k] always belong together.
                            Spline spl = grid.GetSplineI(i, block.J1 - 3, block.J1 + 3);
                            if (spl != null)
                            {
                                lstNodes.Add(pt);
                                lstSpl.Add(spl);
                            }
                        }
                    }
                    break;
                case 2: // a column
                    for (int j = block.J1; j <= block.J2; j++)
                    {
                        GridNode pt = grid.Node(block.I1, j);
                        if (pt != null && pt.IsValid)
                        {
                            // For a column the crossing line runs along index j from I1-3 to I1+3.
                            Spline spl = grid.GetSplineJ(j, block.I1 - 3, block.I1 + 3);
                            if (spl != null)
                            {
                                lstNodes.Add(pt);
                                lstSpl.Add(spl);
                            }
                        }
                    }
                    break;
            }
            int splineCount = lstSpl.Count;
            if (splineCount == 0)
                return;

            for (int k = 0; k < splineCount; k++)
                ExtendSpline(lstSpl[k]);
            double[][] near = new double[splineCount][];
            double[][] inter = new double[splineCount][];
            double dist;
            double accumulateD;
            // The search starts at float.MaxValue. A candidate that misses any crossing line adds
            // double.MaxValue and so can never score below this start. The winner therefore
            // intersects every crossing line, which keeps the inter[j] reads below from meeting
            // null.
            double minD = float.MaxValue;
            Spline nearestSpl = null;
            for (int k = 0; k < m_layers.Count; k++)
            {
                if (m_layers[k] is SplineLayer)
                {
                    SplineLayer splLayer = (SplineLayer)m_layers[k];
                    // Every Spline object in every SplineLayer is scored, whether or not the layer
                    // is visible.
                    foreach (object obj in splLayer.Objects)
                    {
                        if (obj is Spline)
                        {
                            Spline spl = (Spline)obj;
                            accumulateD = 0;
                            for (int i = 0; i < splineCount; i++)
                            {
                                inter[i] = spl.Intersect(lstSpl[i]);
                                if (inter[i] != null)
                                    dist = lstNodes[i].Distance(inter[i][0], inter[i][1]);
                                else
                                    dist = double.MaxValue;
                                // Example: node-to-intersection distances 2, 1 and 4 give
                                // candidate A a score of 7. Distances 3, 3 and 3 give candidate B
                                // a score of 9, so A is kept.
                                accumulateD += dist;
                            }
                            if (minD > accumulateD)
                            {
                                minD = accumulateD;
                                nearestSpl = spl;
                                for(int j = 0; j < splineCount; j++) 
                                    near[j] = new double[] { inter[j][0], inter[j][1] };
                            }
                        }
                    }
                }
            }
            if (nearestSpl != null)
            {
                // Each node is moved to the point where the winning spline crosses that node's own
                // crossing line.
                for (int i = 0; i < splineCount; i++)
                    lstNodes[i].Assign(near[i][0], near[i][1]);

                grid.IsModified = true;
                grid.ReDraw();
                glControl1.Invalidate();
                m_Undo.Save(grid, ActionType.FitGridToNearestSpline);
            }
        }
        /// <summary>
        /// Uses the grid that owns the selected block, not the active layer. The block's index
        /// range is not passed; UpdateFlags(true) is called on that whole grid, and no undo step is
        /// saved.
        /// </summary>
        private void BlockActiveGridCells_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;

            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            grid.UpdateFlags(true);
            grid.IsModified = true;
            grid.ReDraw();
            glControl1.Invalidate();
        }
        private List<GridNode> GetSelectedNodes(GridBlock block, bool firstLine)
        {
            CurvilinearGrid grid = block.Grid;
            List<GridNode> lstNodes = new List<GridNode>();
            if (firstLine)
            {
                int[] lineIndex = block.GetFistLine();
                if (lineIndex == null)
                    return null;
                for (int m = lineIndex[0]; m <= lineIndex[2]; m++)
                {
                    for (int n = lineIndex[1]; n <= lineIndex[3]; n++)
                    {
                        GridNode node = grid.Nodes[m, n];
                        if (node.IsValid)
                            lstNodes.Add(node);
                    }
                }
            }
            else
            {
                for (int m = block.I1; m <= block.I2; m++)
                {
                    for (int n = block.J1; n <= block.J2; n++)
                    {
                        GridNode node = grid.Nodes[m, n];
                        if (node.IsValid)
                            lstNodes.Add(node);
                    }
                }
            }
            return lstNodes;
        }
        /// <summary>
        /// Returns two parallel arrays, X at index 0 and Y at index 1, in the order of
        /// GetSelectedNodes. For example, nodes (0,0), (1,2) and (3,5) give {{0,1,3},{0,2,5}}.
        /// Returns null for fewer than two valid nodes.
        /// </summary>
        private double[][] GetSelectedCoords(GridBlock block, bool firstLine)
        {
            List<GridNode> lstNodes = GetSelectedNodes(block, firstLine);
            if (lstNodes == null || lstNodes.Count < 2)
                return null;
            int nodeCount = lstNodes.Count;
            double[] X = new double[nodeCount];
            double[] Y = new double[nodeCount];
            for (int m = 0; m < nodeCount; m++)
            {
                X[m] = lstNodes[m].X;
                Y[m] = lstNodes[m].Y;
            }
            return new double[][] { X, Y };
        }
        /// <summary>
        /// Changes the spline in place by adding one extra control point before the first and one
        /// after the last, each continuing the end segment's direction and length. Example:
        /// (0,0),(1,0),(3,1) becomes (-1,0),(0,0),(1,0),(3,1),(5,2). Splines with fewer than two
        /// points are left as they are.
        /// </summary>
        private void ExtendSpline(Spline spl)
        {
            int count = spl.Count;
            if (count < 2)
                return;
            List<Point3D> lstPoints = new List<Point3D>();
            Point3D pt1 = spl.Controls[0];
            Point3D pt2 = spl.Controls[1];
            double dx = pt2.X - pt1.X;
            double dy = pt2.Y - pt1.Y;
            lstPoints.Add(new Point3D(pt1.X - dx, pt1.Y - dy));
            for (int i = 0; i < count; i++)
                lstPoints.Add(spl.Controls[i]);
            pt1 = spl.Controls[count - 2];
            pt2 = spl.Controls[count - 1];
            dx = pt2.X - pt1.X;
            dy = pt2.Y - pt1.Y;
            lstPoints.Add(new Point3D(pt2.X + dx, pt2.Y + dy));
            // The new list is built completely before the spline is cleared, because the loop
            // above still reads spl.Controls.
            spl.Clear();
            foreach (Point3D pt in lstPoints)
                spl.Add(pt);
        }
        /// <summary>
        /// Sets the elevation of the selected block's nodes to NaN, marking them as having no
        /// value. Unlike the interpolation handlers below, the upper corner is passed as I2, J2
        /// without adding one. The view is invalidated without a grid ReDraw, and m_bottomChanged
        /// is set whatever the returned count.
        /// </summary>
        private void DeleteBlockElevation_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            int n = GridInterp.AssignElevation(grid, block.I1, block.J1, block.I2, block.J2, double.NaN);
            glControl1.Invalidate();
            m_bottomChanged = true;
        }
        /// <summary>
        /// Opens the selection dialog on all valid nodes of the selected block, so one edit applies
        /// to the whole block.
        /// </summary>
        private void ModifyBlockElevation_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            // Clears the shared node selection first, so nodes from an earlier selection are not
            // edited as well.
            m_multiSel.Clear(false);
            // The dialog changes the nodes of the selection: every node of the block.
            for (int j = block.J1; j <= block.J2; j++)
                for (int i = block.I1; i <= block.I2; i++)
                    if (block.Grid.Node(i, j) is GridNode node && node.IsValid) m_multiSel.Add(node);

            frmModifySelection dlg = new frmModifySelection(m_multiSel);
            // RedrawLayers is attached to the dialog's OnModified event.
            dlg.OnModified += RedrawLayers;
            Utilities.SetControlCenter(this, dlg);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                CurvilinearGrid grid = block.Grid;
                // Bounds are recomputed before the colour scale takes the new minimum and maximum
                // Z, so the topography colours match the edited elevations.
                grid.UpdateBounds();
                grid.ReDraw();
                this.m_topoColor.SetLimits(grid.Bounds.Min.Z, grid.Bounds.Max.Z);
                glControl1.Invalidate();
                this.m_bottomChanged = true;
            }
        }
        /// <summary>
        /// The grid that owns the block builds scatter data from the block; the click's EventArgs
        /// are passed on unchanged.
        /// </summary>
        private void CreateXYZFromBlock_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            grid.CreateScatterData(block, e);
            glControl1.Invalidate();
        }
        /// <summary>
        /// Writes the outline of the selected block to a polygon file chosen by the user, tracing
        /// the edge nodes in index order and skipping missing or invalid nodes.
        /// </summary>
        private void ExportBlockOutline_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Polygon files (*.ldb;*.p2d)|*.ldb;*.p2d|All files|*.*";

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                GridBlock block = (GridBlock)m_selectedObject;
                CurvilinearGrid grid = block.Grid;
                Polyline3D polyline = new Polyline3D();
                // The perimeter is walked in four legs: row J1 from I1 to I2-1, column I2 from J1
                // to J2-1, row J2 from I2 down to I1+1, and column I1 from J2 down to J1+1. Each
                // corner appears once, and the ring is not closed by repeating the first point.
                // Example: block (0,0)-(2,1) gives (0,0),(1,0),(2,0),(2,1),(1,1),(0,1).
                for (int i = block.I1; i < block.I2; i++)
                {
                    GridNode nd = grid.Node(i, block.J1);
                    if (nd != null && nd.IsValid)
                        polyline.Add(new Point3D(nd.X, nd.Y, nd.Z));
                }
                int col = block.I2;
                for (int j = block.J1; j < block.J2; j++)
                {
                    GridNode nd = grid.Node(col, j);
                    if (nd != null && nd.IsValid)
                        polyline.Add(new Point3D(nd.X, nd.Y, nd.Z));
                }
                int row = block.I2;
                int topRow = block.J2;
                for (int i = row; i > block.I1; i--)
                {
                    GridNode nd = grid.Node(i, topRow);
                    if (nd != null && nd.IsValid)
                        polyline.Add(new Point3D(nd.X, nd.Y, nd.Z));
                }
                row = block.I1;
                for (int j = topRow; j > block.J1; j--)
                {
                    GridNode nd = grid.Node(row, j);
                    if (nd != null && nd.IsValid)
                        polyline.Add(new Point3D(nd.X, nd.Y, nd.Z));
                }

                // The extension is lowercased so ".LDB" and ".ldb" are treated alike. Any other
                // extension gets only the header line and the points.
                string filExt = Path.GetExtension(dlg.FileName).ToLower();
                using (StreamWriter sw = new StreamWriter(dlg.FileName))
                {
                    // The first line names the block's corner indices. An .ldb file then gets a
                    // "point count<TAB>2" line, and a .p2d file ends with a "*" line. Points are
                    // written as "X Y" with Z dropped.
                    sw.WriteLine("Block {0},{1}-{2},{3}", block.I1, block.J1, block.I2, block.J2);
                    if (filExt == ".ldb")
                        sw.WriteLine("{0}\t{1}", polyline.PointCount, 2);
                    foreach (Point3D pt in polyline.Points)
                        sw.WriteLine("{0} {1}", pt.X, pt.Y);
                    if (filExt == ".p2d")
                        sw.WriteLine("*");
                }
            }
        }
        private void InterpZI_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            int changed = GridInterp.InterpolateElevationI(grid, block.I1, block.J1, block.I2 + 1, block.J2 + 1);
            m_bottomChanged = changed > 0;
            grid.ReDraw();
            glControl1.Invalidate();
        }
        /// <summary>
        /// Same as InterpZI_Click, but it interpolates along the J direction.
        /// </summary>
        private void InterpZJ_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            int changed = GridInterp.InterpolateElevationJ(grid, block.I1, block.J1, block.I2 + 1, block.J2 + 1);
            m_bottomChanged = changed > 0;
            grid.ReDraw();
            glControl1.Invalidate();
        }
        private void ExtendZI_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            int changed = GridInterp.ExtendElevationI(grid, block.I1, block.J1, block.I2, block.J2);
            m_bottomChanged = changed > 0;
            grid.ReDraw();
            glControl1.Invalidate();
        }
        /// <summary>
        /// Same as ExtendZI_Click, but it extends along the J direction.
        /// </summary>
        private void ExtendZJ_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is GridBlock))
                return;
            GridBlock block = (GridBlock)m_selectedObject;
            CurvilinearGrid grid = block.Grid;
            int changed = GridInterp.ExtendElevationJ(grid, block.I1, block.J1, block.I2, block.J2);
            m_bottomChanged = changed > 0;
            grid.ReDraw();
            glControl1.Invalidate();
        }
        /// <summary>
        /// Toggles line drawing for the active curvilinear grid only; other layer types are
        /// ignored.
        /// </summary>
        private void ToggleGridLines(object sender, EventArgs e)
        {
            Layer lyr = GetActiveLayer(true);
            if (lyr is CurvilinearGrid)
            {
                CurvilinearGrid grid = (CurvilinearGrid)lyr;
                grid.IsLineVisible = !grid.IsLineVisible;
                grid.ReDraw();
                glControl1.Invalidate();
            }
        }
        /// <summary>
        /// The Tag is set only when a value is given, so items made without one keep a null Tag.
        /// The item is returned in case the caller needs to change it further.
        /// </summary>
        private ToolStripMenuItem AddMenuItem(ContextMenuStrip menu, string caption, EventHandler handler, object tag = null)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(caption, null, handler);
            if (tag != null)
                menuItem.Tag = tag;
            menu.Items.Add(menuItem);
            return menuItem;
        }
        /// <summary>
        /// Builds the node menu. Each item's Tag holds a code that gridNode_Click reads: 0
        /// deactivates the node, 1 activates it, 2 deactivates the cell, 3 activates it, 4 deletes
        /// the elevation and 5 edits it. Cell items depend on Active; node items depend on Flag
        /// being non-zero. The menu opens at pos relative to glControl1.
        /// </summary>
        private void ShowGridPointMenu(Point3D pt, Point pos)
        {
            if (!(m_selectedObject is GridNode))
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            GridNode selNode = (GridNode)m_selectedObject;
            if (selNode.Active)
                AddMenuItem(menu, "Deactive Grid Cell", gridNode_Click, 2);
            else
                AddMenuItem(menu, "Active Grid Cell", gridNode_Click, 3);
            if (selNode.Flag != 0)
            {
                AddMenuItem(menu, "Deactive Node", gridNode_Click, 0);
                AddMenuItem(menu, "Delete Bottom Elevation", gridNode_Click, 4);
                AddMenuItem(menu, "Modify Bottom Elevation", gridNode_Click, 5);
            }
            else
                AddMenuItem(menu, "Active Node", gridNode_Click, 1);

            menu.Show(this.glControl1, pos);
        }
        private void gridNode_Click(object sender, EventArgs e)
        {
            Layer lyr = GetActiveLayer(true);
            if (!(lyr is CurvilinearGrid) || !(m_selectedObject is GridNode))
                return;

            bool done = false;
            CurvilinearGrid grid = (CurvilinearGrid)lyr;
            GridNode selNode = (GridNode)m_selectedObject;
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            // Tags are stored as boxed ints by ShowGridPointMenu, and Convert.ToInt16 unboxes them
            // whatever their exact integer type.
            int m = System.Convert.ToInt16(menuItem.Tag);
            switch (m)
            {
                case 0: // deactive node
                    selNode.Flag = 0;
                    done = true;
                    m_Undo.Save(grid, ActionType.DeactiveNode);
                    break;
                case 1: // active node
                    selNode.Flag = 1;
                    done = true;
                    m_Undo.Save(grid, ActionType.ActiveNode);
                    break;
                case 2: // deactive grid
                    // A cell code of 0 marks the cell inactive and 5 marks it active, as set by
                    // cases 2 and 3.
                    selNode.Code = 0;
                    done = true;
                    m_Undo.Save(grid, ActionType.DeactiveGridCell);
                    break;
                case 3: // active grid
                    selNode.Code = 5;
                    done = true;
                    m_Undo.Save(grid, ActionType.ActiveGridCell);
                    break;
                case 4: // Delete Bottom Elevation
                    // Deleting the elevation is not saved to the undo stack, unlike cases 0 to 3.
                    selNode.Z = double.NaN;
                    done = true;
                    break;
                case 5: // Modify Bottom Elevation
                    // The single node is placed in the shared selection so the same dialog used
                    // for blocks can edit it. The grid is redrawn only if the dialog ends with OK.
                    m_multiSel.Clear(false);
                    m_multiSel.Add(selNode);
                    frmModifySelection dlg = new frmModifySelection(m_multiSel);
                    dlg.OnModified += RedrawLayers;
                    Utilities.SetControlCenter(this, dlg);
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        done = true;
                    break;
            }
            if (done)
            {
                grid.IsModified = true;
                grid.ReDraw();
                glControl1.Invalidate();
            }
        }
        /// <summary>
        /// Builds the polyline menu. Tags carry what each handler needs: the selected polyline, the
        /// clicked point pt, or 1/2 to choose inside or outside of the polygon. Node deletion and
        /// extraction are offered only when the active layer is a curvilinear grid. The profile
        /// view is offered only for transect or scatter layers, and the DEM/TIN profile item only
        /// when such a layer exists anywhere in m_layers.
        /// </summary>
        private void ShowPolylineMenu(Point3D pt, Point pos)
        {
            if ((m_selectedObject is Polyline3D))
            {
                Layer lyr = GetActiveLayer(true);
                ContextMenuStrip menu = new ContextMenuStrip();
                AddMenuItem(menu, "Properties", PolylineProperties_Click, m_selectedObject);
                AddMenuItem(menu, "Translate...", TranslatePolyline_Click, pt);
                AddMenuItem(menu, "Rotate...", RotatePolyline_Click, pt);
                AddMenuItem(menu, "Copy to a Spline Layer", CopyPolylineToSpline_Click, pt);
                AddMenuItem(menu, "Break Polyline", BreakPolyline_Click, pt);
                AddMenuItem(menu, "Delete Segment", DeleteSegment_Click, pt);
                AddMenuItem(menu, "Delete Polyline", DeletePolyline_Click, m_selectedObject);
                if (lyr is CurvilinearGrid)
                {
                    AddMenuItem(menu, "Delete Grid Nodes Inside the Selected Polygon", DeleteGridNodesUsingPolygon_Click, 1);
                    AddMenuItem(menu, "Delete Grid Nodes Outside the Selected Polygon", DeleteGridNodesUsingPolygon_Click, 2);
                }
                AddMenuItem(menu, "Delete Grid Elevations", DeleteGridElevationByPolyline_Click, pt);
                AddMenuItem(menu, "Interpolate Grid Elevations", InterpolateGridElevationByPolyline_Click, pt);
                if (lyr is CurvilinearGrid)
                {
                    AddMenuItem(menu, "Extract Grid Inside the Selected Polygon", ExtractGridNodesUsingPolygon_Click, 1);
                }
                if (lyr is TransectLayer || lyr is ScatterLayer)
                    AddMenuItem(menu, "View Cross-section Profile", ShowCrossSectionProfilePlot_Click, 0);
                bool hasDEM = m_layers.HasType(typeof(DemLayer));
                bool hasTIN = m_layers.HasType(typeof(TinLayer));
                if (hasDEM | hasTIN)
                    AddMenuItem(menu, "Show DEM or TIN Profiles", GetProfilesFromDEM_Click, 0);
                menu.Show(this.glControl1, pos);
            }
        }
        private void PolylineProperties_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is Polyline3D))
                return;

            Polyline3D line = (Polyline3D)m_selectedObject;
            // The dialog edits the selected polyline directly and is given the form's coordinate
            // system. After OK only an active OverlayLayer is redrawn.
            frmPolylineOptions dlg = new frmPolylineOptions(this, line, _coordSys);
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                Layer lyr = GetActiveLayer(true);
                if (lyr is OverlayLayer)
                {
                    OverlayLayer ovlay = (OverlayLayer)lyr;
                    lyr.ReDraw();
                    glControl1.Invalidate();
                }
            }
        }
        /// <summary>
        /// Rotates the selected polyline by the angle typed in, in degrees, with 0.000 offered as
        /// the default. Text that does not parse in the current culture, and an angle of zero,
        /// change nothing. A successful rotation marks the active layer modified and redraws it.
        /// </summary>
        private void RotatePolyline_Click(object sender, EventArgs e)
        {
            if (!(m_selectedObject is Polyline3D))
                return;
            Polyline3D line = (Polyline3D)m_selectedObject;
            double val = 0;
            string sVal = string.Format("{0:F3}", val);
            InputBoxResult result = EVRALIX.Common.SystemHelpers.InputBox.Show("Enter Rotation Angle (°): ", "Specify Rotation", sVal);
            if (result.ReturnCode == DialogResult.OK)
            {
                if (double.TryParse(result.Text.Trim(), out val) && val != 0)
                {
                    line.Rotate(val);
                    Layer lyr = GetActiveLayer(true);
                    lyr.IsModified = true;
                    lyr.ReDraw();
                    glControl1.Invalidate();
                }
            }
        }
    }
}
