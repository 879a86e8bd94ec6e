/*
 * Builds a gridded elevation model (DEM) from XYZ scatter files and writes it out in one of three
 * text grid formats. Adding or removing files calls UpdateFiles, which reads every file into
 * m_poly, rebuilds the X/Y extent and cell counts, and pushes them to the text boxes through
 * ShowValue. The calculator buttons only rewrite those text boxes from one another. Generate DEM
 * calls GetValue to pull edits back into the fields, reruns GenerateDEM when something changed or
 * m_ready is false, then passes the m_X/m_Y/m_Z grid to the writer chosen by the radio buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common;
using EVRALIX.Common.Mapping;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using Projection = EVRALIX.Common.Mapping.Projection;

namespace EVRALIX
{
    public partial class frmGenerateDEM : Form
    {
        /// <summary>
        /// Scatter data files in the order they were added; lstPoint is bound directly to this
        /// list.
        /// </summary>
        protected List<FileItem> m_files = new List<FileItem>();
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
        /// <summary>
        /// Inverse distance exponent handed to InterpolateZValue; 3.0 gives third-order weighting.
        /// </summary>
        protected double m_power = 3.0;
        /// <summary>
        /// Neighbour search half-width in cells, so radius 3 scans a 7 by 7 block of cells around
        /// each grid node.
        /// </summary>
        protected int m_radius = 3;
        /// <summary>
        /// Code for an empty node, written as NODATA_VALUE in ArcGIS output and compared against
        /// interpolated values when tracking the Z range.
        /// </summary>
        protected int m_Missing = -999;
        protected double m_DX = 250.0;
        protected double m_DY = 250.0;
        /// <summary>
        /// Extent starts inverted (min at MaxValue, max at MinValue) so the first point read
        /// replaces both bounds.
        /// </summary>
        protected double m_MinX = double.MaxValue;
        protected double m_MaxX = double.MinValue;
        protected double m_MinY = double.MaxValue;
        protected double m_MaxY = double.MinValue;
        protected float m_MinZ = float.MaxValue;
        protected float m_MaxZ = float.MinValue;
        /// <summary>
        /// One point list per readable file, rebuilt by UpdateFiles and consumed by GenerateDEM.
        /// </summary>
        protected List<List<Vector3>> m_poly = new List<List<Vector3>>();
        protected CoordinateSystem _coordSys = null;
        protected EFDC.Model m_model = null;
        protected int m_NX = 0;
        protected int m_NY = 0;
        protected double[] m_X; // grid points, on X
        protected double[] m_Y; // grid points, on Y         
        protected float[,] m_Z; // grid points, z values
        /// <summary>
        /// True once GenerateDEM has filled the grid for the current files and settings; any file
        /// change resets it so the next export regenerates.
        /// </summary>
        protected bool m_ready = false;

        public frmGenerateDEM(EFDC.Model model)
        {
            InitializeComponent();
            // Replaces the designer-assigned icon with the icon of the running executable.
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_model = model;
            SetToolTips();
        }
        /// <summary>
        /// Show value
        /// </summary>
        public void ShowValue()
        {
            // Before any file has been read, the extent fields still hold their inverted start
            // values, so the boxes show double.MaxValue and double.MinValue text.
            txtDX.Text = m_DX.ToString();
            txtDY.Text = m_DY.ToString();
            txtX1.Text = m_MinX.ToString();
            txtY1.Text = m_MinY.ToString();
            txtX2.Text = m_MaxX.ToString();
            txtY2.Text = m_MaxY.ToString();
            txtNX.Text = m_NX.ToString();
            txtNY.Text = m_NY.ToString();
        }
        /// <summary>
        /// Get Current Values
        /// </summary>
        /// <returns></returns>
        public bool GetValue()
        {
            // Copies text box values back into the fields and reports whether any of them changed,
            // which tells btnInterp_Click whether to regenerate the grid.
            double v;
            int iv;
            bool edited = false;

            // Text that fails to parse leaves the field as it was and is not counted as an edit.
            if ((double.TryParse(txtX1.Text, out v)) && (v != m_MinX))
            {
                m_MinX = v;
                edited = true;
            }
            if ((double.TryParse(txtY1.Text, out v)) && (v != m_MinY))
            {
                m_MinY = v;
                edited = true;
            }
            if ((double.TryParse(txtX2.Text, out v)) && (v != m_MaxX))
            {
                m_MaxX = v;
                edited = true;
            }
            if ((double.TryParse(txtY2.Text, out v)) && (v != m_MaxY))
            {
                m_MaxY = v;
                edited = true;
            }
            if ((double.TryParse(txtDX.Text, out v)) && (v != m_DX))
            {
                m_DX = v;
                edited = true;
            }
            if ((double.TryParse(txtDY.Text, out v)) && (v != m_DY))
            {
                m_DY = v;
                edited = true;
            }
            if ((int.TryParse(txtNX.Text, out iv)) && (iv != m_NX))
            {
                m_NX = iv;
                edited = true;
            }
            if ((int.TryParse(txtNY.Text, out iv)) && (iv != m_NY))
            {
                m_NY = iv;
                edited = true;
            }
            return edited;
        }
        /// <summary>
        /// update min/max of the data files
        /// re-calculate NX, NY
        /// </summary>
        public void UpdateFiles()
        {
            // Rereads every file from disk into m_poly and rebuilds the X/Y extent across all of
            // them.
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            // Clearing the lists and resetting the bounds here keeps points of removed files out
            // of m_poly and the extent.
            m_poly.Clear();
            m_MinX = double.MaxValue;
            m_MaxX = double.MinValue;
            m_MinY = double.MaxValue;
            m_MaxY = double.MinValue;
            foreach (FileItem f in m_files)
            {
                try
                {
                    // Opened with FileShare.ReadWrite so a file still held open by another program
                    // can be read.
                    using (StreamReader sr = new StreamReader(new FileStream(f.Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        List<Vector3> pList = new List<Vector3>();

                        while (!sr.EndOfStream)
                        {
                            string line = sr.ReadLine();
                            // A line is split on runs of spaces, tabs or commas. Only lines whose
                            // first three tokens parse as numbers become points, so headers and
                            // short lines are skipped.
                            string[] strChars = Regex.Split(line.Trim(), @"[\s,]+"); // seperated by ' ', or ','
                            if (strChars.Length > 2 && double.TryParse(strChars[0], out x) && double.TryParse(strChars[1], out y) && double.TryParse(strChars[2], out z))
                            {
                                // Coordinates are held as single-precision floats inside Vector3,
                                // while the extent is kept in double.
                                Vector3 p = new Vector3((float)x, (float)y, (float)z);
                                pList.Add(p);

                                if (m_MinX > x)
                                {
                                    m_MinX = x;
                                }
                                if (m_MinY > y)
                                {
                                    m_MinY = y;
                                }
                                if (m_MaxX < x)
                                {
                                    m_MaxX = x;
                                }
                                if (m_MaxY < y)
                                {
                                    m_MaxY = y;
                                }
                            }
                        } // while (!sr.EndOfStream)

                        m_poly.Add(pList);

                        // Runs once per file, so after the loop the counts reflect the extent of
                        // all files read so far. A cell size box that is not a number makes
                        // double.Parse throw, and the catch below reports it against this file.
                        m_DX = double.Parse(txtDX.Text);
                        m_DY = double.Parse(txtDY.Text);
                        // Truncates: an extent of 0 to 5100 with DX 250 gives (int)20.4 = 20
                        // cells.
                        m_NX = (int)((m_MaxX - m_MinX) / m_DX);
                        m_NY = (int)((m_MaxY - m_MinY) / m_DY);
                        ShowValue();
                        // Forces GenerateDEM to run again before the next export.
                        m_ready = false;
                    }
                }
                catch (Exception ex)
                {
                    // An unreadable file is reported and skipped, and the files after it are still
                    // read.
                    CommonLib.ShowReadWriteFileError(f.Path, ex, true);
                }
            }
        }
        /// <summary>
        /// Add scatter data file for interpolation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                // Lets the user pick several point files, adds them to m_files, then rereads all
                // files, asking for a projection first when the default projection is not in use.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Open Data File";
                dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                dlg.FilterIndex = 1;
                dlg.Multiselect = true;
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder();

                // A zone of 0 means the model sets no UTM zone, so one is derived from the
                // atmospheric boundary longitude and latitude.
                int utmz = m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone;
                if (utmz == 0) // model's projection default
                {
                    utmz = Projection.UtmZone(m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Atmospheric.Longitude, m_model.JsonInputData.boundary_conditions.TwoDBoundaries.Atmospheric.Latitude);
                }
                CoordinateSystem cc;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Each selected path is added as is, so picking the same file twice adds it
                    // twice and its points are read twice.
                    foreach (string file in dlg.FileNames)
                    {
                        m_files.Add(new FileItem(file));
                        m_ready = false; // need to re-generate the dem file
                    }
                    // Setting DataSource to null before reassigning makes the ListBox rebind and
                    // show the changed list.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_files;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }

                // This step also runs when the open dialog is cancelled, so the existing files are
                // reread either way.
                cc = Cartography.GetCoordSys(utmz);
                // Files are read into point lists directly with the default projection, or when the
                // projection dialog is shown and accepted.
                if (!Projection.ProjectionDefault) // ask for project if needed
                {
                    // When this dialog is cancelled, UpdateFiles is not called, and newly added
                    // files stay listed without their points in m_poly.
                    frmProjection frmProj = new frmProjection(cc, m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.Grid.ISWGS84);
                    Utilities.SetControlCenter(this, frmProj);
                    if (frmProj.ShowDialog() == DialogResult.OK)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        UpdateFiles();
                    }
                }
                else
                {
                    UpdateFiles();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Delete the selected file from the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelPoint_Click(object sender, EventArgs e)
        {
            // Walks the selection from the highest index down so each RemoveAt leaves the lower
            // indices valid. For rows 1 and 3, row 3 is removed first and row 1 still points at
            // the same file.
            for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int iSelect = lstPoint.SelectedIndices[i];
                m_files.RemoveAt(iSelect);
                m_ready = false;
            }
            lstPoint.DataSource = null;
            lstPoint.DataSource = m_files;
            lstPoint.Refresh();
            // Rereads the remaining files so the extent and cell counts shrink to fit them.
            UpdateFiles();
        }

        /// <summary>
        /// Interpolate from the points to the specified grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnInterp_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // GetValue must run first so the grid uses what is currently typed in the boxes.
            bool edited = GetValue();
            if (edited || !m_ready) // something changed
            {
                GenerateDEM(); // generate m_NX x m_NY table from interpolation
            }

            bool bOK = false;
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Export DEM";
            // Each format check below replaces this filter, so the file type offered follows the
            // checked output format.
            dlg.Filter = "ArcGIS Grid|*.asc";
            if (rdbTB2.Checked) dlg.Filter = "TB2 Grid|*.tb2";
            if (rdbArcGIS.Checked) dlg.Filter = "ArcGIS Grid|*.asc";
            if (rdbSurfer.Checked) dlg.Filter = "Surfer Grid|*.grd";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));

                // If the save dialog is cancelled, bOK stays false and no success message is
                // shown.
                if (rdbTB2.Checked) bOK = WriteTB2File(dlg.FileName);
                if (rdbArcGIS.Checked) bOK = WriteArcGIS(dlg.FileName);
                if (rdbSurfer.Checked) bOK = WriteSurfer(dlg.FileName);
            }
            if (bOK)
            {
                DialogService.Show("DEM file has been successfully generated to " + dlg.FileName, "DEM Generation", MessageBoxButtons.OK, MessageBoxIcon.None);
            }

            Cursor = Cursors.Default;
        }
        /// <summary>
        /// Lays out an m_NX by m_NY grid of nodes from the lower-left corner, bins every point into
        /// the cell it falls in, and interpolates each node from points within m_radius cells. Grid
        /// values land in m_X, m_Y and m_Z, and m_ready is set.
        /// </summary>
        public void GenerateDEM()
        {
            int ix, iy;
            double x = 0.0;
            double y = 0.0;

            // With a zero or negative count or cell size nothing is rebuilt, and the previous grid
            // and m_ready stay as they were. A writer called before any grid exists fails on the
            // null arrays, and its catch shows the error.
            if (m_NX <= 0 || m_NY <= 0 || m_DX <= 0.0 || m_DY <= 0.0) return;

            ICoordinateTransformation t = null;
            if (m_model != null) // convert to the model's coordinate system
            {
                try
                {
                    // A transformation is built only when the model's coordinate system can be
                    // created and differs from _coordSys. If it cannot be built, the error is
                    // ignored and t stays null.
                    CoordinateSystem cs = Cartography.GetCoordSys(m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone, m_model.Grid.ISWGS84 == 1);
                    if (cs != null && cs != _coordSys)
                    {
                        var fac = new CoordinateTransformationFactory();
                        t = fac.CreateFromCoordinateSystems(cs, _coordSys);
                    }
                }
                catch (Exception)
                {
                }
            }
            m_X = new double[m_NX];
            m_Y = new double[m_NY];
            m_Z = new float[m_NX, m_NY];
            for (int i = 0; i < m_NX; i++)
            {
                // Node i sits at MinX + i*DX. With MinX 0, DX 250 and NX 20, the nodes run from 0
                // to 4750.
                m_X[i] = m_MinX + i * m_DX;
            }
            for (int j = 0; j < m_NY; j++)
            {
                m_Y[j] = m_MinY + j * m_DY;
            }

            List<Vector3>[,] Cell = new List<Vector3>[m_NX, m_NY];
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    // Every node starts as -999 and every cell gets an empty list, so each cell
                    // can be read without a null check.
                    m_Z[i, j] = -999f;
                    Cell[i, j] = new List<Vector3>();
                }
            }
            for (int k = 0; k < m_poly.Count; k++)
            {
                for (int p = 0; p < m_poly[k].Count; p++)
                {
                    Vector3 point = m_poly[k][p];
                    x = point.X; y = point.Y;
                    (double xt, double yt) = Cartography.Transform(t, point.X, point.Y);
                    x = xt; y = yt;

                    if (x > m_MaxX || x < m_MinX || y > m_MaxY || y < m_MinY) continue;

                    // Truncation puts a point in the cell whose lower-left node is at or below it.
                    // A point exactly on MaxX gives an ix equal to NX when the extent divides
                    // evenly (5000/250 = 20), so the range test below drops it.
                    ix = (int)((x - m_MinX) / m_DX);
                    iy = (int)((y - m_MinY) / m_DY);

                    if (ix >= 0 && ix < m_NX && iy >= 0 && iy < m_NY)
                    {
                        if(Cell[ix,iy] == null) Cell[ix, iy] = new List<Vector3>();
                        // The point stored is the untransformed original, and the transformed x
                        // and y were used only to choose its cell.
                        Cell[ix, iy].Add(point);
                    }
                }
            }
            // Z range is reset so it is rebuilt from the nodes of this grid only.
            m_MinZ = float.MaxValue;
            m_MaxZ = float.MinValue;
            for (int i = 0; i < m_NX; i++)
            {
                for (int j = 0; j < m_NY; j++)
                {
                    // Gathers the raw coordinates of every point in the cells around node (i, j).
                    // n is how many entries of xs, ys and zs are filled.
                    int n = FindNeiboughPoints(i, j, out var xs, out var ys, out var zs, Cell, m_NX, m_NY, m_radius);

                    x = m_X[i]; y = m_Y[j];
                    (double xt, double yt) = Cartography.Transform(t, m_X[i], m_Y[j]);
                    x = xt; y = yt;

                    m_Z[i, j] = InterpolateZValue(xs, ys, zs, n, x, y, m_power, -999.0f);

                    // Nodes left at the missing value are left out of the Z range.
                    if (m_Z[i, j] != m_Missing)
                    {
                        if (m_MinZ > m_Z[i, j]) m_MinZ = m_Z[i, j];
                        if (m_MaxZ < m_Z[i, j]) m_MaxZ = m_Z[i, j];
                    }
                }
            }

            // Integrate with current model
            if (m_model != null && cbxIntegrate.Checked)
            {
                // Where the model returns a bottom elevation (not NaN) at a node, that value
                // replaces the interpolated one. m_MinZ and m_MaxZ were set before this step, so
                // they cover interpolated values only.
                for (int i = 0; i < m_NX; i++)
                {
                    for (int j = 0; j < m_NY; j++)
                    {
                        x = m_X[i]; y = m_Y[j];
                        (double xt, double yt) = Cartography.Transform(t, m_X[i], m_Y[j]);
                        x = xt; y = yt;
                        float v = m_model.GetBottom(x, y);
                        if (!float.IsNaN(v))
                        {
                            m_Z[i, j] = v;
                        }
                    }
                }
            }
            m_ready = true;
        }
        /// <summary>
        /// Writes NX and each node X, then NY and each node Y, then NX*NY on its own line. Z values
        /// follow one per line, with i changing fastest inside each j row.
        /// </summary>
        public bool WriteTB2File(string fileName)
        {
            try{
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("{0}, NX", m_NX);
                    for (int i = 0; i < m_NX; i++)
                    {
                        sw.WriteLine("{0} ", m_X[i]);
                    }
                    sw.WriteLine("{0}, NY", m_NY);
                    for (int j = 0; j < m_NY; j++)
                    {
                        sw.WriteLine("{0} ", m_Y[j]);
                    }
                    sw.WriteLine("{0}, NZ", (m_NX)*(m_NY));
                    for (int j = 0; j < m_NY; j++)
                    {
                        for (int i = 0; i < m_NX; i++)
                        {
                            sw.WriteLine("{0} ", m_Z[i, j]);
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Writes an ArcGIS ASCII grid that treats nodes as cell centres. The corner is placed half
        /// a cell below and left of the first node, and CELLSIZE takes only m_DX.
        /// </summary>
        public bool WriteArcGIS(string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("NCOLS {0}", m_NX);
                    sw.WriteLine("NROWS {0}", m_NY);
                    sw.WriteLine("XLLCORNER {0}", m_X[0] - 0.5 * m_DX);
                    sw.WriteLine("YLLCORNER {0}", m_Y[0] - 0.5 * m_DY);
                    sw.WriteLine("CELLSIZE {0}", m_DX);
                    sw.WriteLine("NODATA_VALUE {0}", m_Missing);
                    // Rows are written from the highest Y down, since ArcGIS ASCII grids list the
                    // northernmost row first.
                    for (int j = m_NY - 1; j >= 0; j--)
                    {
                        for (int i = 0; i < m_NX; i++)
                        {
                            sw.Write("{0} ", m_Z[i, j]);
                        }
                        sw.WriteLine();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Writes a Surfer DSAA text grid: node counts, X and Y limits widened by half a cell on
        /// each side, the Z range from GenerateDEM, then rows from the lowest Y upward.
        /// </summary>
        public bool WriteSurfer(string fileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(fileName))
                {
                    sw.WriteLine("DSAA");
                    sw.WriteLine("{0} {1}", m_NX, m_NY);
                    sw.WriteLine("{0} {1}", m_X[0] - 0.5 * m_DX, m_X[m_NX - 1] + 0.5 * m_DX);
                    sw.WriteLine("{0} {1}", m_Y[0] - 0.5 * m_DY, m_Y[m_NY - 1] + 0.5 * m_DY);
                    sw.WriteLine("{0} {1}", m_MinZ, m_MaxZ);
                    for (int j = 0; j < m_NY; j++)
                    {
                        for (int i = 0; i < m_NX; i++)
                        {
                            sw.Write("{0} ", m_Z[i, j]);
                        }
                        sw.WriteLine();
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }
        /// <summary>
        /// Find points nearby the specified grid point.
        /// Use 'radius' to control the allowable search range.
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="cells"></param>
        /// <param name="numX"></param>
        /// <param name="numY"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public int FindNeiboughPoints(int i, int j, out double[] x, out double[] y, out float[] z, List<Vector3>[,] cells, int numX, int numY, int radius = 3)
        {
            // The search window is clamped to the grid. With radius 3, node (0, 0) scans cells 0
            // to 3 in each direction, 16 cells, instead of 49.
            int Left = i - radius;
            int Right = i + radius;
            int Bottom = j - radius;
            int Top = j + radius;
            if (Left < 0) Left = 0;
            if (Bottom < 0) Bottom = 0;
            if (Right >= numX) Right = numX - 1;
            if (Top >= numY) Top = numY - 1;

            int cnt = 0;
            int maxCount = 500;
            // The output arrays start with 500 slots and may be longer than the count returned, so
            // callers must read only the first cnt entries.
            x = new double[maxCount];
            y = new double[maxCount];
            z = new float[maxCount];
            for (int iX = Left; iX <= Right; iX++)
            {
                for (int iY = Bottom; iY <= Top; iY++)
                {
                    for (int n = 0; n < cells[iX, iY].Count; n++)
                    {
                        if (cnt >= maxCount)
                        {
                            // When full, each array grows by another 500 slots and the values
                            // already gathered are copied into the new array before the next point
                            // is written.
                            maxCount += 500;
                            var tmpX = x; x = new double[maxCount];
                            if(tmpX != null) Array.Copy(tmpX,x,Math.Min(maxCount, tmpX.Length));
                            var tmpY = y; y = new double[maxCount];
                            if (tmpY != null) Array.Copy(tmpY, y, Math.Min(maxCount, tmpY.Length));
                            var tmpZ = z; z = new float[maxCount];
                            if (tmpZ != null) Array.Copy(tmpZ, z, Math.Min(maxCount, tmpZ.Length));
                        }
                        x[cnt] = cells[iX, iY][n].X;
                        y[cnt] = cells[iX, iY][n].Y;
                        z[cnt] = cells[iX, iY][n].Z;
                        cnt++;
                    }
                }
            }
            return cnt;
        }
        /// <summary>
        /// 3rd order inverse distance weighted interpolation
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="nPoints"></param>
        /// <param name="Xp">x location to interpolate</param>
        /// <param name="Yp">y location to interpolate</param>
        /// <param name="invertPower">interpolation power</param>
        /// <param name="missing">missing value code</param>
        /// <returns></returns>
        public float InterpolateZValue(double[] x, double[] y, float[] z, int nPoints, double Xp, double Yp, double invertPower = 3.0, float missing = -999f)
        {
            // Estimates a value at (Xp, Yp) as a weighted mean of the first nPoints samples, each
            // weighted by distance to the power -invertPower.
            if (nPoints == 0) return missing;

            double dx, dy, d;
            double small = 1.0e-8; // minimum distance allowed
            double dsum = 0d;
            double dw = 0d;
            for (int i = 0; i < nPoints; i++)
            {
                dx = x[i] - Xp;
                dy = y[i] - Yp;
                d = Math.Sqrt(dx * dx + dy * dy);
                // A sample within 1e-8 of the target returns its value directly, even if that
                // value is the missing code, which also avoids an infinite weight.
                if (d < small)
                {
                    return z[i];
                }
                else
                {
                    // Missing samples add no weight. For z 10 at d 1 and z 20 at d 2 with power 3,
                    // the weights are 1 and 0.125, giving (10 + 2.5) / 1.125 ≈ 11.11.
                    if (z[i] != missing)
                    {
                        double dy1 = Math.Pow(d, -invertPower);
                        dsum = dsum + z[i] * dy1;
                        dw = dw + dy1;
                    }
                }
            }

            // If every sample was missing, no weight accumulates and the missing code is returned.
            return (float)(dw > 0 ? dsum / dw : missing);
        }
        /// <summary>
        /// Set tooltip text for controls
        /// </summary>
        private void SetToolTips()
        {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.lstPoint, "List of data files will be used");
            tt.SetToolTip(this.btnAddPoint, "Add a XYZ scatter data file");
            tt.SetToolTip(this.btnDelPoint ,"Remove the selected XYZ scatter data file");
            tt.SetToolTip(this.btnInterp, "Generate DEM file from data files");
            tt.SetToolTip(this.btnClose, "Close this form without generating DEM");
            tt.SetToolTip(this.cbxIntegrate, "Check to synchronize the model's bottom elevation to the DEM file");
        }
        private void btnCalUR_Click(object sender, EventArgs e)
        {
            // Sets the upper-right corner from the lower-left corner, cell size and node count.
            // With x1 0, dx 250 and nx 21, x2 = 0 + 20*250 = 5000.
            double x1, y1, x2, y2, dx, dy;
            double.TryParse(txtX1.Text, out x1);
            double.TryParse(txtY1.Text, out y1);
            double.TryParse(txtDX.Text, out dx);
            double.TryParse(txtDY.Text, out dy);
            int nx, ny;
            int.TryParse(txtNX.Text, out nx);
            int.TryParse(txtNY.Text, out ny);
            // A box that fails to parse reads as 0, so both axes need at least two nodes and a
            // positive size, or neither box is changed.
            if (nx > 1 && dx > 0.0 && ny > 1 && dy > 0.0)
            {
                x2 = x1 + (nx - 1) * dx;
                y2 = y1 + (ny - 1) * dy;
                txtX2.Text = x2.ToString("F2");
                txtY2.Text = y2.ToString("F2");
            }
        }

        private void btnCalCellSize_Click(object sender, EventArgs e)
        {
            // Sets cell size so that nx nodes span the corners. 0 to 5000 with nx 21 gives 5000/20
            // = 250. Each axis is updated only when its extent is positive and it has more than
            // one node.
            double x1, y1, x2, y2, dx, dy;
            double.TryParse(txtX1.Text, out x1);
            double.TryParse(txtY1.Text, out y1);
            double.TryParse(txtX2.Text, out x2);
            double.TryParse(txtY2.Text, out y2);
            int nx, ny;
            int.TryParse(txtNX.Text, out nx);
            int.TryParse(txtNY.Text, out ny);
            dx = x2 - x1;
            if (dx > 0.0 && nx > 1)
            {
                dx = dx / (nx - 1);
                txtDX.Text = dx.ToString("F2");
            }
            dy = (y2 - y1);
            if (dy > 0.0 && ny > 1)
            {
                dy = dy / (ny - 1);
                txtDY.Text = dy.ToString("F2");
            }
        }

        private void btnCalCellCnt_Click(object sender, EventArgs e)
        {
            // Sets node counts from the corners and cell size, rounding to the nearest whole step
            // and adding one for the end node. 0 to 5000 with dx 250 gives (int)(20 + 0.5) + 1 =
            // 21.
            double x1, y1, x2, y2, dx, dy;
            int nx, ny;
            double.TryParse(txtX1.Text, out x1);
            double.TryParse(txtY1.Text, out y1);
            double.TryParse(txtX2.Text, out x2);
            double.TryParse(txtY2.Text, out y2);
            double.TryParse(txtDX.Text, out dx);
            double.TryParse(txtDY.Text, out dy);

            double w = x2 - x1;
            double h = y2 - y1;
            if (w > 0.0 && dx > 0.0)
            {
                nx = (int)(w / dx + 0.5) + 1;
                txtNX.Text = nx.ToString();
            }
            if (h > 0.0 && dy > 0.0)
            {
                ny = (int)(h / dy + 0.5) + 1;
                txtNY.Text = ny.ToString();
            }
        }
    }
}
