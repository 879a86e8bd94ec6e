/*
 * Runs a dialog where the user edits a list of cruise comparison stations and the calibration
 * settings used to plot them against model results. The constructor builds working Station objects
 * from the model's list into m_CalTrack, which is bound to the grid, and edits a clone of the
 * model's Calibration. Before export, plotting, reporting or saving, dvgData2Stations copies the
 * grid's check boxes back into those stations and resolves each parameter code again. OK writes
 * the list, the settings and the layout settings back to the model; line and profile plots also
 * hand the working calibration to the model first. ReadIniFile and WriteIniFile move plot layouts
 * between INI sections and the chart lists in TS_General.CalCR and TS_General.CalCRP.
 */
#region Using Directives

using EVRALIX.EFDC;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;


using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Graphics;
using EVRALIX.Controls;
using EVRALIX.EE;

#endregion
namespace EVRALIX.EE
{
    public partial class frmCalibTrack : frmBase
    {

        /// <summary>
        /// Owner form used to centre and own the child dialogs; ReadIniFile also casts it to
        /// frmMain to get the model manager.
        /// </summary>
        protected System.Windows.Forms.Form m_parent;
        protected BindingSource m_bs = new System.Windows.Forms.BindingSource();
        protected EVRALIX.EFDC.Model m_model;
        protected Int32 idx;
        protected BindingList<Station> m_CalTrack = new BindingList<Station>(); // must be a BindingList can not be List!! 
        protected String m_filenotfound = "The cruise track file does not exist.";
        /// <summary>
        /// Group list for plots and reports: station IDs from Get_TSGroup, or nGroups zeros set by
        /// ReadIniFile.
        /// </summary>
        protected List<int> m_tsgroups;
        protected EVRALIX.Common.IODiagnostic m_diag;
        /// <summary>
        /// Exposed through Manager and passed by ref to EE_Calibration.UpdateModelPath, which can
        /// replace it.
        /// </summary>
        protected EVRALIX.EFDC.ModelManager m_manager;
        /// <summary>
        /// Stations that Get_TSGroup selected for the error report; this list is also the one
        /// handed to the statistics step and to frmReportsOpts.
        /// </summary>
        protected List<Station> m_stations = new List<Station>();
        /// <summary>
        /// Built from the model; btnReport_Click loads the cruise station file into it, when that
        /// file exists, before the statistics run.
        /// </summary>
        protected EVRALIX.EFDC.Cruise m_cruise;
        /// <summary>
        /// Working copy of the model's calibration settings. Changes are kept here until OK or a
        /// plot button assigns it to the model, so Cancel alone discards them.
        /// </summary>
        protected EVRALIX.EFDC.Calibration m_calibration;
        /// <summary>
        /// Marked Applied only by btnOK_Click.
        /// </summary>
        private CalibrationDialogSession m_session;
        private bool CrProfile;
        /// <summary>
        /// Grid index of the Use column. SetChkColumn sets it, and it stays 0 if no column is named
        /// ColUse.
        /// </summary>
        private int cUseIdx;

        /// <summary>
        /// "Use All" check box that SetChkColumn places inside the Use column header; it is moved
        /// again each time a column width changes.
        /// </summary>
        protected System.Windows.Forms.CheckBox headerCheckBox = new CheckBox();

        // Parameter selections made per station in the in-grid parameter dialog.
        private readonly Dictionary<Station, string> m_paramsSetInDialog = new Dictionary<Station, string>();

        /// <summary>
        /// Lets the caller supply or read the model manager that ReadIniFile may update.
        /// </summary>
        public ModelManager Manager
        {
            get
            {
                return m_manager;
            }
            set
            {
                m_manager = value;
            }
        }

        /// <summary>
        /// Sets up icons first, then the working state: a cloned calibration and new Station
        /// objects built from the model's CalTrack list. The grid is bound to those objects, so
        /// edits reach the model only through the assignments made in btnOK_Click or before
        /// plotting.
        /// </summary>
        public frmCalibTrack(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model)
        {

            InitializeComponent();
            Icons.Bind(this,
                (btnCopy, "copy"), (btnPaste, "paste"),
                (btnImport, "import"), (btnExport, "export"),
                (btnInfo, "info"));
            Icons.Bind(this,
                (btnInsert, "add-row", IconPalette.Positive),
                (btnDelete, "delete", IconPalette.Destructive));
            Icons.ApplyDialogIcon(this);

            this.m_parent = parent;
            m_model = model;
            m_cruise = new EVRALIX.EFDC.Cruise(model);
            m_calibration = EVRALIX.EFDC.Calibration.CloneCalib(this.m_model.Calibration);
            m_session = new CalibrationDialogSession(this, m_model);

            // The grid shows only the designer columns, each linked to a station property by
            // DataPropertyName.
            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";
            foreach (Station st in m_model.CalTrack)
            {
                m_CalTrack.Add(new Station(st));
            }
            dgvData.DataSource = m_CalTrack;

            txtCount.Text = m_CalTrack.Count.ToString();
            txtTimeTol.Text = this.m_calibration.TimeTol.ToString();
            txtCruiseStation.Text = m_calibration.CalTrackStationFile;
            // This overrides the designer's CellSelect mode. Header selection needs every column
            // to be non-sortable, which the designer sets on the text columns.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            // Both layout boxes show the same slot 5 of LayoutFile, matching the tooltip that line
            // and profile plots share one layout setting.
            txtCRLayout.Text = m_calibration.LayoutFile[5];
            txtCRPLayout.Text = m_calibration.LayoutFile[5];
            chkReLoad.Checked = m_calibration.ReloadResult;

            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
            // Header check box placement and toolbar sizing are deferred to Load, when the grid
            // columns exist and can be measured.
            this.Load += frmCali_Load;
        }

        /// <summary>
        /// Puts the chosen layout file into the line box when isCRLine is true, otherwise into the
        /// profile box. It then stores LoadData, LoadTitle and ignoreYaxes in LayoutOpts slots 0, 1
        /// and 2.
        /// </summary>
        public void GetLayout(bool isCRLine, string filename, bool LoadData = false, bool isLocation = true, bool isShow = true, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            if (isCRLine)
            {
                this.txtCRLayout.Text = filename;
            }
            else
            {
                this.txtCRPLayout.Text = filename;
            }
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }

        /// <summary>
        /// Rebinds the grid to a new list through a fresh BindingSource. Clearing DataSource first
        /// makes the grid drop the old binding, and the rebind raises DataBindingComplete, which
        /// refills the check cells from the stations.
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
        /// A right click opens the parameter dialog for that row's station. Pending edits are
        /// committed and copied into the stations first, so the dialog sees the current check
        /// boxes.
        /// </summary>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {

                dgvData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                dvgData2Stations(ref m_CalTrack);

                // The row check runs after the sync because a click on a header row reports index
                // -1.
                if (e.RowIndex < 0 || e.RowIndex >= m_CalTrack.Count)
                    return;

                var s = m_CalTrack[e.RowIndex];
                if (s == null)
                {
                    s = new Station(0);
                    s.Type = ComparisonType.EECruiseCalib;
                }

                frmCalibParams frm = new frmCalibParams(m_model, s, ComparisonType.EECruiseCalib);
                EVRALIX.Common.Utilities.SetControlCenter(this.m_parent, frm);
                if (frm.ShowDialog(this.m_parent) == DialogResult.OK)
                {
                    // Once the dialog returns OK, the chosen parameter's code is stored in
                    // ViewParID and recorded in m_paramsSetInDialog. This keeps dvgData2Stations
                    // from resolving it again from the cell text and overwriting the choice.
                    s.GetViewParametersCode(m_model);
                    m_paramsSetInDialog[s] = s.ViewParID;
                    ValidatedgvData(e.RowIndex);
                    dgvData.Refresh();
                }
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Draws the row number in the row header, under the "No." label set on the top-left
            // cell.
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }
        private void btnPaste_Click(object sender, EventArgs e)
        {
            // Pasting goes through the cruise-calibration paste routine, so values land in the
            // columns of this comparison type.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.EECruiseCalib);
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Grid check boxes are copied into the stations before the insert, so a row copied by
            // the insert carries its current Use, USGS and Average state.
            dvgData2Stations(ref m_CalTrack);
            EE_Calibration.InsertStation(dgvData, m_CalTrack, NewStation, null);
            txtCount.Text = m_CalTrack.Count.ToString();
        }

