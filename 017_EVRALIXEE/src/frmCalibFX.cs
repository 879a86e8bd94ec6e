/*
 * Edits the flux-line comparisons used for model calibration in a grid, sets the time window,
 * labels and export options, and opens the time-series plots and error statistics for them. The
 * constructor works on copies: each station in the model's CalFlux list and the model's
 * Calibration are cloned, and only OK (or Plots, for the Calibration) writes them back to the
 * model. Before plots, reports, inserts or OK, GetControls and dvgData2Stations pull the text
 * boxes, checkboxes and grid cells into the copies. The day boxes and calendar boxes mirror each
 * other through TextChanged handlers that share the isprocessing flag. ReadIniFile and
 * WriteIniFile read and write the plot layout sections, including group numbers and per-group
 * chart layouts, for a frmPlotCalibTS window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using OpenTK.Graphics.OpenGL;
using EVRALIX.Controls;
using System.IO;
using EVRALIX.EE.Rendering;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.RunControl;

namespace EVRALIX.EE
{
    public partial class frmCalibFX : frmBase
    {
        #region fields and properties
        /// <summary>
        /// Owner for modal child dialogs; ReadIniFile also checks whether it is frmMain before
        /// creating a plot window.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model whose CalFlux list and Calibration are replaced by the working copies when OK is
        /// clicked.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Working clone of the model's Calibration; every option on the form is written here
        /// first, and it is only handed to the model by Plots or OK.
        /// </summary>
        protected Calibration m_calibration = null;

        /// <summary>
        /// Session for this dialog; OK sets its Applied flag before committing.
        /// </summary>
        CalibrationDialogSession m_session;
        protected BindingSource m_bs = new BindingSource();
        /// <summary>
        /// Group numbers for the current plot or report, rebuilt by Get_TSGroup or read from the
        /// layout file in ReadIniFile.
        /// </summary>
        protected List<int> m_tsgroups;
        IODiagnostic m_diag;

        /// <summary>
        /// Working copies of the stations bound to the grid; import, undo and resizing replace the
        /// whole list, and each replacement is rebound through BindingdgvData.
        /// </summary>
        protected BindingList<Station> m_CalFlux = new BindingList<Station>();

        string title = "";
        protected int idx = 1;

        /// <summary>
        /// Stations with Use checked, collected by Get_TSGroup and passed to the statistics and
        /// report dialog.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();
        /// <summary>
        /// Checkbox placed over the Use column header by SetChkColumn; clicking it sets Use on
        /// every row.
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();

        // dates - keep updated
        protected double TBegin, TEnd;
        float tolerance;
        /// <summary>
        /// Index of the Use column, found by name in SetChkColumn; it stays 0 until the form has
        /// loaded.
        /// </summary>
        int cUseIdx;

        /// <summary>
        /// Type given to every new station made by Insert or by raising the row count.
        /// </summary>
        EVRALIX.EFDC.ComparisonType CalType = ComparisonType.Flux;

        /// <summary>
        /// Passed by reference to UpdateModelPath in ReadIniFile, which may replace it together
        /// with m_model.
        /// </summary>
        protected EFDC.ModelManager m_manager;
        public ModelManager Manager { get { return m_manager; } set { m_manager = value; } }

        /// <summary>
        /// Re-entrancy flag shared by the day and calendar box handlers: setting one box's text
        /// raises the other's TextChanged, which sees the flag and returns instead of writing back
        /// again.
        /// </summary>
        protected bool isprocessing;
        #endregion

        public frmCalibFX(Form parent, Model model)
        {
            // Must run first, because every later line reads or binds the designer controls, and
            // their TextChanged handlers are already wired when the text boxes are filled below.
            InitializeComponent();
            Icons.Bind(this,
                (btnCopy,  "copy"),
                (btnPaste, "paste"),
                (btnImport,"import"),
                (btnExport,"export"),
                (btnInfo,  "info"));
            Icons.Bind(this,
                (btnInsert, "add-row", IconPalette.Positive),
                (btnDelete, "delete",  IconPalette.Destructive));
            // The lambdas read m_CalFlux and the layout box when the menu runs, so the menu keeps
            // working after the list is replaced by import, undo or resize.
            StationGroups.AddMenu(ColGrp, () => m_CalFlux,
                () => File.Exists(txtLayoutFile.Text));
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;

            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            Timing t;

            // Clone stations before binding for use later in cancels.  Updated are applied with OK click
            foreach (Station ss in m_model.CalFlux)
                m_CalFlux.Add(new Station(ss));

            // The grid binds to the cloned list, so edits made before OK never touch the model's
            // own stations.
            BindingdgvData(m_CalFlux);

            txtCount.Text = m_CalFlux.Count.ToString();
            // The Calibration is cloned too, so Cancel leaves the model's settings as they were.
            m_calibration = Calibration.CloneCalib(m_model.Calibration);
            m_session = new CalibrationDialogSession(this, m_model);

            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;

            t = m_model.JsonInputData.RunControl.Timing;
            // A value of -1 marks an unset time; it falls back to the run's start or end time,
            // e.g. TBegin -1 with StartTime 0 becomes 0.
            if (TBegin == -1d) { TBegin = t.StartTime; }
            if (TEnd == -1d) { TEnd = t.EndTime; }

            // Setting these day boxes raises their TextChanged handlers, which also fill the
            // calendar boxes; the two lines after set the calendar text directly as well.
            tbxTimeStart.Text = TBegin.ToString();
            tbxTimeStop.Text = TEnd.ToString();
            // Calendar text is BaseDate plus the day count, e.g. BaseDate 1 Jan with TBegin 1.5
            // gives 2 Jan at 12:00 in the app's date format.
            tbxStartDate.Text = t.BaseDate.AddDays(TBegin).ToString(StringConstants.FormatDateTime);
            tbxEndDate.Text = t.BaseDate.AddDays(TEnd).ToString(StringConstants.FormatDateTime);

            txtTimeTol.Text = m_calibration.TimeTol.ToString();
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();
            chkReLoad.Checked = m_calibration.ReloadResult;
            chkAutoReport.Checked = m_calibration.isGenExported;
            // Combine Model and Data is only usable while auto export is on;
            // chkAutoReport_CheckedChanged keeps the same rule afterwards.
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            chkMultiColumn.Checked = m_calibration.isMultiColumn;
            chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;
            chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
            chkEntireModel.Checked = m_calibration.isEntireModelSeries;

            // Replaces the designer's CellSelect; this mode can be set because no grid column uses
            // automatic sorting.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            // Slot 4 of LayoutFile holds this form's layout path; GetControls writes the box back
            // there and btnPlots_Click reloads the box from it.
            txtLayoutFile.Text = m_calibration.LayoutFile[4];
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;

            // Load runs after the form is laid out, which SetChkColumn needs to measure and place
            // the header checkbox.
            this.Load += new System.EventHandler(this.frmCali_Load);
        }

        /// <summary>
        /// Sets the layout file and the layout options for loading data, title and y-axes.
        /// </summary>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            // Only the working Calibration changes here; the options reach the model when Plots or
            // OK assigns it.
            txtLayoutFile.Text = filename;
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }
        #region Data selection

        private void BindingdgvData(BindingList<Station> m_stations)
        {
            // The parameter shadows the field of the same name, so the grid is bound to whatever
            // list is passed in.
            BindingSource b = new BindingSource();
            b.DataSource = m_stations;
            // Clearing the source first makes the grid rebind even for the same list; each bind
            // raises DataBindingComplete, which recolours cells and copies IsUsed into Use.
            dgvData.DataSource = null;
            dgvData.DataSource = b;
            dgvData.RefreshEdit();
        }

        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Right-click on any data cell opens the parameter editor for that row.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)//UC combobox MouseDown Right click event.
            {
                // The Group column is skipped, leaving its right-click to the menu
                // StationGroups.AddMenu set up on that column.
                if (e.ColumnIndex == ColGrp.Index) return;

                try
                {
                    // Commits the cell being edited and copies the grid into the stations, so the
                    // editor starts from what the user sees.
                    dgvData.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
                    dvgData2Stations(ref m_CalFlux);

                    // Header clicks give row -1, and rows past the list end have no station to
                    // edit.
                    if (e.RowIndex < 0 || e.RowIndex >= m_CalFlux.Count) return;

                    // A null entry gets a new Station whose edits are not stored in the list.
                    Station st = m_CalFlux[e.RowIndex] as Station ?? new Station();
                    frmCalibParams f = new frmCalibParams(m_model, st, ComparisonType.Flux);

                    Utilities.SetControlCenter(m_parent, f);

                    if (f.ShowDialog(m_parent) == DialogResult.OK)
                    {
                        // After OK the station's parameter code is recomputed and the row
                        // revalidated, so a bad parameter turns pink and clears Use.
                        st.GetViewParametersCode(m_model);  // Fills in the ViewParCode column  
                        ValidatedgvData(e.RowIndex);
                        dgvData.Refresh();
                    }
                }
                catch (System.Exception ex)
                {
                    Sentry.SentrySdk.CaptureException(ex);
                    DialogService.Show($"Error opening station editor: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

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
            // Pastes clipboard text into the grid with the flux column rules.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.Flux);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Grid edits are copied into the stations first, so they survive the list being
            // reshaped by the insert.
            dvgData2Stations(ref m_CalFlux);

            // New rows are flux comparisons with Mult (Z) of 1 and the next free group number; per
            // the button's tooltip the insert copies the selected row above it, or adds a new row
            // at the end when none is selected.
            EE_Calibration.InsertStation(dgvData, m_CalFlux, i => new Station() { Type = CalType, Z = 1d }, StationGroups.Next(m_CalFlux));
            txtCount.Text = m_CalFlux.Count.ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // With no cell selected nothing is deleted.
            if (dgvData.SelectedCells.Count == 0)
                return;
            DataGrid.DeleteEntireRows(dgvData);
            // The count box follows the grid's rows.
            txtCount.Text = dgvData.RowCount.ToString();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                openFileDialog.Title = "Import Calibration Data";
                openFileDialog.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                // FilterIndex counts from 1, so 2 selects the *.EE entry.
                openFileDialog.FilterIndex = 2;
                openFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    using (IniFile fi = new IniFile(openFileDialog.FileName))
                    {
                        // Reads the station count from key nFXCalib in section General, the same
                        // keys btnExport_Click writes, and replaces the working list.
                        m_CalFlux = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nFXCalib", ComparisonType.Flux));
                    }
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog.FileName));
                    // Rebinding shows the imported list and recolours its cells.
                    BindingdgvData(m_CalFlux);
                    txtCount.Text = dgvData.RowCount.ToString();
                }
            }
            catch (Exception exx) { DialogService.Show(exx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }


        private void btnExport_Click(object sender, EventArgs e)
        {
            StreamWriter fo;

            try
            {

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();

                saveFileDialog1.Title = "Export Calibration Data";
                saveFileDialog1.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.FileName = "CalFX_Format.EE";
                saveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);


                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {

                    try
                    {
                        // Writes a General section with the row count, then one entry per station
                        // keyed FXCalib, the layout btnImport_Click reads back.
                        using (fo = new StreamWriter(saveFileDialog1.FileName))
                        {
                            fo.WriteLine("[{0}]", "General");
                            fo.WriteLine("{0}={1}", "nFXCalib", m_CalFlux.Count);

                            // The grid's layer count KC is passed along with the stations.
                            EE_Calibration.Write_EE_File(fo, m_CalFlux.ToList(), m_model.Grid.KC, "FXCalib", ComparisonType.Flux);

                        }

                    }
                    catch (Exception ex)
                    {
                        // Write errors are reported here, and the folder is still stored as the
                        // working folder afterwards.
                        CommonLib.ShowReadWriteFileError(saveFileDialog1.FileName, ex, true);
                    }


                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                }

            }
            catch (Exception exx) { DialogService.Show(exx.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }

        }


        private bool GetTimeStart_Stop()
        {
            // Text that does not parse leaves 0 in the field.
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);

            // Run end in days is start time plus periods times period length in seconds over
            // 86400; e.g. start 0 with 10 periods of 86400 s gives 10.
            double sdate = m_model.JsonInputData.RunControl.Timing.StartTime + m_model.JsonInputData.RunControl.Timing.NumberRefPeriods * m_model.JsonInputData.RunControl.Timing.RefTimePeriod / 86400d;

            // Both times must lie within the run, from start time to that end; otherwise a message
            // is shown and false returned, with the parsed values left in the fields.
            if (TBegin < m_model.JsonInputData.RunControl.Timing.StartTime || TBegin > sdate)
            {
                DialogService.Show("Invalid Time Start!");
                return false;
            }
            if (TEnd < m_model.JsonInputData.RunControl.Timing.StartTime || TEnd > sdate)
            {
                DialogService.Show("Invalid Time Stop!");
                return false;
            }

            return true; ;
        }



        private void btnReport_Click(object sender, EventArgs e)
        {

            // With this flag false, Get_TSGroup takes every station whose Use is checked.
            m_model.isCalViewMenu = false;
            // Pulls the form into m_calibration and the stations, and fills TBegin and TEnd used
            // below.
            GetControls();

            this.Cursor = Cursors.WaitCursor;
            IODiagnostic.Instance.SetText("Loading Calibration Data", true);

            // A menu item sender carries its index in the Tag, taken modulo 10000; Get_TSGroup
            // resets its own idx to 1 on entry.
            int idx = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;

            m_tsgroups = Get_TSGroup(idx);
            // No station with Use checked gives an empty group list, so the report stops here.
            if (m_tsgroups == null || m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                this.Cursor = Cursors.Default;

                return;
            }

            // Statistics cover only m_stations and the TBegin to TEnd window taken by GetControls.
            m_calibration.CalibrationStatistics_FX(EVRALIX.EFDC.ViewLayerFactory.Source, m_model, m_stations, ComparisonType.Flux, false, 0, TBegin, TEnd);
            IODiagnostic.Instance.SetText("", true);
            IODiagnostic.Instance.Done();

            bool[] opts = null;

            frmReportsOpts f = new frmReportsOpts(m_model, m_stations, ComparisonType.Flux, opts);

            this.Cursor = Cursors.Default;

            Utilities.SetControlCenter(this, f);
            // Shown without blocking, so this form stays usable while the report is open.
            f.Show(this);
        }

        private void btnPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;

            GetControls();
            // The working Calibration is handed to the model before plotting, so the plot window
            // reads the current settings; Cancel later leaves it with the model.
            m_model.Calibration = m_calibration;

            Plots_Click(sender, e);

            // The plot window can change LayoutFile slot 4 when a layout is saved or opened, so
            // the box is refreshed from it.
            txtLayoutFile.Text = m_calibration.LayoutFile[4];
        }


        public void Plots_Click(object sender, EventArgs e)
        {
            // Menu item senders give their Tag modulo 10000 as the index, other senders 0; whether
            // the event args are null is passed on as a flag.
            int idx = sender is ToolStripMenuItem ? (int)((sender as ToolStripMenuItem).Tag) % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalFlux.ToList(), ComparisonType.Flux);
        }



        private void GetControls()
        {
            float f = 0;
            // float.TryParse sets the value to 0 on failure, so a bad offset or tolerance is
            // stored as 0.
            float.TryParse(txtTimeOff.Text, out f);

            m_calibration.TimeOffset = f;
            float.TryParse(txtTimeTol.Text, out f);
            m_calibration.TimeTol = f;
            m_calibration.LayoutFile[4] = txtLayoutFile.Text;

            // Its return value is not checked, so the times are stored even when a message
            // reported them out of range.
            GetTimeStart_Stop();
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;
            m_calibration.ReloadResult = chkReLoad.Checked;
            // Also copies the option checkboxes into m_calibration.
            dvgData2Stations(ref m_CalFlux);
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Marked as applied before the copies are written back.
            m_session.Applied = true;
            GetControls();
            m_model.Calibration = m_calibration;
            // The model gets a new List holding the same Station objects the grid edited.
            m_model.CalFlux = m_CalFlux.ToList();

            // Writes the model's layout settings after the new Calibration is in place.
            EE_Calibration.WriteLayoutSettings(m_model);

            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }



        private void ValidatedgvData(int rowIdx)
        {
            // Guards against header rows and rows removed since the event was raised.
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                DataGridViewRow r = dgvData.Rows[rowIdx];

                DataGridViewCell c = r.Cells["ColFile"];
                if (c.Value != null)
                {
                    string f = c.Value.ToString().ToUpper();
                    // A path cell turns pink when it is not blank, not NONE in any case, and names
                    // no existing file; blank and NONE stay white.
                    if (!String.IsNullOrEmpty(f) && f != "NONE" && !File.Exists(f))
                        c.Style.BackColor = Color.LightPink;
                    else
                        c.Style.BackColor = Color.White;
                }

                // The Flux Line cell is checked with the same file-path rule.
                c = r.Cells["ColFXLine"];
                if (c.Value != null)
                {
                    string f = c.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(f) && f != "NONE" && !File.Exists(f))
                        c.Style.BackColor = Color.LightPink;
                    else
                        c.Style.BackColor = Color.White;
                }

                if (r.Cells.Count > 3)
                {
                    int cellEFDC = 0;
                    int EFDCType = 0;
                    int ColW = 0;

                    string param = r.Cells["ColPar"].Value != null ? r.Cells["ColPar"].Value.ToString() : "";
                    // GetParams resolves the Parameter text; a cellEFDC of -999 means it could not
                    // be resolved.
                    EE_Calibration.GetParams(m_model, param, ref cellEFDC, ref EFDCType, ref ColW);

                    if (cellEFDC == -999)
                    {
                        r.Cells["ColPar"].Style.BackColor = Color.LightPink;
                        // An unresolved parameter also clears Use, so that row is left out of
                        // plots and reports.
                        r.Cells["ColUse"].Value = false;
                    }
                    else
                    {
                        r.Cells["ColPar"].Style.BackColor = Color.White;
                    }
                }
            }
        }
        #endregion Data selection

        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Just check some validity...nothing else
            if (e.RowIndex >= 0) ValidatedgvData(e.RowIndex);
        }

        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the new count the same way as leaving the box.
            if (e.KeyCode == Keys.Enter)
                txtCount_Leave(sender, e);
        }


        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            // Column 0 (Name) is not echoed; other cells with a value show it in the status bar
            // and prefill the search box.
            int c = dgvData.CurrentCell != null ? dgvData.CurrentCell.ColumnIndex : -1;

            string s = "";
            if (c > 0)
                if (dgvData.CurrentCell.Value != null)
                {
                    s = dgvData.CurrentCell.Value.ToString();
                    IODiagnostic.Instance.SetText(s, true);
                }

            if (e.Control && e.KeyCode == Keys.U)
            {
                // Ctrl+U discards unsaved grid edits by rebuilding the list from clones of the
                // model's committed stations.
                DialogResult ynres = DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ynres.Equals(DialogResult.Yes))
                {
                    m_CalFlux = new BindingList<Station>(m_model.CalFlux.Select(st => new Station(st)).ToList());
                    BindingdgvData(m_CalFlux);
                    txtCount.Text = m_CalFlux.Count.ToString();
                }
            }
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch f = new frmDataSearch(); bool iffind = false;
                f.strFind = s;
                Utilities.SetControlCenter(m_parent, f);
                if (f.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double findVal = 0;
                    // The search compares numbers: text that does not parse counts as 0 on both
                    // sides.
                    double.TryParse(f.strFind, out findVal);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double cnum = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out cnum);
                                if (cnum == findVal)
                                {
                                    iffind = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    // The break leaves only the column loop, so at most the first
                                    // matching cell in each row is highlighted, and the black
                                    // highlight stays until the grid is rebound.
                                    break;
                                }
                            }
                        }
                    if (iffind == false)
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                }
            }

            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch f = new frmDataSearch();
                f.strFind = s;
                string currentCval = "";
                Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // Search and cell text are both lowercased before matching, so the stored cell
                    // value becomes the lowercased text with the replacement in place.
                    s = f.strFind.ToLower();
                    if (!string.IsNullOrEmpty(s))
                    {
                        for (int i = 0; i < dgvData.Rows.Count; i++)
                            for (int j = 0; j < dgvData.ColumnCount; j++)
                            {
                                if (dgvData.Rows[i].Cells[j].Value != null)
                                {
                                    currentCval = dgvData.Rows[i].Cells[j].Value.ToString().ToLower();
                                    if (currentCval.Contains(s))
                                    {
                                        dgvData.Rows[i].Cells[j].Value = currentCval.Replace(s, f.strReplace);
                                        // Without replace-all, only the first matching cell in
                                        // each row is changed.
                                        if (!f.replaceAll)
                                            break;
                                    }

                                }
                            }
                    }
                }
            }
        }

        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Detached while cells are coloured and Use values written, so those writes do not run
            // ValidatedgvData for each row; it is attached again at the end.
            dgvData.CellValueChanged -= new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);

            // Stops at the shorter of grid rows and stations.
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalFlux.Count; i++)
            {
                DataGridViewRow r = dgvData.Rows[i];

                DataGridViewCell c = r.Cells["ColFile"];
                if (c.Value != null)
                {
                    string f = c.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(f) && f != "NONE" && !File.Exists(f))
                        c.Style.BackColor = Color.LightPink;
                    else
                        c.Style.BackColor = Color.White;
                }

                c = r.Cells["ColFXLine"];
                if (c.Value != null)
                {
                    string f = c.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(f) && f != "NONE" && !File.Exists(f))
                        c.Style.BackColor = Color.LightPink;
                    else
                        c.Style.BackColor = Color.White;
                }

                // A parameter that fails CheckParameters is shown pink; unlike ValidatedgvData,
                // Use is not cleared here.
                if (!m_CalFlux[i].CheckParameters(m_model, false))
                    r.Cells["ColPar"].Style.BackColor = Color.LightPink;

                // Use is bound to IsUse, so the checkbox is set from IsUsed explicitly.
                r.Cells["ColUse"].Value = m_CalFlux[i].IsUsed;
            }
            dgvData.CellValueChanged += new DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
        }

        private bool GetCellCheckbox(DataGridViewRow row)
        {
            // Null or blank reads as false, "True"/"False" parse in any case, and any other text
            // gives false.
            if (row.Cells["ColUse"].Value != null && !String.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool b = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out b);
                return b;
            }
            else
                return false;
        }

        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            // Grid rows and stations are paired by index, up to the shorter of the two.
            for (int i = 0; i < dgvData.Rows.Count && i < stations.Count; i++)
            {
                DataGridViewRow r = dgvData.Rows[i];
                if (r.Cells["ColUse"].Value != null)
                    stations[i].IsUsed = Parse.ParseBool(r.Cells["ColUse"].Value.ToString(), false, String.Empty);

                // This assignment is the one kept; null or unparsable cells give false.
                stations[i].IsUsed = GetCellCheckbox(r);

                // Resolves the row's ViewParID into the station's parameter fields, using the
                // existing-extraction setting.
                EE_Calibration.GetParams(m_model, stations[i], ComparisonType.Flux, stations[i].ViewParID, chkLoadExistingTS.Checked);

                // A station left with ParID 0 falls back to the STRESS parameter.
                if (stations[i].ParID == 0)
                {
                    stations[i].VarID = Parameters.STRESS;
                    stations[i].Parameter = m_model.GetParameter(Parameters.STRESS);
                }
            }

            // Each grid sync also copies the export and series options, so callers get them stored
            // in m_calibration as well.
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;


            txtCount.Text = stations.Count.ToString();
        }
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            // Using a simple boolean flag to avoid recursive calls...a simple hack.
            if (isprocessing) return;
            // Marks the update so the calendar box's TextChanged does not convert back into this
            // box.
            isprocessing = true;

            double result = 0;
            try
            {
                // Unparsable text gives 0 days, which shows BaseDate itself.
                double.TryParse(tbxTimeStart.Text, out result);
                tbxStartDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(result).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                // AddDays throws for results outside DateTime's range; that is logged and the
                // calendar box is left unchanged.
                LimitedLogger.Log($"Error: Invalid Time Start: {ex.Message}");
            }

            isprocessing = false;
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData, null);
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Indexes of Parameter, Filter, Mult and Group, the cells that must hold numbers.
            int[] iNumColumns = { 3, 4, 5, 6 };

            // When the numeric check returns true the error is cancelled and the grid's default
            // error dialog is not shown.
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, iNumColumns, false))
                e.Cancel = true;
        }
        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            // Using a simple boolean flag to avoid recursive calls...a simple hack.
            if (isprocessing) return;
            // Same guard as the start box, with the stop time driving the end calendar box.
            isprocessing = true;

            double result = 0;
            try
            {
                double.TryParse(tbxTimeStop.Text, out result);
                tbxEndDate.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(result).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception ex)
            {
                LimitedLogger.Log($"Error: Invalid Time Stop: {ex.Message}");
            }

            isprocessing = false;

        }
        /// <summary>
        /// Following the settings in the layout Ini file
        /// m_calibration.TSbyRow;
        /// m_calibration.LayoutOpts[(int)LayoutBase.LayoutOption.Annotation]
        /// m_calibration.LayoutOpts[(int)LayoutBase.LayoutOption.Series]
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        /// <param name="layout"></param>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            // Lookup order: the given section, then ChartLayout, then the fallback below.
            Dictionary<string, string> s = new Dictionary<string, string>();
            // First check to see if the old way....with knowing the station name...e.g. Station_1

            if (fi.ReadSection(Section).Count > 0)
                chart.ReadIniFile(fi, Section, layoutOpts);
            else if (fi.ReadSection("ChartLayout").Count > 0)
                chart.ReadIniFile(fi, "ChartLayout", layoutOpts);
            else
            {
                // When neither section has entries, nothing is read and the chart keeps its
                // current layout.
                s = fi.ReadSection(Section);
                if (s.Count <= 0)
                    Section = String.Format(Section + "_{0}", 1);

                if (s.Count > 0)
                    chart.ReadIniFile(fi, Section, layoutOpts);
            }

        }

        /// <param name="fi"></param>
        /// <param name="Section"></param>
        /// <param name="sender"></param>
        /// <param name="layoutOpts">
        /// [0] - MakeChart
        /// [1] - LoadLayout
        /// [2] - ResetLayout
        /// [3] - LoadPlot
        /// [4] - LoadAxisLabelandAnnotation
        /// [5] - LoadTickMarks
        /// [6] - LoadAxesScales
        /// [7] - LoadSeries
        /// [8] - LoadTitle
        /// </param>
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts = null)
        {
            // Name of the section part used at the end to restore the form's controls.
            string mainSection = "Form";  // This layout has moved to the parent layout file - leave this here so users can use this .cfx and old .ini
            // Only layoutOpts slots 1, 7 and 8 are read directly; the whole array is passed on to
            // the chart readers.
            bool isLoadPlot = layoutOpts[1];
            bool isLoadTS = layoutOpts[7];
            bool isLoadTitle = layoutOpts[8];

            // UpdateModelPath may replace m_model and m_manager; when it does, unset times (-1)
            // become the run's start and end and the form's time fields follow.
            if (EE_Calibration.UpdateModelPath(fi, Section, isLoadPlot, ref m_manager, ref m_model))
            {
                this.Text = this.ToString();

                if (m_calibration.TBegin == -1d)
                    m_calibration.TBegin = m_model.JsonInputData.RunControl.Timing.StartTime;
                if (m_calibration.TEnd == -1d)
                    m_calibration.TEnd = m_model.JsonInputData.RunControl.Timing.EndTime;

                this.TBegin = m_calibration.TBegin;
                this.TEnd = m_calibration.TEnd;
            }

            frmPlotCalibTS f;

            // A new plot window is built when the sender is not one and the parent is frmMain;
            // otherwise the sender itself is used.
            if (sender is frmPlotCalibTS == false && m_parent is frmMain)
                f = new frmPlotCalibTS(m_parent, m_model, (m_parent as frmMain).Manager);
            else
                f = sender as frmPlotCalibTS;

            f.Calitype = ComparisonType.Flux;

            int nGroups = 0;
            bool ai = false;
            ai = fi.ReadBoolean(Section, "ShowAllStation", ai);
            // Shared chart list that holds one chart per group.
            List<EFDCChart> cc = TS_General.CalFX;
            nGroups = fi.ReadInteger(Section, "nGroups", nGroups);

            // Starts with nGroups zeros, filled from the Group_i keys when plots are loaded.
            if (nGroups >= 1)
                m_tsgroups = new int[nGroups].ToList();
            else
                m_tsgroups = new List<int>(); ;

            // The plot window's group index is used only when it falls inside the group list;
            // otherwise chart 0.
            int iidx = f.GroupIdx >= 0 && f.GroupIdx < m_tsgroups.Count ? f.GroupIdx : 0;
            if (isLoadPlot)
            {
                string ext = Path.GetExtension(fi.FileName).ToLower();
                // If the user selects new file, the extracted file has not been asked for. False: the Open Save Layout doesn't carry the Extracted file name
                if (ext != ".tsl" && ext != ".vpl") // EEViewer has not that option
                    EE_Calibration.BindCalibData(f, m_CalFlux.ToList(), null, isLoadTS);

                // With more than one group, each group gets a new chart appended to the shared
                // list, its number read from Group_i (default i) and its layout read into cc[i-1].
                if (nGroups > 1)
                {
                    f.SharedLayout = EE_Calibration.ReadSharedLayout(fi, Section, layoutOpts);
                    for (int i = 1; i <= m_tsgroups.Count; i++)
                    {
                        EFDCChart ch = new EFDCChart();
                        if (m_parent is frmMain)
                            ch.PostPaint += DemoWatermark.DrawWaterMark;
                        // Reading Groups
                        m_tsgroups[i - 1] = fi.ReadInteger(Section, String.Format("Group_{0}", i), i);
                        cc.Add(ch);
                        EE_Calibration.ReadStationLayout(fi, Section, m_tsgroups[i - 1], cc[i - 1], layoutOpts);
                    }
                }
                else
                    ReadLayout(fi, cc[iidx], Section, layoutOpts);
            }
            else
                if (nGroups >= 1)
                EE_Calibration.ReadStationLayout(fi, Section, f.GroupNumber(iidx), cc[iidx], layoutOpts);
            else
                ReadLayout(fi, cc[iidx], Section, layoutOpts);

            // Copies the chart picked by iidx into the window's own chart.
            f.EFDC_Chart.ApplyLayoutByRole(TS_General.CalFX[iidx], true, false, false, false, false);

            // Restores the plot window's control state from the Form.CTL entries of the section.
            fi.ReadControl(f, Section, mainSection + ".CTL", isLoadTS, isLoadTitle);

        }


        private void frmCalibFX_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmCalibFX_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marks the request handled so Windows Forms does not run its default help as well.
            hlpevent.Handled = true;
        }
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Groups, bool isAsk = false)
        {
            // Section header followed by the model's run ID and folder, then the form's control
            // state under Form.
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("ModelID={0}", m_model.RunID);
            fo.WriteLine("ModelPath={0}", m_model.originalFolder);

            IniWriter.WriteControl(fo, "Form", parent);

            int i = 0;
            fo.WriteLine("ShowAllStation={0}", true);
            List<EFDCChart> cc = TS_General.CalFX;

            // The parent must be a frmPlotCalibTS; its group index picks which shared chart
            // receives its current chart.
            int iidx = (parent as frmPlotCalibTS).GroupIdx;

            cc[iidx].Set_Properties((parent as frmPlotCalibTS).EFDC_Chart, true, false, false, false, true, false);
            // The extension comes from the file behind the writer; a .tsl file gets only the
            // single chart, while other files get nGroups, Group_i keys and per-group layouts,
            // which ReadIniFile reads back.
            if (Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower() != ".tsl")  // EEViewer should write only one Chart
            {
                fo.WriteLine("nGroups={0}", Groups.Count);
                for (i = 1; i <= Groups.Count; i++)
                {
                    fo.WriteLine("Group_{0}={1}", i, Groups[i - 1]);
                }


                EE_Calibration.WriteStationLayouts(fo, Section, cc, Groups, (parent as frmPlotCalibTS)?.SharedLayout);
            }
            else
            {
                EE_Calibration.WriteSinglePlotLayout(fo, Section, (parent as frmPlotCalibTS).EFDC_Chart);
            }

        }

        private void btnInfo_Click(object sender, EventArgs e)
        {

            frmReport f2 = new frmReport("Help");

            f2.Size = new System.Drawing.Size(450, 700);
            f2.LoadFile(EVRALIX.Controls.frmReport.DocPath("HelpCalib.htm"));
            f2.Show();
        }

        private void txtCount_Leave(object sender, EventArgs e)
        {
            // Numbers for new rows start at the next free group and rise by one per row, e.g. Next
            // returning 3 and two added rows gives groups 3 and 4.
            int group = StationGroups.Next(m_CalFlux);
            BindingList<Station> stations = EE_Calibration.ResizeStations(txtCount, m_CalFlux, i => new Station()
            {
                Type = CalType,
                Z = 1d,
                GrpID = group++
            });
            // A null result leaves the list and grid as they were.
            if (stations == null)
                return;
            m_CalFlux = stations;
            BindingdgvData(m_CalFlux);
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the layout settings dialog filtered to .cfx files.
                LayoutSettings.ShowDialog(this, m_model, "CalFX_Layout (*.cfx)|*.cfx", true);

            }
            catch (System.Exception ex) { DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
        {
            // Only the day boxes are disabled; the calendar boxes stay editable.
            tbxTimeStart.Enabled = !chkEntireModel.Checked;
            tbxTimeStop.Enabled = !chkEntireModel.Checked;
        }

        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            // Same dependency the constructor sets from the saved options.
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        private void groupBox2_Paint(object sender, PaintEventArgs e)
        {
            DependencyElbow.Draw(e.Graphics, chkAutoReport, chkMultiColumn);
        }

        private void txtTimeOff_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtLayoutFile_TextChanged(object sender, EventArgs e)
        {
            // Pink whenever no file exists at the path, including when the box is blank.
            if (File.Exists(txtLayoutFile.Text))
                txtLayoutFile.BackColor = Color.White;
            else
                txtLayoutFile.BackColor = Color.LightPink;
        }

        /// <summary>
        /// Select a pile of check boxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Extends checkbox ticks across a Shift or Ctrl selection.
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {

        }


        private List<int> Get_TSGroup(int idx)
        {
            // Both lists are rebuilt on each call.
            m_tsgroups = new List<int>();
            m_stations = new List<Station>();
            foreach (Station ss in m_CalFlux.ToList())
            {
                // With Reload checked, each station's loaded flags are cleared so the next plot or
                // report reads them from disk; unchecked, the flags stay as they are.
                ss.IsModelLoaded = !chkReLoad.Checked && ss.IsModelLoaded;
                ss.IsDataLoaded = !chkReLoad.Checked && ss.IsDataLoaded;
                ss.IsFluxLoaded = !chkReLoad.Checked && ss.IsFluxLoaded;
            }

            // idx is set to 1 here, so when isCalViewMenu is set the second case below runs: group
            // 1 and the first station, which is marked used.
            idx = 1;
            if (!m_model.isCalViewMenu)
            {
                // Distinct group numbers of used stations in list order, e.g. used stations in
                // groups 2, 2 and 5 give [2, 5].
                m_tsgroups = m_CalFlux.Where(s => s.IsUsed == true).Select(s => s.GrpID).Distinct().ToList();
                m_stations = m_CalFlux.Where(s => s.IsUsed == true).ToList();
            }
            else
            {
                m_tsgroups = new List<int>();

                if (idx == 0)
                {
                    m_tsgroups = m_CalFlux.Where(s => s.IsUsed == true).Select(s => s.GrpID).Distinct().ToList();
                    m_stations = m_CalFlux.Where(s => s.IsUsed == true).ToList();
                    idx = 1;
                }
                else if (idx > 0 || idx < m_CalFlux.Count)
                {
                    m_tsgroups.Add(idx);
                    m_CalFlux[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalFlux[idx - 1]);
                }
                else if (idx < 0 || idx > m_CalFlux.Count)
                {
                    idx = 1;
                    m_tsgroups.Add(idx);
                    m_CalFlux[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalFlux[idx - 1]);
                }
            }

            return m_tsgroups;
        }
        #region Winding form
        private void frmCali_Load(object sender, EventArgs e)
        {
            // Toolbar icons are sized, then the Use header checkbox is built, and status text and
            // progress are routed to this form's status strip.
            AddControls();
            SetChkColumn();
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar, true);

        }
        public void AddControls()
        {
            try
            {

                Graphics g = this.CreateGraphics();
                // Icon size is one and a half font heights minus the toolbar's vertical margin,
                // e.g. FontHeight 15 with margin 2 gives 20.
                int iconSize = (int)((this.FontHeight) * 1.5) - toolStrip1.Margin.Vertical;

                toolStrip1.ImageScalingSize = new System.Drawing.Size(iconSize, iconSize);

                EVRALIX.Common.Graphics.Icons.Refresh(this);

                toolStrip1.Height = iconSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;

            }
            catch (System.Exception ex)
            {
                // Errors are only reported, so the form still opens with the designer's toolbar
                // size.
                Sentry.SentrySdk.CaptureException(ex);
            }
        }


        private void SetChkColumn()
        {
            SizeF sz;

            int iSizeCheckbox;

            int spaceTopBottom = 4;

            // Looked up by name; if missing, cUseIdx keeps its previous value.
            var iUseColumn = dgvData.Columns["ColUse"];
            if (iUseColumn != null)
            {
                cUseIdx = dgvData.Columns.IndexOf(iUseColumn);
            }

            var column = dgvData.Columns[cUseIdx];

            // Measure the width required for the Use column header text
            sz = TextRenderer.MeasureText("Use", column.HeaderCell.Style.Font ?? column.InheritedStyle.Font);

            // Get the width of the "checkbox"
            iSizeCheckbox = (sz.Height > 16) ? (int)sz.Height : 18;

            // Calculate space to give the width of "checkbox"
            spaceTopBottom = iSizeCheckbox / 2;

            // Widens any column narrower than its header text plus one checkbox width.
            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                sz = TextRenderer.MeasureText(col.HeaderText, col.HeaderCell.Style.Font ?? col.InheritedStyle.Font);

                spaceTopBottom = iSizeCheckbox;

                if (sz.Width + (spaceTopBottom) > col.Width)
                {
                    col.Width = (int)sz.Width + (spaceTopBottom);
                }
            }

            spaceTopBottom = iSizeCheckbox;

            // After the loop sz holds the last column's header, which is Use, so that column gets
            // text width plus two checkbox widths, e.g. 26 + 18 + 18 = 62.
            column.Width = (int)sz.Width + iSizeCheckbox + spaceTopBottom;

            // Align the chkUse column to the middle.
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

            //Add a CheckBox to the HeaderCell of the DataGridView
            headerCheckBox.Size = new Size(iSizeCheckbox, iSizeCheckbox);
            // Size is set above; position comes next from the header cell's display rectangle.
            headerCheckBox.BackColor = Color.Transparent;

            // Get the column header cell. column is the column object of the DataGridView on which you want to add a check box.
            Rectangle headerCellLocation = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);

            // Change the location of the CheckBox to make it stay on the header corner even when the Datagridview is scrolled to the right.
            headerCheckBox.Location = new Point(headerCellLocation.X + (int)(headerCellLocation.Width) - headerCheckBox.Size.Width * 3 / 2, headerCellLocation.Y + headerCellLocation.Height / 2 - headerCheckBox.Size.Height / 2);

            // Change the column CheckBoxes to sync the check sign of CheckboxHeader while they're clicked.
            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);

            // Assign Click event to the headerCheckBox
            ToolTip toolTipCheckAll = new ToolTip();
            toolTipCheckAll.SetToolTip(headerCheckBox, "Use All");

            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);

            // Add the CheckBox into the DataGridView
            dgvData.Controls.Add(headerCheckBox);

            // Keeps the header checkbox in step when a row's Use cell is clicked.
            dgvData.CellContentClick += new DataGridViewCellEventHandler(dgvFrames_CellContentClick);
        }

        private void HeaderCheckBox_Clicked(Object sender, EventArgs e)
        {
            // Ends the current edit first, so an open cell edit does not overwrite the values set
            // below.
            dgvData.EndEdit();

            foreach (DataGridViewRow row in dgvData.Rows)
            {
                // Each write raises CellValueChanged, which revalidates that row.
                DataGridViewCheckBoxCell cell = row.Cells[cUseIdx] as DataGridViewCheckBoxCell;

                cell.Value = headerCheckBox.Checked;
            }
        }

        private void dgvFrames_ColumnWidthChanged(Object sender, DataGridViewColumnEventArgs e)
        {
            // Same placement formula as SetChkColumn: 1.5 box widths in from the header's right
            // edge, centred vertically.
            Rectangle headerCellLocation = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // Change the location of the CheckBox to make it stay on the header corner even when the Datagridview is scrolled to the right.
            headerCheckBox.Location = new Point(headerCellLocation.X + (int)(headerCellLocation.Width) - headerCheckBox.Size.Width * 3 / 2, headerCellLocation.Y + headerCellLocation.Height / 2 - headerCheckBox.Size.Height / 2);
            // Redraw the header cell.
            dgvData.Invalidate();
        }

        #endregion


        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {

                // A save dialog serves as a folder picker: the name is a placeholder and only the
                // chosen directory is stored.
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.ValidateNames = false;
                saveFileDialog.CheckFileExists = false;
                saveFileDialog.CheckPathExists = true;
                // The folder is created if missing so the dialog can open in it.
                if (!Directory.Exists(m_calibration.Calib_Paths[1]))
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[1]);

                saveFileDialog.InitialDirectory = m_calibration.Calib_Paths[1];
                saveFileDialog.FileName = "Save Folder";


                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Slot 1 of Calib_Paths is the extraction export folder.
                    m_calibration.Calib_Paths[1] = Path.GetDirectoryName(saveFileDialog.FileName);
                }


            }
            catch (System.Exception ex) { DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();

                // Same folder-picker approach with an open dialog, storing into slot 3 of
                // Calib_Paths.
                openFileDialog.ValidateNames = false;
                openFileDialog.CheckFileExists = false;
                openFileDialog.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[3]))
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[3]);

                openFileDialog.InitialDirectory = m_calibration.Calib_Paths[3];
                openFileDialog.FileName = "Save Folder";


                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[3] = Path.GetDirectoryName(openFileDialog.FileName);
                }


            }
            catch (System.Exception ex) { DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Check to make sure the cell clicked is the cell containing the CheckBox
            if (e.ColumnIndex == cUseIdx && e.RowIndex >= 0)
            {
                bool bHeaderChecked = true;
                foreach (DataGridViewRow row in dgvData.Rows)
                {
                    // If any of the CheckBoxes are unchecked, set
                    // boolean to false.
                    // Check for null first.
                    if (row.Cells[cUseIdx].EditedFormattedValue != null && !string.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool b = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out b);
                        if (b == true)
                            continue;
                        bHeaderChecked = false;
                        break;
                    }
                    // Else set boolean to false, break and
                    // exit the loop.
                    else
                    {
                        bHeaderChecked = false;
                        break;
                    }
                }
                // Checked only when every row is checked; with no rows it becomes checked.
                headerCheckBox.Checked = bHeaderChecked;
            }
        }

        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {

            // Enter converts the calendar text into the day box without leaving the field.
            if (e.KeyCode == Keys.Enter)
                UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxStartDate_Leave(object sender, EventArgs e)
        {
            // Leaving the box repeats the conversion.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            // Using a simple boolean flag to avoid recursive calls...a simple hack.
            if (isprocessing) return;
            // Writing the day box below raises its TextChanged, which sees the flag and does not
            // write back to the calendar box.
            isprocessing = true;

            try
            {
                if (Calendar2Julian == true)
                {
                    DateTime val = m_model.JsonInputData.RunControl.Timing.BaseDate;
                    // The day value is the time since BaseDate, e.g. BaseDate 1 Jan and 3 Jan
                    // 06:00 give 2.25; text that does not parse leaves the day box unchanged.
                    if (DateTime.TryParse(txtCalendar.Text, out val))
                        txtJulian.Text = val.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays.ToString();
                }
                else
                {
                    double d = 0;
                    if (double.TryParse(txtJulian.Text, out d))
                        txtCalendar.Text = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(d).ToString(StringConstants.FormatDateTime);
                }
            }
            catch (Exception ex)
            {
                // Conversion errors are logged, and the flag is cleared after either path.
                LimitedLogger.Log($"Error: Invalid Time Options: {ex.Message}");
            }

            isprocessing = false;


        }

        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the day box updates whenever the partial text happens to
            // parse as a date.
            UpdateDate(tbxTimeStart, tbxStartDate, true);
        }

        private void tbxEndDate_TextChanged(object sender, EventArgs e)
        {
            // The end calendar box drives the stop day box the same way.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxEndDate_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter converts the end calendar text into the stop day box.
            if (e.KeyCode == Keys.Enter)
                UpdateDate(tbxTimeStop, tbxEndDate, true);
        }

        private void tbxEndDate_Leave(object sender, EventArgs e)
        {
            // Leaving the end box repeats the conversion.
            UpdateDate(tbxTimeStop, tbxEndDate, true);
        }
    }

}
