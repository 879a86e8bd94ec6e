/*
 * Lets the user assign new values to grid cells, either one constant or values taken from
 * scatter-data files, across all cells or only cells inside polygon layers. The constructor copies
 * cell centroids and values into working arrays. Radio-button handlers set m_method from the
 * checked button's Tag and enable or disable the matching option groups. btnInterp_Click sends the
 * working values to Interpolation2D or Interpolations with a mode number, and those calls change
 * m_Z through a ref argument. The caller's array stays in Results until OK swaps in the working
 * array, so Cancel discards every run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Numerical;

namespace EVRALIX.EE 
{ 
	public class frmInterp2D : frmBase 
    { 
		#region vars
		/// <summary>
		/// Grid handed to the constructor; only the file-based methods in btnInterp_Click use it,
		/// while constant mode works from m_X and m_Y.
		/// </summary>
		protected Grid m_grid;
		/// <summary>
		/// Scatter-data files shown in lstPoint; they are only wrapped as FileItem here, and their
		/// contents are read by the Interpolations calls.
		/// </summary>
		protected List<FileItem> m_files = new List<FileItem>();
		/// <summary>
		/// Polygon layers shown in lstLine; each is read from disk when added, and they are passed
		/// on only when "Only grid cells inside polygons" is checked.
		/// </summary>
		protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();

		/// <summary>
		/// Working copies of cell centroid X, Y and value; m_Z is the array every run modifies.
		/// </summary>
		protected double[] m_X;
		protected double[] m_Y;
		protected float[] m_Z;
		/// <summary>
		/// Array supplied by the caller; btnSave_Click replaces it with m_Z.
		/// </summary>
		protected float[] m_Z_origin;
		/// <summary>
		/// Mode copied from the Tag of the checked option: "0" interpolate to centroid (the
		/// default, matching the pre-checked button), "1" average, "2" maximum, "3" minimum.
		/// </summary>
		protected int m_method;
		/// <summary>
		/// Quadrant count, neighbour count and IDW power; only mode 0 with file data uses them, and
		/// btnMore_Click edits them.
		/// </summary>
		protected int m_quads = 8;
		protected int m_neighbours = 3;
        protected double m_power = 3.0;
        protected int m_clsId;
        private IContainer components;
        private Button btnClose;
		private Button btnSave;
		private Button btnInterp;
		private GroupBox groupBox6;
		private ListBox lstPoint;
		private Panel panel2;
		private Button btnDelPoint;
		private Button btnAddPoint;
		private GroupBox groupBox5;
		private ListBox lstLine;
		private Panel panel1;
		private Button btnDelLine;
		private Button btnAddLine;
		private GroupBox groupBox4;
        private RadioButton rdbInverseDistance;
        private GroupBox groupBox3;
        private TextBox txtLevel;
        private RadioButton rdbFile;
        private RadioButton rdbConst;
        private GroupBox groupBox2;
        private RadioButton rdbRegions;
        private RadioButton rdbAllCells;
        private RadioButton radioButton1;
        private GroupBox groupBox1;
        private ProgressBar progressBar1;
        private Panel panel3;
        private Panel panel4;
        private Panel panel6;
        private Panel panel7;
        private Button btnMore;
        private RadioButton rdbMin;
        private RadioButton rdbMax;
        private RadioButton rdbAvg;
        private CheckBox chkMinPoints;
        private NumericUpDown nudMinPoints;
        private Label lblMin;
        #endregion
        #region properties

        /// <summary>
        /// Holds the caller's own array until OK is pressed, then the working array with the
        /// changes.
        /// </summary>
        public float[] Results { get { return m_Z_origin; } }
		#endregion
		
		/// <summary>
		/// PopulateArrays must run here, before any handler uses m_X, m_Y or m_Z.
		/// </summary>
		public frmInterp2D(Grid grid, float[] Z) 
        { 
			InitializeComponent(); 
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.m_grid = grid;
            this.PopulateArrays(grid, Z);
            SetToolTips();
		} 

		/// <summary>
		/// Copies up to the shorter of LC and Z.Length. With LC=5 and Z.Length=3, m_Z becomes
		/// {Z0,Z1,Z2,0,0}. Because m_Z is a separate array, the caller's Z is not touched until OK.
		/// </summary>
		public void PopulateArrays(Grid grid, float[] Z)
        { 
			m_X = new double[grid.LC]; 
			m_Y = new double[grid.LC]; 
			m_Z = new float[grid.LC]; 
			m_Z_origin = Z; 
			for (int i = 0; i < grid.LC && i < Z.Length; i++) 
            { 
				m_X[i] = grid.Cells[i].Xc; 
				m_Y[i] = grid.Cells[i].Yc; 
				m_Z[i] = Z[i]; 
			} 
		} 
	  
		/// <summary>
		/// X and Y are stored as given, while Z is copied into a new m_Z. m_grid is left unchanged,
		/// so file-based runs still use the constructor's grid.
		/// </summary>
		public void PopulateArrays(double[] X, double[] Y, float[] Z) 
        { 
			m_X = X; 
			m_Y = Y; 
			m_Z_origin = Z; 
			m_Z = new float[Z.Length]; 
			for (int i = 0; i < Z.Length; i++) 
            { 
				m_Z[i] = Z[i]; 
			} 
		} 

		/// <summary>
		/// Shared by rdbAllCells, rdbRegions and radioButton1; the polygon list is usable only
		/// while "inside polygons" is checked.
		/// </summary>
		private void rdbMesh_CheckedChanged(object sender, EventArgs e) 
        { 
			groupBox5.Enabled = rdbRegions.Checked; 
		} 

		/// <summary>
		/// Wired to both rdbConst and rdbFile, so it runs for the button being unchecked and the
		/// one being checked. Every state is therefore recomputed from the current checks, not from
		/// the sender.
		/// </summary>
		private void rdbFile_CheckedChanged(object sender, EventArgs e) 
        { 
			groupBox4.Enabled = rdbFile.Checked; 
			groupBox6.Enabled = rdbFile.Checked; 
			txtLevel.Enabled = rdbConst.Checked;
            // The minimum-points option applies only to averaging scatter data, so it needs both
            // file mode and rdbAvg.
            chkMinPoints.Enabled = rdbAvg.Checked && rdbFile.Checked;
            // The number box is live only when the check box is both enabled and ticked.
            nudMinPoints.Enabled = chkMinPoints.Enabled && chkMinPoints.Checked;
            lblMin.Enabled = nudMinPoints.Enabled;
		}

		private void rdbInverseDistance_CheckedChanged(object sender, EventArgs e) 
        { 
			// to centroid
			m_method = Convert.ToInt32(((RadioButton)sender).Tag); 
            chkMinPoints.Enabled = rdbAvg.Checked && rdbFile.Checked;
            nudMinPoints.Enabled = chkMinPoints.Enabled && chkMinPoints.Checked;
            lblMin.Enabled = nudMinPoints.Enabled;
        } 

		private void chkMinPoints_CheckedChanged(object sender, EventArgs e) 
        {
            // Only reachable while the check box is enabled, so its own enabled state need not be
            // rechecked.
            nudMinPoints.Enabled = chkMinPoints.Checked;
            lblMin.Enabled = chkMinPoints.Checked;
        } 

        /// <summary>
        /// Multiselect adds every chosen file, and duplicates are accepted. The working folder is
        /// taken from Dlg.FileName, the first selected file.
        /// </summary>
        private void btnAddPoint_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog Dlg = new OpenFileDialog();
                Dlg.Title = "Open Data File";

                Dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz|All Files (*.*)|*.*";
                Dlg.FilterIndex = 1;
                Dlg.Multiselect = true;
                Dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (Dlg.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string path in Dlg.FileNames)
                    {
                        m_files.Add(new FileItem(path));
                    }
                    // List<T> raises no change events, so the DataSource is cleared and reassigned
                    // to make the ListBox show the new items.
                    lstPoint.DataSource = null;
                    lstPoint.DataSource = m_files;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(Dlg.FileName));
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The drop is offered as Copy if at least one dragged path has an accepted extension;
        /// otherwise the cursor shows no drop.
        /// </summary>
        private void lstPoint_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (Array.Exists(files, f => IsValidPolygonFile(f)))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Only paths with accepted extensions are added. The list is rebound and the working
        /// folder updated only if something was added, using the folder of the last accepted file.
        /// </summary>
        private void lstPoint_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            string lastAdded = null;
            foreach (string path in files)
            {
                if (IsValidPolygonFile(path))
                {
                    m_files.Add(new FileItem(path));
                    lastAdded = path;
                }
            }

            if (lastAdded != null)
            {
                lstPoint.DataSource = null;
                lstPoint.DataSource = m_files;
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(lastAdded));
            }
        }

        private void lstLine_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (Array.Exists(files, f => IsValidPolygonFile(f)))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Each accepted file is read immediately. A file that fails to read shows its message and
        /// is skipped, while the remaining dropped files are still tried.
        /// </summary>
        private void lstLine_DragDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
            string lastAdded = null;
            foreach (string path in files)
            {
                if (IsValidPolygonFile(path))
                {
                    try
                    {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(path, true);
                        m_polygons.Add(layer);
                        lastAdded = path;
                    }
                    catch (Exception err)
                    {
                        DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            if (lastAdded != null)
            {
                lstLine.DataSource = null;
                lstLine.DataSource = m_polygons;
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(lastAdded));
            }
        }

        /// <summary>
        /// Splits the dialog filter on '|' and then ';' and strips leading '*', giving entries such
        /// as ".xyz". The file's extension is then compared to each entry ignoring case. Example:
        /// "Survey.XYZ" gives ".XYZ", which matches ".xyz". A path with no extension returns false.
        /// </summary>
        private static bool IsValidPolygonFile(string path)
        {
            string ext = Path.GetExtension(path);
            if (string.IsNullOrEmpty(ext))
                return false;

            string[] allExts = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz"
                .Split('|');
            foreach (string filter in allExts)
            {
                string[] patterns = filter.Split(';');
                foreach (string pattern in patterns)
                {
                    string p = pattern.Trim().TrimStart('*');
                    if (string.Equals(ext, p, StringComparison.OrdinalIgnoreCase))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each selected file is read into an OverlayLayer in order. An exception jumps to the
        /// catch, so files after the failing one are not read and the list is not rebound.
        /// </summary>
        private void btnAddLine_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog Dlg = new OpenFileDialog();
                Dlg.Title = "Open Polygon File";

                Dlg.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                Dlg.FilterIndex = 1;
                Dlg.Multiselect = true;
                Dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (Dlg.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string path in Dlg.FileNames)
                    {
                        OverlayLayer layer = new OverlayLayer();
                        layer.ReadFromFile(path, true);
                        m_polygons.Add(layer);
                    }
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(Dlg.FileName));
                }
            }
            catch (Exception err)
            {
                DialogService.Show(err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

		private void btnDelPoint_Click(object sender, EventArgs e) { 
			// Selected indices ascend, so removal goes from the highest down. With 1 and 3
			// selected, 3 is removed first and index 1 still points at the intended item.
			for (int i = lstPoint.SelectedIndices.Count - 1; i >= 0; i--) { 
				int idx = lstPoint.SelectedIndices[i]; 
				m_files.RemoveAt(idx); 
			} 
			lstPoint.DataSource = null; 
			lstPoint.DataSource = m_files; 
			lstPoint.Refresh(); 
		} 

		private void btnDelLine_Click(object sender, EventArgs e) { 
			for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--) { 
				int idx = lstLine.SelectedIndices[i]; 
				m_polygons.RemoveAt(idx); 
			} 
			lstLine.DataSource = null; 
			lstLine.DataSource = m_polygons; 
			lstLine.Refresh(); 
		} 

        /// <summary>
        /// Runs the chosen assignment on m_Z. The button is disabled and a wait cursor shown for
        /// the duration, and the finally block restores both even if a call throws. There is no
        /// catch, so an exception leaves btnSave unchanged and propagates.
        /// </summary>
        private void btnInterp_Click(object sender, EventArgs e) 
        { 
			btnInterp.Enabled = false; 
			this.Cursor = Cursors.WaitCursor; 
			int cnt = 0; 
			float level = 0; 
			// If the text does not parse, TryParse leaves level at 0, so a blank or invalid entry
			// sets cells to 0.
			float.TryParse(txtLevel.Text, out level); 
			// A null polygon list stands for "all cells".
			List<OverlayLayer> polys = rdbRegions.Checked ? m_polygons : null;
            Stopwatch timer = new Stopwatch();
            List<int> changedIndexes = null;
			try
            { 
                
                if (rdbConst.Checked) // Constant value 
                 { 
                    timer.Start();
                     // Constant mode maps m_method to the SetValue mode: 0 and 1 both give 0, 2
                     // gives 2 and 3 gives 1. File mode below maps 2 and 3 the same way.
                     switch (m_method)
                    {
                        case 0:
                        case 1:
                            changedIndexes = Interpolation2D.SetValue(m_X, m_Y, ref m_Z, polys, progressBar1, level, 0);
                            break;
                        case 2:
                            changedIndexes = Interpolation2D.SetValue(m_X, m_Y, ref m_Z, polys, progressBar1, level, 2);
                            break;
                        case 3:
                            changedIndexes = Interpolation2D.SetValue(m_X, m_Y, ref m_Z, polys, progressBar1, level, 1);
                            break;
                    }
                    // A null list of changed indexes is counted as every entry of m_Z changed.
                    cnt = changedIndexes == null ? m_Z.Length : changedIndexes.Count;
						// Forces the bar to full whatever progress the called method reported.
						progressBar1.Value = progressBar1.Maximum;
						timer.Stop();
                        DialogService.Show($"Modified {cnt} cells in a time (HH:MM:SS) of {timer.Elapsed:hh\\:mm\\:ss\\.fff}!", EE_Config.ApplicationName());
                    } 
                else 
                 { 
                    timer.Start();
                      switch (m_method) 
                     { 
                          case 0: 
                            changedIndexes = Interpolations.Interpolate(m_grid, ref m_Z, m_files, polys, progressBar1, m_quads, m_neighbours, m_power);
							break; 
						case 1:
                            // 0 is passed when the minimum-points option is disabled or unticked;
                            // otherwise the box value, limited by the control to 1 to 10000
                            // (default 3).
                            int minPoints = chkMinPoints.Enabled && chkMinPoints.Checked ? (int)nudMinPoints.Value : 0;
                            changedIndexes = Interpolations.Average(m_grid, ref m_Z, m_files, polys, progressBar1, minPoints);
							break; 
						case 2: 
                            changedIndexes = Interpolations.SetValue(m_grid, ref m_Z, m_files, polys, progressBar1, 2);
							break; 
						case 3: 
                            changedIndexes = Interpolations.SetValue(m_grid, ref m_Z, m_files, polys, progressBar1, 1);
							break; 
					} 
                    cnt = changedIndexes == null ? m_Z.Length : changedIndexes.Count;
						progressBar1.Value = progressBar1.Maximum;
						timer.Stop();
                        DialogService.Show($"Modified {cnt} cells in a time (HH:MM:SS) of {timer.Elapsed:hh\\:mm\\:ss\\.fff}!", EE_Config.ApplicationName());
                    } 
				// OK becomes available only after a run that did not throw.
				btnSave.Enabled = true; 
			} 
			finally 
            { 
				btnInterp.Enabled = true; 
				this.Cursor = Cursors.Default; 
			} 
		} 

		private void btnSave_Click(object sender, EventArgs e) 
        { 
			// Makes Results return the working array. btnSave has DialogResult OK, so the form
			// closes after this click.
			m_Z_origin = m_Z; 
		} 

		/// <summary>
		/// Fills the shared EE_General.GenOpts with three prompts and the current values, then
		/// shows frmOptionView. The ordering of Def[0..2] must match the parsing below.
		/// </summary>
		private void btnMore_Click(object sender, EventArgs e) 
        { 
			int nD = 3; 
			EE_General.GenOpts.Caption = "Interpolation Options"; 
			EE_General.GenOpts.nOpts = nD; 
			EE_General.GenOpts.Prompt = new string[nD]; 
			EE_General.GenOpts.Def = new string[nD]; 
			EE_General.GenOpts.DefToolTips = new string[nD]; 
			EE_General.GenOpts.Prompt[0] = "Order of IDW Interpolation"; 
			EE_General.GenOpts.Def[0] = m_power.ToString(); 
			EE_General.GenOpts.Prompt[1] = "Number of Neighbour Points"; 
			EE_General.GenOpts.Def[1] = m_neighbours.ToString(); 
			EE_General.GenOpts.Prompt[2] = "Number of Quadrants"; 
			EE_General.GenOpts.Def[2] = m_quads.ToString(); 

			EVRALIX.frmOptionView frmGO = new EVRALIX.frmOptionView(null, false); 
            Common.Utilities.SetControlCenter(this, frmGO);
			if (frmGO.ShowDialog(this) == DialogResult.OK) 
            { 
                // TryParse writes its out argument even on failure, so an unparsable entry sets
                // the setting to 0 rather than keeping the old value; for example "abc" for
                // neighbours gives m_neighbours = 0.
                double.TryParse(EE_General.GenOpts.Def[0], out m_power); 
                int.TryParse(EE_General.GenOpts.Def[1], out m_neighbours); 
                int.TryParse(EE_General.GenOpts.Def[2], out m_quads); 
            }

		}

		private void SetToolTips() 
        { 
			// One ToolTip instance serves all listed controls.
			ToolTip tp = new ToolTip(); 
			tp.SetToolTip(this.rdbAllCells, "All grid cells will be modified"); 
			tp.SetToolTip(this.rdbRegions, "Only grid cells inside polygons will be modified"); 
			tp.SetToolTip(this.rdbConst, "Modify with a constant value"); 
			tp.SetToolTip(this.txtLevel, "Value to set grid cells"); 
			tp.SetToolTip(this.rdbFile, "Modify with data points from files"); 
			tp.SetToolTip(this.rdbInverseDistance, "Interpolate grid cell values at its centroids"); 
			tp.SetToolTip(this.rdbAvg, "Update a grid cell with mean value of all data points inside the cell"); 
			tp.SetToolTip(this.chkMinPoints, "When checked, cells with fewer data points than the minimum are left unchanged");
			tp.SetToolTip(this.nudMinPoints, "Minimum number of data points required inside a cell; cells below this threshold keep their current value");
			tp.SetToolTip(this.rdbMax, "Update a grid cell only if the data is higher its value"); 
			tp.SetToolTip(this.rdbMin, "Update a grid cell only if the data is lower its value"); 
			tp.SetToolTip(this.lstLine, "List of polygon files for cell checking"); 
			tp.SetToolTip(this.btnAddLine, "Add a polygon file"); 
			tp.SetToolTip(this.btnDelLine, "Remove the selected polygon file"); 
			tp.SetToolTip(this.lstPoint, "List of data files will be used"); 
			tp.SetToolTip(this.btnAddPoint, "Add a XYZ scatter data file"); 
			tp.SetToolTip(this.btnDelPoint, "Remove the selected XYZ scatter data file"); 
			tp.SetToolTip(this.btnInterp, "Start processing for grid cells"); 
			tp.SetToolTip(this.btnSave, "Apply the changes to grid cells and return"); 
			tp.SetToolTip(this.btnClose, "Close this form without changing grid cells");
        }

        private void frmInterp2D_Load(object sender, EventArgs e)
        {

        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void rdbAvg_CheckedChanged(object sender, EventArgs e)
        {
            // Tag "1"; the minimum-points controls are enabled only when scatter data is also
            // selected.
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
            chkMinPoints.Enabled = rdbAvg.Checked && rdbFile.Checked;
            nudMinPoints.Enabled = chkMinPoints.Enabled && chkMinPoints.Checked;
            lblMin.Enabled = nudMinPoints.Enabled;
        }

        private void rdbMax_CheckedChanged(object sender, EventArgs e)
        {
            // Tag "2"; the minimum-points option does not apply here, so its controls are all
            // disabled.
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
            chkMinPoints.Enabled = false;
            nudMinPoints.Enabled = false;
            lblMin.Enabled = false;
        }

        private void rdbMin_CheckedChanged(object sender, EventArgs e)
        {
            // Tag "3"; as with maximum, the minimum-points controls are disabled.
            m_method = Convert.ToInt32(((RadioButton)sender).Tag);
            chkMinPoints.Enabled = false;
            nudMinPoints.Enabled = false;
            lblMin.Enabled = false;
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnInterp = new System.Windows.Forms.Button();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.lstPoint = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnDelPoint = new System.Windows.Forms.Button();
            this.btnAddPoint = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblMin = new System.Windows.Forms.Label();
            this.rdbMin = new System.Windows.Forms.RadioButton();
            this.rdbMax = new System.Windows.Forms.RadioButton();
            this.rdbAvg = new System.Windows.Forms.RadioButton();
            this.chkMinPoints = new System.Windows.Forms.CheckBox();
            this.nudMinPoints = new System.Windows.Forms.NumericUpDown();
            this.btnMore = new System.Windows.Forms.Button();
            this.rdbInverseDistance = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.rdbFile = new System.Windows.Forms.RadioButton();
            this.rdbConst = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbAllCells = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.groupBox6.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinPoints)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(352, 7);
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
            this.btnSave.Location = new System.Drawing.Point(250, 7);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 27);
            this.btnSave.TabIndex = 45;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnInterp
            // 
            this.btnInterp.Location = new System.Drawing.Point(12, 7);
            this.btnInterp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnInterp.Name = "btnInterp";
            this.btnInterp.Size = new System.Drawing.Size(196, 27);
            this.btnInterp.TabIndex = 44;
            this.btnInterp.Text = "Apply Defined Conditions";
            this.btnInterp.UseVisualStyleBackColor = true;
            this.btnInterp.Click += new System.EventHandler(this.btnInterp_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.lstPoint);
            this.groupBox6.Controls.Add(this.panel2);
            this.groupBox6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox6.Enabled = false;
            this.groupBox6.Location = new System.Drawing.Point(5, 353);
            this.groupBox6.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox6.Size = new System.Drawing.Size(507, 149);
            this.groupBox6.TabIndex = 39;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Data Files";
            // 
            // lstPoint
            // 
            this.lstPoint.AllowDrop = true;
            this.lstPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstPoint.FormattingEnabled = true;
            this.lstPoint.ItemHeight = 15;
            this.lstPoint.Location = new System.Drawing.Point(4, 19);
            this.lstPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstPoint.Name = "lstPoint";
            this.lstPoint.Size = new System.Drawing.Size(499, 94);
            this.lstPoint.TabIndex = 5;
            this.lstPoint.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstPoint_DragDrop);
            this.lstPoint.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstPoint_DragEnter);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnDelPoint);
            this.panel2.Controls.Add(this.btnAddPoint);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(4, 113);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(499, 33);
            this.panel2.TabIndex = 7;
            // 
            // btnDelPoint
            // 
            this.btnDelPoint.Location = new System.Drawing.Point(118, 3);
            this.btnDelPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelPoint.Name = "btnDelPoint";
            this.btnDelPoint.Size = new System.Drawing.Size(88, 27);
            this.btnDelPoint.TabIndex = 7;
            this.btnDelPoint.Text = "Remove File";
            this.btnDelPoint.UseVisualStyleBackColor = true;
            this.btnDelPoint.Click += new System.EventHandler(this.btnDelPoint_Click);
            // 
            // btnAddPoint
            // 
            this.btnAddPoint.Location = new System.Drawing.Point(8, 3);
            this.btnAddPoint.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddPoint.Name = "btnAddPoint";
            this.btnAddPoint.Size = new System.Drawing.Size(88, 27);
            this.btnAddPoint.TabIndex = 6;
            this.btnAddPoint.Text = "Add File";
            this.btnAddPoint.UseVisualStyleBackColor = true;
            this.btnAddPoint.Click += new System.EventHandler(this.btnAddPoint_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(507, 143);
            this.groupBox5.TabIndex = 38;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon Files";
            // 
            // lstLine
            // 
            this.lstLine.AllowDrop = true;
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 19);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(499, 88);
            this.lstLine.TabIndex = 1;
            this.lstLine.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstLine_DragDrop);
            this.lstLine.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstLine_DragEnter);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 107);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(499, 33);
            this.panel1.TabIndex = 6;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(118, 3);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 27);
            this.btnDelLine.TabIndex = 4;
            this.btnDelLine.Text = "Remove File";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(8, 3);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 27);
            this.btnAddLine.TabIndex = 3;
            this.btnAddLine.Text = "Add File";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblMin);
            this.groupBox4.Controls.Add(this.rdbMin);
            this.groupBox4.Controls.Add(this.rdbMax);
            this.groupBox4.Controls.Add(this.rdbAvg);
            this.groupBox4.Controls.Add(this.chkMinPoints);
            this.groupBox4.Controls.Add(this.nudMinPoints);
            this.groupBox4.Controls.Add(this.btnMore);
            this.groupBox4.Controls.Add(this.rdbInverseDistance);
            this.groupBox4.Enabled = false;
            this.groupBox4.Location = new System.Drawing.Point(4, 95);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox4.Size = new System.Drawing.Size(503, 99);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Interpolation Options";
            // 
            // lblMin
            // 
            this.lblMin.AutoSize = true;
            this.lblMin.Location = new System.Drawing.Point(364, 48);
            this.lblMin.Name = "lblMin";
            this.lblMin.Size = new System.Drawing.Size(63, 15);
            this.lblMin.TabIndex = 17;
            this.lblMin.Text = "Minimum:";
            this.lblMin.Click += new System.EventHandler(this.label1_Click);
            // 
            // rdbMin
            // 
            this.rdbMin.AutoSize = true;
            this.rdbMin.Location = new System.Drawing.Point(228, 69);
            this.rdbMin.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMin.Name = "rdbMin";
            this.rdbMin.Size = new System.Drawing.Size(109, 19);
            this.rdbMin.TabIndex = 14;
            this.rdbMin.Tag = "3";
            this.rdbMin.Text = "Minimum Value";
            this.rdbMin.UseVisualStyleBackColor = true;
            this.rdbMin.CheckedChanged += new System.EventHandler(this.rdbMin_CheckedChanged);
            // 
            // rdbMax
            // 
            this.rdbMax.AutoSize = true;
            this.rdbMax.Location = new System.Drawing.Point(228, 44);
            this.rdbMax.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMax.Name = "rdbMax";
            this.rdbMax.Size = new System.Drawing.Size(111, 19);
            this.rdbMax.TabIndex = 13;
            this.rdbMax.Tag = "2";
            this.rdbMax.Text = "Maximum Value";
            this.rdbMax.UseVisualStyleBackColor = true;
            this.rdbMax.CheckedChanged += new System.EventHandler(this.rdbMax_CheckedChanged);
            // 
            // rdbAvg
            // 
            this.rdbAvg.AutoSize = true;
            this.rdbAvg.Location = new System.Drawing.Point(228, 19);
            this.rdbAvg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAvg.Name = "rdbAvg";
            this.rdbAvg.Size = new System.Drawing.Size(99, 19);
            this.rdbAvg.TabIndex = 12;
            this.rdbAvg.Tag = "1";
            this.rdbAvg.Text = "Average Value";
            this.rdbAvg.UseVisualStyleBackColor = true;
            this.rdbAvg.CheckedChanged += new System.EventHandler(this.rdbAvg_CheckedChanged);
            // 
            // chkMinPoints
            // 
            this.chkMinPoints.AutoSize = true;
            this.chkMinPoints.Enabled = false;
            this.chkMinPoints.Location = new System.Drawing.Point(348, 20);
            this.chkMinPoints.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMinPoints.Name = "chkMinPoints";
            this.chkMinPoints.Size = new System.Drawing.Size(137, 19);
            this.chkMinPoints.TabIndex = 15;
            this.chkMinPoints.Text = "Use Minimum Points";
            this.chkMinPoints.UseVisualStyleBackColor = true;
            this.chkMinPoints.CheckedChanged += new System.EventHandler(this.chkMinPoints_CheckedChanged);
            // 
            // nudMinPoints
            // 
            this.nudMinPoints.Enabled = false;
            this.nudMinPoints.Location = new System.Drawing.Point(432, 44);
            this.nudMinPoints.Margin = new System.Windows.Forms.Padding(2);
            this.nudMinPoints.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudMinPoints.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudMinPoints.Name = "nudMinPoints";
            this.nudMinPoints.Size = new System.Drawing.Size(53, 23);
            this.nudMinPoints.TabIndex = 16;
            this.nudMinPoints.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(163, 41);
            this.btnMore.Margin = new System.Windows.Forms.Padding(2);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(29, 25);
            this.btnMore.TabIndex = 4;
            this.btnMore.Text = "...";
            this.btnMore.UseVisualStyleBackColor = true;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // rdbInverseDistance
            // 
            this.rdbInverseDistance.AutoSize = true;
            this.rdbInverseDistance.Checked = true;
            this.rdbInverseDistance.Location = new System.Drawing.Point(12, 44);
            this.rdbInverseDistance.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbInverseDistance.Name = "rdbInverseDistance";
            this.rdbInverseDistance.Size = new System.Drawing.Size(145, 19);
            this.rdbInverseDistance.TabIndex = 0;
            this.rdbInverseDistance.TabStop = true;
            this.rdbInverseDistance.Tag = "0";
            this.rdbInverseDistance.Text = "Interpolate to Centroid";
            this.rdbInverseDistance.UseVisualStyleBackColor = true;
            this.rdbInverseDistance.CheckedChanged += new System.EventHandler(this.rdbInverseDistance_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtLevel);
            this.groupBox3.Controls.Add(this.radioButton1);
            this.groupBox3.Controls.Add(this.rdbFile);
            this.groupBox3.Controls.Add(this.rdbConst);
            this.groupBox3.Location = new System.Drawing.Point(278, 3);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(229, 81);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Values to Set";
            // 
            // txtLevel
            // 
            this.txtLevel.Location = new System.Drawing.Point(98, 22);
            this.txtLevel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtLevel.Name = "txtLevel";
            this.txtLevel.Size = new System.Drawing.Size(81, 23);
            this.txtLevel.TabIndex = 2;
            this.txtLevel.Tag = "3";
            this.txtLevel.Text = "0";
            this.txtLevel.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new System.Drawing.Point(-191, 21);
            this.radioButton1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(89, 19);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.TabStop = true;
            this.radioButton1.Tag = "3";
            this.radioButton1.Text = "All grid cells";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbFile
            // 
            this.rdbFile.AutoSize = true;
            this.rdbFile.Location = new System.Drawing.Point(7, 50);
            this.rdbFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.Size = new System.Drawing.Size(119, 19);
            this.rdbFile.TabIndex = 1;
            this.rdbFile.Tag = "2";
            this.rdbFile.Text = "Scatter (XYZ) data";
            this.rdbFile.UseVisualStyleBackColor = true;
            this.rdbFile.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // rdbConst
            // 
            this.rdbConst.AutoSize = true;
            this.rdbConst.Checked = true;
            this.rdbConst.Location = new System.Drawing.Point(7, 23);
            this.rdbConst.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbConst.Name = "rdbConst";
            this.rdbConst.Size = new System.Drawing.Size(76, 19);
            this.rdbConst.TabIndex = 0;
            this.rdbConst.TabStop = true;
            this.rdbConst.Tag = "1";
            this.rdbConst.Text = "Constant:";
            this.rdbConst.UseVisualStyleBackColor = true;
            this.rdbConst.CheckedChanged += new System.EventHandler(this.rdbFile_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbAllCells);
            this.groupBox2.Location = new System.Drawing.Point(4, 3);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(267, 81);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.AutoSize = true;
            this.rdbRegions.Location = new System.Drawing.Point(13, 50);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(186, 19);
            this.rdbRegions.TabIndex = 3;
            this.rdbRegions.Tag = "2";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbAllCells
            // 
            this.rdbAllCells.AutoSize = true;
            this.rdbAllCells.Checked = true;
            this.rdbAllCells.Location = new System.Drawing.Point(12, 23);
            this.rdbAllCells.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllCells.Name = "rdbAllCells";
            this.rdbAllCells.Size = new System.Drawing.Size(89, 19);
            this.rdbAllCells.TabIndex = 2;
            this.rdbAllCells.TabStop = true;
            this.rdbAllCells.Tag = "1";
            this.rdbAllCells.Text = "All grid cells";
            this.rdbAllCells.UseVisualStyleBackColor = true;
            this.rdbAllCells.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(507, 43);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Progress";
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressBar1.Location = new System.Drawing.Point(4, 19);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(499, 21);
            this.progressBar1.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox2);
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Controls.Add(this.groupBox4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(5, 5);
            this.panel3.Margin = new System.Windows.Forms.Padding(2);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(507, 205);
            this.panel3.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.groupBox5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(5, 210);
            this.panel4.Margin = new System.Windows.Forms.Padding(2);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(507, 143);
            this.panel4.TabIndex = 38;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.btnInterp);
            this.panel6.Controls.Add(this.btnSave);
            this.panel6.Controls.Add(this.btnClose);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel6.Location = new System.Drawing.Point(5, 545);
            this.panel6.Margin = new System.Windows.Forms.Padding(2);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(507, 38);
            this.panel6.TabIndex = 44;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.groupBox1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(5, 502);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(507, 43);
            this.panel7.TabIndex = 44;
            // 
            // frmInterp2D
            // 
            this.AcceptButton = this.btnInterp;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 588);
            this.Controls.Add(this.groupBox6);
            this.Controls.Add(this.panel7);
            this.Controls.Add(this.panel6);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInterp2D";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Text = "Assign Data to Cells";
            this.Load += new System.EventHandler(this.frmInterp2D_Load);
            this.groupBox6.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudMinPoints)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