        /// <summary>
        /// Removes the selected rows through the grid and then reads the count back from the grid.
        /// At least one selected cell is required.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0) return;
            DataGrid.DeleteEntireRows(dgvData);
            txtCount.Text = dgvData.RowCount.ToString();
        }

        /// <summary>
        /// Replaces the whole station list with the one read from an EE file, using the count key
        /// nCRCalib in the General section. The cruise station file path comes from the same file.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Import Calibration Data";
                ofd.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                // Filter indices are 1-based, so 2 selects the "*.EE" entry.
                ofd.FilterIndex = 2;
                ofd.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    using (EVRALIX.Common.SystemHelpers.IniFile fi = new EVRALIX.Common.SystemHelpers.IniFile(ofd.FileName))
                    {
                        m_CalTrack = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nCRCalib", ComparisonType.EECruiseCalib));
                        m_calibration.CalTrackStationFile = fi.ReadString("General", "CalTrackStation", "");
                        txtCruiseStation.Text = m_calibration.CalTrackStationFile;

                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(ofd.FileName));
                        // The new list is rebound to the grid, which also refills the check cells
                        // from the imported flags.
                        BindingdgvData(this.m_CalTrack);

                        txtCount.Text = dgvData.RowCount.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the current stations to an EE file in the layout that btnImport_Click reads back:
        /// a General section with nCRCalib set to the station count, followed by the station
        /// entries. The grid's layer count KC is passed to the writer.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Export Calibration Data";
                sfd.Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*";
                sfd.FilterIndex = 2;
                sfd.FileName = "CalCR_Format.EE";
                sfd.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder(m_model.AnalysisPath);

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        // Commits the open cell edit and copies the grid state into the stations
                        // so the file matches what is on screen.
                        dgvData.CommitEdit(DataGridViewDataErrorContexts.Commit);
                        dvgData2Stations(ref m_CalTrack);
                        using (StreamWriter sw = new StreamWriter(sfd.FileName))
                        {
                            sw.WriteLine("[{0}]", "General");
                            sw.WriteLine("{0}={1}", "nCRCalib", this.m_CalTrack.Count);
                            EE_Calibration.Write_EE_File(sw, this.m_CalTrack.ToList(), m_model.Grid.KC, "CRCalib", ComparisonType.EECruiseCalib);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write failure is reported here, and the working folder is still moved
                        // to the chosen directory afterwards.
                        EVRALIX.Common.CommonLib.ShowReadWriteFileError(sfd.FileName, ex, true);
                    }

                    EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(sfd.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Computes error statistics for the stations marked Use and opens the report options
        /// window without blocking this dialog. USGS-format rows must pass the cruise station file
        /// check first.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            if (!CheckCruiseStationFile()) return;


            // A menu item's Tag is reduced mod 10000 to a station index; for example, Tag 10003
            // gives 3. A button click gives 0, meaning all used stations.
            int idx = (sender is ToolStripMenuItem ? ((int)((sender as ToolStripMenuItem).Tag) % 10000) : 0);
            float fTol = 15;
            // Clearing isCalViewMenu makes Get_TSGroup take every station marked Use, whatever the
            // index.
            m_model.isCalViewMenu = false;

            // float.TryParse writes 0 when the text is not a number, so the 15 default is kept
            // only if this line is skipped, never on bad input.
            float.TryParse(txtTimeTol.Text, out fTol);
            this.Cursor = Cursors.WaitCursor;
            this.m_calibration.TimeTol = fTol;
            IODiagnostic.Instance.SetText("Loading Calibration Data", true);
            dvgData2Stations(ref this.m_CalTrack);


            // Fills m_stations as a side effect; the statistics call below reads that list.
            this.m_tsgroups = Get_TSGroup(idx);


            if (this.m_tsgroups == null || this.m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                this.Cursor = Cursors.Default;

                return;
            }

            this.m_cruise.TypePlot = 1;
            if (File.Exists(m_calibration.CalTrackStationFile))
            {
                this.m_cruise.GetStation(m_calibration.CalTrackStationFile);
            }
            this.m_calibration.CalibrationCruiseStatistics(m_model, m_stations, m_cruise, ComparisonType.EECruiseCalib, false, 0);
            IODiagnostic.Instance.SetText("", true);
            IODiagnostic.Instance.Done();

            frmReportsOpts frm = new frmReportsOpts(m_model, m_stations, ComparisonType.EECruiseCalib, null);
            this.Cursor = Cursors.Default;
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.Show(this);
        }

        /// <summary>
        /// Reads the Use and USGS cells straight from the grid rather than from the stations. Any
        /// row with both checked requires the cruise station file to exist. The first such row that
        /// fails shows a warning and returns false; an empty grid passes.
        /// </summary>
        private bool CheckCruiseStationFile()
        {
            for (int i = 0; i < dgvData.Rows.Count; i++)
            {
                bool isUSGS = false;
                bool isUsed = false;
                if (dgvData.Rows[i].Cells["ColUSGS"].Value != null)
                {
                    Boolean.TryParse(dgvData.Rows[i].Cells["ColUSGS"].Value.ToString(), out isUSGS);
                }

                if (dgvData.Rows[i].Cells["ColUse"].Value != null)
                {
                    Boolean.TryParse(dgvData.Rows[i].Cells["ColUse"].Value.ToString(), out isUsed);
                }

                if (isUsed && isUSGS)
                {
                    if (!File.Exists(this.txtCruiseStation.Text))
                    {
                        DialogService.Show("'USGS format' requires 'Cruise Stations Location' file.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the form into the working calibration and gives it to the model before plotting.
        /// Those settings therefore reach the model even if the dialog is later cancelled.
        /// </summary>
        private void btnPlots_Click(object sender, EventArgs e)
        {
            if (!CheckCruiseStationFile()) return;

            m_model.isCalViewMenu = false;
            GetControls();
            this.m_model.Calibration = this.m_calibration;
            Plots_Click(sender, e);
        }

        /// <summary>
        /// Public entry for line plots. The index is taken from a menu item Tag exactly as in
        /// btnReport_Click, and a null EventArgs is passed on as a flag to the plot routine.
        /// </summary>
        public void Plots_Click(object sender, EventArgs e)
        {
            Int32 idx = (sender is ToolStripMenuItem ? ((int)((sender as ToolStripMenuItem).Tag) % 10000) : 0);

            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, this.m_CalTrack.ToList(), ComparisonType.EECruiseCalib);

        }
        /// <summary>
        /// Copies every form control into the working calibration and the grid state into the
        /// stations. A non-numeric tolerance is stored as 0.
        /// </summary>
        private void GetControls()
        {
            float ftol = 0;
            float.TryParse(txtTimeTol.Text, out ftol);
            this.m_calibration.TimeTol = ftol;
            dvgData2Stations(ref m_CalTrack);
            m_calibration.CalTrackStationFile = txtCruiseStation.Text;
            // Both boxes write slot 5, and the profile box is written second, so its text is the
            // one kept.
            m_calibration.LayoutFile[5] = txtCRLayout.Text;
            m_calibration.LayoutFile[5] = txtCRPLayout.Text;
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
        }
        /// <summary>
        /// Same preparation as line plots, then a profile plot. Afterwards the profile box is
        /// reloaded from slot 5 to show any layout file set during the plot call.
        /// </summary>
        private void btnVPPlot_Click(object sender, EventArgs e)
        {
            if (!CheckCruiseStationFile()) return;

            m_model.isCalViewMenu = false;

            dvgData2Stations(ref m_CalTrack);
            GetControls();
            this.m_model.Calibration = this.m_calibration;
            ProfilePlot_Click(sender, e);
            txtCRPLayout.Text = this.m_calibration.LayoutFile[5];


        }

        private void ProfilePlot_Click(object sender, EventArgs e)
        {
            Int32 idx = (sender is ToolStripMenuItem ? ((int)((sender as ToolStripMenuItem).Tag) % 10000) : 0);

            EE_Calibration.ShowPlotCalibProfile(this, m_model, idx, e == null, m_calibration, this.m_CalTrack.ToList(), ComparisonType.EECruiseCalib);

        }
        /// <summary>
        /// Accepts the dialog: the session is marked applied, the form is copied into the
        /// calibration, the calibration and a list of the working stations go to the model, and
        /// layout settings are written. The button's designer DialogResult is OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_session.Applied = true;
            GetControls();
            this.m_model.Calibration = this.m_calibration;
            this.m_model.CalTrack = this.m_CalTrack.ToList();
            EE_Calibration.WriteLayoutSettings(m_model);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Marks one row's problems in colour. The data file cell turns pink when it holds a path
        /// other than NONE that does not exist. The parameter cell turns pink, and Use is cleared,
        /// when GetParams reports -999 for its text.
        /// </summary>
        private void ValidatedgvData(int rowIdx)
        {
            if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
            {
                DataGridViewRow rW = dgvData.Rows[rowIdx];
                DataGridViewCell c = rW.Cells["ColFile"];
                if (c.Value != null) {
                  // Upper-casing does not affect File.Exists on Windows, where paths ignore case,
                  // and lets "none" match NONE.
                  String str = c.Value.ToString().ToUpper();
                  if (!String.IsNullOrEmpty(str) && str != "NONE" && !File.Exists(str))
                  {
                      c.Style.BackColor = Color.LightPink;
                  }
                  else
                  {
                      c.Style.BackColor = Color.White;
                  }
                }
                int With = 0;
                int iEnter = 0;
                int par = 0;
                String str1 = "";
                if (rW.Cells["ColPar"].Value != null)
                {
                    str1 = rW.Cells["ColPar"].Value.ToString();
                }
                EE_Calibration.GetParams(m_model, str1, ref With, ref iEnter, ref par);
                if (With == -999)
                {
                    rW.Cells["ColPar"].Style.BackColor = Color.LightPink;
                    rW.Cells["ColUse"].Value = false;
                }
                else
                {
                    rW.Cells["ColPar"].Style.BackColor = Color.White;
                }
            }
        }

        /// <summary>
        /// Header-row changes come in with index -1 and are ignored.
        /// </summary>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                ValidatedgvData(e.RowIndex);
            }
        }

        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter applies the new count the same way as leaving the box.
                txtCount_Leave(sender, e);
            }
        }
        /// <summary>
        /// Mirrors the current cell's text in the status bar, except for the first column, and
        /// handles three shortcuts. Ctrl+U rebuilds the list from the model, Ctrl+F finds a value
        /// and Ctrl+H replaces text; both search forms start with the current cell text.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            int c = dgvData.CurrentCell?.ColumnIndex ?? -1;
            int r = dgvData.CurrentCell?.RowIndex ?? -1;
            string s = "";
            if (c <= 0 || c <= 0)
            {

            }
            else
            {
                if (dgvData.CurrentCell.Value != null)
                {
                    s = dgvData.CurrentCell.Value.ToString();
                    EVRALIX.Common.IODiagnostic.Instance.SetText(s, true);
                }
            }
            if (e.Control && e.KeyCode == Keys.U)
            {
                DialogResult res = EVRALIX.Common.SystemHelpers.DialogService.Show("Are you sure you want to undo/reset to the last update?",EVRALIX.EFDC.EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res.Equals(DialogResult.Yes))
                {
                    // Undo rebuilds stations from the model's list, which holds the state from the
                    // last OK or from when the dialog opened. All later grid edits are lost.
                    this.m_CalTrack = new BindingList<Station>(this.m_model.CalTrack.Select(st => new Station(st)).ToList());

                    BindingdgvData(this.m_CalTrack);  // re-bind
                    txtCount.Text = m_CalTrack.Count.ToString();

                }

            }
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch frm = new frmDataSearch();
                bool isFound = false;
                frm.strFind = s;
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {

                    // A numeric search text is compared with each cell as a number, other text with
                    // the cell text (case ignored). Highlights are not cleared between searches.
                    // Only the first match in each row is marked.
                    double strn = 0,strn1=0;
                    // For example, searching "5" matches a cell holding "5.0", since both parse to
                    // the same number.
                    bool isNumber = Double.TryParse(frm.strFind, out strn);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                bool cellIsNumber = Double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out strn1);
                                if (isNumber ? (cellIsNumber && strn1 == strn)
                                             : String.Equals(dgvData.Rows[i].Cells[j].Value.ToString(), frm.strFind, StringComparison.OrdinalIgnoreCase))
                                {
                                    isFound = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    break;
                                }
                            }
                        }
                    }
                    if (!isFound)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("String not found", EVRALIX.EFDC.EE_Config.ApplicationName());
                    }
                }
            }
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch FindFrm = new frmDataSearch();
                FindFrm.strFind = s;
                string strn1 = "";

                EVRALIX.Common.Utilities.SetControlCenter(this, FindFrm);

                if (FindFrm.ShowDialog(this) == DialogResult.OK)
                {
                    // Matching ignores case; only the matched part of a cell is replaced, the rest
                    // keeps its case. Without Replace All, only the first matching cell in each
                    // row changes.
                    s = FindFrm.strFind.ToLower();
                    if (!String.IsNullOrEmpty(s))
                    {
                        for (int i = 0; i < dgvData.Rows.Count; i++)
                        {
                            for (int j = 0; j < dgvData.ColumnCount; j++)
                            {
                                if (dgvData.Rows[i].Cells[j].Value != null)
                                {
                                    string cellText = dgvData.Rows[i].Cells[j].Value.ToString();
                                    strn1 = cellText.ToLower();
                                    if (strn1.Contains(s))
                                    {
                                        // The replacement comes from a match evaluator, so it is
                                        // inserted literally and "$" is not read as a group
                                        // reference. Replacing "abc" with "Q" turns "xABCy" into
                                        // "xQy". Each assignment raises CellValueChanged, which
                                        // validates the row again.
                                        dgvData.Rows[i].Cells[j].Value = Regex.Replace(cellText, Regex.Escape(s), m => FindFrm.strReplace, RegexOptions.IgnoreCase);
                                        if (!FindFrm.replaceAll)
                                        {
                                            break;
                                        }
                                    }
                                }

                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Runs after every bind. It colours missing data files and fills the three check cells
        /// from each station's IsUsed, isCruiseUSGS and isCruiseAverage. dvgData2Stations reads
        /// those same cells back into the same properties, so the two methods must stay in step.
        /// The loop stops at the shorter of the grid and the list.
        /// </summary>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            for (int i = 0; i < dgvData.Rows.Count && i < this.m_CalTrack.Count; i++)
            {
                var rW = dgvData.Rows[i];
                var c = rW.Cells["ColFile"];
                if (c.Value != null)
                {
                    var str = c.Value.ToString().ToUpper();
                    if (!String.IsNullOrEmpty(str) && str != "NONE" && !File.Exists(str))
                    {
                        c.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        c.Style.BackColor = Color.White;
                    }
                }
                rW.Cells["ColUse"].Value = this.m_CalTrack[i].IsUsed;
                rW.Cells["ColUSGS"].Value = this.m_CalTrack[i].isCruiseUSGS;
                rW.Cells["ColAverage"].Value = this.m_CalTrack[i].isCruiseAverage;
            }
            dgvData.RefreshEdit();
        }
        /// <summary>
        /// Returns false for an empty or null Use cell and for any text that bool.TryParse rejects;
        /// "True" or "true" gives true.
        /// </summary>
        private bool GetCellCheckbox(DataGridViewRow row)
        {
            if (row.Cells["ColUse"].Value != null && !String.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool val = false;
                Boolean.TryParse(row.Cells["ColUse"].Value.ToString(), out val);
                return (val);
            }
            return (false);

        }
        /// <summary>
        /// Copies the grid's three check boxes into the stations by row position, then resolves
        /// each parameter code again. The list copy holds the same Station objects, so writing
        /// through st[i] or stations[i] changes the same station.
        /// </summary>
        private void dvgData2Stations(ref BindingList<Station> stations)
        {
            List<Station> st = stations.ToList();
            for (int i = 0; i < dgvData.Rows.Count && i < st.Count; i++)
            {
                var row = dgvData.Rows[i];

                // Flags are cleared first, so an empty cell leaves its flag false rather than
                // keeping an older value.
                st[i].IsUsed = false;
                st[i].isCruiseUSGS = false;
                st[i].isCruiseAverage = false;
                stations[i].IsUsed = GetCellCheckbox(row);
                if (row.Cells["ColUSGS"].Value != null && !String.IsNullOrEmpty(row.Cells["ColUSGS"].Value.ToString()))
                    st[i].isCruiseUSGS = Parse.ParseBool(row.Cells["ColUSGS"].Value.ToString(), false, "");
                if (row.Cells["ColAverage"].Value != null && !String.IsNullOrEmpty(row.Cells["ColAverage"].Value.ToString()))
                    st[i].isCruiseAverage = Parse.ParseBool(row.Cells["ColAverage"].Value.ToString(), false, "");

                // A parameter just chosen in the parameter dialog is kept as it is.
                string paramSetInDialog;
                // Resolution is skipped only while ViewParID still equals the value recorded by
                // the parameter dialog. If the user later types a different code into the cell,
                // the values differ and GetParams runs again.
                bool changedInDialog = m_paramsSetInDialog.TryGetValue(stations[i], out paramSetInDialog)
                    && paramSetInDialog == stations[i].ViewParID;
                if (!changedInDialog)
                    EE_Calibration.GetParams(m_model, stations[i], ComparisonType.EECruiseCalib, stations[i].ViewParID, false);
            }
            // The reload choice is copied into the calibration on every sync.
            m_calibration.ReloadResult = chkReLoad.Checked;

        }



        /// <summary>
        /// Lets the user pick the cruise station file. When the current path does not exist, the
        /// box is cleared and the dialog starts in the working folder; otherwise it starts in that
        /// file's folder.
        /// </summary>
        private void btnCruiseStationBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog myOFD = new OpenFileDialog();
                myOFD.Title = "Cruise Stations Location";
                if (!System.IO.File.Exists(this.txtCruiseStation.Text))
                {
                    txtCruiseStation.Text = "";
                    myOFD.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolder("");
                }
                else
                {
                    myOFD.InitialDirectory = System.IO.Path.GetDirectoryName(this.txtCruiseStation.Text);
                }
                // Both filter entries are the same, and index 2 selects the second one.
                myOFD.Filter = "All files (*.*)|*.*|All files (*.*)|*.*";
                myOFD.FilterIndex = 2;
                myOFD.RestoreDirectory = true;
                if (myOFD.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtCruiseStation.Text = myOFD.FileName;
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the station group list and fills m_stations. With Reload checked, every station's
        /// loaded flags are cleared so model output and data are read again. Outside the view menu,
        /// or with idx 0, the result is the IDs of all stations marked Use. Otherwise the station
        /// at 1-based position idx is marked used and taken, and idx itself is returned as the
        /// group; for example, idx 3 takes m_CalTrack[2].
        /// </summary>
        private List<int> Get_TSGroup(int idx)
        {
            List<int> g = new List<int>();
            m_stations = new List<Station>();
            List<Station> l = this.m_CalTrack.ToList();
            foreach (Station s in l)
            {
                s.IsModelLoaded = !chkReLoad.Checked ? s.IsModelLoaded : false;
                s.IsDataLoaded = !chkReLoad.Checked ? s.IsDataLoaded : false;
            }
            if (!m_model.isCalViewMenu)
            {

                g = l.Where(s => s.IsUsed == true).Select(s => s.ID).ToList();
                m_stations = l.Where(s => s.IsUsed == true).ToList();
            }
            else
            {
                g = new List<int>();
                if (idx == 0)
                {
                    g = l.Where(s => s.IsUsed == true).Select(s => s.ID).ToList();
                    m_stations = l.Where(s => s.IsUsed == true).ToList();
                    idx = 1;
                }
                else if ((idx >= 0 || idx < this.m_CalTrack.Count))
                {
                    g.Add(idx);
                    this.m_CalTrack[idx - 1].IsUsed = true;
                    m_stations.Add(this.m_CalTrack[idx - 1]);
                }
                else if ((idx < 0 || idx > this.m_CalTrack.Count))
                {
                    idx = 1;
                    g.Add(idx);
                    this.m_CalTrack[idx - 1].IsUsed = true;
                    m_stations.Add(this.m_CalTrack[idx - 1]);
                }
            }
            return g;
        }
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Grid key handling for calibration tables is shared with other dialogs through this
            // helper.
            EVRALIX.Common.SystemHelpers.DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData, null);
        }
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // In the designer's column order, index 3 is the Date column, the only one passed as
            // numeric.
            int[] numericCols = { 3 };
            if (DataGrid.ValidateNumericDataGridView(dgvData, e.RowIndex, e.ColumnIndex, numericCols, false))
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Reads a line chart layout from the INI file. It uses Section when that section has
        /// entries, otherwise the shared ChartLayout section. When neither has entries, nothing is
        /// read and the chart keeps its current settings.
        /// </summary>
        private void ReadLayout(EVRALIX.Common.SystemHelpers.IniFile fi, EFDCChart chart, String Section, bool[] layoutOpts)
        {
            Dictionary<String, String> List = new Dictionary<string, string>();
            //EEEA|CRLINE                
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
                List = fi.ReadSection(Section);
                if (List.Count <= 0)
                {
                    Section = String.Format(Section + "_{0}", 1);

                }
                if (List.Count > 0)
                {
                    chart.ReadIniFile(fi, Section, layoutOpts);
                }
            }
        }

        /// <summary>
        /// Same lookup order as ReadLayout, used for the profile chart list.
        /// </summary>
        private void ReadLayoutVP(EVRALIX.Common.SystemHelpers.IniFile fi, EFDCChart chart, String Section, bool[] layoutOpts)
        {
            Dictionary<String, String> List = new Dictionary<string, string>();
            //EEEA|CRLINE                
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
                List = fi.ReadSection(Section);
                if (List.Count <= 0)
                {
                    Section = String.Format(Section + "_{0}", 1);

                }
                if (List.Count > 0)
                {
                    chart.ReadIniFile(fi, Section, layoutOpts);
                }
            }

        }

        /// <summary>
        /// Restores a plot window from one INI section. It reuses the sender if it is already a
        /// plot window of the right kind, or creates one, loads station data when asked, and reads
        /// either per-group or single-chart layouts. The chosen chart is applied to the window,
        /// whose control state is then read from the Form.CTL key. Only option slots 1, 7 and 8
        /// affect this method.
        /// </summary>
        public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section, Object sender, bool[] layoutOpts, bool isCRLine = true)
        {


            string frm = "Form";
            Form child = null;
            int nGroups = 0;
            int ii = 0;
            bool isLoaddata = layoutOpts[1];
            bool isLocation = layoutOpts[4];
            bool ignoreYrange = layoutOpts[6];
            bool isShow = layoutOpts[8];
            bool isTitle = layoutOpts[7];

            // UpdateModelPath can replace the manager and model; when it reports true, the window
            // title is refreshed.
            if (EE_Calibration.UpdateModelPath(fi, Section, isLoaddata, ref m_manager, ref m_model))
                this.Text = this.ToString();

            if (!(sender is EVRALIX.frmPlotCalibTS) && m_parent is frmMain)
            {//EEEA
                child = new EVRALIX.frmPlotCalibTS(m_parent, m_model, ((EVRALIX.EE.frmMain)m_parent).Manager);
            }

            if (isCRLine)
            {
                //EEEA|CRLINE
                if (!(sender is EVRALIX.frmPlotCalibTS))
                {
                    child = new EVRALIX.frmPlotCalibTS(m_parent, m_model, ((EVRALIX.EE.frmMain)m_parent).Manager);
                }
                else
                {
                    child = sender as EVRALIX.frmPlotCalibTS;
                }
                ((EVRALIX.frmPlotCalibTS)child).Calitype = ComparisonType.EECruiseCalib;
            }
            else
            {
                //EEEA|VPROFILE
                if (!(sender is EVRALIX.frmPlotCalibVP))
                {
                    child = new EVRALIX.frmPlotCalibVP(m_parent, m_model);
                }
                else
                {
                    child = sender as EVRALIX.frmPlotCalibVP;
                }
                ((EVRALIX.frmPlotCalibVP)child).Calitype = ComparisonType.EECruiseCalib;
            }
            nGroups = fi.ReadInteger(Section, "nGroups", nGroups);
            if (nGroups >= 1)
            {
                // nGroups of 3 gives a list of three zeros; 0 or a missing key gives an empty
                // list.
                m_tsgroups = new int[nGroups].ToList();
            }
            else
            {
                m_tsgroups = new List<int>();
            }

            if (isCRLine)
            {
                //EEEA|CRLINE
                EVRALIX.frmPlotCalibTS frmTS = (EVRALIX.frmPlotCalibTS)child;
                List<EFDCChart> charts = EVRALIX.TS_General.CalCR;
                // The window's group index is used only when it is inside the chart list; GroupIdx
                // 5 with 3 charts falls back to chart 0.
                ii = frmTS.GroupIdx >= 0 && frmTS.GroupIdx < charts.Count ? frmTS.GroupIdx : 0;

                if (isLoaddata)//load data station to form?
                {
                    // Station data is bound only for files whose extension is neither .tsl nor
                    // .vpl.
                    if (!Path.GetExtension(fi.FileName).ToLower().Equals(".tsl") && !Path.GetExtension(fi.FileName).ToLower().Equals(".vpl"))
                    {
                        EE_Calibration.BindCalibData(child, m_CalTrack.ToList(), null, isTitle);
                    }
                }


                // With data loading and a group count, every group's layout is read. Otherwise one
                // chart is read, from its group section when groups exist or through the
                // ReadLayout fallback.
                if (isLoaddata && nGroups >= 1)
                {
                    EE_Calibration.ReadStationLayouts(fi, Section, frmTS, frmTS.Groups, charts, layoutOpts);
                }
                else if (ii < charts.Count)
                {
                    if (nGroups >= 1)
                    {
                        EE_Calibration.ReadStationLayout(fi, Section, frmTS.GroupNumber(ii), charts[ii], layoutOpts);
                    }
                    else
                    {
                        ReadLayout(fi, charts[ii], Section, layoutOpts);
                    }
                }

                if (ii < charts.Count)
                {
                    frmTS.EFDC_Chart.ApplyLayoutByRole(charts[ii], true, false, false, false, false);
                }
            }
            else
            {
                //EEEA|VPROFILE
                EVRALIX.frmPlotCalibVP frmVP = (EVRALIX.frmPlotCalibVP)child;
                List<MultiChart> chartsvp = EVRALIX.TS_General.CalCRP;
                ii = frmVP.GroupIdx >= 0 && frmVP.GroupIdx < chartsvp.Count ? frmVP.GroupIdx : 0;
                if (isLoaddata && nGroups >= 1)
                {
                    EE_Calibration.ReadProfileLayouts(fi, Section, frmVP, frmVP.Groups, chartsvp, layoutOpts);
                }
                else if (ii < chartsvp.Count)
                {
                    // The group number comes from the window's group list when it has an entry at
                    // ii, else it is ii + 1. The fallback reader runs when there are no groups or
                    // the per-group read returns false.
                    int groupNumber = frmVP.Groups != null && ii < frmVP.Groups.Count ? frmVP.Groups[ii] : ii + 1;
                    if (nGroups < 1 || !EE_Calibration.ReadStationLayout(fi, Section, groupNumber, chartsvp[ii], layoutOpts))
                    {
                        ReadLayoutVP(fi, chartsvp[ii], Section, layoutOpts);
                    }
                }

                if (isLoaddata)
                {
                    EE_Calibration.BindingCalDataProfile(null, null, isTitle);

                }
                if (ii < chartsvp.Count)
                {
                    frmVP.MTChart.ApplyLayoutByRole(chartsvp[ii], true, false, false);
                }
            }
            // Control state is read last, after the chart layout has been applied.
            fi.ReadControl(child, Section, frm + ".CTL", isTitle, isShow);
        }
        /// <summary>
        /// Writes one plot window to an INI section: model ID and path, the window's control state,
        /// then its chart layout. For files other than .tsl, the group count and one Group_n key
        /// per group come before the per-station layouts, and the method returns early. For
        /// example, groups [4, 7] write Group_1=4 and Group_2=7. A .tsl file gets only the single
        /// current chart.
        /// </summary>
        public void WriteIniFile(System.IO.StreamWriter fo, string Section, System.Windows.Forms.Form parent, List<int> Groups, bool isCRLine = true, bool isAsk = false)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("ModelID={0}", m_model.RunID);
            fo.WriteLine("ModelPath={0}", m_model.originalFolder);
            fo.WriteControl("Form", parent);
            int j = 0;
            int I = 0;
            if (isCRLine)
            {
                //EEEA|CRLINE                
                List<EFDCChart> charts = EVRALIX.TS_General.CalCR;
                I = ((EVRALIX.frmPlotCalibTS)parent).GroupIdx;
                // The window's live chart is copied into the shared list at its group index before
                // anything is written, so the saved layouts include unsaved on-screen changes.
                charts[I].Set_Properties(((EVRALIX.frmPlotCalibTS)parent).EFDC_Chart, true, false, false, false, true, false);
                // The output stream must be a FileStream, since its file name decides the format.
                if (!Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower().Equals(".tsl"))
                {
                    fo.WriteLine("nGroups={0}", Groups.Count);
                    // A bool written with {0} appears as "True".
                    fo.WriteLine("ShowAllStation={0}", true);
                    j = 1;
                    while (j <= Groups.Count)
                    {
                        fo.WriteLine("Group_{0}={1}", j, Groups[j - 1]);
                        j = j + 1;
                    }
                    EE_Calibration.WriteStationLayouts(fo, Section, charts, Groups, (parent as EVRALIX.frmPlotCalibTS)?.SharedLayout);
                    return;
                }
                EE_Calibration.WriteSinglePlotLayout(fo, Section, ((EVRALIX.frmPlotCalibTS)parent).EFDC_Chart);
            }
            else
            {
                //EEEA|VPROFILE
                List<MultiChart> charts = EVRALIX.TS_General.CalCRP;
                I = ((EVRALIX.frmPlotCalibVP)parent).GroupIdx;
                MultiChart MTChart = ((EVRALIX.frmPlotCalibVP)parent).MTChart;
                // Settings are copied from the live multi-chart only when it has a chart list.
                if (MTChart.ListCharts != null)
                {
                    charts[I].SetSetting(MTChart, MTChart.ListCharts.Count, true, true, false, true);
                }
                if (!Path.GetExtension(((FileStream)fo.BaseStream).Name).ToLower().Equals(".tsl"))
                {
                    j = 0;
                    fo.WriteLine("nGroups={0}", Groups.Count);
                    j = 1;
                    while (j <= Groups.Count)
                    {
                        fo.WriteLine("Group_{0}={1}", j, Groups[j - 1]);
                        j = j + 1;
                    }
                    EE_Calibration.WriteStationLayouts(fo, Section, charts, Groups, ((EVRALIX.frmPlotCalibVP)parent).SharedLayout);
                    return;
                }
                // The index is clamped into the list before the single-chart write: 5 with 3
                // charts becomes 2, and -1 becomes 0 when the list is not empty.
                if (I > charts.Count - 1) { I = charts.Count - 1; }
                if (I < 0 && charts.Count > 0) { I = 0; }
                charts[I].WriteIniFile(fo, Section, false);
            }
        }



        private void frmCalibTrack_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmCalibTrack_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Opens the help page in a separate, non-modal window.
        /// </summary>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            EVRALIX.Controls.frmReport frm = new EVRALIX.Controls.frmReport("Help");
            frm.Size = new Size(450, 700);
            frm.LoadFile(EVRALIX.Controls.frmReport.DocPath("HelpCalib.htm"));
            frm.Show();
        }

        /// <summary>
        /// Resizes the station list to the number typed in the count box, using NewStation to build
        /// added rows. If the helper returns null, the current list and binding are kept.
        /// </summary>
        private void txtCount_Leave(object sender, EventArgs e)
        {
            BindingList<Station> stations = EE_Calibration.ResizeStations(txtCount, m_CalTrack, NewStation);
            if (stations == null)
                return;

            this.m_CalTrack = stations;
            BindingdgvData(this.m_CalTrack);
        }

        /// <summary>
        /// Factory for new rows: a cruise-calibration station whose ID is the position it is given.
        /// </summary>
        private static Station NewStation(int position)
        {
            return new Station(0)
            {
                Type = ComparisonType.EECruiseCalib,
                ID = position
            };
        }

        /// <summary>
        /// Opens the shared layout dialog limited to .crl files; GetLayout is the public method
        /// that accepts its chosen file.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutSettings.ShowDialog(this, m_model, "CalCR_Layout (*.crl)|*.crl", true);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Same as btnBrowse_Click, limited to .crp profile layout files.
        /// </summary>
        private void btnBrowseP_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutSettings.ShowDialog(this, m_model, "CalCRP_Layout (*.crp)|*.crp", true);
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void txtCRPLayout_TextChanged(object sender, EventArgs e)
        {
            // Refreshes the box's look to show the state of the layout file it names.
            EE_Calibration.ShowLayoutFileState(txtCRPLayout);
        }

        private void txtCRLayout_TextChanged(object sender, EventArgs e)
        {
            EE_Calibration.ShowLayoutFileState(txtCRLayout);
        }

        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Lets Shift or Ctrl clicks set several check boxes at once through the shared grid
            // helper.
            EVRALIX.Common.SystemHelpers.DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        /// <summary>
        /// Toolbar sizing and the header check box run here rather than in the constructor, once
        /// the form and grid are being created. The diagnostics singleton is then tied to this
        /// form's status strip and progress bar.
        /// </summary>
        private void frmCali_Load(object sender, EventArgs e)
        {
            AddControls();
            SetChkColumn();
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar, true);
        }

        /// <summary>
        /// Scales toolbar icons with the font. With FontHeight 16 and a vertical margin of 2, icons
        /// are 24 - 2 = 22 pixels. Any failure is sent to Sentry instead of stopping the form from
        /// loading.
        /// </summary>
        public void AddControls()
        {
            try
            {
                Graphics formGraphics = this.CreateGraphics();
                var iconSize = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(iconSize, iconSize);
                Icons.Refresh(this);
                toolStrip1.Height = (iconSize) + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Widens columns so each header fits and adds the "Use All" check box to the Use header.
        /// The box is size × size, where size is the measured text height if above 16, otherwise
        /// 18. Any column narrower than its header text plus size is widened.
        /// </summary>
        private void SetChkColumn()
        {

            var header = dgvData.Columns["ColUse"];
            if (header != null) cUseIdx = dgvData.Columns.IndexOf(header);

            DataGridViewColumn dataGridViewColumn = dgvData.Columns[cUseIdx];
            var sizeF = TextRenderer.MeasureText("Use", dataGridViewColumn.HeaderCell.Style.Font ?? dataGridViewColumn.InheritedStyle.Font);
            var size = sizeF.Height > 16 ? (int)sizeF.Height : 18;
            var padding = size / 2;
            foreach (DataGridViewColumn dtViewCol in dgvData.Columns)
            {
                sizeF = TextRenderer.MeasureText(dtViewCol.HeaderText, dtViewCol.HeaderCell.Style.Font ?? dtViewCol.InheritedStyle.Font);
                padding = size;
                if ((sizeF.Width + padding) > dtViewCol.Width)
                {
                    dtViewCol.Width = (int)sizeF.Width + padding;
                }
            }
            // After the loop, sizeF holds the last column's measurement, which is Use in the
            // designer order. Its width becomes text width + 2 × size; a 28-pixel header with size
            // 18 gives 64.
            padding = size;
            dataGridViewColumn.Width = (int)sizeF.Width + size + padding;
            dataGridViewColumn.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            headerCheckBox.Size = new Size(size, size);
            headerCheckBox.BackColor = System.Drawing.Color.Transparent;
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // Places the box 1.5 box-widths in from the header's right edge, centred vertically. A
            // header at X 500 with width 64 and size 18 puts it at X 537.
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);

            this.dgvData.ColumnWidthChanged += dgvFrames_ColumnWidthChanged;

            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += HeaderCheckBox_Clicked;
            this.dgvData.Controls.Add(headerCheckBox);
            dgvData.CellContentClick += dgvFrames_CellContentClick;
        }

        /// <summary>
        /// EndEdit commits any open cell first, so the pending edit does not overwrite the value
        /// set here. Every row's Use cell then takes the header state. The cast assumes the Use
        /// column holds check box cells.
        /// </summary>
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            dgvData.EndEdit();
            foreach (DataGridViewRow row in dgvData.Rows)
            {
                (row.Cells[cUseIdx] as DataGridViewCheckBoxCell).Value = headerCheckBox.Checked;
            }
        }


        /// <summary>
        /// Keeps the header check box pinned to the Use header when any column is resized.
        /// </summary>
        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location = new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2, rect.Y + rect.Height / 2 - headerCheckBox.Size.Height / 2);
            dgvData.Invalidate();
        }
        /// <summary>
        /// After a click in a Use cell, the header box is checked only if every row reads true.
        /// EditedFormattedValue is used because the clicked cell's new value is not committed yet.
        /// With no rows, it ends checked.
        /// </summary>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                //Check to see if any of the cells are unchecked
                Boolean check = true;

                foreach (DataGridViewRow row in dgvData.Rows)
                {
                    if (row.Cells[cUseIdx].EditedFormattedValue != null && !String.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool val = false;
                        Boolean.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out val);
                        if (val)
                            continue;
                    }
                    check = false;
                    break;
                }
                headerCheckBox.Checked = check;
            }
        }
    }


    partial class frmCalibTrack
    {

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The status label and progress bar declared here are handed to IODiagnostic in
        /// frmCali_Load.
        /// </summary>
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabel;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripProgressBar toolStripProgressBar1;
        private Panel panel2;
        private Label label6;
        private TextBox txtTimeTol;
        private Label lblnCalib;
        private TextBox txtCount;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnInsert;
        private ToolStripButton btnDelete;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        private Button btnReport;
        private Button btnPlots;
        private DataGridView dgvData;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox chkReLoad;
        private Button btnVPPlot;
        private Button btnCruiseStationBrowse;
        private Label label1;
        private TextBox txtCruiseStation;
        private ToolStripButton btnInfo;
        private Label lblLayoutFiles;

        private TextBox txtCRLayout;
        private Label lbllayoutProfile;
        private Label lbllayoutLine;
        private Button btnBrowseP;
        private Button btnBrowse;
        private ToolTip toolTip1;
        private System.ComponentModel.IContainer components;
        private Panel pnlLayout;
        private GroupBox groupBox1;
        private TextBox txtCRPLayout;
        private Label label8;
        private Label label7;
        private TextBox txtDataLabel;
        private TextBox txtModelLabel;

        /// <summary>
        /// The seven grid columns bind to station properties by DataPropertyName. Their Name values
        /// (ColUse, ColUSGS, ColAverage, ColPar, ColFile) are the strings the code uses to find
        /// cells, so renaming one in the designer breaks those lookups.
        /// </summary>
        private void InitializeComponent()
        {

            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDataLabel = new System.Windows.Forms.TextBox();
            this.txtModelLabel = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkReLoad = new System.Windows.Forms.CheckBox();
            this.btnCruiseStationBrowse = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlLayout = new System.Windows.Forms.Panel();
            this.txtCRPLayout = new System.Windows.Forms.TextBox();
            this.txtCRLayout = new System.Windows.Forms.TextBox();
            this.lbllayoutLine = new System.Windows.Forms.Label();
            this.lbllayoutProfile = new System.Windows.Forms.Label();
            this.btnBrowseP = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtCruiseStation = new System.Windows.Forms.TextBox();
            this.lblLayoutFiles = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.lblnCalib = new System.Windows.Forms.Label();
            this.txtCount = new System.Windows.Forms.TextBox();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnCopy = new System.Windows.Forms.ToolStripButton();
            this.btnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnImport = new System.Windows.Forms.ToolStripButton();
            this.btnExport = new System.Windows.Forms.ToolStripButton();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.btnReport = new System.Windows.Forms.Button();
            this.btnVPPlot = new System.Windows.Forms.Button();
            this.btnPlots = new System.Windows.Forms.Button();
            this.txtTimeTol = new System.Windows.Forms.TextBox();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ColID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUSGS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColAverage = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColUse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.statusStrip.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlLayout.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 20000;
            // 
            // ColID
            // 
            this.ColID.DataPropertyName = "Name";
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColID.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColID.HeaderText = "Name";
            this.ColID.MinimumWidth = 6;
            this.ColID.Name = "ColID";
            this.ColID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColID.Width = 120;
            // 
            // ColUSGS
            // 
            this.ColUSGS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUSGS.DataPropertyName = "IsUSGSFormat";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F2";
            dataGridViewCellStyle2.NullValue = false;
            this.ColUSGS.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColUSGS.HeaderText = "USGS Format";
            this.ColUSGS.MinimumWidth = 6;
            this.ColUSGS.Name = "ColUSGS";
            this.ColUSGS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUSGS.ToolTipText = "USGS or EVRALIX Format";
            this.ColUSGS.Width = 110;
            // 
            // ColAverage
            // 
            this.ColAverage.DataPropertyName = "IsAverage";
            this.ColAverage.HeaderText = "Average";
            this.ColAverage.Name = "ColAverage";
            this.ColAverage.Width = 90;
            // 
            // ColDate
            // 
            this.ColDate.DataPropertyName = "Info";
            this.ColDate.HeaderText = "Date";
            dataGridViewCellStyle1.Format = "yyyy-MM-dd HH:mm:ss";
            this.ColDate.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColDate.MinimumWidth = 6;
            this.ColDate.Name = "ColDate";
            this.ColDate.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColDate.Width = 125;
            // 
            // ColPar
            // 
            this.ColPar.DataPropertyName = "ViewParID";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ColPar.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColPar.HeaderText = "Param";
            this.ColPar.MinimumWidth = 6;
            this.ColPar.Name = "ColPar";
            this.ColPar.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColPar.ToolTipText = "Parameter";
            // 
            // ColFile
            // 
            this.ColFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColFile.DataPropertyName = "FileData";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.ColFile.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColFile.FillWeight = 240F;
            this.ColFile.HeaderText = "Data File";
            this.ColFile.MinimumWidth = 6;
            this.ColFile.Name = "ColFile";
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColUse
            // 
            this.ColUse.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColUse.DataPropertyName = "IsUse";
            this.ColUse.HeaderText = "Use";
            this.ColUse.MinimumWidth = 6;
            this.ColUse.Name = "ColUse";
            this.ColUse.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColUse.ToolTipText = "Use";
            this.ColUse.Width = 80;
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(4, 514);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Padding = new System.Windows.Forms.Padding(1, 0, 16, 0);
            this.statusStrip.Size = new System.Drawing.Size(1146, 24);
            this.statusStrip.TabIndex = 57;
            this.statusStrip.Text = "StatusStrip";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(42, 19);
            this.toolStripStatusLabel.Text = "Status:";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(875, 19);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = " ";
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(210, 18);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.label7);
            this.panel2.Controls.Add(this.txtDataLabel);
            this.panel2.Controls.Add(this.txtModelLabel);
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.label6);
            this.panel2.Controls.Add(this.lblnCalib);
            this.panel2.Controls.Add(this.txtCount);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Controls.Add(this.btnReport);
            this.panel2.Controls.Add(this.btnVPPlot);
            this.panel2.Controls.Add(this.btnPlots);
            this.panel2.Controls.Add(this.txtTimeTol);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(4, 4);
            this.panel2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1146, 216);
            this.panel2.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(14, 108);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(153, 23);
            this.label8.TabIndex = 65;
            this.label8.Text = "Data Label:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(14, 79);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(153, 23);
            this.label7.TabIndex = 66;
            this.label7.Text = "Model Results Label:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDataLabel
            // 
            this.txtDataLabel.Location = new System.Drawing.Point(174, 109);
            this.txtDataLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtDataLabel.Name = "txtDataLabel";
            this.txtDataLabel.Size = new System.Drawing.Size(102, 23);
            this.txtDataLabel.TabIndex = 5;
            this.txtDataLabel.Text = "Data";
            this.toolTip1.SetToolTip(this.txtDataLabel, "The Data label shown in the series title comparison plots");
            // 
            // txtModelLabel
            // 
            this.txtModelLabel.Location = new System.Drawing.Point(174, 79);
            this.txtModelLabel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtModelLabel.Name = "txtModelLabel";
            this.txtModelLabel.Size = new System.Drawing.Size(102, 23);
            this.txtModelLabel.TabIndex = 4;
            this.txtModelLabel.Text = "Model";
            this.toolTip1.SetToolTip(this.txtModelLabel, "The Model result label shown in the series title comparison plots");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkReLoad);
            this.groupBox1.Controls.Add(this.btnCruiseStationBrowse);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pnlLayout);
            this.groupBox1.Controls.Add(this.txtCruiseStation);
            this.groupBox1.Controls.Add(this.lblLayoutFiles);
            this.groupBox1.Location = new System.Drawing.Point(284, 3);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox1.Size = new System.Drawing.Size(625, 175);
            this.groupBox1.TabIndex = 64;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General Options";
            // 
            // chkReLoad
            // 
            this.chkReLoad.AutoSize = true;
            this.chkReLoad.Location = new System.Drawing.Point(9, 51);
            this.chkReLoad.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkReLoad.Name = "chkReLoad";
            this.chkReLoad.Size = new System.Drawing.Size(140, 19);
            this.chkReLoad.TabIndex = 13;
            this.chkReLoad.Text = "Reload Model Output";
            this.chkReLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.chkReLoad, "Clear the model output and data already loaded for these stations, so that the next plot reads them from disk again.\r\nTurn this on after re-running the model while EE is open; leave it off to replot quickly from what is already in memory.");
            this.chkReLoad.UseVisualStyleBackColor = true;
            // 
            // btnCruiseStationBrowse
            // 
            this.btnCruiseStationBrowse.Location = new System.Drawing.Point(588, 18);
            this.btnCruiseStationBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCruiseStationBrowse.Name = "btnCruiseStationBrowse";
            this.btnCruiseStationBrowse.Size = new System.Drawing.Size(27, 24);
            this.btnCruiseStationBrowse.TabIndex = 12;
            this.btnCruiseStationBrowse.Text = "...";
            this.btnCruiseStationBrowse.UseVisualStyleBackColor = true;
            this.btnCruiseStationBrowse.Click += new System.EventHandler(this.btnCruiseStationBrowse_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(174, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Cruise Stations Location:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlLayout
            // 
            this.pnlLayout.Controls.Add(this.txtCRPLayout);
            this.pnlLayout.Controls.Add(this.txtCRLayout);
            this.pnlLayout.Controls.Add(this.lbllayoutLine);
            this.pnlLayout.Controls.Add(this.lbllayoutProfile);
            this.pnlLayout.Controls.Add(this.btnBrowseP);
            this.pnlLayout.Controls.Add(this.btnBrowse);
            this.pnlLayout.Location = new System.Drawing.Point(9, 107);
            this.pnlLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pnlLayout.Name = "pnlLayout";
            this.pnlLayout.Size = new System.Drawing.Size(609, 65);
            this.pnlLayout.TabIndex = 63;
            // 
            // txtCRPLayout
            // 
            this.txtCRPLayout.Location = new System.Drawing.Point(174, 32);
            this.txtCRPLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCRPLayout.Name = "txtCRPLayout";
            this.toolTip1.SetToolTip(this.txtCRPLayout, "The layout file the cruise plots load (line and profile plots share one setting), and where Save Layout in a plot defaults to. Saving or opening a layout in a plot updates it.");
            this.txtCRPLayout.Size = new System.Drawing.Size(397, 23);
            this.txtCRPLayout.TabIndex = 17;
            this.txtCRPLayout.TextChanged += new System.EventHandler(this.txtCRPLayout_TextChanged);
            // 
            // txtCRLayout
            // 
            this.txtCRLayout.Location = new System.Drawing.Point(174, 3);
            this.txtCRLayout.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCRLayout.Name = "txtCRLayout";
            this.toolTip1.SetToolTip(this.txtCRLayout, "The layout file the cruise plots load (line and profile plots share one setting), and where Save Layout in a plot defaults to. Saving or opening a layout in a plot updates it.");
            this.txtCRLayout.Size = new System.Drawing.Size(397, 23);
            this.txtCRLayout.TabIndex = 15;
            this.txtCRLayout.TextChanged += new System.EventHandler(this.txtCRLayout_TextChanged);
            // 
            // lbllayoutLine
            // 
            this.lbllayoutLine.Location = new System.Drawing.Point(4, 2);
            this.lbllayoutLine.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayoutLine.Name = "lbllayoutLine";
            this.lbllayoutLine.Size = new System.Drawing.Size(163, 23);
            this.lbllayoutLine.TabIndex = 62;
            this.lbllayoutLine.Text = "Cruise Line Layout File:";
            this.lbllayoutLine.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbllayoutProfile
            // 
            this.lbllayoutProfile.Location = new System.Drawing.Point(7, 32);
            this.lbllayoutProfile.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbllayoutProfile.Name = "lbllayoutProfile";
            this.lbllayoutProfile.Size = new System.Drawing.Size(160, 23);
            this.lbllayoutProfile.TabIndex = 62;
            this.lbllayoutProfile.Text = "Cruise Profile Layout File:";
            this.lbllayoutProfile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBrowseP
            // 
            this.btnBrowseP.Location = new System.Drawing.Point(579, 32);
            this.btnBrowseP.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowseP.Name = "btnBrowseP";
            this.btnBrowseP.Size = new System.Drawing.Size(27, 24);
            this.btnBrowseP.TabIndex = 18;
            this.btnBrowseP.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowseP, "Choose the layout file the cruise profile plots load");
            this.btnBrowseP.UseVisualStyleBackColor = true;
            this.btnBrowseP.Click += new System.EventHandler(this.btnBrowseP_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(579, 2);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(27, 24);
            this.btnBrowse.TabIndex = 16;
            this.btnBrowse.Text = "...";
            this.toolTip1.SetToolTip(this.btnBrowse, "Choose the layout file the cruise line plots load");
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtCruiseStation
            // 
            this.txtCruiseStation.Enabled = false;
            this.txtCruiseStation.Location = new System.Drawing.Point(183, 19);
            this.txtCruiseStation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCruiseStation.Name = "txtCruiseStation";
            this.txtCruiseStation.Size = new System.Drawing.Size(397, 23);
            this.txtCruiseStation.TabIndex = 11;
            // 
            // lblLayoutFiles
            // 
            this.lblLayoutFiles.AutoSize = true;
            this.lblLayoutFiles.Location = new System.Drawing.Point(9, 83);
            this.lblLayoutFiles.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblLayoutFiles.Name = "lblLayoutFiles";
            this.lblLayoutFiles.Size = new System.Drawing.Size(282, 15);
            this.lblLayoutFiles.TabIndex = 14;
            this.lblLayoutFiles.Text = "Plots load these layout files when they exist:";
            this.toolTip1.SetToolTip(this.lblLayoutFiles, "Each plot type loads its layout file below when the file exists, and uses the default look when the box\r\nis blank or the file is missing. Save Layout in a plot window writes the file.");
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(944, 109);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(1040, 109);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(14, 49);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 23);
            this.label6.TabIndex = 8;
            this.label6.Text = "Time Tolerance  (minutes):";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblnCalib
            // 
            this.lblnCalib.Location = new System.Drawing.Point(62, 19);
            this.lblnCalib.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblnCalib.Name = "lblnCalib";
            this.lblnCalib.Size = new System.Drawing.Size(152, 23);
            this.lblnCalib.TabIndex = 1;
            this.lblnCalib.Text = "# of Comps:";
            this.lblnCalib.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.lblnCalib, "How many cruise comparisons are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
            // 
            // txtCount
            // 
            this.txtCount.Location = new System.Drawing.Point(217, 19);
            this.txtCount.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.Size = new System.Drawing.Size(59, 23);
            this.txtCount.TabIndex = 2;
            this.toolTip1.SetToolTip(this.txtCount, "How many cruise comparisons are in the table below. Type a larger number and press Enter to add new rows at the end,\r\nor a smaller one to remove rows from the end. The Insert button above the table also adds a row: a copy\r\nof the selected row, placed above it, or a new row at the end when no row is selected.");
            this.txtCount.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCount_KeyDown);
            this.txtCount.Leave += new System.EventHandler(this.txtCount_Leave);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnImport,
            this.btnExport,
            this.btnInfo});
            this.toolStrip1.Location = new System.Drawing.Point(0, 189);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1146, 27);
            this.toolStrip1.TabIndex = 20;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(24, 24);
            this.btnInsert.Text = "Insert a copy of the selected row above it, or add a new row at the end when none" +
    " is selected";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 24);
            this.btnDelete.Text = "Delete selected rows";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 27);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnInfo
            // 
            this.btnInfo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInfo.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.Text = "Infomation";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnReport
            // 
            this.btnReport.Location = new System.Drawing.Point(955, 77);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(159, 27);
            this.btnReport.TabIndex = 7;
            this.btnReport.Text = "Error Statistics";
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            // 
            // btnVPPlot
            // 
            this.btnVPPlot.Location = new System.Drawing.Point(955, 47);
            this.btnVPPlot.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnVPPlot.Name = "btnVPPlot";
            this.btnVPPlot.Size = new System.Drawing.Size(159, 27);
            this.btnVPPlot.TabIndex = 6;
            this.btnVPPlot.Text = "Profile Plots";
            this.btnVPPlot.UseVisualStyleBackColor = true;
            this.btnVPPlot.Click += new System.EventHandler(this.btnVPPlot_Click);
            // 
            // btnPlots
            // 
            this.btnPlots.Location = new System.Drawing.Point(955, 17);
            this.btnPlots.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnPlots.Name = "btnPlots";
            this.btnPlots.Size = new System.Drawing.Size(159, 27);
            this.btnPlots.TabIndex = 5;
            this.btnPlots.Text = "Line Plots";
            this.btnPlots.UseVisualStyleBackColor = true;
            this.btnPlots.Click += new System.EventHandler(this.btnPlots_Click);
            // 
            // txtTimeTol
            // 
            this.txtTimeTol.Location = new System.Drawing.Point(217, 49);
            this.txtTimeTol.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtTimeTol.Name = "txtTimeTol";
            this.txtTimeTol.Size = new System.Drawing.Size(59, 23);
            this.txtTimeTol.TabIndex = 3;
            this.txtTimeTol.Text = "5";
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColID,
            this.ColUSGS,
            this.ColAverage,
            this.ColDate,
            this.ColPar,
            this.ColFile,
            this.ColUse});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgvData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvData.Location = new System.Drawing.Point(4, 220);
            this.dgvData.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidth = 51;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new System.Drawing.Size(1146, 294);
            this.dgvData.TabIndex = 20;
            this.dgvData.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellClick);
            this.dgvData.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvData_CellMouseDown);
            this.dgvData.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvData_CellValueChanged);
            this.dgvData.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvData_DataBindingComplete);
            this.dgvData.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvData_DataError);
            this.dgvData.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dgvData_RowPostPaint);
            this.dgvData.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyDown);
            this.dgvData.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvData_KeyUp);
            // 
            // frmCalibTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1154, 542);
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip);
            this.HelpButton = true;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MinimizeBox = false;
            this.Name = "frmCalibTrack";
            this.Tag = "240419216";
            this.Text = "Model Calibration: Cruise Plot Comparisons";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.frmCalibTrack_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frmCalibTrack_HelpRequested);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.pnlLayout.ResumeLayout(false);
            this.pnlLayout.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        /// <summary>
        /// Field order matches Columns.AddRange, which puts Date at index 3 and Use last.
        /// dgvData_DataError and the width step in SetChkColumn depend on those positions.
        /// </summary>
        private DataGridViewTextBoxColumn ColID;
        private DataGridViewCheckBoxColumn ColUSGS;
        private DataGridViewCheckBoxColumn ColAverage;
        private DataGridViewTextBoxColumn ColDate;
        private DataGridViewTextBoxColumn ColPar;
        private DataGridViewTextBoxColumn ColFile;
        private DataGridViewCheckBoxColumn ColUse;
    }
}
