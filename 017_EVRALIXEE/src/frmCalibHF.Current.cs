/*
 * Edits the list of high-frequency calibration stations in a grid, together with the time window,
 * time tolerance, labels and output options used when model output is compared with observed
 * series. The constructor builds a new Station from each entry of m_model.CalHF into m_CalHF,
 * which the grid binds to, and clones the model's calibration into m_calibration, so edits stay on
 * these working objects until OK. Before Report, Plots and OK, GetControl calls dvgData2Stations
 * to pull the Use checks and parameters back into the stations, then copies the text boxes and
 * check boxes into m_calibration. OK writes both back to the model, while Cancel only closes.
 * ReadIniFile and WriteIniFile load and save the chart layout of a calibration plot form under one
 * section plus one section per group.
 */
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;


namespace EVRALIX.EE
{
    public partial class frmCalibHF : frmBase
    {
        /// <summary>
        /// Owner used to centre dialogs; when it is a frmMain it also supplies the manager for new
        /// plot forms and the chart event hooks.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;

        /// <summary>
        /// Working station list bound to the grid; import and count changes replace the whole list,
        /// so each of them rebinds the grid afterwards.
        /// </summary>
        public BindingList<Station> m_CalHF = new BindingList<Station>();
        /// <summary>
        /// Used stations picked by Get_TSGroup; passed to the statistics run and the report form.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();
        /// <summary>
        /// Distinct group ids from Get_TSGroup, or the group ids read by ReadIniFile.
        /// </summary>
        protected List<int> m_tsgroups;
        protected int idx;
        protected float tolerance = 15f;
        protected IODiagnostic m_diag;
        protected Calibration m_calibration;
        /// <summary>
        /// Comparison window in days from the model's base date; set from m_calibration and then
        /// clamped into the model run by GetTime.
        /// </summary>
        protected double TBegin, TEnd;
        /// <summary>
        /// Last cell text picked by mouse or arrow keys; it is the default search text for Find and
        /// Replace, and Replace leaves it lower-cased.
        /// </summary>
        protected string sFind = "";
        /// <summary>
        /// Column index of ColUse, set in SetChkColumn; before the Load event it is 0.
        /// </summary>
        private int cUseIdx;
        private ChartType charttype;
        /// <summary>
        /// Check box overlaid on the Use header by SetChkColumn; clicking it sets every row's Use
        /// cell, and row clicks update its state.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();
        /// <summary>
        /// Backed by m_manager, which ReadIniFile passes by reference to UpdateModelPath, so the
        /// manager can be replaced while a layout is read.
        /// </summary>
        public ModelManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }
        protected ModelManager m_manager;
        #region Constructor, Load, Events

        /// <summary>
        /// Fills the working copies first, binds the grid, then loads the time and option controls
        /// from the cloned calibration.
        /// </summary>
        public frmCalibHF(Form parent, Model model)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;

            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // The isHF flag is set on the model's own station before the working station is built
            // from it, so the model list is touched even if the form is cancelled.
            foreach (Station sd in m_model.CalHF)
            {
                sd.isHF = true;
                m_CalHF.Add(new Station(sd));
            }
            #region Binding
            dgvData.DataSource = m_CalHF;
            #endregion Binding

            // A clone keeps every edit off m_model.Calibration until OK or Time-Series Plots
            // assigns it back.
            m_calibration = Calibration.CloneCalib(m_model.Calibration);
            txtCount.Text = (m_model.CalHF.Count).ToString();
            // A value of -1 marks an unset window; it is replaced by the model run's start and end
            // times.
            if (m_calibration.TBegin == -1)
            {
                m_calibration.TBegin = m_model.Timing.TBEGIN;
            }
            if (m_calibration.TEnd == -1)
            {
                m_calibration.TEnd = m_model.Timing.TEND;
            }
            tbxTimeStart.Text = m_calibration.TBegin.ToString();
            tbxTimeStop.Text = m_calibration.TEnd.ToString();
            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;
            // The calendar boxes show the base date plus the Julian days; a TBegin of 1.5 shows
            // the base date plus one day and twelve hours.
            tbxStartDate.Text = m_model.Timing.DateBase.AddDays(m_calibration.TBegin).ToString(StringConstants.FormatDateTime);
            tbxEndDate.Text = m_model.Timing.DateBase.AddDays(m_calibration.TEnd).ToString(StringConstants.FormatDateTime);

            // TimeTol is held in days and shown in minutes; 0.005 days shows as 7.2 minutes, and
            // GetControl divides by 1440 to undo this.
            txtTimeTol.Text = (m_calibration.TimeTol * 1440).ToString();
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();
            chkReLoad.Checked = m_calibration.ReloadResult;
            chkUseLayout.Checked = m_calibration.isUseLayout;

            chkAutoReport.Checked = m_calibration.isGenExported;
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isMultiColumn;
            chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;

            chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
            chkEntireModel.Checked = m_calibration.isEntireModelSeries;

