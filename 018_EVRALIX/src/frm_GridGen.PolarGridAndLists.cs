/*
 * Grid-generation form logic for polar-grid parameters, the drawing panel's context menu, grid
 * import and export, and the polygon and map overlay lists. The polar handlers copy values both
 * ways between the text boxes and the fields of a PolarGrid, then regenerate it and show the
 * resulting counts. The context menu saves the click position in m_pos, and ContextMenuItemClick
 * reads it back through each item's ActionMode tag. Imported grids are merged into m_grd_imp,
 * which then becomes the active grid. Loaded polygons go into m_polygons, which drives cell
 * typing, the polygon list box and, with the map layers, the shared m_bounds extent.
 */
namespace EVRALIX
{
    using EVRALIX.Common;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.Griding;
    using EVRALIX.Common.Mapping;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.ViewLayers;
    using ProjNet.CoordinateSystems;
    using ProjNet.CoordinateSystems.Transformations;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public partial class frm_GridGen : Form
    {
        /// <summary>
        /// Estimates the number of radial rings for a polar grid and writes it to txtPNR. It starts
        /// at aspect*maxR and shrinks the radius by a fixed factor until it drops to minR or below.
        /// Example: epsA=60, aspect=1, maxR=100, minR=10 gives tgA=tan(30°)≈0.577 and cf≈0.268, so
        /// the radii are 100, 26.8, 7.18 and the ring count is 2.
        /// </summary>
        private void btnCalPNumR_Click(object sender, EventArgs e)
        {
            double minR, maxR, epsA;
            // A text box that fails to parse leaves its value at 0, so an empty radius box is
            // caught by the size check below.
            double.TryParse(txtPDA.Text, out epsA);
            double.TryParse(txtPMinR.Text, out minR);
            double.TryParse(txtPMaxR.Text, out maxR);
            double aspect;
            double.TryParse(txtPAR.Text, out aspect);
            if (minR < 1e-3 || maxR < 1e-3)
            {
                DialogService.Show("The radius is too small!\nThe grid is not generated.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // With a non-positive angle step or maxR not above minR, the ring count is left
            // unchanged.
            if (epsA > 0 && maxR - minR > 0)
            {
                double tgA = Math.Tan(0.5 * epsA * Math.PI / 180.0);
                // For 0 < epsA < 90 this factor lies strictly between 0 and 1, so each ring is a
                // fixed fraction of the one outside it.
                double cf = (1.0 - tgA) / (1.0 + tgA);
                List<double> radialGridDis = new List<double>();
                double rgdj = aspect * maxR;
                radialGridDis.Add(rgdj);
                while (rgdj > minR) { rgdj = rgdj * cf; radialGridDis.Add(rgdj); }
                // The list holds the starting radius plus one entry per step, so the ring count is
                // one less than its length.
                int nRGrid = radialGridDis.Count - 1;
                txtPNR.Text = nRGrid.ToString();
            }
        }

        /// <summary>
        /// Handles a moved polar focal point; the event passes the new Point3D as its sender.
        /// </summary>
        private void OnPolarGridFocalMoved(object sender, EventArgs e)
        {
            if (sender is Point3D)
            {
                Point3D p = (Point3D)sender;
                txtPX0.Text = p.X.ToString("F3");
                txtPY0.Text = p.Y.ToString("F3");
                if (m_grid is PolarGrid)
                {
                    PolarGrid grd= m_grid as PolarGrid;
                    double.TryParse(txtPSA.Text, out grd.A1);
                    double.TryParse(txtPEA.Text, out grd.A2);
                    double.TryParse(txtPDA.Text, out grd.dA);
                    double.TryParse(txtPMinR.Text, out grd.R1);
                    double.TryParse(txtPMaxR.Text, out grd.R2);
                    double.TryParse(txtPAR.Text, out grd.Aspect);
                    grd.GenerateGrid();
                    // NX is shown as the angular count and NY as the radial count.
                    txtPNA.Text = grd.NX.ToString();
                    txtPNR.Text = grd.NY.ToString();
                    // R1 is written back from the grid after generation so the box shows the value
                    // the grid used.
                    txtPMinR.Text = grd.R1.ToString("F3");
                }
            }
        }

        /// <summary>
        /// Works the other way from OnPolarGridFocalMoved: the grid's current fields are pushed
        /// into the text boxes, and then the grid is regenerated and its counts shown.
        /// </summary>
        private void OnPolarGridControlUpdated(object sender, EventArgs e)
        {
            if (m_grid is PolarGrid)
            {
                PolarGrid grd = m_grid as PolarGrid;
                txtPSA.Text = grd.A1.ToString("F3");
                txtPEA.Text = grd.A2.ToString("F3");
                txtPDA.Text = grd.dA.ToString("F3");
                txtPMinR.Text = grd.R1.ToString("F3");
                txtPMaxR.Text = grd.R2.ToString("F3");
                txtPAR.Text = grd.Aspect.ToString("F3");
                grd.GenerateGrid();
                txtPNA.Text = grd.NX.ToString();
                txtPNR.Text = grd.NY.ToString();
            }
        }

        /// <summary>
        /// Rebuilds the panel's context menu on each call, so the items always match the selected
        /// grid type and whether a grid exists.
        /// </summary>
        public void ShowContextMenu(Point pos)
        {
            // Saved so ContextMenuItemClick can convert the click position to map coordinates once
            // an item is picked.
            m_pos = pos;
            m_menu.Items.Clear();
            AddContextMenuItem("View Full Extent", ActionMode.ViewFullExtent);
            if (rdbUniform.Checked)
            {
                AddContextMenuItem("Set Lower-Left Point", ActionMode.SetLowerLeft);
                AddContextMenuItem("Set Upper-Right Point", ActionMode.SetUpperRight);
            }
            else if (rdbExpanding.Checked)
            {
                AddContextMenuItem("Set Forcal Point", ActionMode.SetForcalPoint);
            }
            else if (rdbPolar.Checked)
            {
                AddContextMenuItem("Set Forcal Point", ActionMode.SetForcalPoint);
            }
            // Cell activation and flip/transpose items need an existing grid.
            if (m_grid != null)
            {
                AddContextMenuItem("Activate Grid Cell", ActionMode.ActiveGridCell);
                AddContextMenuItem("Deactivate Grid Cell", ActionMode.DeactiveGridCell);
                m_menu.Items.Add("-");
                AddContextMenuItem("Flip I", ActionMode.FlipI);
                AddContextMenuItem("Flip J", ActionMode.FlipJ);
                AddContextMenuItem("Tranpose I <-> J", ActionMode.TransposeIJ);
            }
            m_menu.Show(panel2, pos);
        }

        /// <summary>
        /// The ActionMode tag is what ContextMenuItemClick switches on, so the item text can change
        /// without affecting dispatch.
        /// </summary>
        private void AddContextMenuItem(string text, ActionMode tag)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, ContextMenuItemClick);
            item.Tag = tag;
            m_menu.Items.Add(item);
        }

        private void ContextMenuItemClick(object sender, EventArgs e)
        {
            Point3D pos;
            ActionMode tag = (ActionMode)(sender as ToolStripMenuItem).Tag;
            switch (tag)
            {
                case ActionMode.ViewFullExtent:
                    ViewFullExtent();
                    break;
                // One picked point fills the origin of both the expanding and the polar grid, so
                // switching grid type keeps the same focal point.
                case ActionMode.SetForcalPoint:
                    pos = m_view2d.FromScreen((PointF)m_pos);
                    txtEX0.Text = pos.X.ToString("F3");
                    txtEY0.Text = pos.Y.ToString("F3");
                    txtPX0.Text = pos.X.ToString("F3");
                    txtPY0.Text = pos.Y.ToString("F3");
                    break;
                // Corners are written to both the uniform and the expanding grid boxes for the
                // same reason.
                case ActionMode.SetLowerLeft:
                    pos = m_view2d.FromScreen((PointF)m_pos);
                    txtUX1.Text = pos.X.ToString("F3");
                    txtUY1.Text = pos.Y.ToString("F3");
                    txtEX1.Text = pos.X.ToString("F3");
                    txtEY1.Text = pos.Y.ToString("F3");
                    break;
                case ActionMode.SetUpperRight:
                    pos = m_view2d.FromScreen((PointF)m_pos);
                    txtUX2.Text = pos.X.ToString("F3");
                    txtUY2.Text = pos.Y.ToString("F3");
                    txtEX2.Text = pos.X.ToString("F3");
                    txtEY2.Text = pos.Y.ToString("F3");
                    break;
                // Flip and transpose change the grid in place and are followed by a redraw to show
                // the new I/J order.
                case ActionMode.FlipI:
                    if (m_grid != null)
                    {
                        m_grid.FlipI();
                        ReDraw();
                    }
                    break;
                case ActionMode.FlipJ:
                    if (m_grid != null)
                    {
                        m_grid.FlipJ();
                        ReDraw();
                    }
                    break;
                case ActionMode.TransposeIJ:
                    if (m_grid != null) { m_grid.Transpose(); ReDraw(); }
                    break;
            }
        }

        /// <summary>
        /// Recomputes corners and origins for all three grid types from the current extent, then
        /// derives cell size or start values and regenerates only the selected type. The handlers
        /// are called directly with null sender and args.
        /// </summary>
        public void UpdateGridBounds()
        {
            btnCalUPtLL_Click(null, null);
            btnCalEPtLL_Click(null, null);
            btnCalPPt0_Click(null, null);
            if (rdbUniform.Checked)
            {
                btnCalUCellSize_Click(null, null);
                btnGenerate_Click(null, null);
            }
            else if (rdbExpanding.Checked)
            {
                btnCalEStartSize_Click(null, null);
                btnGenerate_Click(null, null);
            }
            else if (rdbPolar.Checked)
            {
                btnCalPStartA_Click(null, null);
                btnGenerate_Click(null, null);
            }
            panel2.Invalidate();
        }

        /// <summary>
        /// Grows m_bounds so it covers min and max. When forced, all four edges are replaced, so
        /// the box becomes exactly min..max even if that shrinks it.
        /// </summary>
        public void UpdateBound(Point3D min, Point3D max, bool forced = false)
        {
            // The non-short-circuit | still evaluates the comparison, but the outcome depends only
            // on either side being true.
            if (m_bounds.Min.X > min.X | forced) m_bounds.Min.X = min.X;
            if (m_bounds.Min.Y > min.Y | forced) m_bounds.Min.Y = min.Y;
            if (m_bounds.Max.X < max.X | forced) m_bounds.Max.X = max.X;
            if (m_bounds.Max.Y < max.Y | forced) m_bounds.Max.Y = max.Y;
        }

        /// <summary>
        /// Applies each loaded polygon to the grid's cell types in list order, then redraws.
        /// </summary>
        private void btnSetCellType_Click(object sender, EventArgs e)
        {
            foreach (Polyline3D current in m_polygons.Objects)
            {
                m_grid.SetCellType(current);
            }
            ReDraw();
        }

        private void btnExportGrid_Click(object sender, EventArgs e)
        {
            // Export needs a grid with at least one cell in each direction.
            if (m_grid != null && m_grid.NX > 0 && m_grid.NY > 0)
            {
                string fileName = string.Empty;
                try
                {
                    SaveFileDialog ofdGrid = new SaveFileDialog();
                    {
                        ofdGrid.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid (*.grd)|*.grd|All Files (*.*)|*.*";
                    };
                    if (ofdGrid.ShowDialog(this) == DialogResult.OK)
                    {
                        // FilterIndex counts from 1, so only the first filter writes Grid+; any
                        // other choice, including All Files, writes a Delft3D .grd.
                        if (ofdGrid.FilterIndex == 1)
                        {
                            // The extension is forced to match the chosen format, whatever the
                            // user typed.
                            fileName = Path.ChangeExtension(ofdGrid.FileName, ".gpc");
                            m_grid.ExportGridPlus(fileName, m_grid.UTMZone);
                        }
                        else
                        {
                            fileName = Path.ChangeExtension(ofdGrid.FileName, ".grd");
                            m_grid.ExportToDelft3D(fileName);
                        }
                        if (!string.IsNullOrEmpty(fileName))
                            DialogService.Show("Grid has been exported successfully to\n" + fileName);
                    }
                }
                catch (Exception err)
                {
                    DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Imports grids chosen in frm_GridImport, merges them into m_grd_imp and makes that the
        /// active grid. The form's zone, coordinate system and label are then taken from the merged
        /// grid.
        /// </summary>
        private void btnImportGrids_Click(object sender, EventArgs e)
        {
            frm_GridImport gImp = new frm_GridImport();
            if (gImp.ShowDialog(this) == DialogResult.OK)
            {
                if (gImp.Grids.Count == 0) return;
                ImportGrids(gImp.Grids);
                UtmZone = m_grd_imp.UTMZone;
                SetGrid(m_grd_imp);
                // Forced, so the view extent is replaced by the imported grid's bounds instead of
                // being widened.
                m_bounds.Check(m_grid.Bounds, true);
                m_grd_imp.Ready = true;
                m_grd_imp.Controls = null;
                CoordSys = m_grd_imp.CoordSys;
                CoordSysType = m_grd_imp.ISWGS84;
                txtZone.Text = m_grd_imp.UTMZone.ToString();
                txbUtmZone.Text = Cartography.GetCoordSysType(CoordSysType,UtmZone,CoordSys);
                ViewFullExtent();
            }
        }

        /// <summary>
        /// Stacks the given grids along the J index into one RegularGrid that is as wide as the
        /// widest input. With more than one grid, 4 empty rows are left after each block. Example:
        /// grids of 10x5 and 8x3 cells give NX=10 and NY=5+4+3+4=16, with node arrays of 11x17. The
        /// first grid fills rows 0..5 and the second rows 9..12. The gap rows and any columns past
        /// a narrower grid keep code 0 and coordinate 0.
        /// </summary>
        public void ImportGrids(List<RegularGrid> grids)
        {
            double x, y;
            bool opa = chkSameProjection.Checked;
            bool hasBlock = grids.Count > 1;
            int seg = hasBlock ? 4 : 0;
            int ny = 0, nx = 0;
            for (int i = 0; i < grids.Count; i++)
            {
                if (nx < grids[i].NX) nx = grids[i].NX;
                ny += grids[i].NY + seg;
            }
                
            m_grd_imp = new RegularGrid();
            // The merged grid takes the form's projection first, so it is the target when a source
            // grid is reprojected below.
            m_grd_imp.UTMZone = UtmZone;
            m_grd_imp.ISWGS84 = CoordSysType;
            m_grd_imp.CoordSys = CoordSys;
            m_grd_imp.NX = nx;
            m_grd_imp.NY = ny;
            nx += 1; ny += 1;
            m_grd_imp.X = new double[nx, ny];
            m_grd_imp.Y = new double[nx, ny];
            m_grd_imp.Z = new double[nx, ny];
            m_grd_imp.Code = new byte[nx, ny];
            Array.Clear(m_grd_imp.Code, 0, nx * ny);
            Array.Clear(m_grd_imp.Z, 0, nx * ny);
            m_grd_imp.Bounds.Reset();
            
            int k = 0;
            for (int p = 0; p < grids.Count; p++)
            {
                bool hasZVal = grids[p].Z != null;
                ICoordinateTransformation coordTrans = null;
                // Each grid is handled on its own: when the form has a coordinate system, "same
                // projection" is unchecked and the merged grid has no spatial reference, the user
                // picks the source projection. Cancelling leaves that grid's coordinates
                // untransformed.
                if (CoordSys != null && !opa && !m_grd_imp.IsSpatialRef)
                {
                    frmProjection frmProj = new frmProjection(m_grd_imp.CoordSys, m_grd_imp.UTMZone, m_grd_imp.ISWGS84);
                    Utilities.SetControlCenter(this, frmProj);
                    if (frmProj.ShowDialog() == DialogResult.OK)
                    {
                        coordTrans = Cartography.GetCoordTrans(frmProj.CoordSys, m_grd_imp.CoordSys);
                    }
                }

                // Arrays are indexed [I, J], so source row i lands on merged row k+i at the same
                // column.
                for (int i = 0; i <= grids[p].NY; i++)
                    for (int j = 0; j <= grids[p].NX; j++)
                    {
                        x = grids[p].X[j, i];
                        y = grids[p].Y[j, i];
                        if (coordTrans != null) coordTrans.MathTransform.Transform(ref x, ref y);
                        m_grd_imp.X[j, k + i] = x;
                        m_grd_imp.Y[j, k + i] = y;
                        if (hasZVal) m_grd_imp.Z[j, k + i] = grids[p].Z[j, i];
                        m_grd_imp.Code[j, k + i] = grids[p].Code[j, i];
                        // Only nodes with a code from 1 to 8 widen the merged bounds, so inactive
                        // or gap nodes do not stretch the extent.
                        if (grids[p].Code[j, i] > 0 && grids[p].Code[j, i] < 9)
                            m_grd_imp.Bounds.Check(x, y, 0, false);
                    }
                // k moves past this block and its separator gap to the first row of the next
                // block.
                k += grids[p].NY + seg;
            }
            m_ready = true;
        }

        /// <summary>
        /// Merges grids like ImportGrids but uses a single grid object directly rather than copying
        /// it. Bounds come from each source grid's own Bounds, and the projection is settled once
        /// afterwards.
        /// </summary>
        public void ImportGridsOld(List<RegularGrid> grids)
        {
            if (grids.Count == 1)
            {
                m_grd_imp = grids[0];
                txtZone.Text = m_grd_imp.UTMZone.ToString();
            }
            else if (grids.Count > 1)
            {
                int ny = 0, nx = 0;
                for (int i = 0; i < grids.Count; i++)
                {
                    if (nx < grids[i].NX) nx = grids[i].NX;
                    ny += grids[i].NY + 4;
                }
                m_grd_imp = new RegularGrid();
                m_grd_imp.NX = nx;
                m_grd_imp.NY = ny;
                nx += 1; ny += 1;
                m_grd_imp.X = new double[nx, ny];
                m_grd_imp.Y = new double[nx, ny];
                m_grd_imp.Code = new byte[nx, ny];
                Array.Clear(m_grd_imp.Code, 0, nx * ny);
                int k = 0;
                for (int p = 0; p < grids.Count; p++)
                {
                    for (int i = 0; i <= grids[p].NY; i++)
                        for (int j = 0; j <= grids[p].NX; j++)
                        {
                            m_grd_imp.X[j, k + i] = grids[p].X[j, i];
                            m_grd_imp.Y[j, k + i] = grids[p].Y[j, i];
                            m_grd_imp.Code[j, k + i] = grids[p].Code[j, i];
                        }
                    k += grids[p].NY + 4;
                    m_grd_imp.Bounds.Check(grids[p].Bounds);
                }
            }
            m_ready = true;
            // With "same projection" checked, the form's settings are copied. Otherwise the user
            // picks a projection, which is kept only if the grid's bounds are valid coordinates in
            // it.
            if (chkSameProjection.Checked)
            {
                m_grd_imp.UTMZone = UtmZone;
                m_grd_imp.ISWGS84 = CoordSysType;
                m_grd_imp.CoordSys = CoordSys;
            }
            else
            {
                if (!m_grd_imp.IsSpatialRef)
                {
                    frmProjection frmProj = new frmProjection(m_grd_imp.CoordSys, m_grd_imp.UTMZone, m_grd_imp.ISWGS84);
                    Utilities.SetControlCenter(this, frmProj);
                    if (frmProj.ShowDialog() == DialogResult.OK)
                    {
                        if (Cartography.IsCoordinatesValid(m_grd_imp.Bounds.Min.X, m_grd_imp.Bounds.Min.Y,
                            m_grd_imp.Bounds.Max.X, m_grd_imp.Bounds.Max.Y, frmProj.CoordSys, frmProj.UtmZone))
                        {
                            m_grd_imp.UTMZone = frmProj.UtmZone;
                            m_grd_imp.ISWGS84 = frmProj.Type;
                            m_grd_imp.CoordSys = frmProj.CoordSys;
                        }
                        else
                        {
                            DialogService.Show("Grid coordinate system does not match with projection setting!",
                            "Error projection setting", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            // When the chosen projection fails, the grid's existing projection is
                            // checked too, and if that also fails the coordinate system is cleared
                            // and marked as none.
                            if (!Cartography.IsCoordinatesValid(m_grd_imp.Bounds.Min.X, m_grd_imp.Bounds.Min.Y,
                            m_grd_imp.Bounds.Max.X, m_grd_imp.Bounds.Max.Y, m_grd_imp.CoordSys, m_grd_imp.UTMZone))
                            {
                                CoordSys = null;
                                SetCoordSys(CoordSys);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the ISWGS84 flag of m_grd_imp from the kind of coordinate system: 1 for geographic
        /// and 3 for null. A projected system keeps flag 0 and gets a recomputed UTM zone only when
        /// the flag is already 0; otherwise it falls to the last branch, which sets 2 and zone 0. A
        /// null reaches the third test because both type checks are false for null.
        /// </summary>
        public void SetCoordSys(CoordinateSystem coordSys)
        {
            if (coordSys is GeographicCoordinateSystem)
            {
                m_grd_imp.ISWGS84 = 1;
            }
            else if (m_grd_imp.ISWGS84 == 0 && coordSys is ProjectedCoordinateSystem)
            {
                m_grd_imp.UTMZone = Cartography.GetUtmZone(m_grd_imp.UTMZone, coordSys);
            }
            else if (coordSys == null)
            {
                m_grd_imp.ISWGS84 = 3;
            }
            else
            {
                m_grd_imp.ISWGS84 = 2;
                m_grd_imp.UTMZone = 0;
            }               
        }

        /// <summary>
        /// Generates whichever grid type the radio buttons select; UpdateGridBounds also calls
        /// this.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            if (rdbUniform.Checked)
                GenerateUniformGrid();
            else if (rdbExpanding.Checked)
                GenerateExpandingGrid();
            else if (rdbPolar.Checked)
                GeneratePolarGrid();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads each chosen overlay file in the coordinate system of the current UTM zone and adds
        /// its polylines to m_polygons. A polyline with no name is named after its file. The view
        /// extent is then forced to the polygons' bounds and the grid bounds are recomputed.
        /// </summary>
        private void PolygonLoadFromFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofdGrid = new OpenFileDialog();
                {
                    ofdGrid.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                };
                if (ofdGrid.ShowDialog(this) == DialogResult.OK)
                {
                    CoordinateSystem cRef = Cartography.GetCoordSys(UtmZone, false);
                    foreach (string fileName in ofdGrid.FileNames)
                    {
                        OverlayLayer ovLayer = new OverlayLayer();
                        ovLayer.SetCoordSys(cRef, false);
                        ovLayer.ReadFromFile(fileName, false);
                        foreach (Polyline3D pll in ovLayer.Objects)
                        {
                            if (string.IsNullOrEmpty(pll.Name)) pll.Name = Path.GetFileNameWithoutExtension(fileName);
                            m_polygons.Add(pll);
                        }
                    }
                    // The form counts as ready only when at least one polygon is loaded.
                    m_ready = m_polygons.Objects.Count > 0;
                    // The DataSource is cleared before being set again so the list box rebinds and
                    // shows the added items.
                    lstPolygons.DataSource = null;
                    lstPolygons.DataSource = m_polygons.Objects;
                    m_bounds.Check(m_polygons.Bounds, true);
                    ViewFullExtent();
                    UpdateGridBounds();
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Exports only the selected list items that are Polyline3D objects; with none selected, no
        /// dialog opens.
        /// </summary>
        private void PolygonExportSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OverlayLayer lls = new OverlayLayer();
            foreach (object o in lstPolygons.SelectedItems)
            {
                if (o is Polyline3D)
                    lls.Add((Polyline3D)o);
            }
            if (lls.Count > 0)
            {
                string fileName = string.Empty;
                try
                {
                    SaveFileDialog ofdP2d = new SaveFileDialog();
                    {
                        ofdP2d.Filter = "P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|Mapinfo (*.mif)|*.mif|Shapefile (*.shp)|*.shp|KML files (*.kml;*.kmz)|*.kml;*.kmz|Point Scatter (XYZ) Data (*.xyz, *.txt, *.dat)|*.xyz;*.txt;*.dat|All Files (*.*)|*.*";
                    };
                    if (ofdP2d.ShowDialog(this) == DialogResult.OK)
                    {
                        fileName = ofdP2d.FileName;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            CoordinateSystem cRef = Cartography.GetCoordSys(UtmZone, false);
                            // The success message appears only when ExportToFile returns true.
                            bool opa = lls.ExportToFile(fileName, cRef);
                            if (opa)
                                DialogService.Show("Selected lines have been exported successfully to\n" + fileName);
                        }
                    }
                }
                catch (Exception err)
                {
                    DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Writes the whole polygon collection in the coordinate system of the current UTM zone.
        /// </summary>
        private void PolygonExportAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string fileName = string.Empty;
            try
            {
                SaveFileDialog ofdP2d = new SaveFileDialog();
                {
                    ofdP2d.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                };
                if (ofdP2d.ShowDialog(this) == DialogResult.OK)
                {
                    fileName = ofdP2d.FileName;
                    CoordinateSystem cRef = Cartography.GetCoordSys(UtmZone, false);
                    bool opa = m_polygons.ExportToFile(fileName, cRef);
                    if (opa)
                        DialogService.Show("All lines have been exported successfully to\n" + fileName);
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Removes the selected polygons from the collection, rebinds the list box and redraws the
        /// view.
        /// </summary>
        private void PolygonRemoveSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object o in lstPolygons.SelectedItems)
            {
                m_polygons.Objects.Remove(o);
            }
            lstPolygons.DataSource = null;
            lstPolygons.DataSource = m_polygons.Objects;
            ReDraw();
        }

        private void PolygonClearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            foreach (object o in lstPolygons.Items)
            {
                m_polygons.Objects.Remove(o);
            }
            lstPolygons.DataSource = null;
            lstPolygons.DataSource = m_polygons.Objects;
            ReDraw();
        }

        /// <summary>
        /// On right click, enables each menu item according to the list's contents before showing
        /// the polygon menu at the click position. Export All needs more than one item, while Clear
        /// All needs only one.
        /// </summary>
        private void lstPolygons_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListBox lb = (ListBox)sender;
                int count = lb.Items.Count;
                PolygonExportSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
                PolygonExportAllToolStripMenuItem.Enabled = count > 1;
                PolygonRemoveSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
                PolygonClearAllToolStripMenuItem.Enabled = count > 0;
                PolygonContextMenuStrip.Show(lb, e.Location);
            }
        }

        /// <summary>
        /// Adds each non-empty overlay file as a layer in the map list, read in the coordinate
        /// system of the current UTM zone. When polygons are loaded they keep control of the
        /// extent, so the map layers only trigger a redraw.
        /// </summary>
        private void MapAddFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofdGrid = new OpenFileDialog();
                {
                    ofdGrid.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                };
                if (ofdGrid.ShowDialog(this) == DialogResult.OK)
                {
                    CoordinateSystem cRef = Cartography.GetCoordSys(UtmZone, false);
                    foreach (string fileName in ofdGrid.FileNames)
                    {
                        OverlayLayer ovLayer = new OverlayLayer();
                        ovLayer.SetCoordSys(cRef, false);
                        ovLayer.ReadFromFile(fileName, false);
                        if (ovLayer.Objects.Count > 0)
                        {
                            lstMap.Items.Add(ovLayer);
                            // After the Add, Count < 2 means this is the only map layer, so it
                            // forces the bounds; later layers only widen them.
                            if (m_polygons.Count == 0)
                                m_bounds.Check(ovLayer.Bounds, lstMap.Items.Count < 2);
                        }
                    }
                    if (m_polygons.Count == 0) ViewFullExtent();
                    else ReDraw();
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
