/*
 * Lets the user edit the vertical-profile calibration stations, the time window and the export and
 * layout options, then sends them to the model and to the plot and report helpers. On
 * construction, SetControls copies the model's stations into the new list m_CalVP, which the grid
 * binds to, and fills the controls from m_calibration. Plots, Error Statistics and OK each call
 * GetControls first, which pulls the text boxes, check boxes and grid check states back into
 * m_calibration and the stations; only after that is m_calibration assigned to the model.
 * ReadIniFile and WriteIniFile move chart layouts between a layout file and a frmPlotCalibVP
 * window. The isprocessing flag keeps the day boxes and date boxes from updating each other in a
 * loop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using Sentry;
using static EVRALIX.Common.CommonLib;
using static EVRALIX.EE.DemoWatermark;
using static EVRALIX.EFDC.EE_Config;
using static EVRALIX.EFDC.EE_Calibration;
using static EVRALIX.TS_General;

namespace EVRALIX.EE
{
    public partial class frmCalibVP : frmBase
    {

        #region Variables and Properties

        /// <summary>
        /// Owner that child dialogs are centred on; ReadIniFile also creates a new plot window only
        /// when this is frmMain.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;

        /// <summary>
        /// Station IDs to plot or report, filled by Get_Group or by the Group_k keys read in
        /// ReadIniFile.
        /// </summary>
        protected List<int> m_tsgroups;
        protected int idx;
        /// <summary>
        /// Set in the Load handler to the shared IODiagnostic instance once it is linked to this
        /// form's status strip.
        /// </summary>
        IODiagnostic m_diag;

        /// <summary>
        /// Grid index of the Use column, set in SetChkColumn; it stays 0 until the form has loaded.
        /// </summary>
        int cUseIdx;
        /// <summary>
        /// Working time window in model days, filled from the text boxes by GetTimeStart_Stop and
        /// clamped to the run's start and end times.
        /// </summary>
        protected double TBegin;
        protected double TEnd;

        /// <summary>
        /// Settings this dialog edits; they reach m_model.Calibration only when OK, Plots or Error
        /// Statistics assigns them.
        /// </summary>
        protected Calibration m_calibration;
        /// <summary>
        /// Its Applied flag is set only by the OK button.
        /// </summary>
        CalibrationDialogSession m_session;
        protected ModelManager m_manager;
        /// <summary>
        /// Re-entrancy guard: each time handler writes into the paired day or date box, which
        /// raises that box's TextChanged; the raised handler sees the flag and returns at once.
        /// </summary>
        protected bool isprocessing;
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Rows shown in the grid; import, resize and undo replace the whole list, so each of those
        /// must call BindingdgvData again.
        /// </summary>
        protected BindingList<Station> m_CalVP = new BindingList<Station>();

        /// <summary>
        /// Passed by reference to UpdateModelPath in ReadIniFile, which may replace it along with
        /// m_model.
        /// </summary>
        public ModelManager Manager
        {
            get => m_manager;
            set => m_manager = value;
        }

        string title = "";

        /// <summary>
        /// Stations selected by Get_Group, then given to the statistics calculation and the report
        /// dialog.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();
        /// <summary>
        /// Select-all box drawn over the Use column header; SetChkColumn sizes and places it.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();

        #endregion

        #region Form Initialize 
        /// <summary>
        /// InitializeComponent has to run first because the icon bindings and SetControls use the
        /// controls it creates. m_model must be set before SetControls, which reads from it.
        /// </summary>
        public frmCalibVP(Form parent, Model model)
        {
            InitializeComponent();
            Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnImport, "import"),
                (btnExport, "export"),
                (btnInfo, "info"));
            Icons.Bind(this,
                (btnInsert, "add-row", IconPalette.Positive),
                (btnDelete, "delete", IconPalette.Destructive));
            Icons.ApplyDialogIcon(this);
            
            m_parent = parent;
            m_model = model;
            
            SetControls();
            // Header checkbox placement needs real cell rectangles, so that work waits for Load
            // rather than running in the constructor.
            Load += frmCali_Load;
        }

        /// <summary>
        /// Copies model and calibration values into the grid and controls. A TBegin or TEnd of -1
        /// means unset and is replaced by the run's start or end time.
        /// </summary>
        void SetControls()
        {
            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // From here on the dialog edits m_calibration and leaves the model's Calibration
            // reference alone until a button assigns it back.
            m_calibration = Calibration.CloneCalib(m_model.Calibration);
            m_session = new CalibrationDialogSession(this, m_model);

            // Each station goes through the Station(t) constructor into a separate BindingList, so
            // rows added or removed here do not change the model's CalVP list until OK assigns it.
            foreach (Station t in m_model.CalVP)
            {
                m_CalVP.Add(new Station(t));
            }
            BindingdgvData(m_CalVP);

            chkReLoad.Checked = m_calibration.ReloadResult;
            chkAutoReport.Checked = m_calibration.isGenExported;
            // The multi-column option means nothing without auto export, so it is enabled, and can
            // be checked, only when auto export is on.
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isGenExported && m_calibration.isMultiColumn;
            txtCount.Text = m_model.CalVP.Count.ToString();
            var timing = m_model.JsonInputData.RunControl.Timing;
            if (m_calibration.TBegin == -1)
            {
                m_calibration.TBegin = timing.StartTime;
            }

            if (m_calibration.TEnd == -1)
            {
                m_calibration.TEnd = timing.EndTime;
            }
            // Writing the day boxes raises their TextChanged, which already fills the date boxes;
            // the explicit date assignments below give the same text.
            tbxTimeStart.Text = m_calibration.TBegin.ToString();
            tbxTimeStop.Text = m_calibration.TEnd.ToString();            
            txtTimeTol.Text = m_calibration.VPTimeTol.ToString();
            txtTimeOff.Text = m_calibration.VPTimeOffset.ToString();
            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;
            // The calendar boxes show the base date plus a number of days; with TBegin 1.5 the
            // start box reads the base date plus 36 hours, formatted with FormatDateTime.
            tbxStartDate.Text = timing.BaseDate.AddDays(TBegin).ToString(StringConstants.FormatDateTime);
            tbxEndDate.Text = timing.BaseDate.AddDays(TEnd).ToString(StringConstants.FormatDateTime);

            // Replaces the CellSelect mode set at construction, so clicking a column header
            // selects the whole column.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            // Slot 2 of LayoutFile belongs to this vertical-profile dialog; GetControls writes the
            // box back into that slot.
            txtLayoutFile.Text = m_calibration.LayoutFile[2];
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
        }

        /// <summary>
        /// A new BindingSource is built on each call. Clearing DataSource before assigning makes
        /// the grid bind again and raise DataBindingComplete, which recolours the file cells and
        /// resets the Use values.
        /// </summary>
        void BindingdgvData(BindingList<Station> m_stations)
        {
            BindingSource bindingsource = new BindingSource();
            bindingsource.DataSource = m_stations;

            dgvData.DataSource = null;
            dgvData.DataSource = bindingsource;
            dgvData.RefreshEdit();
        }

        /// <summary>
        /// Right-click opens the parameter dialog for that row. The pending edit is committed and
        /// the grid synced into the stations first, so Use states typed just before are not lost.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
                dvgData2Stations(ref m_CalVP);

                // Header clicks (-1) and rows past the list end are ignored; the check comes after
                // the sync so it uses the current list size.
                if (e.RowIndex < 0 || e.RowIndex >= m_CalVP.Count) return;

                Station station = m_CalVP[e.RowIndex];
                if (station == null)
                {
                    // A null entry is replaced by a fresh VP station, but that station is not put
                    // into the list, so the dialog's choices for it are not kept.
                    station = new Station(0);
                    station.Type = ComparisonType.VP;
                }

                frmCalibParams f = new frmCalibParams(m_model, station, ComparisonType.VP);
                Utilities.SetControlCenter(m_parent, f);
                if (f.ShowDialog(m_parent) == DialogResult.OK)
                {
                    // After OK the station's view-parameter code is rebuilt from the chosen
                    // parameters, and the row is validated again so the Param colour and Use flag
                    // match it.
                    station.GetViewParametersCode(m_model);

                    ValidatedgvData(e.RowIndex);
                    dgvData.Refresh();
                }
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {            
            // Draws the row numbers in the row header, under the "No." top-left caption.
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        #endregion

        #region Copy/Paste/Insert/Delete/Import/Export

        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Pastes with the column rules for vertical-profile comparisons.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.VP);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Grid check states go into the stations first, so the copy InsertStation makes of the
            // selected row carries its current Use value.
            dvgData2Stations(ref m_CalVP);
            EE_Calibration.InsertStation(dgvData, m_CalVP, NewStation);
            // The count box is refreshed here; setting its text does not resize the list, because
            // that happens only on Leave or Enter.
            txtCount.Text = m_CalVP.Count.ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataGrid.DeleteEntireRows(dgvData);
        }

        /// <summary>
        /// Replaces the whole station list with the stations in the chosen EE file, using the count
        /// under the nVPCalib key of the General section.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
                OpenFileDialog1.Title = "Import Calibration Data";
                OpenFileDialog1.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                // FilterIndex is 1-based, so 2 preselects the *.EE filter.
                OpenFileDialog1.FilterIndex = 2;
                OpenFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (OpenFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(OpenFileDialog1.FileName))
                    {
                        m_CalVP = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nVPCalib", ComparisonType.VP));
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(OpenFileDialog1.FileName));

                    BindingdgvData(m_CalVP);
                    // The count comes from the rebound grid, which shows exactly the imported
                    // stations.
                    txtCount.Text = dgvData.RowCount.ToString();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the current stations as an EE file: a General section holding nVPCalib, then the
        /// station entries under VPCalib with the grid's KC layer count.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
                SaveFileDialog1.Title = "Export Calibration Data";
                SaveFileDialog1.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                SaveFileDialog1.FilterIndex = 2;
                SaveFileDialog1.FileName = "CalVP_Format.EE";
                SaveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                if (SaveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter fo = new StreamWriter(SaveFileDialog1.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nVPCalib", m_CalVP.Count);
                            EE_Calibration.Write_EE_File(fo, m_CalVP.ToList(),
                                m_model.Grid.KC, "VPCalib", ComparisonType.VP);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write failure is reported with the file name; the working folder is
                        // still set to the chosen folder afterwards.
                        ShowReadWriteFileError(SaveFileDialog1.FileName, ex);
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(SaveFileDialog1.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Reporting

        /// <summary>
        /// Gets the used stations, computes vertical-profile error statistics over TBegin to TEnd,
        /// and opens the report dialog without blocking this one.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            GetControls();

            m_model.Calibration = m_calibration;
            // With isCalViewMenu false, Get_Group takes every station checked under Use.
            m_model.isCalViewMenu = false;

            Cursor = Cursors.WaitCursor;
            IODiagnostic.Instance.SetText("Loading Calibration Data");

            // Only a menu item sender carries an index, taken from its Tag modulo 10000 (a Tag of
            // 10003 gives 3); a button click gives 0.
            int idx1 = (sender is ToolStripMenuItem) ? (int)((sender as ToolStripMenuItem)?.Tag) % 10000 : 0;

            m_tsgroups = Get_Group(idx1);
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                // Nothing is checked under Use, so the wait cursor is reset before returning.
                DialogService.Show("There is no data to report!", ApplicationName());
                Cursor = Cursors.Default;
                return;
            }
            m_calibration.CalibrationStatistics_VP(m_model, m_stations, ComparisonType.VP, false, 0, TBegin, TEnd);
            IODiagnostic.Instance.SetText("");
            IODiagnostic.Instance.Done();

            frmReportsOpts f = new frmReportsOpts(m_model, m_stations, ComparisonType.VP);
            Cursor = Cursors.Default;
            Utilities.SetControlCenter(this, f);
            f.Show(this);
        }
        #endregion

        #region Layout and Plot

        /// <summary>
        /// Reads the day boxes into TBegin and TEnd. A value that fails to parse becomes 0, and any
        /// value outside the run's start and end times is replaced by that bound; with a run from 0
        /// to 365, a stop of 400 becomes 365. The result is always true.
        /// </summary>
        bool GetTimeStart_Stop()
        {
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);
            double tMax = m_model.JsonInputData.RunControl.Timing.EndTime;
            if (TBegin < m_model.JsonInputData.RunControl.Timing.StartTime || TBegin > tMax)
            {
                TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
            }
            if (TEnd < m_model.JsonInputData.RunControl.Timing.StartTime || TEnd > tMax)
            {
                TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
            }
            return true;
        }

        /// <summary>
        /// Moves every control value into m_calibration and the grid's Use states into the
        /// stations. An offset or tolerance that fails to parse becomes 0, and a tolerance of 0 is
        /// the nearest-output case.
        /// </summary>
        void GetControls()
        {
            double.TryParse(txtTimeOff.Text, out double val2);
            m_calibration.VPTimeOffset = val2;
            float.TryParse(txtTimeTol.Text, out float val1);
            m_calibration.VPTimeTol = val1;
            GetTimeStart_Stop();
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;

            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.LayoutFile[2] = txtLayoutFile.Text;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            dvgData2Stations(ref m_CalVP);
        }

        /// <summary>
        /// The model must hold the current settings and calibration before the plot helper reads
        /// it.
        /// </summary>
        private void btnPlots_Click(object sender, EventArgs e)
        {
            GetControls();
            m_model.Calibration = m_calibration;
            m_model.isCalViewMenu = false; 
            Plots_Click(sender, e);
            // Write back whatever path the user loaded inside the plot window.
            txtLayoutFile.Text = m_calibration.LayoutFile[2];
        }

        /// <summary>
        /// The sender's Tag gives the station index as in the report path, and whether e is null is
        /// passed on as a flag.
        /// </summary>
        private void Plots_Click(object sender, EventArgs e)
        {
            int idx1 = (sender is ToolStripMenuItem) ? (int)((sender as ToolStripMenuItem)?.Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibProfile(this, m_model, idx1, e == null, m_calibration,
                m_CalVP.ToList(), ComparisonType.VP);
        }

        /// <summary>
        ///     Get a list of stations with a unique ID.     
        /// </summary>
        /// <param name="idx">Index of stations(1~nStation) in CalTS list, When 0, retrieve all stations</param>
        /// <returns>Return by list of group data</returns>
        private List<int> Get_Group(int idx)
        {
            // Rebuilds both the ID list and the station list from scratch on every call.
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();

            foreach (var item in m_CalVP)
            {
                // With Reload checked, both loaded flags are cleared, so the next plot or report
                // reads model output and data from disk again; unchecked, the flags stay as they
                // were.
                item.IsModelLoaded = !chkReLoad.Checked && item.IsModelLoaded;
                item.IsDataLoaded = !chkReLoad.Checked && item.IsDataLoaded;
            }
            if (!m_model.isCalViewMenu)
            {
                // In this branch the IDs keep grid order and are not de-duplicated, and m_stations
                // holds the matching used stations.
                m_tsgroups = m_CalVP.Where(s => s.IsUsed).Select(s => s.ID).ToList();
                m_stations = m_CalVP.Where(s => s.IsUsed).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
                if (idx == 0)
                {
                    // Index 0 from the menu means every used station, with duplicate IDs removed
                    // from the ID list.
                    m_tsgroups = m_CalVP.Where(s => s.IsUsed).Select(s => s.ID).Distinct().ToList();
                    idx = 1;
                    m_stations = m_CalVP.Where(s => s.IsUsed).ToList();
                }
                else if (idx >= 0 || idx < m_CalVP.Count)
                {
                    // A non-zero index is a 1-based row position: 3 adds ID 3, marks the third row
                    // as used and selects that station.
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

            return m_tsgroups;
        }
        #endregion

        #region OK/Cancel

        /// <summary>
        /// Applies the dialog. GetControls must run first so the model gets the values shown, then
        /// the station list replaces the model's CalVP and the layout settings are written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_session.Applied = true;
            GetControls();
            m_model.Calibration = m_calibration;
            m_model.CalVP = m_CalVP.ToList();
            EE_Calibration.WriteLayoutSettings(m_model);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only closes; the model's CalVP list is not replaced, and undo with Ctrl+U rebuilds
            // from that list later.
            Close();
        }
        #endregion

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row changes (-1) have no row to check.
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
            }
        }

        /// <summary>
        /// Colours a row's problem cells pink. A missing data file only colours the cell, while
        /// out-of-grid coordinates or an unknown parameter also clear Use, so that station is left
        /// out of plots and reports.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                DataGridViewRow row = dgvData.Rows[rowIdx];

                // Validate file path
                DataGridViewCell fileCell = row.Cells["ColFile"];
                if (fileCell.Value != null)
                {
                    // The path is upper-cased before the "NONE" test, so any letter case of none
                    // counts as no file, as does an empty cell.
                    string filePath = fileCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(filePath) && filePath != "NONE" && !File.Exists(filePath))
                    {
                        fileCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        fileCell.Style.BackColor = Color.White;
                    }
                }

                // Validate coordinates
                DataGridViewCell xCell = row.Cells[1];
                DataGridViewCell yCell = row.Cells[2];
                // Empty coordinate cells are checked as 0, so they pass only if 0,0 lies inside
                // the grid.
                double x = Parse.ParseDbl((xCell.Value == null) ? "0" : xCell.Value.ToString());
                double y = Parse.ParseDbl((yCell.Value == null) ? "0" : yCell.Value.ToString());

                if (!m_model.Grid.isInside(x, y))
                {
                    xCell.Style.BackColor = Color.LightPink;
                    yCell.Style.BackColor = Color.LightPink;
                    row.Cells["ColUse"].Value = false;
                }
                else
                {
                    xCell.Style.BackColor = Color.White;
                    yCell.Style.BackColor = Color.White;
                }

                // Validate parameters
                int i = 0, j = 0, k = 0;
                string value = row.Cells["ColPar"].Value != null ? row.Cells["ColPar"].Value.ToString() : "";
                // GetParams sets i to -999 when the text matches no known parameter; the early
                // return leaves the cell pink.
                EE_Calibration.GetParams(m_model, value, ref i, ref j, ref k);
                if (i == -999)
                {
                    row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                    row.Cells["ColUse"].Value = false;
                    return;
                }
                row.Cells["ColPar"].Style.BackColor = Color.White;
            }
        }

        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the new count at once, just as leaving the box does.
            if (e.KeyCode == Keys.Enter) txtCount_Leave(sender, e);
        }

        /// <summary>
        /// Key handling for the grid: shows the current cell value in the status bar, and adds
        /// Ctrl+U undo, Ctrl+F find and Ctrl+H replace.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvData.CurrentCell == null) return;

            int icol = dgvData.CurrentCell.ColumnIndex;
            int jrow = dgvData.CurrentCell.RowIndex;

            string strFind = "";

            if ((icol > 0) && (icol > 0) && (dgvData.CurrentCell.Value != null))
            {
                strFind = dgvData.CurrentCell.Value.ToString();
                IODiagnostic.Instance.SetText(strFind);
            }

            if ((e.Control) && (e.KeyCode == Keys.U))
            {
                if (DialogService.Show("Are you sure you want to undo/reset to the last update?", ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    // Undo rebuilds the rows from the model's CalVP, which is the list OK last
                    // applied, and drops every edit made since.
                    m_CalVP = new BindingList<Station>(m_model.CalVP.Select(st => new Station(st)).ToList());
                    BindingdgvData(m_CalVP);
                    txtCount.Text = m_CalVP.Count.ToString();
                }
            }

            if ((e.Control) && (e.KeyCode == Keys.F))
            {
                frmDataSearch f = new frmDataSearch();
                bool isFound = false;
                f.strFind = strFind;
                Utilities.SetControlCenter(m_parent, f);
                if (f.ShowDialog(m_parent) == DialogResult.OK)
                {
                    // Matching uses a case-sensitive IndexOf, and only the first matching cell in
                    // each row is highlighted before the search moves to the next row.
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null && dgvData.Rows[i].Cells[j].Value.ToString().IndexOf(f.strFind) >= 0)
                            {
                                isFound = true;
                                dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                break;            // Move to the next row 
                            }
                        }
                    }

                    if (!isFound)
                    {
                        DialogService.Show("String not found", ApplicationName());
                    }
                } 
            }

            if ((e.Control) && (e.KeyCode == Keys.H))
            {
                frmDataSearch f = new frmDataSearch();
                string strValue;
                f.strFind = strFind;
                Utilities.SetControlCenter(m_parent, f);
                if (f.ShowDialog(m_parent) == DialogResult.OK)
                {
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null && dgvData.Rows[i].Cells[j].Value.ToString().IndexOf(f.strFind) >= 0)
                            {
                                strValue = dgvData.Rows[i].Cells[j].Value.ToString();

                                dgvData.Rows[i].Cells[j].Value = strValue.Replace(f.strFind, f.strReplace);
                                // Without replace-all, only the first matching cell of each row is
                                // rewritten; with it, every matching cell in the row is.
                                if (f.replaceAll == false)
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
        /// Runs after each rebind. The validation handler is detached while Use values are set, so
        /// those writes do not run the per-row checks, and it is attached again at the end.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dgvData.CellValueChanged -= this.dgvData_CellValueChanged;
            // Stops at the shorter of the grid rows and the list, so the index into m_CalVP stays
            // valid.
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalVP.Count; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];
                DataGridViewCell fileCell = row.Cells["ColFile"];

                bool isUploadedFile = false;
                if (fileCell.Value != null)
                {
                    string filePath = fileCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(filePath) && filePath != "NONE" && !File.Exists(filePath))
                    {
                        fileCell.Style.BackColor = Color.LightPink;
                        isUploadedFile = true;
                    }
                    else
                    {
                        fileCell.Style.BackColor = Color.White;
                    }
                }

                // A station whose data file is missing is shown unchecked whatever its IsUsed
                // value; otherwise Use follows IsUsed.
                row.Cells["ColUse"].Value = !isUploadedFile && m_CalVP[i].IsUsed;
            }

            dgvData.CellValueChanged += this.dgvData_CellValueChanged;
        }

        /// <summary>
        /// Reads Use through its string form: "True" gives true, while null, an empty string or
        /// text that does not parse gives false.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            var cellVal = row.Cells["ColUse"].Value;
            if (cellVal != null && !string.IsNullOrEmpty(cellVal.ToString()))
            {
                bool isChecked = false;
                bool.TryParse(cellVal.ToString(), out isChecked);
                return isChecked;
            }
            else return false;
        }

        /// <summary>
        /// Copies each row's Use state into its station and refreshes the station's parameters from
        /// its ViewParID. A station outside the grid is unchecked first, so its IsUsed always ends
        /// up false.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            for (int i = 0; i < dgvData.Rows.Count && i < stations.Count; ++i)
            {
                var row = dgvData.Rows[i];

                double x = stations[i].X;
                double y = stations[i].Y;
                if (!m_model.Grid.isInside(x, y))
                {
                    row.Cells["ColUse"].Value = false;
                }

                stations[i].IsUsed = GetCellCheckbox(row);

                EE_Calibration.GetParams(m_model, stations[i], ComparisonType.VP, stations[i].ViewParID);
            }
        }

        private void txtCount_TextChanged(object sender, EventArgs e)
        {
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling for calibration grids is shared with the other calibration dialogs.
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData, null);
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // In the grid's column order, 1 to 3 are X, Y and Param; only these go to the numeric
            // check, and e.Cancel is set when the check returns true.
            int[] numericColumns = { 1, 2, 3 };
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, numericColumns, false))
            {
                e.Cancel = true;
            }
        }

        #region Layout/Settings file
        /// <summary>
        /// Loads a chart layout from the named section when it has entries, otherwise from a
        /// generic ChartLayout section.
        /// </summary>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            var list1 = new Dictionary<string, string>();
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
                list1 = fi.ReadSection(Section);
                if (list1.Count <= 0)
                {
                    Section = string.Format(Section + "_{0}", 1);
                }

                if (list1.Count > 0)
                {
                    chart.ReadIniFile(fi, Section, layoutOpts);
                }
            }
        }

        /// <summary>
        /// Set the layout file and the load data, load title and ignore Y axes options.
        /// </summary>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            // Besides the path, stores the three load options in slots 0 to 2 of LayoutOpts; the
            // text change also refreshes the layout file indicator.
            txtLayoutFile.Text = filename;
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }

        /// <summary>
        /// Applies a layout section to a vertical-profile plot window: it may switch the model
        /// path, picks or creates the window, fills the CalVP chart list and sizes the window.
        /// Exceptions are sent to Sentry and swallowed, so a failure leaves the window as far as it
        /// got.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts = null)
        {
            try
            {
                string Formsec = "Form";
                int i;
                int nPlot = 0;
                // nGroups defaults to 0; a value of 1 or more sizes m_tsgroups to that many slots
                // for the Group_k keys below.
                nPlot = fi.ReadInteger(Section, "nGroups", nPlot);

                if (nPlot >= 1) m_tsgroups = new List<int>(new int[nPlot]);
                else m_tsgroups = new List<int>();

                // The options are read from layoutOpts slots 1, 4, 6, 8 and 7, so the caller must
                // pass an array with at least 9 entries.
                bool LoadData = layoutOpts[1];
                bool LoadTitle = layoutOpts[4];
                bool ignoreXaxes = layoutOpts[6];
                bool doUpdateSeriesStyle = layoutOpts[8];
                bool containsCustomYLabels = layoutOpts[7];

                // When UpdateModelPath returns true, m_model may now be a different model, so the
                // title and the unset (-1) times are resolved again from its run timing.
                if (EE_Calibration.UpdateModelPath(fi, Section, LoadData, ref m_manager, ref m_model))
                {
                    Text = ToString();

                    if (m_calibration.TBegin == -1)
                    {
                        m_calibration.TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
                    }

                    if (m_calibration.TEnd == -1)
                    {
                        m_calibration.TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;
                    }

                    TBegin = m_calibration.TBegin;
                    TEnd = m_calibration.TEnd;
                }

                frmPlotCalibVP f;
                // A plot window that is the sender is reused; a new one is created only when it is
                // not and the owner is frmMain.
                if (!(sender is frmPlotCalibVP) && m_parent is frmMain)
                {
                    f = new frmPlotCalibVP(m_parent, m_model);
                }
                else
                {
                    f = sender as frmPlotCalibVP;
                }

                f.Calitype = ComparisonType.VP;

                List<MultiChart> m_CalVPProfile = CalVP;
                // At least one chart entry must exist, because index i below is used to read from
                // the list.
                if (m_CalVPProfile == null) m_CalVPProfile = new List<MultiChart>();
                MultiChart mtChart = new MultiChart();
                if (m_CalVPProfile.Count == 0)
                    m_CalVPProfile.Add(mtChart);
                // The window's current group index selects the chart and falls back to 0 when it
                // is outside the list.
                i = f.GroupIdx;
                if (!MathHelpers.IsBetween(i, 0, m_CalVPProfile.Count - 1))
                {
                    i = 0;
                }

                if (LoadData)
                {
                    var ext = Path.GetExtension(fi.FileName).ToLower();
                    // Station data is bound for layout files other than .tsl and .vpl.
                    if (ext != ".tsl" && ext != ".vpl")
                    {
                        EE_Calibration.BindCalibData(f, m_CalVP.ToList(), null, containsCustomYLabels);
                    }

                    if (nPlot >= 1)
                    {
                        f.SharedLayout = EE_Calibration.ReadSharedProfileLayout(fi, Section, layoutOpts);
                        // Reads one station layout per page: with nGroups=2, Group_1=5 and
                        // Group_2=7, m_tsgroups becomes [5, 7] and chart 0 gets station 5's
                        // layout. Charts are added when the list is too short, and a missing
                        // Group_k key defaults to k.
                        for (int k = 1; k <= m_tsgroups.Count; k++)
                        {
                            if (m_CalVPProfile.Count < k)
                            {
                                mtChart = new MultiChart();
                                m_CalVPProfile.Add(mtChart);
                            }

                            if (m_parent is frmMain) mtChart.PostPaint += DemoWatermark.DrawWaterMark;
                            m_tsgroups[k - 1] = fi.ReadInteger(Section, string.Format("Group_{0}", k), k);
                            if (EE_Calibration.ReadStationLayout(fi, Section, m_tsgroups[k - 1],
                                    m_CalVPProfile[k - 1], layoutOpts))
                            {
                                m_CalVPProfile[k - 1].IsSettingLoaded = true;
                            }
                        }
                    }
                    else
                    {
                        ReadLayout(fi, m_CalVPProfile[i], Section, layoutOpts);
                        m_CalVPProfile[i].IsSettingLoaded = true;
                    }
                }
                else
                {
                    // Without data loading, the station comes from the window's group list, or is
                    // i + 1 when that list is missing or too short; the plain section layout is
                    // used when there are no groups or no layout for that station.
                    int stationNumber = f.Groups != null && i < f.Groups.Count ? f.Groups[i] : i + 1;
                    if (nPlot < 1 || !EE_Calibration.ReadStationLayout(fi, Section, stationNumber, m_CalVPProfile[i],
                            layoutOpts))
                    {
                        ReadLayout(fi, m_CalVPProfile[i], Section, layoutOpts);
                    }
                }

                // The window is sized from the chart size plus 16 pixels of width, with 120 pixels
                // of height when it has no parent and 69 when it does.
                if (f.Parent == null)
                {
                    f.Size = new Size(f.MTChart.cWidth + 16, f.MTChart.cHeight + 120);
                }
                else
                {
                    f.Size = new Size(f.MTChart.cWidth + 16, f.MTChart.cHeight + 69);
                }

                // Restores the window's control values stored under Form.CTL, then applies the
                // chart layout by role with the same load flags, which are also copied into the
                // window's LayoutOpts.
                fi.ReadControl(f, Section, Formsec + ".CTL",
                    containsCustomYLabels, doUpdateSeriesStyle);
                f.MTChart.ApplyLayoutByRole(m_CalVPProfile[i], LoadData, LoadTitle, ignoreXaxes);
                f.LayoutOpts[0] = LoadData;
                f.LayoutOpts[1] = LoadTitle;
                f.LayoutOpts[2] = ignoreXaxes;

                f.MTChart.Invalidate();

                IODiagnostic.Instance.SetText("");
                IODiagnostic.Instance.Done();
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Write layout settings. 
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Pages, bool isAsk = false)
        {
            // Writes a layout section: model ID and path, the window's controls under Form, then
            // chart settings for the current page or for every page. Exceptions are sent to Sentry
            // and swallowed.
            try
            {
                fo.WriteLine("[{0}]", Section);
                fo.WriteLine("ModelID={0}", m_model.RunID);
                fo.WriteLine("ModelPath={0}", m_model.originalFolder);

                IniWriter.WriteControl(fo, "Form", parent);

                int i;

                var m_CalVPProfile = CalVP;
                int i1 = ((frmPlotCalibVP)parent).GroupIdx;
                MultiChart mtChart = ((frmPlotCalibVP)parent).MTChart;
                int nDelete = 0;
                int count;
                // Copies series styles from the window's first chart into each stored chart of the
                // current group and trims stored series the window no longer has: with 5 stored
                // and 3 shown, series 0 to 2 are updated, then 2 are removed at j = 3.
                for (i = 0; i < m_CalVPProfile[i1].ListCharts.Count; i++)
                {
                    EFDCChart eChart = m_CalVPProfile[i1].ListCharts[i];
                    count = eChart.Series.Count;
                    for (int j = 0; j < count; j++)
                    {
                        if (j < mtChart.ListCharts[0].Series.Count)
                        {
                            eChart.Series[j].Set_Properties(mtChart.ListCharts[0].Series[j], true, false);
                        }
                        else if (eChart.Series.Count > 0 && mtChart.ListCharts[0].Series.Count > 0 &&
                            eChart.Series.Count > mtChart.ListCharts[0].Series.Count)
                        {
                            nDelete = eChart.Series.Count - mtChart.ListCharts[0].Series.Count;
                            eChart.Series.RemoveRange(mtChart.ListCharts[0].Series.Count, nDelete);
                            break;
                        }
                    }
                }

                m_CalVPProfile[i1].SetSetting(mtChart, mtChart.ListCharts.Count);

                // The extension is read from the underlying FileStream, so the writer must be
                // backed by a file.
                var ext = Path.GetExtension(((FileStream)fo.BaseStream).Name);
                if (ext.ToLower() == ".tsl" || ext.ToLower() == ".vpl")
                {
                    // .tsl and .vpl hold one chart set, so the group index is clamped into the
                    // list before that set is written.
                    if (i1 > m_CalVPProfile.Count - 1) i1 = m_CalVPProfile.Count - 1;
                    if (i1 < 0 && m_CalVPProfile.Count > 0) i1 = 0;
                    m_CalVPProfile[i1].WriteIniFile(fo, Section, false);
                }
                else if (ext.ToLower() != ".tsl")
                {
                    // Other extensions store every page: nGroups, one Group_k line per page with
                    // its station ID, then each station's layout together with the shared layout.
                    fo.WriteLine("nGroups={0}", Pages.Count);
                    fo.WriteLine("ShowAllStation={0}", true);
                    for (i = 1; i <= Pages.Count; i++) fo.WriteLine("Group_{0}={1}", i, Pages[i - 1]);
                    EE_Calibration.WriteStationLayouts(fo, Section, m_CalVPProfile, Pages, ((frmPlotCalibVP)parent).SharedLayout);
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }
        #endregion

        #region Mouse and Key events

        private void frmCalibVP_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            // Opens the calibration help page in a separate window that does not block this
            // dialog.
            frmReport dlgInfo = new frmReport("Help")
            {
                Size = new Size(450, 700)
            };
            dlgInfo.LoadFile(frmReport.DocPath("HelpCalib.htm"));
            dlgInfo.Show();
        }

        #endregion

        #region Other Functions

        private void txtCount_Leave(object sender, EventArgs e)
        {
            // ResizeStations reads the count box and uses NewStation for added rows; null means
            // there is no new list, and the grid is left as it is.
            BindingList<Station> stations = EE_Calibration.ResizeStations(txtCount, m_CalVP, NewStation);
            if (stations == null) return;

            m_CalVP = stations;
            BindingdgvData(m_CalVP);
        }

        /// <summary>
        /// Factory for rows added by resize or insert: an empty VP station whose ID is the position
        /// the helper passes.
        /// </summary>
        private static Station NewStation(int position)
        {
            return new Station(0)
            {
                Type = ComparisonType.VP, 
                ID = position
            };
        }

        #endregion

        #region Plot Configurations

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Layout files for this dialog use the .cvp extension.
                LayoutSettings.ShowDialog(this, m_model, "CalVP_Layout (*.cvp)|*.cvp");                
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Updates the start date box from the day value; text that fails to parse gives 0 days, so
        /// the box shows the base date itself. The guard stops the date box's own handler from
        /// writing the day box back.
        /// </summary>
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;
            double dbl = 0;
            try
            {
                double.TryParse(tbxTimeStart.Text, out dbl);
                tbxStartDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(dbl).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Start: " + ex.Message);
            }
            isprocessing = false;
        }

        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;
            double dbl = 0;
            try
            {
                double.TryParse(tbxTimeStop.Text, out dbl);
                tbxEndDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(dbl).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Stop: " + ex.Message);
            }
            isprocessing = false;
        }

        private void txtLayoutFile_TextChanged(object sender, EventArgs e)
        {
            EE_Calibration.ShowLayoutFileState(txtLayoutFile);
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Applies Shift and Ctrl multi-row toggling to the check boxes after a click.
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }        

        #endregion

        private void lblnCalib_Click(object sender, EventArgs e)
        {

        }

        private void frmCalibVP_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var namedob = sender as Control;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled stops it from going on to the parent form.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Scales the tool strip icons to the font: with a font height of 15 and a vertical margin
        /// of 0, the icons become 22 pixels, since (int)(15 * 1.5) is 22.
        /// </summary>
        public void AddControls()
        {
            try
            {
                var graphics = CreateGraphics();
                var lowerheight = (int)((FontHeight* 1.5)) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(lowerheight, lowerheight);
                Icons.Refresh(this);
                toolStrip1.Height = lowerheight + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        private void frmCali_Load(object sender, EventArgs e)
        {
            // Runs after the handle exists: icons are sized first, then the header checkbox is
            // placed, then the status strip is linked to the diagnostics.
            AddControls();
            SetChkColumn();
            m_diag = IODiagnostic.Instance;
            m_diag.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
        }
        /// <summary>
        /// Widens any column whose header text plus padding would not fit, sizes the Use column for
        /// the header checkbox and places that checkbox on the header. controlHeight is the text
        /// height when it is above 16, otherwise 18.
        /// </summary>
        void SetChkColumn()
        {
            SizeF size;
            int controlHeight;

            int cellPadding = 4;

            // Find the 'Use' column
            var useColumn = dgvData.Columns["ColUse"];

            if (useColumn != null)
            {
                cUseIdx = dgvData.Columns.IndexOf(useColumn);
            }
            // Get the 'Use' column
            var column = dgvData.Columns[cUseIdx] as DataGridViewColumn;

            // Measure the header text
            size = TextRenderer.MeasureText("Use", column.HeaderCell.Style.Font ?? column.InheritedStyle.Font);

            // Calculate control size
            controlHeight = (size.Height > 16) ? (int)size.Height : 18;

            // Ensure padding is consistent
            cellPadding = controlHeight / 2;

            foreach (DataGridViewColumn item in dgvData.Columns)
            {
                size = TextRenderer.MeasureText(item.HeaderText, item.HeaderCell.Style.Font ?? item.InheritedStyle.Font);
                cellPadding = controlHeight;
                if (size.Width + cellPadding > item.Width)
                {
                    item.Width = (int)size.Width + cellPadding;
                }
            }

            // Adjust column width to ensure proper checkbox alignment
            cellPadding = controlHeight;
            // Use is the last column, so size still holds its header measurement: a width of 25
            // with a controlHeight of 18 gives 25 + 18 + 18 = 61.
            column.Width = (int)size.Width + controlHeight + cellPadding;

            // Set the column header alignment to middle left
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;

            // Set header checkbox properties
            headerCheckBox.Size = new Size(controlHeight, controlHeight);
            headerCheckBox.BackColor = Color.Transparent;

            // Position header checkbox correctly
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // Places the box one and a half box widths in from the header cell's right edge and
            // centres it vertically: a cell at X 500, 61 wide, with an 18-pixel box, puts it at X
            // 534.
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);

            // Attach event handlers
            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);

            // Add controls
            dgvData.Controls.Add(headerCheckBox);
            dgvData.CellContentClick += dgvFrames_CellContentClick;
        }

        /// <summary>
        /// Ends any edit first so it is not committed over the new values, then sets every row's
        /// Use to the header box's state.
        /// </summary>
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            dgvData.EndEdit();

            foreach (DataGridViewRow row in dgvData.Rows)
            {
                DataGridViewCheckBoxCell returnBoolCell = row.Cells[cUseIdx] as DataGridViewCheckBoxCell;
                returnBoolCell.Value = headerCheckBox.Checked;
            }
        }

        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Column resizing moves the header cell, so the checkbox is placed again with the same
            // formula.
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }

        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the combine option usable only while auto export is on, as SetControls does at
            // startup.
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        private void groupBox2_Paint(object sender, PaintEventArgs e)
        {
            // Draws the link between auto export and the combine option it controls.
            DependencyElbow.Draw(e.Graphics, chkAutoReport, chkMultiColumn);
        }

        /// <summary>
        /// Picks the export folder with a save dialog: name validation and the file-exists check
        /// are off, a dummy name is given, and the folder of the chosen path is stored in
        /// Calib_Paths[1].
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
                SaveFileDialog1.ValidateNames = false;
                SaveFileDialog1.CheckFileExists = false;
                SaveFileDialog1.CheckPathExists = true;
                // The folder is created when missing so the dialog can open in it.
                if (!Directory.Exists(m_calibration.Calib_Paths[1]))
                {
                    CreateDirectory(m_calibration.Calib_Paths[1]);
                }
                SaveFileDialog1.InitialDirectory = m_calibration.Calib_Paths[1];
                SaveFileDialog1.FileName = "Save Folder";
                if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[1] = Path.GetDirectoryName(SaveFileDialog1.FileName);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Clicking a Use cell in a data row recomputes the header checkbox state from each row's
        /// edited value.
        /// </summary>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                bool isHeaderChecked = true;

                foreach (DataGridViewRow row in dgvData.Rows)
                {
                    // Ensure the cell is valid and contains a boolean value
                    if (row.Cells[cUseIdx].EditedFormattedValue is string s &&
                       !String.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        // Convert the cell value to bool
                        bool isChecked = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out isChecked);
                        if (isChecked)
                            continue;

                        isHeaderChecked = false;
                        break;
                    }
                    isHeaderChecked = false;
                }

                headerCheckBox.Checked = isHeaderChecked;
            }
        }

        #region MY DATE <-> JULIAN TIME MATH
        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter converts the typed calendar start into days straight away.
                UpdateDate(tbxTimeStart, tbxStartDate, true);
            }
        }

        /// <summary>
        /// Converts between a day box and a calendar box in the direction the flag gives. Calendar
        /// to days is the span since the base date, so 36 hours after it gives 1.5. Text that fails
        /// to parse leaves the other box unchanged, and the guard stops the write from echoing
        /// back.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            if (isprocessing) return;
            isprocessing = true;
            try
            {
                if (Calendar2Julian)
                {
                    DateTime dateTime = m_model.JsonInputData.RunControl.Timing.BaseDate;
                    if (DateTime.TryParse(txtCalendar.Text, out dateTime))
                    {
                        txtJulian.Text = dateTime.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays.ToString();
                    }
                }
                else
                {
                    if (double.TryParse(txtJulian.Text, out double dbl))
                    {
                        txtCalendar.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(dbl).ToString(StringConstants.FormatDateTime);
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.LimitedLogger.Log("Error: Invalid Time Options: " + ex.Message);
            }
            isprocessing = false;
        }

        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            // Converts on each keystroke; partial dates that do not parse leave the day box as it
            // was.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            // Same live conversion for the stop date into the stop day box.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            // Converts again when focus leaves, so the day box matches the final text.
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
            // Converts again when focus leaves the end date box, so the stop day box matches the
            // final text.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        #endregion MY DATE <-> JULIAN TIME MATH

    }
}
