/*
 * Edits the model's list of vertical-profile comparison stations and its calibration options, then
 * starts plots or error statistics from them. The constructor copies the calibration and stations
 * into m_calibration and m_CalVP, binds the stations to the grid and fills the controls.
 * GetControls must run before the copies are used: it reads the controls back and dvgData2Stations
 * pushes each row's Use tick, ID and parameter into its station. Grid edits are checked row by
 * row. ReadIniFile and WriteIniFile move chart layouts between a file, the shared TS_General.CalVP
 * chart list and a plot window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.Common.Graphics;
using EVRALIX.Controls;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmCalibVP : frmBase
    {
        /// <summary>
        /// Owner window: dialogs from this form are centred on it, and ReadIniFile only creates its
        /// own plot window when it is the main window.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model being edited; ReadIniFile may replace it through UpdateModelPath when a layout
        /// file names another model.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Station IDs picked by Get_Group for a report, or the Group_n page numbers read by
        /// ReadIniFile.
        /// </summary>
        protected List<int> m_tsgroups;
        protected int idx = 0;
        /// <summary>
        /// Status sink bound to this form's strip in SetControls, then handed to the plot and
        /// layout code.
        /// </summary>
        private IODiagnostic m_diag;

        /// <summary>
        /// Grid column index of the Use check box column, found by name in SetChkColumn; it stays 0
        /// until the form has loaded.
        /// </summary>
        private int cUseIdx = 0;

        /// <summary>
        /// Time window in model days. GetTimeStart_Stop clamps it to the model run before
        /// GetControls copies it into the calibration.
        /// </summary>
        protected double TBegin;
        protected double TEnd;
        /// <summary>
        /// Working copy of the model calibration. The model gets it only when OK, Plots or Error
        /// Statistics assigns it back.
        /// </summary>
        protected Calibration m_calibration;
        protected ModelManager m_manager;
        /// <summary>
        /// Passed by ref to UpdateModelPath in ReadIniFile, which may swap it together with the
        /// model.
        /// </summary>
        public ModelManager Manager
        {
            get => m_manager;
            set => m_manager = value;
        }
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Editable copies of the model's stations, bound to the grid. Import and a smaller count
        /// replace this field with a new list, so code must read the field each time and not keep
        /// an old reference.
        /// </summary>
        protected BindingList<Station> m_CalVP = new BindingList<Station>();
        /// <summary>
        /// Re-entry guard for the day and date boxes: while one handler writes into its partner
        /// box, the partner's TextChanged handler sees the flag and returns, so the two boxes do
        /// not update each other forever.
        /// </summary>
        protected bool isprocessing;
        private string title = "";

        /// <summary>
        /// Stations with Use ticked, collected by Get_Group for the statistics run.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();

        /// <summary>
        /// Check box laid over the Use column header by SetChkColumn; clicking it sets every row's
        /// Use to its state.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();

        /// <summary>
        /// SetControls runs before Load so the grid is bound and the controls filled before the
        /// form is shown. Header check box placement and toolbar sizing wait for Load.
        /// </summary>
        public frmCalibVP(Form parent, EVRALIX.EFDC.Model model)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            SetControls();
            this.Load += new EventHandler(frmCali_Load);

        }
        /// <summary>
        /// Copies the calibration and stations from the model, binds the stations and fills every
        /// control from the copy.
        /// </summary>
        private void SetControls()
        {
            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // Working on a clone means Cancel leaves the model's calibration as it was.
            m_calibration = Calibration.CloneCalib(m_model.Calibration);

            foreach (Station station in m_model.CalVP)
            {
                // The copy constructor keeps grid edits off the model's own station objects until
                // OK hands this list over.
                m_CalVP.Add(new Station(station));
            }

            // Binding raises DataBindingComplete, which colours the file cells and sets each Use
            // tick from its station.
            BindingdgvData(m_CalVP);

            chkReLoad.Checked = m_calibration.ReloadResult;
            chkUseLayout.Checked = m_calibration.isUseLayout;
            chkAutoReport.Checked = m_calibration.isGenExported;
            // Multi-column output can only be picked while ASCII export is on;
            // chkAutoReport_CheckedChanged keeps this link later.
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isGenExported && m_calibration.isMultiColumn;
            txtCount.Text = m_model.CalVP.Count.ToString();

            // A stored bound of -1 means not set, and the model run's start or end is used
            // instead.
            if (m_calibration.TBegin == -1) m_calibration.TBegin = m_model.Timing.TBEGIN;
            if (m_calibration.TEnd == -1) m_calibration.TEnd = m_model.Timing.TEND;

            tbxTimeStart.Text = m_calibration.TBegin.ToString();
            tbxTimeStop.Text = m_calibration.TEnd.ToString();

            // Tolerance is stored in days and shown in minutes (1440 per day): 0.00347 days shows
            // as about 5, and GetControls divides by 1440 again.
            txtTimeTol.Text = (m_calibration.TimeTol * 1440).ToString();
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();

            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;

            // Writing these boxes fires the date TextChanged handlers, which send the date back
            // into the day boxes through UpdateDate. The guard keeps that from looping.
            tbxStartDate.Text = m_model.Timing.DateBase.AddDays(TBegin).ToString(StringConstants.FormatDateTime);
            tbxEndDate.Text = m_model.Timing.DateBase.AddDays(TEnd).ToString(StringConstants.FormatDateTime);

            // Sends status text and progress to this form's strip; m_diag keeps the instance for
            // the key, plot and layout handlers.
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); m_diag = IODiagnostic.Instance;

            // Replaces the designer's CellSelect mode so that clicking a column header selects the
            // whole column.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            // Slot 2 of LayoutFile is the one this form shows; GetControls writes the box back to
            // the same slot.
            txtLayoutFile.Text = m_calibration.LayoutFile[2];
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;

        }

        /// <summary>
        /// A new BindingSource is made on each call, and DataSource is cleared first so the grid
        /// rebuilds its rows even when the same list instance comes back.
        /// </summary>
        private void BindingdgvData(BindingList<Station> m_stations)
        {
            BindingSource m_bs = new BindingSource { DataSource = m_stations };
            dgvData.DataSource = null;
            dgvData.DataSource = m_bs;
            dgvData.RefreshEdit();
        }
        /// <summary>
        /// Colours the file cells and resets Use from the stations, like DataBindingComplete,
        /// except that a missing file does not untick Use. It only visits rows that have a station.
        /// </summary>
        private void ValidFileName()
        {
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalVP.Count; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell fileCell = row.Cells["ColFile"];
                if (fileCell.Value != null)
                {
                    string fileValue = fileCell.Value.ToString().ToUpper();
                    // An empty value or NONE (any case) means no file and stays white. Only a
                    // named path that does not exist turns pink. The upper-cased text is used only
                    // for the NONE test; File.Exists gets the text as typed.
                    if (!string.IsNullOrEmpty(fileValue)
                        && fileValue != "NONE"
                        && !System.IO.File.Exists(fileCell.Value.ToString()))
                    {
                        // Highlight the invalid cell
                        fileCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        // Reset color if valid
                        fileCell.Style.BackColor = Color.White;
                    }
                }

                row.Cells["ColUse"].Value = m_CalVP[i].IsUsed;
            }
            dgvData.RefreshEdit();

        }
        /// <summary>
        /// A right click opens the parameter dialog for that row's station. The edit is committed
        /// and copied into the stations first, so the dialog sees the current Use tick and
        /// parameter.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (e.Button == MouseButtons.Right)
            {
                dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
                dvgData2Stations(ref m_CalVP);

                // Row -1 is the header row, and rows past the list end have no station.
                if (e.RowIndex < 0 || e.RowIndex >= m_CalVP.Count)
                {
                    //there is no station selected
                    return;
                }

                Station tmpStation = m_CalVP[e.RowIndex];
                // A null entry is swapped for a blank VP station so the dialog can still open.
                // That station is not put into the list.
                if (tmpStation == null)
                {
                    tmpStation = new Station(0);
                    tmpStation.Type = ComparisonType.VP;
                }
                frmCalibParams frmPar = new frmCalibParams(m_model, tmpStation, ComparisonType.VP);

                Utilities.SetControlCenter(this.m_parent, frmPar);

                if (frmPar.ShowDialog(this.m_parent) == DialogResult.OK)
                {
                    // The parameter code is rebuilt from what the dialog set, then the row is
                    // checked again so the Param colour and Use match it.
                    tmpStation.GetViewParametersCode(m_model);

                    ValidatedgvData(e.RowIndex);

                    dgvData.Refresh();
                }
            }

        }
        /// <summary>
        /// Row header painting is handed to CustomDraw; the top-left header was set to "No." in
        /// SetControls.
        /// </summary>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID(sender as DataGridView, e);
        }
        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // The helper gets the grid and a new list holding the current station objects.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.VP, m_CalVP.ToList());
        }

        /// <summary>
        /// Inserts a copy of the station in the topmost selected row at that row's position, or a
        /// blank VP station when the grid is empty.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            // With rows present but nothing selected there is no place to insert, so nothing
            // happens.
            if (dgvData.SelectedCells.Count == 0 && dgvData.RowCount > 0)
            {
                return;
            }
            // Syncing first means the copied station carries the row's current Use tick.
            dvgData2Stations(ref m_CalVP);
            List<int> RowIndices = new List<int>();
            // For an empty grid the insert goes at 0. Otherwise it starts at -1 and ends at the
            // smallest selected row: cells in rows 4, 2 and 7 give 2.
            int minRowIdx = dgvData.RowCount == 0 ? 0 : -1;
            foreach (DataGridViewCell cell in dgvData.SelectedCells)
            {
                if (!RowIndices.Contains(cell.RowIndex))
                    RowIndices.Add(cell.RowIndex);

                if (minRowIdx < 0)
                {
                    minRowIdx = cell.RowIndex;
                    continue;
                }

                minRowIdx = minRowIdx > cell.RowIndex ? cell.RowIndex : minRowIdx;
            }

            Station sta = new Station(0);
            sta.Type = ComparisonType.VP;
            // Selecting row 2 puts a copy of station 2 at index 2 and moves the old one to 3. If
            // the index is not inside the list, as in an empty grid, a blank station with GrpID
            // minRowIdx + 1 is used, which is 1 for an empty grid.
            if (minRowIdx >= 0 && minRowIdx < m_CalVP.Count)
                sta = new Station(m_CalVP[minRowIdx]);
            else
            {
                sta.GrpID = minRowIdx + 1;
            }

            // Inserting into the BindingList raises ListChanged, so the bound grid shows the new
            // row without a rebind.
            m_CalVP.Insert(minRowIdx++, sta);

            // CurrentRow can be null, for example on a grid that had no current cell. The
            // exception goes to ErrorHelpers and does not end the click.
            try
            {
                int idx = this.dgvData.CurrentRow.Index;
                this.dgvData.CurrentCell = this.dgvData.Rows[idx].Cells[0];
            }
            catch (NullReferenceException ex)
            {
                //Handles the NullReferenceException here
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

            this.dgvData.CurrentCell = this.dgvData.Rows[idx].Cells[0];
            // txtCount_TextChanged is empty, so this only updates the display; the list is resized
            // only on Leave or Enter.
            txtCount.Text = this.dgvData.RowCount.ToString();

        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Row removal is left to the shared DataGrid helper.
            DataGrid.DeleteEntireRows(dgvData);
        }

        /// <summary>
        /// Reads stations from an EE ini file (count under [General] nVPCalib) and replaces m_CalVP
        /// with a new list, which is why the grid is bound again.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog LoadFile = new OpenFileDialog();
                LoadFile.Title = "Import Calibration Data";
                LoadFile.Filter = @"EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                // FilterIndex counts from 1, so 2 selects the *.EE filter.
                LoadFile.FilterIndex = 2;
                LoadFile.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (LoadFile.ShowDialog(this) == DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(LoadFile.FileName))
                    {
                        // The old list object is dropped; grid edits that were never synced go
                        // with it.
                        m_CalVP = new BindingList<Station>(
                            EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nVPCalib", ComparisonType.VP)
                        );
                    }
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(LoadFile.FileName));
                    BindingdgvData(m_CalVP);
                    txtCount.Text = this.dgvData.RowCount.ToString();
                }

            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes [General] with nVPCalib, then each station through Write_EE_File, the same keys
        /// Import reads. The grid's layer count KC is passed along.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();

                dlg.Title = "Export Calibration Data";
                dlg.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                dlg.FilterIndex = 2;
                dlg.FileName = "CalVP_Format.EE";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Write errors are reported with the file name by ShowReadWriteFileError, and
                    // the working folder is still updated after them.
                    try
                    {
                        using (StreamWriter fo = new StreamWriter(dlg.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nVPCalib", m_CalVP.Count);
                            EE_Calibration.Write_EE_File(fo, m_CalVP.ToList(), m_model.Grid.KC,
                                "VPCalib", ComparisonType.VP);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(dlg.FileName, ex, true);
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Gives the form's options to the model, collects the ticked stations, computes
        /// vertical-profile statistics over TBegin to TEnd and opens the report options window
        /// without blocking this form.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            GetControls();

            m_model.Calibration = m_calibration;

            // With isCalViewMenu false, Get_Group takes every ticked station and ignores the menu
            // index.
            m_model.isCalViewMenu = false;

            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); IODiagnostic diag = IODiagnostic.Instance;

            //load Stations
            Cursor = Cursors.WaitCursor;

            diag.SetText(@"Loading Calibration Data");
            int idx = 0;
            // From the button idx stays 0. A menu item's Tag is reduced to its remainder after
            // division by 10000, so a Tag of 10003 gives 3.
            if (sender is ToolStripMenuItem) idx = (int)(sender as ToolStripMenuItem).Tag % 10000;
            m_tsgroups = Get_Group(idx);
            // When no station is ticked the user is told, the cursor is restored and no statistics
            // are computed.
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                DialogService.Show(@"There is no data to report!", EE_Config.ApplicationName());
                Cursor = Cursors.Default; return;
            }

            // Statistics are computed over m_stations, which Get_Group has just filled.
            m_calibration.CalibrationStatistics_VP(m_model, m_stations,
                ComparisonType.VP,
                false, 0, TBegin, TEnd);

            diag.SetText(@"");
            diag.Done();

            // Show instead of ShowDialog, so this form stays usable while the report window is
            // open.
            frmReportsOpts frmReports = new frmReportsOpts(m_model, m_stations, ComparisonType.VP);

            Cursor = Cursors.Default;

            Utilities.SetControlCenter(this, frmReports);

            frmReports.Show(this);

        }
        /// <summary>
        /// Parses the two day boxes into TBegin and TEnd and clamps each one to the model run on
        /// its own. Text that fails to parse becomes 0 and is then clamped like any other value.
        /// With a run of 0 to 365, entries 400 and 10 give 0 and 10; the order of the two bounds is
        /// not checked. It always returns true.
        /// </summary>
        private bool GetTimeStart_Stop()
        {
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);

            double TEND = m_model.Timing.TEND;
            if (TBegin < m_model.Timing.TBEGIN || TBegin > TEND)
                TBegin = m_model.Timing.TBEGIN;
            if (TEnd < m_model.Timing.TBEGIN || TEnd > TEND)
                TEnd = m_model.Timing.TEND;

            return true;

        }
        /// <summary>
        /// Copies every option control into m_calibration and then syncs the grid into the
        /// stations. OK, Plots and Error Statistics all call it first.
        /// </summary>
        private void GetControls()
        {
            float dblTmp = 0;
            // TryParse leaves 0 when it fails, so an unreadable offset or tolerance is stored as
            // 0.
            float.TryParse(txtTimeOff.Text, out dblTmp); m_calibration.TimeOffset = dblTmp;
            // Minutes back to days: 5 becomes 5/1440, about 0.00347.
            float.TryParse(txtTimeTol.Text, out dblTmp); m_calibration.TimeTol = dblTmp / (1440f);
            GetTimeStart_Stop();

            m_calibration.TBegin = (double)TBegin;
            m_calibration.TEnd = (double)TEnd;
            // The same check box sets both UseExistingModelExtraction and isUseLayout.
            m_calibration.UseExistingModelExtraction = chkUseLayout.Checked;
            m_calibration.ReloadResult = chkReLoad.Checked;

            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.LayoutFile[2] = txtLayoutFile.Text;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            m_calibration.isUseLayout = chkUseLayout.Checked;

            // LayoutOpts comes from LayoutSettings, after any values GetLayout wrote into the
            // calibration's own array.
            m_calibration.LayoutOpts = LayoutSettings.LayoutOpts;

            // This runs last so the stations take the final Use ticks, including ones cleared for
            // points outside the grid.
            dvgData2Stations(ref m_CalVP);
        }

        /// <summary>
        /// Gives the options to the model and opens the profile plots with the current stations.
        /// </summary>
        private void btnPlots_Click(object sender, EventArgs e)
        {
            GetControls();

            m_model.Calibration = m_calibration;
            m_model.isCalViewMenu = false;

            Plots_Click(sender, e, m_diag);
        }

        private void Plots_Click(object sender, EventArgs e, IODiagnostic diag)
        {
            int idx = 0;
            // The menu index comes from the Tag as in btnReport_Click; a button leaves it 0. The e
            // == null flag is false for a button click.
            if (sender is ToolStripMenuItem) idx = (int)(sender as ToolStripMenuItem).Tag % 10000;
            EE_Calibration.ShowPlotCalibProfile(this,
                m_model, idx, (e == null),
                m_calibration,
                m_CalVP.ToList(), ComparisonType.VP, m_diag);
        }

        //get groups from model

        private List<int> Get_Group(int idx)
        {
            // Rebuilds m_tsgroups and m_stations on every call, and refreshes isUseLayout from its
            // check box.
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();
            m_calibration.isUseLayout = chkUseLayout.Checked;
            foreach (Station station in m_CalVP)
            {
                // With Reload ticked, both load flags are cleared so model output and data are
                // read again; otherwise they stay as they were.
                station.IsModelLoaded = !chkReLoad.Checked ? station.IsModelLoaded : false;
                station.IsDataLoaded = !chkReLoad.Checked ? station.IsDataLoaded : false;
            }

            if (!m_model.isCalViewMenu)
            {
                // Both lists use the same filter in the same order, so m_tsgroups[k] is the ID of
                // m_stations[k].
                m_tsgroups = m_CalVP.Where(s => s.IsUsed == true).Select(s => s.ID).ToList();
                m_stations = m_CalVP.Where(s => s.IsUsed == true).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
                if (idx == 0)
                {
                    // An index of 0 means all ticked stations; Distinct drops repeated IDs, but
                    // m_stations keeps every ticked station.
                    m_tsgroups = m_CalVP.Where(s => s.IsUsed == true).Select(s => s.ID).Distinct().ToList();
                    idx = 1;
                    m_stations = m_CalVP.Where(s => s.IsUsed == true).ToList();
                }
                else
                {
                    if (idx >= 0 || idx < m_CalVP.Count)
                    {
                        // A nonzero index counts from 1: idx 3 selects m_CalVP[2], ticks its Use
                        // and reports that station alone.
                        m_tsgroups.Add(idx);
                        m_CalVP[idx - 1].IsUsed = true;
                        m_stations.Add(m_CalVP[idx - 1]);
                    }
                    else if (idx < 0 || idx > m_CalVP.Count)
                    {
                        idx = 1;
                        m_tsgroups.Add(idx);
                        m_CalVP[idx - 1].IsUsed = true;
                        m_stations.Add(m_CalVP[idx - 1]);
                    }
                }
            }
            return m_tsgroups;
        }

        /// <summary>
        /// Stores the calibration and the edited station list on the model, then closes with the OK
        /// result set in the designer.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();

            m_model.Calibration = m_calibration;
            
            // ToList gives the model a new list holding the station objects edited here.
            m_model.CalVP = m_CalVP.ToList();

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing without GetControls leaves the model's stations as they were. The
            // calibration may already have been handed over by Plots or Error Statistics.
            this.Close();
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Row -1 is the header row and has nothing to check.
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
            }
        }

        /// <summary>
        /// Checks one row: the file cell, the X and Y cells and the Param cell. A point outside the
        /// model grid or an unknown parameter unticks Use. That write raises CellValueChanged,
        /// which calls this method again for the same row.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            if (rowIdx >= 0
                && rowIdx < dgvData.Rows.Count
                && dgvData.Rows.Count > 0)
            {
                var drv = dgvData.Rows[rowIdx];
                DataGridViewCell fileCell = drv.Cells["ColFile"];

                if (fileCell.Value != null)
                {
                    string fileValue = fileCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(fileValue)
                        && fileValue != "NONE"
                        && !System.IO.File.Exists(fileCell.Value.ToString()))
                    {
                        // Highlight the invalid cell
                        fileCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        // Reset color if valid
                        fileCell.Style.BackColor = Color.White;
                    }
                }

                // Parse X and Y 
                DataGridViewCell xCell = drv.Cells[1];
                // X and Y are read by position, 1 and 2, which matches ColX and ColY in the
                // designer's column order. An empty cell is parsed as "0".
                DataGridViewCell yCell = drv.Cells[2];
                var x = Utilities.ParseDbl(xCell.Value?.ToString() ?? "0");
                var y = Utilities.ParseDbl(yCell.Value?.ToString() ?? "0");
                if (!m_model.Grid.isInside(x, y))
                {
                    xCell.Style.BackColor = Color.LightPink;
                    yCell.Style.BackColor = Color.LightPink;
                    if (!false.Equals(drv.Cells["ColUse"].Value)) drv.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                }
                else
                {
                    xCell.Style.BackColor = Color.White;
                    yCell.Style.BackColor = Color.White;
                }

                //validate Param
                int SurLayerIdx = 0, BotLayerIdx = 0, LayerIdx = 0;

                var viewParStr = drv.Cells["ColPar"].Value!=null
                    ? drv.Cells["ColPar"].Value.ToString(): "";

                EE_Calibration.GetParams(m_model, viewParStr,
                    ref SurLayerIdx, ref BotLayerIdx, ref LayerIdx);
                // GetParams marks an unknown parameter text by setting SurLayerIdx to -999, and
                // that marker is the test here.
                if (SurLayerIdx == -999)
                {
                    drv.Cells["ColPar"].Style.BackColor = Color.LightPink;
                    if (!false.Equals(drv.Cells["ColUse"].Value)) drv.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                }
                else
                {
                    drv.Cells["ColPar"].Style.BackColor = Color.White;
                }

            }
        }

        /// <summary>
        /// Enter applies the new count at once instead of waiting for focus to leave.
        /// </summary>
        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtCount_Leave(sender, e);
            }
        }

        /// <summary>
        /// Shows the current cell's text in the status strip, then handles Ctrl+U (reset), Ctrl+F
        /// (find) and Ctrl+H (replace).
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            int cIdx = dgvData.CurrentCell?.ColumnIndex ?? -1;
            int rIdx = dgvData.CurrentCell?.RowIndex ?? -1;
            string strValue = "";
            // Column 0 (Name) is skipped, so for Name cells the status is not updated and the
            // search box opens empty.
            if (cIdx > 0 && cIdx > 0 && dgvData.CurrentCell.Value != null)
            {
                strValue = dgvData.CurrentCell.Value.ToString();
                m_diag.SetText(strValue);
            }
            // Ctrl+U writes each station's stored values back into the cells that are not empty,
            // undoing edits not yet synced by dvgData2Stations.
            if (e.Control && e.KeyCode == Keys.U)
            {
                DialogResult result = DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result.Equals(DialogResult.Yes))
                {
                    // Grid row i is paired with m_CalVP[i], so this expects one station for every
                    // grid row.
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        if (dgvData.Rows[i].Cells["ColID"].Value != null)
                            dgvData.Rows[i].Cells["ColID"].Value = m_CalVP[i].Name.ToString();
                        if (dgvData.Rows[i].Cells["ColX"].Value != null)
                            dgvData.Rows[i].Cells["ColX"].Value = m_CalVP[i].X.ToString();
                        if (dgvData.Rows[i].Cells["ColY"].Value != null)
                            dgvData.Rows[i].Cells["ColY"].Value = m_CalVP[i].Y.ToString();
                        if (dgvData.Rows[i].Cells["ColFile"].Value != null)
                            dgvData.Rows[i].Cells["ColFile"].Value = m_CalVP[i].FileData.ToString();
                        if (dgvData.Rows[i].Cells["ColPar"].Value != null)
                            dgvData.Rows[i].Cells["ColPar"].Value = m_CalVP[i].ViewParID.ToString();
                        if (dgvData.Rows[i].Cells["ColUse"].Value != null)
                            dgvData.Rows[i].Cells["ColUse"].Value = m_CalVP[i].IsUsed.ToString();
                    }
                }
            }
            // Ctrl+F paints the first matching cell of each row black with white text. The colours
            // are not cleared by a later search.
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch dlg = new frmDataSearch();
                bool bDataFind = false;
                dlg.strFind = strValue;
                Utilities.SetControlCenter(m_parent, dlg);
                if (dlg.ShowDialog(m_parent) == DialogResult.OK)
                {
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            // IndexOf(string) is case-sensitive and uses the current culture.
                            if (dgvData.Rows[i].Cells[j].Value != null
                                && dgvData.Rows[i].Cells[j].Value.ToString().IndexOf(dlg.strFind) >= 0)
                            {
                                bDataFind = true;
                                dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                break;
                            }
                        }
                    }
                    if (!bDataFind)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }
            // Ctrl+H replaces text; without replaceAll only the first matching cell of each row
            // changes. Each write raises CellValueChanged, so the row is checked again.
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch dlg = new frmDataSearch();
                string strValueTemp;
                dlg.strFind = strValue;
                Utilities.SetControlCenter(m_parent, dlg);
                if (dlg.ShowDialog(m_parent) == DialogResult.OK)
                {
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null
                                && dgvData.Rows[i].Cells[j].Value.ToString().IndexOf(dlg.strFind) >= 0)
                            {
                                strValueTemp = dgvData.Rows[i].Cells[j].Value.ToString();
                                // Replace changes every occurrence inside one cell: with a
                                // replaced by x, "ab ab" becomes "xb xb".
                                dgvData.Rows[i].Cells[j].Value = strValueTemp.Replace(dlg.strFind, dlg.strReplace);
                                if (!dlg.replaceAll)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// After each bind, colours the file cells and sets Use from the stations, turning Use off
        /// where a named data file is missing.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Temporarily detach the event to prevent firing during binding
            dgvData.CellValueChanged -= dgvData_CellValueChanged;

            // Only rows that have a matching station are touched.
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalVP.Count; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell fileCell = row.Cells["ColFile"];
                bool isUse = false;
                if (fileCell.Value != null)
                {
                    string fileValue = fileCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(fileValue)
                            && fileValue != "NONE"
                            && !System.IO.File.Exists(fileCell.Value.ToString()))
                    {
                        fileCell.Style.BackColor = Color.LightPink;
                        // Here isUse marks a missing file: a ticked station whose file does not
                        // exist shows unticked, while one set to NONE keeps its tick.
                        isUse = true;
                    }
                    else
                    {
                        fileCell.Style.BackColor = Color.White;
                    }
                }

                row.Cells["ColUse"].Value = !isUse && m_CalVP[i].IsUsed;
            }
            // Reattach the event after binding is complete
            dgvData.CellValueChanged += dgvData_CellValueChanged;

        }

        /// <summary>
        /// Reads the Use cell through its text, so both a bool and the "True"/"False" strings that
        /// Ctrl+U writes parse. Anything else, null or empty included, gives false.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            // Check if the cell value is not null and can be converted to bool
            if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool result = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out result);
                return result;
            }
            return false;  // Default to false if the value is null or empty
        }

        /// <summary>
        /// Copies grid state into the stations row by row. Each station gets an ID equal to its row
        /// number plus one, its Use tick, and parameter fields rebuilt from ViewParID. X and Y come
        /// from the station, which the binding has updated from committed cell edits.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            for (int idx = 0; idx < dgvData.Rows.Count && idx < stations.Count; idx++) 
            {
                var dgr = dgvData.Rows[idx];

                var X = stations[idx].X;
                var Y = stations[idx].Y;
                if( !m_model.Grid.isInside(X, Y) ) {
                    // This untick has to come before the Use tick is read, so a station outside
                    // the grid ends with IsUsed false.
                    dgr.Cells["ColUse"].Value = false;
                }
                stations[idx].ID = idx + 1;   // one page a station: the plot's pages are keyed on ID, as when read from file
                stations[idx].IsUsed = GetCellCheckbox(dgr);
                EE_Calibration.GetParams(m_model, stations[idx],
                    ComparisonType.VP,
                    stations[idx].ViewParID);
            }
        }


        /// <summary>
        /// Count changes are applied in txtCount_Leave, on focus loss or Enter, not on every
        /// keystroke.
        /// </summary>
        private void txtCount_TextChanged(object sender, EventArgs e)
        {
            
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Grid key handling is left to the shared calibration helper.
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData);
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Columns 1 to 3 by position are X, Y and Param. Cancel is set only when
            // ValidateNumericDataGridView returns true for the failing cell.
            int[] cols = new int[3] { 1, 2, 3};
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, cols, false))
                e.Cancel = true;
        }
    


        /// <summary>
        /// Fills one chart from the named section when it has entries, or else from a ChartLayout
        /// section.
        /// </summary>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {

            Dictionary<string, string> a = new Dictionary<string, string>();

            if (fi.ReadSection(Section).Count > 0)
            {
                chart.ReadIniFile(fi, Section, layoutOpts);
            }
            else if (fi.ReadSection("ChartLayout").Count > 0)
            {
                chart.ReadIniFile(fi, "ChartLayout", layoutOpts);
            }
            else
            {
                a = fi.ReadSection(Section);
                if (a.Count <= 0) Section = Section + String.Format("_{0}", 1);
                if (a.Count > 0)
                    chart.ReadIniFile(fi, Section, layoutOpts);
            }
        }

        /// <summary>
        /// Stores a chosen layout path and three flags in LayoutOpts slots 0 to 2. Setting the path
        /// text also recolours the box through txtLayoutFile_TextChanged.
        /// </summary>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            txtLayoutFile.Text = filename;

            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }

        /// <summary>
        /// Applies a saved layout to a vertical-profile plot window, either the sender or a new
        /// one. It may switch the model, reads chart settings into TS_General.CalVP per group, then
        /// copies the selected chart into the window. Exceptions are sent to Sentry and not thrown
        /// on.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, IODiagnostic diag = null)
        {
            try
            {
                string sectionNew;
                string FormName = "Form";
                Dictionary<string, string> dataTmp = new Dictionary<string, string>();
                int nGroup = 0;
                int idx = 0;

                // nGroups defaults to 0. With 3 groups the list becomes [0, 0, 0], filled later
                // from the Group_n keys.
                nGroup = fi.ReadInteger(Section, "nGroups", nGroup);
                if (nGroup >= 1)
                    m_tsgroups = new int[nGroup].ToList();
                else
                    m_tsgroups = new List<int>();
                // This longer option array is read at slots 1, 4, 6, 7 and 8, so it needs at least
                // nine entries; its layout differs from GetLayout's slots 0 to 2.
                bool LoadData = layoutOpts[1];
                bool LoadTitle = layoutOpts[4];
                bool ignoreYaxes = layoutOpts[6];
                bool loadLegend = layoutOpts[8];
                bool loadAll = layoutOpts[7];


                // When the file names another model, m_model and m_manager are replaced, and any
                // unset time bound is taken from the new model.
                if (EE_Calibration.UpdateModelPath(fi, Section, LoadData, ref m_manager, ref m_model))
                {
                    this.Text = this.ToString();
                    if (m_calibration.TBegin == -1) m_calibration.TBegin = m_model.Timing.TBEGIN;
                    if (m_calibration.TEnd == -1) m_calibration.TEnd = m_model.Timing.TEND;
                    TBegin = m_calibration.TBegin;
                    TEnd = m_calibration.TEnd;
                }

                frmPlotCalibVP frmPlot = null;
                if (!(sender is frmPlotCalibVP) && m_parent is frmMain)
                {
                    frmPlot = new frmPlotCalibVP(m_parent, m_model);
                }
                else
                    frmPlot = sender as frmPlotCalibVP;

                frmPlot.Calitype = ComparisonType.VP;

                // At least one chart is present after this, so charts[idx] below has something to
                // read into.
                List<MultiChart> charts = TS_General.CalVP;
                if (charts == null)
                    charts = new List<MultiChart>();

                MultiChart mtchart = new MultiChart();
                if (charts.Count == 0)
                    charts.Add(mtchart);

                idx = frmPlot.GroupIdx;
                // A GroupIdx outside 0 to Count-1 falls back to 0.
                if (!Utilities.IsBetween(idx, 0, charts.Count - 1)) idx = 0;
                if (LoadData)
                {   // to set the stations as set in the ee file
                    // Files ending .tsl or .vpl bind no stations. Other files bind m_CalVP to the
                    // plot, using the diag passed in or else m_diag.
                    var ext = Path.GetExtension(fi.FileName).ToLower();
                    if (ext != ".tsl" && ext != ".vpl")
                    {
                        if (diag == null)
                            EE_Calibration.BindCalibData(frmPlot, m_CalVP.ToList(), null, m_diag, loadAll);
                        else
                            EE_Calibration.BindCalibData(frmPlot, m_CalVP.ToList(), null, diag, loadAll);
                    }

                    if (nGroup >= 1)
                    {
                        // Groups count from 1. A missing chart is added, and chart m-1 reads
                        // section Section_k, where k is the Group_m value (m by default). With
                        // Section VP and Group_2=5, charts[1] reads VP_5.
                        for (int m = 1; m <= m_tsgroups.Count; m++)
                        {
                            if (charts.Count(x => true) < m)
                            {
                                mtchart = new MultiChart();
                                charts.Add(mtchart);
                            }
                            if (m_parent is frmMain)
                                mtchart.PostPaint += ((m_parent as frmMain).DrawWaterMark);

                            m_tsgroups[m - 1] = fi.ReadInteger(Section, String.Format("Group_{0}", m), m);
                            sectionNew = Section + String.Format("_{0}", m_tsgroups[m - 1]);
                            charts[m - 1].ReadIniFile(fi, sectionNew, layoutOpts);
                            dataTmp = fi.ReadSection(sectionNew);
                            // A chart is marked as loaded only when its section actually has
                            // entries.
                            if (dataTmp != null && dataTmp.Count > 0)
                                charts[m - 1].IsSettingLoaded = true;
                        }
                    }
                    else
                    {
                        ReadLayout(fi, charts[idx], Section, layoutOpts);
                        charts[idx].IsSettingLoaded = true;
                    }
                }
                else if (nGroup >= 1) //read layout only but set group idx
                {
                    // Layout only, yet the section still follows the group index: idx 0 reads
                    // Section_1.
                    ReadLayout(fi, charts[idx], Section + String.Format("_{0}", idx + 1), layoutOpts);
                }
                else
                {
                    ReadLayout(fi, charts[idx], Section, layoutOpts);
                }

                // The window is the chart size plus margins: 16 wider, and 120 taller when it
                // stands alone or 69 taller when it has a parent. An 800 by 600 chart gives 816 by
                // 720 standing alone.
                if (frmPlot.Parent == null) frmPlot.Size = new Size(frmPlot.MTChart.cWidth + 16, frmPlot.MTChart.cHeight + 120);
                else frmPlot.Size = new Size(frmPlot.MTChart.cWidth + 16, frmPlot.MTChart.cHeight + 69);

                // Control values for the plot window are read under the key Form.CTL.
                fi.ReadControl(frmPlot, Section, FormName + ".CTL", loadAll, loadLegend);

                // The chart of the selected group is copied into the window, and LayoutOpts 0 to 2
                // follow GetLayout's order.
                frmPlot.MTChart.SetSetting(charts[idx], frmPlot.MTChart.ListCharts.Count, LoadData, LoadTitle, ignoreYaxes, true);
                frmPlot.LayoutOpts[0] = LoadData;
                frmPlot.LayoutOpts[1] = LoadTitle;
                frmPlot.LayoutOpts[2] = ignoreYaxes;

                frmPlot.MTChart.Invalidate();

                m_diag.SetText("");
                m_diag.Done();
            }
            catch (Exception exception)
            {
                SentrySdk.CaptureException(exception);
            }
        }

        /// <summary>
        /// Writes the plot window's layout: model ID and path, the window's controls, then chart
        /// settings. Stored series are first brought in line with the window's first chart. Then
        /// either the current group's chart alone (.tsl, .vpl, .cvp) or every group with nGroups
        /// and Group_n keys is written. Exceptions are sent to Sentry.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Pages, bool isAsk = false)
        {
            try
            {
                fo.WriteLine("[{0}]", Section);
                fo.WriteLine(@"ModelID={0}", m_model.RunID);
                fo.WriteLine(@"ModelPath={0}",m_model.originalFolder);
                IniWriter.WriteControl(fo, "Form", parent);
                int i = 0;
                List<MultiChart> charts = TS_General.CalVP;
                int idx = (parent as frmPlotCalibVP).GroupIdx;

                MultiChart mtchart = (parent as frmPlotCalibVP).MTChart;

                int nSeries = 0;
                int nStart = 0;

                // Series j of each stored chart takes its properties from series j of the window's
                // first chart. Once j passes the window's count, the extra stored series are
                // removed: 5 stored against 3 shown updates 0 to 2 and removes 3 and 4.
                for (i = 0; i < charts[idx].ListCharts.Count; i++)
                {
                    EFDCChart chart = charts[idx].ListCharts[i];
                    nStart = chart.Series.Count;
                    for (int j = 0; j <nStart; j++)
                    {
                        if (j < mtchart.ListCharts[0].Series.Count)
                        {
                            chart.Series[j].Set_Properties(mtchart.ListCharts[0].Series[j], true, false);
                        }
                        else if (chart.Series.Count > 0
                            && mtchart.ListCharts[0].Series.Count > 0
                            && chart.Series.Count > mtchart.ListCharts[0].Series.Count)
                        {
                            nSeries = chart.Series.Count - mtchart.ListCharts[0].Series.Count;
                            chart.Series.RemoveRange(mtchart.ListCharts[0].Series.Count,nSeries);
                            break;
                        }
                    }
                }
                // The window's chart settings are then copied back into the stored group.
                charts[idx].SetSetting(mtchart, mtchart.ListCharts.Count, true, true, false, true);

                // The extension comes from the writer's FileStream, so fo must write to a file.
                string ext = Path.GetExtension(((FileStream)fo.BaseStream).Name);

                if ((ext.ToLower() == ".tsl" || ext.ToLower() == ".vpl" || ext.ToLower() == ".cvp"))
                {
                    // idx is clamped into the chart list before the single-chart write.
                    if (idx > charts.Count - 1) idx = charts.Count - 1;
                    if (idx < 0 && charts.Count > 0) idx = 0;
                    charts[idx].WriteIniFile(fo, Section, false);
                }
                else if ((ext.ToLower() != ".tsl"))
                {
                    // Charts and Pages are paired by position: Pages [4, 7] writes Group_1=4 and
                    // Group_2=7 and sections VP_4 and VP_7, the form ReadIniFile reads back. Pages
                    // needs at least as many entries as there are charts.
                    fo.WriteLine("nGroups={0}", Pages.Count);
                    fo.WriteLine("ShowAllStation={0}", true);
                    for (i = 1; i <= Pages.Count; i++)
                    {
                        fo.WriteLine(@"Group_{0}={1}", i, Pages[i - 1]);
                    }
                    i = 0;
                    foreach (MultiChart mchart in charts)
                    {
                        mchart.WriteIniFile(fo, Section + String.Format("_{0}", Pages[i++]), true);
                    }
                }
            }

            catch (Exception exception)
            {
                SentrySdk.CaptureException(exception);
            }
        }

        private void frmCalibVP_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both the title-bar help button and F1 open the same help for this form.
            CommonLib.ShowHelp(this);
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            // Opens the calibration help page in a 450 by 700 window without blocking.
            frmReport frmInstruction = new frmReport("Help");
            frmInstruction.Size = new Size(450, 700);
            frmInstruction.LoadFile(frmReport.DocPath("HelpCalib.htm"));
            frmInstruction.Show();

        }

        /// <summary>
        /// Resizes the station list to the typed count: blank VP stations are added, or the end is
        /// cut off. With 5 stations, 3 removes the last two and 0 removes all. Text that does not
        /// parse counts as 0.
        /// </summary>
        private void txtCount_Leave(object sender, EventArgs e)
        {
            int count = 0;
            int diff = 0;
            List<Station> tmpList = new List<Station>();
            int.TryParse(txtCount.Text, out  count);
            // An unchanged count skips the rebind.
            if (count == m_CalVP.Count) return;
            if (count > m_CalVP.Count)
            {
                diff = count - m_CalVP.Count;
                for(int i= 0; i < diff; i++)
                {
                    Station sta = new Station(0);
                    sta.Type = ComparisonType.VP;

                    m_CalVP.Add(sta);

                }
                    
            }
            else
            {
                diff = m_CalVP.Count - count >= m_CalVP.Count ?
                    m_CalVP.Count :
                    m_CalVP.Count - count;
                tmpList = m_CalVP.ToList();
                tmpList.RemoveRange(count, diff);
                // Cutting makes a new list, so the field is replaced and must be bound again.
                m_CalVP = new BindingList<Station>(tmpList);
            }
            // The rebind runs DataBindingComplete, which sets the Use ticks again.
            BindingdgvData(m_CalVP);

        }

        private void chkUseLayout_CheckedChanged(object sender, EventArgs e)
        {
            // The layout label and browse button show only while the box is ticked; the path box
            // itself stays visible.
            lbllayout.Visible = chkUseLayout.Checked;
            btnBrowse.Visible = chkUseLayout.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the shared layout dialog filtered to .cvp files; errors are shown as a
                // message.
                LayoutSettings.ShowDialog(this, m_model, "CalVP_Layout (*.cvp)|*.cvp", true);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Turns the day count into a calendar date. The flag makes the date box's own handler
        /// return, so it does not write back. Text that does not parse gives 0, which shows
        /// DateBase itself.
        /// </summary>
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;

            double start = 0;

            try
            {
                // AddDays throws for a value out of DateTime range; the error is written to the
                // console and the date box keeps its text.
                double.TryParse(tbxTimeStart.Text, out start);
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(start).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: Invalid Time Start: " + ex.Message);
            }

            isprocessing = false;
        }

        /// <summary>
        /// Same as the start handler, for the stop day and the end date box.
        /// </summary>
        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;

            double start = 0;

            try
            {
                double.TryParse(tbxTimeStop.Text, out start);
                tbxEndDate.Text = m_model.Timing.DateBase.AddDays(start).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: Invalid Time Stop: " + ex.Message);
            }

            isprocessing = false;
        }

        /// <summary>
        /// The path turns pink while it names no file, and only while the box is enabled.
        /// </summary>
        private void txtLayoutFile_TextChanged(object sender, EventArgs e)
        {
            if (txtLayoutFile.Enabled)
            {
                if (File.Exists(txtLayoutFile.Text))
                    txtLayoutFile.BackColor = Color.White;
                else
                    txtLayoutFile.BackColor = Color.LightPink;
            }
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Shift and Ctrl click selection of check boxes is left to the shared DataGrid helper.
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        private void lblnCalib_Click(object sender, EventArgs e)
        {

        }

        private void frmCalibVP_HelpRequested(object sender, HelpEventArgs hlpevent)
        {

            Control c = sender as Control;
            CommonLib.ShowHelp(this);
            // Setting Handled stops the F1 request from going on to the parent control.
            hlpevent.Handled = true; // Important Line 

        }

        /// <summary>
        /// Sizes the toolbar images to 1.5 times the font height minus the strip's vertical margin:
        /// a font height of 15 with no margin gives 22 pixels. Exceptions are sent to Sentry.
        /// </summary>
        public void AddControls()
        {
            try
            {
                using (var graphics = this.CreateGraphics())
                {
                    // Base it on the height of the current font.
                    // Just number that will produce nice-looking button.
                    int imageSize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;

                    // Set the size of the buttons to be large.
                    this.toolStrip1.ImageScalingSize = new System.Drawing.Size(imageSize, imageSize);

                    // (If you want, you can also make the toolstrip height nice and tall
                    // so there's some extra padding about the buttons.)
                    this.toolStrip1.Height = imageSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                    this.toolStrip1.AutoSize = true;

                }
            }


            catch (Exception exception)
            {
                SentrySdk.CaptureException(exception);
            }
        }
        private void frmCali_Load(object sender, EventArgs e)
        {

            // Runs after the constructor has bound the grid, so the header rectangle used to place
            // the check box is known.
            AddControls();
            SetChkColumn();
        }

        /// <summary>
        /// Finds the Use column, widens every header too narrow for its text plus a check-box gap,
        /// and lays the header check box over the Use header. It then hooks the width and
        /// content-click handlers that keep the box in place and in step.
        /// </summary>
        private void SetChkColumn()
        {
            // Find the index of the Use column
            var column = dgvData.Columns["ColUse"];
            if (column != null)
            {
                cUseIdx = dgvData.Columns.IndexOf(column);
                
            }
            // Style and create header checkbox
            var chkColumn = dgvData.Columns[cUseIdx];
            var size = TextRenderer.MeasureText("Use", chkColumn.HeaderCell.Style.Font ?? chkColumn.InheritedStyle.Font ?? dgvData.Font);
            // The box is the text height when that exceeds 16, else 18: a height of 15 gives 18
            // and 20 gives 20.
            int checkBoxSize = size.Height > 16 ? (int)size.Height : 18;
            int chkOffset = checkBoxSize / 2;
            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                size = TextRenderer.MeasureText(col.HeaderText, col.HeaderCell.Style.Font ?? col.InheritedStyle.Font ?? dgvData.Font);
                chkOffset = checkBoxSize;
                // With header text 40 wide and an 18 box, any column narrower than 58 is widened
                // to 58.
                if (size.Width + chkOffset > col.Width)
                {
                    col.Width = (int)size.Width + chkOffset;
                }
            }

            chkOffset = checkBoxSize;
            // size still holds the last measurement in the loop, which is ColUse's "Use" header,
            // so the width is text plus two boxes: text 25 wide gives 61.
            chkColumn.Width = (int)size.Width + checkBoxSize + chkOffset;
            chkColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            headerCheckBox.Size = new System.Drawing.Size(checkBoxSize, checkBoxSize);
            headerCheckBox.BackColor = System.Drawing.Color.Transparent;

            // Get header cell rectangle for position only
            var header = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // The box sits 1.5 box widths in from the header's right edge and is centred
            // vertically: a header at X 600 that is 95 wide, with an 18 box, puts it at X 668.
            headerCheckBox.Location = new System.Drawing.Point(
                header.X + header.Width - headerCheckBox.Size.Width *3/2,
                header.Y + header.Height / 2 - headerCheckBox.Size.Height / 2);

            // Attach events
            dgvData.ColumnWidthChanged += dgvFrames_ColumnWidthChanged;
            ToolTip buttonToolTip = new ToolTip();
            buttonToolTip.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += HeaderCheckBox_Clicked;
            // The box is a child of the grid because GetCellDisplayRectangle gives grid-relative
            // coordinates.
            dgvData.Controls.Add(headerCheckBox);
            dgvData.CellContentClick += dgvFrames_CellContentClick;
        }
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            // EndEdit first, so a pending cell edit is not written over the new values afterwards.
            // Each write raises CellValueChanged, and the row check can untick rows that are
            // outside the grid or have an unknown parameter.
            dgvData.EndEdit();
            foreach (DataGridViewRow row in dgvData.Rows)
            {
                ((row.Cells[cUseIdx] as DataGridViewCheckBoxCell)).Value = headerCheckBox.Checked;
            }
        }

        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Any column width change moves the header box back to its place over the Use header.
            var header = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new System.Drawing.Point(
                header.X + header.Width - headerCheckBox.Size.Width * 3 / 2,
                header.Y + header.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }

        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            // Multi-column output can only be chosen while ASCII export is ticked.
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        /// <summary>
        /// A save dialog stands in for a folder picker: name checks are off, the file name is a
        /// placeholder, and the folder of the chosen path becomes Calib_Paths[1]. That folder is
        /// created first when missing.
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[1]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[1]);
                }
                dlg.InitialDirectory = m_calibration.Calib_Paths[1];
                dlg.FileName = "Save Folder";
                    
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[1] = Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // After a click in a Use cell, the header box is ticked only when every row's edited
            // value reads true. EditedFormattedValue already includes the click that has not been
            // committed yet.
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                bool isChecked = true;
                foreach (DataGridViewRow row in dgvData.Rows)
                {
                    if ((row.Cells[cUseIdx].EditedFormattedValue != null) && !string.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool value = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out value);
                        if (value)
                            continue;
                    }
                    isChecked = false;
                    break;
                }
                headerCheckBox.Checked = isChecked;
            }
        }

        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter converts the typed date into the day box straight away.
            if (e.KeyCode == Keys.Enter) UpdateDate(tbxTimeStart, tbxStartDate, true);

        }

        /// <summary>
        /// Converts between a day count and a calendar date under the isprocessing guard. From
        /// calendar, a date 36 hours after DateBase gives 1.5. Text that does not parse leaves the
        /// other box as it was. All callers here convert from calendar to day count.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            if (isprocessing) return;
            isprocessing = true;

            DateTime sDate;
            try
            {
                if (Calendar2Julian == true)
                {
                    if (DateTime.TryParse(txtCalendar.Text, out sDate) == true)
                        txtJulian.Text = sDate.Subtract(m_model.Timing.DateBase).TotalDays.ToString();
                }
                else
                {
                    double jDate = 0;
                    if (double.TryParse(txtJulian.Text, out jDate) == true)
                        txtCalendar.Text = m_model.Timing.DateBase.AddDays(jDate).ToString(StringConstants.FormatDateTime);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: Invalid Time Options: " + ex.Message);
            }
            isprocessing = false;
        }

        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            // Each change that parses as a date updates the start day box.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            // Each change that parses as a date updates the stop day box.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            // Leaving the box applies the typed date once more.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter converts the typed end date into the stop day box.
            if (e.KeyCode == Keys.Enter) UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxEndDate_Leave(object sender, EventArgs e)
        {
            // Leaving the end date box applies the typed date once more.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }
    }

}
