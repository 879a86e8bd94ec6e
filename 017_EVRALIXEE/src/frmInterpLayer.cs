/*
 * Implements a dialog that fills layered cell values, stored as one float array per cell, with a
 * constant, with inverse-distance interpolation from scattered point files, or from vertical
 * profile files. A PopulateArrays overload loads cell centres and a working copy m_Z, and
 * m_Z_origin holds what Results returns. Apply (btnInterp_Click) copies one layer of m_Z into a
 * flat per-cell buffer, passes it to SetValues or InterpolateXYZ, and writes the buffer back by
 * the layer option; the profile path instead lets InterpolateProfile write m_Z directly. OK then
 * points m_Z_origin at m_Z. Polygon files in m_polygons limit the cells touched when the region
 * option is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.EE;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public class frmInterpLayer : frmBase
    {
        /// <summary>
        /// Holds profile file paths as strings in profile mode and parsed OverlayLayer objects
        /// otherwise, in the order shown in lstPoint.
        /// </summary>
        protected List<object> m_data = new List<object>();
        /// <summary>
        /// One FileItem per OverlayLayer entry of m_data, in the same relative order; this list,
        /// not m_data, is what InterpolateXYZ passes to the interpolation.
        /// </summary>
        protected List<FileItem> m_files = new List<FileItem>();
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
        /// <summary>
        /// Cell centre coordinates indexed by cell, used both as interpolation targets and for the
        /// polygon tests in GetCells.
        /// </summary>
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Working values indexed [cell][layer]; Apply writes here, and only OK makes it visible
        /// through Results.
        /// </summary>
        protected float[][] m_Z;
        protected float[][] m_Z_origin;
        protected float[,] m_Z1;
        protected Grid m_grid;
        /// <summary>
        /// 0, 1 or 2, taken from the Tag of the Replacement, Maximum or Minimum radio button.
        /// </summary>
        protected int m_method;
        protected int m_celcnt;
        protected int m_lyrcnt;
        protected float[] m_depth;

        protected int m_quads = 8;                      // number of quadrants
        protected int m_neighbours = 3;                 // number of nearest points needed for IDW
        protected double m_power = 3;                   // exponential number to compute IDW

        protected bool isZ1 = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rdbMin;
        private System.Windows.Forms.RadioButton rdbMax;
        private System.Windows.Forms.RadioButton rdbReplace;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.RadioButton rdbXYZ;
        private System.Windows.Forms.RadioButton rdbConst;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayer;
        private System.Windows.Forms.Button btnInterp;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.RadioButton rdbProfile;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListBox lstPoint;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnDelPoint;
        private System.Windows.Forms.Button btnAddPoint;
        private System.Windows.Forms.RadioButton rdbBottomLayer;

        /// <summary>
        /// Builds the designer controls first, since SetToolTips and every PopulateArrays overload
        /// touch those controls.
        /// </summary>
        public frmInterpLayer()
        {
            this.InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.SetToolTips();
        }

        /// <summary>
        /// Keeps the grid for Apply, which needs it to size the layer buffer and to read each
        /// cell's KL.
        /// </summary>
        public frmInterpLayer(Grid grid, float[][] Z) : this()
        {
            this.m_grid = grid;
            this.PopulateArrays(grid, Z);
        }

        /// <summary>
        /// Marks the input as a two-dimensional array indexed [cell, layer].
        /// </summary>
        public frmInterpLayer(Grid grid, float[,] Z1) : this()
        {
            this.m_grid = grid;
            this.isZ1 = true;
            this.PopulateArrays(grid, Z1);
        }

        /// <summary>
        /// No grid is stored on this path, so Apply returns at its null check without changing
        /// anything.
        /// </summary>
        public frmInterpLayer(double[] X, double[] Y, float[][] Z) : this()
        {
            this.PopulateArrays(X, Y, Z);
        }

        /// <summary>
        /// For jagged input this is the caller's own array until OK replaces it with the working
        /// copy.
        /// </summary>
        public float[][] Results
        {
            get
            {
                return this.m_Z_origin;
            }
        }

        /// <summary>
        /// Returns a new array indexed [layer, cell], the transpose of the [cell, layer] layout the
        /// two-dimensional constructor accepts.
        /// </summary>
        public float[,] ResultsTX
        {
            get
            {
                return this.ResultsZ(this.m_Z_origin);
            }
        }

        /// <summary>
        /// Transposes: with 3 cells of 2 layers the result is 2 by 3, and Z[2][1] lands at Z1[1,
        /// 2]. The layer count comes from Z[0], so that row must be present; later null rows stay
        /// zero.
        /// </summary>
        private float[,] ResultsZ(float[][] Z)
        {
            float[,] Z1 = new float[Z[0].Length, Z.Length];

            for (int i = 0; i < Z.Length; i++)
            {
                if (Z[i] != null)
                {
                    for (int j = 0; j < Z[i].Length; j++)
                    {
                        Z1[j, i] = Z[i][j];
                    }
                }
            }

            return Z1;
        }

        public void PopulateArrays(Grid grid, float[][] Z)
        {
            // Returns silently, leaving every array unset, unless Z has exactly one row per entry
            // of grid.LC.
            if ((grid == null) || (Z == null) || (Z.Length != grid.LC)) return;

            this.m_celcnt = Z.Length;                           // number of grid cells
            this.m_lyrcnt = Z[0].Length;                        // number of layers

            // Lets the layer spinner go up to the layer count; its minimum of 1 is set in the
            // designer.
            this.nudLayer.Maximum = this.m_lyrcnt;

            m_X = new double[this.m_celcnt];
            m_Y = new double[this.m_celcnt];
            m_depth = new float[this.m_celcnt];

            // m_Z_origin keeps the caller's reference, so the caller's data stays untouched until
            // OK.
            m_Z_origin = Z;
            m_Z = new float[this.m_celcnt][];                // m_Z is used to save modifications temporarily

            for (int i = 0; i < this.m_celcnt; i++)
            {
                this.m_X[i] = grid.Cells[i].Xc;
                this.m_Y[i] = grid.Cells[i].Yc;

                this.m_depth[i] = grid.Cells[i].Depth;

                this.m_Z[i] = new float[this.m_lyrcnt];
                // Copies m_lyrcnt values per row, so every row must be at least as long as row 0
                // or Array.Copy throws.
                Array.Copy(Z[i], this.m_Z[i], this.m_lyrcnt);
            }
        }

        public void PopulateArrays(Grid grid, float[,] Z)
        {
            if ((grid == null) || (Z == null)) return;

            this.m_celcnt = Z.GetLength(0); // number of grid cells
            // Caps the cell count at grid.LC so extra rows of Z are ignored rather than indexing
            // past the grid.
            if (this.m_celcnt > grid.LC) this.m_celcnt = grid.LC;
            this.m_lyrcnt = Z.GetLength(1);              // number of layers
            this.nudLayer.Maximum = this.m_lyrcnt;

            this.m_X = new double[this.m_celcnt];
            this.m_Y = new double[this.m_celcnt];
            this.m_depth = new float[this.m_celcnt];

            for (int i = 0; i < this.m_celcnt; i++)
            {
                Cell cell = grid.Cells[i];
                // A null cell leaves its centre and depth at zero, while its values are still
                // copied below.
                if (cell != null)
                {
                    this.m_X[i] = cell.Xc;
                    this.m_Y[i] = cell.Yc;

                    this.m_depth[i] = cell.Depth;
                }
            }

            this.m_Z = new float[this.m_celcnt][];               // m_Z is used to save modifications temporarily
            for (int i = 0; i < this.m_celcnt; i++)
            {
                this.m_Z[i] = new float[this.m_lyrcnt];
                for (int j = 0; j < this.m_lyrcnt; j++) this.m_Z[i][j] = Z[i, j];
            }

            // Here the original and the working copy are the same array, so edits made by Apply
            // show through Results even before OK.
            this.m_Z_origin = this.m_Z;
        }

        /// <summary>
        /// X and Y are kept by reference, and rows of Z may differ in length. This overload sets
        /// neither m_celcnt, m_lyrcnt nor the spinner maximum.
        /// </summary>
        public void PopulateArrays(double[] X, double[] Y, float[][] Z)
        {
            this.m_X = X;
            this.m_Y = Y;
            this.m_Z_origin = Z;
            this.m_Z = new float[Z.Length][];                       // m_Z is used to save modifications temporarily

            for (int i = 0; i < Z.Length; i++)
            {
                this.m_Z[i] = new float[Z[i].Length];
                for (int j = 0; j < Z[i].Length; j++)
                {
                    this.m_Z[i][j] = Z[i][j];
                }
            }
        }

        private void rdbMesh_CheckedChanged(object sender, EventArgs e)
        {
            // The polygon file list is only usable while the region option is selected.
            this.groupBox5.Enabled = this.rdbRegions.Checked;
        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e)
        {
            // Shares one handler among the three source buttons: data files are only needed for
            // scattered or profile input.
            this.groupBox6.Enabled = this.rdbXYZ.Checked || this.rdbProfile.Checked;

            if (this.rdbProfile.Checked)
            {
                // Profile interpolation fills whole columns, so the layer choice is forced to all
                // layers and the other layer options are locked.
                this.rdbAllLayer.Checked = true;
                this.rdbOneLayer.Enabled = false;
                this.rdbBottomLayer.Enabled = false;
                this.nudLayer.Enabled = false;
            }
            else
            {
                // Leaving profile mode re-enables the one-layer option and spinner only;
                // rdbBottomLayer keeps the Enabled state it had.
                this.rdbOneLayer.Enabled = true;
                this.nudLayer.Enabled = true;
            }
        }

        private void rdbReplace_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the Replacement, Maximum and Minimum buttons; it stores the Tag of
            // whichever button raised the event without checking whether it became checked.
            this.m_method = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog opnfiledlg = new OpenFileDialog();
                opnfiledlg.Title = "Open Data File";
                opnfiledlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                opnfiledlg.FilterIndex = 1;
                opnfiledlg.Multiselect = true;
                opnfiledlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (opnfiledlg.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string filename in opnfiledlg.FileNames)
                    {
                        // In profile mode only the path is stored, and it is read later by
                        // InterpolateProfile; other files are parsed now so that a bad file fails
                        // here.
                        if (this.rdbProfile.Checked)
                        {
                            m_data.Add(filename);
                        }
                        else
                        {
                            OverlayLayer layer = new OverlayLayer();
                            layer.ReadFromFile(filename, true);
                            m_data.Add(layer);
                            // Keeps m_files in step with the OverlayLayer entries of m_data;
                            // btnDelPoint_Click relies on that pairing.
                            this.m_files.Add(new FileItem(filename));
                        }
                    }
                    // Clearing the binding first makes the list box show items added to the same
                    // List instance.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_data;

                    // Remembers the folder of FileName, the first selected file, for the next
                    // dialog.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(opnfiledlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog opnfiledlg = new OpenFileDialog();
                opnfiledlg.Title = "Open Polygon File";
                opnfiledlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                opnfiledlg.FilterIndex = 1;
                opnfiledlg.Multiselect = true;
                opnfiledlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (opnfiledlg.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string filename in opnfiledlg.FileNames)
                    {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(filename, true);
                        m_polygons.Add(layer);
                    }

                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(opnfiledlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelPoint_Click(object sender, EventArgs e)
        {
            // Walks the selection from last to first so each removal does not shift the indices
            // still to be removed.
            for (int j = lstPoint.SelectedIndices.Count - 1; j >= 0; j--)
            {
                int i = lstPoint.SelectedIndices[j];
                // The matching m_files index is the number of OverlayLayer entries before position
                // i: with m_data = [path, L1, path, L2], removing index 3 counts one layer and
                // removes m_files[1].
                if (this.m_data[i] is OverlayLayer) this.m_files.RemoveAt(this.m_data.Take(i).Count(d => d is OverlayLayer));
                this.m_data.RemoveAt(i);
            }

            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e)
        {
            for (int j = lstLine.SelectedIndices.Count - 1; j >= 0; j--)
            {
                int i = lstLine.SelectedIndices[j];
                this.m_polygons.RemoveAt(i);
            }
            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        private void btnInterp_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            float value = 0;
            float.TryParse(this.txtLevel.Text, out value);          // set to 0 if it cannot be converted to a float

            // The spinner is 1-based, so layer 2 maps to index 1; all-layer mode seeds the buffer
            // from layer index 0.
            int lyr = this.rdbAllLayer.Checked ? 0 : (int)this.nudLayer.Value - 1;

            // The buffer has one entry per entry of grid.LC and carries the selected layer's
            // values into and out of the interpolation.
            float[] Z = this.m_grid == null ? null : new float[this.m_grid.LC];

            if (m_Z == null || Z == null)
            {
                this.Cursor = Cursors.Default;
                return;
            }
            for (int i = 0; i < this.m_grid.LC; i++)
            {
                // For the bottom layer each cell supplies its own layer: KL of 3 reads index 2.
                Z[i] = this.rdbBottomLayer.Checked? this.m_Z[i][this.m_grid.Cell(i+1).KL-1]: this.m_Z[i][lyr];
            }

            Stopwatch stopWatch = new Stopwatch();

            if (this.rdbConst.Checked)
            {
                // Writes the constant into the buffer for the cells selected by the region option
                // and the method.
                this.SetValues(ref Z, value);

                if (this.rdbAllLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        for (int j = 0; j < this.m_lyrcnt; j++)
                        {
                            // Only cells whose buffer now equals the constant are written back:
                            // with constant 5 and buffer [1,2,3] becoming [5,2,5], cells 0 and 2
                            // get 5 in every layer and cell 1 keeps its layers.
                            if (Z[i] == value) this.m_Z[i][j] = Z[i];       //layer data saved to m_Z
                        }
                    }
                }
                else if (this.rdbOneLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        if (Z[i] == value) this.m_Z[i][lyr] = Z[i];         //layer data saved to m_Z
                    }
                }
                else if (this.rdbBottomLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        if (Z[i] == value) this.m_Z[i][this.m_grid.Cell(i+1).KL-1] = Z[i];         //layer data saved to m_Z
                    }
                }
            }
            else if (this.rdbXYZ.Checked)
            {
                stopWatch.Start();
                // Replaces or combines the buffer entries with values interpolated from the
                // scattered data files.
                this.InterpolateXYZ(ref Z, value);
                stopWatch.Stop();
                TimeSpan ts = stopWatch.Elapsed;
                DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", this.m_Z.Length, ts), EE_Config.ApplicationName());

                if (this.rdbAllLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        for (int j = 0; j < this.m_lyrcnt; j++)
                        {
                            // All-layer mode copies the single interpolated value into every layer
                            // of the cell.
                            this.m_Z[i][j] = Z[i];          //layer data saved to m_Z
                        }
                    }
                }
                else if (this.rdbOneLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        // Unlike the constant case, every buffer entry is written back
                        // unconditionally.
                        this.m_Z[i][lyr] = Z[i];                //layer data saved to m_Z
                    }
                }
                else if (this.rdbBottomLayer.Checked)
                {
                    for (int i = 0; i < this.m_celcnt; i++)
                    {
                        this.m_Z[i][this.m_grid.Cell(i+1).KL-1] = Z[i];                //layer data saved to m_Z
                    }
                }
            }
            else if (this.m_grid != null)
            {
                stopWatch.Start();
                int cnt = this.InterpolateProfile();        // layer data saved to m_Z
                stopWatch.Stop();
                TimeSpan ts = stopWatch.Elapsed;
                DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", cnt, ts), EE_Config.ApplicationName());
            }


            // Apply has changed only m_Z so far; OK commits it, and Cancel leaves m_Z_origin as it
            // was.
            this.btnSave.Enabled = true;
            this.Cursor = Cursors.Default;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Runs before the dialog closes with OK through the button's DialogResult, so Results
            // reads the edited array afterwards.
            this.m_Z_origin = this.m_Z;
        }

        public List<int> SetValues(ref float[] Z, float level)
        {
            List<int> cnts = null;

            // A null polygon list means all cells are candidates.
            List<OverlayLayer> polygons = this.rdbRegions.Checked ? this.m_polygons : null;

            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            // Maximum (m_method 1) passes 2 and Minimum (m_method 2) passes 1 as the last
            // argument.
            switch (this.m_method)
            {
                case 0:
                    cnts = Interpolation2D.SetValue(this.m_X, this.m_Y, ref Z, polygons, progressBar1, level, 0);
                    break;
                case 1:
                    cnts = Interpolation2D.SetValue(this.m_X, this.m_Y, ref Z, polygons, progressBar1, level, 2);
                    break;
                case 2:
                    cnts = Interpolation2D.SetValue(this.m_X, this.m_Y, ref Z, polygons, progressBar1, level, 1);
                    break;
            }

            stopWatch.Stop();
            TimeSpan ts = stopWatch.Elapsed;
            // Reports the size of the returned list with the elapsed time formatted as hours,
            // minutes, seconds and milliseconds.
            DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", cnts.Count, ts), EE_Config.ApplicationName());

            return cnts;
        }

        /// <summary>
        /// Replacement runs IDW on the scattered files, using the quadrant, neighbour and power
        /// options. Maximum and minimum interpolate into a copy and keep the higher or the lower
        /// value of each cell.
        /// </summary>
        public List<int> InterpolateXYZ(ref float[] data, float level)
        {
            List<int> cnts = null;

            List<OverlayLayer> polygons = this.rdbRegions.Checked ? this.m_polygons : null;

            switch (this.m_method)
            {
                case 0:
                    // Replacement lets the interpolation write straight into the caller's buffer.
                    cnts = Interpolations.Interpolate(this.m_grid, ref data, this.m_files, polygons, progressBar1, this.m_quads, this.m_neighbours, this.m_power);
                    break;
                case 1:
                    {
                        // Interpolates into a clone so the old values survive for comparison: old
                        // [2,7] and interpolated [5,4] give [5,7].
                        float[] dMax = (float[])data.Clone();
                        cnts = Interpolations.Interpolate(this.m_grid, ref dMax, this.m_files, polygons, progressBar1, this.m_quads, this.m_neighbours, this.m_power);
                        for (int i = 0; i < data.Length; i++) data[i] = Math.Max(data[i], dMax[i]);
                    }
                    break;
                case 2:
                    {
                        // Same as the maximum case with Math.Min: old [2,7] and interpolated [5,4]
                        // give [2,4].
                        float[] dMin = (float[])data.Clone();
                        cnts = Interpolations.Interpolate(this.m_grid, ref dMin, this.m_files, polygons, progressBar1, this.m_quads, this.m_neighbours, this.m_power);
                        for (int i = 0; i < data.Length; i++) data[i] = Math.Min(data[i], dMin[i]);
                    }
                    break;
            }

            return cnts;
        }

        /// <summary>
        /// Loads every profile file, attaches each profile to the first cell containing it, then
        /// interpolates every layer of every cell with no polygon filter.
        /// </summary>
        public void InterpolateProfileOld()
        {
            if (this.m_Z.Length < 0) return;

            int layers = this.m_Z[0].Length;

            VerticalProfileData data = new VerticalProfileData();

            foreach (object item in this.m_data)
            {
                data.ReadFromFile((string)item);
            }

            data.ClearUses();

            foreach (VerticalProfile profile in data.Profiles)
            {
                foreach (Cell cell in this.m_grid.Cells)
                {
                    if (cell.Contains(profile.X, profile.Y, false))
                    {
                        // With the Standard vertical option the profile is tied to a 0-based cell
                        // index and depth; otherwise the cell object and grid.KC are passed.
                        if (this.m_grid.ControlData.GridVertical.Option == EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard)
                        {
                            data.AddUses(profile, this.m_grid, cell.ID - 1, cell.Depth);
                            break;
                        }
                        else
                        {
                            data.AddUses(profile, this.m_grid, cell, this.m_grid.KC);
                            break;
                        }
                    }
                }
            }

            // PrepareUses must follow all AddUses calls and come before any Interpolate call.
            data.PrepareUses();
            for (int i = 0; i < this.m_celcnt; i++)
            {
                for (int j = 0; j < layers; j++)
                {
                    this.m_Z[i][j] = (float)data.Interpolate(this.m_X[i], this.m_Y[i], j, this.m_power, this.m_neighbours);
                }
            }
        }

        /// <summary>
        /// Returns one flag per grid cell telling whether its centre lies inside any polyline of
        /// the given layers.
        /// </summary>
        bool[] GetCells(List<OverlayLayer> polygons)
        {
            bool[] cellInPolygon = new bool[this.m_grid.Cells.Count];
            cellInPolygon = Enumerable.Repeat(false, this.m_grid.Cells.Count).ToArray();

            bool useAll = false;
            if (polygons != null)
            {
                foreach (OverlayLayer polygon in polygons)
                {
                    foreach (object point in polygon.Objects)
                    {
                        // Only Polyline3D objects count as polygons; other overlay objects are
                        // skipped.
                        if (point is Polyline3D)
                        {
                            if (!useAll) useAll = true;
                            Polyline3D polyline = point as Polyline3D;
                            for (int i = 0; i < this.m_grid.Cells.Count; i++)
                            {
                                if (PointInPolygon.CrossingsTest(new Point3D(this.m_X[i], this.m_Y[i], 0.0), polyline.Points, false))
                                {
                                    cellInPolygon[i] = true;
                                }
                            }
                        }
                    }
                }
            }

            // With no polygon list, or none holding a polyline, every cell is flagged so the whole
            // grid is processed.
            if (!useAll) cellInPolygon = Enumerable.Repeat(true, this.m_grid.Cells.Count).ToArray(); ;

            return cellInPolygon;
        }

        List<VerticalProfile> GetProfile(VerticalProfileData prfData, List<OverlayLayer> polygons)
        {
            List<VerticalProfile> profiles = new List<VerticalProfile>();

            // A profile inside several polylines is added once for each of them.
            if (polygons != null)
            {
                foreach (VerticalProfile prf in prfData.Profiles)
                {
                    foreach (OverlayLayer polygon in polygons)
                    {
                        foreach (object point in polygon.Objects)
                        {
                            if (point is Polyline3D)
                            {
                                Polyline3D polyline = point as Polyline3D;
                                if (PointInPolygon.CrossingsTest(new Point3D(prf.X, prf.Y, 0.0), polyline.Points, false))
                                {
                                    profiles.Add(prf);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (prfData.Profiles.Count > 0)
                {
                    foreach (VerticalProfile prf in prfData.Profiles)
                    {
                        // Without polygons a profile is kept once for each grid cell that contains
                        // it, so profiles outside the grid are dropped.
                        for (int i = 0; i < this.m_grid.Cells.Count; i++)
                        {
                            if (this.m_grid.Cells[i].Contains(prf.X, prf.Y, false))
                            {
                                profiles.Add(prf);
                            }
                        }
                    }
                }
            }

            // Returns null rather than an empty list; InterpolateProfile tests for null.
            return profiles.Count == 0 ? null:profiles;
        }

        /// <summary>
        /// Returns the number of cells whose columns were rewritten, which Apply reports.
        /// </summary>
        public int InterpolateProfile()
        {
            if (this.m_Z.Length < 0) return 0;

            int layers = this.m_Z[0].Length;

            VerticalProfileData data = new VerticalProfileData();

            foreach (object item in this.m_data)
            {
                // Only path entries are profile files; parsed overlay entries are skipped.
                if (item is string) data.ReadFromFile((string)item);
            }

            List<OverlayLayer> polygons = this.rdbRegions.Checked ? this.m_polygons : null;
            bool[] cellInPolygon = this.GetCells(polygons);

            int iCell = 0;

            // Attachments must be cleared before this run adds its own.
            data.ClearUses();

            iCell = 0;
            List<VerticalProfile> profiles = this.GetProfile(data, polygons);

            if (profiles == null )
            {
                DialogService.Show("Could not find any vertical profile inside the polygons.");
                return 0;
            }

            // iCell runs alongside the foreach so the cell can be matched to its flag from
            // GetCells.
            foreach (Cell cell in this.m_grid.Cells)
            {
                if (cellInPolygon[iCell])
                {
                    foreach (VerticalProfile prf in profiles)
                    {
                        // A profile is attached to each flagged cell that contains its location; a
                        // cell may receive several profiles.
                        if (cell.Contains(prf.X, prf.Y, false))
                        {
                            if (this.m_grid.ControlData.GridVertical.Option == EVRALIX.Data.InputDataModels.Grid.VerticalGridOption.Standard)
                            {
                                data.AddUses(prf, this.m_grid, cell.ID - 1, cell.Depth);
                            }
                            else
                            {
                                data.AddUses(prf, this.m_grid, cell, this.m_grid.KC);
                            }
                        }
                    }
                }
                iCell++;
            }

            // Finishes the attachments so Interpolate can be called per cell and layer.
            data.PrepareUses();

            int cnt = 0;
            for (int i = 0; i < this.m_celcnt; i++)
            {
                if (cellInPolygon[i])
                {
                    // Starts at the cell's KL minus one, so layers below that index keep their
                    // values: with KL of 3, indices 0 and 1 are untouched.
                    for (int j = this.m_grid.Cells[i].KL-1; j < layers; j++)
                    {
                        this.m_Z[i][j] = (float)data.Interpolate(this.m_X[i], this.m_Y[i], j, this.m_power, this.m_neighbours);
                    }
                    cnt++;
                }
            }

            return cnt;
        }

        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            // Also raised by the all-layer and bottom-layer buttons, so the spinner is enabled
            // only while one layer is chosen.
            this.nudLayer.Enabled = this.rdbOneLayer.Checked;
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            //
            //IDW order, number of neighbours and quadrants
            //
            int parcount = 3;
            // GenOpts is shared static state: captions and defaults must be filled before
            // frmOptionView is shown, and the edited values are read back from the same arrays.
            GenOpts.Caption = "Interpolation Options";
            GenOpts.nOpts = parcount;
            GenOpts.Prompt = new string[parcount];
            GenOpts.Def = new string[parcount];
            GenOpts.DefToolTips = new string[parcount];

            GenOpts.Prompt[0] = "Order of IDW Interpolation";
            GenOpts.Def[0] = this.m_power.ToString();
            GenOpts.Prompt[1] = "Number of Neighbour Points";
            GenOpts.Def[1] = this.m_neighbours.ToString();
            GenOpts.Prompt[2] = "Number of Quadrants";
            GenOpts.Def[2] = this.m_quads.ToString();

            frmOptionView frm = new frmOptionView(null, false);
            Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // TryParse sets the field to zero when a value fails to parse, so entering "abc"
                // for neighbours sets m_neighbours to 0.
                double.TryParse(GenOpts.Def[0], out this.m_power);
                int.TryParse(GenOpts.Def[1], out this.m_neighbours);
                int.TryParse(GenOpts.Def[2], out this.m_quads);
            }
        }

        #region Initialize
        /// <summary>
        /// Attaches hover text to every option, list and button through a single ToolTip instance.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(this.rdbMesh, "All grid cells will be modified");
            toolTip.SetToolTip(this.rdbRegions, "Only grid cells inside polygons will be modified");

            toolTip.SetToolTip(this.rdbConst, "Modify with a constant value");
            toolTip.SetToolTip(this.txtLevel, "Value to set grid cells");

            toolTip.SetToolTip(this.rdbAllLayer, "All layers will be modified");
            toolTip.SetToolTip(this.rdbOneLayer, "Only specified layer will be modified");
            toolTip.SetToolTip(this.rdbBottomLayer, "Bottom layer will be modified");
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
        #endregion Initialize

        /// <summary>
        /// Releases designer components when the form is disposed, then lets the base form dispose
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the layout. The Tags 0, 1 and 2 on the method buttons feed m_method, both file
        /// lists and the OK button start disabled, Enter runs Apply, and OK and Cancel close the
        /// dialog through their DialogResult values.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnMore = new System.Windows.Forms.Button();
            this.rdbMin = new System.Windows.Forms.RadioButton();
            this.rdbMax = new System.Windows.Forms.RadioButton();
            this.rdbReplace = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rdbProfile = new System.Windows.Forms.RadioButton();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.rdbXYZ = new System.Windows.Forms.RadioButton();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdbBottomLayer = new System.Windows.Forms.RadioButton();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayer = new System.Windows.Forms.RadioButton();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lstPoint = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelPoint = new System.Windows.Forms.Button();
            this.btnAddPoint = new System.Windows.Forms.Button();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel6.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnMore);
            this.groupBox4.Controls.Add(this.rdbMin);
            this.groupBox4.Controls.Add(this.rdbMax);
            this.groupBox4.Controls.Add(this.rdbReplace);
            this.groupBox4.Location = new System.Drawing.Point(260, 90);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(264, 102);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Interpolation Options";
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(190, 21);
            this.btnMore.Margin = new System.Windows.Forms.Padding(2);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(68, 25);
            this.btnMore.TabIndex = 4;
            this.btnMore.Text = "More ...";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // rdbMin
            // 
            this.rdbMin.AutoSize = true;
            this.rdbMin.Location = new System.Drawing.Point(12, 75);
            this.rdbMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMin.Name = "rdbMin";
            this.rdbMin.Size = new System.Drawing.Size(109, 19);
            this.rdbMin.TabIndex = 3;
            this.rdbMin.Tag = "2";
            this.rdbMin.Text = "Minimum value";
            this.rdbMin.UseVisualStyleBackColor = true;
            this.rdbMin.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbMax
            // 
            this.rdbMax.AutoSize = true;
            this.rdbMax.Location = new System.Drawing.Point(12, 48);
            this.rdbMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMax.Name = "rdbMax";
            this.rdbMax.Size = new System.Drawing.Size(111, 19);
            this.rdbMax.TabIndex = 2;
            this.rdbMax.Tag = "1";
            this.rdbMax.Text = "Maximum value";
            this.rdbMax.UseVisualStyleBackColor = true;
            this.rdbMax.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // rdbReplace
            // 
            this.rdbReplace.AutoSize = true;
            this.rdbReplace.Checked = true;
            this.rdbReplace.Location = new System.Drawing.Point(12, 22);
            this.rdbReplace.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbReplace.Name = "rdbReplace";
            this.rdbReplace.Size = new System.Drawing.Size(94, 19);
            this.rdbReplace.TabIndex = 1;
            this.rdbReplace.TabStop = true;
            this.rdbReplace.Tag = "0";
            this.rdbReplace.Text = "Replacement";
            this.rdbReplace.UseVisualStyleBackColor = true;
            this.rdbReplace.CheckedChanged += new System.EventHandler(this.rdbReplace_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.rdbProfile);
            this.groupBox3.Controls.Add(this.txtLevel);
            this.groupBox3.Controls.Add(this.rdbXYZ);
            this.groupBox3.Controls.Add(this.rdbConst);
            this.groupBox3.Location = new System.Drawing.Point(4, 92);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(250, 102);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Values to Set";
            // 
            // rdbProfile
            // 
            this.rdbProfile.AutoSize = true;
            this.rdbProfile.Location = new System.Drawing.Point(12, 75);
            this.rdbProfile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbProfile.Name = "rdbProfile";
            this.rdbProfile.Size = new System.Drawing.Size(117, 19);
            this.rdbProfile.TabIndex = 3;
            this.rdbProfile.Tag = "2";
            this.rdbProfile.Text = "From Profile Data";
            this.rdbProfile.UseVisualStyleBackColor = true;
            this.rdbProfile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // txtLevel
            // 
            this.txtLevel.Location = new System.Drawing.Point(161, 18);
            this.txtLevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.Size = new System.Drawing.Size(81, 23);
            this.txtLevel.TabIndex = 4;
            this.txtLevel.Text = "0";
            this.txtLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // rdbXYZ
            // 
            this.rdbXYZ.AutoSize = true;
            this.rdbXYZ.Location = new System.Drawing.Point(12, 48);
            this.rdbXYZ.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbXYZ.Name = "rdbXYZ";
            this.rdbXYZ.Size = new System.Drawing.Size(151, 19);
            this.rdbXYZ.TabIndex = 2;
            this.rdbXYZ.Tag = "1";
            this.rdbXYZ.Text = "From Scatter (XYZ) Data";
            this.rdbXYZ.UseVisualStyleBackColor = true;
            this.rdbXYZ.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Checked = true;
            this.rdbConst.Location = new System.Drawing.Point(12, 22);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(73, 19);
            this.rdbConst.TabIndex = 1;
            this.rdbConst.TabStop = true;
            this.rdbConst.Tag = "0";
            this.rdbConst.Text = "Constant";
            this.rdbConst.UseVisualStyleBackColor = true;
            this.rdbConst.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbMesh);
            this.groupBox2.Location = new System.Drawing.Point(4, 6);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(250, 80);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(12, 48);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(186, 19);
            this.rdbRegions.TabIndex = 2;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbMesh
            // 
            this.rdbMesh.AutoSize = true;
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(12, 22);
            this.rdbMesh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Size = new System.Drawing.Size(89, 19);
            this.rdbMesh.TabIndex = 1;
            this.rdbMesh.TabStop = true;
            this.rdbMesh.Tag = "0";
            this.rdbMesh.Text = "All grid cells";
            this.rdbMesh.UseVisualStyleBackColor = true;
            this.rdbMesh.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdbBottomLayer);
            this.groupBox1.Controls.Add(this.nudLayer);
            this.groupBox1.Controls.Add(this.rdbOneLayer);
            this.groupBox1.Controls.Add(this.rdbAllLayer);
            this.groupBox1.Location = new System.Drawing.Point(260, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(264, 80);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Layer Options";
            // 
            // rdbBottomLayer
            // 
            this.rdbBottomLayer.Location = new System.Drawing.Point(151, 20);
            this.rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomLayer.Name = "rdbBottomLayer";
            this.rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            this.rdbBottomLayer.TabIndex = 5;
            this.rdbBottomLayer.Tag = "0";
            this.rdbBottomLayer.Text = "Bottom Layer";
            this.rdbBottomLayer.UseVisualStyleBackColor = true;
            this.rdbBottomLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // nudLayer
            // 
            this.nudLayer.Location = new System.Drawing.Point(187, 46);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(70, 23);
            this.nudLayer.TabIndex = 3;
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.AutoSize = true;
            this.rdbOneLayer.Location = new System.Drawing.Point(12, 48);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(131, 19);
            this.rdbOneLayer.TabIndex = 2;
            this.rdbOneLayer.Tag = "0";
            this.rdbOneLayer.Text = "For A Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayer
            // 
            this.rdbAllLayer.AutoSize = true;
            this.rdbAllLayer.Checked = true;
            this.rdbAllLayer.Location = new System.Drawing.Point(12, 22);
            this.rdbAllLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllLayer.Name = "rdbAllLayer";
            this.rdbAllLayer.Size = new System.Drawing.Size(95, 19);
            this.rdbAllLayer.TabIndex = 1;
            this.rdbAllLayer.TabStop = true;
            this.rdbAllLayer.Tag = "0";
            this.rdbAllLayer.Text = "For All Layers";
            this.rdbAllLayer.UseVisualStyleBackColor = true;
            this.rdbAllLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(134, 3);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(88, 27);
            this.btnInterp.TabIndex = 44;
            this.btnInterp.Text = "Apply";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(0, 203);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(538, 128);
            this.groupBox5.TabIndex = 33;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon files";
            // 
            // lstLine
            // 
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 19);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(530, 73);
            this.lstLine.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 92);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(530, 33);
            this.panel1.TabIndex = 7;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(118, 3);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 27);
            this.btnDelLine.TabIndex = 8;
            this.btnDelLine.Text = "Remove file";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(8, 3);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 27);
            this.btnAddLine.TabIndex = 7;
            this.btnAddLine.Text = "Add file";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(363, 3);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 27);
            this.btnClose.TabIndex = 46;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(253, 3);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 27);
            this.btnSave.TabIndex = 45;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Controls.Add(this.groupBox4);
            this.panel3.Controls.Add(this.groupBox1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(538, 203);
            this.panel3.TabIndex = 32;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnSave);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(0, 532);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(538, 33);
            this.panel6.TabIndex = 52;
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.progressBar1);
            this.groupBox7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.groupBox7.Location = new System.Drawing.Point(0, 489);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox7.Size = new System.Drawing.Size(538, 43);
            this.groupBox7.TabIndex = 49;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Progress";
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 19);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(530, 21);
            this.progressBar1.TabIndex = 0;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lstPoint);
            this.groupBox6.Controls.Add(this.panel2);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Enabled = false;
            this.groupBox6.Location = new System.Drawing.Point(0, 331);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(538, 158);
            this.groupBox6.TabIndex = 34;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data files";
            // 
            // lstPoint
            // 
            this.lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoint.FormattingEnabled = true;
            this.lstPoint.ItemHeight = 15;
            this.lstPoint.Location = new System.Drawing.Point(4, 19);
            this.lstPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstPoint.Name = "lstPoint";
            this.lstPoint.Size = new System.Drawing.Size(530, 103);
            this.lstPoint.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDelPoint);
            this.panel2.Controls.Add(this.btnAddPoint);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 122);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(530, 33);
            this.panel2.TabIndex = 9;
            // 
            // btnDelPoint
            // 
            this.btnDelPoint.Location = new System.Drawing.Point(118, 3);
            this.btnDelPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelPoint.Name = "btnDelPoint";
            this.btnDelPoint.Size = new System.Drawing.Size(88, 27);
            this.btnDelPoint.TabIndex = 10;
            this.btnDelPoint.Text = "Remove file";
            this.btnDelPoint.UseVisualStyleBackColor = true;
            this.btnDelPoint.Click += new System.EventHandler(this.btnDelPoint_Click);
            // 
            // btnAddPoint
            // 
            this.btnAddPoint.Location = new System.Drawing.Point(8, 3);
            this.btnAddPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new System.Drawing.Size(88, 27);
            this.btnAddPoint.TabIndex = 9;
            this.btnAddPoint.Text = "Add file";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new System.EventHandler(this.btnAddPoint_Click);
            // 
            // frmInterpLayer
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(538, 565);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterpLayer";
            this.Text = "Interpolate Layered Data";
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
