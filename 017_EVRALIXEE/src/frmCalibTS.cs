/*
 * Edits the time-series calibration setup: a grid of comparison stations bound to a BindingList,
 * plus the time window, time tolerance, export options and layout files, all held on a clone of
 * the model's Calibration. Grid edits reach the stations through dvgData2Stations, and the text
 * boxes reach the calibration through GetControls; the plot, report, export and OK paths call
 * these before they act. ReadIniFile and WriteIniFile read and write the layout sections of
 * frmPlotCalibTS windows, keyed by Group_n entries and backed by the shared chart lists in
 * TS_General. The isprocessing flag lets the Julian-day boxes and calendar-date boxes update each
 * other without their TextChanged handlers calling each other in a loop. OK writes the stations
 * and calibration back into the model, and the plot buttons also assign the calibration to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using Sentry;

namespace EVRALIX.EE
{
    public partial class frmCalibTS : frmBase
    {
        #region Protected Fields

        /// <summary>
        /// Owner window. Child dialogs are centred on it and shown modally over it, and ReadIniFile
        /// builds a new plot window against it only when it is a frmMain.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Distinct group numbers for the current plot or report. Get_TSGroup rebuilds it from the
        /// used stations, and ReadIniFile refills it from the Group_n keys of a layout file.
        /// </summary>
        protected List<int> m_tsgroups = null;
        protected int idx = 0;
        protected IODiagnostic m_diag;
        /// <summary>
        /// Working copy from Calibration.CloneCalib. The model keeps its own Calibration until OK
        /// or a plot button assigns this object to m_model.Calibration.
        /// </summary>
        protected Calibration m_calibration;
        private CalibrationDialogSession m_session;
        /// <summary>
        /// Charting window in model days. GetTimeStart_Stop clamps these into the run's start and
        /// end times before they are copied into the calibration.
        /// </summary>
        protected double TBegin;
        protected double TEnd;
        protected ModelManager m_manager;
        protected float tolerance = 15.0f;
        protected string sFind = "";
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Stations shown in the grid. btnImport, Ctrl+U and txtCount_Leave replace the whole list,
        /// and each replacement is rebound through BindingdgvData so the grid tracks the new list.
        /// </summary>
        protected BindingList<Station> m_CalTS = new BindingList<Station>();
        /// <summary>
        /// Used stations that the report and the Stations property see. Get_TSGroup replaces this
        /// list each time it runs.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();
        /// <summary>
        /// Parameter code each station had when frmCalibParams last returned OK for it, keyed by
        /// the station object. dvgData2Stations compares against this and re-resolves parameters
        /// only when the code has changed since, so the choices made in the dialog are not
        /// overwritten.
        /// </summary>
        private readonly Dictionary<Station, string> m_paramsSetInDialog = new Dictionary<Station, string>();
        /// <summary>
        /// Check box drawn over the Use column header. Clicking it sets every row's Use cell, and
        /// dgvFrames_CellContentClick keeps it in step with the rows.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();
        #endregion Protected Fields

        #region Private Fields

        /// <summary>
        /// Index of the Use column. SetChkColumn looks it up by name, and the header check box and
        /// its handlers read it.
        /// </summary>
        private int cUseIdx = 0;

        #endregion Private Fields

        public event EventHandler OnChange;
        public ModelManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }
        /// <summary>
        /// Exposes the list Get_TSGroup last built. Get_TSGroup swaps in a new list object each
        /// run, so a caller that holds on to an earlier reference keeps the old contents.
        /// </summary>
        public List<Station> Stations
        {
            get { return m_stations; }
        }
        #region Public Constructors

        /// <summary>
        /// Builds the toolbar icons, adds the Group column menu, then loads the grid and options
        /// from a cloned calibration. The clone is made before SetControls, which reads it.
        /// </summary>
        public frmCalibTS(Form parent, Model model)
            : base()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.Bind(this, (btnCopy, "copy"), (btnPaste, "paste"),
                                       (btnImport, "import"), (btnExport, "export"),
                                       (btnInfo, "info"));
            EVRALIX.Common.Graphics.Icons.Bind(this, (btnInsert, "add-row", IconPalette.Positive),
                                       (btnDelete, "delete", IconPalette.Destructive));
            // The menu's last delegate reports whether either layout file exists on disk, and the
            // group menu can use that when deciding how to act.
            StationGroups.AddMenu(ColGroup, () => m_CalTS,
                () => File.Exists(txtTSLayout.Text) || File.Exists(txtCPLayout.Text));
            m_model = model;
            m_calibration = Calibration.CloneCalib(m_model.Calibration);
            m_session = new CalibrationDialogSession(this, m_model);
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_parent = parent;
            SetControls();
            // Replaces the grid's designer selection mode, so a header click selects the whole
            // column for copy and paste.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            Load += frmCali_Load;
        }

        #endregion Public Constructors
        #region Private Methods

        /// <summary>
        /// Fills m_CalTS from the model's stations, binds it, and copies every calibration setting
        /// into its control. TBegin and TEnd of -1 mean unset and are replaced by the run's start
        /// and end, so a run from 0 to 365 days shows Start 0 and Stop 365.
        /// </summary>
        private void SetControls()
        {
           
            this.dgvData.AutoGenerateColumns = false;
            this.dgvData.TopLeftHeaderCell.Value = "No.";

            foreach (var ts in m_model.CalTS)
            {
                m_CalTS.Add(new Station(ts));
            }
            BindingdgvData(m_CalTS);
            txtTimeTol.Text = m_calibration.TimeTol.ToString();
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();
            chkReLoad.Checked = m_calibration.ReloadResult;
            chkAutoReport.Checked = m_calibration.isGenExported;
            // Multi-column export is offered only when ASCII export is on, and its check is
            // cleared when export is off whatever the stored flag says.
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isGenExported && m_calibration.isMultiColumn;
            chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;
            chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
            chkEntireModel.Checked = m_calibration.isEntireModelSeries;
            chkSplit.Checked = m_calibration.isSplit;
            txtDuration.Text = m_calibration.Duration.ToString();
            txtCount.Text = m_CalTS.Count.ToString();
            if (m_calibration.TBegin == -1)
            {
                m_calibration.TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
            }
            if (m_calibration.TEnd == -1)
            {
                m_calibration.TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            }
            tbxTimeStart.Text = m_calibration.TBegin.ToString();
            tbxTimeStop.Text = m_calibration.TEnd.ToString();
            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;
            // The calendar boxes show BaseDate plus the day offsets. For a base date at midnight,
            // a TBegin of 1.5 shows noon on the next day.
            tbxStartDate.Text = (m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(TBegin)).ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
            tbxEndDate.Text = (m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(TEnd)).ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
            txtTSLayout.Text = m_calibration.LayoutFile[0];
            txtCPLayout.Text = m_calibration.LayoutFile[1];
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
            SetChkColumn();
        }

        /// <summary>
        /// Public entry that sets the time-series layout file and the first three entries of
        /// LayoutOpts. LoadData, LoadTitle and ignoreYaxes go to indices 0, 1 and 2 in that order.
        /// </summary>
        public void GetLayout(string filename, bool LoadData=false, bool LoadTitle=false, bool ignoreYaxes=false)
        {
            txtTSLayout.Text = filename;
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }
        /// <summary>
        /// Copies every control back into m_calibration. A number box that does not parse stores 0,
        /// because TryParse sets the out value to 0 when it fails. GetTimeStart_Stop runs first so
        /// that the clamped TBegin and TEnd are the values saved.
        /// </summary>
        private void GetControls()
        {
            float dummy;
            float.TryParse(txtTimeOff.Text, out dummy);
            m_calibration.TimeOffset = dummy;
            float.TryParse(txtTimeTol.Text, out dummy);
            m_calibration.TimeTol = dummy;
            GetTimeStart_Stop();
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;
            m_calibration.ReloadResult = chkReLoad.Checked;
            // Syncs the grid into the stations and refreshes the Use flags and export paths before
            // the remaining options are copied.
            dvgData2Stations(ref m_CalTS);
            m_calibration.LayoutFile[1] = txtCPLayout.Text;
            m_calibration.LayoutFile[0] = txtTSLayout.Text;
            m_calibration.isSplit = chkSplit.Checked;
            float.TryParse(txtDuration.Text, out dummy);
            m_calibration.Duration = dummy;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            
        }
        /// <summary>
        /// Binds the grid to a fresh BindingSource over the list. The grid's source is cleared to
        /// null first, so the grid rebuilds its rows even when the same list object is bound again.
        /// </summary>
        private void BindingdgvData(BindingList<Station> m_stations)
        {
            BindingSource bs = new BindingSource();
            bs.DataSource = m_stations;

            dgvData.DataSource = null;
            dgvData.DataSource = bs;
            dgvData.RefreshEdit();
            
        }
        /// <summary>
        /// Re-checks one row after an edit. It colours a missing data file, off-grid X or Y, or an
        /// unknown parameter pink, clears Use for the last two, and then copies the resulting Use
        /// value into the matching station. Any exception goes to the shared error handler, so a
        /// bad row does not break the edit.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            try
            {
                if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count>0)
                {
                    DataGridViewRow row =  dgvData.Rows[rowIdx];
                    DataGridViewCell fileCell = row.Cells["ColFile"];

                    if (fileCell.Value != null)
                    {
                        // NONE and an empty name mean there is no data file and are not flagged.
                        // Any other name that does not exist on disk turns the cell pink.
                        string fname = (fileCell.Value?.ToString() ?? "0").ToUpper();

                        if (!string.IsNullOrEmpty(fname) && fname != "NONE" && !File.Exists(fname))
                            fileCell.Style.BackColor = Color.LightPink;
                        else
                            fileCell.Style.BackColor = Color.White;
                    }

                    // Cells 1 and 2 are the X and Y columns, in the order the columns are added to
                    // the grid. A blank cell parses as 0 through the "0" fallback.
                    DataGridViewCell cellX = row.Cells[1];
                    DataGridViewCell cellY = row.Cells[2];
                    double dVal1 = Parse.ParseDbl(cellX.Value?.ToString() ?? "0");
                    double dVal2 = Parse.ParseDbl(cellY.Value?.ToString() ?? "0");

                    bool inside = m_model.Grid.isInside(dVal1, dVal2);
                    string sParams = row.Cells["ColPar"].Value == null ? "" : row.Cells["ColPar"].Value?.ToString() ?? "0";

                    if (!inside)
                    {
                        cellX.Style.BackColor = Color.LightPink;
                        cellY.Style.BackColor = Color.LightPink;
                        row.Cells["ColUse"].Value = false;
                    }
                    else{
                        cellX.Style.BackColor = Color.White;
                        cellY.Style.BackColor = Color.White;
                    }


                    int parIdx = 0, varIdx = 0, sedIdx = 0;
                    EE_Calibration.GetParams(m_model, sParams, ref parIdx, ref varIdx, ref sedIdx);
                    // GetParams sets parIdx to -999 when the code in the Param column does not
                    // resolve against this model.
                    if (parIdx == -999)
                    {
                        row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                        row.Cells["ColUse"].Value = false;
                    }
                    else{
                        row.Cells["ColPar"].Style.BackColor = Color.White;
                    }

                    // A null Use cell counts as unchecked, so the station's IsUsed always ends up
                    // as a definite true or false.
                    if (row.Cells["ColUse"].Value == null)
                        m_CalTS[rowIdx].IsUsed = false;
                    else
                    {
                        bool isused = false;
                        bool.TryParse(row.Cells["ColUse"].Value?.ToString() ?? "0", out isused);
                        m_CalTS[rowIdx].IsUsed = isused;
                    }
                    dgvData.RefreshEdit();

                }
            }
            catch (Exception e)
            {

                ErrorHelpers.GenericErrorHandler(e);
            }
        }
        #endregion Private Methods

        /// <summary>
        /// Any click stores the clicked cell's text as the default search string for Ctrl+F and
        /// Ctrl+H. A right-click opens the parameter dialog for that row's station.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
            {
                sFind = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                IODiagnostic.Instance.SetText(sFind, true);
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // the Group column sets groups through its own menu
                if (e.ColumnIndex == ColGroup.Index)
                    return;
                // Commits the edit in progress and syncs the grid first, so the dialog sees the
                // station's current X, Y and parameter values.
                dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
                dvgData2Stations(ref m_CalTS);
                if (e.RowIndex < 0 || e.RowIndex >= m_CalTS.Count)
                    return;
                Station sta = m_CalTS[e.RowIndex];
                if (sta == null)
                {
                    sta = new Station(0) { Type = ComparisonType.TimeSeries };
                }
                var frm = new frmCalibParams(m_model, sta, ComparisonType.TimeSeries);
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                // After OK the station rebuilds its ViewParID from the chosen parameters. That
                // code is recorded in m_paramsSetInDialog so the next sync keeps it instead of
                // re-deriving the parameters from the text.
                if (frm.ShowDialog(m_parent) == System.Windows.Forms.DialogResult.OK)
                {
                    sta.GetViewParametersCode(m_model);
                    m_paramsSetInDialog[sta] = sta.ViewParID;
                    ValidatedgvData(e.RowIndex);
                    dgvData.Refresh();
                }
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            EVRALIX.Common.Graphics.CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.TimeSeries);
        }

        /// <summary>
        /// Syncs the grid before inserting, so the copied row carries the latest edits. New
        /// stations are named Station_i after their ID, and the group number comes from
        /// StationGroups.Next.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            dvgData2Stations(ref m_CalTS);
            EE_Calibration.InsertStation(dgvData, m_CalTS, i => new Station(0)
            {
                Type = ComparisonType.TimeSeries,
                ID = i,
                Name = "Station_" + i
            }, StationGroups.Next(m_CalTS));
            txtCount.Text = m_CalTS.Count.ToString();

        }

        /// <summary>
        /// The count is read from the grid rows after the delete, because the deletion works on the
        /// grid.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0)
                return;
            DataGrid.DeleteEntireRows(dgvData);
            txtCount.Text = dgvData.RowCount.ToString();
        }

        /// <summary>
        /// Reads a station list from an INI-style file, with the count under General/nTSCalib, the
        /// same keys btnExport writes. The whole list is replaced and rebound. FilterIndex 2
        /// selects the *.EE filter because the index counts from 1.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Import Calibration Data";
                ofd.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                ofd.FilterIndex = 2;
                ofd.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (ofd.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(ofd.FileName))
                    {
                        // The IniFile is disposed as soon as the stations are read, before the
                        // grid is rebound.
                        m_CalTS = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nTSCalib", ComparisonType.TimeSeries));
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                    BindingdgvData(m_CalTS);
                    txtCount.Text = m_CalTS.Count.ToString();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a [General] section with nTSCalib set to the station count, followed by the
        /// stations under the TSCalib key prefix. This is the layout btnImport reads. A write
        /// failure shows a file error, but the folder is still remembered as the working folder.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            dvgData2Stations(ref m_CalTS);
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Export Calibration Data";
                sfd.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                sfd.FilterIndex = 2;
                sfd.FileName = "CalTS_Format.EE";
                sfd.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter fo = new StreamWriter(sfd.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nTSCalib", m_CalTS.Count);
                            EE_Calibration.Write_EE_File(fo, m_CalTS.ToList(), m_model.Grid.KC, "TSCalib", ComparisonType.TimeSeries);
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(sfd.FileName, ex);
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName));
                }

            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Syncs all settings, selects the used stations, computes error statistics over TBegin to
        /// TEnd, and opens the report options window without blocking this form.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {

            Cursor = Cursors.WaitCursor;

            // A menu item's Tag carries the station number in its low four digits, so a Tag of
            // 10003 gives 3. A button click gives 0, which means all used stations.
            int idx = sender is ToolStripMenuItem ? ((int)((ToolStripMenuItem)sender).Tag) % 10000 : 0;

            GetControls();

            // Clearing this flag makes Get_TSGroup use every checked station instead of a single
            // one chosen from a menu.
            m_model.isCalViewMenu = false;

            IODiagnostic.Instance.SetText("Loading Calibration Data", true);
            m_tsgroups = Get_TSGroup(idx);
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                // The wait cursor is reset on this early return as well as on the normal path.
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                Cursor = Cursors.Default;
                return;
            }

            m_calibration.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, m_stations, ComparisonType.TimeSeries, chkReLoad.Checked, 0, TBegin, TEnd);

            var f = new frmReportsOpts(m_model, m_stations, ComparisonType.TimeSeries);
            Cursor = Cursors.Default;
            EVRALIX.Common.Utilities.SetControlCenter(this, f);
            f.Show(this);
        }

        /// <summary>
        /// Get charting period
        /// </summary>
        private bool GetTimeStart_Stop()
        {

            // Clamps the typed window into the run's time range. With a run from 10 to 365, a
            // start of 5 becomes 10 and a stop of 400 becomes 365. Text that does not parse reads
            // as 0 and is clamped the same way. Entire Model replaces both ends with the full run.
            // Every path returns true.
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);
            double timeEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            if (TBegin < m_model.JsonInputData.RunControl.Timing.StartTime || TBegin > timeEnd)
                TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
            if (TEnd > timeEnd || TEnd < m_model.JsonInputData.RunControl.Timing.StartTime)
                TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            if (chkEntireModel.Checked == true)
            {
                TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
                TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            }

            return true;

        }

        /// <summary>
        /// Saves the controls and hands the calibration to the model before plotting. The layout
        /// box is refreshed afterwards because the plot window can change LayoutFile[0].
        /// </summary>
        private void btnTSPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;
            if (!GetTimeStart_Stop())
                return;
            GetControls();
            m_model.Calibration = m_calibration;

            Plot_TS(sender,e);
            txtTSLayout.Text = m_calibration.LayoutFile[0];
        }

        /// <summary>
        /// Sets each used station's image and export file names. The name pattern is prefix,
        /// three-digit ID, name and parameter, so station 7 named North gives TS007_North_Par.png
        /// and TS007_North_Par.dat. If no .dat file exists in Calib_Paths[3], the image name is
        /// rebuilt with the CP prefix. The export name keeps its TS-based value.
        /// </summary>
        private void ShowExistData()
        {
            for (int i = 0; i < m_CalTS.Count; ++i)
            {
                if (m_CalTS[i].IsUsed)
                {
                    string sPar;
                    m_CalTS[i].Prefix = "TS";
                    sPar = (m_CalTS[i].Parameter == null) ? "None" : m_CalTS[i].Parameter.Name;
                    if (m_CalTS[i].Parameter == null && m_CalTS[i].VarID != Enums.Parameters.Unknown)
                    {
                        sPar = EnumHelper.GetDescription(m_CalTS[i].VarID);
                    }
                    m_CalTS[i].FileImage = string.Format("{0}{1:D3}_{2}_{3}.png", m_CalTS[i].Prefix, m_CalTS[i].ID, m_CalTS[i].Name, sPar);
                    m_CalTS[i].FileExport = Path.ChangeExtension(m_CalTS[i].FileImage, ".dat");
                    string datafile = "";
                    // The existing-file check applies only when automatic export or existing
                    // extractions is on. Otherwise datafile stays empty, File.Exists returns
                    // false, and the CP name is chosen.
                    if (chkAutoReport.Checked  || chkLoadExistingTS.Checked)
                    {
                        datafile = FolderEE.CheckFolder(m_calibration.Calib_Paths[3])
                            + m_CalTS[i].FileExport;
                    }
                    if (File.Exists(datafile))
                        continue;

                    m_CalTS[i].Prefix = "CP";
                    sPar = (m_CalTS[i].Parameter == null) ? "None" : m_CalTS[i].Parameter.Name;
                    m_CalTS[i].FileImage = string.Format("{0}{1:D3}_{2}_{3}.png", m_CalTS[i].Prefix, m_CalTS[i].ID, m_CalTS[i].Name, sPar);
                }
            }
        }
        /// <summary>
        /// Resets the loaded flags when Reload is checked, then collects the used stations and
        /// their distinct group numbers. Used stations in groups 1, 1 and 2 give [1, 2]. In menu
        /// mode a nonzero idx is a 1-based station number; that station alone is marked used and
        /// its number becomes the only group.
        /// </summary>
        private List<int> Get_TSGroup(int idx)
        {
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();

            foreach (var ts in m_CalTS)
            {
                // With Reload on, both flags become false, so the next plot or report reads the
                // model output and data from disk again. With Reload off, the existing flags are
                // kept.
                ts.IsModelLoaded = !chkReLoad.Checked && ts.IsModelLoaded;
                ts.IsDataLoaded = !chkReLoad.Checked && ts.IsDataLoaded;
            }

            if (m_model.isCalViewMenu==false)
            {
                m_tsgroups = m_CalTS.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                m_stations = m_CalTS.Where(s => s.IsUsed).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
                if (idx == 0)
                {
                    m_tsgroups = m_CalTS.Where(s => s.IsUsed).Select(s => s.GrpID).Distinct().ToList();
                    m_stations = m_CalTS.Where(s => s.IsUsed).ToList();
                    idx = 1;
                }
                else if (idx >= 0 || idx < m_CalTS.Count)
                {
                    m_tsgroups.Add(idx);
                    m_CalTS[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalTS[idx - 1]);
                }
                else if (idx<0 || idx >m_CalTS.Count)
                {
                    idx = 1;
                    m_tsgroups.Add(idx);
                    m_CalTS[idx-1].IsUsed = true;
                    m_stations.Add(m_CalTS[idx-1]);
                }
            }
            
            return m_tsgroups;
        }

        /// <summary>
        /// Passes the menu station number, as in btnReport, and whether the event args are null, to
        /// the shared plot routine, along with the current station list.
        /// </summary>
        private void Plot_TS(object sender, EventArgs e)
        {
            int idx = sender is ToolStripMenuItem ? ((int)((ToolStripMenuItem)sender).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalTS.ToList(), ComparisonType.TimeSeries);
        }

        /// <summary>
        /// Picks the section holding a single-chart layout. It tries the given section, then
        /// ChartLayout, then the section name with _1 appended, so a section named CalTS falls back
        /// to CalTS_1. It returns empty when none of them has any keys.
        /// </summary>
        private static string SingleChartSection(IniFile fi, string Section)
        {
            if (fi.ReadSection(Section).Count > 0) return Section;
            if (fi.ReadSection("ChartLayout").Count > 0) return "ChartLayout";
            string legacy = string.Format("{0}_{1}", Section, 1);
            return fi.ReadSection(legacy).Count > 0 ? legacy : "";
        }
        /// <summary>
        /// Applies a layout file to a plot window. It may switch the model through the stored path,
        /// restores the window's controls, and reads either one layout per Group_n key or a single
        /// chart layout into the shared chart list. It then applies the current group's chart to
        /// the plot. Failures are reported to Sentry and are not rethrown.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, bool isCP = false)
        {
            string sControl = "Form";

            try
            {
                int n = 0;
                n = fi.ReadInteger(Section, "nGroups", n);

                // layoutOpts is indexed by position. Index 1 loads the model and data, 4 loads
                // titles, 6 marks an opened layout, 7 asks before applying, and 8 ignores the Y
                // range.
                bool loadModel = layoutOpts[1];
                bool loadTitle = layoutOpts[4];
                bool isopenLayout = layoutOpts[6];
                bool isAskLayout = layoutOpts[7];
                bool isIgnoreYrange = layoutOpts[8];

                // When the layout points the form at another model, the caption is refreshed and
                // that model's unset window ends, stored as -1, are filled from its run times
                // before TBegin and TEnd are taken.
                if (EE_Calibration.UpdateModelPath(fi, Section, loadModel, ref m_manager, ref m_model))
                {
                    this.Text = this.ToString();
                    if (m_model.Calibration.TBegin == -1)
                    {
                        m_model.Calibration.TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
                    }
                    if (m_model.Calibration.TEnd == -1)
                    {
                        m_model.Calibration.TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
                    }
                    TBegin = m_model.Calibration.TBegin;
                    TEnd = m_model.Calibration.TEnd;
                }

                frmPlotCalibTS plotter;
                // A new plot window is created only when the caller is not already a plot window
                // and the owner is the main form. Otherwise the caller's own window is reused.
                if (!(sender is frmPlotCalibTS) && m_parent is frmMain)
                    plotter = new frmPlotCalibTS(m_parent, m_model, ((frmMain)m_parent).Manager);
                else
                    plotter = sender as frmPlotCalibTS;
                plotter.Calitype = isCP ? ComparisonType.Correlation : ComparisonType.TimeSeries;
                // Shared chart list for this plot type. Each group's layout is read into the
                // matching slot, and WriteIniFile saves from the same list.
                var plotold = isCP ? TS_General.CalCP : TS_General.CalTS;

                fi.ReadControl(plotter, Section, sControl + ".CTL", isAskLayout, isIgnoreYrange);
                if (loadModel)
                {
                    // Sized to n zero entries so that each Group_i key can be stored at index i-1
                    // in the loop below.
                    if (n >= 1)
                        m_tsgroups = new List<int>(new int[n]);
                    else
                        m_tsgroups = new List<int>();

                    // EE settings import (.tsl/.vpl) describes the file itself, not these stations;
                    // rebinding from the table here would overwrite the imported series.
                    string ext = Path.GetExtension(fi.FileName).ToLower();
                    if (ext != ".tsl" && ext != ".vpl")
                        EE_Calibration.BindCalibData(plotter, m_CalTS.ToList(), null, isCP);
                    if (plotold == null)
                        plotold = new List<EFDCChart>();
                    if (n >= 1)
                    {
                        plotter.Groups = m_tsgroups;
                        plotter.SharedLayout = EE_Calibration.ReadSharedLayout(fi, Section, layoutOpts);
                        for (int i = 1; i <= n; ++i)
                        {
                            if (plotold.Count < i) // a layout may hold more groups than the chart list; grow it rather than index out of range
                            {
                                EFDCChart e1 = new EFDCChart();
                                plotold.Add(e1);
                            }

                            // A missing Group_i key defaults to i, so a file with nGroups=2 and no
                            // Group keys yields groups 1 and 2.
                            m_tsgroups[i - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", i), i);
                            EE_Calibration.ReadStationLayout(fi, Section, m_tsgroups[i - 1], plotold[i - 1], layoutOpts);
                        }
                    }
                    else
                    {
                        EE_Calibration.ReadSingleChartLayout(fi, SingleChartSection(fi, Section), plotter, plotold, layoutOpts);
                    }
                }
                else
                {
                    if (n >= 1)
                    {
                        // Without a model reload, only the layout of the group the window is
                        // showing is read again, into that group's slot.
                        EE_Calibration.ReadStationLayout(fi, Section, plotter.GroupNumber(plotter.GroupIdx), plotold[plotter.GroupIdx], layoutOpts);
                    }
                    else
                    {
                        EE_Calibration.ReadSingleChartLayout(fi, SingleChartSection(fi, Section), plotter, plotold, layoutOpts);
                    }

                }

                // Applies the layout held for the current group to the visible chart, using the
                // title and open-layout options read above.
                plotter.EFDC_Chart.ApplyLayoutByRole(plotold[plotter.GroupIdx], true, isCP, loadTitle, isopenLayout, false);
                IODiagnostic.Instance.SetText("");
                IODiagnostic.Instance.Done();
            }

            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Writes one plot window's layout section, with the same keys ReadIniFile reads. fo must
        /// write to a file, because its stream is cast to FileStream to get the extension, and
        /// parent must be a frmPlotCalibTS. A failed cast lands in the catch and goes to Sentry.
        /// </summary>
        public void WriteIniFile(System.IO.StreamWriter fo, string Section, Form parent, List<int> Groups, bool isCP= false,bool isAsk=false)
        {
            try
            {
                fo.WriteLine("[{0}]", Section);
                // Ask-mode layouts leave out the model ID and path, so reading them back never
                // switches the model.
                if (!isAsk)
                {
                    fo.WriteLine("ModelID={0}", m_model.RunID);
                    fo.WriteLine("ModelPath={0}", m_model.originalFolder);
                }
                IniWriter.WriteControl(fo, "Form", parent);

                int i = 0;
                string ext = Path.GetExtension(((FileStream)fo.BaseStream).Name);
                // set from the instance being saved
                var plotold = isCP ? TS_General.CalCP : TS_General.CalTS;
                // Stores the window's current chart into its group slot before writing, so the
                // saved station layouts include unsaved on-screen changes. A negative group index
                // is treated as the first slot.
                int setIdx = ((frmPlotCalibTS)parent).GroupIdx;
                if (setIdx < 0) { setIdx = 0; }
                plotold[setIdx].Set_Properties((parent as frmPlotCalibTS).EFDC_Chart, true, isCP, true, false, true, false);
                // Files other than .tsl get the group list and per-station layouts; groups [3, 5]
                // write nGroups=2, Group_1=3 and Group_2=5. A .tsl file gets only the visible
                // chart.
                if (ext.ToLower() != ".tsl")
                {
                    fo.WriteLine("nGroups={0}", Groups.Count);

                    i = 1;
                    for (; i <= Groups.Count; ++i)
                    {
                        fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
                    }
                    EE_Calibration.WriteStationLayouts(fo, Section, plotold, Groups, (parent as frmPlotCalibTS)?.SharedLayout);
                }
                else
                {
                    EE_Calibration.WriteSinglePlotLayout(fo, Section, (parent as frmPlotCalibTS).EFDC_Chart);

                }

            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

        }

        /// <summary>
        /// Same order as the time-series button: save the controls, give the calibration to the
        /// model, plot, then show the correlation layout file the plot may have changed.
        /// </summary>
        private void btnCRPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;
            GetControls();
            m_model.Calibration = m_calibration;
            Plot_Correlation(sender, e);
            txtCPLayout.Text = m_calibration.LayoutFile[1];
        }
        private void Plot_Correlation(object sender, EventArgs e)
        {
            int idx = sender is ToolStripMenuItem ? ((int)((ToolStripMenuItem)sender).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalTS.ToList(), ComparisonType.Correlation);
        }

        /// <summary>
        /// Marks the session applied, then saves the controls and writes the calibration and a list
        /// built from the stations into the model before the layout settings are written and the
        /// form closes.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_session.Applied = true;
            GetControls();
            m_model.Calibration = m_calibration;
            m_model.CalTS = m_CalTS.ToList<Station>();
            EE_Calibration.WriteLayoutSettings(m_model);
            this.Close();
        }

        /// <summary>
        /// Closes without copying the stations into the model. A plot button may already have
        /// assigned the edited calibration to the model.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Header and other negative row indexes are skipped, because ValidatedgvData needs a real
        /// row.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
                this.ValidatedgvData(e.RowIndex);
        }

        /// <summary>
        /// Enter applies the new station count at once, the same way leaving the box does.
        /// </summary>
        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                this.txtCount_Leave(sender, e);
        }

        /// <summary>
        /// Records the current cell's text for searching and handles Ctrl+U to reset, Ctrl+F to
        /// find and Ctrl+H to replace. The reset rebuilds the list from the model's stations, so
        /// every grid edit since the last OK is lost.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvData.CurrentCell == null)
                return;
            int colIdx = dgvData.CurrentCell.ColumnIndex;
            int rowIdx = dgvData.CurrentCell.RowIndex;
            if (colIdx > 0 && colIdx > 0 && dgvData.CurrentCell.Value != null)
            {
                sFind = dgvData.CurrentCell.Value.ToString();
                IODiagnostic.Instance.SetText(sFind, true);
            }
            if (e.Control == true && e.KeyCode == Keys.U)
            {
                if (DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals( DialogResult.Yes))
                {
                    m_CalTS = new BindingList<Station>(m_model.CalTS.Select(st => new Station(st)).ToList());
                    BindingdgvData(m_CalTS);
                    txtCount.Text = m_CalTS.Count.ToString();
                }
            }
            if (e.Control == true && e.KeyCode == Keys.F)
            {
                frmDataSearch f = new frmDataSearch();
                bool isFound = false;
                f.strFind = sFind;
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, f);
                if (f.ShowDialog(m_parent) == System.Windows.Forms.DialogResult.OK)
                {
                    // A numeric search text is matched as a number, other text against the cell
                    // text (case ignored). Only the first match in each row is highlighted.
                    double findVal = 0;
                    bool isNumber = double.TryParse(f.strFind, out findVal);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double cellVal = 0;
                                bool cellIsNumber = double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0",out cellVal);

                                // A numeric search matches by value, so searching 5 finds a cell
                                // showing 5.00. Text is compared whole with case ignored, so
                                // "north" finds North but not North2. The matched cell turns black
                                // with white text.
                                if (isNumber ? (cellIsNumber && cellVal == findVal)
                                             : string.Equals(dgvData.Rows[i].Cells[j].Value.ToString(), f.strFind, StringComparison.OrdinalIgnoreCase))
                                {
                                    isFound = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = System.Drawing.Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = System.Drawing.Color.White;
                                    // Stops at the first match in the row and moves on to the next
                                    // row.
                                    break;
                                }
                            }
                        }
                    }
                    if (isFound == false)
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                }
            }

            if (e.Control == true && e.KeyCode == Keys.H)
            {
                frmDataSearch f = new frmDataSearch();
                f.strFind = sFind;
                string strTmp = "";
                EVRALIX.Common.Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The search text is lower-cased and compared against lower-cased cell text.
                    // The replacement is done with an escaped, case-ignoring regex, so replacing
                    // station with Site turns Station_A into Site_A and dots or brackets in the
                    // search match literally.
                    sFind = f.strFind.ToLower();
                    if (!string.IsNullOrEmpty(sFind))
                    {
                        for (int i = 0; i < dgvData.Rows.Count; i++)
                        {
                            for (int j = 0; j < dgvData.ColumnCount; j++)
                            {
                                if (dgvData.Rows[i].Cells[j].Value != null)
                                {
                                    // Matching ignores case; only the matched text is replaced and
                                    // the rest of the cell keeps its case.
                                    string cellText = dgvData.Rows[i].Cells[j].Value.ToString() ?? string.Empty;
                                    strTmp = cellText.ToLower();
                                    if (strTmp.Contains(sFind))
                                    {
                                        dgvData.Rows[i].Cells[j].Value = Regex.Replace(cellText, Regex.Escape(sFind), m => f.strReplace, RegexOptions.IgnoreCase);
                                        // Without Replace All, only the first matching cell in
                                        // each row is changed.
                                        if (!f.replaceAll) break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Colours missing data files and unknown parameters after every rebind. The value-changed
        /// handler is detached while the loop runs and then reattached, so ValidatedgvData does not
        /// run for each row during binding.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvData.CellValueChanged -= this.dgvData_CellValueChanged;
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalTS.Count; ++i)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell fileCell = row.Cells["ColFile"];
                if (fileCell.Value != null)
                {
                    string fname = fileCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(fname) && fname != "NONE" && !File.Exists(fname))
                        fileCell.Style.BackColor = Color.LightPink;
                    else
                        fileCell.Style.BackColor = Color.White;
                }
                if (!m_CalTS[i].CheckParameters(m_model, false))
                {
                    row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                }
            }
            dgvData.CellValueChanged += this.dgvData_CellValueChanged;
        }

        /// <summary>
        /// Returns true only for a Use value whose text parses as true. Null, empty or text that
        /// does not parse count as unchecked.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            if (row.Cells["ColUse"].Value != null && !string.IsNullOrEmpty(row.Cells["ColUse"].Value?.ToString() ?? "0"))
            {
                bool val = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out val);
                return val;
            }
            return false;
        }
        /// <summary>
        /// Pulls the grid state into the stations. An off-grid position clears Use, each station's
        /// IsUsed follows its check box, and parameters are re-resolved only when the code differs
        /// from the one the dialog stored. It then copies the export flags into the calibration and
        /// refreshes the file names.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {

            for (int i = 0; i < dgvData.Rows.Count && i < stations.Count; ++i)
            {
                DataGridViewRow row = dgvData.Rows[i];
                double dval1 = stations[i].X;
                double dval2 = stations[i].Y;
                // The position is read from the bound station, not the cell text, so only values
                // that have already been pushed into the station are checked.
                if (!m_model.Grid.isInside(dval1, dval2))
                {
                    row.Cells["ColUse"].Value = false;

                }
                
                stations[i].IsUsed = GetCellCheckbox(row);
                string previousParamCode;
                bool paramsChanged = !m_paramsSetInDialog.TryGetValue(stations[i], out previousParamCode)
                    || previousParamCode != stations[i].ViewParID;
                if (paramsChanged)
                {
                    EE_Calibration.GetParams(m_model, stations[i], ComparisonType.TimeSeries, stations[i].ViewParID, chkLoadExistingTS.Checked);
                }
            }
            txtCount.Text = m_CalTS.Count.ToString();
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            ShowExistData();
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
           

        }
        /// <summary>
        /// Re-entry guard shared by the date handlers. Setting one box from another raises the
        /// second box's TextChanged, which returns at once while this is true.
        /// </summary>
        protected bool isprocessing = false;
        /// <summary>
        /// Shows the typed start day as a calendar date. Text that does not parse shows the base
        /// date itself, because the failed parse leaves val at 0.
        /// </summary>
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing)
                return;
            isprocessing = true;
            double val = 0;
            try
            {
                double.TryParse(tbxTimeStart.Text, out val);
                tbxStartDate.Text = (m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(val)).ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Start: " + ex.Message);
            }
            isprocessing = false;
        }

        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) 
                return;
            isprocessing = true;
            double val = 0;
            try
            {
                double.TryParse(tbxTimeStop.Text, out val);
                tbxEndDate.Text = (m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(val)).ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Stop: " + ex.Message);
            }
            isprocessing = false;
        }

        /// <summary>
        /// The shared key handler may add or remove rows, so the count box is refreshed after it.
        /// </summary>
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData, null);
            txtCount.Text = m_CalTS.Count.ToString();
        }

        private void frmCalibTS_HelpButtonClicked(object sender, CancelEventArgs e)
        {

            CommonLib.ShowHelp(this);


        }

        private void frmCalibTS_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = sender as Control;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;

        }

        private void dgvData_Paint(object sender, PaintEventArgs e)
        {

        }
        private void btnInfo_Click(object sender, EventArgs e)
        {
            frmReport helpStationCalibration = new frmReport("Help");
            helpStationCalibration.Size = new Size(450, 700);
            helpStationCalibration.LoadFile(frmReport.DocPath("HelpCalib.htm"));
            helpStationCalibration.Show();
        }

        /// <summary>
        /// Grows or shrinks the list to the typed count. Each new station gets the next group
        /// number in turn, so if Next returns 4, two added stations get groups 4 and 5. A null
        /// result leaves the list and grid as they were.
        /// </summary>
        private void txtCount_Leave(object sender, EventArgs e)
        {
            int group = StationGroups.Next(m_CalTS);
            var stations = EE_Calibration.ResizeStations(txtCount, m_CalTS, i =>
            {
                var st = new Station(0) { Type = ComparisonType.TimeSeries, ID = i, Name = "Station_" + i, GrpID = group++ };
                return st;
            });
            if (stations == null)
                return;
            m_CalTS = stations;
            BindingdgvData(m_CalTS);
        }

        /// <summary>
        /// Opens the shared layout settings dialog, limited to .cts layout files.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try {
                LayoutSettings.ShowDialog(this, m_model, "CalTS_Layout (*.cts)|*.cts");
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Offers the saved correlation layout if it exists, or else CalCP_Layout.ccp in the work
        /// folder's #calib_plots folder. The state handler is called directly because TextChanged
        /// does not fire when the same file is picked again.
        /// </summary>
        private void btnBrowseCP_Click(object sender, EventArgs e)
        {
            try
            {
                String path = FolderEE.CheckFolder(m_model.WorkPath, @"#calib_plots\");
                string sFile = Path.Combine(path, "CalCP_Layout.ccp");
                string fnameOld = m_calibration.LayoutFile[1];
                sFile = File.Exists(fnameOld) ? fnameOld : sFile;
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.FileName = sFile;
                openFileDialog.Filter = "CalCP_Layout (*.ccp)|*.ccp";
                openFileDialog.InitialDirectory = File.Exists(sFile) ? Path.GetDirectoryName(sFile) : path;
                
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    m_calibration.LayoutFile[1] = openFileDialog.FileName;
                    txtCPLayout.Text = openFileDialog.FileName;
                    txtCPLayout_TextChanged(sender, new EventArgs());
                }

            }
            catch (Exception ex)
            {

                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only disables the boxes. GetTimeStart_Stop replaces the window with the full run
        /// whenever this is checked.
        /// </summary>
        private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
        {
            tbxTimeStart.Enabled = !chkEntireModel.Checked;
            tbxTimeStop.Enabled = !chkEntireModel.Checked;
        }

        private void chkSplit_CheckedChanged(object sender, EventArgs e)
        {
            lblInterval.Visible = chkSplit.Checked;
            txtDuration.Visible = chkSplit.Checked;
        }

        /// <summary>
        /// Multi-column export depends on automatic export, so turning export off disables it.
        /// SetControls applies the same rule at load.
        /// </summary>
        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        /// <summary>
        /// Draws the connector showing that the multi-column option depends on the export box.
        /// </summary>
        private void grpReport_Paint(object sender, PaintEventArgs e)
        {
            DependencyElbow.Draw(e.Graphics, chkAutoReport, chkMultiColumn);
        }

        /// <summary>
        /// Cell indexes follow the column order: 1 X, 2 Y, 3 Layer, 4 H, 5 Param, 7 Filter and 8
        /// Group. When the validator returns true, the bad value is cancelled and does not reach
        /// the bound station.
        /// </summary>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            int[] cells = { 1, 2, 3, 4, 5, 7, 8 };
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, cells , false))
                e.Cancel = true;
        }

        private void txtTSLayout_TextChanged(object sender, EventArgs e)
        {
            EE_Calibration.ShowLayoutFileState(txtTSLayout);
        }

        /// <summary>
        /// Handles shift or ctrl clicks that set several Use check boxes at once.
        /// </summary>
        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        private void txtCPLayout_TextChanged(object sender, EventArgs e)
        {
            EE_Calibration.ShowLayoutFileState(txtCPLayout);
        }

        /// <summary>
        /// Scales the toolbar icons to the font. A font height of 15 gives 22 pixels, less the
        /// toolbar's vertical margin, and the icons are then refreshed at that size.
        /// </summary>
        public void AddControls()
        {
            try
            {
                CreateGraphics();

                var toolSize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(toolSize, toolSize);
                EVRALIX.Common.Graphics.Icons.Refresh(this);
                toolStrip1.Height = toolSize + toolStrip1.Margin.Vertical;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

        }

        /// <summary>
        /// Sizing the toolbar and placing the header check box wait for Load, when the form's font
        /// and the grid's column layout have been applied. The status strip is then linked to the
        /// shared diagnostic output.
        /// </summary>
        private void frmCali_Load(object sender, EventArgs e)
        {
            AddControls();
            SetChkColumn();
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar, true);
        }
        /// <summary>
        /// Widens any column narrower than its header text plus the check-box size. With an
        /// 18-pixel box, a 40-pixel header in a 50-pixel column becomes 58. The Use column, added
        /// last, is set to its header width plus two box sizes, so a 27-pixel Use gives 63. The
        /// header box is placed one and a half box widths in from the right edge and centred
        /// vertically.
        /// </summary>
        private void SetChkColumn()
        {
            SizeF txtsize;
            int headerCheckBoxSize;
            int Boarder=4;
            DataGridViewColumn Col = dgvData.Columns["ColUse"];
            if (Col != null)
                cUseIdx = dgvData.Columns.IndexOf(Col);

            DataGridViewColumn chkBoxCol = dgvData.Columns[cUseIdx];
            txtsize = TextRenderer.MeasureText("Use", (chkBoxCol.HeaderCell.Style.Font == null) ? chkBoxCol.InheritedStyle.Font : chkBoxCol.HeaderCell.Style.Font);
            // Header text 16 pixels tall or less uses an 18-pixel box, so the box stays clickable
            // with small fonts.
            headerCheckBoxSize = (txtsize.Height > 16) ? (int)txtsize.Height : 18;
            Boarder = headerCheckBoxSize / 2;
            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                txtsize = TextRenderer.MeasureText(col.HeaderText, (col.HeaderCell.Style.Font == null) ? col.InheritedStyle.Font : col.HeaderCell.Style.Font);
                Boarder = headerCheckBoxSize;
                if (txtsize.Width + Boarder > col.Width)
                    col.Width = (int)txtsize.Width + Boarder;
            }
            Boarder = headerCheckBoxSize;
            chkBoxCol.Width = (int)txtsize.Width + headerCheckBoxSize + Boarder;
            chkBoxCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCheckBox.Size = new Size(headerCheckBoxSize, headerCheckBoxSize);
            headerCheckBox.BackColor = Color.Transparent;
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);
            ToolTip tooltip = new ToolTip();
            tooltip.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);
            dgvData.Controls.Add(headerCheckBox);

            dgvData.CellContentClick += new DataGridViewCellEventHandler(dgvFrames_CellContentClick);
        }
        /// <summary>
        /// Ends the edit in progress first, so that edit does not overwrite the new values. Setting
        /// each cell raises CellValueChanged, and ValidatedgvData may then clear Use again on
        /// off-grid rows or rows with an unknown parameter.
        /// </summary>
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            dgvData.EndEdit();
            foreach (DataGridViewRow row in dgvData.Rows)
            {
                DataGridViewCheckBoxCell chk = row.Cells[cUseIdx] as DataGridViewCheckBoxCell;
                chk.Value = headerCheckBox.Checked;
            }
        }
        /// <summary>
        /// The header check box is a child control, not part of the header cell, so it is moved by
        /// hand whenever a column width changes.
        /// </summary>
        private void dgvFrames_ColumnWidthChanged(Object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }

        /// <summary>
        /// Uses a save dialog as a folder picker. The placeholder file name is ignored and only the
        /// chosen directory is kept in Calib_Paths[1]. The folder is created first if missing, so
        /// the dialog can open inside it.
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
                    m_calibration.Calib_Paths[1] = System.IO.Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Same folder-picker approach for Calib_Paths[3], the folder where ShowExistData looks for
        /// existing .dat extractions.
        /// </summary>
        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.ValidateNames = false;
                dlg.CheckFileExists = false;
                dlg.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[3]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[3]);
                }
                dlg.InitialDirectory = m_calibration.Calib_Paths[3];
                dlg.FileName = "Save Folder";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[3] = Path.GetDirectoryName(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Recomputes the header check box after a Use cell is clicked. It reads
        /// EditedFormattedValue because the clicked value is not yet committed. A row whose edited
        /// value is not a non-empty string that parses as true clears the header check.
        /// </summary>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex >= 0) && (e.ColumnIndex == cUseIdx))
            {
                bool allChecked = true;
                foreach (DataGridViewRow row in this.dgvData.Rows)
                {
                    if ((row.Cells[cUseIdx].EditedFormattedValue is String) && !String.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool val = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out val);
                        if (val)
                            continue;
                        allChecked = false;
                        break;
                    }
                    else
                        allChecked = false;
                }
                headerCheckBox.Checked = allChecked;
            }
        }

        /// <summary>
        /// Converts between a day offset and a calendar date relative to the run's base date. A
        /// calendar date 1.5 days after the base writes 1.5. Text that does not parse leaves the
        /// other box unchanged. Every caller in this form passes true, and the day-to-date
        /// direction is handled by the day boxes' own TextChanged handlers.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            if (isprocessing)
                return;
            isprocessing = true;
            try
            {
                if (Calendar2Julian)
                {
                    DateTime dt = m_model.JsonInputData.RunControl.Timing.BaseDate;
                    if (DateTime.TryParse(txtCalendar.Text, out dt))
                    {

                        // TotalDays keeps fractions of a day, so the time of day carries into the
                        // Julian value.
                        txtJulian.Text = dt.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays.ToString();
                    }
                }
                else
                {
                    double dt = 0;
                    if (double.TryParse(txtJulian.Text, out dt))
                    {

                        txtCalendar.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(dt).ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Options: " + ex.Message);
            }
            isprocessing = false;
        }

        /// <summary>
        /// Enter, every keystroke and leaving the box all convert the typed date, so the day box
        /// stays current however editing ends.
        /// </summary>
        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_Leave(object sender, EventArgs e)
        {
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void pnlLayout_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
