namespace EVRALIX.EE
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using EVRALIX.Controls;
    using EVRALIX.EE.Properties;
    using EVRALIX.EFDC;
    using EVRALIX.Common;
    using EVRALIX.Common.Graphics;
    using EVRALIX.Common.SystemHelpers;
    using String = System.String;
    using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

    public partial class frmCalibTS : frmBase
    {
        protected BindingSource m_bs = new BindingSource();
        protected Form m_parent;
        protected Model m_model;
        protected List<int> m_tsgroups;
        protected int idx;

        protected IODiagnostic m_diag;
        protected Calibration m_calibration;
        protected double TBegin = 0;
        protected double TEnd = 0;

        protected float tolerance = 15;

        private bool isUpdatedCalibParams;

        /// <summary>
        /// ChkUse Header
        /// </summary>
        private int cUseIdx = 0;

        private EVRALIX.ChartType charttype;

        /// <summary>
        /// Contains the model manager.
        /// </summary>
        protected ModelManager m_manager;

        /// <summary>
        /// Gets or sets the model manager.
        /// </summary>
        /// <value>The manager.</value>
        public ModelManager Manager
        {
            get { return m_manager; }
            set { m_manager = value; }
        }

        protected bool isprocessing;
        protected string sFind = "";

        protected BindingList<Station> m_CalTS = new BindingList<Station>();

        protected List<Station> m_stations = new List<Station>();

        /// <summary>
        /// Add Header Use CheckBox
        /// </summary>
        protected CheckBox headerCheckBox = new CheckBox();

        /// <summary>
        /// Gets the calibration stations, set in the calibration "Time Series"
        /// </summary>
        /// <value>The stations.</value>
        public List<EVRALIX.EFDC.Station> Stations
        {
            get { return m_stations; }
        }

        public event EventHandler OnChange;

        /// <summary>
        /// Initializes a new instance of the <see cref="frmCalibTS" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        public frmCalibTS(Form parent, Model model)
        {
            InitializeComponent();
            this.m_model = model;
            // The dialog edits a clone of the model's calibration, so Cancel leaves the model
            // untouched; only OK and the plot buttons assign it back.
            this.m_calibration = Calibration.CloneCalib(m_model.Calibration);

            EE_Calibration.InitMMASeries(m_model);
            EE_Calibration.InitDataSeries(m_model);

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            SetControls();
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            this.Load += frmCali_Load;
        }

        /// <summary>
        /// Sets the controls.
        /// </summary>
        private void SetControls()
        {
            dgvData.AutoGenerateColumns = false;
            dgvData.TopLeftHeaderCell.Value = "No.";

            // The grid edits copies of the model's stations, so grid edits do not reach
            // m_model.CalTS until OK.
            foreach (var s in m_model.CalTS)
            {
                m_CalTS.Add(new Station(s));
            }

            BindingdgvData(m_CalTS);

            // TimeTol is kept in days but shown in minutes (1440 minutes per day), so a stored
            // 0.0104 shows as about 15.
            txtTimeTol.Text = (m_calibration.TimeTol * 1440).ToString();
            txtTimeOff.Text = m_calibration.TimeOffset.ToString();

            chkReLoad.Checked = m_calibration.ReloadResult;
            chkUseLayout.Checked = m_calibration.isUseLayout;
            this.chkAutoReport.Checked = m_calibration.isGenExported;
            chkMultiColumn.Enabled = m_calibration.isGenExported;
            this.chkMultiColumn.Checked = m_calibration.isGenExported && m_calibration.isMultiColumn;
            chkLoadExistingTS.Checked = m_calibration.UseExistingModelExtraction;

            chkEntireSeries.Checked = m_calibration.isEntireDataSeries;
            chkEntireModel.Checked = m_calibration.isEntireModelSeries;

            mnuApplyUserDefined.Checked = TS_General.isApplyStyle;
            chkSplit.Checked = m_calibration.isSplit;
            txtDuration.Text = m_calibration.Duration.ToString();
            txtCount.Text = m_CalTS.Count.ToString();

            // A value of -1 means the window was never set; it falls back to the model's own start
            // or end time.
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

            // TBegin and TEnd mirror the calibration window and are what the statistics and plot
            // calls receive.
            TBegin = m_calibration.TBegin;
            TEnd = m_calibration.TEnd;

            // The calendar boxes show DateBase plus the day offset, so 1.5 shows as noon of the
            // second day.
            tbxStartDate.Text = m_model.Timing.DateBase.AddDays(TBegin).ToString(StringConstants.FormatDateTime);
            tbxEndDate.Text = m_model.Timing.DateBase.AddDays(TEnd).ToString(StringConstants.FormatDateTime);
            IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar); m_diag = IODiagnostic.Instance;


            // Index 0 holds the time-series layout and index 1 the correlation layout; the browse
            // buttons, GetControls and this line all rely on that order.
            txtTSLayout.Text = m_calibration.LayoutFile[0];
            txtCPLayout.Text = m_calibration.LayoutFile[1];
            txtModelLabel.Text = m_calibration.ModelLabel;
            txtDataLabel.Text = m_calibration.DataLabel;
            SetChkColumn();
        }

        /// <summary>
        /// Gets the layout.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="LoadData">if set to <c>true</c> [load data].</param>
        /// <param name="LoadTitle">if set to <c>true</c> [load title].</param>
        public void GetLayout(string filename, bool LoadData = false, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            txtTSLayout.Text = filename;
            m_calibration.LayoutOpts[0] = LoadData;
            m_calibration.LayoutOpts[1] = LoadTitle;
            m_calibration.LayoutOpts[2] = ignoreYaxes;
        }

        /// <summary>
        /// Gets the controls.
        /// </summary>
        private void GetControls()
        {
            // Each failed TryParse leaves val at 0, so an empty offset, tolerance or duration box
            // is stored as 0.
            float val = 0;
            float.TryParse(txtTimeOff.Text, out val);
            m_calibration.TimeOffset = val;
            float.TryParse(txtTimeTol.Text, out val);
            // This is the inverse of the display conversion: 15 minutes entered becomes 15 / 1440
            // = 0.0104 days. Unparsable text leaves val at 0, so the tolerance becomes 0.
            m_calibration.TimeTol = val/1440.0f;
            // The window is clamped here before it is copied into the calibration.
            GetTimeStart_Stop();
            m_calibration.TBegin = TBegin;
            m_calibration.TEnd = TEnd;
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.isUseLayout = chkUseLayout.Checked;

            // Grid values are copied into the stations before the layout and report options are
            // stored, so every later step sees the current grid.
            dvgData2Stations(ref m_CalTS);

            m_calibration.LayoutFile[1] = txtCPLayout.Text;
            m_calibration.LayoutFile[0] = txtTSLayout.Text;
            m_calibration.isSplit = chkSplit.Checked;

            float.TryParse(txtDuration.Text, out val);
            m_calibration.Duration = val;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;

            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            TS_General.isApplyStyle = mnuApplyUserDefined.Checked;
            // The layout options from LayoutSettings replace those set through GetLayout.
            m_calibration.LayoutOpts = LayoutSettings.LayoutOpts;
        }

        /// <summary>
        /// Binds the stations to the grid.
        /// </summary>
        /// <param name="m_stations">The stations.</param>
        private void BindingdgvData(BindingList<Station> m_stations)
        {
            // A new BindingSource is made on every rebind. DataSource is cleared first so the grid
            // drops its old binding before it takes the new list.
            BindingSource m_bs = new BindingSource();
            m_bs.DataSource = m_stations;

            dgvData.DataSource = null;
            dgvData.DataSource = m_bs;
            dgvData.RefreshEdit();
        }

        /// <summary>
        /// Validates the dgv data.
        /// </summary>
        /// <param name="rowIdx">Index of the row.</param>
        private void ValidatedgvData(int rowIdx)
        {
            try
            {
                // Out-of-range indexes are ignored, because this also runs from CellValueChanged
                // while rows are being rebuilt.
                if (rowIdx >= 0 && rowIdx < dgvData.Rows.Count && dgvData.Rows.Count > 0)
                {
                    DataGridViewRow row = dgvData.Rows[rowIdx];
                    DataGridViewCell parCell = row.Cells["ColFile"];

                    if (parCell.Value != null)
                    {
                        // The path is tested upper-cased, so "none" in any case counts as no file.
                        // A path that is set but missing is shown in pink.
                        string fiename = (parCell.Value?.ToString() ?? "0").ToUpper();
                        if (!string.IsNullOrEmpty(fiename) && fiename != "NONE" && !File.Exists(parCell.Value.ToString()))
                        { // a file name is set but the file does not exist
                            parCell.Style.BackColor = Color.LightPink;
                        }
                        else
                        {
                            parCell.Style.BackColor = Color.White;
                        }
                    }

                    // X and Y are taken by position, as columns 1 and 2 of the designer order
                    // (ColX, ColY).
                    DataGridViewCell xCell = row.Cells[1];
                    DataGridViewCell yCell = row.Cells[2];
                    // A blank or unparsable coordinate is read as 0 and then tested against the
                    // grid like any other point.
                    double x = Utilities.ParseDbl(xCell.Value?.ToString() ?? "0", 0);
                    double y = Utilities.ParseDbl(yCell.Value?.ToString() ?? "0", 0);

                    bool isInside = m_model.Grid.isInside(x, y);
                    string strParam = (row.Cells["ColPar"].Value != null) ? row.Cells["ColPar"].Value?.ToString() ?? "0" : "";

                    // A station outside the model grid is shown in pink and its Use box is
                    // cleared, so it cannot take part in plots or statistics.
                    if (!isInside)
                    {
                        xCell.Style.BackColor = Color.LightPink;
                        yCell.Style.BackColor = Color.LightPink;
                        if (!false.Equals(row.Cells["ColUse"].Value)) row.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                    }
                    else
                    {
                        xCell.Style.BackColor = Color.White;
                        yCell.Style.BackColor = Color.White;
                    }

                    int I = 0;
                    int J = 0;
                    int K = 0;

                    // GetParams resolves the parameter text into cell indexes I, J and K.
                    EE_Calibration.GetParams(m_model, strParam, ref I, ref J, ref K);

                    if (I == -999)
                    {
                        row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                        if (!false.Equals(row.Cells["ColUse"].Value)) row.Cells["ColUse"].Value = false; // Mono raises CellValueChanged for an unchanged value too
                    }
                    else
                    {
                        row.Cells["ColPar"].Style.BackColor = Color.White;
                    }
                    // A null Use cell counts as unused. Otherwise the cell's text is parsed as a
                    // bool, and any text that does not parse also counts as false.
                    if (row.Cells["ColUse"].Value == null)
                    {
                        m_CalTS[rowIdx].IsUsed = false;

                    }
                    else
                    {
                        var val = false;
                        bool.TryParse(row.Cells["ColUse"].Value?.ToString() ?? "0", out val);
                        m_CalTS[rowIdx].IsUsed = val;

                    }
                    dgvData.RefreshEdit();
                }
            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
        }


        /// <summary>
        /// Handles the CellMouseDown event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellMouseEventArgs" /> instance containing the event data.</param>
        private void dgvData_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Logging is off while the clicked cell's text is echoed to the status bar, so these
            // echoes are not written to the log.
            m_diag.isWriteLog = false;

            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            { // valid cell index
                if (dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
                {
                    sFind = dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();
                    m_diag.SetText(sFind);
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                // The pending cell edit is committed and copied into the stations first, so the
                // parameter dialog opens on current values.
                dgvData.CommitEdit(DataGridViewDataErrorContexts.LeaveControl);
                dvgData2Stations(ref m_CalTS);

                // The row index is checked against the station list, not the grid, because the two
                // can differ in length.
                if (e.RowIndex >= 0 && e.RowIndex < m_CalTS.Count)
                {
                    EVRALIX.EFDC.Station stat = m_CalTS[e.RowIndex];

                    /// a new station
                    if (stat is null)
                    {
                        stat = new Station(0);
                        stat.Type = ComparisonType.TS;
                    }

                    var ctl = new frmCalibParams(m_model, stat, ComparisonType.TS);
                    Utilities.SetControlCenter(this.m_parent, ctl);
                    var res = ctl.ShowDialog(m_parent);

                    // After OK, the view code is refreshed and isUpdatedCalibParams is set. From
                    // then on dvgData2Stations stops calling GetParams, so the dialog's choices
                    // are not recomputed over.
                    if (res == DialogResult.OK)
                    {
                        stat.GetViewParametersCode(m_model); // make sure is alway up to date
                        ValidatedgvData(e.RowIndex);
                        isUpdatedCalibParams = true;
                        dgvData.Refresh();
                    }
                }
            }
            m_diag.isWriteLog = true;
        }

        /// <summary>
        /// Handles the Click event of the btnLineStyle control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnLineStyle_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the RowPostPaint event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewRowPostPaintEventArgs" /> instance containing the event data.</param>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        /// <summary>
        /// Handles the Click event of the btnCopy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            DataGrid.CopyToClipboard(dgvData);
        }

        /// <summary>
        /// Handles the Click event of the btnPaste control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            // The paste receives a copy of the station list made with ToList.
            EE_Calibration.PasteFromClipboard(dgvData, ComparisonType.TS, m_CalTS.ToList());
        }

        /// <summary>
        /// Handles the Click event of the btnInsert control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            List<int> RowIndexs = new List<int>();
            int RowMaxIndex = 0;

            // Grid edits are flushed into the stations before a row is copied.
            dvgData2Stations(ref m_CalTS);

            // RowIndexs collects each selected row once. RowMaxIndex decides where the new station
            // goes.
            foreach (DataGridViewCell cell in dgvData.SelectedCells)
            {
                if (!RowIndexs.Contains(cell.RowIndex))
                    RowIndexs.Add(cell.RowIndex);

                if (RowMaxIndex <= 0) RowMaxIndex = cell.RowIndex;
                else RowMaxIndex = (RowMaxIndex > cell.RowIndex) ? cell.RowIndex : RowMaxIndex;
            }

            EVRALIX.EFDC.Station stat = new Station(0);
            stat.Type = ComparisonType.TS;

            // When RowMaxIndex is a valid row, the new station copies that row's station.
            // Otherwise it is a blank time-series station whose group is RowMaxIndex + 1.
            if (RowMaxIndex >= 0 && RowMaxIndex < m_CalTS.Count)
            {
                stat = new Station(m_CalTS[RowMaxIndex]);
            }
            else
            {
                stat.GrpID = RowMaxIndex + 1;
            }

            try
            {
                int i = dgvData.CurrentRow.Index;
                dgvData.CurrentCell = dgvData.Rows[i].Cells[0];
            }
            catch (NullReferenceException ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }

            // The station is inserted at RowMaxIndex, ahead of the row it copies.
            m_CalTS.Insert(RowMaxIndex++, stat);
            // The Use column is not bound to the stations, so it is filled again for the rows
            // the insert moved down.
            for (int r = 0; r < dgvData.Rows.Count && r < m_CalTS.Count; r++)
                dgvData.Rows[r].Cells["ColUse"].Value = m_CalTS[r].IsUsed;

            dgvData.CurrentCell = dgvData.Rows[idx].Cells[0];
            // The count box is updated by hand, because it is not bound to the list.
            txtCount.Text = m_CalTS.Count.ToString();
        }


        /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (dgvData.SelectedCells.Count == 0)
            {
                return;
            }
            // Rows are deleted through the grid, so the count shown here is the grid's row count.
            DataGrid.DeleteEntireRows(dgvData);
            txtCount.Text = dgvData.RowCount.ToString();
        }

        /// <summary>
        /// Handles the Click event of the btnImport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    Title = "Import Calibration Data",
                    Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*",
                    FilterIndex = 2,
                    InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath),
                };
                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // Import replaces the whole station list with the stations read from the
                    // [General] section. The count is read from its nTSCalib key, the same key
                    // Export writes.
                    using (IniFile fi = new IniFile(openFileDialog1.FileName))
                    {
                        m_CalTS = new BindingList<Station>(EE_Calibration.Read_EE_Calib(m_model, fi, "General", "nTSCalib", ComparisonType.TS));
                    }

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
                    // The imported list is a new object, so the grid has to be rebound to it.
                    BindingdgvData(m_CalTS);
                    txtCount.Text = m_CalTS.Count.ToString();
                }
            }
            catch (Exception eh)
            {
                DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnExport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Grid edits are flushed into the stations before they are written.
            dvgData2Stations(ref m_CalTS);
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog
                {
                    Title = "Export Calibration Data",
                    Filter = "EFDC.EE|EFDC.EE|EFDC+ Explorer Files (*.EE)|*.EE|All Files (*.*)|*.*",
                    FilterIndex = 2,
                    FileName = "CalTS_Format.EE",
                    InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath),
                };

                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        using (StreamWriter recordFile = new StreamWriter(saveFileDialog1.FileName))
                        {
                            // Export starts with [General] and nTSCalib=<count>, then the station
                            // entries, so Import can read the file back.
                            recordFile.WriteLine(@"[{0}]", "General");
                            recordFile.WriteLine(@"{0}={1}", "nTSCalib", m_CalTS.Count);
                            EE_Calibration.Write_EE_File(recordFile, m_CalTS.ToList(), m_model.Grid.KC, "TSCalib", ComparisonType.TS);
                        }
                    }
                    catch (Exception exc)
                    {
                        // A write error is reported here, and the working folder is still updated
                        // below.
                        CommonLib.ShowReadWriteFileError(saveFileDialog1.FileName, exc, true);
                    }

                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));
                }
            }
            catch (Exception eh)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnReport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnReport_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            // The menu item's Tag modulo 10000 gives the station selector: a Tag of 10003 gives 3.
            // A click on a plain button gives 0, which means all used stations.
            int idx = (sender is ToolStripMenuItem) ? (int)((ToolStripMenuItem)sender).Tag % 10000 : 0;

            // Controls are read first, so the time window and options used below match the screen.
            GetControls();

            // Clearing isCalViewMenu makes Get_TSGroup take every used station and ignore idx.
            m_model.isCalViewMenu = false;

            m_diag.SetText("Loading Calibration Data");

            m_tsgroups = Get_TSGroup(idx);

            // With no used station there is nothing to compute, and the cursor is restored before
            // returning.
            if (m_tsgroups is null || m_tsgroups.Count == 0)
            {
                DialogService.Show("There is no data to report!", EE_Config.ApplicationName());
                this.Cursor = Cursors.Default;
                return;
            }

            // Statistics run only over m_stations, which Get_TSGroup has just refilled.
            m_calibration.CalibrationStatistics_TS(ViewLayerFactory.Source, m_model, m_stations, ComparisonType.TS, chkReLoad.Checked, 0, TBegin, TEnd);

            frmReportsOpts ctl = new frmReportsOpts(m_model, m_stations, ComparisonType.TS);

            this.Cursor = Cursors.Default;
            Utilities.SetControlCenter(this, ctl);
            ctl.Show(this);
        }

        /// <summary>
        /// Gets the start / stop time.
        /// </summary>
        /// <returns><c>true</c> if is parseable, <c>false</c> otherwise.</returns>
        bool GetTimeStart_Stop()
        {
            // Text that does not parse becomes 0 and is then clamped like any other value.
            double.TryParse(tbxTimeStart.Text, out TBegin);
            double.TryParse(tbxTimeStop.Text, out TEnd);

            var max = m_model.Timing.TEND;
            // A start or stop outside the model's run is reset to the run's own start or end. For
            // a run from 0 to 365, a stop of 400 becomes 365.
            if (TBegin < m_model.Timing.TBEGIN || TBegin > max)
            {
                TBegin = m_model.Timing.TBEGIN;
            }

            if (TEnd < m_model.Timing.TBEGIN || TEnd > max)
            {
                TEnd = m_model.Timing.TEND;
            }

            // Entire Model overrides any typed window with the full model run.
            if (chkEntireModel.Checked)
            {
                TBegin = m_model.Timing.TBEGIN;
                TEnd = m_model.Timing.TEND;
            }
            return true;
        }

        /// <summary>
        /// Handles the Click event of the btnTSPlots control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnTSPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;
            // GetTimeStart_Stop always returns true in the shown code, so this return is never
            // taken.
            if (!GetTimeStart_Stop())
                return;
            GetControls();
            // The plot code reads the calibration from the model, so it is assigned before
            // plotting.
            m_model.Calibration = m_calibration;
            Plot_TS(sender, e, m_diag);
        }

        private void ShowExistData()
        {
            string paramName;
            string filinam = "";
            for (int i = 0; i < m_CalTS.Count; i++)
            {
                if (m_CalTS[i].IsUsed)
                {
                    m_CalTS[i].Prefix = "TS";
                    paramName = m_CalTS[i].Parameter == null ? "None" : m_CalTS[i].Parameter.Name;
                    if (m_CalTS[i].Parameter == null && m_CalTS[i].VarID != 0)
                    {
                        paramName = EVRALIX.Common.Utilities.GetDescription(m_CalTS[i].VarID);
                    }

                    // The image name is the prefix, the ID as three digits, the station name and
                    // the parameter name. For example, TS, 7, "A" and "Salinity" give
                    // TS007_A_Salinity.png, and the export name is the same with .dat.
                    m_CalTS[i].FileImage = string.Format(@"{0}{1:D3}_{2}_{3}.png", m_CalTS[i].Prefix, m_CalTS[i].ID, m_CalTS[i].Name, paramName);
                    m_CalTS[i].FileExport = Path.ChangeExtension(m_CalTS[i].FileImage, ".dat");
                    // filinam is set only when export or reuse of extractions is on. Otherwise it
                    // stays empty and the test below fails.
                    if (chkAutoReport.Checked || chkLoadExistingTS.Checked)
                    {
                        filinam = FolderEE.CheckFolder(m_calibration.Calib_Paths[3], "", true) + m_CalTS[i].FileExport;
                    }

                    // A used station whose export file already exists keeps its TS names; the
                    // later stations are still named.
                    if (File.Exists(filinam))
                        continue;

                    // When no extraction file exists, the image is renamed with the CP prefix.
                    m_CalTS[i].Prefix = "CP";
                    paramName = m_CalTS[i].Parameter == null ? "None" : m_CalTS[i].Parameter.Name;
                    m_CalTS[i].FileImage = string.Format(@"{0}{1:D3}_{2}_{3}.png", m_CalTS[i].Prefix, m_CalTS[i].ID, m_CalTS[i].Name, paramName);

                }
            }
        }

        /// <summary>
        /// Gets the tsgroup.
        /// </summary>
        /// <param name="idx">The index.</param>
        /// <returns>System.Int32[].</returns>
        private List<int> Get_TSGroup(int idx)
        {
            // Both lists are rebuilt on every call. The results are returned and also kept in the
            // fields.
            this.m_tsgroups = new List<int>();
            this.m_stations = new List<Station>();
            foreach (Station s in m_CalTS)
            {
                // With Reload ticked, both loaded flags are cleared so the data are read again.
                s.IsModelLoaded = chkReLoad.Checked ? false : s.IsModelLoaded;
                s.IsDataLoaded = chkReLoad.Checked ? false : s.IsDataLoaded;
            }

            if (!m_model.isCalViewMenu)
            {
                // Each group appears once, in the order of the first used station that carries it.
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
                    // idx is a parameter, so setting it here has no effect outside this method.
                    idx = 1;
                }
                else if (idx >= 0 || idx < m_CalTS.Count)
                {
                    // A non-zero idx counts from 1, so it maps to m_CalTS[idx - 1]. That station
                    // is forced to used.
                    m_tsgroups.Add(idx);
                    m_CalTS[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalTS[idx - 1]);
                }
                else if (idx < 0 || idx > m_CalTS.Count)
                {
                    idx = 1;
                    m_tsgroups.Add(idx);
                    m_CalTS[idx - 1].IsUsed = true;
                    m_stations.Add(m_CalTS[idx - 1]);
                }
            }
            return m_tsgroups;
        }

        /// <summary>
        /// Plot time series graph.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <param name="diag">The diag.</param>
        private void Plot_TS(object sender, EventArgs e, IODiagnostic diag)
        {
            // Tag modulo 10000 picks one station, and 0 means all of them. A null e is passed on
            // as the flag for an automatic plot.
            int idx = (sender is ToolStripMenuItem) ? (int)((ToolStripMenuItem)sender).Tag % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalTS.ToList(), ComparisonType.TS, diag);
        }

        /// <summary>
        /// Reads the chart layout from the ini file.
        /// </summary>
        /// <param name="fi">The fi.</param>
        /// <param name="chart">The chart.</param>
        /// <param name="Section">The section.</param>
        /// <param name="layoutOpts">The layout options.</param>
        private void ReadLayout(IniFile fi, EFDCChart chart, string Section, bool[] layoutOpts)
        {
            // The chart section is looked up in order: the named section, then "ChartLayout", then
            // the named section with the suffix _1.
            if (fi.ReadSection(Section).Count > 0)
            {
                chart.ReadIniFile(fi, Section, layoutOpts);
            }
            else
            {
                if (fi.ReadSection("ChartLayout").Count > 0)
                {
                    chart.ReadIniFile(fi, "ChartLayout", layoutOpts);
                }
                else
                {
                    Dictionary<string, string> reslts1 = fi.ReadSection(Section);
                    if (reslts1.Count <= 0)
                    {
                        Section = String.Format(Section + "_{0}", 1);
                    }

                    if (reslts1.Count > 0)
                    {
                        chart.ReadIniFile(fi, Section, layoutOpts);
                    }

                }
            }
        }
        public void ReadIniFile(IniFile fi, string Section, object sender, bool[] layoutOpts, bool isCP = false, IODiagnostic diag = null)
        {
            string Name = "Form";
            try
            {
                int nGrps = 0;
                nGrps = fi.ReadInteger(Section, "nGroups", nGrps);

                // Only these positions of layoutOpts are read here: 1 for the path, 4 for the
                // series, 6 for the axes, 7 for the control and 8 for the title.
                bool doPath = layoutOpts[1];
                bool doSeries = layoutOpts[4];
                bool doAxis = layoutOpts[6];
                bool doTitle = layoutOpts[8];
                bool doCtl= layoutOpts[7];
                // When the model path is taken from the file, the model may change, so the -1
                // defaults and the time window are rebuilt from the new model.
                if (EE_Calibration.UpdateModelPath(fi, Section, doPath, ref m_manager, ref m_model))
                {
                    this.Text = this.ToString();
                    if (m_model.Calibration.TBegin == -1)
                    {
                        m_model.Calibration.TBegin = m_model.Timing.TBEGIN;
                    }

                    if (m_model.Calibration.TEnd == -1)
                    {
                        m_model.Calibration.TEnd = m_model.Timing.TEND;
                    }

                    TBegin = m_model.Calibration.TBegin;
                    TEnd = m_model.Calibration.TEnd;
                }

                frmPlotCalibTS ctl;
                // A new plot window is made unless the caller is already one; otherwise the
                // caller's window is reused.
                if (!(sender is frmPlotCalibTS) && m_parent is frmMain)
                {
                    ctl = new frmPlotCalibTS(m_parent, m_model, ((frmMain)m_parent).Manager);
                }
                else
                {
                    ctl = sender as frmPlotCalibTS;
                }
                ctl.Calitype = isCP ? ComparisonType.CP : ComparisonType.TS;
                

                // The correlation and time-series charts are kept in separate shared lists in
                // TS_General.
                var charts = isCP ? TS_General.CalCP : TS_General.CalTS;

                
                /// reads the control subsection dimensions, font sizes and window size
                fi.ReadControl(ctl, Section, Name + ".CTL", doCtl, doTitle);
                /// reads the subsection for this chart

                if (doPath)
                {
                    // The groups list is pre-filled with nGrps zeros, so the indexed assignments
                    // below work.
                    if (nGrps >= 1)
                        m_tsgroups = new List<int>(new int[nGrps]);
                    else
                        m_tsgroups = new List<int>();

                    // Files with the .tsl or .vpl extension carry only a layout, so station data
                    // are not bound for them.
                    string ext = Path.GetExtension(fi.FileName).ToLower();
                    if (ext != ".tsl" && ext != ".vpl")
                    {
						// The caller's diagnostic is used when one is passed in; otherwise the
						// form's own is used.
						if (diag is null)
						{
							EE_Calibration.BindCalibData(ctl, m_CalTS.ToList(), null, m_diag, isCP);
						}
						else
						{
							EE_Calibration.BindCalibData(ctl, m_CalTS.ToList(), null, diag, isCP);
						}
                    }
                    if (charts is null)
                    {
                        charts = new List<EFDCChart>();
                    }

                    if (nGrps >= 1)
                    {
                        ctl.Groups = m_tsgroups;
                        // Groups are numbered from 1. A chart is added whenever the list is too
                        // short, and each group reads the section Section_<group id>, where the
                        // group id defaults to n.
                        for (int n = 1; n <= nGrps; n++)
                        {
                            if (charts.Count < n)
                            {
                                EFDCChart chart = new EFDCChart();
                                charts.Add(chart);
                            }
                            m_tsgroups[n - 1] = fi.ReadInteger(Section, String.Format("Group_{0}", n), n);
                            charts[n - 1].ReadIniFile(fi, string.Format(Section + "_{0}", m_tsgroups[n - 1]), layoutOpts);
                        }
                    }
                    else
                    {
                        // Without group entries, only the chart of the current group is read,
                        // through the same fallback chain.
                        ReadLayout(fi, charts[ctl.GroupIdx], Section, layoutOpts);
                    }
                }
                else
                {
                    if (nGrps >= 1)
                    {
                        // Without a path, only the current group's section is read. GroupIdx
                        // counts from 0, so index 2 reads Section_3.
                        Section = String.Format(Section + "_{0}", ctl.GroupIdx + 1);
                        if (fi.ReadSection(Section).Count > 0)
                        {
                            charts[ctl.GroupIdx].ReadIniFile(fi, Section, layoutOpts);
                        }
                    }
                    else
                    {
                        ReadLayout(fi, charts[ctl.GroupIdx], Section, layoutOpts);
                    }
                }

                // The chart read from the file is applied to the plot window's chart.
                ctl.EFDC_Chart.Set_Properties(charts[ctl.GroupIdx], true, isCP, doSeries, doAxis, true);

				m_diag.SetText("");
				m_diag.Done();
			}
            catch (Exception ex)
            {
                // A failure here is only reported to Sentry; the user sees no message.
                Sentry.SentrySdk.CaptureException(ex);
            }


        }

        /// <summary>
        /// Writes the ini file.
        /// </summary>
        /// <param name="fo">The fo.</param>
        /// <param name="Section">The section.</param>
        public void WriteIniFile(StreamWriter fo, string Section, Form parent, List<int> Groups, bool isCP = false, bool isAsk = false)
        {
            try
            {
                fo.WriteLine(@"[{0}]", Section);
                if (!isAsk)
                {
                    // A file written with isAsk set has no model id or path, so it can be applied
                    // to any model.
                    fo.WriteLine(@"ModelID={0}", m_model.RunID);
                    fo.WriteLine(@"ModelPath={0}", m_model.originalFolder);
                }

                IniWriter.WriteControl(fo, "Form", parent);
                int sGroup = 0;

                // The writer must be backed by a FileStream, because the extension is taken from
                // the stream's file name.
                string extnam = Path.GetExtension(((FileStream)(fo.BaseStream)).Name);

                var charts = isCP ? TS_General.CalCP : TS_General.CalTS;
                int grpIdx = ((frmPlotCalibTS)parent).GroupIdx;
                // A negative group index is treated as the first group.
                if (grpIdx < 0)
                {
                    grpIdx = 0;
                }
                // The window's current chart is copied into the shared list before it is written,
                // so the file matches what is on screen.
                charts[grpIdx].Set_Properties(((frmPlotCalibTS)parent).EFDC_Chart, true, isCP, true, TS_General.isApplyStyle, true);

				// Files that are not .tsl hold nGroups, one Group_n entry per group, and one
				// Section_<group id> chart for each. A .tsl file holds a single chart under the
				// bare section name.
				if (extnam.ToLower() != ".tsl")
				{
					fo.WriteLine(@"nGroups={0}", Groups.Count);
					sGroup = 1;
					for (; sGroup <= Groups.Count; sGroup++)
					{
						fo.WriteLine(@"Group_{0}={1}", sGroup, Groups[sGroup - 1]);
					}
					sGroup = 0;
					foreach (EFDCChart s in charts)
					{
						// Charts beyond the number of groups are not written.
						if (Groups != null && sGroup < Groups.Count)
						{
							s.WriteIniFile(fo, string.Format(Section + "_{0}", Groups[sGroup]), true);
						}
						sGroup++;
					}
				}
				else
				{
					// The index is kept inside the chart list before the single chart is written.
					if (grpIdx > charts.Count - 1) grpIdx = charts.Count - 1;
					if (grpIdx < 0 && charts.Count > 0) grpIdx = 0;
					charts[grpIdx].WriteIniFile(fo, Section, false);
				}

			}
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }

        }

        /// <summary>
        /// Handles the Click event of the btnCRPlots control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnCRPlots_Click(object sender, EventArgs e)
        {
            m_model.isCalViewMenu = false;
            GetControls();
            // The correlation plot reads the calibration from the model, so it is assigned before
            // plotting.
            m_model.Calibration = m_calibration;
            Plot_Correlation(sender, e, m_diag);
        }

        /// <summary>
        /// Plot correlation graph.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        /// <param name="diag">The diag.</param>
        private void Plot_Correlation(object sender, EventArgs e, IODiagnostic diag)
        {
            int idx = (sender is ToolStripMenuItem) ? (int)((ToolStripMenuItem)sender).Tag % 10000 : 0;
            EE_Calibration.ShowPlotCalibTS(this, m_model, idx, e == null, m_calibration, m_CalTS.ToList(), ComparisonType.CP, diag);
        }

        /// <summary>
        /// Handles the Click event of the btnOK control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GetControls();
            // Only OK writes both the calibration and the station list back to the model.
            m_model.Calibration = m_calibration;

            m_model.CalTS = m_CalTS.ToList();
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handles the CellValueChanged event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs" /> instance containing the event data.</param>
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header-row changes, with a row index of -1, are not validated.
            if (e.RowIndex >= 0)
            { // valid cell index
                ValidatedgvData(e.RowIndex);
            }
        }

        /// <summary>
        /// Handles the KeyDown event of the txtCount control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        private void txtCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the count at once, just as leaving the box does.
            if (e.KeyCode == Keys.Enter) txtCount_Leave(sender, e);
        }

        /// <summary>
        /// Handles the KeyUp event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyEventArgs" /> instance containing the event data.</param>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (dgvData.CurrentCell is null)
                return;
            int i = dgvData.CurrentCell.ColumnIndex;
            int j = dgvData.CurrentCell.RowIndex;

            if (i > 0 && i > 0 && dgvData.CurrentCell.Value != null)
            {
                sFind = dgvData.CurrentCell.Value.ToString();
                m_diag.SetText(sFind);
            }

            if (e.Control && e.KeyCode == Keys.U)
            {
                // Ctrl+U puts the grid back to the model's saved stations, row for row. Only cells
                // that are not empty are reset.
                var dialogResult = DialogService.Show(@"Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult.Equals(DialogResult.Yes))
                { // yes
                    // The grid rows are matched to m_model.CalTS by position. Rows past the end of
                    // that list (stations added since) are left as they are.
                    for (i = 0; i < dgvData.Rows.Count && i < m_model.CalTS.Count; i++)
                    {
                        if (dgvData.Rows[i].Cells["ColID"].Value != null)
                            dgvData.Rows[i].Cells["ColID"].Value = m_model.CalTS[i].Name;
                        if (dgvData.Rows[i].Cells["ColX"].Value != null)
                            dgvData.Rows[i].Cells["ColX"].Value = m_model.CalTS[i].X;
                        if (dgvData.Rows[i].Cells["ColY"].Value != null)
                            dgvData.Rows[i].Cells["ColY"].Value = m_model.CalTS[i].Y;
                        if (dgvData.Rows[i].Cells["ColK"].Value != null)
                            dgvData.Rows[i].Cells["ColK"].Value = m_model.CalTS[i].K;
                        if (dgvData.Rows[i].Cells["ColZ"].Value != null)
                            dgvData.Rows[i].Cells["ColZ"].Value = m_model.CalTS[i].Z;
                        if (dgvData.Rows[i].Cells["ColFile"].Value != null)
                            dgvData.Rows[i].Cells["ColFile"].Value = m_model.CalTS[i].FileData;
                        if (dgvData.Rows[i].Cells["ColPar"].Value != null)
                            dgvData.Rows[i].Cells["ColPar"].Value = m_model.CalTS[i].ViewParID;
                        if (dgvData.Rows[i].Cells["ColFilter"].Value != null)
                            dgvData.Rows[i].Cells["ColFilter"].Value = m_model.CalTS[i].Ravg;
                        if (dgvData.Rows[i].Cells["ColGroup"].Value != null)
                            dgvData.Rows[i].Cells["ColGroup"].Value = m_model.CalTS[i].GrpID;
                    }
                }
            }


            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch frm = new frmDataSearch();
                var found = false;
                frm.strFind = sFind;
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double val = 0;
                    // Find compares numbers when the search text is a number, else the cell text
                    // (case ignored).
                    bool isNumber = double.TryParse(frm.strFind, out val);
                    for (int i1 = 0; i1 < dgvData.Rows.Count; i1++)
                    {
                        for (int j1 = 0; j1 < dgvData.ColumnCount; j1++)
                        {
                            if (dgvData.Rows[i1].Cells[j1].Value != null)
                            {
                                double val1 = 0;
                                bool cellIsNumber = double.TryParse(dgvData.Rows[i1].Cells[j1].Value?.ToString() ?? "0", out val1);
                                if (isNumber ? (cellIsNumber && val1 == val)
                                             : String.Equals(dgvData.Rows[i1].Cells[j1].Value.ToString(), frm.strFind, StringComparison.OrdinalIgnoreCase))
                                {
                                    found = true;
                                    dgvData.Rows[i1].Cells[j1].Style.BackColor = Color.Black;
                                    dgvData.Rows[i1].Cells[j1].Style.ForeColor = Color.White;
                                    // The break stops at the first match in a row; the remaining
                                    // rows are still searched.
                                    break;
                                }
                            }
                        }
                    }
                    if (!found)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }

            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch frm = new frmDataSearch();
                frm.strFind = sFind;
                string valStr = "";
                Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Matching ignores case; only the matched part of a cell is replaced, the rest
                    // keeps its case.
                    sFind = frm.strFind.ToLower();
                    if (!string.IsNullOrEmpty(sFind))
                    {
                        for (int i1 = 0; i1 < dgvData.Rows.Count; i1++)
                        {
                            for (int j1 = 0; j1 < dgvData.ColumnCount; j1++)
                            {
                                if (dgvData.Rows[i1].Cells[j1].Value != null)
                                {
                                    string cellText = dgvData.Rows[i1].Cells[j1].Value.ToString();
                                    valStr = cellText.ToLower();
                                    if (valStr.Contains(sFind))
                                    {
                                        dgvData.Rows[i1].Cells[j1].Value = Regex.Replace(cellText, Regex.Escape(sFind), m => frm.strReplace, RegexOptions.IgnoreCase);
                                        if (!frm.replaceAll)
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
        /// Handles the DataBindingComplete event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewBindingCompleteEventArgs"/> instance containing the event data.</param>
        private void dgvData_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // CellValueChanged is unhooked while the Use cells are set, so ValidatedgvData does
            // not run for each row during binding. It is hooked again at the end.
            dgvData.CellValueChanged -= dgvData_CellValueChanged;
            // The loop stops at the shorter of the grid and the edited station list it shows.
            for (int i = 0; i < dgvData.Rows.Count && i < m_CalTS.Count; i++)
            {
                DataGridViewRow row = dgvData.Rows[i];

                DataGridViewCell parCell = row.Cells["ColFile"];

                if (parCell.Value != null)
                {
                    string fiename = parCell.Value.ToString().ToUpper();
                    if (!string.IsNullOrEmpty(fiename) && fiename != "NONE" && !File.Exists(parCell.Value.ToString()))
                    { // a file name is set but the file does not exist
                        parCell.Style.BackColor = Color.LightPink;
                    }
                    else
                    {
                        parCell.Style.BackColor = Color.White;
                    }
                }

                // The Use box and the parameter check are taken from the edited copy.
                row.Cells["ColUse"].Value = (m_CalTS[i].IsUsed);

                if (!m_CalTS[i].CheckParameters(m_model, false))
                {
                    row.Cells["ColPar"].Style.BackColor = Color.LightPink;
                }
            }
            dgvData.CellValueChanged += dgvData_CellValueChanged;
        }

        private bool GetCellCheckbox(DataGridViewRow row)
        {
            // An empty or null Use cell, or one that does not parse as a bool, counts as
            // unchecked.
            if ((row.Cells["ColUse"].Value != null) && !string.IsNullOrEmpty(row.Cells["ColUse"].Value.ToString()))
            {
                bool check = false;
                bool.TryParse(row.Cells["ColUse"].Value.ToString(), out check);
                return check;
            }
            return false;
        }

        /// <summary>
        /// Reload files from gird view
        /// </summary>
        /// <param name="stations"></param>
        private void dvgData2Stations(ref BindingList<EVRALIX.EFDC.Station> stations)
        {
            double x = 0.0F;
            double y = 0.0F;

            for (int i = 0; i < this.dgvData.Rows.Count && i < stations.Count; i++)
            {
                DataGridViewRow row = this.dgvData.Rows[i];

                x = stations[i].X;
                y = stations[i].Y;
                // The Use box of a station outside the grid is cleared before it is read, so such
                // a station always ends up unused.
                if (!m_model.Grid.isInside(x, y))
                {
                    row.Cells["ColUse"].Value = false;
                }

                stations[i].IsUsed = GetCellCheckbox(row);
               

                // After the parameter dialog has run, parameters are no longer recomputed, so the
                // user's choices are kept.
                if (!isUpdatedCalibParams)
                {
                    EE_Calibration.GetParams(m_model, stations[i], ComparisonType.TS, stations[i].ViewParID, chkLoadExistingTS.Checked);
                }
            }

            this.txtCount.Text = m_CalTS.Count.ToString();
            m_calibration.ReloadResult = chkReLoad.Checked;
            m_calibration.isGenExported = chkAutoReport.Checked;
            m_calibration.isMultiColumn = chkMultiColumn.Checked;
            m_calibration.isEntireDataSeries = chkEntireSeries.Checked;
            m_calibration.isEntireModelSeries = chkEntireModel.Checked;
            m_calibration.isUseLayout = chkUseLayout.Checked;
            // ShowExistData runs after the options above are stored. It rebuilds the image and
            // export names of each used station.
            ShowExistData();
            m_calibration.UseExistingModelExtraction = chkLoadExistingTS.Checked;
        }

        /// <summary>
        /// Handles the TextChanged event of the tbxTimeStart control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void tbxTimeStart_TextChanged(object sender, EventArgs e)
        {
            // isprocessing stops re-entry between the paired boxes: writing the date box fires its
            // own TextChanged, which would write back here.
            if (isprocessing) return;
            isprocessing = true;

            double val = 0;
            try

            {
                double.TryParse(tbxTimeStart.Text, out val);
                // A day value that takes the date out of DateTime's range throws; the exception is
                // caught and written to the console.
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(val).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception eh)
            {
                Console.WriteLine("Error: Invalid Time Start: " + eh.Message);
            }

            isprocessing = false;
        }

        /// <summary>
        /// Handles the TextChanged event of the tbx_TimeStop control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tbxTimeStop_TextChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;
            double val = 0;
            try
            {
                double.TryParse(tbxTimeStop.Text, out val);
                tbxEndDate.Text = m_model.Timing.DateBase.AddDays(val).ToString(StringConstants.FormatDateTime);
            }
            catch (Exception eh)
            {
                Console.WriteLine("Error: Invalid Time Stop: " + eh.Message);
            }
            isprocessing = false;
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvDataCalibration_KeyDown(sender, e, dgvData);
            this.txtCount.Text = m_CalTS.Count.ToString();
        }

        /// <summary>
        /// Handles the HelpButtonClicked event of the frmCalibTS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        private void frmCalibTS_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Handles the HelpRequested event of the frmCalibTS control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="hlpevent">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        private void frmCalibTS_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (System.Windows.Forms.Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Handles the Paint event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs" /> instance containing the event data.</param>
        private void dgvData_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Handles the Click event of the btnInfo control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            frmReport html = new frmReport("Help");
            html.Size = new Size(450, 700);
            html.LoadFile(frmReport.DocPath(@"HelpCalib.htm"));
            html.Show();
        }

        private void txtCount_Leave(object sender, EventArgs e)
        {
            int numRow = 0;
            int diffRow = 0;
            // A count that is not a whole number is rejected with a message, and the list is left
            // unchanged.
            if (!int.TryParse(txtCount.Text, out numRow))
            { // error
                DialogService.Show("Number of series is invalid", EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int n = 0;

            /// reads the last number of calib samples from the gird view if the count is invalid. 
            n = EVRALIX.Common.Utilities.ParseInt(txtCount.Text, n);
            // A negative count, or the current count, changes nothing.
            if (n == m_CalTS.Count || n < 0) return;

            if (n > m_CalTS.Count)
            {
                diffRow = n - m_CalTS.Count;
                int k = m_CalTS.Count;

                // New stations get IDs counting from 1 in each batch, while their names go on from
                // the current count. Raising 3 stations to 5 adds IDs 1 and 2, named Station_4 and
                // Station_5.
                for (int i = 0; i < diffRow; i++)
                {
                    var stat = new Station(0);

                    stat.Type = ComparisonType.TS;
                    stat.ID = i + 1;
                    stat.Name = "Station_" + (k + i + 1).ToString();
                    m_CalTS.Add(stat);
                }
            }
            else
            {
                // The number to remove is the current count minus the new count. Going from 5 to 2
                // removes 3 stations, starting at index 2.
                diffRow = m_CalTS.Count - n >= m_CalTS.Count ? m_CalTS.Count : m_CalTS.Count - n;
                List<Station> rem_stats = m_CalTS.ToList();
                rem_stats.RemoveRange(n, diffRow);
                // A new list replaces the old one, so the grid is rebound below.
                m_CalTS = new BindingList<Station>(rem_stats);
            }
            BindingdgvData(m_CalTS);
        }

        /// <summary>
        /// Layout Regenerate Btn. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                LayoutSettings.ShowDialog(this, m_model, "CalTS_Layout (*.cts)|*.cts", true);
            }
            catch (Exception eh)
            {
                DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Layout Regenerate Btn. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBrowseCP_Click(object sender, EventArgs e)
        {
            try
            {
                // The default layout lives in the work path's #calib_plots folder. A saved path
                // that still exists is offered instead.
                string path = FolderEE.CheckFolder(m_model.WorkPath, "#calib_plots\\", true);
                string filnam = Path.Combine(path, "CalCP_Layout.ccp");

                string savPath = m_calibration.LayoutFile[1];
                filnam = File.Exists(savPath) ? savPath : filnam;

                OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    FileName = filnam,
                    Filter = "CalCP_Layout (*.ccp)|*.ccp",
                    InitialDirectory = File.Exists(filnam) ? Path.GetDirectoryName(filnam) : path
                };

                if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    m_calibration.LayoutFile[1] = openFileDialog1.FileName;
                    txtCPLayout.Text = openFileDialog1.FileName;
                    // Setting the text is followed by an explicit call, so the box colour is
                    // refreshed at once.
                    txtCPLayout_TextChanged(sender, new EventArgs());
                }
            }
            catch (Exception eh)
            {
                DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkUseLayout control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkUseLayout_CheckedChanged(object sender, EventArgs e)
        {
            pnlLayout.Visible = chkUseLayout.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkEntireModel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkEntireModel_CheckedChanged(object sender, EventArgs e)
        {
            tbxTimeStart.Enabled = !chkEntireModel.Checked;
            tbxTimeStop.Enabled = !chkEntireModel.Checked;
        }

        /// <summary>
        /// Checks the change event of the chk split.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkSplit_CheckedChanged(object sender, EventArgs e)
        {
            lblInterval.Visible = chkSplit.Checked;
            txtDuration.Visible = chkSplit.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the chkAutoReport control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkAutoReport_CheckedChanged(object sender, EventArgs e)
        {
            chkMultiColumn.Enabled = chkAutoReport.Checked;
        }

        private void defineMMAToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EE_Calibration.InitMMASeries(m_model);
            frmEFDCSeries ctl = new frmEFDCSeries(TS_General.MMASeries, null, (int)charttype);
            ctl.Text = "Line Settings";
            Utilities.SetControlCenter(this, ctl);
            ctl.isCalibrationTool = true;
            ctl.ShowDialog(this);
        }

        private void lineStyleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_calibration.ModelLabel = txtModelLabel.Text;
            m_calibration.DataLabel = txtDataLabel.Text;
            EE_Calibration.InitDataSeries(m_model);
            frmEFDCSeries ctl = new frmEFDCSeries(TS_General.DataSeries, null, (int)charttype);
            ctl.Text = "Line Settings";
            Utilities.SetControlCenter(this, ctl);
            ctl.isCalibrationTool = true;
            ctl.ShowDialog(this);
        }

        private void applyUserDefinedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TS_General.isApplyStyle = !TS_General.isApplyStyle;
            mnuApplyUserDefined.Checked = TS_General.isApplyStyle;
        }

        /// <summary>
        /// Validates and changes entered cell value to user input string or numeric
        /// Check the str to double. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only these columns are numeric: X, Y, Layer, H, Param, Filter and Group. Name (0),
            // Data File (6) and Use (9) are left out.
            int[] columns = { 1, 2, 3, 4, 5, 7, 8 };
            if (DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex, columns))
            {
                // Setting e.Cancel keeps the cell in edit mode when the check reports bad input.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Changes the back color when the layout file does not exist.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtTSLayout_TextChanged(object sender, EventArgs e)
        {
            if (File.Exists(txtTSLayout.Text))
            {
                txtTSLayout.BackColor = System.Drawing.Color.White;
            }
            else
            {
                txtTSLayout.BackColor = System.Drawing.Color.LightPink;
            }
        }

        /// <summary>
        /// Handles the CellClick event of the dgvData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs" /> instance containing the event data.</param>
        private void dgvData_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGrid.SelectCheckBoxesByShiftCtrl(dgvData);
        }

        private void txtCPLayout_TextChanged(object sender, EventArgs e)
        {
            if (File.Exists(txtCPLayout.Text))
            {
                txtCPLayout.BackColor = System.Drawing.Color.White;
            }
            else
            {
                txtCPLayout.BackColor = System.Drawing.Color.LightPink;
            }
        }

        /// <summary>
        /// Adds the controls.
        /// </summary>
        public void AddControls()
        {
            try
            {
                var graphics = this.CreateGraphics();

                // Toolbar buttons are sized to 1.5 times the font height, less the vertical
                // margin. A 15-pixel font gives 22 minus the margin.
                int btnHeight = (int)(FontHeight * 1.50) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(btnHeight, btnHeight);
                mnuApplyUserDefined.ImageScaling = ToolStripItemImageScaling.None;
                toolStrip1.Height = btnHeight + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private void frmCali_Load(object sender, EventArgs e)
        {
            AddControls();
            SetChkColumn();
        }

        /// <summary>
        /// Sets the chk column.
        /// </summary>
        private void SetChkColumn()
        {
            SizeF size;
            int headerSize;
            int increament = 4;
            // check to see if the column already exists:
            DataGridViewColumn colHeader = dgvData.Columns["ColUse"];
            if (colHeader != null)
            {
                cUseIdx = dgvData.Columns.IndexOf(colHeader);
            }
            // If no column is named ColUse, cUseIdx keeps its last value, which starts at column
            // 0.
            DataGridViewColumn selectCol = dgvData.Columns[cUseIdx];

            size = TextRenderer.MeasureText("Use", selectCol.HeaderCell.Style.Font ?? selectCol.InheritedStyle.Font ?? dgvData.Font);
            // The header check box is at least 18 pixels square, and larger only when the "Use"
            // text is taller than 16 pixels.
            headerSize = (size.Height > 16) ? (int)size.Height : 18;
            increament = headerSize / 2;

            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                size = TextRenderer.MeasureText(col.HeaderText, col.HeaderCell.Style.Font ?? col.InheritedStyle.Font ?? dgvData.Font);
                increament = headerSize;
                // A column narrower than its header text plus one check-box size is widened to fit
                // the text.
                if (size.Width + increament > col.Width)
                {
                    col.Width = (int)size.Width + increament;
                }
            }

            increament = headerSize;
            // size still holds the last column's header width at this point.
            selectCol.Width = (int)size.Width + headerSize + increament;
            selectCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCheckBox.Size = new Size(headerSize, headerSize);
            headerCheckBox.BackColor = Color.Transparent;
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            // The check box is placed one and a half box widths left of the header's right edge,
            // and centred vertically.
            this.headerCheckBox.Location =
             new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2,
                (rect.Y + ((rect.Height / 2) - (headerCheckBox.Size.Height / 2))));

            dgvData.ColumnWidthChanged += new DataGridViewColumnEventHandler(dgvFrames_ColumnWidthChanged);

            ToolTip toolTip3 = new ToolTip();
            toolTip3.SetToolTip(headerCheckBox, "Use All");
            headerCheckBox.Click += new EventHandler(HeaderCheckBox_Clicked);
            dgvData.Controls.Add(headerCheckBox);

            dgvData.CellContentClick += new DataGridViewCellEventHandler(dgvFrames_CellContentClick);
        }

        /// <summary>
        /// Handles the Clicked event of the HeaderCheckBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void HeaderCheckBox_Clicked(object sender, EventArgs e)
        {
            // EndEdit commits the cell being edited, so it is not left with a value the loop below
            // has replaced.
            this.dgvData.EndEdit();
            foreach (DataGridViewRow row in this.dgvData.Rows)
            {
                (row.Cells[cUseIdx] as DataGridViewCheckBoxCell).Value = headerCheckBox.Checked;
            }
        }

        /// <summary>
        /// Handles the ColumnWidthChanged event of the dgvFrames control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewColumnEventArgs" /> instance containing the event data.</param>
        private void dgvFrames_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            Rectangle rect = dgvData.GetCellDisplayRectangle(cUseIdx, -1, true);
            headerCheckBox.Location =
            new Point(rect.X + rect.Width - headerCheckBox.Size.Width * 3 / 2,
                (rect.Y + ((rect.Height / 2) - (headerCheckBox.Size.Height / 2))));

            dgvData.Invalidate();
        }

        /// <summary>
        /// Handles the Click event of the btnBrowseData control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog file = new SaveFileDialog();
                file.ValidateNames = false;
                file.CheckFileExists = false;
                file.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[1]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[1]);
                }
                file.InitialDirectory = m_calibration.Calib_Paths[1];
                file.FileName = "Save Folder";
                if (file.ShowDialog() == DialogResult.OK)
                {
                    // The dialog only picks a folder: the dummy "Save Folder" name is removed,
                    // leaving its directory.
                    m_calibration.Calib_Paths[1] = Path.GetDirectoryName(file.FileName);
                }
            }
            catch (Exception eh)
            {
                DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnBrowseImport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBrowseImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog file = new OpenFileDialog();
                file.ValidateNames = false;
                file.CheckFileExists = false;
                file.CheckPathExists = true;
                if (!Directory.Exists(m_calibration.Calib_Paths[3]))
                {
                    CommonLib.CreateDirectory(m_calibration.Calib_Paths[3]);
                }
                file.InitialDirectory = m_calibration.Calib_Paths[3];
                file.FileName = "Save Folder";
                if (file.ShowDialog() == DialogResult.OK)
                {
                    m_calibration.Calib_Paths[3] = Path.GetDirectoryName(file.FileName);
                }
            }
            catch (Exception eh)
            {
                DialogService.Show(eh.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Handles the CellContentClick event of the dgvFrames control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs" /> instance containing the event data.</param>
        private void dgvFrames_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == cUseIdx)
            {
                bool res = true;
                foreach (DataGridViewRow row in this.dgvData.Rows)
                {
                    // The header box is ticked only when every row's Use cell, as currently
                    // edited, reads true. An empty or false cell clears it.
                    if (row.Cells[cUseIdx].EditedFormattedValue != null && !string.IsNullOrEmpty(row.Cells[cUseIdx].EditedFormattedValue.ToString()))
                    {
                        bool val = false;
                        bool.TryParse(row.Cells[cUseIdx].EditedFormattedValue.ToString(), out val);
                        if (val) continue;
                        res = false;
                        break;
                    }
                    res = false;
                    break;
                }
                headerCheckBox.Checked = res;
            }
        }

        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            // The same guard as the time boxes keeps the two paired boxes from updating each other
            // in a loop.
            if (isprocessing) return;
            isprocessing = true;

            try
            {
                // Calendar to Julian gives the days since DateBase, so DateBase plus 36 hours
                // gives 1.5. Text that does not parse leaves the day box unchanged.
                if (Calendar2Julian)
                {
                    DateTime val = m_model.Timing.DateBase;
                    if (DateTime.TryParse(txtCalendar.Text, out val))
                        txtJulian.Text = (val - m_model.Timing.DateBase).TotalDays.ToString();
                }
                else
                {
                    double val = 0;
                    if (double.TryParse(txtJulian.Text, out val))
                        txtCalendar.Text = m_model.Timing.DateBase.AddDays(val).ToString(StringConstants.FormatDateTime);
                }
            }
            catch (Exception eh)
            {
                Console.WriteLine("Error: Invalid Time Options: " + eh.Message);
            }

            isprocessing = false;
        }

        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) UpdateDate(tbxTimeStart, tbxStartDate, true);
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
