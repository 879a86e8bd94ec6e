/*
 * Edits a table of values held per grid cell and per layer, either by setting a constant, by
 * interpolating scattered data files, or by interpolating vertical profiles, optionally only for
 * cells inside polygons. A constructor loads cell coordinates and a working copy, m_Z, through
 * PopulateArrays. Apply reads one layer column at a time from m_Z, runs SetValues, InterpolateXYZ
 * or InterpolateProfile, and writes the result back. The OK button then assigns m_Z to m_Z_origin,
 * which Results and ResultsTX return. The add and remove buttons fill the data and polygon lists
 * read during Apply, and More sets the IDW power, neighbour count and quadrant count.
 */
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace EVRALIX.EE {
	public partial class frmInterpShellfish_EA : frmBase {

        /// <summary>
        /// Cell centre coordinates, indexed by cell in the same order as the rows of m_Z.
        /// </summary>
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Working values as m_Z[cell][layer]; Apply edits this array, never m_Z_origin directly.
        /// </summary>
        protected float[][] m_Z;
        /// <summary>
        /// The array handed back through Results; it becomes m_Z when OK is clicked.
        /// </summary>
        protected float[][] m_Z_origin;
        protected float[,] m_Z1;
        protected EFDC.Grid m_grid;
        /// <summary>
        /// Combine mode taken from the Tag of the chosen option button: 0 replace, 1 maximum, 2
        /// minimum.
        /// </summary>
        protected int m_method;
        protected int m_celcnt;
        protected int m_lyrcnt;
        protected float[] m_depth;
        /// <summary>
        /// Holds path strings in profile mode and loaded OverlayLayer objects otherwise; both kinds
        /// can coexist if the mode changes between additions.
        /// </summary>
        protected List<object> m_data = new List<object>();
        protected List<FileItem> m_files = new List<FileItem>();
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
        /// <summary>
        /// IDW settings passed to the interpolators; btnMore_Click can change all three.
        /// </summary>
        protected int m_quads = 8;
        protected int m_neighbours = 3;
        protected double m_power = 3;
        protected bool isZ1 = false;

        public frmInterpShellfish_EA()
		{
			InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            SetToolTips();
        }

        /// <summary>
        /// Grid path with jagged input: Z must have one row per grid cell, each at least grid.KC
        /// long.
        /// </summary>
        public frmInterpShellfish_EA(EFDC.Grid grid, float[][] Z) : this() {
            m_grid = grid;
            PopulateArrays(grid, Z);
        }
        /// <summary>
        /// Grid path with a rectangular input laid out as [cell, layer]; isZ1 records which shape
        /// was given.
        /// </summary>
        public frmInterpShellfish_EA(EFDC.Grid grid, float[,] Z1)
            : this()
        {
            m_grid = grid;
            isZ1 = true;
            PopulateArrays(grid, Z1);
        }
        /// <summary>
        /// Coordinate-only path with no grid; m_grid stays null.
        /// </summary>
        public frmInterpShellfish_EA(double[] X, double[] Y, float[][] Z)
            : this()
        {
            PopulateArrays(X, Y, Z);
        }

        public float[][] Results
        {
            get
            {
                return m_Z_origin;
            }
        }

        /// <summary>
        /// Returns m_Z_origin transposed to [layer, cell].
        /// </summary>
        public float[,] ResultsTX
        {
            get
            {
                return ResultsZ(m_Z_origin);
            }
        }
        /// <summary>
        /// Transposes Z[cell][layer] into Z1[layer, cell], sizing the layer dimension from the
        /// first row. For 3 cells with 2 layers the result is float[2,3]. A null row is skipped, so
        /// its column keeps zeros.
        /// </summary>
        private float[,] ResultsZ(float[][] Z)
        {
            float[,] Z1 = new float[Z[0].Length, Z.Length];
            for (int i = 0; i<Z.Length; i++)
            {
                if (Z[i] == null) continue;
                for (int j = 0; j<Z[i].Length; j++) Z1[j, i] = Z[i][j];
            }
            return Z1;
        }
        /// <summary>
        /// Copies the first KC values of each row into a new m_Z, so Apply works on a copy while
        /// m_Z_origin keeps the caller's array until OK. A null grid or Z leaves every field
        /// unchanged.
        /// </summary>
        public void PopulateArrays(EFDC.Grid grid, float[][] Z) {
            if (grid == null || Z == null) return;
            m_celcnt = Z.Length;
            m_lyrcnt = grid.KC;
            // Caps the single-layer selector at the layer count; its minimum is 1, so the chosen
            // layer index is Value - 1.
            nudLayer.Maximum = (Decimal)m_lyrcnt;
            m_X = new double[m_celcnt];
            m_Y = new double[m_celcnt];
            m_depth = new float[m_celcnt];
            m_Z_origin = Z;
            m_Z = new float[m_celcnt][];
            for (int i = 0; i < m_celcnt; i++) {
                m_X[i] = grid.Cells[i].Xc;
                m_Y[i] = grid.Cells[i].Yc;
                m_depth[i] = grid.Cells[i].Depth;
                m_Z[i] = new float[m_lyrcnt];
                Array.Copy(Z[i], m_Z[i], m_lyrcnt);
            }
        }
        /// <summary>
        /// Layer count comes from the second dimension of Z rather than grid.KC.
        /// </summary>
        public void PopulateArrays(EFDC.Grid grid, float[,] Z) {
            if (grid == null || Z == null) return;
            m_celcnt = Z.GetLength(0);
            m_lyrcnt = Z.GetLength(1);
            nudLayer.Maximum = m_lyrcnt;
            m_X = new double[m_celcnt];
            m_Y = new double[m_celcnt];
            m_depth = new float[m_celcnt];
            for (int i = 0; i < m_celcnt; i++) {
                var cell = grid.Cells[i];
                // A null cell keeps X, Y and depth at zero, but its row is still copied below.
                if (cell == null) continue;
                m_X[i] = cell.Xc;
                m_Y[i] = cell.Yc;
                m_depth[i] = cell.Depth;
            }
            m_Z = new float[m_celcnt][];
            for (int i = 0; i < m_celcnt; i++) {
                m_Z[i] = new float[m_lyrcnt];
                for (int j = 0; j < m_lyrcnt; j++) {
                    m_Z[i][j] = Z[i, j];
                }
            }
            // m_Z_origin is the same array as m_Z here, so Results sees edits from Apply even
            // before OK.
            m_Z_origin = m_Z;
        }
        /// <summary>
        /// X, Y and Z are stored by reference, only the values are copied into m_Z; the layer count
        /// comes from the first row, and nudLayer.Maximum is not set on this path.
        /// </summary>
        public void PopulateArrays(double[] X, double[] Y, float[][] Z) {
            m_X = X;
            m_Y = Y;
            m_Z_origin = Z;
            m_celcnt = Z.Length;
            m_lyrcnt = Z.Length > 0 ? Z[0].Length : 0;
            m_Z = new float[Z.Length][];
            for (int i = 0; i < Z.Length; i++) {
                m_Z[i] = new float[Z[i].Length];
                for (int j = 0; j < Z[i].Length; j++) {
                    m_Z[i][j] = Z[i][j];
                }
            }
        }

        /// <summary>
        /// The polygon file list is usable only while the inside-polygons option is chosen.
        /// </summary>
        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            groupBox5.Enabled = rdbRegions.Checked;
        }

        /// <summary>
        /// Data files are needed for the scatter and profile modes. Profile mode forces all layers
        /// and disables the single-layer choice, because InterpolateProfile always fills every
        /// layer.
        /// </summary>
        private void rdbFile_CheckedChanged(object sender, EventArgs e) {
            groupBox6.Enabled = rdbXYZ.Checked || rdbProfile.Checked;
            if (rdbProfile.Checked) {
                rdbAllLayer.Checked = true;
                rdbOneLayer.Enabled = false;
                nudLayer.Enabled = false;
            } else {
                rdbOneLayer.Enabled = true;
                nudLayer.Enabled = true;
            }
        }
        /// <summary>
        /// Shared by the three combine-mode buttons; the handler also fires for the button being
        /// unchecked, but the checked one raises its event too, so m_method ends on the chosen Tag.
        /// </summary>
        private void rdbReplace_CheckedChanged(object sender, EventArgs e) {
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
        }
        private void btnAddPoint_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog dlg = new OpenFileDialog {
                    Title = "Open Data File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    FilterIndex = 1,
                    Multiselect = true,
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                foreach (string path in dlg.FileNames) {
                    // In profile mode only the path is kept, and the file is read later in
                    // InterpolateProfile, which reads the path entries. Other modes load the
                    // layer now and also record the file in m_files, which the XYZ interpolation
                    // uses.
                    if (rdbProfile.Checked) {
                        m_data.Add(path);
                    } else {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(path, true);
                        m_data.Add(layer);
                        m_files.Add(new FileItem(path));
                    }
                }
                // Clearing DataSource first makes the list box rebind to the same list instance,
                // so new entries show.
                lstPoint.DataSource = null;
                lstPoint.DataSource = m_data;
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
            } catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAddLine_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog dlg = new OpenFileDialog {
                    Title = "Open Polygon File",
                    Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz",
                    FilterIndex = 1,
                    Multiselect = true,
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                foreach (string path in dlg.FileNames) {
                    OverlayLayer layer = new OverlayLayer();
                    layer.ReadFromFile(path, true);
                    m_polygons.Add(layer);
                }
                lstLine.DataSource = null;
                lstLine.DataSource = m_polygons;
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
            } catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelPoint_Click(object sender, EventArgs e) {
            // Walks selections from last to first so removing an item does not shift the indices
            // still to be processed.
            for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; i--) {
                int index = lstPoint.SelectedIndices[i];
                // m_files holds one entry per loaded layer, in the same order as those layers in m_data.
                if (m_data[index] is OverlayLayer) m_files.RemoveAt(m_data.Take(index).Count(d => d is OverlayLayer));
                m_data.RemoveAt(index);
            }
            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e) {
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--) {
                int index = lstLine.SelectedIndices[i];
                // Polygons are removed in reverse index order for the same reason as the data
                // list.
                m_polygons.RemoveAt(index);
            }
            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        private void btnInterp_Click(object sender, EventArgs e) {
            this.Cursor = Cursors.WaitCursor;
            float Z;
            // A value that fails to parse leaves Z at 0, since TryParse writes its out argument
            // either way.
            float.TryParse(txtLevel.Text, out Z);
            // With "all layers", each layer in turn is read as the source column and written back
            // to itself. Profiles fill every layer in one pass.
            int iChosen = rdbAllLayer.Checked ? 0 : (int)nudLayer.Value - 1;
            // Profile mode stops after the first pass, since InterpolateProfile writes every layer
            // of m_Z itself.
            int iLast = rdbAllLayer.Checked && !rdbProfile.Checked ? m_lyrcnt - 1 : iChosen;
            for (; iChosen <= iLast; iChosen++) {
            float[] cellZ = new float[m_celcnt];
            // Extracts the current layer column as a flat per-cell array for the 2D routines.
            for (int i = 0; i < m_celcnt; i++) cellZ[i] = m_Z[i][iChosen];

            Stopwatch sw = new Stopwatch();
            if (rdbConst.Checked) {
                // SetValues shows its own timing message on each pass.
                List<int> idxList = SetValues(cellZ, Z);
            } else if (rdbXYZ.Checked) {
                sw.Start();
                // cellZ is passed by reference, so the interpolated values come back in it; a
                // message follows each layer pass.
                List<int> idxList = InterpolateXYZ(ref cellZ, Z);
                sw.Stop();
                TimeSpan timeSpan = sw.Elapsed;
                DialogService.Show($"Modified {m_Z.Length} cells in a time (HH:MM:SS) of {timeSpan:hh\\:mm\\:ss\\.fff}!", EE_Config.ApplicationName());

            } else {
                // Profile interpolation needs the grid cells, so nothing runs on the
                // coordinate-only path.
                if (m_grid != null) {
                    sw.Start();
                    InterpolateProfile();
                    sw.Stop();
                    TimeSpan timeSpan = sw.Elapsed;
                    DialogService.Show($"Modified {m_Z.Length} cells in a time (HH:MM:SS) of {timeSpan:hh\\:mm\\:ss\\.fff}!", EE_Config.ApplicationName());
                }
            }
            // Writes the edited column back; profile mode already wrote into m_Z.
            if (!rdbProfile.Checked) {
                for (int i = 0; i < m_celcnt; i++) m_Z[i][iChosen] = cellZ[i];
            }
            }
            // OK becomes available only after at least one Apply.
            btnSave.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        private void btnSave_Click(object sender, EventArgs e) {
            // Commits the working values; the button's DialogResult then closes the form with OK.
            m_Z_origin = m_Z;
        }

        /// <summary>
        /// Runs Interpolation2D.SetValue on the layer column, limited to polygon cells when the
        /// region option is chosen and a null region list otherwise. The last argument differs from
        /// m_method: Maximum passes 2 and Minimum passes 1.
        /// </summary>
        public List<int> SetValues(float[] Z, float level) {
            List<int> idxList = null;
            int count = 0;
            List<OverlayLayer> regions = rdbRegions.Checked ? m_polygons : null;

            Stopwatch sw = new Stopwatch();
            sw.Start();
            switch (m_method) {
                case 0: // Replacement
                    idxList = Interpolation2D.SetValue(
                        m_X, m_Y, ref Z, regions, progressBar1, level, 0);
                    break;
                case 1: // Maximum
                    idxList = Interpolation2D.SetValue(
                        m_X, m_Y, ref Z, regions, progressBar1, level, 2);
                    break;
                case 2: // Minimum
                    idxList = Interpolation2D.SetValue(
                        m_X, m_Y, ref Z, regions, progressBar1, level, 1);
                    break;
            }
            sw.Stop();
            TimeSpan timeSpan = sw.Elapsed;
            DialogService.Show($"Modified {count} cells in a time (HH:MM:SS) of {timeSpan:hh\\:mm\\:ss\\.fff}!", EE_Config.ApplicationName());
            return idxList;
        }
        /// <summary>
        /// Interpolates m_files onto the grid cells with the stored quadrant, neighbour and power
        /// settings.
        /// </summary>
        public List<int> InterpolateXYZ(ref float[] data, float level) {
            List<int> idxList = null;
            List<OverlayLayer> regions = rdbRegions.Checked ? m_polygons : null;
            // Replace interpolates from the data files. Maximum and minimum interpolate into a copy
            // and keep the higher or the lower value of each cell.
            switch (m_method) {
                case 0: // Replacement
                    idxList = Interpolations.Interpolate(m_grid, ref data, m_files, regions, 
                        progressBar1, m_quads, m_neighbours, m_power);
                    break;
                case 1: { // Maximum
                    float[] dMax = (float[])data.Clone();
                    idxList = Interpolations.Interpolate(m_grid, ref dMax, m_files, regions, 
                        progressBar1, m_quads, m_neighbours, m_power);
                    // Example: a cell at 4 with an interpolated value of 6 keeps 6 here, while the
                    // minimum case below keeps 4.
                    for (int i = 0; i < data.Length; i++) data[i] = Math.Max(data[i], dMax[i]);
                    }
                    break;
                case 2: { // Minimum
                    float[] dMin = (float[])data.Clone();
                    idxList = Interpolations.Interpolate(m_grid, ref dMin, m_files, regions, 
                        progressBar1, m_quads, m_neighbours, m_power);
                    for (int i = 0; i < data.Length; i++) data[i] = Math.Min(data[i], dMin[i]);
                    }
                    break;
            }
            return idxList;
        }
        /// <summary>
        /// Marks cells whose centre lies inside any Polyline3D of the given layers, using m_X and
        /// m_Y in grid cell order. Other object types are ignored. If the list is null or has no
        /// polyline at all, every cell is marked valid, so the whole grid is used.
        /// </summary>
        private bool[] GetCells(List<OverlayLayer> polygons) {
            bool[] isValid = new bool[m_grid.Cells.Count];
            // Replaces the array allocated above with an all-false one of the same length.
            isValid = Enumerable.Repeat(false, m_grid.Cells.Count).ToArray();
            bool isPolygon = false;
            if (polygons != null) {
                foreach (OverlayLayer layer in polygons) {
                    foreach (object obj in layer.Objects) {
                        if (obj is Polyline3D) {
                            if (!isPolygon) isPolygon = true;
                            Polyline3D polyline = obj as Polyline3D;
                            for (int i = 0; i < m_grid.Cells.Count; i++) {
                                bool isPointInPolygon = PointInPolygon.CrossingsTest(
                                    new Point3D(m_X[i], m_Y[i], 0d), polyline.Points, false);
                                if (isPointInPolygon) {
                                    isValid[i] = true;
                                }
                            }
                        }
                    }
                }
            }
            if (!isPolygon) isValid = Enumerable.Repeat(true, m_grid.Cells.Count).ToArray();
            return isValid;
        }
        /// <summary>
        /// Builds profile uses cell by cell, then fills every layer of each valid cell by
        /// distance-weighted interpolation of the profiles at the cell centre. Cells outside the
        /// polygons are not written.
        /// </summary>
        public void InterpolateProfile() {
            // An empty value table means there are no cells to fill.
            if (m_Z.Length == 0) return;
            VerticalProfileData profileData = new VerticalProfileData();
            // Only path string entries are read, which is how profile mode fills m_data.
            foreach (string path in m_data.OfType<string>()) {
                profileData.ReadFromFile(path);
            }
            List<OverlayLayer> regions = rdbRegions.Checked ? m_polygons : null;
            bool[] isValid = GetCells(regions);

            // Clears any uses from earlier reads before they are rebuilt for this grid.
            profileData.ClearUses();
            int k = 0;
            foreach (Cell cell in m_grid.Cells) {
                foreach (VerticalProfile profile in profileData.Profiles) {
                    // A valid cell takes the first profile in the list; an invalid cell takes the
                    // first profile whose location lies inside that cell. The break stops after
                    // one match per cell.
                    if (isValid[k] || (!isValid[k] && cell.Contains(profile.X, profile.Y, false))) {
                        // With the standard vertical grid the use is keyed by zero-based cell
                        // index and depth; otherwise the cell and layer count are passed.
                        if (m_grid.ControlData.GridVertical.Option == EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard) {
                            profileData.AddUses(profile, m_grid, cell.ID - 1, cell.Depth);
                        } else {
                            profileData.AddUses(profile, m_grid, cell, m_grid.KC);
                        }
                        break;
                    }
                }
                k++;
            }
            // Must run after every AddUses call and before Interpolate.
            profileData.PrepareUses();
            // k above and i here both follow grid cell order, which must match the order of m_X,
            // m_Y and m_Z.
            for (int i = 0; i < m_celcnt; i++) {
                if (!isValid[i]) continue;
                for (int j = 0; j < m_lyrcnt; j++) {
                    // Every layer of each valid cell is filled from the profiles. The region
                    // choice decides which cells are valid.
                    m_Z[i][j] = (float)profileData.Interpolate(m_X[i], m_Y[i], j, m_power, m_neighbours);
                }
            }
        }
        
        /// <summary>
        /// Both layer option handlers set the same state, so either event keeps nudLayer in step
        /// with the selection.
        /// </summary>
        private void rdbAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }
        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            nudLayer.Enabled = rdbOneLayer.Checked;
        }

        /// <summary>
        /// Passes the three IDW settings to frmOptionView through the shared GenOpts fields and
        /// reads them back in the same order: power, neighbours, quadrants.
        /// </summary>
        private void btnMore_Click(object sender, EventArgs e)
        {
            int numOptions = 3;
            GenOpts.Caption = "Interpolation Options";
            GenOpts.nOpts = numOptions;
            GenOpts.Prompt = new string[numOptions];
            GenOpts.Def = new string[numOptions];
            GenOpts.DefToolTips = new string[numOptions];
            GenOpts.Prompt[0] = "Order of IDW Interpolation";GenOpts.Def[0] = m_power.ToString();
            GenOpts.Prompt[1] = "Number of Neighbour Points"; GenOpts.Def[1] = m_neighbours.ToString();
            GenOpts.Prompt[2] = "Number of Quadrants"; GenOpts.Def[2] = m_quads.ToString();
            
            frmOptionView frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // A value that fails to parse sets the field to 0, as TryParse writes its out
                // argument either way.
                double.TryParse(GenOpts.Def[0], out m_power);
                int.TryParse(GenOpts.Def[1], out m_neighbours);
                int.TryParse(GenOpts.Def[2], out m_quads);
            }
        }
        /// <summary>
        /// One ToolTip instance serves every control on the form.
        /// </summary>
        private void SetToolTips() {
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.rdbMesh, "All grid cells will be modified");
            toolTip.SetToolTip(this.rdbRegions, "Only grid cells inside polygons will be modified");
            toolTip.SetToolTip(this.rdbConst, "Modify with a constant value");
            toolTip.SetToolTip(this.txtLevel, "Value to set grid cells");
            toolTip.SetToolTip(this.rdbAllLayer, "All layers will be modified");
            toolTip.SetToolTip(this.rdbOneLayer, "Only specified layer will be modified");
            toolTip.SetToolTip(this.rdbProfile, "Modify with profile data from files");
            toolTip.SetToolTip(this.rdbXYZ, "Modify with data points from files");
            toolTip.SetToolTip(this.rdbReplace, "Update grid cells with interpolated values from data");
            toolTip.SetToolTip(this.rdbMax, "Update a grid cell only if the data is higher its value");
            toolTip.SetToolTip(this.rdbMin, "Update a grid cell only if the data is lower its value");
            toolTip.SetToolTip(this.lstLine, "List of polygon files for cell checking");
            toolTip.SetToolTip(this.btnAddLine, "Add a polygon file");
            toolTip.SetToolTip(this.btnDelLine, "Remove the selected polygon file");
            toolTip.SetToolTip(this.lstPoint, "List of data files will be used");
            toolTip.SetToolTip(this.btnAddPoint, "Add a XYZ scatter data file");
            toolTip.SetToolTip(this.btnDelPoint, "Remove the selected XYZ scatter data file");
            toolTip.SetToolTip(this.btnInterp, "Start processing for grid cells");
            toolTip.SetToolTip(this.btnSave, "Apply the changes to grid cells and return");
            toolTip.SetToolTip(this.btnClose, "Close this form without changing grid cells");
            toolTip.SetToolTip(this.btnMore, "Interpolation options");
        }
    }
}
