/*
 * Keeps the form's shared extent (m_bounds) in step with loaded data, builds one combined grid
 * from imported grids, and handles export, polygon and map overlay lists, projection changes and
 * saving settings to an INI file. Overlay files are read into an OverlayLayer set to the
 * coordinate system for the current UtmZone, kept only when ResolveFileProjection accepts them,
 * then added to m_polygons or lstMap before m_bounds is widened and the view refreshed. Imported
 * grids are reprojected node by node and laid side by side in m_grd_imp. Projection handlers
 * return at once while m_settingProjection is set, otherwise they call SetProjection,
 * ComputeExtent and ReDraw in that order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.ComponentModel;
using System.Drawing.Imaging;
using Microsoft.Win32;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX
{
	public partial class frm_GridGeneration : Form
	{
        /// <summary>
        /// Updates the grid bounds
        /// </summary>
        public void UpdateGridBounds()
        {
            // The three corner handlers run for every grid type, but only the checked type then
            // recomputes its size or angle and regenerates. The handlers are called directly with
            // null sender and args, so they must not read either one.
            btnCalUPtLL_Click(null, null); // uniform grid
            btnCalEPtLL_Click(null, null); // expanding grid
            btnCalPPt0_Click(null, null); // polar grid
            // validate the potential grid changes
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
		
		// calculate the full extent
		public void UpdateBound(Point3D min, Point3D max, bool forced = false)
		{
			// Each edge only moves outward unless forced is set, in which case the given value
			// overwrites it. For example, with Min.X at 10, a min.X of 5 sets it to 5 and a min.X
			// of 20 leaves 10. Z is never touched.
			if(m_bounds.Min.X > min.X | forced)	m_bounds.Min.X = min.X;
			if(m_bounds.Min.Y > min.Y | forced)	m_bounds.Min.Y = min.Y;
			if(m_bounds.Max.X < max.X | forced)	m_bounds.Max.X = max.X;
			if(m_bounds.Max.Y < max.Y | forced)	m_bounds.Max.Y = max.Y;
		}

		#region Polygon Events
		private void btnSetCellType_Click(object sender, EventArgs e)
		{
            // Each polygon is passed to the grid in list order. m_grid is used with no null test,
            // so a grid must already exist.
            foreach (Polyline3D poly in m_polygons.Objects)
            {
                m_grid.SetCellType(poly);
            }
            ReDraw();
		}
		#endregion

		#region Grid Events
        private void btnExportGrid_Click(object sender, EventArgs e)
        {
            // Export runs only when the grid has at least one cell in each direction.
            if (m_grid != null && m_grid.NX > 0 && m_grid.NY > 0)
            {
                string fileNameNew = string.Empty;
                try
                {
                    SaveFileDialog dlgFile = new SaveFileDialog();
                    dlgFile.Filter = "Grid+ (*.gpc;*.cvl)|*.gpc;*.cvl|Delft3D RGF Grid (*.grd)|*.grd|All Files (*.*)|*.*";
                    if (dlgFile.ShowDialog(this) == DialogResult.OK)
                    {
                        // FilterIndex is 1-based. Every other choice, All Files included, takes
                        // the Delft3D branch and gets a .grd extension.
                        if (dlgFile.FilterIndex == 1) // GridPlus
                        {
                            // The user can cancel here, before any file is written. The projection
                            // is then applied to the grid so that the export uses its UTMZone.
                            if (!ConfirmProjectionBeforeExport())
                            {
                                return;
                            }
                            ApplyProjection(m_grid);
                            // ChangeExtension replaces whatever extension was typed, so a name
                            // ending in .cvl is written as .gpc.
                            fileNameNew = Path.ChangeExtension(dlgFile.FileName, ".gpc");
                            m_grid.ExportGridPlus(fileNameNew, m_grid.UTMZone);
                        }
                        else //Delft3D
                        {
                            fileNameNew = Path.ChangeExtension(dlgFile.FileName, ".grd");
                            m_grid.ExportToDelft3D(fileNameNew);
                        }
                        if (!string.IsNullOrEmpty(fileNameNew))
                        {
                            MessageBox.Show("Grid has been exported successfully to\n" + fileNameNew);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the dialog or in either exporter ends up here. A file that was
                    // partly written is left as it is.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnImportGrids_Click(object sender, EventArgs e)
        {
            // The import dialog supplies the grids and their file names as two parallel lists.
            frm_GridImport frmImport = new frm_GridImport();

            if (frmImport.ShowDialog(this) == DialogResult.OK)
            {
                if (frmImport.Grids.Count == 0) return;
                // ImportGrids returns false when no grid passed the projection check, and
                // m_grd_imp is then not rebuilt.
                if (!ImportGrids(frmImport.Grids, frmImport.FileNames)) return;

                // The combined grid becomes the current one before its bounds are merged into the
                // form extent.
                SetGrid(m_grd_imp);
                m_bounds.Check(m_grid.Bounds, true);
                m_grd_imp.Ready = true;
                // The grid is marked ready and its Controls are cleared before the view is fitted
                // to the full extent.
                m_grd_imp.Controls = null;

                ViewFullExtent();

            }
        }

        /// <summary>
        /// Works in two passes. The first asks for a projection for each grid and keeps only the
        /// accepted grids with their transforms. The second copies the kept grids into m_grd_imp,
        /// joined along its second index. Returns false, leaving m_grd_imp as it was, when no grid
        /// was accepted.
        /// </summary>
        public bool ImportGrids(List<RegularGrid> grids, List<string> fileNames = null)
        {
            bool sameProjection = chkSameProjection.Checked;
            FileProjectionAnswers projectionAnswers = new FileProjectionAnswers();
            List<RegularGrid> validGrids = new List<RegularGrid>();
            List<ICoordinateTransformation> validTransforms = new List<ICoordinateTransformation>();
            for (int i = 0; i < grids.Count; i++)
            {
                // Without a matching file name, the prompt names the grid by its 1-based position,
                // such as "Grid 2".
                string sourceName = fileNames != null && i < fileNames.Count ? fileNames[i] : "Grid " + (i + 1).ToString();
                //Use the first grid's projection for a fresh start only when it is a grid. This allows the person to add grids to overlays.
                bool useFirstGridAsSource = validGrids.Count == 0 && m_polygons.Count == 0 && lstMap.Items.Count == 0;
                // When the same-projection box is checked, one answers object is shared, so an
                // answer given for the first file applies to the rest. Otherwise each grid gets a
                // fresh one.
                FileProjectionAnswers answers = sameProjection ? projectionAnswers : new FileProjectionAnswers();
                // A null transform means the grid's coordinates are used as they are.
                if (ResolveGridProjection(sourceName, grids[i], useFirstGridAsSource, answers, out ICoordinateTransformation transform))
                {
                    validGrids.Add(grids[i]);
                    validTransforms.Add(transform);
                }
            }
            // Nothing is built when every grid was refused.
            if (validGrids.Count == 0) return false;
            grids = validGrids;
            // Source NX becomes the row count, taken as the largest, and source NY values are
            // summed into the column count, with 4 extra columns per grid when more than one is
            // joined. Example: grids of 10x20 and 12x30 give ny 12 and nx (20+4)+(30+4) = 58.
            bool joinGrids = grids.Count > 1;
            int removeNX = joinGrids ? 4 : 0;
            int nx = 0; int ny = 0;
            for (int i = 0; i < grids.Count; i++)
            {
                if (ny < grids[i].NX) ny = grids[i].NX;
                nx += grids[i].NY + removeNX;
            }

            // The combined grid takes the form's current projection, because every node is
            // converted into it below.
            m_grd_imp = new RegularGrid();
            m_grd_imp.UTMZone = UtmZone;
            m_grd_imp.CoordSysOpt = CoordSysType;
            m_grd_imp.CoordSys = CoordSys;
            m_grd_imp.NX = ny;
            m_grd_imp.NY = nx;

            // Cell counts become node counts, so the example's arrays are 13 by 59.
            ny++; nx++;
            m_grd_imp.X = new double[ny, nx];
            m_grd_imp.Y = new double[ny, nx];
            m_grd_imp.Z = new double[ny, nx];
            m_grd_imp.Code = new byte[ny, nx];
            // Nodes that no source grid fills keep Z 0 and code 0. These include the 3 columns
            // after each grid (21 to 23 in the example) and the rows past a shorter grid's NX.
            Array.Clear(m_grd_imp.Code, 0, ny * nx);
            Array.Clear(m_grd_imp.Z, 0, ny * nx);
            m_grd_imp.Bounds.Reset();
            double xp, yp;
            int ibeg = 0;
            for (int m = 0; m < grids.Count; m++)
            {
                bool hasZ = grids[m].Z != null;
                // Loops run to NX and NY inclusive because those are cell counts and the node
                // arrays hold one more.
                for (int j = 0; j <= grids[m].NY; j++)
                {
                    for (int i = 0; i <= grids[m].NX; i++)
                    {
                        xp = grids[m].X[i, j];
                        yp = grids[m].Y[i, j];
                        if (validTransforms[m] != null)
                        {
                            // The transform converts the point in place, so xp and yp hold target
                            // coordinates from here on.
                            validTransforms[m].MathTransform.Transform(ref xp, ref yp);
                        }
                        m_grd_imp.X[i, ibeg + j] = xp;
                        m_grd_imp.Y[i, ibeg + j] = yp;
                        if (hasZ)
                        {
                            // A grid without Z keeps the zeros set by the clear above.
                            m_grd_imp.Z[i, ibeg + j] = grids[m].Z[i, j];
                        }
                        m_grd_imp.Code[i, ibeg + j] = grids[m].Code[i, j];
                        // Only nodes with codes 1 to 8 extend the bounds, using their converted
                        // position, so other codes do not enlarge the extent.
                        if (grids[m].Code[i, j] > 0 && grids[m].Code[i, j] < 9)
                        {
                            m_grd_imp.Bounds.Check(xp, yp, 0, false);
                        }
                    }
                }
                // The next grid starts 4 columns past the last column index of this one, for
                // example at 24 after a grid with NY 20.
                ibeg += grids[m].NY + removeNX;
            }
            m_ready = true;
            return true;
        }

        /// <summary>
        /// Maps a coordinate system onto m_grd_imp, which must already exist. Geographic gives
        /// LatLong. Projected keeps Projected and updates the zone only when the grid is already
        /// Projected. Null gives Unknown, because the first two tests fail for null. Everything
        /// else, including a projected system when the option is not Projected, gives Custom with
        /// zone 0.
        /// </summary>
        public void SetCoordSys(CoordinateSystem coordSys)
        {
            if (coordSys is GeographicCoordinateSystem)
            {
                m_grd_imp.CoordSysOpt = CoordSysOpt.LatLong;
            }
            else if (m_grd_imp.CoordSysOpt == CoordSysOpt.Projected && coordSys is ProjectedCoordinateSystem)
            {
                m_grd_imp.UTMZone = Cartography.GetUtmZone(m_grd_imp.UTMZone, coordSys);
            }
            else if (coordSys is null)
            {
                m_grd_imp.CoordSysOpt = CoordSysOpt.Unknown;
            }
            else
            {
                m_grd_imp.CoordSysOpt = CoordSysOpt.Custom;
                m_grd_imp.UTMZone = 0;
            }
        }

        /// <summary>
        /// Builds the grid for whichever type radio is checked. Nothing happens when none is
        /// checked.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            if (rdbUniform.Checked)
            {
                GenerateUniformGrid();
            }
            else if (rdbExpanding.Checked)
            {
                GenerateExpandingGrid();
            }
            else if (rdbPolar.Checked)
            {
                GeneratePolarGrid();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
		}

		#endregion

		#region Polygon Events

		/// <summary>
		/// All selected files share one answers object, so projection answers can carry over
		/// between files in the same selection.
		/// </summary>
		private void PolygonLoadFromFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string fileName = null;
			try
			{
				OpenFileDialog dlgFile = new OpenFileDialog();
                dlgFile.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
				if (dlgFile.ShowDialog(this) == DialogResult.OK)
				{
                    List<RegularGrid> grids = new List<RegularGrid>();
                    FileProjectionAnswers answers = new FileProjectionAnswers();
                    foreach (string fname in dlgFile.FileNames)
                    {
                        // The current name is kept so that the error message can name the file
                        // that failed. Files read before it stay added.
                        fileName = fname; 
                        string ext = Path.GetExtension(fname).ToLower();

                        CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                        OverlayLayer overlay = new OverlayLayer();
                        // The overlay gets the target system before reading, and
                        // ResolveFileProjection then decides whether its lines are kept.
                        overlay.SetCoordSys(targetCoordSys);
                        overlay.ReadFromFile(fname);
                        if (ResolveFileProjection(fname, overlay, targetCoordSys, answers))
                        {
                            foreach (Polyline3D poly in overlay.Objects)
                            {
                                // Lines with no name take the file name without its extension, so
                                // they can be told apart in the list.
                                if (string.IsNullOrEmpty(poly.Name))
                                {
                                    poly.Name = Path.GetFileNameWithoutExtension(fname);
                                }
                                m_polygons.Add(poly);
                            }
                        }
                    }
                    // Ready only when at least one polygon is loaded.
                    m_ready = m_polygons.Objects.Count > 0;
                    // The list is the same instance, so the binding is cleared first to make the
                    // ListBox show the new items.
                    lstPolygons.DataSource = null;
                    lstPolygons.DataSource = m_polygons.Objects;
                    m_bounds.Check(m_polygons.Bounds, true);
                    ViewFullExtent();
                    // The corners and the selected grid are regenerated to fit the widened extent.
                    UpdateGridBounds();
				}
			}
			catch (Exception ex)
			{
                ShowLoadError(fileName, ex);
			}
		}

        private void PolygonExportSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OverlayLayer export = new OverlayLayer();
            foreach (object oS in lstPolygons.SelectedItems)
            {
                // Only Polyline3D items are copied. Anything else in the selection is skipped.
                if (oS is Polyline3D) export.Add(oS as Polyline3D);
            }
            if (export.Count > 0)
            {
                string fileName = string.Empty;
                try
                {
                    SaveFileDialog dlgFile = new SaveFileDialog();
                    dlgFile.Filter = "P2D Files (*.p2d)|*.p2d|Land Boundary (*.ldb)|*.ldb|Mapinfo (*.mif)|*.mif|Shapefile (*.shp)|*.shp|KML files (*.kml;*.kmz)|*.kml;*.kmz|Point Scatter (XYZ) Data (*.xyz, *.txt, *.dat)|*.xyz;*.txt;*.dat|All Files (*.*)|*.*";
                    if (dlgFile.ShowDialog(this) == DialogResult.OK)
                    {
                        fileName = dlgFile.FileName;
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                            export.SetCoordSys(targetCoordSys); // the lines are in it, as they were read
                            // When this returns false no message is shown, and the user gets no
                            // confirmation.
                            bool ret = export.ExportToFile(fileName, targetCoordSys);
                            if (ret)
                            {
                                MessageBox.Show("Selected lines have been exported successfully to\n" + fileName);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void PolygonExportAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string fileName = string.Empty;
			try
			{
				SaveFileDialog dlgFile = new SaveFileDialog();
                dlgFile.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
				if (dlgFile.ShowDialog(this) == DialogResult.OK)
				{
                    fileName = dlgFile.FileName;
                    CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                    // This sets the coordinate system on the shared polygon collection itself, not
                    // on a copy, and then writes every polygon, even when the list is empty.
                    m_polygons.SetCoordSys(targetCoordSys); // the lines are in it, as they were read
                    bool ret = m_polygons.ExportToFile(fileName, targetCoordSys);
                    if (ret)
					{
						MessageBox.Show("All lines have been exported successfully to\n" + fileName);
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void PolygonRemoveSelectedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Removes the selected objects from the bound list, then rebinds so the ListBox
			// matches the list.
			foreach (object oS in lstPolygons.SelectedItems)
			{
				m_polygons.Objects.Remove(oS);
			}
			lstPolygons.DataSource = null;
			lstPolygons.DataSource = m_polygons.Objects;
			ReDraw();
		}

		private void PolygonClearAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Removes every object shown in the list from the polygon collection.
			foreach (object oS in lstPolygons.Items)
			{
				m_polygons.Objects.Remove(oS);
			}
			lstPolygons.DataSource = null;
			lstPolygons.DataSource = m_polygons.Objects;
			ReDraw();
		}

		private void lstPolygons_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				ListBox lb = (ListBox)sender;
				int itemCount = lb.Items.Count;

				PolygonExportSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
				// Export All needs more than one item, so with exactly one item only Export
				// Selected is offered.
				PolygonExportAllToolStripMenuItem.Enabled = itemCount > 1;
				PolygonRemoveSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
				PolygonClearAllToolStripMenuItem.Enabled = itemCount > 0;
				PolygonContextMenuStrip.Show(lb, e.Location);
			}
		}

		#endregion

		#region Map Events
        /// <summary>
        /// Each file becomes one map overlay entry. Overlays with no objects, or whose projection
        /// was refused, are skipped.
        /// </summary>
        private void MapAddFilesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string fileName = null;
			try
			{
				OpenFileDialog dlgFile = new OpenFileDialog();
                dlgFile.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
				if (dlgFile.ShowDialog(this) == DialogResult.OK)
				{
                    FileProjectionAnswers answers = new FileProjectionAnswers();
                    foreach (string fname in dlgFile.FileNames)
					{
                        fileName = fname;
                        CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                        OverlayLayer overlay = new OverlayLayer();
                        overlay.SetCoordSys(targetCoordSys);
                        overlay.ReadFromFile(fname);
                        if (!ResolveFileProjection(fname, overlay, targetCoordSys, answers)) continue;
                        if (overlay.Objects.Count > 0)
                        {
                            lstMap.Items.Add(overlay);
                            if (m_polygons.Count == 0)
                            {
                                // Map overlays set the extent only while no polygons are loaded.
                                // The second argument is true only for the first overlay in the
                                // list, since Count is below 2 right after that add.
                                m_bounds.Check(overlay.Bounds, lstMap.Items.Count < 2);
                            }
                        }
					}
                    // With polygons loaded the view is only redrawn, so the polygons keep defining
                    // the extent.
                    if (m_polygons.Count == 0)
                    {
                        this.ViewFullExtent();
                    }
                    else
                    {
                        ReDraw();
                    }
                }
			}
			catch (Exception ex)
			{
                ShowLoadError(fileName, ex);
			}
		}

		private void MapExportAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
            OverlayLayer export = new OverlayLayer();
            // Lines from every overlay are merged into one layer, so they are written to a single
            // file.
            foreach (object oS in lstMap.Items)
            {
                if (oS is OverlayLayer)
                {
                    foreach (object pS in (oS as OverlayLayer).Objects)
                    {
                        if (pS is Polyline3D) export.Add(pS as Polyline3D);
                    }
                }
            }
            if (export.Count > 0)
            {
                string fileName = string.Empty;
                try
                {
                    SaveFileDialog dlgFile = new SaveFileDialog();
                    dlgFile.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                    if (dlgFile.ShowDialog(this) == DialogResult.OK)
                    {
                        fileName = dlgFile.FileName;
                        CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                        export.SetCoordSys(targetCoordSys); // the lines are in it, as they were read
                        bool ret = export.ExportToFile(fileName, targetCoordSys);
                        if (ret)
                        {
                            MessageBox.Show("All lines have been exported successfully to\n" + fileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void MapExportSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OverlayLayer export = new OverlayLayer();
            // Same merge as Export All, limited to the selected overlays.
            foreach (object oS in lstMap.SelectedItems)
            {
                if (oS is OverlayLayer)
                {
                    foreach (object pS in (oS as OverlayLayer).Objects)
                    {
                        if (pS is Polyline3D) export.Add(pS as Polyline3D);
                    }
                }
            }
            if (export.Count > 0)
            {
                string fileName = string.Empty;
                try
                {
                    SaveFileDialog dlgFile = new SaveFileDialog();
                    dlgFile.Filter = "Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d|All Files (*.*)|*.*";
                    if (dlgFile.ShowDialog(this) == DialogResult.OK)
                    {
                        fileName = dlgFile.FileName;
                        CoordinateSystem targetCoordSys = Cartography.GetCoordSys(UtmZone);
                        export.SetCoordSys(targetCoordSys); // the lines are in it, as they were read
                        bool ret = export.ExportToFile(fileName, targetCoordSys);
                        if (ret)
                        {
                            MessageBox.Show("Selected lines have been exported successfully to\n" + fileName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

		private void MapRemovedSelectedToolStripMenuItem_Click(object sender, EventArgs e)
		{
            ListBox.SelectedIndexCollection indices = lstMap.SelectedIndices;
            // Removal runs from the highest selected index down, so each RemoveAt leaves the
            // remaining lower indices valid.
            for (int i = indices.Count - 1; i >= 0; i--)
            {
                lstMap.Items.RemoveAt(indices[i]);
            }
			ReDraw();
		}

		private void MapClearAllToolStripMenuItem_Click(object sender, EventArgs e)
		{
            // Clears from the end, removing one item at a time.
            for (int i = lstMap.Items.Count - 1; i >= 0; i--)
            {
                lstMap.Items.RemoveAt(i);
            }
            ReDraw();
		}

		private void lstMap_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
                ListBox lb = (ListBox)sender;
				int itemCount = lb.Items.Count;

                MapToggleSelectedOnOffToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;    
                MapExportSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
                // As in the polygon list, Export All needs at least two overlays.
                MapExportAllToolStripMenuItem.Enabled = itemCount > 1;
                MapRemovedSelectedToolStripMenuItem.Enabled = lb.SelectedIndex >= 0;
                MapClearAllToolStripMenuItem.Enabled = itemCount > 0;
                MapContextMenuStrip.Show(lb, e.Location);
			}
		}
		#endregion

		#region Form Events
		private void frm_GridGeneration_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			CommonLib.ShowHelp(this);
		}

		private void frm_GridGeneration_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Marked handled so that the help request does not pass on to parent controls.
			Control ctrl = (Control)sender; CommonLib.ShowHelp(this); hlpevent.Handled = true;
		}
		#endregion

        #region Projection Events

        private void txtZone_TextChanged(object sender, EventArgs e)
        {
            // Set while SetProjection updates the controls, so this stops the handler from acting
            // on its own change.
            if (m_settingProjection) return;
            // Text that does not parse as an integer is ignored. A nonzero zone forces Projected,
            // while zero keeps the current type. For example, "17" gives Projected with
            // GetCoordSys(17, false).
            if (int.TryParse(txtZone.Text, out int utmZone))
            {
                CoordSysOpt coordSysType = utmZone != 0 ? CoordSysOpt.Projected : CoordSysType;
                CoordinateSystem newCoordSys;
                if (coordSysType == CoordSysOpt.Custom)
                {
                    // A custom system is kept as it is, since it cannot be rebuilt from a zone
                    // number.
                    newCoordSys = CoordSys;
                }
                else
                {
                    newCoordSys =  Cartography.GetCoordSys(utmZone, coordSysType == CoordSysOpt.LatLong);

                }
                SetProjection(newCoordSys, utmZone, coordSysType);
                ComputeExtent();
                ReDraw();
            }
        }

        private void chkGeoCoords_CheckedChanged(object sender, EventArgs e)
        {
            if (m_settingProjection) return;
            // Switches between LatLong and Projected for the current zone and rebuilds the system
            // to match.
            CoordSysOpt newType = chkGeoCoords.Checked ? CoordSysOpt.LatLong : CoordSysOpt.Projected;
            SetProjection(Cartography.GetCoordSys(UtmZone, newType == CoordSysOpt.LatLong), UtmZone, newType);
            ComputeExtent();
            ReDraw();
        }

        private void btnDefine_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current system, zone and type and is centred on this form.
            frmProjection frmProj = new frmProjection(CoordSys, UtmZone, CoordSysType);
            frmProj.StartPosition = FormStartPosition.CenterParent;
            Common.Utilities.SetControlCenter(this, frmProj);
            if (frmProj.ShowDialog(this) == DialogResult.OK)
            {
                SetProjection(frmProj.CoordSys, frmProj.UtmZone, frmProj.CoordSysOpt);
            }
            // The import button follows the import radio whether or not the dialog was accepted.
            btnImportGrids.Enabled = rdbImportGrid.Checked;
        }


        #endregion

        #region Control files
        public void SaveGridSettings(string filePath)
        {
            //added 10/28/16, for V3.0, control file to INI file
            using (IniFile inif = new IniFile(filePath))
            {
                // Grid section
                string section = "General";

                // type 
                if (rdbExpanding.Checked)
                {
                    // Type is 2 for expanding and 1 for polar, and 0 when uniform or when no type
                    // radio is checked.
                    inif.WriteInteger(section, "Type", 2);
                }
                else if (rdbPolar.Checked)
                {
                    inif.WriteInteger(section, "Type", 1);
                }
                else
                {
                    inif.WriteInteger(section, "Type", 0);
                }
                inif.WriteInteger(section, "UTMZone", UtmZone);
                inif.WriteInteger(section, "CoordSysType", (int)CoordSysType);
                if(CoordSys != null)
                {
                    // The projection is stored as WKT through a cast to the ProjNet Info type. No
                    // key is written when no system is set.
                    inif.WriteString(section, "Projection", ((ProjNet.CoordinateSystems.Info)CoordSys).WKT);
                }

                // uniform grid parameters
                if (m_grd_rec != null)
                { 
                    // The counts from the boxes are written, while the grid keeps those of its nodes
                    // (none for a grid never generated), so it still draws when its option is chosen.
                    int nx = m_grd_rec.NX, ny = m_grd_rec.NY;
                    // Loads the box values into m_grd_rec so that they are what gets written. The
                    // node counts saved above are put back once writing ends.
                    GetUniformGridParameters();

                    // verify no null values
                    if(m_grd_rec.LL == null) m_grd_rec.LL = new Point3D(0, 0, 0);
                    // Unset corners are written as zeros rather than failing.
                    if (m_grd_rec.UR == null) m_grd_rec.UR = new Point3D(0, 0, 0);

                    // uniform grid section

                    // corners
                    section = "UniformGrid";
                    inif.WriteDouble(section, "LL.X", m_grd_rec.LL.X);
                    inif.WriteDouble(section, "LL.Y", m_grd_rec.LL.Y);
                    inif.WriteDouble(section, "UR.X", m_grd_rec.UR.X);
                    inif.WriteDouble(section, "UR.Y", m_grd_rec.UR.Y);

                    inif.WriteInteger(section, "NX", m_grd_rec.NX);
                    inif.WriteInteger(section, "NY", m_grd_rec.NY);

                    inif.WriteDouble(section, "DX", m_grd_rec.DX);
                    inif.WriteDouble(section, "DY", m_grd_rec.DY);

                    inif.WriteDouble(section, "Rotation", m_grd_rec.Rotation);
                    m_grd_rec.NX = nx; m_grd_rec.NY = ny;
                }


                // polar grid parameters
                if (m_grd_pol != null)
                { 
                    // Same save and restore of counts as the uniform grid. PNA and PNR take NX and
                    // NY but are written as doubles.
                    int nx = m_grd_pol.NX, ny = m_grd_pol.NY;
                    GetPolarGridParameters();
                    // radial grid section

                    section = "RadialGrid";
                        
                    inif.WriteDouble(section, "FP.X", m_grd_pol.Center.X); // optional
                    inif.WriteDouble(section, "FP.Y", m_grd_pol.Center.Y); // optional

                    inif.WriteDouble(section, "RMin", m_grd_pol.R1);
                    inif.WriteDouble(section, "RMax", m_grd_pol.R2);

                    inif.WriteDouble(section, "AMin", m_grd_pol.A1);
                    inif.WriteDouble(section, "AMax", m_grd_pol.A2);
                    inif.WriteDouble(section, "AInc", m_grd_pol.dA); // optional
                    inif.WriteDouble(section, "Aspect", m_grd_pol.Aspect); // optional

                    inif.WriteDouble(section, "PNA", m_grd_pol.NX);
                    inif.WriteDouble(section, "PNR", m_grd_pol.NY);
                    m_grd_pol.NX = nx; m_grd_pol.NY = ny;

                }

                // expanding grid parameters
                if (m_grd_ext  != null)
                {
                    // The expanding grid's counts are saved first, then taken from the boxes,
                    // written and restored. LL and UR are written without a null test.
                    int nx = m_grd_ext.NX, ny = m_grd_ext.NY;
                    GetExpandingGridParameters();

                    // expanding grid section

                    section = "TelescopingGrid";

                    inif.WriteDouble(section, "LL.X", m_grd_ext.LL.X);
                    inif.WriteDouble(section, "LL.Y", m_grd_ext.LL.Y);
                    inif.WriteDouble(section, "UR.X", m_grd_ext.UR.X);
                    inif.WriteDouble(section, "UR.Y", m_grd_ext.UR.Y);

                    inif.WriteDouble(section, "FP.X", m_grd_ext.Center.X); // optional
                    inif.WriteDouble(section, "FP.Y", m_grd_ext.Center.Y); // optional

                    inif.WriteInteger(section, "NX", m_grd_ext.NX);
                    inif.WriteInteger(section, "NY", m_grd_ext.NY);

                    inif.WriteDouble(section, "DxMin", m_grd_ext.MinDX); // optional
                    inif.WriteDouble(section, "DxMax", m_grd_ext.MaxDX); // optional
                    inif.WriteDouble(section, "DxFac", m_grd_ext.FactorX); // optional

                    inif.WriteDouble(section, "DyMin", m_grd_ext.MinDY); // optional
                    inif.WriteDouble(section, "DyMax", m_grd_ext.MaxDY); // optional
                    inif.WriteDouble(section, "DyFac", m_grd_ext.FactorY); // optional

                    inif.WriteDouble(section, "Rotation", m_grd_ext.Rotation); // optional
                    m_grd_ext.NX = nx; m_grd_ext.NY = ny;

                }
            }
        }
        #endregion


    }
}
