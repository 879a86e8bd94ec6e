/*
 * Lets the user overwrite one wave parameter of a model's grid cells, either with a constant or
 * with values interpolated from scatter data files, optionally only inside chosen polygons. The
 * model constructor copies the five wave arrays into the working table m_Z, one row per parameter.
 * Each Apply run copies the row chosen in cbxParam into a scratch array, modifies it through
 * SetValues or InterpolateXYZ, and writes it back into m_Z. Only OK copies m_Z into the model's
 * wave arrays and exposes it through Results; Cancel leaves the model untouched.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using static EVRALIX.EE_General;
using EVRALIX.EFDC;

namespace EVRALIX.EE {
    public class frmInterpWave : frmBase {
        protected double[] m_X;
        protected double[] m_Y;
        /// <summary>
        /// Working table with five rows, one per parameter in the same order as the cbxParam items
        /// (height, angle, period, length, dissipation), each m_celcnt long.
        /// </summary>
        protected float[][] m_Z;
        /// <summary>
        /// Set only when OK is clicked; it then refers to the same arrays as m_Z, so Results stays
        /// null if the dialog is cancelled.
        /// </summary>
        protected float[][] m_Z_origin;
        protected float[] m_depth;
        /// <summary>
        /// Taken from the Tag of the checked option button: 0 Replacement, 1 Maximum value, 2
        /// Minimum value.
        /// </summary>
        protected int m_method;
        protected Grid m_grid;
        protected int m_celcnt, m_lyrcnt, m_clscnt, m_clsId;
        protected Model m_model;

        public int LyrCnt {
            get { return m_lyrcnt; }
            set { m_lyrcnt = value; }
        }

        /// <summary>
        /// Parallel to m_files: entry i of each list comes from the same file, so both must be
        /// added to and removed from together.
        /// </summary>
        protected List<object> m_data = new List<object>();
        protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();

        protected List<FileItem> m_files = new List<FileItem>();

        /// <summary>
        /// Defaults passed to the interpolation; the More dialog can change them.
        /// </summary>
        protected int m_quads = 8;
        protected int m_neighbours = 3;
        protected double m_power = 3;

        public frmInterpWave() {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            SetToolTips();
        }

        public frmInterpWave(Model model)
            : this() {
            m_model = model;
            m_grid = m_model.Grid;
            // The cell count LC bounds every copy between the model and m_Z.
            m_celcnt = m_model.Grid.LC;
            groupBox4.Visible = true;
            GetData();
            // Selects row 0 (wave height) so an Apply run always has a row to work on.
            cbxParam.SelectedIndex = 0;
        }

        public float[][] Results {
            get { return m_Z_origin; }
        }

        private void rdbMesh_CheckedChanged(object sender, EventArgs e) {
            // Shared by both grid option buttons; the polygon file list is usable only while the
            // polygon option is checked.
            groupBox5.Enabled = rdbRegions.Checked;
        }

        private void rdbFile_CheckedChanged(object sender, EventArgs e) {
            groupBox6.Enabled = rdbXYZ.Checked;
        }

        private void rdbReplace_CheckedChanged(object sender, EventArgs e) {
            // Shared by all three option buttons; the Tag string is parsed, so each button's Tag
            // must hold an integer.
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
        }

        private void btnAddPoint_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog dlgFileOpen = new OpenFileDialog();
                dlgFileOpen.Title = "Open Data File";
                dlgFileOpen.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                dlgFileOpen.FilterIndex = 1;

                // This will let the user select several files
                dlgFileOpen.Multiselect = true;

                dlgFileOpen.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (dlgFileOpen.ShowDialog(this) == DialogResult.OK) {
                    // Each selected file becomes one list entry plus one FileItem at the same
                    // index, keeping the two lists aligned.
                    foreach (var file in dlgFileOpen.FileNames) {
                        OverlayLayer item = new OverlayLayer();
                        item.ReadFromFile(file, true);
                        m_data.Add(item);

                        m_files.Add(new FileItem(file));
                    }

                    // Clearing DataSource first makes the list box rebind to the same List
                    // instance and show the new entries.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_data;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgFileOpen.FileName));
                }
            }
            catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAddLine_Click(object sender, EventArgs e) {
            try {
                OpenFileDialog dlgFileOpen = new OpenFileDialog();
                dlgFileOpen.Title = "Open Polygon File";
                dlgFileOpen.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                dlgFileOpen.FilterIndex = 1;

                // This will let the user select several files
                dlgFileOpen.Multiselect = true;

                dlgFileOpen.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (dlgFileOpen.ShowDialog(this) == DialogResult.OK) {
                    foreach (var file in dlgFileOpen.FileNames) {
                        OverlayLayer item = new OverlayLayer();
                        item.ReadFromFile(file, true);
                        m_polygons.Add(item);
                    }

                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgFileOpen.FileName));
                }
            }
            catch (Exception ex) {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDelPoint_Click(object sender, EventArgs e) {
            // Walks the selection from the highest index down so removing an item does not shift
            // the indices still to be removed; for selected indices 1 and 3, 3 is removed before
            // 1.
            for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; --i) {
                int selIndex = lstPoint.SelectedIndices[i];
                m_data.RemoveAt(selIndex);
                m_files.RemoveAt(selIndex);
            }

            lstPoint.DataSource = null;
            lstPoint.DataSource = m_data;
            lstPoint.Refresh();
        }

        private void btnDelLine_Click(object sender, EventArgs e) {
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; --i) {
                int selIndex = lstLine.SelectedIndices[i];
                // No parallel list exists for polygons, so only this list is changed.
                m_polygons.RemoveAt(selIndex);
            }

            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }

        private void btnSave_Click(object sender, EventArgs e) {
            // Shares the m_Z arrays rather than copying them; a later Apply run would also change
            // what Results returns.
            m_Z_origin = m_Z;

            SetData();
        }

        private void GetData() {
            //按计算点计算
            ArrayResize.Resize2D(ref m_Z, 5, m_celcnt);

            // Reads only index 0 of the first dimension of each wave array.
            for (int c = 0; c < m_celcnt; c++) {
                m_Z[0][c] = m_model.WaveModule.Height[0][c];
                m_Z[1][c] = m_model.WaveModule.Direction[0][c];
                m_Z[2][c] = m_model.WaveModule.Period[0][c];
                m_Z[3][c] = m_model.WaveModule.Length[0][c];
                m_Z[4][c] = m_model.WaveModule.Dissipation[0][c];
            }
        }

        private void SetData() {
            //循环保存
            for (int t = 0; t < m_celcnt; t++) {
                m_model.WaveModule.Height[0][t] = m_Z[0][t];
                m_model.WaveModule.Direction[0][t] = m_Z[1][t];
                m_model.WaveModule.Period[0][t] = m_Z[2][t];
                m_model.WaveModule.Length[0][t] = m_Z[3][t];
                m_model.WaveModule.Dissipation[0][t] = m_Z[4][t];
            }
        }

        /// <summary>
        /// The selected row is copied into Z, changed, and copied back, so the other four rows are
        /// never touched.
        /// </summary>
        private void btnInterp_Click(object sender, EventArgs e) {
            Cursor = Cursors.WaitCursor;

            int cnt = m_Z.Length;
            m_clsId = cbxParam.SelectedIndex;

            // get the input values
            float level = 0;
            // On a parse failure TryParse sets level to 0, so text that is not a number acts as
            // the constant 0.
            float.TryParse(txtLevel.Text, out level);
            Stopwatch timer = new Stopwatch();

            float[] Z = new float[m_celcnt];

            // SelectedIndex is -1 when nothing is selected; Z then stays all zeros and nothing is
            // written back into m_Z.
            if (m_clsId >= 0) {
                for (int i = 0; i < m_celcnt; ++i) {
                    Z[i] = m_Z[m_clsId][i];
                }
            }

            if (rdbConst.Checked) {
                timer.Start();
                this.SetValues(level, ref Z);
                progressBar1.Value = progressBar1.Maximum;
                timer.Stop();
            }
            else if (rdbXYZ.Checked) {
                timer.Start();
                InterpolateXYZ(level, ref Z);
                progressBar1.Value = progressBar1.Maximum;
                timer.Stop();

                // Reports Z.Length, the total number of cells, whatever count InterpolateXYZ
                // returned.
                DialogService.Show(string.Format("Modified {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!",
                    Z.Length, timer.Elapsed),
                    EE_Config.ApplicationName());
            }

            if (m_clsId >= 0) {
                for (int i = 0; i < m_celcnt; ++i) {
                    m_Z[m_clsId][i] = Z[i];
                }
            }

            // OK stays disabled until at least one Apply run has changed m_Z.
            btnSave.Enabled = true;

            Cursor = Cursors.Default;
        }

        public void SetValues(float level, ref float[] Z) {
            List<int> result = null;
            // Passing null instead of the polygon list means every cell is a candidate.
            var layers = rdbRegions.Checked ? m_polygons : null;
            int cntOut = 0;

            switch (m_method) {
                case 0:
                    // The last argument is not m_method itself: Maximum (1) passes 2 and Minimum
                    // (2) passes 1.
                    result = EVRALIX.Common.Numerical.Interpolation2D.SetValue(m_X, m_Y, ref Z, layers, progressBar1, level, 0);
                    break;
                case 1:
                    result = EVRALIX.Common.Numerical.Interpolation2D.SetValue(m_X, m_Y, ref Z, layers, progressBar1, level, 2);
                    break;
                case 2:
                    result = EVRALIX.Common.Numerical.Interpolation2D.SetValue(m_X, m_Y, ref Z, layers, progressBar1, level, 1);
                    break;
            }

            // A null result counts every cell as modified; otherwise the count of the returned
            // list is shown.
            cntOut = result == null ? Z.Length : result.Count;
            DialogService.Show(string.Format("Modified {0} cells!", cntOut), EE_Config.ApplicationName());
        }

        public List<int> InterpolateXYZ(float level, ref float[] Z) {
            List<int> result = null;

            var layers = rdbRegions.Checked ? m_polygons : null;

            // Case 0 interpolates from the data files by IDW. Cases 1 and 2 interpolate into a
            // copy and keep the higher or the lower value of each cell.
            switch (m_method) {
                case 0:
                    result = global::Interpolations.Interpolate(m_grid, ref Z, m_files, layers, progressBar1, m_quads, m_neighbours, m_power);
                    break;
                case 1: {
                        // Working on a clone leaves Z intact for the comparison, and cells the
                        // interpolation leaves alone keep their old value in both arrays. Example:
                        // a cell at 1.2 that interpolates to 1.5 becomes 1.5, while one that
                        // interpolates to 0.9 stays 1.2.
                        float[] dMax = (float[])Z.Clone();
                        result = global::Interpolations.Interpolate(m_grid, ref dMax, m_files, layers, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; ++i) Z[i] = Math.Max(Z[i], dMax[i]);
                    }
                    break;
                case 2: {
                        // Same scheme as the maximum case with the smaller value kept: 1.2 against
                        // 0.9 gives 0.9.
                        float[] dMin = (float[])Z.Clone();
                        result = global::Interpolations.Interpolate(m_grid, ref dMin, m_files, layers, progressBar1, m_quads, m_neighbours, m_power);
                        for (int i = 0; i < Z.Length; ++i) Z[i] = Math.Min(Z[i], dMin[i]);
                    }
                    break;
            }

            return result;
        }

        private void btnMore_Click(object sender, EventArgs e) {
            // Initialize the prompting string and default response arrays
            int nOpts = 3;

            // The prompts and defaults are handed to frmOptionView through the shared GenOpts
            // fields, and the edited strings are read back from GenOpts.Def after OK.
            GenOpts.Caption = "Interpolation Options";
            GenOpts.nOpts = nOpts;
            GenOpts.Prompt = new string[nOpts];
            GenOpts.Def = new string[nOpts];
            GenOpts.DefToolTips = new string[nOpts];
            GenOpts.Prompt[0] = "Order of IDW Interpolation";
            GenOpts.Def[0] = m_power.ToString();

            GenOpts.Prompt[1] = "Number of Neighbour Points";
            GenOpts.Def[1] = m_neighbours.ToString();
            GenOpts.Prompt[2] = "Number of Quadrants";
            GenOpts.Def[2] = m_quads.ToString();

            var frm = new frmOptionView(null, false);
            if (frm.ShowDialog(this) == DialogResult.OK) {
                // A string that fails to parse sets the field to 0 instead of keeping its previous
                // value.
                Double.TryParse(GenOpts.Def[0], out m_power);
                Int32.TryParse(GenOpts.Def[1], out m_neighbours);
                Int32.TryParse(GenOpts.Def[2], out m_quads);
            }
        }

        private void SetToolTips() {
            ToolTip tt = new ToolTip();
            tt.SetToolTip(this.rdbMesh, "All grid cells will be modified");
            tt.SetToolTip(this.rdbRegions, "Only grid cells inside polygons will be modified");
            tt.SetToolTip(this.rdbConst, "Modify with a constant value");
            tt.SetToolTip(this.txtLevel, "Value to set grid cells");
            tt.SetToolTip(this.cbxParam, "Select the class to update");
            tt.SetToolTip(this.rdbXYZ, "Modify with data points from files");
            tt.SetToolTip(this.rdbReplace, "Update grid cells with interpolated values from data");
            tt.SetToolTip(this.rdbMax, "Update a grid cell only if the data is higher its value");
            tt.SetToolTip(this.rdbMin, "Update a grid cell only if the data is lower its value");
            tt.SetToolTip(this.lstLine, "List of polygon files for cell checking");
            tt.SetToolTip(this.btnAddLine, "Add a polygon file");
            tt.SetToolTip(this.btnDelLine, "Remove the selected polygon file");
            tt.SetToolTip(this.lstPoint, "List of data files will be used");
            tt.SetToolTip(this.btnAddPoint, "Add a XYZ scatter data file");
            tt.SetToolTip(this.btnDelPoint, "Remove the selected XYZ scatter data file");
            tt.SetToolTip(this.btnInterp, "Start processing for grid cells");
            tt.SetToolTip(this.btnSave, "Apply the changes to grid cells and return");
            tt.SetToolTip(this.btnClose, "Close this form without changing grid cells");
            tt.SetToolTip(this.btnMore, "Interpolation options");
        }

        protected override void Dispose(bool disposing) {
            // Releases the designer component container, if any, before the base form cleanup.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the option buttons' Tag values feed m_method, Replacement, Constant and
        /// All grid cells start checked, and the polygon group and OK button start disabled. OK
        /// returns DialogResult.OK, Cancel returns DialogResult.Cancel, and Enter triggers Apply.
        /// </summary>
        private void InitializeComponent() {
            groupBox4 = new GroupBox();
            btnMore = new Button();
            rdbMin = new RadioButton();
            rdbMax = new RadioButton();
            rdbReplace = new RadioButton();
            groupBox3 = new GroupBox();
            label1 = new Label();
            cbxParam = new ComboBox();
            txtLevel = new TextBox();
            rdbXYZ = new RadioButton();
            rdbConst = new RadioButton();
            groupBox2 = new GroupBox();
            rdbRegions = new RadioButton();
            rdbMesh = new RadioButton();
            btnClose = new Button();
            btnSave = new Button();
            btnInterp = new Button();
            groupBox5 = new GroupBox();
            lstLine = new ListBox();
            panel1 = new Panel();
            btnDelLine = new Button();
            btnAddLine = new Button();
            panel3 = new Panel();
            panel4 = new Panel();
            panel6 = new Panel();
            progressBar1 = new ProgressBar();
            groupBox8 = new GroupBox();
            groupBox6 = new GroupBox();
            lstPoint = new ListBox();
            panel2 = new Panel();
            btnDelPoint = new Button();
            btnAddPoint = new Button();
            groupBox4.SuspendLayout();
            groupBox3.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox5.SuspendLayout();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            panel4.SuspendLayout();
            panel6.SuspendLayout();
            groupBox8.SuspendLayout();
            groupBox6.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(btnMore);
            groupBox4.Controls.Add(rdbMin);
            groupBox4.Controls.Add(rdbMax);
            groupBox4.Controls.Add(rdbReplace);
            groupBox4.Location = new Point(332, 5);
            groupBox4.Margin = new Padding(4, 5, 4, 5);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(4, 5, 4, 5);
            groupBox4.Size = new Size(358, 135);
            groupBox4.TabIndex = 2;
            groupBox4.TabStop = false;
            groupBox4.Text = "Interpolation Options";
            // 
            // btnMore
            // 
            btnMore.Location = new Point(252, 25);
            btnMore.Name = "btnMore";
            btnMore.Size = new Size(94, 34);
            btnMore.TabIndex = 4;
            btnMore.Text = "More ...";
            btnMore.UseVisualStyleBackColor = true;
            btnMore.Click += btnMore_Click;
            // 
            // rdbMin
            // 
            rdbMin.AutoSize = true;
            rdbMin.Location = new Point(15, 100);
            rdbMin.Margin = new Padding(4, 5, 4, 5);
            rdbMin.Name = "rdbMin";
            rdbMin.Size = new Size(138, 24);
            rdbMin.TabIndex = 3;
            rdbMin.Tag = "2";
            rdbMin.Text = "Minimum value";
            rdbMin.UseVisualStyleBackColor = true;
            rdbMin.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // rdbMax
            // 
            rdbMax.AutoSize = true;
            rdbMax.Location = new Point(15, 65);
            rdbMax.Margin = new Padding(4, 5, 4, 5);
            rdbMax.Name = "rdbMax";
            rdbMax.Size = new Size(142, 24);
            rdbMax.TabIndex = 2;
            rdbMax.Tag = "1";
            rdbMax.Text = "Maximum value";
            rdbMax.UseVisualStyleBackColor = true;
            rdbMax.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // rdbReplace
            // 
            rdbReplace.AutoSize = true;
            rdbReplace.Checked = true;
            rdbReplace.Location = new Point(15, 29);
            rdbReplace.Margin = new Padding(4, 5, 4, 5);
            rdbReplace.Name = "rdbReplace";
            rdbReplace.Size = new Size(129, 24);
            rdbReplace.TabIndex = 1;
            rdbReplace.TabStop = true;
            rdbReplace.Tag = "0";
            rdbReplace.Text = "Replacement";
            rdbReplace.UseVisualStyleBackColor = true;
            rdbReplace.CheckedChanged += rdbReplace_CheckedChanged;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label1);
            groupBox3.Controls.Add(cbxParam);
            groupBox3.Controls.Add(txtLevel);
            groupBox3.Controls.Add(rdbXYZ);
            groupBox3.Controls.Add(rdbConst);
            groupBox3.Location = new Point(4, 140);
            groupBox3.Margin = new Padding(4, 5, 4, 5);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(4, 5, 4, 5);
            groupBox3.Size = new Size(686, 109);
            groupBox3.TabIndex = 3;
            groupBox3.TabStop = false;
            groupBox3.Text = "Values to Set";
            // 
            // label1
            // 
            label1.Location = new Point(231, 25);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(164, 31);
            label1.TabIndex = 4;
            label1.Text = "Parameter:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxParam
            // 
            cbxParam.FormattingEnabled = true;
            cbxParam.Items.AddRange(new object[] { "Wave Height", "Wave Angle", "Wave Period", "Wave Length", "Wave Energy Dissipation" });
            cbxParam.Location = new Point(399, 26);
            cbxParam.Margin = new Padding(4, 5, 4, 5);
            cbxParam.Name = "cbxParam";
            cbxParam.Size = new Size(272, 28);
            cbxParam.TabIndex = 5;
            // 
            // txtLevel
            // 
            txtLevel.Location = new Point(117, 27);
            txtLevel.Margin = new Padding(4, 5, 4, 5);
            txtLevel.Name = "txtLevel";
            txtLevel.Size = new Size(103, 26);
            txtLevel.TabIndex = 2;
            txtLevel.Text = "0";
            txtLevel.TextAlign = HorizontalAlignment.Center;
            // 
            // rdbXYZ
            // 
            rdbXYZ.AutoSize = true;
            rdbXYZ.Location = new Point(15, 65);
            rdbXYZ.Margin = new Padding(4, 5, 4, 5);
            rdbXYZ.Name = "rdbXYZ";
            rdbXYZ.Size = new Size(212, 24);
            rdbXYZ.TabIndex = 3;
            rdbXYZ.Tag = "1";
            rdbXYZ.Text = "From Scatter (XYZ) Data";
            rdbXYZ.UseVisualStyleBackColor = true;
            rdbXYZ.CheckedChanged += rdbFile_CheckedChanged;
            // 
            // rdbConst
            // 
            rdbConst.AutoSize = true;
            rdbConst.Checked = true;
            rdbConst.Location = new Point(15, 28);
            rdbConst.Margin = new Padding(4, 5, 4, 5);
            rdbConst.Name = "rdbConst";
            rdbConst.Size = new Size(99, 24);
            rdbConst.TabIndex = 1;
            rdbConst.TabStop = true;
            rdbConst.Tag = "0";
            rdbConst.Text = "Constant";
            rdbConst.UseVisualStyleBackColor = true;
            rdbConst.CheckedChanged += rdbFile_CheckedChanged;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rdbRegions);
            groupBox2.Controls.Add(rdbMesh);
            groupBox2.Location = new Point(4, 5);
            groupBox2.Margin = new Padding(4, 5, 4, 5);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 5, 4, 5);
            groupBox2.Size = new Size(316, 135);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            rdbRegions.AutoSize = true;
            rdbRegions.Location = new Point(15, 65);
            rdbRegions.Margin = new Padding(4, 5, 4, 5);
            rdbRegions.Name = "rdbRegions";
            rdbRegions.Size = new Size(242, 24);
            rdbRegions.TabIndex = 2;
            rdbRegions.Tag = "1";
            rdbRegions.Text = "Only grid cells inside polygons";
            rdbRegions.UseVisualStyleBackColor = true;
            rdbRegions.CheckedChanged += rdbMesh_CheckedChanged;
            // 
            // rdbMesh
            // 
            rdbMesh.AutoSize = true;
            rdbMesh.Checked = true;
            rdbMesh.Location = new Point(15, 29);
            rdbMesh.Margin = new Padding(4, 5, 4, 5);
            rdbMesh.Name = "rdbMesh";
            rdbMesh.Size = new Size(116, 24);
            rdbMesh.TabIndex = 1;
            rdbMesh.TabStop = true;
            rdbMesh.Tag = "0";
            rdbMesh.Text = "All grid cells";
            rdbMesh.UseVisualStyleBackColor = true;
            rdbMesh.CheckedChanged += rdbMesh_CheckedChanged;
            // 
            // btnClose
            // 
            btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnClose.Location = new Point(566, 9);
            btnClose.Margin = new Padding(4, 5, 4, 5);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(112, 35);
            btnClose.TabIndex = 52;
            btnClose.Text = "Cancel";
            btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnSave.Enabled = false;
            btnSave.Location = new Point(416, 9);
            btnSave.Margin = new Padding(4, 5, 4, 5);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(112, 35);
            btnSave.TabIndex = 51;
            btnSave.Text = "OK";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnInterp
            // 
            btnInterp.Location = new Point(40, 9);
            btnInterp.Margin = new Padding(4, 5, 4, 5);
            btnInterp.Name = "btnInterp";
            btnInterp.Size = new Size(244, 35);
            btnInterp.TabIndex = 50;
            btnInterp.Text = "Apply Defined Conditions";
            btnInterp.UseVisualStyleBackColor = true;
            btnInterp.Click += btnInterp_Click;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(lstLine);
            groupBox5.Controls.Add(panel1);
            groupBox5.Dock = DockStyle.Top;
            groupBox5.Enabled = false;
            groupBox5.Location = new Point(0, 0);
            groupBox5.Margin = new Padding(4, 5, 4, 5);
            groupBox5.Name = "groupBox5";
            groupBox5.Padding = new Padding(4, 5, 4, 5);
            groupBox5.Size = new Size(708, 189);
            groupBox5.TabIndex = 40;
            groupBox5.TabStop = false;
            groupBox5.Text = "Polygon Files";
            // 
            // lstLine
            // 
            lstLine.Dock = DockStyle.Fill;
            lstLine.FormattingEnabled = true;
            lstLine.ItemHeight = 20;
            lstLine.Location = new Point(4, 24);
            lstLine.Margin = new Padding(4, 5, 4, 5);
            lstLine.Name = "lstLine";
            lstLine.Size = new Size(700, 115);
            lstLine.TabIndex = 6;
            // 
            // panel1
            // 
            panel1.Controls.Add(btnDelLine);
            panel1.Controls.Add(btnAddLine);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(4, 139);
            panel1.Margin = new Padding(4, 5, 4, 5);
            panel1.Name = "panel1";
            panel1.Size = new Size(700, 45);
            panel1.TabIndex = 7;
            // 
            // btnDelLine
            // 
            btnDelLine.Location = new Point(168, 5);
            btnDelLine.Margin = new Padding(4, 5, 4, 5);
            btnDelLine.Name = "btnDelLine";
            btnDelLine.Size = new Size(112, 35);
            btnDelLine.TabIndex = 8;
            btnDelLine.Text = "Remove File";
            btnDelLine.UseVisualStyleBackColor = true;
            btnDelLine.Click += btnDelLine_Click;
            // 
            // btnAddLine
            // 
            btnAddLine.Location = new Point(36, 5);
            btnAddLine.Margin = new Padding(4, 5, 4, 5);
            btnAddLine.Name = "btnAddLine";
            btnAddLine.Size = new Size(112, 35);
            btnAddLine.TabIndex = 7;
            btnAddLine.Text = "Add File";
            btnAddLine.UseVisualStyleBackColor = true;
            btnAddLine.Click += btnAddLine_Click;
            // 
            // panel3
            // 
            panel3.Controls.Add(groupBox2);
            panel3.Controls.Add(groupBox3);
            panel3.Controls.Add(groupBox4);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new Point(0, 0);
            panel3.Name = "panel3";
            panel3.Size = new Size(708, 262);
            panel3.TabIndex = 32;
            // 
            // panel4
            // 
            panel4.Controls.Add(groupBox5);
            panel4.Dock = DockStyle.Top;
            panel4.Location = new Point(0, 262);
            panel4.Name = "panel4";
            panel4.Size = new Size(708, 189);
            panel4.TabIndex = 40;
            // 
            // panel6
            // 
            panel6.Controls.Add(btnInterp);
            panel6.Controls.Add(btnSave);
            panel6.Controls.Add(btnClose);
            panel6.Dock = DockStyle.Bottom;
            panel6.Location = new Point(0, 728);
            panel6.Name = "panel6";
            panel6.Size = new Size(708, 54);
            panel6.TabIndex = 53;
            // 
            // progressBar1
            // 
            progressBar1.Dock = DockStyle.Fill;
            progressBar1.Location = new Point(4, 24);
            progressBar1.Margin = new Padding(4, 5, 4, 5);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(700, 28);
            progressBar1.TabIndex = 0;
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(progressBar1);
            groupBox8.Dock = DockStyle.Bottom;
            groupBox8.Location = new Point(0, 671);
            groupBox8.Margin = new Padding(4, 5, 4, 5);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new Padding(4, 5, 4, 5);
            groupBox8.Size = new Size(708, 57);
            groupBox8.TabIndex = 42;
            groupBox8.TabStop = false;
            groupBox8.Text = "Progress";
            // 
            // groupBox6
            // 
            groupBox6.Controls.Add(lstPoint);
            groupBox6.Controls.Add(panel2);
            groupBox6.Dock = DockStyle.Fill;
            groupBox6.Location = new Point(0, 451);
            groupBox6.Margin = new Padding(4, 5, 4, 5);
            groupBox6.Name = "groupBox6";
            groupBox6.Padding = new Padding(4, 5, 4, 5);
            groupBox6.Size = new Size(708, 220);
            groupBox6.TabIndex = 41;
            groupBox6.TabStop = false;
            groupBox6.Text = "Data Files";
            // 
            // lstPoint
            // 
            lstPoint.Dock = DockStyle.Fill;
            lstPoint.FormattingEnabled = true;
            lstPoint.ItemHeight = 20;
            lstPoint.Location = new Point(4, 24);
            lstPoint.Margin = new Padding(4, 5, 4, 5);
            lstPoint.Name = "lstPoint";
            lstPoint.Size = new Size(700, 146);
            lstPoint.TabIndex = 8;
            // 
            // panel2
            // 
            panel2.Controls.Add(btnDelPoint);
            panel2.Controls.Add(btnAddPoint);
            panel2.Dock = DockStyle.Bottom;
            panel2.Location = new Point(4, 170);
            panel2.Margin = new Padding(4, 5, 4, 5);
            panel2.Name = "panel2";
            panel2.Size = new Size(700, 45);
            panel2.TabIndex = 9;
            // 
            // btnDelPoint
            // 
            btnDelPoint.Location = new Point(168, 5);
            btnDelPoint.Margin = new Padding(4, 5, 4, 5);
            btnDelPoint.Name = "btnDelPoint";
            btnDelPoint.Size = new Size(112, 35);
            btnDelPoint.TabIndex = 10;
            btnDelPoint.Text = "Remove File";
            btnDelPoint.UseVisualStyleBackColor = true;
            btnDelPoint.Click += btnDelPoint_Click;
            // 
            // btnAddPoint
            // 
            btnAddPoint.Location = new Point(36, 5);
            btnAddPoint.Margin = new Padding(4, 5, 4, 5);
            btnAddPoint.Name = "btnAddPoint";
            btnAddPoint.Size = new Size(112, 35);
            btnAddPoint.TabIndex = 9;
            btnAddPoint.Text = "Add File";
            btnAddPoint.UseVisualStyleBackColor = true;
            btnAddPoint.Click += btnAddPoint_Click;
            // 
            // frmInterpWave
            // 
            AcceptButton = btnInterp;
            AutoScaleDimensions = new SizeF(9F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(708, 782);
            Controls.Add(groupBox6);
            Controls.Add(groupBox8);
            Controls.Add(panel6);
            Controls.Add(panel4);
            Controls.Add(panel3);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(6, 8, 6, 8);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmInterpWave";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Interpolate Classed Data";
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox5.ResumeLayout(false);
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel6.ResumeLayout(false);
            groupBox8.ResumeLayout(false);
            groupBox6.ResumeLayout(false);
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Controls created by InitializeComponent; the handlers above reach them directly by these
        /// names.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox4;
        private RadioButton rdbMin;
        private RadioButton rdbMax;
        private RadioButton rdbReplace;
        private GroupBox groupBox3;
        private TextBox txtLevel;
        private RadioButton rdbXYZ;
        private RadioButton rdbConst;
        private GroupBox groupBox2;
        private RadioButton rdbRegions;
        private RadioButton rdbMesh;
        private ComboBox cbxParam;
        private Button btnClose;
        private Button btnSave;
        private Button btnInterp;
        private GroupBox groupBox5;
        private ListBox lstLine;
        private Panel panel1;
        private Button btnDelLine;
        private Button btnAddLine;
        private Panel panel3;
        private Panel panel4;
        private Panel panel6;
        private Button btnMore;
        private ProgressBar progressBar1;
        private GroupBox groupBox8;
        private GroupBox groupBox6;
        private ListBox lstPoint;
        private Panel panel2;
        private Button btnDelPoint;
        private Button btnAddPoint;
        private Label label1;
    }
}