            // The diagnostic object is a shared instance; linking points its status text and
            // progress bar at this form's strip, and btnReport_Click links again before a long
            // run.
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); m_diag = IODiagnostic.Instance;
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            // Slot 3 of LayoutFile holds this form's layout path; GetControl writes the text box
            // back into the same slot.
            txtLayoutFile.Text = m_calibration.LayoutFile[3];

            // These set up TS_General.MMASeries and TS_General.DataSeries, which the Line Style
            // menu items edit.
            EE_Calibration.InitMMASeries(m_model);
            EE_Calibration.InitDataSeries(m_model);

            mnuApplyUserDefined.Checked = TS_General.isApplyStyle;
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
            // AddControls and SetChkColumn run on Load rather than here, because the header check
            // box needs the grid's laid-out column rectangles.
            this.Load += frmCali_Load;
        }

        /// <summary>
        /// Sets the layout file text and the first three layout flags; GetControl later replaces
        /// the whole LayoutOpts array with LayoutSettings.LayoutOpts, so these flags hold only
        /// until then.
        /// </summary>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            txtLayoutFile.Text = filename;
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }
        #endregion Constructor, Load, Events

        #region binding
        /// <summary>
        /// The parameter hides the m_stations field. Clearing DataSource before setting a new
        /// BindingSource makes the grid rebuild its rows from the given list, which raises
        /// DataBindingComplete and so re-colours the file cells and resets the Use boxes.
        /// </summary>
        private void BindingdgvData(BindingList<Station> m_stations)
        {
            BindingSource source = new BindingSource();
            source.DataSource = m_stations;
            dgvData.DataSource = null;
            dgvData.DataSource = source;
            dgvData.RefreshEdit();
        }

        private void ValidFileName()
        {
            int nRows = dgvData.Rows.Count;
            int nStatn = m_model.CalHF.Count;

            for (int i = 0; i < nRows && i < nStatn; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell cell = row.Cells["ColFile"];
                if (cell.Value != null)
                {
                    // The path is upper-cased for the NONE test only. The literal NONE, in any case, means no file
                    // and is not flagged.
                    string sFile = cell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(sFile) && sFile != "NONE")
                    {
                        if (!File.Exists(cell.Value.ToString()))
                        {
                            cell.Style.BackColor = Color.LightPink;
                        }
                        else
                        {
                            cell.Style.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        cell.Style.BackColor = Color.White;
                    }
                }
                row.Cells["ColUse"].Value = m_model.CalHF[i].IsUsed;
            }
            dgvData.RefreshEdit();
        }
        #endregion binding
        #region eventuse
        /// <summary>
        /// Shows the clicked cell's text in the status bar and keeps it in sFind; a right click
        /// opens the parameter dialog for that station. Logging is turned off while the handler
        /// runs.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            m_diag.isWriteLog = false;
            if (e.RowIndex > 0 && e.ColumnIndex > 0)
            {
                if (dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    sFind = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    // Check box cells give "True" or "False"; those are kept as search text but
                    // not shown in the status bar.
                    if (sFind != "True" && sFind != "False")
                    {
                        m_diag.SetText(sFind);
                    }
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                // The pending edit is committed and the grid synced to the stations, so the
                // parameter dialog sees the values now on screen.
                dgvData.CommitEdit(DataGridViewDataErrorContexts.LeaveControl);
                dvgData2Stations(ref m_CalHF);
                // Header rows (index -1) and rows past the list end have no station to edit.
                if (e.RowIndex < 0 || e.RowIndex >= m_CalHF.Count)
                {
                    return;
                }
                Station st = m_CalHF[e.RowIndex];
                if (st == null)
                {
                    st = new Station(0);
                    st.Type = ComparisonType.HF;
                }
                frmCalibParams fpar = new frmCalibParams(m_model, st, ComparisonType.HF);
                Utilities.SetControlCenter(m_parent, fpar);
                // On OK the station's view parameter code is rebuilt from the model and the row is
                // checked again, which can turn the Use box off.
                if (fpar.ShowDialog(m_parent) == DialogResult.OK)
                {
                    st.GetViewParametersCode(m_model);
                    ValidatedgvData(e.RowIndex);
                    dgvData.Refresh();
                }
            }
            m_diag.isWriteLog = true;
        }

        /// <summary>
        /// Draws the row number in the row header, which the constructor titles "No.".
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
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.HF, m_model.CalHF);
        }

        /// <summary>
        /// Inserts a station above the lowest selected row, built from that row's station; with an
        /// empty grid a default HF station with group 1 goes in at row 0. With cells selected in
        /// rows 4 and 2 the new station goes in at 2 and the old row 2 moves to 3.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Nothing selected in a non-empty grid means there is no insert position, so nothing
            // happens.
            if (dgvData.SelectedCells.Count == 0 && dgvData.RowCount > 0)
            {
                return;
            }

            // Grid checks are synced into the stations first, so the built station carries the
            // current Use flag.
            dvgData2Stations(ref m_CalHF);
            var selectrows = new List<int>();
            int iSelected = dgvData.RowCount == 0 ? 0 : -1;
            // Several cells of one row count once; iSelected ends as the smallest selected row
            // index.
            foreach (DataGridViewCell ic in dgvData.SelectedCells)
            {
                if (!selectrows.Contains(ic.RowIndex))
                    selectrows.Add(ic.RowIndex);
                if (iSelected < 0)
                {
                    iSelected = ic.RowIndex;
                }
                else
                {
                    iSelected = iSelected > ic.RowIndex ? ic.RowIndex : iSelected;
                }
            }

            Station st = new Station(0);
            st.Type = ComparisonType.HF;
            if (iSelected >= 0 && iSelected < m_CalHF.Count)
            {
                st = new Station(m_CalHF[iSelected]);
            }
            else
            {
                st.GrpID = iSelected + 1;
            }
            m_CalHF.Insert(iSelected++, st);

            try
            {
                int index = dgvData.CurrentRow.Index;
                dgvData.CurrentCell = dgvData.Rows[index].Cells[0];
            }
            catch (NullReferenceException ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

            dgvData.CurrentCell = dgvData.Rows[idx].Cells[0];
            // The count box follows the list; txtCount_Leave compares against this value, so it
            // must stay in step.
            txtCount.Text = (m_CalHF.Count).ToString();
        }


        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataGrid.DeleteEntireRows(dgvData);
        }

        /// <summary>
        /// Opens the working folder with the *.EE filter chosen (filter index 2) and replaces the
        /// working list with the stations read from the file.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Title = "Import Calibration Data";
                openFileDialog.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                openFileDialog.FilterIndex = 2;
                openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(openFileDialog.FileName))
                    {
                        // The import is read from the high-frequency keys (nHFCalib) into the
                        // edited HF list, which the grid is then rebound to.
                        m_CalHF = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nHFCalib", ComparisonType.HF));
                    }
                    // The chosen file's folder becomes the working folder for later dialogs.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                }

                // Rebinding is needed even after a cancelled dialog is harmless; after an import
                // the grid would otherwise still show the old list object.
                BindingdgvData(m_CalHF);
                txtCount.Text = (m_CalHF.Count).ToString();
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a [General] section with the nHFCalib count, the same section and key that
        /// btnImport_Click reads, followed by the station entries written by Write_EE_File with the
        /// model's layer count KC.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.Title = "Export Calibration Data";
                saveFileDialog.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                saveFileDialog.FilterIndex = 2;
                saveFileDialog.FileName = "CalHF_Format.EE";
                saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter fo = new StreamWriter(saveFileDialog.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nHFCalib", m_CalHF.Count);
                            EE_Calibration.Write_EE_File(fo, m_CalHF.ToList(), m_model.Grid.KC, "HFCalib", ComparisonType.HF);
                        }
                    }
                    catch (Exception exp)
                    {
                        // A write failure is reported with the file name; the working folder is
                        // still updated afterwards.
                        CommonLib.ShowReadWriteFileError(saveFileDialog.FileName, exp);
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                }
            }
            catch (Exception exp)
            {
                DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Runs error statistics for the used stations over the current window and opens the report
        /// options form without blocking this one.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            // With the view-menu flag off, Get_TSGroup takes every used station and ignores idx.
            m_model.isCalViewMenu = false;
            GetControl();
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); IODiagnostic diag = IODiagnostic.Instance;

            Cursor = Cursors.WaitCursor;
            m_diag.SetText("Loading Calibration Data");
            // A menu item's Tag modulo 10000 gives the index, so a Tag of 10003 gives 3; the
            // button gives 0.
            int idx = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;

            m_tsgroups = Get_TSGroup(idx);
            // No used station means no group and nothing to compute, so the cursor is restored and
            // the method returns.
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                Cursor = Cursors.Default;
                return;
            }

            // Statistics use m_stations from Get_TSGroup, the reload check and the TBegin and TEnd
            // clamped by GetControl.
            m_calibration.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, m_stations,  ComparisonType.HF, chkReLoad.Checked, 0, TBegin, TEnd);

            m_diag.SetText("");
            m_diag.Done();

            var freport = new frmReportsOpts(m_model, m_stations, ComparisonType.HF);
            Cursor = Cursors.Default;
            Utilities.SetControlCenter(this, freport);
            freport.Show(this);
        }
        #region Plotting

        /// <summary>
        /// The model's Calibration is replaced by the working copy here, before OK, so a later
        /// Cancel does not undo the time and option changes.
        /// </summary>
        private void btnTSPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;
            GetControl();
            m_model.Calibration = m_calibration;
            TSPlots(sender, e, m_diag);
        }

        /// <summary>
        /// A menu item's Tag modulo 10000 picks the index as in btnReport_Click; the whole working
        /// list goes to the plot routine.
        /// </summary>
        private void TSPlots(object sender, EventArgs e, IODiagnostic diag)
        {
            int idx = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalHF.ToList(), ComparisonType.HF, diag);
        }

        /// <summary>
        /// Rebuilds m_tsgroups and m_stations and returns the groups. With the view-menu flag off,
        /// or idx 0, it takes every used station and its distinct group ids in first-seen order:
        /// used stations with groups 2, 1, 2 give groups [2, 1] and all three stations.
        /// </summary>
        private List<int> Get_TSGroup(int idx)
        {
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();
            if (!m_model.isCalViewMenu)
            {
                m_tsgroups = m_CalHF.Where(s=> s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                m_stations = m_CalHF.Where(s => s.IsUsed).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
                if (idx == 0)
                {
                    m_tsgroups = m_CalHF.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                    m_stations = m_CalHF.Where(s => s.IsUsed).ToList();
                    idx = 1;
                }
                else if (idx >= 0 || idx < m_CalHF.Count)
                {
                    // A non-zero idx is read as a 1-based row: that station is marked used and
                    // returned alone, with idx as its group.
                    m_tsgroups.Add(idx);
                    m_CalHF[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalHF[idx - 1]);
                }
                else if (idx < 0 || idx > m_CalHF.Count)
                {
                    idx = 1;
                    m_tsgroups.Add(idx);
                    m_CalHF[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalHF[idx - 1]);
                }
            }
            return m_tsgroups;
        }

        #endregion Plotting

        #endregion eventuse

        #region methods    
        /// <summary>
        /// Reads the window from the Julian boxes; text that does not parse gives 0. A value
        /// outside the model run is reset to the run's start or end, so with a run of 0 to 365,
        /// input 400 and 500 becomes 0 and 365. Entire Model overrides both.
        /// </summary>
        private void GetTime()
        {
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);
            double eT = m_model.Timing.TEND;
            if (TBegin < m_model.Timing.TBEGIN || TBegin > eT) TBegin = m_model.Timing.TBEGIN;
            if (TEnd < m_model.Timing.TBEGIN || TEnd > eT) TEnd = m_model.Timing.TEND;
            if (chkEntireModel.Checked)
            {
                TBegin = m_model.Timing.TBEGIN;
                TEnd = m_model.Timing.TEND;
            }
        }

        /// <summary>
        /// Copies every control into m_calibration and the stations. The grid sync comes first so
        /// Use flags and parameters are current before the statistics or plots read them.
        /// </summary>
        private void GetControl()
        {
            dvgData2Stations(ref m_CalHF);
            float val = 0;
            // A failed parse leaves val at 0, so an empty offset or tolerance box sets 0.
            float.TryParse(txtTimeOff.Text, out val);
            m_calibration.TimeOffset = val;
            float.TryParse(txtTimeTol.Text, out val);
            // Minutes to days: 15 minutes becomes 15/1440, about 0.0104 days.
            m_calibration.TimeTol = val / 1440.0f;
            GetTime();
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.isUseLayout = chkUseLayout.Checked;
            m_calibration.LayoutFile[3] = txtLayoutFile.Text;

            foreach (Station stn in m_CalHF)
            {
                // With Reload checked both flags are cleared, which forces the series to load
                // again. When it is unchecked, each station keeps its flags.
                stn.IsModelLoaded = (chkReLoad.Checked) ? false : stn.IsModelLoaded;
                stn.IsDataLoaded = (chkReLoad.Checked) ? false : stn.IsDataLoaded;
            }
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            // The layout flags are taken from the shared LayoutSettings, which btnBrowse_Click's
            // dialog edits.
            m_calibration.LayoutOpts = LayoutSettings.LayoutOpts;
        }
        #endregion methods

        #region Button OK, Cancel, Help
        /// <summary>
        /// Pushes the working stations and calibration to the model; the model list is a new List
        /// holding the same Station objects.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControl();
            m_model.CalHF = m_CalHF.ToList();
            m_model.Calibration = m_calibration;
            Close();
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion Button OK, Cancel, Help

        #region Parts: Initializing form, Control, validation

        /// <summary>
        /// Colours one row: the data file cell pink when the path is missing, X and Y pink when the
        /// point is outside the model grid, and Param pink when GetParams returns -999. The last
        /// two cases also clear Use.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                DataGridViewRow row = dgvData.Rows[rowIdx];
                DataGridViewCell cell = row.Cells["ColFile"];
                if (cell.Value != null)
                {
                    string sFile = cell.Value.ToString().ToUpper();
                    // A null, empty or NONE path (any case) means no file, so the cell is not
                    // flagged.
                    if (!string.IsNullOrEmpty(sFile) && sFile != "NONE")
                    {
                        if (!File.Exists(cell.Value.ToString()))
                        {
                            cell.Style.BackColor = Color.LightPink;
                        }
                        else
                        {
                            cell.Style.BackColor = Color.White;
                        }
                    }
                    else
                    {
                        cell.Style.BackColor = Color.White;
                    }
                }
                // Cells are taken by enum index here, so CalHFTypeColumns must match the grid's
                // column order.
                DataGridViewCell cellX = row.Cells[(int)CalHFTypeColumns.cX];
                DataGridViewCell cellY = row.Cells[(int)CalHFTypeColumns.cY];
                double dX = Utilities.ParseDbl(cellX.Value.ToString());
                double dY = Utilities.ParseDbl(cellY.Value.ToString());
                bool bok = m_model.Grid.isInside(dX, dY);
                string sPar = row.Cells["ColPar"].Value != null ? row.Cells["ColPar"].Value.ToString() : "";
                if (!bok)
                {
                    cellX.Style.BackColor = Color.LightPink;
                    cellY.Style.BackColor = Color.LightPink;
                    if (!false.Equals(row.Cells["ColUse"].Value)) row.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                }
                else
                {
                    cellX.Style.BackColor = Color.White;
                    cellY.Style.BackColor = Color.White;
                }

                int nPar = 0;
                int nConv = 0;
                int nSurr = 0;

                // GetParams fills the parameter, conversion and other counts from the Param text;
                // -999 in nPar marks text it cannot use.
                EE_Calibration.GetParams(m_model, sPar, ref nPar, ref nConv, ref nSurr);
                if (nPar == -999)
                {
                    row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                    if (!false.Equals(row.Cells["ColUse"].Value)) row.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                    return;
                }
                else
                {
                    row.Cells["ColPar"].Style.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Header edits (row -1) are skipped. Clearing Use inside the check raises this event
        /// again; the second pass finds the value already false and does not set it again.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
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
        /// Handles Ctrl+U (undo from the model list), Ctrl+F (find) and Ctrl+H (replace); other
        /// keys only update the search text.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            int iCol = dgvData.CurrentCell?.ColumnIndex ?? -1;
            if (iCol > 0 && iCol > 0)
            {
                if (dgvData.CurrentCell.Value != null)
                {
                    sFind = dgvData.CurrentCell.Value.ToString();
                    m_diag.SetText(sFind);
                }
            }
            if (e.Control && e.KeyCode == Keys.U) //UnDo
            {
                DialogResult ss = DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ss.Equals(DialogResult.Yes))
                {
                    // Undo copies values from m_model.CalHF by row index. Rows past the end of that
                    // list (stations added since) are left as they are.
                    for (int i = 0; i < dgvData.Rows.Count && i < m_model.CalHF.Count; i++)
                    {
                        if (dgvData.Rows[i].Cells["ColID"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColID"].Value = m_model.CalHF[i].Name;
                        }
                        if (dgvData.Rows[i].Cells["ColX"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColX"].Value = m_model.CalHF[i].X;
                        }
                        if (dgvData.Rows[i].Cells["ColY"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColY"].Value = m_model.CalHF[i].Y;
                        }
                        if (dgvData.Rows[i].Cells["ColK"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColK"].Value = m_model.CalHF[i].K;
                        }
                        if (dgvData.Rows[i].Cells["ColZ"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColZ"].Value = m_model.CalHF[i].Z;
                        }
                        if (dgvData.Rows[i].Cells["ColFile"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColFile"].Value = m_model.CalHF[i].FileData;
                        }
                        if (dgvData.Rows[i].Cells["ColPar"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColPar"].Value = m_model.CalHF[i].ViewParID;
                        }
                        if (dgvData.Rows[i].Cells["ColFilter"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColFilter"].Value = m_model.CalHF[i].Ravg;
                        }
                        if (dgvData.Rows[i].Cells["ColGroup"].Value != null)
                        {
                            dgvData.Rows[i].Cells["ColGroup"].Value = m_model.CalHF[i].GrpID;
                        }
                    }
                }
            }
            // Marks are left in place; a later search adds new ones without clearing the old.
            if (e.Control && e.KeyCode == Keys.F) //Find
            {
                frmDataSearch fSh = new frmDataSearch();
                bool isFind = false;
                fSh.strFind = sFind;
                Utilities.SetControlCenter(m_parent, fSh);
                if (fSh.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double valfind = 0;
                    bool isNumber = double.TryParse(fSh.strFind, out valfind);
                    // Find compares numbers when the search text is a number, else the cell text
                    // (case ignored). Only the first match in each row is marked.
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double valCell = 0;
                                bool cellIsNumber = double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out valCell);
                                // A numeric search matches cells by value, so searching 2 matches
                                // a cell shown as 2.00; text "abc" matches "ABC" but not "abcd".
                                if (isNumber ? (cellIsNumber && valCell == valfind)
                                             : string.Equals(dgvData.Rows[i].Cells[j].Value.ToString(), fSh.strFind, StringComparison.OrdinalIgnoreCase))
                                {
                                    isFind = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    break;
                                }
                            }
                        }
                    }
                    if (!isFind)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }
            if (e.Control && e.KeyCode == Keys.H) //Find & Replace
            {
                frmDataSearch fSh = new frmDataSearch();
                fSh.strFind = sFind;
                string s = "";
                Utilities.SetControlCenter(this, fSh);
                if (fSh.ShowDialog(this) == DialogResult.OK)
                {
                    // The match ignores case; only the matched text is replaced, the rest of the
                    // cell keeps its case.
                    sFind = fSh.strFind.ToLower();
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                string cellText = dgvData.Rows[i].Cells[j].Value.ToString();
                                s = cellText.ToLower();
                                if (s.Contains(sFind) && !string.IsNullOrEmpty(sFind))
                                {
                                    // The match evaluator returns the replacement text as it is,
                                    // so $ signs in it are not read as group references. Replacing
                                    // "st" with "X" in "Station st" gives "Xation X".
                                    dgvData.Rows[i].Cells[j].Value = Regex.Replace(cellText, Regex.Escape(sFind), m => fSh.strReplace, RegexOptions.IgnoreCase);
                                    // Without Replace All only the first matching cell in each row
                                    // is changed; every match inside that cell is replaced.
                                    if (!fSh.replaceAll) break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs after each bind: colours the data file cells and sets each Use box from the
        /// station's IsUsed. The value-changed handler is detached for the loop, so these writes do
        /// not run row validation.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvData.CellValueChanged -= new DataGridViewCellEventHandler(dgvData_CellValueChanged);
            int nRow = dgvData.Rows.Count;
            int nStation = m_CalHF.Count;

            for (int i = 0; i < nRow && i < nStation; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell cell = row.Cells["ColFile"];
                if (cell.Value != null)
                {
                    string sFile = cell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(sFile) && sFile != "NONE")
                    {
                        bool bCheck = File.Exists(cell.Value.ToString());
                        cell.Style.BackColor = bCheck ? Color.White : Color.LightPink;
                    }
                    else
                    {
                        cell.Style.BackColor = Color.White;
                    }
                }
                row.Cells["ColUse"].Value = m_CalHF[i].IsUsed;
            }
            dgvData.CellValueChanged += new DataGridViewCellEventHandler(dgvData_CellValueChanged);
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData);
        }

        /// <summary>
        /// For X, Y, layer, depth, param, filter and group a value that is not a number shows a
        /// warning, reselects the cell and cancels so the user stays in it. In other cases nothing
        /// is shown, since an attached handler replaces the grid's default error dialog.
        /// </summary>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            float testValue;
            int[] ValColumn = { (int)CalHFTypeColumns.cX, (int)CalHFTypeColumns.cY, (int)CalHFTypeColumns.cLayer, (int)CalHFTypeColumns.cDepth, (int)CalHFTypeColumns.cParam, (int)CalHFTypeColumns.cFilter, (int)CalHFTypeColumns.cGroup};
            if (!float.TryParse(dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue.ToString(), out testValue) && ValColumn.Contains(e.ColumnIndex))
            {
                DialogService.Show(Constants.ValueIsInvalid, EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                dgvData.ClearSelection();
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Selected = true;
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reads the Use cell as a boolean; null, empty or text other than true or false in any
        /// case gives false.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool b = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out b); //B is boolean for checkbox
                return b;
            }
            return false;

        }

        /// <summary>
        /// Pulls grid state into the stations by row index, up to the shorter of the two counts,
        /// and then copies the option check boxes into m_calibration.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            {
                double x, y;
                for (int r = 0; r < dgvData.Rows.Count && r < stations.Count; r++)
                {
                    DataGridViewRow row = dgvData.Rows[r];
                    x = stations[r].X;
                    y = stations[r].Y;
                    // X and Y come from the bound station; a point outside the model grid has its
                    // Use cell cleared before the flag is read, so it can never be used.
                    if (!m_model.Grid.isInside(x, y))
                    {
                        row.Cells["ColUse"].Value = false;
                    }
                    stations[r].IsUsed = GetCellCheckbox(row);
                    // Parameter details are rebuilt from ViewParID each time, together with the
                    // existing-extraction choice.
                    EE_Calibration.GetParams(m_model, stations[r], ComparisonType.HF, stations[r].ViewParID, chkLoadExistingTS.Checked);
                    stations[r].isHF = true;
                }
            }
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            m_calibration.isUseLayout = chkUseLayout.Checked;
            // The count box is reset to the list size, so a count typed but not applied is
            // overwritten.
            txtCount.Text = stations.Count.ToString();
        }

        /// <summary>
        /// Reads the chart layout from the given section, or from a ChartLayout section when the
        /// given one is empty.
        /// </summary>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            var names = new Dictionary<string, string>();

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
                names = fi.ReadSection(Section);
                if (names.Count <= 0)
                {
                    Section = string.Format(Section + "_{0}", 1);
                }
                if (names.Count > 0)
                {
                    chart.ReadIniFile(fi, Section, layoutOpts);
                }
            }
        }

        /// <summary>
        /// Loads a plot form's layout. layoutOpts[1] selects reading the model path, [7] reload and
        /// [8] data; the chart form is either the sender or a new one built here.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, IODiagnostic diag = null)
        {
            string Section0 = "Form";        //Form Controls

            int nGroup = 0;
            int iGroup = 0;

            bool isShowAll = false;
            bool isModelPath = layoutOpts[1];
            bool isData = layoutOpts[8];
            bool isReload = layoutOpts[7];

            // When the model path is applied the model can change, so the title and an unset (-1)
            // window are refreshed from the new model's run times.
            if (EE_Calibration.UpdateModelPath(fi, Section, isModelPath, ref m_manager, ref m_model))
            {
                Text = this.ToString();
                if (m_calibration.TBegin == -1)
                {
                    m_calibration.TBegin = m_model.Timing.TBEGIN;
                }
                if (m_calibration.TEnd == -1)
                {
                    m_calibration.TEnd = m_model.Timing.TEND;
                }
                TBegin = m_calibration.TBegin;
                TEnd = m_calibration.TEnd;
            }

            frmPlotCalibTS chartForm;

            // A sender that is not a plot form gets a new frmPlotCalibTS when the owner is the
            // main form.
            if (sender is frmPlotCalibTS == false && m_parent is frmMain)
            {
                chartForm = new frmPlotCalibTS(m_parent, m_model, ((frmMain)m_parent).Manager);
            }
            else
            {
                chartForm = sender as frmPlotCalibTS;
            }

            if (m_parent is frmMain)
            {
                (m_parent as frmMain).SetEventPlotEEChart(chartForm);
            }

            chartForm.Calitype = ComparisonType.HF;
            isShowAll = fi.ReadBoolean(Section, "ShowAllStation", isShowAll);

            List<EFDCChart> cHF = TS_General.CalHF;

            // nGroups sizes m_tsgroups with zeros; 0 or a missing key gives an empty list.
            nGroup = fi.ReadInteger(Section, "nGroups", nGroup);
            if (nGroup >= 1)
            {
                m_tsgroups = new int[nGroup].ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
            }

            // The chart form's group index is kept only when it is inside m_tsgroups, else group 0
            // is used.
            iGroup = chartForm.GroupIdx >= 0 && chartForm.GroupIdx < m_tsgroups.Count ? chartForm.GroupIdx : 0;

            if (isModelPath)
            {
                string FileNameExt = Path.GetExtension(fi.FileName).ToLower();
                // Station series are bound to the chart only for layout files whose extension is
                // not .tsl or .vpl; a passed diagnostic object takes the place of m_diag.
                if (FileNameExt != ".tsl" && FileNameExt != ".vpl")
                {
                    if (diag == null)
                    {
                        EE_Calibration.BindCalibData(chartForm, m_CalHF.ToList(), null, m_diag, isReload);
                    }
                    else
                    {
                        EE_Calibration.BindCalibData(chartForm, m_CalHF.ToList(), null, diag, isReload);
                    }
                }
                if (nGroup > 1)
                {
                    cHF = new List<EFDCChart>();
                    m_tsgroups = new int[nGroup].ToList();
                    // Each group's id comes from Group_i, defaulting to i, and its chart reads the
                    // section named after that id: with section HF, Group_1=3 and Group_2=5,
                    // sections HF_3 and HF_5 are read.
                    for (int i = 1; i <= m_tsgroups.Count; i++)
                    {
                        var c = new EFDCChart();
                        if (m_parent is frmMain)
                        {
                            c.PostPaint += (m_parent as frmMain).DrawWaterMark;
                        }
                        m_tsgroups[i - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", i), i);
                        cHF.Add(c);
                        cHF[i - 1].ReadIniFile(fi, string.Format(Section + "_{0}", m_tsgroups[i - 1]), layoutOpts);
                    }
                }
                else
                {
                    ReadLayout(fi, cHF[iGroup], Section, layoutOpts);
                }
            }
            else
            {
                // Without the model path a grouped layout reads the section numbered by position,
                // so group index 0 reads Section_1.
                if (nGroup >= 1)
                {
                    cHF[iGroup].ReadIniFile(fi, string.Format(Section + "_{0}", iGroup + 1), layoutOpts);
                }
                else
                {
                    ReadLayout(fi, cHF[iGroup], Section, layoutOpts);
                }
            }

            // Chart properties are copied from the shared TS_General.CalHF entry for the chosen
            // group.
            chartForm.EFDC_Chart.Set_Properties(TS_General.CalHF[iGroup]);

            // A stand-alone form gets 120 pixels of extra height for its own frame and bars; a
            // parented one gets 69. Both get 16 extra in width.
            if (chartForm.Parent == null)
            {
                chartForm.Size = new Size(chartForm.EFDC_Chart.cWidth + 16, chartForm.EFDC_Chart.cHeight + 120);
            }
            else
            {
                chartForm.Size = new Size(chartForm.EFDC_Chart.cWidth + 16, chartForm.EFDC_Chart.cHeight + 69);
            }
            fi.ReadControl(chartForm, Section, Section0 + ".CTL", isReload, isData);
        }

        # region Control help
        private void frmCalibHF_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }
        /// <summary>
        /// Marking the event handled stops the help request from going on to the parent controls.
        /// </summary>
        private void frmCalibHF_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }
        # endregion Control help

        /// <summary>
        /// Opens the calibration help page in a separate 450 by 700 window that does not block this
        /// form.
        /// </summary>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            EVRALIX.Controls.frmReport fn = new Controls.frmReport("Help");
            fn.Size = new Size(450, 700);
            fn.LoadFile(EVRALIX.Controls.frmReport.DocPath("HelpCalib.htm"));
            fn.Show();
        }

        #endregion Parts: Initializing form, Control, validation

        /// <summary>
        /// Applies the typed station count: a larger count appends default HF stations, a smaller
        /// one keeps only the first ones. With 10 stations and 7 typed, del is 3 and RemoveRange(7,
        /// 3) drops the last three.
        /// </summary>
        private void txtCount_Leave(object sender, EventArgs e)
        {

            int idsz = 0;
            int del = 0;
            List<Station> tempSt = new List<Station>();
             
            idsz = Utilities.ParseInt(txtCount.Text, idsz);
            // An unchanged count leaves the list and binding alone, which also keeps the current
            // cell and selection.
            if (idsz == m_CalHF.Count)
            {
                return;
            }

            if (idsz > m_CalHF.Count)
            {
                del = idsz - m_CalHF.Count;
                for (int i = 0; i < del; i++)
                {

                    Station st = new Station(0);
                    st.Type = ComparisonType.HF;
                    m_CalHF.Add(st);
                }
            }
            else
            {
                del = m_CalHF.Count - idsz >= m_CalHF.Count ? m_CalHF.Count : m_CalHF.Count - idsz;
                tempSt = m_CalHF.ToList();
                tempSt.RemoveRange(idsz, del);
                // A new BindingList is built from the trimmed copy, so the grid must be rebound
                // below.
                m_CalHF = new BindingList<Station>(tempSt);
            }
            BindingdgvData(m_CalHF);
        }

        private void chkUseLayout_CheckedChanged(object sender, EventArgs e)
        {
            // The layout label and browse button show only when an existing layout is used.
            lbllayout.Visible = chkUseLayout.Checked;
            btnBrowse.Visible = chkUseLayout.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutSettings.ShowDialog(this, m_model, "CalHF_Layout (*.chf)|*.chf", true);
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
        {
            // With Entire Model checked the start and stop boxes are locked; GetTime also forces
            // the full run in that case.
            tbxTimeStart.Enabled = !chkEntireModel.Checked;
            tbxTimeStop.Enabled = !chkEntireModel.Checked;
        }

        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            // Combining model and data only applies when ASCII export is on.
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        /// <summary>
        /// Guards the paired Julian and calendar boxes: writing one raises TextChanged on the
        /// other, and this flag makes that second handler return at once instead of writing back.
        /// </summary>
        protected bool isprocessing;
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing)
            {
                return;
            }
            isprocessing = true;
            double jul = 0;
            try
            {
                // Text that does not parse leaves jul at 0, so the calendar box shows the base
                // date itself.
                double.TryParse(tbxTimeStart.Text, out jul);
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(jul).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error: Invalid Time Start: " + exp.Message);
            }
            isprocessing = false;
        }

        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing)
            {
                return;
            }
            isprocessing = true;
            double jul = 0;
            try
            {
                double.TryParse(tbxTimeStop.Text, out jul);
                tbxEndDate.Text = m_model.Timing.DateBase.AddDays(jul).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error: Invalid Time Stop: " + exp.Message);
            }
            isprocessing = false;
        }

        /// <summary>
        /// Pink marks a layout path that does not exist; an empty box counts as missing.
        /// </summary>
        private void txtLayoutFile_TextChanged(object sender, EventArgs e)
        {
            if (File.Exists(txtLayoutFile.Text))
            {
                txtLayoutFile.BackColor = Color.White;
            }
            else
            {
                txtLayoutFile.BackColor = Color.LightPink;
            }
        }

        /// <summary>
        /// Resets the min, max and average series defaults, then edits them in a modal series
        /// dialog.
        /// </summary>
        private void defineMMAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EE_Calibration.InitMMASeries(m_model);
            frmEFDCSeries frm = new frmEFDCSeries(TS_General.MMASeries, null, (int)charttype, false);
            frm.Text = "Line Settings";
            Utilities.SetControlCenter(this, frm);
            frm.isCalibrationTool = true;
            frm.ShowDialog(this);
        }

        private void lineStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The label boxes are copied into the calibration before the data series is set up and
            // edited.
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            EE_Calibration.InitDataSeries(m_model);
            frmEFDCSeries frm = new frmEFDCSeries(TS_General.DataSeries, null, (int)charttype, false);
            frm.Text = "Line Settings";
            Utilities.SetControlCenter(this, frm);
            frm.isCalibrationTool = true;
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Flips the shared apply-style flag, which other calibration forms also read; the menu
        /// check mirrors it.
        /// </summary>
        private void mnuApplyUserDefined_Click(object sender, EventArgs e)
        {
            TS_General.isApplyStyle = !TS_General.isApplyStyle;
            mnuApplyUserDefined.Checked = TS_General.isApplyStyle;
        }

        /// <summary>
        /// Lets Shift and Ctrl clicks set several check boxes at once through the shared grid
        /// helper.
        /// </summary>
        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        /// <summary>
        /// Saves a plot form's layout: model id and path, the form's controls, then the charts.
        /// Parent must be a frmPlotCalibTS and the writer must sit on a FileStream, since both are
        /// cast without checks.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Groups, bool isAsk = false)
        {
            int j = 0, iGroup = 0;

            fo.WriteLine("[{0}]", Section);

            fo.WriteLine("ModelID={0}", m_model.RunID);
            fo.WriteLine("ModelPath={0}", m_model.originalFolder);

            IniWriter.WriteControl(fo, "Form", parent);

            j = 0;
            List<EFDCChart> cHF = TS_General.CalHF;
            iGroup = ((frmPlotEEChart)(parent as frmPlotCalibTS)).GroupIdx;
            // The live chart's settings are copied into the shared entry for the form's group
            // before anything is written.
            cHF[iGroup].Set_Properties(((frmPlotCalibTS)parent).EFDC_Chart);
            string FileNameExt = Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower();
            // Files other than .tsl get the group list and one section per group named
            // Section_<group id>, the names ReadIniFile reads back; cHF[j] is paired with
            // Groups[j], so Groups needs at least as many entries as cHF.
            if (FileNameExt != ".tsl")
            {
                fo.WriteLine("nGroups={0}", Groups.Count);
                fo.WriteLine("ShowAllStation={0}", true);
                for (j = 1; j <= Groups.Count; j++)
                {
                    fo.WriteLine("Group_{0}={1}", j, Groups[j - 1]);
                }

                j = 0;
                foreach (EFDCChart c in cHF)
                {
                    c.WriteIniFile(fo, string.Format(Section + "_{0}", Groups[j++]));
                }
            }
            else
            {
                // A .tsl file holds one chart: the group index is clamped into 0 to Count-1, so
                // index 5 with 3 charts writes chart 2 under the section itself.
                iGroup = iGroup > cHF.Count - 1 ? cHF.Count - 1 : iGroup;
                iGroup = iGroup < 0 && cHF.Count > 0 ? 0 : iGroup;
                cHF[iGroup].WriteIniFile(fo, Section, false);
            }
        }

        #region Initialization
        /// <summary>
        /// Both steps need the form's handle and fonts, which exist only once it is loaded.
        /// </summary>
        private void frmCali_Load(object sender, EventArgs e)
        {
            AddControls();
            SetChkColumn();
        }

        /// <summary>
        /// Scales the tool strip icons to one and a half times the font height, less the strip's
        /// vertical margin: a 15 pixel font gives 22 pixels before that margin is taken off. Errors
        /// are sent to Sentry, not shown.
        /// </summary>
        public void AddControls()
        {
            try
            {
                Graphics g = this.CreateGraphics();
                //add the image height to the total height calculation
                int height = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(height, height);
                toolStrip1.Height = height + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception exp)
            {
                Sentry.SentrySdk.CaptureException(exp);
            }
        }
        /// <summary>
        /// Widens columns so headers fit beside a check box, sizes the Use column and places the
        /// "Use All" check box in its header, then hooks the events that keep that box placed and
        /// in step.
        /// </summary>
        private void SetChkColumn()
        {
            SizeF wText;
            int hcheckbox;
            int offset = 4;
            DataGridViewColumn cuse = dgvData.Columns["ColUse"];
            if (cuse != null)
            {
                cUseIdx = dgvData.Columns.IndexOf(cuse);
            }
            DataGridViewColumn col = dgvData.Columns[cUseIdx];

            wText = TextRenderer.MeasureText("Use", col.HeaderCell.Style.Font ?? col.InheritedStyle.Font ?? dgvData.Font);
            // The box side is the header text height when above 16, else 18.
            hcheckbox = wText.Height > 16 ? (int)wText.Height : 18;
            offset = hcheckbox / 2;
            foreach (DataGridViewColumn dgvColumn in dgvData.Columns)
            {
                wText = TextRenderer.MeasureText(dgvColumn.HeaderText, dgvColumn.HeaderCell.Style.Font ?? dgvColumn.InheritedStyle.Font ?? dgvData.Font);
                offset = hcheckbox;
                // Any column whose header text plus one box width is wider than the column is
                // widened to fit.
                if (wText.Width + offset > dgvColumn.Width)
                {
                    dgvColumn.Width = (int)wText.Width + offset;
                }
            }
            offset = hcheckbox;
            // ColUse is the last column, so wText still holds its "Use" measure; a text 25 wide
            // with an 18 box gives 25 + 18 + 18 = 61.
            col.Width = (int)wText.Width + hcheckbox + offset;
            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            headerCheckBox.Size = new Size(hcheckbox, hcheckbox);
            headerCheckBox.BackColor = Color.Transparent;
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // Puts the box one and a half box widths in from the header's right edge and centres
            // it vertically: X 800, width 61 and box 18 give X 834.
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2,
                 rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);
            ToolTip tp = new ToolTip();
            tp.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);
            dgvData.Controls.Add(headerCheckBox);
            dgvData.CellContentClick += new DataGridViewCellEventHandler(dgvFrames_CellContentClick);
        }
        /// <summary>
        /// EndEdit first, so an open cell edit cannot overwrite the new values. Each write raises
        /// CellValueChanged, so rows outside the grid are cleared again by the row check.
        /// </summary>
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            dgvData.EndEdit();
            foreach (DataGridViewRow dgvRow in dgvData.Rows)
            {
                (dgvRow.Cells[cUseIdx] as DataGridViewCheckBoxCell).Value = headerCheckBox.Checked;
            }
        }
        /// <summary>
        /// The header box is a child control and does not move with the column, so it is placed
        /// again after each width change.
        /// </summary>
        void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2,
                rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }
        #endregion Initialization


        /// <summary>
        /// A save dialog serves as a folder picker: name checks are off and the dummy name "Save
        /// Folder" is used, so only the chosen directory is kept in Calib_Paths[1]. A missing
        /// folder is created first so the dialog can open in it.
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.ValidateNames = false;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[1]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[1]);
                }
                saveFileDialog.InitialDirectory = m_calibration.Calib_Paths[1];
                saveFileDialog.FileName = "Save Folder";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[1] = Path.GetDirectoryName(saveFileDialog.FileName);
                }
            }
            catch (Exception exp)
            {
                DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same folder-picker approach for the import path kept in Calib_Paths[3].
        /// </summary>
        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.ValidateNames = false;
                openFileDialog.CheckFileExists = false;
                openFileDialog.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[3]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[3]);
                }
                openFileDialog.InitialDirectory = m_calibration.Calib_Paths[3];
                openFileDialog.FileName = "Save Folder";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[3] = Path.GetDirectoryName(openFileDialog.FileName);
                }
            }
            catch (Exception exp)
            {
                DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// After a click in the Use column the header box is checked only when every row's Use
        /// value is true. EditedFormattedValue is read because the clicked cell's new value is not
        /// committed yet; an empty grid leaves it checked.
        /// </summary>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                if (e.ColumnIndex == cUseIdx)
                {
                    bool allchecked = true;
                    foreach (DataGridViewRow dgvRow in dgvData.Rows)
                    {
                        if ((dgvRow.Cells[cUseIdx].EditedFormattedValue != null && !string.IsNullOrEmpty(dgvRow.Cells[cUseIdx].EditedFormattedValue.ToString())))
                        {
                            bool bcheck = false;
                            bool.TryParse(dgvRow.Cells[cUseIdx].EditedFormattedValue.ToString(), out bcheck);
                            if (bcheck)
                            {
                                continue;
                            }
                        }
                        allchecked = false;
                        break;
                    }
                    headerCheckBox.Checked = allchecked;
                }
        }

        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                UpdateDate(tbxTimeStart, tbxStartDate, true);
            }
        }
        /// <summary>
        /// Converts between the Julian box and its calendar box, shared by the date handlers;
        /// isprocessing stops the TextChanged pair from calling each other.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            if (isprocessing)
            {
                return;
            }
            isprocessing = true;
            try
            {
                if (Calendar2Julian)
                {
                    DateTime dt = m_model.Timing.DateBase;
                    if (DateTime.TryParse(txtCalendar.Text, out dt))
                    {
                        // Days since the base date: a time 36 hours after it gives 1.5. Text that
                        // is not a date leaves the Julian box unchanged.
                        txtJulian.Text = (dt.Subtract(m_model.Timing.DateBase).TotalDays).ToString();
                    }
                }
                else
                {
                    double time = 0;
                    if (double.TryParse(txtJulian.Text, out time))
                    {
                        txtCalendar.Text = m_model.Timing.DateBase.AddDays(time).ToString(StringConstants.FormatDateTime);
                    }
                }
            }
            catch (Exception exp)
            {
                Console.WriteLine("Error: Invalid Time Options: " + exp.Message);
            }
            isprocessing = false;
        }

        /// <summary>
        /// Each edit of the calendar text updates the start Julian box once the text parses as a
        /// date.
        /// </summary>
        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        /// <summary>
        /// Leaving the box or pressing Enter converts again, so a date finished without a text
        /// change still reaches the Julian box.
        /// </summary>
        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                UpdateDate(tbxTimeStop, tbxEndDate, true);
            }
        }

        private void tbxEndDate_Leave(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }
    }

    #region Enum

    /// <summary>
    /// Column positions of the station grid; ColID through ColUse must keep this order, since the
    /// row check and the data-error handler index cells by these values. cLayer is ColK, cDepth
    /// ColZ, cParam ColPar and cFileName ColFile.
    /// </summary>
    public enum CalHFTypeColumns
    {
        cID = 0,
        cX = 1,
        cY = 2,
        cLayer = 3,
        cDepth = 4,
        cParam = 5,
        cFileName = 6,
        cFilter = 7,
        cGroup = 8,
        cIsUsed = 9
    }
    #endregion Enum
}
