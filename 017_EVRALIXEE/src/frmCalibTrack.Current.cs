/*
 * Edits the list of cruise comparison stations for a model in a data grid and launches line plots,
 * profile plots and error statistics from it. The grid is bound to m_CalTrack, which holds new
 * Station objects built from the model's list, and m_calibration is a clone of the model's
 * calibration. Changes reach the model on OK, and the plot buttons also assign m_calibration to
 * it. Before any export, plot or report, dvgData2Stations copies the check box cells back into the
 * stations. CellValueChanged and DataBindingComplete mark missing data files and unknown
 * parameters in pink. ReadIniFile and WriteIniFile save and restore chart layout sections for the
 * cruise plot forms through the shared TS_General.CalCR and TS_General.CalCRP chart lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using EVRALIX.Controls;
using EVRALIX;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmCalibTrack : frmBase
    {//Displays a table of Calibration Cruise Cross Section Data
        /// <summary>
        /// Owner window, used to center child dialogs. When it is a frmMain it also supplies the
        /// Manager and the watermark painter for new charts.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Working station list bound to the grid. Edits reach m_model.CalTrack only through
        /// btnOK_Click. Import and shrinking the count replace this reference, so both rebind the
        /// grid afterwards.
        /// </summary>
        protected BindingList<Station> m_CalTrack = new BindingList<Station>();
        protected string m_filenotfound = "The cruise track file does not exist.";
        protected int idx;
        /// <summary>
        /// The used stations chosen by Get_TSGroup. btnReport_Click hands them to the statistics
        /// call and to the report form.
        /// </summary>
        protected List<Station> m_stations = new List<Station> { };
        /// <summary>
        /// Group numbers. Get_TSGroup fills it with station IDs (or one position). ReadIniFile
        /// resizes it to nGroups and fills it from the Group_n keys.
        /// </summary>
        protected List<int> m_tsgroups;
        protected IODiagnostic m_diag;
        /// <summary>
        /// A check box placed by SetChkColumn over the ColUse header cell. Clicking it sets Use on
        /// every row.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();
        protected Cruise m_cruise;
        private bool CrProfile = false;
        /// <summary>
        /// Column index of ColUse, found in SetChkColumn. It stays 0 if no column has that name.
        /// </summary>
        private int cUseIdx = 0;
        /// <summary>
        /// Can be replaced through the ref argument to UpdateModelPath in ReadIniFile.
        /// </summary>
        protected ModelManager m_manager;
        public ModelManager Manager { get { return m_manager; } set { m_manager = value; } }

        /// <summary>
        /// Working calibration. GetControls writes the text boxes and check boxes into it. OK, Line
        /// Plots and Profile Plots assign it to m_model.Calibration.
        /// </summary>
        protected Calibration m_calibration;
        /// <summary>
        /// Becomes true once a parameter dialog closes with OK. After that, dvgData2Stations no
        /// longer calls GetParams for each row.
        /// </summary>
        private bool isUpdatedCalibParams = false;
        /// <summary>
        /// Fills the grid and option controls from the model. The grid is the only editable copy;
        /// the model itself is left alone until OK.
        /// </summary>
        public frmCalibTrack(System.Windows.Forms.Form parent, Model model)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_cruise = new Cruise(model);
            m_calibration = Calibration.CloneCalib(m_model.Calibration);

            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // Each row gets a new Station built from the model's station, so grid edits act on
            // these objects and not on m_model.CalTrack.
            foreach (Station s in m_model.CalTrack) { m_CalTrack.Add(new Station(s)); }

            dgvData.DataSource = m_CalTrack;
            txtCount.Text = m_CalTrack.Count.ToString();
            // TimeTol is held in days and shown in minutes (1440 per day). For example, 0.0104167
            // days shows as 15.
            txtTimeTol.Text = (m_calibration.TimeTol * 1440f).ToString();
            txtCruiseStation.Text = m_calibration.CalTrackStationFile;
            // Binds the shared diagnostic singleton to this form's status label and progress bar.
            // m_diag keeps the reference for later status text.
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); m_diag = IODiagnostic.Instance;
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            txtCRLayout.Text = m_calibration.LayoutFile[5];
            txtCRPLayout.Text = m_calibration.LayoutFile[5];
            chkUseLayout.Checked = m_calibration.UseExistingModelExtraction;
            chkReLoad.Checked = m_calibration.ReloadResult;
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
            // Header check box placement needs the grid's header rectangles, so it waits for Load
            // rather than running in the constructor.
            Load += new EventHandler(frmCali_Load);
        }

        /// <summary>
        /// Sets the line layout box when isCRLine is true, otherwise the profile box. It then
        /// stores the three flags in LayoutOpts slots 0 to 2.
        /// </summary>
        public void GetLayout(bool isCRLine, string filename,
                       bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            if (isCRLine)
            {
                txtCRLayout.Text = filename;
            }
            else
            {
                txtCRPLayout.Text = filename;
            }
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }

        /// <summary>
        /// Wraps the list in a fresh BindingSource. Setting DataSource to null first forces a full
        /// rebind, which raises DataBindingComplete so the cell colours and check cells are
        /// repainted.
        /// </summary>
        private void BindingdgvData(BindingList<Station> m_stations)
        {
            System.Windows.Forms.BindingSource
                bindSource = new System.Windows.Forms.BindingSource();
            bindSource.DataSource = m_stations;
            dgvData.DataSource = null;
            dgvData.DataSource = bindSource;
            dgvData.RefreshEdit();

        }

        /// <summary>
        /// Repaints the file cell colours and the Use cells for rows that exist in both the grid
        /// and the model's list.
        /// </summary>
        private void ValidFileName()
        {

            // The loop stops at the shorter of the grid rows and m_model.CalTrack. Rows added
            // since the dialog opened are skipped.
            for (int i = 0; i < dgvData.Rows.Count && i < m_model.CalTrack.Count; i++)
            {
                DataGridViewRow r = dgvData.Rows[i];
                //Check valid file name
                DataGridViewCell c = r.Cells["ColFile"];
                if (c.Value != null)
                {
                    string FName = c.Value.ToString().ToUpper();
                    // The path is upper-cased for the NONE test only. An empty value or "NONE" means no file and is
                    // not flagged.
                    if (!string.IsNullOrEmpty(FName) && FName != "NONE" && !File.Exists(c.Value.ToString()))
                    {
                        c.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        c.Style.BackColor = Color.White;
                    }
                }
                // Writes the working station's IsUsed flag back into the Use check cell.
                r.Cells["ColUse"].Value = m_CalTrack[i].IsUsed;
            }
            dgvData.RefreshEdit();
        }

        /// <summary>
        /// A right click opens the parameter dialog for the clicked row's station.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Commits the edit in progress and syncs the cells into the stations first, so the
                // dialog sees the current check states.
                dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
                dvgData2Stations(ref m_CalTrack);

                if (e.RowIndex >= 0 && e.RowIndex < m_CalTrack.Count)
                {
                    Station s = m_CalTrack[e.RowIndex];
                    // A null entry is replaced with a blank CR station. That new object is not
                    // placed in m_CalTrack.
                    if (s == null) { s = new Station(0); s.Type = ComparisonType.CR; }

                    frmCalibParams frmDlg = new frmCalibParams(m_model, s, ComparisonType.CR);

                    EVRALIX.Common.Utilities.SetControlCenter(m_parent, frmDlg);
                    if (frmDlg.ShowDialog(m_parent) == DialogResult.OK)
                    {
                        // After OK, the station's view parameter code is rebuilt and the row is
                        // checked again. Setting the flag then stops dvgData2Stations from
                        // recomputing parameters over the dialog's choices.
                        s.GetViewParametersCode(m_model);
                        ValidatedgvData(e.RowIndex);
                        isUpdatedCalibParams = true;
                        dgvData.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the row number in each row header, matching the No. caption set on the top-left
        /// cell.
        /// </summary>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // The paste helper receives a new list built from m_CalTrack, while the cells
            // themselves are written into dgvData.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.CR, m_CalTrack.ToList());
        }

        /// <summary>
        /// Inserts one station above the topmost selected row. The new station is a copy of that
        /// row, or a blank CR station when the grid is empty.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            // When rows exist but nothing is selected, there is no position to insert at.
            if (dgvData.SelectedCells.Count == 0 && dgvData.RowCount > 0) return;
            dvgData2Stations(ref m_CalTrack);
            List<int> rows = new List<int> { };
            // 0 for an empty grid. Otherwise it starts at -1 and becomes the smallest selected row
            // index.
            int curRowIdx = dgvData.RowCount == 0 ? 0 : -1;
            foreach (DataGridViewCell v in dgvData.SelectedCells)
            {
                if (!rows.Contains(v.RowIndex))
                    rows.Add(v.RowIndex);
                if (curRowIdx < 0)
                {
                    curRowIdx = v.RowIndex;
                }
                else
                {
                    // Keeps the minimum. For example, cells selected in rows 4 and 2 give
                    // curRowIdx 2.
                    curRowIdx = curRowIdx > v.RowIndex ? v.RowIndex : curRowIdx;
                }
            }
            Station s = new Station(0);
            s.Type = ComparisonType.CR;
            // With rows 2 and 4 selected, a copy of station 2 is inserted at index 2 and the old
            // row 2 moves to 3. In an empty grid, curRowIdx 0 is not below Count 0, so a blank
            // station with GrpID 1 is used.
            if (curRowIdx >= 0 && curRowIdx < m_CalTrack.Count)
            {
                s = new Station(m_CalTrack[curRowIdx]);
            }
            else { s.GrpID = curRowIdx + 1; }
            // Inserting into the BindingList adds the grid row through the binding. No rebind is
            // needed.
            m_CalTrack.Insert(curRowIdx++, s);
            var iCurCol = dgvData.CurrentRow?.Index ?? 0; // Mono leaves the first row of an empty grid not current

            dgvData.CurrentCell = dgvData.Rows[iCurCol].Cells[0];

            // The count box follows the grid after the insert.
            txtCount.Text = dgvData.RowCount.ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0) return;
            // Rows are removed through the grid helper, and the count box is refreshed from the
            // grid.
            DataGrid.DeleteEntireRows(dgvData);
            txtCount.Text = dgvData.RowCount.ToString();
        }

        /// <summary>
        /// Loads stations and the cruise station file path from an EE ini file chosen by the user.
        /// Any exception is shown in a message box.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Title = "Import Calibration Data";
                openFileDialog1.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects the *.EE entry rather than the exact
                // EFDC.EE name.
                openFileDialog1.FilterIndex = 2;
                openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(openFileDialog1.FileName))
                    {
                        // The station count comes from General/nCRCalib. The result replaces
                        // m_CalTrack with a new list, which is why BindingdgvData follows.
                        m_CalTrack = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nCRCalib", ComparisonType.CR));
                        // A missing CalTrackStation key leaves the path empty.
                        m_calibration.CalTrackStationFile = fi.ReadString("General", "CalTrackStation", "");
                        txtCruiseStation.Text = m_calibration.CalTrackStationFile;
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
                        BindingdgvData(m_CalTrack);
                        txtCount.Text = dgvData.RowCount.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the stations in the layout the import reads: a [General] section, nCRCalib, then
        /// the stations written by Write_EE_File.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

                saveFileDialog1.Title = "Export Calibration Data";
                saveFileDialog1.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.FileName = "CalCR_Format.EE";
                saveFileDialog1.InitialDirectory  = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Commits any pending cell edit and syncs the check cells, so the file
                        // matches what is on screen.
                        dgvData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        dvgData2Stations(ref m_CalTrack);
                        using (StreamWriter fo = new StreamWriter(saveFileDialog1.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            // For three rows, this writes "[General]" then "nCRCalib=3".
                            fo.WriteLine("{0}={1}", "nCRCalib", m_CalTrack.Count);
                            EE_Calibration.Write_EE_File(fo, m_CalTrack.ToList(), m_model.Grid.KC, "CRCalib", ComparisonType.CR);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Write failures get the shared file error dialog. The outer catch only
                        // covers the dialog setup.
                        CommonLib.ShowReadWriteFileError(saveFileDialog1.FileName, ex, true);
                    }
                    // The working folder is updated even when the write failed.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds cruise error statistics for the used stations and opens the report options form
        /// without blocking this dialog.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            if (CheckCruiseStationFile() == false) return;
            // A menu item sender carries the station position in the low four digits of its Tag.
            // For example, Tag 10003 gives 3. Buttons give 0.
            int idx = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            float timeTol = 15.0f;
            // With isCalViewMenu false, Get_TSGroup takes every used station and ignores idx.
            m_model.isCalViewMenu = false;

            float.TryParse(txtTimeTol.Text, out timeTol);

            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); IODiagnostic diag = IODiagnostic.Instance;

            Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // Minutes to days. For example, 15 becomes 0.0104167.
            m_calibration.TimeTol = timeTol / 1440.0f;
            diag.SetText("Loading Calibration Data");

            // The check cells must be synced into the stations before Get_TSGroup filters on
            // IsUsed.
            dvgData2Stations(ref m_CalTrack);
            m_tsgroups = Get_TSGroup(idx);
            // No used station means nothing to compute. The cursor is restored before returning.
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                Cursor = System.Windows.Forms.Cursors.Default;
                return;
            }

            m_cruise.TypePlot = 1;
            // Station locations are loaded only when the file stored in m_calibration exists. The
            // text box reaches m_calibration through GetControls or import.
            if (File.Exists(m_calibration.CalTrackStationFile))
            {
                m_cruise.GetStation(m_calibration.CalTrackStationFile);
            }
            // Statistics run over m_stations, which Get_TSGroup has just filled.
            m_calibration.CalibrationCruiseStatistics(m_model, m_stations, m_cruise, ComparisonType.CR, false, 0);
            m_diag.SetText("");
            m_diag.Done();
            // The report form gets the same station list and is shown modeless, so this dialog
            // stays usable.
            frmReportsOpts frmBsTab = new frmReportsOpts(m_model, m_stations, ComparisonType.CR, null);
            Cursor = System.Windows.Forms.Cursors.Default;
            EVRALIX.Common.Utilities.SetControlCenter(this, frmBsTab);
            frmBsTab.Show(this);
        }

        /// <summary>
        /// Returns false, after a warning, when any row is both used and marked USGS format while
        /// the cruise station text box names no existing file. An empty grid passes.
        /// </summary>
        private bool CheckCruiseStationFile()
        {
            for (int i = 0; i < dgvData.Rows.Count; i++)
            {
                bool isUSGS = false;
                bool isUsed = false;
                if (dgvData.Rows[i].Cells["ColUSGS"].Value != null)
                {
                    // Cells may hold a bool or its text. Going through ToString and TryParse
                    // accepts both, and anything unparsable counts as false.
                    bool.TryParse(dgvData.Rows[i].Cells["ColUSGS"].Value.ToString(), out isUSGS);
                }
                if (dgvData.Rows[i].Cells["ColUse"].Value != null)
                {
                    bool.TryParse(dgvData.Rows[i].Cells["ColUse"].Value.ToString(), out isUsed);
                }

                if (isUsed && isUSGS && !File.Exists(txtCruiseStation.Text))
                {
                    DialogService.Show("'USGS format' requires 'Cruise Stations Location' file.", "Information",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pushes the current UI state into the model's calibration, then opens the line plots.
        /// </summary>
        private void btnPlots_Click(object sender, EventArgs e)
        {
            if (CheckCruiseStationFile() == false) return;
            m_model.isCalViewMenu = false;
            GetControls();
            // From here the model holds m_calibration even if the dialog is later cancelled.
            m_model.Calibration = m_calibration;
            Plots_Click(sender, e);
        }

        /// <summary>
        /// Public so other code can open the line plots. Whether e is null is passed on to
        /// ShowPlotCalibTS as a flag.
        /// </summary>
        public void Plots_Click(object sender, EventArgs e)
        {
            // Same Tag decoding as btnReport_Click: the position is Tag modulo 10000, or 0 for a
            // button.
            int idx = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;

            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalTrack.ToList(), ComparisonType.CR, m_diag);
        }

        #region PlotMenu
        /// <summary>
        /// Copies every option control and the grid check states into m_calibration. OK and both
        /// plot buttons depend on this.
        /// </summary>
        private void GetControls()
        {
            float timeTol = 0f;
            float.TryParse(txtTimeTol.Text, out timeTol);

            // Text that does not parse leaves 0. For example, "5" gives 5/1440, about 0.00347
            // days.
            m_calibration.TimeTol = timeTol / 1440.0f;
            // Syncs the Use, USGS and Average cells into the stations and refreshes parameters.
            dvgData2Stations(ref m_CalTrack);
            m_calibration.CalTrackStationFile = txtCruiseStation.Text;
            m_calibration.LayoutFile[5] = txtCRLayout.Text;
            m_calibration.LayoutFile[5] = txtCRPLayout.Text;
            m_calibration.UseExistingModelExtraction = chkUseLayout.Checked;
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            // LayoutOpts is taken from LayoutSettings last.
            m_calibration.LayoutOpts = LayoutSettings.LayoutOpts;
        }

        /// <summary>
        /// Same sequence as btnPlots_Click, but it opens the profile plots.
        /// </summary>
        private void btnVPPlot_Click(object sender, EventArgs e)
        {
            if (CheckCruiseStationFile() == false) return;
            m_model.isCalViewMenu = false;
            dvgData2Stations(ref m_CalTrack);
            GetControls();
            m_model.Calibration = m_calibration;

            ProfilePlot_Click(sender, e);
        }

        /// <summary>
        /// The profile counterpart of Plots_Click, with the same idx decoding and null-e flag.
        /// </summary>
        private void ProfilePlot_Click(object sender, EventArgs e)
        {
            int idx = sender is ToolStripMenuItem ? (int)(sender as ToolStripMenuItem).Tag % 10000 : 0;
            EE_Calibration.ShowPlotCalibProfile(this, m_model, idx, e == null, m_calibration, m_CalTrack.ToList(), ComparisonType.CR, m_diag);

        }
        #endregion

        #region Dialog Buttons
        /// <summary>
        /// Commits the dialog: GetControls first, then the calibration and a new list of the
        /// working stations go to the model.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();
            m_model.Calibration = m_calibration;
            m_model.CalTrack = m_CalTrack.ToList();
            Close();
        }

        /// <summary>
        /// Closes without writing the station list back. Calibration already assigned by Line Plots
        /// or Profile Plots stays on the model.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region dgvData Events
        /// <summary>
        /// Checks one row. The data file cell turns pink when a file is named but missing. The
        /// Param cell turns pink, and Use is cleared, when GetParams cannot resolve the parameter.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                DataGridViewRow r = dgvData.Rows[rowIdx];
                //Check valid file name
                DataGridViewCell c = r.Cells["ColFile"];
                if (c.Value != null)
                {
                    string FName = c.Value.ToString().ToUpper();
                    // Empty text and NONE (in any case) mean no file, so they are not flagged.
                    if (!string.IsNullOrEmpty(FName) && FName != "NONE" && !File.Exists(c.Value.ToString()))
                    {
                        c.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        c.Style.BackColor = Color.White;
                    }
                }

                int idx = 0, valLayer = 0, resLayer = 0;
                string par = "";
                if (r.Cells["ColPar"].Value != null) { par = r.Cells["ColPar"].Value.ToString(); }
                // GetParams parses the Param text into idx and the two layer values, passed by
                // ref.
                EE_Calibration.GetParams(m_model, par, ref idx, ref valLayer, ref resLayer);
                // An idx of -999 from GetParams is the case that marks the parameter invalid.
                if (idx == -999)
                {
                    r.Cells["ColPar"].Style.BackColor = Color.LightPink;
                    // Setting ColUse here raises CellValueChanged again, which re-enters this
                    // method for the same row.
                    if (!false.Equals(r.Cells["ColUse"].Value)) r.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                    return;
                }
                else
                {
                    r.Cells["ColPar"].Style.BackColor = Color.White;
                }
            }
            return;
        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report row -1 and are not validated.
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
            }
        }

        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the typed count at once, the same as leaving the box.
            if (e.KeyCode == Keys.Enter) { txtCount_Leave(sender, e); }
        }

        /// <summary>
        /// After each key, the current cell's text is shown in the status bar. Ctrl+U, Ctrl+F and
        /// Ctrl+H run undo, search and replace over the whole grid.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            int c = dgvData.CurrentCell?.ColumnIndex ?? -1;
            int r = dgvData.CurrentCell?.RowIndex ?? -1;
            string val = "";
            // The cell text becomes the default search text, except in column 0 or when the cell
            // is empty.
            if (c > 0 && c > 0 && dgvData.CurrentCell.Value != null)
            {
                val = dgvData.CurrentCell.Value.ToString();
                m_diag.SetText(val);
            }

            // Ctrl+U restores each row from m_model.CalTrack, which holds the state from when the
            // dialog opened or from the last OK. Rows past the end of that list (stations added
            // since) are left as they are.
            if (e.Control && e.KeyCode == Keys.U)
            {
                System.Windows.Forms.DialogResult drResult =
                DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (drResult.Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    for (int i = 0; i < dgvData.Rows.Count && i < m_model.CalTrack.Count; i++)
                    {
                        // Only cells holding a value are restored. Check cells receive the flag's
                        // text, such as "True".
                        if (dgvData.Rows[i].Cells["ColID"].Value != null)
                        { dgvData.Rows[i].Cells["ColID"].Value = m_model.CalTrack[i].Name; }
                        if (dgvData.Rows[i].Cells["ColUSGS"].Value != null)
                        { dgvData.Rows[i].Cells["ColUSGS"].Value = m_model.CalTrack[i].isCruiseUSGS.ToString(); }
                        if (dgvData.Rows[i].Cells["ColAverage"].Value != null)
                        { dgvData.Rows[i].Cells["ColAverage"].Value = m_model.CalTrack[i].isCruiseAverage.ToString(); }
                        if (dgvData.Rows[i].Cells["ColDate"].Value != null)
                        { dgvData.Rows[i].Cells["ColDate"].Value = m_model.CalTrack[i].Info; }
                        if (dgvData.Rows[i].Cells["ColFile"].Value != null)
                        { dgvData.Rows[i].Cells["ColFile"].Value = m_model.CalTrack[i].FileData; }
                        if (dgvData.Rows[i].Cells["ColPar"].Value != null)
                        { dgvData.Rows[i].Cells["ColPar"].Value = m_model.CalTrack[i].ViewParID; }
                        if (dgvData.Rows[i].Cells["ColUse"].Value != null)
                        { dgvData.Rows[i].Cells["ColUse"].Value = m_model.CalTrack[i].IsUsed.ToString(); }
                    }
                }
            }
            //==========================================      Search        =============================================================
            if (e.Control && e.KeyCode == Keys.F)
            {
                // Search highlights matching cells in black with white text, and warns when
                // nothing matched.
                frmDataSearch dlgSearch = new frmDataSearch();
                bool found = false;
                dlgSearch.strFind = val;
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, dlgSearch);
                if (dlgSearch.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double strD = 0;
                    // The search compares numbers when the search text is a number, else the
                    // cell text (case ignored).
                    bool isNumber = double.TryParse(dlgSearch.strFind, out strD);

                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double dgvDouble = 0;
                                // A null cell would parse as 0. Null cells are already skipped by
                                // the check above.
                                bool cellIsNumber = double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out dgvDouble);

                                // A search for "5" matches cells "5" and "5.00", because both
                                // parse to 5.0. A search for "none" matches a whole cell "NONE"
                                // but not "NONE.txt".
                                if (isNumber ? (cellIsNumber && dgvDouble == strD)
                                             : string.Equals(dgvData.Rows[i].Cells[j].Value.ToString(), dlgSearch.strFind, StringComparison.OrdinalIgnoreCase))
                                {
                                    found = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = System.Drawing.Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = System.Drawing.Color.White;
                                    // Only the first match in each row is highlighted; the search
                                    // then moves to the next row.
                                    break;
                                }
                                else { continue; }
                            }
                        }
                    }
                    if (found == false)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }

            //==========================================      Replace        =============================================================

            if (e.Control && e.KeyCode == Keys.H)
            {
                // Replace is case-insensitive. Unless Replace All is set, only the first matching
                // cell in each row changes.
                frmDataSearch dlgSearch = new frmDataSearch();
                dlgSearch.strFind = val;

                string dgvStr = "";

                EVRALIX.Common.Utilities.SetControlCenter(this, dlgSearch);
                if (dlgSearch.ShowDialog(this) == DialogResult.OK)
                {
                    // Matching ignores case; only the matched part of a cell is replaced, the rest
                    // keeps its case.
                    val = dlgSearch.strFind.ToLower();
                    // An empty search text replaces nothing.
                    if (!string.IsNullOrEmpty(val))
                    {
                        for (int i = 0; i < dgvData.Rows.Count; i++)
                        {
                            for (int j = 0; j < dgvData.ColumnCount; j++)
                            {
                                if (dgvData.Rows[i].Cells[j].Value != null)
                                {
                                    string cellText = dgvData.Rows[i].Cells[j].Value.ToString();
                                    dgvStr = cellText.ToLower();
                                    if (dgvStr.Contains(val))
                                    {
                                        // The pattern is escaped, so dots and other symbols in the
                                        // search text match literally. The evaluator returns
                                        // strReplace as-is, so a $ in it is not read as a group
                                        // reference. For example, finding "abc" in "xABCy" gives
                                        // "x" + replacement + "y".
                                        dgvData.Rows[i].Cells[j].Value = Regex.Replace(cellText, Regex.Escape(val), m => dlgSearch.strReplace, RegexOptions.IgnoreCase);
                                        if (dlgSearch.replaceAll == false)
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after every rebind. It repaints the file cell colours and fills the Use, USGS and
        /// Average check cells from the matching station's flags.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalTrack.Count; i++)
            {
                DataGridViewRow r = dgvData.Rows[i];
                //Check valid file name
                DataGridViewCell c = r.Cells["ColFile"];
                if (c.Value != null)
                {
                    string FName = c.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(FName) && FName != "NONE" && !File.Exists(c.Value.ToString()))
                    {
                        c.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        c.Style.BackColor = Color.White;
                    }
                }
                // The check cells take their state from the station objects, not from the column
                // binding.
                r.Cells["ColUse"].Value = m_CalTrack[i].IsUsed;
                r.Cells["ColUSGS"].Value = m_CalTrack[i].isCruiseUSGS;
                r.Cells["ColAverage"].Value = m_CalTrack[i].isCruiseAverage;

            }
            dgvData.RefreshEdit();
        }

        #endregion

        /// <summary>
        /// Reads a row's Use cell as a bool. Null, empty or unparsable text gives false.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool val = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out val);
                return val;
            }
            return false;
        }

        /// <summary>
        /// Copies the grid's check cells into the stations, up to the shorter of the two lists. It
        /// also refreshes each station's parameters unless a dialog has already set them, and
        /// stores the layout and reload options.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            // sts holds the same Station objects as stations, so writes through either reach the
            // bound objects.
            List<Station> sts = stations.ToList();
            for (int i = 0; i < dgvData.Rows.Count && i < sts.Count; i++)
            {
                DataGridViewRow r = dgvData.Rows[i];
                // Flags are cleared first, so a row whose cell is empty ends up false and not left
                // at its old value.
                sts[i].IsUsed = false;
                sts[i].isCruiseUSGS = false;
                sts[i].isCruiseAverage = false;
                // For example, a USGS cell of "True" sets isCruiseUSGS. An empty cell leaves it
                // false.
                stations[i].IsUsed = GetCellCheckbox(r);

                if (r.Cells["ColUSGS"].Value != null && !string.IsNullOrEmpty(r.Cells["ColUSGS"].Value.ToString()))
                {
                    sts[i].isCruiseUSGS = Utilities.ParseBool(r.Cells["ColUSGS"].Value.ToString(), false);
                }
                if (r.Cells["ColAverage"].Value != null && !string.IsNullOrEmpty(r.Cells["ColAverage"].Value.ToString()))
                {
                    sts[i].isCruiseAverage = Utilities.ParseBool(r.Cells["ColAverage"].Value.ToString(), false);
                }
                if (isUpdatedCalibParams == false)//do NOT need to recalculate paramters if they have been previously updated
                {
                    EE_Calibration.GetParams(m_model, stations[i], ComparisonType.CR, stations[i].ViewParID);
                }
            }
            // The layout and reload choices travel with every sync, not only with GetControls.
            m_calibration.isUseLayout = chkUseLayout.Checked;
            m_calibration.ReloadResult = chkReLoad.Checked;
        }

        /// <summary>
        /// Lets the user pick the cruise station file. The text box is disabled in the designer, so
        /// this button or an import sets it.
        /// </summary>
        private void btnCruiseStationBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.Title = "Cruise Stations Location";

                // A path that no longer exists is cleared, and the dialog starts in the working
                // folder. Otherwise it opens in the file's own folder.
                if (!File.Exists(txtCruiseStation.Text))
                {
                    txtCruiseStation.Text = "";
                    openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");
                }
                else
                {
                    openFileDialog1.InitialDirectory = Path.GetDirectoryName(txtCruiseStation.Text);
                }

                // Both filter entries are All files. Index 2 picks the second of them.
                openFileDialog1.Filter = "All files (*.*)|*.*|All files (*.*)|*.*";
                openFileDialog1.FilterIndex = 2;
                openFileDialog1.RestoreDirectory = true;

                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    txtCruiseStation.Text = openFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Chooses which stations feed the report, fills m_stations with them, and returns their
        /// group numbers. An empty result tells btnReport_Click there is nothing to report.
        /// </summary>
        private List<int> Get_TSGroup(int idx)
        {
            List<int> grp = new List<int> { };
            m_stations = new List<Station> { };

            foreach (Station s in m_CalTrack.ToList())
            {
                // With Reload checked, both loaded flags become false, so model output and data
                // are read again. Unchecked keeps each flag as it was.
                s.IsModelLoaded = (chkReLoad.Checked == false && s.IsModelLoaded == true);
                s.IsDataLoaded = (chkReLoad.Checked == false && s.IsDataLoaded == true);
            }

            // The dialog's own buttons clear isCalViewMenu, so they always take every used station
            // and its ID.
            if (!m_model.isCalViewMenu)
            {
                grp = m_CalTrack.ToList().Where(s => s.IsUsed).Select(s => s.ID).ToList();
                m_stations = m_CalTrack.ToList().Where(s => s.IsUsed).ToList();
            }
            else
            {
                grp = new List<int>();
                if (idx == 0)
                {
                    grp = m_CalTrack.ToList().Where(s => s.IsUsed).Select(s => s.ID).ToList();
                    m_stations = m_CalTrack.ToList().Where(s => s.IsUsed).ToList();
                    idx = 1;
                }
                else if (idx >= 0 || idx < m_CalTrack.Count)
                {
                    // A nonzero idx is a 1-based position. For example, idx 3 marks m_CalTrack[2]
                    // used and makes it the only station, with 3 as its group.
                    grp.Add(idx); m_CalTrack[idx - 1].IsUsed = true; m_stations.Add(m_CalTrack[idx - 1]);
                }
                else if (idx < 0 || idx > m_CalTrack.Count)
                {
                    idx = 1; grp.Add(idx); m_CalTrack[idx - 1].IsUsed = true; m_stations.Add(m_CalTrack[idx - 1]);
                }
            }
            return grp;
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Delegates grid key handling to the shared calibration helper. No DataTable is
            // backing this grid.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData, (System.Data.DataTable)null);
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only column index 3 is passed to the numeric check. When the helper returns true,
            // the error is cancelled and the grid shows no exception dialog.
            int[] iColIdx = { 3 };
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, iColIdx, false)) e.Cancel = true;
            return;
        }

        /// <summary>
        /// Reads the chart from the named section when it has entries, or else from a ChartLayout
        /// section. When neither has entries, the chart is left unchanged.
        /// </summary>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            System.Collections.Generic.Dictionary<string, string> values = new Dictionary<string, string>();
            if (fi.ReadSection(Section).Count > 0) { chart.ReadIniFile(fi, Section, layoutOpts); return; }
            else if (fi.ReadSection("ChartLayout").Count > 0) { chart.ReadIniFile(fi, "ChartLayout", layoutOpts); return; }

            values = fi.ReadSection(Section);
            if (values.Count <= 0) { Section = string.Format(Section + "_{0}", 1); }
            if (values.Count > 0) chart.ReadIniFile(fi, Section, layoutOpts);
            else { return; }
        }

        /// <summary>
        /// The MultiChart version of ReadLayout, with the same fallback order.
        /// </summary>
        private void ReadLayoutVP(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            System.Collections.Generic.Dictionary<string, string> values = new Dictionary<string, string>();
            if (fi.ReadSection(Section).Count > 0) { chart.ReadIniFile(fi, Section, layoutOpts); return; }
            else if (fi.ReadSection("ChartLayout").Count > 0) { chart.ReadIniFile(fi, "ChartLayout", layoutOpts); return; }

            values = fi.ReadSection(Section);
            if (values.Count <= 0) { Section = string.Format(Section + "_{0}", 1); }
            if (values.Count > 0) chart.ReadIniFile(fi, Section, layoutOpts);
            else { return; }

        }

        /// <summary>
        /// Restores a cruise plot form from a layout ini section. It picks or creates the line or
        /// profile form, reads the chart settings for each group, optionally binds data, and then
        /// restores the form's controls.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, bool isCRLine = true, IODiagnostic diag = null)
        {
            string Form = "Form";
            Form newForm = null;
            int nGR = 0;
            int gridx = 0;

            // Only slots 1, 4, 6, 7 and 8 of layoutOpts are read here.
            bool LoadData = (Boolean)layoutOpts[1];
            bool LoadTitle = (Boolean)layoutOpts[4];
            bool IgnoreYaxesScales = (Boolean)layoutOpts[6];
            bool LayoutOptionOverideStations = (Boolean)layoutOpts[8];
            bool BindData = (Boolean)layoutOpts[7];

            // UpdateModelPath may swap m_manager and m_model through its ref arguments. When it
            // reports a change, the form caption is refreshed.
            if (EE_Calibration.UpdateModelPath(fi, Section, LoadData, ref m_manager, ref m_model))
            {
                this.Text = this.ToString();
            }

            if (!((sender is EVRALIX.frmPlotCalibTS)) && (m_parent as frmMain) != null)
            {
                newForm = new EVRALIX.frmPlotCalibTS(m_parent, m_model, (m_parent as frmMain).Manager, null);
            }

            // The sender is reused when it is already the right plot form. Otherwise a new one is
            // built for m_parent, and its comparison type is set to CR.
            if (isCRLine)
            {
                if (!(sender is EVRALIX.frmPlotCalibTS)) { newForm = new EVRALIX.frmPlotCalibTS(m_parent, m_model, (m_parent as frmMain).Manager, null); }
                else { newForm = sender as EVRALIX.frmPlotCalibTS; }
                (newForm as EVRALIX.frmPlotCalibTS).Calitype = ComparisonType.CR;
            }
            else
            {
                if (!(sender is EVRALIX.frmPlotCalibVP)) { newForm = new EVRALIX.frmPlotCalibVP(m_parent, m_model); }
                else { newForm = sender as EVRALIX.frmPlotCalibVP; }
                (newForm as EVRALIX.frmPlotCalibVP).Calitype = ComparisonType.CR;
            }

            // nGroups sizes m_tsgroups with zeros; the Group_n loop below fills them. A missing
            // key keeps 0 and gives an empty list.
            nGR = fi.ReadInteger(Section, "nGroups", nGR);
            if (nGR >= 1) { m_tsgroups = (new int[nGR]).ToList(); }
            else { m_tsgroups = new List<int>(); }

            if (isCRLine)
            {
                // gridx is still 0 at this point, so the form's GroupIdx is set to 0 and gridx
                // stays 0. Every CRCharts[gridx] access below needs at least one chart in
                // TS_General.CalCR.
                List<EFDCChart> CRCharts = TS_General.CalCR;

                (newForm as EVRALIX.frmPlotCalibTS).GroupIdx = (gridx >= 0 && gridx < m_tsgroups.Count) ? gridx : 0;
                gridx = (newForm as EVRALIX.frmPlotCalibTS).GroupIdx;

                if (LoadData)
                {
                    // Data is bound only when the layout file is not a .tsl or .vpl file.
                    if (System.IO.Path.GetExtension(fi.FileName).ToLower() != ".tsl" &&
                        System.IO.Path.GetExtension(fi.FileName).ToLower() != ".vpl")
                    {
                        if (diag == null)
                        {
                            EE_Calibration.BindCalibData(newForm as frmPlotCalibTS, m_CalTrack.ToList(), null, m_diag, BindData);
                        }
                        else
                        {
                            EE_Calibration.BindCalibData(newForm as frmPlotCalibTS, m_CalTrack.ToList(), null, diag, BindData);
                        }
                    }

                    if (nGR >= 1)
                    {
                        CRCharts = new List<EFDCChart> { };
                        // One chart per group, each read from the section named after its group
                        // number. For example, Section "CalCR" with Group_1=4 and Group_2=7 reads
                        // CalCR_4 and CalCR_7.
                        for (int i = 1; i <= m_tsgroups.Count; i++)
                        {
                            EFDCChart Chart = new EFDCChart();

                            // Charts created here get the main window's watermark drawn after each
                            // paint.
                            if ((m_parent as frmMain) != null) { Chart.PostPaint += new EventHandler<PaintEventArgs>((m_parent as frmMain).DrawWaterMark); }

                            m_tsgroups[i - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", i), i);
                            CRCharts.Add(Chart);
                            CRCharts[i - 1].ReadIniFile(fi, string.Format(Section + "_{0}", m_tsgroups[i - 1]), layoutOpts);
                        }
                    }
                    else
                    {
                        // Without groups, the single chart is read through the section or
                        // ChartLayout fallback.
                        ReadLayout(fi, CRCharts[gridx], Section, layoutOpts);
                    }
                }
                else
                {
                    if (nGR >= 1)
                    {
                        // Without LoadData, only the first group's section (Section_1) updates the
                        // shared chart. Its settings are then copied onto the form's chart.
                        CRCharts[gridx].ReadIniFile(fi, string.Format(Section + "_{0}", gridx + 1), layoutOpts);
                    }
                    else
                    {
                        ReadLayout(fi, CRCharts[gridx], Section, layoutOpts);
                    }
                    (newForm as frmPlotCalibTS).EFDC_Chart.Set_Properties(CRCharts[gridx], true, false, false, false, true);
                }
            }
            else //CRProfile
            {
                // Profile layouts use the shared MultiChart list and the same group-section naming
                // as the line branch.
                List<MultiChart> CRPCharts = TS_General.CalCRP;
                (newForm as EVRALIX.frmPlotCalibVP).GroupIdx = (gridx >= 0 && gridx < m_tsgroups.Count) ? gridx : 0;
                gridx = (newForm as EVRALIX.frmPlotCalibVP).GroupIdx;

                if (LoadData)
                {
                    nGR = fi.ReadInteger(Section, "nGroups", nGR);
                    if (nGR >= 1)
                    {
                        CRPCharts = new List<MultiChart> { };
                        for (int i = 1; i <= m_tsgroups.Count; i++)
                        {
                            MultiChart Chart = new MultiChart();

                            if ((m_parent as frmMain) != null) { Chart.PostPaint += new EventHandler<PaintEventArgs>((m_parent as frmMain).DrawWaterMark); }

                            m_tsgroups[i - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", i), i);
                            CRPCharts.Add(Chart);
                            CRPCharts[i - 1].ReadIniFile(fi, string.Format(Section + "_{0}", m_tsgroups[i - 1]), layoutOpts);
                        }
                    }
                    else
                    {
                        ReadLayoutVP(fi, CRPCharts[gridx], Section, layoutOpts);
                    }
                    // Profile data binding is called with no form and no station list.
                    EE_Calibration.BindingCalDataProfile(null, null, m_diag, BindData);
                }
                else //Update Properties, don't load data
                {
                    if (nGR >= 1)
                    {
                        CRPCharts[gridx].ReadIniFile(fi, string.Format(Section + "_{0}", gridx + 1), layoutOpts);
                    }
                    else
                    {
                        ReadLayoutVP(fi, CRPCharts[gridx], Section, layoutOpts);
                    }
                    (newForm as EVRALIX.frmPlotCalibVP).MTChart.SetSetting(CRPCharts[gridx], 2, true, false, false, true);
                }
            }

            // Restores the form's control state stored under the Form name, which WriteIniFile
            // writes through IniWriter.WriteControl.
            fi.ReadControl(newForm, Section, Form + ".CTL", BindData, LayoutOptionOverideStations);
        }

        /// <summary>
        /// Writes a plot form's layout as an ini section. Outside .tsl files, it writes one
        /// sub-section per group; a .tsl file gets only the current chart, in the main section.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Groups, bool isCRLine = true, bool isAsk = false)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("ModelID={0}", m_model.RunID);
            fo.WriteLine("ModelPath={0}", m_model.originalFolder);
            // The form's controls are saved under the name Form, which ReadIniFile reads back.
            IniWriter.WriteControl(fo, "Form", parent);

            int i = 0;
            int gridx;

            if (isCRLine)
            {
                List<EFDCChart> CRCharts = TS_General.CalCR;

                gridx = (parent as frmPlotCalibTS).GroupIdx;
                // The form's live chart settings are copied into the shared list first, so the
                // saved entry matches the screen.
                CRCharts[gridx].Set_Properties((parent as frmPlotCalibTS).EFDC_Chart, true, false, false, false, true);

                // The stream must be a FileStream, because the extension is read from its Name.
                if (System.IO.Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower() != ".tsl")
                {
                    // For Groups [4, 7], this writes nGroups=2, ShowAllStation=True, Group_1=4 and
                    // Group_2=7, then sections Section_4 and Section_7.
                    fo.WriteLine("nGroups={0}", Groups.Count);
                    fo.WriteLine("ShowAllStation={0}", true);

                    for (i = 1; i <= Groups.Count; i++)
                    {
                        fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
                    }
                    i = 0;
                    // Each shared chart takes the next Groups entry, so Groups needs at least as
                    // many entries as there are charts.
                    foreach (EFDCChart Chart in CRCharts)
                    {
                        Chart.WriteIniFile(fo, string.Format(Section + "_{0}", Groups[i++]), true);
                    }
                }
                else
                {
                    // gridx is clamped into the list. For example, 5 with three charts becomes 2.
                    if (gridx > CRCharts.Count - 1)
                    { gridx = CRCharts.Count - 1; }
                    if (gridx < 0 && CRCharts.Count > 0)
                    { gridx = 0; }
                    CRCharts[gridx].WriteIniFile(fo, Section, false);
                    return;
                }
            }
            else
            {
                List<MultiChart> CRPCharts = TS_General.CalCRP;

                gridx = (parent as frmPlotCalibVP).GroupIdx;
                CRPCharts[gridx].Set_Properties((parent as frmPlotCalibVP).MTChart, true, false, false, false, true);
                // The profile branch writes the same group keys, without ShowAllStation.
                if (System.IO.Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower() != ".tsl")
                {
                    i = 0;
                    fo.WriteLine("nGroups={0}", Groups.Count);
                    for (i = 1; i <= Groups.Count; i++)
                    {
                        fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
                    }

                    i = 0;
                    foreach (MultiChart Chart in CRPCharts)
                    {
                        Chart.WriteIniFile(fo, string.Format(Section + "_{0}", Groups[i++]), true);
                    }
                }
                else
                {
                    if (gridx > CRPCharts.Count - 1)
                    { gridx = CRPCharts.Count - 1; }
                    if (gridx < 0 && CRPCharts.Count > 0)
                    { gridx = 0; }
                    CRPCharts[gridx].WriteIniFile(fo, Section, false);
                }
            }
        }
        private void frmCalibTrack_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmCalibTrack_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control c = (Control)sender;
            // F1 opens the same help as the title-bar help button; Handled stops the event going
            // further.
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            // Opens the calibration help page in a separate, non-modal window.
            frmReport dlg = new frmReport("Help");
            dlg.Size = new System.Drawing.Size(450, 700);
            dlg.LoadFile(frmReport.DocPath("HelpCalib.htm"));
            dlg.Show();
        }
        /// <summary>
        /// Resizes the station list to the typed count. Growing appends blank CR stations;
        /// shrinking removes rows from index iCnt onward. The grid is then rebound.
        /// </summary>
        private void txtCount_Leave(object sender, EventArgs e)
        {
            int iCnt = 0;
            int i = 0;
            List<Station> sts = new List<Station>();
            iCnt = Utilities.ParseInt(txtCount.Text, iCnt);
            // An unchanged count does nothing, so leaving the box without editing keeps the
            // current binding.
            if (iCnt == m_CalTrack.Count) return;
            else if (iCnt > m_CalTrack.Count)
            {//append data
                // For example, 3 rows and a typed 5 append two blank stations.
                i = iCnt - m_CalTrack.Count;
                for (int j = 0; j < i; j++)
                {
                    Station s = new Station(0);
                    s.Type = ComparisonType.CR;
                    m_CalTrack.Add(s);
                }
            }
            else
            {
                i = m_CalTrack.Count - iCnt >= m_CalTrack.Count ? m_model.CalTrack.Count : m_model.CalTrack.Count - iCnt;
                sts = m_CalTrack.ToList();
                sts.RemoveRange(iCnt, i);
                m_CalTrack = new BindingList<Station>(sts);
            }
            // Rebinding repaints the validation colours through DataBindingComplete.
            BindingdgvData(m_CalTrack);
        }



        private void chkUseLayout_CheckedChanged(object sender, EventArgs e)
        {
            // The layout file rows are shown only while Use Existing Layout Settings is checked.
            pnlLayout.Visible = chkUseLayout.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // The shared layout dialog, filtered to .crl line layouts.
                LayoutSettings.ShowDialog(this, m_model, "CalCR_Layout (*.crl)|*.crl", true);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBrowseP_Click(object sender, EventArgs e)
        {
            try
            {
                // The same dialog, filtered to .crp profile layouts.
                LayoutSettings.ShowDialog(this, m_model, "CalCRP_Layout (*.crp)|*.crp", true);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void txtCRPLayout_TextChanged(object sender, EventArgs e)
        {
            // A disabled box is not coloured. An enabled one turns pink while its path does not
            // exist.
            if (txtCRPLayout.Enabled == true)
            {
                if (File.Exists(txtCRPLayout.Text))
                { txtCRPLayout.BackColor = Color.White; }
                else { txtCRPLayout.BackColor = Color.LightPink; }
            }
        }

        private void txtCRLayout_TextChanged(object sender, EventArgs e)
        {
            if (txtCRLayout.Enabled == true)
            {
                if (File.Exists(txtCRLayout.Text))
                { txtCRLayout.BackColor = Color.White; }
                else { txtCRLayout.BackColor = Color.LightPink; }
            }
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Handles Shift and Ctrl clicks for selecting check boxes across rows.
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        //=================Adjust controls and columns===================
        private void frmCali_Load(object sender, EventArgs e)
        {
            // Toolbar sizing runs before the header check box is placed in the grid.
            AddControls();
            SetChkColumn();
        }


        /// <summary>
        /// Scales the toolbar icons to the form's font. A failure is reported to Sentry and leaves
        /// the designer sizes in place.
        /// </summary>
        public void AddControls()
        {
            try
            {
                this.CreateGraphics();
                // The icon side is 1.5 times the font height minus the toolbar's vertical margin.
                // For example, font height 15 and margin 2 give 22 - 2 = 20 pixels.
                int radius_5 = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(radius_5, radius_5);
                toolStrip1.Height = radius_5 + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Widens each column so its header text fits, sizes the Use column, and places the Use All
        /// check box over the Use header.
        /// </summary>
        private void SetChkColumn()
        {
            int xOffset = 4;
            DataGridViewColumn col = dgvData.Columns["ColUse"];
            if (col != null)
            {
                // If no ColUse column exists, cUseIdx keeps 0 and the first column is used.
                cUseIdx = dgvData.Columns.IndexOf(col);
            }
            DataGridViewColumn dc = dgvData.Columns[cUseIdx];

            SizeF size = TextRenderer.MeasureText("Use", dc.HeaderCell.Style.Font ?? dc.InheritedStyle.Font ?? dgvData.Font);
            // The check box side is the measured text height when above 16 pixels, otherwise 18.
            int height_rect = size.Height > 16 ? (int)(size.Height) : 18;
            xOffset = height_rect / 2;
            foreach (DataGridViewColumn s in dgvData.Columns)
            {
                size = TextRenderer.MeasureText(s.HeaderText, s.HeaderCell.Style.Font ?? s.InheritedStyle.Font ?? dgvData.Font);
                xOffset = height_rect;
                // Each header gets room for its text plus one box width. A column already wide
                // enough is left alone.
                if (size.Width + xOffset > s.Width)
                {
                    s.Width = (int)size.Width + xOffset;
                }
            }
            xOffset = height_rect;
            // size holds the last column's measure, which is "Use" in the designer order. For
            // example, "Use" 30 wide with an 18 box gives 30 + 18 + 18 = 66.
            dc.Width = (int)size.Width + height_rect + xOffset;
            dc.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCheckBox.Size = new Size(height_rect, height_rect);
            headerCheckBox.BackColor = Color.Transparent;

            // Row -1 is the header cell. For example, with X 600, width 66, height 30 and an
            // 18-pixel box, the box sits at 639, 6.
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // set checkbox header to center of header cell
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            // Column resizing moves the header check box so it stays over the Use header.
            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);

            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.SetToolTip(headerCheckBox, "Use All");

            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);

            // The check box is a child of the grid, so its location is in grid coordinates.
            dgvData.Controls.Add(headerCheckBox);

            // Content clicks keep the header box in line with the row check boxes.
            dgvData.CellContentClick += new DataGridViewCellEventHandler(dgvFrames_CellContentClick);
        }

        /// <summary>
        /// Sets every row's Use cell to the header box's state.
        /// </summary>
        void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {

            // Ending the edit first stops a cell still in edit mode from overwriting the value set
            // below.
            dgvData.EndEdit();
            foreach (DataGridViewRow row in dgvData.Rows)
            {
                (row.Cells[cUseIdx] as DataGridViewCheckBoxCell).Value = headerCheckBox.Checked;
            }

        }

        /// <summary>
        /// Places the box again with the same formula as SetChkColumn, then repaints the grid.
        /// </summary>
        void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // set checkbox header to center of header cell
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }

        /// <summary>
        /// After a Use cell is clicked, the header box is checked only if every row is checked. An
        /// empty grid counts as all checked.
        /// </summary>
        void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                bool checkboxHeaderCellChecked = true;
                // loop to determine whether all row checkbox are checked or not
                foreach (DataGridViewRow row in dgvData.Rows)
                {
                    // EditedFormattedValue is read because the clicked cell's Value is not yet
                    // committed when this event fires.
                    if ((row.Cells[cUseIdx].EditedFormattedValue != null) && !String.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool val = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out val);
                        if (val) continue;
                    }
                    checkboxHeaderCellChecked = false;
                    break;
                }
                // One unchecked, empty or unparsable row clears the header box.
                headerCheckBox.Checked = checkboxHeaderCellChecked;
            }
        }
    }
}
