/*
 * Edits a list of boundary-condition time series, mainly hydraulic structure control series. A
 * caller binds the list with BindData and the user works on one series at a time. Each switch
 * first writes the grids back into the old series through GetData, then ShowData fills the Data
 * Series, Columns, File Header and Parameters tabs from the new one. ShowValues, ShowFormats and
 * ShowParameters have mirror readers (GetValues, GetFormats and GetParameters) that read cells
 * back by fixed row and column positions, so both sides must keep the same layout. The m_ready
 * flag is cleared around programmatic changes to the selector, the index spinner and the format
 * grid, so their change handlers do not save or redraw half-updated state. OK copies m_active back
 * into m_data and asks the model to update its series counts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.HydraulicStructure;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Geometry;
using DataGridViewCell = System.Windows.Forms.DataGridViewCell;
using DataGridViewColumn = System.Windows.Forms.DataGridViewColumn;
using DialogResult = System.Windows.Forms.DialogResult;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using InputFormat = EVRALIX.EFDC.Constants.Enums.InputFormat;

#nullable enable
namespace EVRALIX.EE {

    /// <summary>
    /// Modal series editor: construct it with the model and series type, call BindData, show it,
    /// and after OK read m_data and SeriesTotalOrNameChanged to learn whether series were added,
    /// removed or renamed.
    /// </summary>
    public class frmDataCTL : frmBase {
        protected Form m_parent;
        protected Model m_model;
        protected DataSeriesType m_type;
        protected Object m_origin;
        /// <summary>
        /// Working list behind the series selector. CopyData builds it as a new list holding the
        /// caller's own series objects, so adding, deleting or resizing changes this list but not
        /// the list that was bound.
        /// </summary>
        public List<DataSeries> m_data;
        /// <summary>
        /// Series shown in the grids, null when the list is empty. Most commands first save the
        /// grids into it through GetData before they act.
        /// </summary>
        public DataSeries m_active;
        /// <summary>
        /// Position of m_active in m_data. The index spinner shows m_index + 1, so series 0 appears
        /// as 1.
        /// </summary>
        protected Int32 m_index;

        protected DataTable m_table;
        protected DataTable m_params;
        /// <summary>
        /// Snapshot of the data grid taken at the end of ShowValues; Ctrl+U in dgvData_KeyUp
        /// restores cell text from it.
        /// </summary>
        private DataTable dtOriginalSeries;
        /// <summary>
        /// False while code changes the selector, spinner or grids, so their change handlers return
        /// early instead of saving or reloading a series mid-update.
        /// </summary>
        protected Boolean m_ready;
        protected Int32 m_modified;

        protected Parameter m_par;
        protected Units[] m_units;

        protected string Title = "";


        /// <summary>
        /// Set by add, delete, count change, import and name edits, so the caller can tell that the
        /// list or its names changed.
        /// </summary>
        private bool isSerialTotalOrNameChanged;

        public bool SeriesTotalOrNameChanged {
            get {
                return isSerialTotalOrNameChanged;
            }
        }

        /// <summary>
        /// The unit argument is stored first, then SeriesQuantity's out parameters replace Title
        /// and m_units with the values for this series type.
        /// </summary>
        public frmDataCTL(Form parent, Model model, DataSeriesType type, Units[]? unit = null)
        {
        InitializeComponent();

        // Bind controls to icons
        Icons.Bind(this,
            (btnCopy, "copy"),
            (btnPaste, "paste"),
            (btnSubtract, "subtract"),
            (btnMult, "operator-multiply"),
            (btnDiv, "operator-divide"),
            (btnAssign, "operator-equals"),
            (btnPlot, "plot"),
            (btnCurrentView, "waveform"),
            (btnSmooth, "waveform"),
            (btnImport, "import"),
            (btnExport, "export"),
            (btnAdd, "add"),
            (btnViewOptions, "view-options")
        );

        Icons.Bind(this,
            (btnInsert, "add-row", IconPalette.Positive),
            (btnDelete, "delete", IconPalette.Destructive)
        );

        Icons.ApplyDialogIcon(this);


        m_parent = parent;
        m_model = model;
        m_units = unit;
        m_type = type;
        m_par = EFDC_Data.SeriesQuantity(m_model, m_type, out Title, out m_units);
        // InitializeComponent, called above, already subscribed frmDataCTL_Load, so on load that
        // handler runs before frm_Load.
        Load += frm_Load;
    }

        /// <summary>
        /// Add following controls to the form if not added yet.
        /// </summary>
        private void frm_Load(Object sender, EventArgs e) {
            AddControls();
        }

        /// <summary>
        /// Add following controls to the form if not added yet.
        /// </summary>
        public void AddControls() {
            try {
                CreateGraphics();
                // Sizes toolbar icons from the font. For example, FontHeight 15 gives (int)22.5 =
                // 22, and a vertical margin of 2 leaves 20-pixel icons.
                int toolbtnsize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(toolbtnsize, toolbtnsize);
                Icons.Refresh(this);


                // Makes the strip exactly one icon tall plus its margins before AutoSize takes
                // over.
                toolStrip1.Height = toolbtnsize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;

            } catch (Exception se) {
                // Layout errors are reported to Sentry and swallowed, so the dialog still opens
                // with default toolbar sizes.
                Sentry.SentrySdk.CaptureException(se);
            }
        }

        /// <summary>
        /// Switches all three grids to fill mode, so their columns share the available width
        /// instead of keeping fixed widths.
        /// </summary>
        private void ResizeDataGridColumn() {
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParam.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Get/set data series file header.
        /// </summary>
        public String Header {
            get { return tbxHeader.Text; }
            set { tbxHeader.Text = value; }
        }

        /// <summary>
        /// Returns rating curve names in FLOWTABLE order, which is the same order ShowData uses to
        /// number the curve lookup from 0.
        /// </summary>
        private List<string> CurveSeries() {
            var list = new List<string>();
            foreach (var tmptab in m_model.FLOWTABLE) {
                list.Add(tmptab.Name);
            }

            return list;
        }

        /// <summary>
        /// Bind data series to the form controls. 
        /// </summary>
        public void BindData<T>(List<T> data, int serId = 0) where T : DataSeries {
            // A null list leaves the form untouched. An empty list disables import/export and
            // clears the grid.
            if (data == null) return;
            Cursor.Current = Cursors.WaitCursor;

            // The DataSource and SelectedIndex assignments below raise SelectedIndexChanged;
            // clearing m_ready stops that handler from saving the grid into the wrong series.
            m_ready = false;
            m_origin = data;
            CopyData(data, m_data);

            cbxDataSeries.DataSource = m_data;

            if (m_data.Count > 0) {
                // Any out-of-range serId falls back to the first series. For example, serId 7 with
                // 3 series selects index 0.
                m_index = serId < 0 || serId >= m_data.Count ? 0 : serId;
                m_active = m_data[m_index];

                cbxDataSeries.SelectedIndex = m_index;

                ShowData(m_active);
                // Maximum is set after ShowData but before Value, because a Value above the old
                // Maximum would throw.
                nudSeriesIndex.Maximum = m_data.Count;

                // serId -1 means "no preference": m_index is already 0, so the spinner shows 1.
                // Any other id shows its clamped position plus one.
                if (serId != -1) {
                    nudSeriesIndex.Value = m_index + 1;
                } else if (m_data.Count >= 1) {
                    nudSeriesIndex.Value = 1;
                } else {
                    nudSeriesIndex.Value = 0;
                }

                btnImport.Enabled = true;
                btnExport.Enabled = true;
            } else {
                nudSeriesIndex.Value = 0;
                nudSeriesIndex.Maximum = 0;
                txtSeriesName.Text = string.Empty;
                dgvData.DataSource = null;
                dgvData.Rows.Clear();
                dgvData.Refresh();
                m_active = null;
                btnImport.Enabled = false;
                btnExport.Enabled = false;
            }

            txtSeriesCount.Text = m_data.Count.ToString();
            m_ready = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Make a copy of the data series.
        /// </summary>
        public void CopyData<T>(List<T> source, List<DataSeries> dest) where T : DataSeries {
            // Ignores dest and rebuilds m_data from source. The entries are references to the
            // caller's series, not duplicates, so field edits through m_data reach the caller's
            // objects.
            m_data = new List<DataSeries>();
            foreach (var data in source) {
                DataSeries new_data = data;
                m_data.Add(new_data);
            }
        }

        private void SetActiveControls() {
            // A null or empty list counts as no data, so selector, name, spinner, delete button
            // and toolbar are disabled together.
            var b = m_data?.Count > 0;

            cbxDataSeries.Enabled = b;

            txtSeriesName.Enabled = b;
            nudSeriesIndex.Enabled = b;
            btnRemoveSeries.Enabled = b;
            toolStrip1.Enabled = b;
        }

        /// <summary>
        /// Show data of a single boundary condition series.
        /// </summary>
        public void ShowData(DataSeries series) {
            if (series == null) return;
            m_active = series;
            SetActiveControls();
            // Clears rows before RowCount is set, so values from the previous series do not linger
            // in cells the new one leaves empty.
            dgvData.Rows.Clear();

            // One row beyond RowCnt leaves room for the grid's new-row placeholder. GetValues
            // relies on this when it takes Rows.Count - 1 as the row count.
            dgvData.RowCount = series.RowCnt + 1;
            var lookups = new List<Common.ComboboxItem>();
            int j = 0;
            foreach (var tmptab in m_model.FLOWTABLE) {
                // Curve choices are numbered 0, 1, 2, … in FLOWTABLE order. These are the 0-based
                // values that ShowValues writes into the curve column.
                lookups.Add(new(tmptab.Name, j++));
            }

            colCurve.DataSource = lookups;
            // The curve header takes its unit from the last unit entry of the series.
            colCurve.HeaderText = "Curve\n(" + series.Units[series.ColCnt - 1] + ")";
            colCurve.ValueMember = "Value";
            colCurve.DisplayMember = "Text";
            ShowValues(series);
            ShowFormats(series);
            ShowParameters(series);
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, series.Type, InputFormat.VariableSpacing);

            // Runs after ShowFormats, because it rebuilds the data grid headers and cell formats
            // from the freshly filled format grid.
            UpdateFormats();
            txtSeriesName.Text = m_active.Name;
        }

        /// <summary>
        /// Get data of a single boundary condition series from the form.
        /// </summary>
        public Boolean GetData(DataSeries series, Boolean IsUpdate = false) {
            // Returns false without touching the series when it is null or a format cell fails
            // CheckFormats. Callers such as btnOK_Click then stop.
            if (series == null) return false;
            ;
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns))
                return false;

            // Grid values are read back only when IsUpdate is true. Formats and parameters are
            // read on every successful call.
            if (IsUpdate) {
                GetValues(series);
            }

            GetFormats(series);
            GetParameters(series);
            return true;
        }

        /// <summary>
        /// Show values of a single boundary condition series.
        /// </summary>
        public void ShowValues(DataSeries series) {
            int i, j;
            if (series == null) {
                dgvData.DataSource = null;
                dgvData.Refresh();
                return;
            }

            txtSeriesName.Text = series.Name;

            // j is the number of value columns to copy: the smaller of the grid's column count and
            // the series' column count.
            j = dgvData.Columns.Count < series.ColCnt ? dgvData.Columns.Count : series.ColCnt;

            // Control series keep the designer's fixed headers; other types get "name\n(unit)"
            // headers from the series. Grid column i shows series column i - 1 because column 0 is
            // time.
            if (series.Type != DataSeriesType.HydraulicStructControl) {
                for (i = 1; i <= j; i++) {
                    dgvData.Columns[i].HeaderText = series.Columns[i - 1] + "\n(" + series.Units[i - 1] + ")";
                }
            }

            for (i = 0; i < series.RowCnt; i++) {
                DataGridViewRow r = dgvData.Rows[i];
                // Times are shown as text in the series' TimeFormat. GetValues parses that text
                // back with double.TryParse.
                r.Cells[0].Value = series.Times[i].ToString(series.TimeFormat);
                for (int k = 0; k < j - 1; k++) {
                    r.Cells[k + 1].Value = series.Values[i, k];
                }

                // Values column 3 holds a 1-based curve number; subtracting one matches the
                // 0-based lookup values built in ShowData, and GetValues adds the one back.
                r.Cells[j - 1].Value = Convert.ToInt32(series.Values[i, 3].ToString()) - 1;
            }

            // Taken after every cell is filled, so Ctrl+U can restore the values as first loaded.
            dtOriginalSeries = DataGrid.GetDataTableFromDGV(dgvData);

            for (i = 0; i < dgvData.ColumnCount; i++) {
                // Time column 100 pixels, last column 110, all others 80.
                dgvData.Columns[i].Width = i == 0 ? 100 : i == dgvData.ColumnCount - 1 ? 110 : 80;
                dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Header selection lets a whole column be picked for the toolbar's math and paste
            // commands.
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        private void combobox_onSelectedIndexChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Get values of the single boundary condition series from the form.
        /// </summary>
        public void GetValues(DataSeries series) {
            int i, j;
            if (series == null) return;

            // Rows.Count - 1 excludes the new-row placeholder. For example, a grid showing 11 rows
            // yields RowCnt 10.
            j = dgvData.Columns.Count < series.ColCnt ? dgvData.Columns.Count : series.ColCnt;
            i = dgvData.Rows.Count - 1;
            series.RowCnt = i;
            series.Name = txtSeriesName.Text.Trim();
            try {
                for (int k = 0; k < i; k++) {
                    // A time cell that does not parse stores 0, because TryParse writes 0 on
                    // failure.
                    double.TryParse(dgvData[0, k].Value?.ToString() ?? "0", out series.Times[k]);
                    for (int l = 0; l < j - 1; l++) {
                        // Empty value cells are skipped and keep the series' previous value.
                        if (dgvData[l + 1, k].Value != null) {
                            float.TryParse(dgvData[l + 1, k].Value?.ToString() ?? "0", out series.Values[k, l]);
                        }
                    }

                    if (dgvData[j - 1, k].Value != null) {
                        // Turns the 0-based combo value back into the stored 1-based curve number.
                        // For example, combo value 2 is stored as 3.
                        series.Values[k, j - 1] = Parse.ParseFltSafe(dgvData[j - 1, k].Value?.ToString() ?? "0",
                                                     series.Values[k, j - 1]) +
                                                 1;
                    }
                }
            }
            catch (Exception gdv)
            { Sentry.SentrySdk.CaptureException(gdv); }
        }

        /// <summary>
        /// Show formats of a single boundary condition series.(Upper part of the form)
        /// </summary>
        public void ShowFormats(DataSeries series) {
            int column_width;
            int j, count;
            if (series == null) return;
            // Called before any index access, so the Formats array exists before row j + 1 is
            // filled from it.
            series.EnsureFormats();
            var style = dgvColumns.ColumnHeadersDefaultCellStyle;
            column_width = Math.Max(200, CustomDraw.GetTextWidth("Title", style));

            dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // One row for time plus one per value column. For example, ColCnt 4 gives rows
            // labelled 1 to 5.
            dgvColumns.RowCount = series.ColCnt + 1;
            dgvColumns.ColumnCount = 3;
            dgvColumns.Columns[0].HeaderText = @"Title";
            dgvColumns.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[0].Width = Math.Max(200, CustomDraw.GetTextWidth("Title", style));
            dgvColumns.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

            dgvColumns.Columns[1].HeaderText = @"Units";
            dgvColumns.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[1].Width = Math.Max(120, CustomDraw.GetTextWidth("Units", style));
            dgvColumns.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            // Units are read-only here; only titles and formats are read back by GetFormats.
            dgvColumns.Columns[1].ReadOnly = true;

            dgvColumns.Columns[2].HeaderText = @"Format";
            dgvColumns.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[2].Width = Math.Max(120, CustomDraw.GetTextWidth("Format", style));
            dgvColumns.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            // Row 0 always describes the time column, with units fixed to days.
            dgvColumns.Rows[0].HeaderCell.Value = "1";
            dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
            dgvColumns.Rows[0].Cells[1].Value = "days";
            dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;
            for (j = 0, count = series.ColCnt; j < count; j++)
            {
                // Value column j goes in row j + 1, and its row header is j + 2.
                dgvColumns.Rows[j + 1].HeaderCell.Value = string.Format("{0}", j + 2);
                dgvColumns.Rows[j + 1].Cells[0].Value = series.Columns[j];
                dgvColumns.Rows[j + 1].Cells[1].Value = series.Units[j];
                dgvColumns.Rows[j + 1].Cells[2].Value = series.Formats[j];
            }

            dgvColumns.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

        }

        /// <summary>
        /// Get formats of a single boundary condition series from the form.(Upper part)
        /// </summary>
        public void GetFormats(DataSeries series) {
            int j, count;
            if (series == null) return;
            series.EnsureFormats();
            // Reads the same fixed positions ShowFormats wrote: row 0 for time, row j + 1 for
            // value column j, cell 0 for title and cell 2 for format.
            series.TimeTitle = (string)(dgvColumns.Rows[0].Cells[0].Value);
            series.TimeFormat = (string)(dgvColumns.Rows[0].Cells[2].Value);
            for (j = 0, count = series.ColCnt; j < count; j++)
            {
                series.Columns[j] = (string)(dgvColumns.Rows[j + 1].Cells[0].Value);
                series.Formats[j] = (string)(dgvColumns.Rows[j + 1].Cells[2].Value);
            }

            // Lets a format edit spread to the other series once the active series holds the new
            // formats.
            UpdateFormatSeries(series);
        }

        /// <summary>
        /// Set when a Format cell (column 2) changes. UpdateFormatSeries clears it after asking
        /// once.
        /// </summary>
        protected bool changeformat;

        /// <summary>
        /// The change of the format for a single series will applied to all series.
        /// </summary>
        public void UpdateFormatSeries(DataSeries series) {
            // Asks only when a format was edited. OK copies time format, time precision and value
            // formats to every series in m_data. DeepClone gives each series its own formats
            // array. The flag resets whatever the answer.
            if (changeformat) {
                if (DialogService.Show("Apply current data series format for all data series?",
                        "Change data series format",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question)
                    == DialogResult.OK) {
                    foreach (var dat in m_data) {
                        dat.TimeFormat = series.TimeFormat;
                        dat.TimePrec = series.TimePrec;
                        dat.Formats = series.Formats?.DeepClone();
                    }
                }

                changeformat = false;
            }
        }

        /// <summary>
        /// Update formats with the current settings.
        /// </summary>
        public void UpdateFormats() {
            for (int i = 0; i < dgvData.ColumnCount; i++) {
                if (dgvColumns.ColumnCount > 2) {
                    // Format grid row i drives data grid column i, so row 0 (time) formats column
                    // 0. The ColumnCount > 2 guard skips this before ShowFormats has created the
                    // three columns.
                    dgvData.Columns[i].HeaderCell.Value = dgvColumns.Rows[i].Cells[0].Value?.ToString() + "\n(" +
                                                          dgvColumns.Rows[i].Cells[1].Value?.ToString() + ")";
                    dgvData.Columns[i].DefaultCellStyle.Format = (string)(dgvColumns.Rows[i].Cells[2].Value);
                }
            }
        }

        /// <summary>
        /// Show parameters of a single boundary condition series.(Lower part)
        /// </summary>
        public void ShowParameters(DataSeries series) {
            if (series == null) return;
            // A new table each time. Rows are added in a fixed order, and GetParameters reads them
            // back by index 0 to 9.
            m_params = new DataTable();
            m_params.Columns.Add(new DataColumn("Name", typeof(string)));
            m_params.Columns.Add(new DataColumn("Value", typeof(string)));
            m_params.Rows.Add("Longitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Longitude));
            m_params.Rows.Add("Latitude (deg.)", GeoreferencedCoordinateText.FormatGeographic(series.Station.Latitude));
            m_params.Rows.Add("X (m)", series.Station.X.GetValueOrDefault(0).ToString(Settings.LengthFormat));
            m_params.Rows.Add("Y (m)", series.Station.Y.GetValueOrDefault(0).ToString(Settings.LengthFormat));
            m_params.Rows.Add("Time Scale (sec.)", series.TimeScale.ToString(Settings.TimeFormat));
            m_params.Rows.Add("Time Offset (sec.)", series.TimeOffset.ToString(Settings.TimeFormat));
            // Control series get four extra rows, from MiscData slots 0, 1, 2 and 5, which become
            // rows 6 to 9.
            if (series.Type == DataSeriesType.HydraulicStructControl) {
                ControlDataSeries cds=(ControlDataSeries)series;
                m_params.Rows.Add("Opening Height", cds.MiscData[0]);
                m_params.Rows.Add("Opening Width", cds.MiscData[1]);
                m_params.Rows.Add("Sill Level Change", cds.MiscData[2]);
                m_params.Rows.Add("Rating Curve", cds.MiscData[5]);
            }

            dgvParam.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvParam.DataSource = m_params;
            for (int i = 0; i < dgvParam.ColumnCount; i++) {
                dgvParam.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dgvParam.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // The grid binds Name/Value through the DataPropertyName settings of Column1 and
            // Column2.
            DataGrid.AutoSize(dgvParam);
        }

        /// <summary>
        /// Get parameters of a single boundary condition series.
        /// </summary>
        public void GetParameters(DataSeries series) {
            try {
                // Rows 0–3 hold longitude, latitude, X and Y as text. ApplyEdits combines them
                // with the model's UTM zone into a new station.
                series.Station = GeoreferencedCoordinateText.ApplyEdits(series.Station,
                    dgvParam.Rows[0].Cells[1].Value?.ToString(),
                    dgvParam.Rows[1].Cells[1].Value?.ToString(),
                    dgvParam.Rows[2].Cells[1].Value?.ToString(),
                    dgvParam.Rows[3].Cells[1].Value?.ToString(),
                    Settings.LengthFormat,
                    m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);

                // A cell that does not parse keeps the current time scale or offset as the
                // fallback.
                series.TimeScale = Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0",
                    series.TimeScale);
                series.TimeOffset = Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0",
                    series.TimeOffset);
                // The four extra rows are read when the form's type, not the series' type, is a
                // control type, so their positions must match ShowParameters.
                if (m_type == DataSeriesType.HydraulicStructControl) {
                    series.MiscData[0] = Parse.ParseFltSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0",
                        series.MiscData[0]);
                    // Clamps to the closed range 0 to 1. For example, 1.7 becomes 1 and -0.2
                    // becomes 0; the same applies to slots 1, 2 and 5.
                    series.MiscData[0]= series.MiscData[0] < 0 ? 0 : series.MiscData[0] > 1 ? 1 : series.MiscData[0]; //check if in (0,1)
                    series.MiscData[1] = Parse.ParseFltSafe(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0",
                        series.MiscData[1]);
                    series.MiscData[1]= series.MiscData[1] < 0 ? 0 : series.MiscData[1] > 1 ? 1 : series.MiscData[1]; //check if in (0,1)
                    series.MiscData[2] = Parse.ParseFltSafe(dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0",
                        series.MiscData[2]);
                    series.MiscData[2]= series.MiscData[2] < 0 ? 0 : series.MiscData[2] > 1 ? 1 : series.MiscData[2]; //check if in (0,1)
                    series.MiscData[5] = Parse.ParseFltSafe(dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0",
                        series.MiscData[5]);
                    series.MiscData[5]= series.MiscData[5] < 0 ? 0 : series.MiscData[5] > 1 ? 1 : series.MiscData[5]; //check if in (0,1)
                }

            }
            catch (Exception fs)
            { Sentry.SentrySdk.CaptureException(fs); }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
            // Draws row numbers in the row headers; dgvParam shares this handler.
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private DataTable ConvertIEnumerableToDataTable(IEnumerable dataSource) {
            PropertyInfo[] props = null;
            var tbl = new DataTable();

            // Column names come from the first item's properties only, then the loop breaks. Every
            // later item is assumed to expose the same properties.
            foreach (var item in dataSource) {
                props = item.GetType().GetProperties();
                for (int i = 0; i < props.Length; i++) {
                    tbl.Columns.Add(props[i].Name);
                }

                break;
            }

            foreach (var item in dataSource) {
                DataRow row = tbl.NewRow();
                for (int i = 0; i < props.Length; i++) {
                    // Each value is stored as its ToString text; null properties leave the cell as
                    // DBNull.
                    var val = item.GetType().InvokeMember(props[i].Name, BindingFlags.GetProperty, null, item, null);
                    if (val != null) {
                        row[i] = val.ToString();
                    }
                }

                tbl.Rows.Add(row);
            }

            return tbl;
        }

        private void btnOK_Click(object sender, EventArgs e) {
            // With nothing bound, OK just closes.
            if (m_active == null) {
                Cursor.Current = Cursors.Default;
                DialogResult = DialogResult.OK;
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            // When format validation fails, the dialog stays open and the wait cursor remains.
            if (!GetData(m_active, true)) return;
            if (m_data.Count > 0 && m_index < m_data.Count) {
                m_data[m_index] = m_active;
            }

            m_origin = m_data;
            // Lets the model update its series counts after the list may have grown or shrunk.
            m_model.UpdateNCSER();
            Cursor.Current = Cursors.Default;
            DialogResult = DialogResult.OK;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            // Row tools apply only to the Data Series tab (index 0), and only when at least one
            // series exists.
            toolStrip1.Enabled = tabControl1.SelectedIndex == 0 && m_data?.Count > 0;
        }

        private void btnParam_Click(object sender, EventArgs e) {
            if (m_active == null) return;
            var form = new frmDataParam();
            form.ShowValues(m_active);
            Utilities.SetControlCenter(m_parent, form);
            form.ShowDialog(m_parent);
            // Reselects the active series after the modal parameter dialog closes, so the selector
            // shows it.
            cbxDataSeries.SelectedItem = m_active;
        }

        private void btnCopy_Click(object sender, EventArgs e) {
            if (tabControl1.SelectedIndex == 0)
                DataGrid.CopyToClipboard(dgvData);
        }

        private void btnPaste_Click(object sender, EventArgs e) {
            if (tabControl1.SelectedIndex == 0)
                DataGrid.PasteClipboard(dgvData);
        }

        /// <summary>
        /// Insert new rows at the selected location of the data table.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e) {
            // Inserts rows in the data grid on tab 0 or the format grid on tab 1. The point count
            // is refreshed from the data grid either way.
            if (tabControl1.SelectedIndex == 0)
                DataGrid.InsertEntireRows(dgvData);
            else if (tabControl1.SelectedIndex == 1)
                DataGrid.InsertEntireRows(dgvColumns);
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        /// <summary>
        /// Assign cells with value.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e) {
            // Saves formats and parameters first, without reading values, so the math below uses
            // the current formats.
            GetData(m_active, false);
            // Add, subtract, multiply, divide and assign share this handler. Their designer Tags
            // "2", "3", "4", "5" and "1" select the MathOperator.
            if (Convert.ToInt32(((ToolStripButton)sender).Tag) is var tmpType) {
                var ptype = (DataGrid.MathOperator)tmpType;
                if (tabControl1.SelectedIndex == 0) {
                    try {
                        // The operand comes from the toolbar text box; the math is applied only on
                        // the Data Series tab.
                        double v = Parse.ParseDblSafe(txbValue.Text);
                        DataGrid.MathManipulation(dgvData, ptype, v, m_active.Formats);
                    }
                    catch (Exception exc) {
                        Sentry.SentrySdk.CaptureException(exc);
                    }
                }
            }
        }

        /// <summary>
        /// Check if the data series to plot contain all the data.
        /// </summary>
        private void CheckTimming(DataSeries actseries, int j, EFDCSeries series) {
            // Fills a chart series with column j of a data series. When the existing x-span is
            // much wider than the model run, the user first picks a start and stop.
            double plt_xmin = Double.MaxValue;
            double plt_xmax = Double.MinValue;
            plt_xmin = series.Xmin;
            plt_xmax = series.Xmax;

            double ts = m_model.JsonInputData.RunControl.Timing.StartTime;
            double te = m_model.JsonInputData.RunControl.Timing.EndTime;
            double rng = te - ts;
            // A run shorter than 0.0001 days uses 1 instead, which avoids dividing by zero.
            if (rng <= 0.0001) rng = 1;
            // For example, a run from 0 to 10 days with points from 0 to 12 gives 12 / 10 = 1.2,
            // which is above 1.1, so the user is asked.
            if ((plt_xmax - plt_xmin) / rng > 1.1) {
                EE_General.GenOpts.Caption = "Time Series Start/Stop";
                // GenOpts is shared static state. The option dialog reads the prompts and defaults
                // from it and writes the answers back into Def.
                EE_General.GenOpts.nOpts = 3;
                EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

                EE_General.GenOpts.Prompt[0] = "Start (day):";
                EE_General.GenOpts.Prompt[1] = "Stop (day):";
                EE_General.GenOpts.Prompt[2] = "Use Run Times:";
                EE_General.GenOpts.Def[0] = String.Format("{0:F3}", plt_xmin);
                EE_General.GenOpts.Def[1] = String.Format("{0:F3}", plt_xmax);
                EE_General.GenOpts.Def[2] = "false";

                var frm = new frmOptionView(EE_General.GenOpts, null);
                Utilities.SetControlCenter(m_parent, frm);
                frm.ShowDialog(m_parent);
                if (frm.DialogResult == DialogResult.Cancel) return;

                // "Use Run Times" true replaces both bounds with the run start and end. Otherwise
                // the typed values are parsed, keeping the old bound when parsing fails.
                if (Parse.ParseBool(EE_General.GenOpts.Def[2])) {
                    plt_xmin = ts;
                    plt_xmax = te;
                } else {
                    plt_xmin = Parse.ParseDblSafe(EE_General.GenOpts.Def[0], plt_xmin);
                    plt_xmax = Parse.ParseDblSafe(EE_General.GenOpts.Def[1], plt_xmax);
                }

                if (plt_xmin >= plt_xmax) {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return;
                }

                // Copies the points aside, then re-adds only those inside the chosen window.
                List<DataPoint> points = new List<DataPoint>();
                for (int i = 0; i < series.Points.Count; i++) {
                    points.Add(series.Points[i]);
                }

                series.Points.Clear();
                for (int i = 0; i < points.Count; i++) {
                    if (points[i].X >= plt_xmin && points[i].X <= plt_xmax) {
                        series.Add(points[i].X, points[i].Y);
                    }
                }
            } 

            // Adds the rows of column j within the bounds. Without the prompt, the bounds are the
            // chart series' own Xmin and Xmax.
            for (int i = 0; i < actseries.RowCnt; i++) {
                if (actseries.Times[i] >= plt_xmin &&
                    actseries.Times[i] <= plt_xmax) {
                    series.Add(Convert.ToSingle(actseries.Times[i]), Convert.ToSingle(actseries.Values[i, j]));
                }
            }
        }

        /// <summary>
        /// View time series (control data) plot.
        /// Called by boundary conditions -> control data
        /// </summary>
        public void btnPlot_Click(object sender, EventArgs e) {
            // Reads the grid into the active series first, so the plot shows unsaved edits. No
            // rows means nothing is plotted.
            GetValues(m_active);

            int count = m_active?.RowCnt ?? 0;
            if (m_active == null || count == 0) {
                return;
            }

            bool[] isLayers = new bool[m_active.ColCnt];
            // Plots every column.
            isLayers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            PlotTS(this, isLayers);
        }

        /// <summary>
        /// Plot time series.
        /// </summary>
        public void PlotTS(Form parent, bool[] isSelect) {
            bool isSeriesPresent =false;

            frmPlotTS form = new frmPlotTS(parent, m_model);
            // Lets the main form hook its chart events when it is the parent.
            if (m_parent is frmMain fm)
                fm.SetEventPlotEEChart(form);
            EFDCChart plichart = form.EFDC_Chart;

            plichart.BottomAxis.Title.Text = "Time";

            double plt_xmin, plt_xmax;
            string s = "";
            // Needs at least one row; both callers check RowCnt first.
            plt_xmin = m_active.Times[0];
            plt_xmax = m_active.Times[m_active.RowCnt - 1];
            ModelTimeRange.CheckTimeModel(m_model, ref plt_xmin, ref plt_xmax, out s, false);
            // "Cancel" from CheckTimeModel aborts quietly. Any other non-empty message is treated
            // as a timing error.
            if (s == "Cancel") return;
            if (s != "") {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return;
            }

            string yname = "";
            // Refreshes the quantity, name and units for the active series' type and replaces
            // m_par and m_units.
            m_par = EFDC_Data.SeriesQuantity(m_model, m_active.Type, out yname, out m_units);
            yname = m_par != null ? m_par.Name : yname;
            for (int i = 0; i < m_active.ColCnt; i++) {
                // isSelect must be at least ColCnt long.
                if (isSelect[i]) {
                    EFDCSeries series = new EFDCSeries();
                    series.XAxis = new ChartAxis(plichart, DockStyle.Bottom, true,
                        "Time", new UnitTimeDay(), new UnitTimeDay());

                    // For wind, column 1 goes on a right-hand axis with the s1 parameter's units.
                    // Every other column uses the left axis.
                    if (i == 1 && m_active.Type == DataSeriesType.Wind) {
                        series.YDockType = DockStyle.Right;
                        series.YAxis = new ChartAxis(plichart, DockStyle.Right, true, "Wind Direction",
                            m_model.GetParameter(Parameters.s1).Units);
                        series.YQuantity = m_model.GetParameter(Parameters.s1);
                    }
                    else {
                        series.YAxis = new ChartAxis(plichart, DockStyle.Left, true, yname, m_units);
                        series.YQuantity = m_par;
                    }

                    series.Title = m_active.Columns[i];

                    for (int j = 0; j < m_active.RowCnt; j++) {
                        // Only rows whose time passes TimeValidInRange for the chosen window are
                        // plotted.
                        if (DataSeries.TimeValidInRange(m_active.Times, j, m_active.RowCnt, plt_xmin, plt_xmax)) {
                            series.Add(Convert.ToSingle(m_active.Times[j]), Convert.ToSingle(m_active.Values[j, i]));
                        }
                    }

                    isSeriesPresent = true;
                    plichart.Add(series);
                }
            }

            if (isSeriesPresent && plichart.Series.Count >= 1) {
                form.EFDC_Chart.MainTitle.Text = m_model.Title;
                form.EFDC_Chart.SubTitle.Text = EVRALIX.EFDC.Constants.BoundaryConditionTimeSeries;
                form.EFDC_Chart.Name = "BC_TS_" + m_active.Name;

                form.EFDC_Chart.Set_Properties(
                    TS_General.ChartTS);

                form.EFDC_Chart.Legend.Visible = true;
                form.UpdateAxis();

                Utilities.SetControlCenter(parent, form);
                // Modal over this dialog; modeless otherwise.
                if (parent is frmDataCTL) {
                    form.ShowDialog(parent);
                } else {
                    form.Show();
                }
            }
            else {
                DialogService.Show("There is no data to plot.");
            }
        }

        private void btnImport_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Export data.
        /// Export current data series to HydraulicStructure
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e) {
            try {
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                // File title and filter depend on the series type. Other types keep the dialog
                // defaults.
                switch (m_active.Type) {
                    case DataSeriesType.Atmospheric:
                        saveFileDialog.Title = @"Save an ASER File";
                        saveFileDialog.Filter = @"Atmospheric Time Series (aser.inp)|aser.inp|" +
                                                @"EFDC+ Input Files (*.inp,*.sdf)|*.inp|" +
                                                @"All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Wind:
                        saveFileDialog.Title = @"Save a WSER File";
                        saveFileDialog.Filter = @"Wind Time Series (wser.inp)|wser.inp|" +
                                                @"EFDC+ Input Files (*.inp,*.sdf)|*.inp|" +
                                                @"All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Pressure:
                        saveFileDialog.Title = @"Save a PSER File";
                        saveFileDialog.Filter = @"Pressure Time Series (pser.inp)|pser.inp|" +
                                                @"EFDC+ Input Files (*.inp,*.sdf)|*.inp|" +
                                                @"All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.WithdrawAndReturn:
                        saveFileDialog.Title = @"Save a QWRS File";
                        saveFileDialog.Filter = @"Widthdrawal/Return Series (qwrs.inp)|qwrs.inp|" +
                                                @"EFDC+ Input Files (*.inp,*.sdf)|*.inp|" +
                                                @"All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.HydraulicStructControl:
                        saveFileDialog.Title = @"Save a QCTLSER File";
                        saveFileDialog.Filter = @"Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|" +
                                                @"EFDC+ Input Files (*.inp,*.sdf)|*.inp|" +
                                                @"All Files (*.*)|*.*";
                        break;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK && saveFileDialog.FileName != "") {
                    // Parses the grid back into the active series. Cells that do not parse keep
                    // their previous value.
                    for (int i = 0; i < m_active.RowCnt; i++) {
                        m_active.Times[i] = Parse.ParseDblSafe(dgvData.Rows[i].Cells[0].Value?.ToString() ?? "0",
                            m_active.Times[i]);
                        for (int j = 0; j < m_active.ColCnt; j++) {
                            m_active.Values[i, j] = Parse.ParseFltSafe(
                                dgvData.Rows[i].Cells[j + 1].Value?.ToString() ?? "0",
                                m_active.Values[i, j]);
                        }
                    }

                    var file = new System.IO.FileInfo(saveFileDialog.FileName);
                    // The saved series goes back into m_data, so the file holds the on-screen
                    // values.
                    m_data[m_index] = m_active;
                    if (m_active.Type == DataSeriesType.HydraulicStructControl) {
                        // Only control series are written. Every series in the list is cast to
                        // ControlDataSeries, and a cast failure lands in the catch below.
                        var ctlDatSer=new List<ControlDataSeries>();
                        foreach (var dmdata in m_data) {
                            ctlDatSer.Add((ControlDataSeries)dmdata);
                        }
                        new QctlSerFile(m_model).WriteToFile(ctlDatSer, file.FullName, InputFormat.VariableSpacing);
                    }

                    // Remembers the chosen folder for the next file dialog.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                }
            }
            catch (Exception ex) {
                // Any failure, including I/O, is shown to the user instead of being thrown.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void frm_DataSingle_Resize(object sender, EventArgs e) {
        }

        private void frm_DataSingle_ResizeEnd(object sender, EventArgs e) {
        }

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e) {
            if (!m_ready) return;

            // m_active is still the old series here, so its edits are saved before ShowData
            // switches to the newly selected one.
            GetData(m_active, true);
            ShowData((DataSeries)cbxDataSeries.SelectedItem);
            m_index = cbxDataSeries.SelectedIndex;
            if (m_index < 0) m_index = 0;
            // Syncs the spinner without passing its Maximum.
            if (m_index + 1 <= nudSeriesIndex.Maximum) nudSeriesIndex.Value = m_index + 1;
            txtSeriesName.Text = m_active.Name;
        }

        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (!m_ready) return;
            UpdateFormats();
            // Only column 2 edits (Format) mark a change that may spread to all series.
            if (e.ColumnIndex == 2) changeformat = true;
        }

        private void btnMerge_Click(object sender, EventArgs e) {
        }

        private void btnAddSeries_Click(object sender, EventArgs e) {
            // Saves formats and parameters of the current series before it is replaced.
            GetData(m_active, false);
            m_ready = false;

            m_index = m_data.Count;

            if (m_type == DataSeriesType.HydraulicStructControl) {
                // For control types, the new series is numbered one past the last position. For
                // example, 3 existing series give number 4 at index 3.
                m_active = new ControlDataSeries(m_index + 1);
            }

            m_data.Add(m_active);

            // Resetting DataSource to null first forces the selector to rebuild its items from the
            // grown list.
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = m_data;
            cbxDataSeries.SelectedIndex = m_index;
            ShowData(m_data[m_index]);
            nudSeriesIndex.Maximum = m_data.Count;
            nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = m_data.Count.ToString();
            m_ready = true;
            isSerialTotalOrNameChanged = true;
            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }

        private void btnDeleteSeries_Click(object sender, EventArgs e) {
            // Only OK deletes. The selected entry is removed only if its index is valid.
            if (DialogService.Show(Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
                m_index = cbxDataSeries.SelectedIndex;
                if (m_index >= 0 && m_index < m_data.Count) {
                    m_ready = false;
                    // The selector is detached before RemoveAt, so it never shows a list that has
                    // just changed under it.
                    cbxDataSeries.DataSource = null;
                    m_data.RemoveAt(m_index);
                    isSerialTotalOrNameChanged = true;
                    dgvData.DataSource = null;
                    dgvData.Refresh();
                    txtSeriesName.Text = "";
                    if (m_data.Count > 0) {
                        // Deleting the last entry moves the selection back one. For example,
                        // deleting index 2 of 3 selects index 1.
                        if (m_index >= m_data.Count) {
                            m_index = m_data.Count - 1;
                        }

                        cbxDataSeries.DataSource = m_data;
                        cbxDataSeries.SelectedIndex = m_index;
                        ShowData(m_data[m_index]);
                        nudSeriesIndex.Value = m_index + 1;
                        txtSeriesCount.Text = m_data.Count.ToString();
                    }
                    else {
                        dgvData.DataSource = null;
                        txtSeriesName.Text = "";
                        nudSeriesIndex.Value = 0;
                        txtSeriesCount.Text = "0";
                        cbxDataSeries.Items.Clear();
                    }

                    m_ready = true;
                }

                // Maximum is lowered after Value, so Value never sits above Maximum.
                nudSeriesIndex.Maximum = m_data.Count;
                if (m_data.Count == 0) {
                    btnImport.Enabled = false;
                    btnExport.Enabled = false;
                }

                SetActiveControls();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Cancel;
        }

        private void btnPlot_ButtonClick(object? sender, EventArgs e) {
            btnPlot_Click(sender, e);
        }

        /// <summary>
        /// Plot time series.
        /// </summary>
        public void PlotTS(Form parent, bool isAVG, bool isSUM, bool[] isSelect) {
            // With neither averaging nor summing, this is the plain per-column plot.
            if (!isAVG && !isSUM) {
                PlotTS(parent, isSelect);
                return;
            }

            bool isSeriesPresent = false;
            double plt_xmin, plt_xmax;
            string s = "";
            plt_xmin = m_active.Times[0];
            plt_xmax = m_active.Times[m_active.RowCnt - 1];
            ModelTimeRange.CheckTimeModel(m_model, ref plt_xmin, ref plt_xmax, out s, false);
            // CheckTimeModel may return NaN bounds, which abort without a message.
            if (Double.IsNaN(plt_xmin) || Double.IsNaN(plt_xmax)) {
                return;
            }

            if (s != "") {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return;
            }

            string yname = "";
            m_par = EFDC_Data.SeriesQuantity(m_model, m_active.Type, out yname, out m_units);
            yname = m_par != null ? m_par.Name : yname;
            EFDCChart chart = new EFDCChart();
            // A watermark is painted on charts opened from the main form.
            if (m_parent is frmMain) chart.PostPaint += DemoWatermark.DrawWaterMark;

            List<EFDCSeries> lstSeries = new List<EFDCSeries>();
            chart.BottomAxis.Title.Text = "Time";
            EFDCSeries series = new EFDCSeries();
            series.XAxis = new ChartAxis(chart, DockStyle.Bottom, true,
                "Time", new UnitTimeDay(), new UnitTimeDay());
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, yname, m_units);
            series.YQuantity = m_par;

            series.Title = m_active.Name;
            {
                float val;
                int j;
                for (int i = 0; i < m_active.RowCnt; i++) {
                    // Bounds are compared as floats.
                    if (m_active.Times[i] >= (float)plt_xmin &&
                        m_active.Times[i] <= (float)plt_xmax) {
                        val = 0;
                        for (j = 0; j < m_active.ColCnt; j++) {
                            if (isSelect[j]) {
                                isSeriesPresent = true;
                                // Sums the selected columns of the row. isSeriesPresent becomes
                                // true as soon as one column is selected.
                                val += Convert.ToSingle(m_active.Values[i, j]);
                            }
                        }

                        // The average divides by ColCnt, the total number of columns.
                        if (isAVG) val /= m_active.ColCnt;
                        if (isAVG | isSUM) {
                            series.Add(Convert.ToSingle(m_active.Times[i]), val);
                        }

                    }
                }
            }
            if (isSeriesPresent) {
                lstSeries.Add(series);
                frmPlotTS plt = new frmPlotTS(parent, m_model, lstSeries)
                {
                    TSPlotType = TimeSeriesPlotType.Lateral
                };
                plt.EFDC_Chart.MainTitle.Text = m_model.Title;
                plt.EFDC_Chart.SubTitle.Text = EVRALIX.EFDC.Constants.BoundaryConditionTimeSeries;
                Utilities.SetControlCenter(parent, this);
                if (parent is frmDataCTL) {
                    plt.ShowDialog(parent);
                } else {
                    plt.Show();
                }
            }
        }

        private void viewOptionsToolStripMenuItem_Click(object sender, EventArgs e) {
        }


        /// <summary>
        /// Spinner shows 1-based positions. A value of 0, with an empty list, gives index -1, and
        /// that index loads no series.
        /// </summary>
        private void nudSeriesIndex_ValueChanged(object sender, EventArgs e) {
            if (!m_ready) return;

            m_index = (int)nudSeriesIndex.Value - 1;
            if (cbxDataSeries.Items.Count > 0) cbxDataSeries.SelectedIndex = m_index;
            if (m_index >= 0 && m_index < m_data.Count) {
                ShowData(m_data[m_index]);
            }
        }

        private void txtSeriesName_KeyDown(object sender, KeyEventArgs e) {
            // Enter commits a non-empty name. The selector's DataSource is reset so its item text
            // shows the new name, with m_ready off to keep the save-and-reload handler quiet.
            if (e.KeyCode == Keys.Enter && m_active is not null && !string.IsNullOrEmpty(txtSeriesName.Text)) {
                m_active.Name = txtSeriesName.Text;
                m_index = cbxDataSeries.SelectedIndex;
                m_ready = false;

                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = m_data;
                cbxDataSeries.SelectedIndex = m_index;
                cbxDataSeries.Refresh();

                m_ready = true;
            }

            // Reached for every key press, not only Enter.
            isSerialTotalOrNameChanged = true;
        }

        private void dgvData_KeyUp(object sender, KeyEventArgs e) {
            // Ctrl+U puts back the snapshot text. Empty cells and cells outside the snapshot's
            // rows or columns are left alone.
            if (e.Control && e.KeyCode == Keys.U) {
                if (DialogService.Show(Constants.SeriesUndoResetConfirmation, EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    .Equals(DialogResult.Yes)) {
                    for (int i = 0; i < dgvData.Rows.Count; i++) {
                        for (int j = 0; j < dgvData.ColumnCount; j++) {
                            if (dgvData.Rows[i].Cells[j].Value != null && dtOriginalSeries != null &&
                                i < dtOriginalSeries.Rows.Count && j < dtOriginalSeries.Columns.Count) {
                                dgvData.Rows[i].Cells[j].Value = dtOriginalSeries.Rows[i][j].ToString();
                            }
                        }
                    }
                }
            }

            // Ctrl+F marks numeric matches black on white and reports when nothing matched.
            if (e.Control && e.KeyCode == Keys.F) {
                var frmSearch = new frmDataSearch();
                Boolean found = false;
                Utilities.SetControlCenter(m_parent, frmSearch);
                if (frmSearch.ShowDialog(m_parent) == DialogResult.OK) {
                    double findval = 0;
                    // Search text that does not parse becomes 0, and so does cell text that does
                    // not parse, so such cells also match a 0 search.
                    double.TryParse(frmSearch.strFind, out findval);
                    for (int i = 0; i < dgvData.Rows.Count; i++) {
                        for (int j = 0; j < dgvData.ColumnCount; j++) {
                            if (dgvData.Rows[i].Cells[j].Value != null) {
                                double tempval = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out tempval);
                                if (tempval == findval) {
                                    found = true;
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    // Stops at the first match in each row, so each row highlights
                                    // at most one cell.
                                    break;
                                }
                            }
                        }
                    }

                    if (!found) {
                        DialogService.Show(Constants.StringNotFound, EE_Config.ApplicationName());
                    }
                }
            }

            // Ctrl+H writes the replacement text into matching cells, using the same numeric
            // comparison as Ctrl+F.
            if (e.Control && e.KeyCode == Keys.H) {
                var frmSearch = new frmDataSearch();
                Utilities.SetControlCenter(m_parent, frmSearch);

                if (frmSearch.ShowDialog(m_parent) == DialogResult.OK) {
                    double findval = 0;
                    double.TryParse(frmSearch.strFind, out findval);
                    for (int i = 0; i < dgvData.Rows.Count; i++) {
                        for (int j = 0; j < dgvData.ColumnCount; j++) {
                            if (dgvData.Rows[i].Cells[j].Value != null) {
                                double tempval = 0;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", out tempval);
                                if (tempval == findval) {
                                    dgvData.Rows[i].Cells[j].Value = frmSearch.strReplace;
                                    // Without replace-all, only the first match in each row is
                                    // replaced.
                                    if (!frmSearch.replaceAll) {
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
        /// Import data series.
        /// </summary>
        private void tsmiImportSeries_Click(object sender, EventArgs e) {
            // Formats and parameters are saved first. If the series already has rows, only Yes
            // continues; No and Cancel both stop the import.
            GetData(m_active, false);
            if (m_active != null && m_active.RowCnt > 0 &&
                DialogService.Show(Constants.SeriesIsInitialized, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question) != DialogResult.Yes) return;

            var form = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.Import);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) == DialogResult.OK) {
                // The import dialog hands back the resulting series, which replaces the active
                // entry in m_data.
                m_active = form.m_current;
                ShowValues(m_active);

                if (m_data.Count > 0 && m_index < m_data.Count) {
                    m_data[m_index] = m_active;
                }

                isSerialTotalOrNameChanged = true;
            }
        }

        private void tsmiMergeSeries_Click(object sender, EventArgs e) {
            GetData(m_active, false);
            // Like import but without the overwrite question; the merged result becomes the active
            // series.
            var form = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.Merge);
            Utilities.SetControlCenter(this, form);
            if (form.ShowDialog(this) == DialogResult.OK) {
                m_active = form.m_current;
                ShowValues(m_active);
            }
        }

        /// <summary>
        /// Smooth data.
        /// </summary>
        private void tsmiSmoothSeries_Click(object sender, EventArgs e) {
            EE_BoundaryDataEdit.SmoothDataSingleOrLayerSeries(m_parent, m_active);
        }

        /// <summary>
        /// Breakpoint data for boundary condition time series with/without layers.
        /// modified from btnBreakpoint_Click
        /// </summary>
        private void tsmiBreakpointSeries_Click(object sender, EventArgs e) {
            // Asks for a rounding option, then breakpoints the active series and reports how many
            // points it removed.
            var frmEnter = new frmEnterVal();
            frmEnter.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;
            Utilities.SetControlCenter(m_parent, frmEnter);
            if (frmEnter.ShowDialog(m_parent) == DialogResult.OK) {
                int removed;
                m_active = EE_BoundaryDataEdit.BreakpointSingleorLayerDataSeries(m_model, m_active, frmEnter.val,
                    out removed);
                txtTotal.Text = m_table.Rows.Count.ToString();
                DialogService.Show(string.Format(Constants.RemoveDataPoints, removed), EE_Config.ApplicationName());
                ShowData(m_active);
            }
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Header and format refresh runs before the shared key handling on each key press in
            // the data grid.
            UpdateFormats();

            DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);

            //this is for the extension to focus to the name field after you tabout
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
            {
                // After Ctrl+V, focus moves to the name box.
                txtSeriesName.Focus();
            }

        }
        
        private void dgvData_SelectionChanged(object sender, EventArgs e) {
            // When whole columns are selected, the trailing new-row cells are unselected, so
            // column operations skip the placeholder row.
            if (dgvData.SelectedColumns.Count > 0) {
                foreach (DataGridViewCell c in dgvData.Rows[dgvData.RowCount - 1].Cells) {
                    c.Selected = false;
                }
            }
        }

        private void btnViewOptions_Click(object sender, EventArgs e) {
            // Reads the grid first. A series with no rows opens no options dialog.
            GetValues(m_active);
            if (m_active.RowCnt == 0) return;

            var viewoption = new frmViewSeriesOptions(m_model, true, m_type);
            viewoption.m_series = m_active;
            viewoption.isLayers=new bool[m_active.ColCnt];
            // Starts with every column selected. The dialog may change isLayers, and the result
            // plots only the chosen columns.
            viewoption.isLayers=Enumerable.Repeat(true,m_active.ColCnt).ToArray();
            viewoption.ShowClassTab(false);
            viewoption.ShowPlotOpts(false);
            viewoption.ShowClassOpts(false);
            viewoption.ShowValue("Layer");

            viewoption.m_lstseries = m_data;
            viewoption.ShowSeries("Series");
            
            Utilities.SetControlCenter(m_parent, viewoption);
            if (viewoption.ShowDialog(m_parent) == DialogResult.OK) {
                // Both flags false, so this goes through the plain per-column PlotTS.
                PlotTS(this, false, false, viewoption.isLayers);
            }
        }

        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // After each cell edit, formats and parameters are re-read and validated, but not
            // values.
            GetData(m_active, false);
        }

        private void dgvData_DataError(object sender, DataGridViewDataErrorEventArgs e) {
        }

        private void dgvData_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e) {
            if (e.Control is ComboBox comboBox) {
                // Hooks the curve combo editor's selection change to an empty handler.
                comboBox.SelectedIndexChanged += new EventHandler(combobox_onSelectedIndexChanged);
            }
        }

        private void dgvColumns_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.F2) {
                // F2 opens the format help; other keys go to the shared grid key handling on a
                // fresh table copy.
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }

            DataTable tmptable = DataGrid.GetDataTableFromDGV(dgvColumns);
            DataGrid.dgvData_KeyDown(sender, e, dgvColumns, tmptable);
        }

        private void SeriesCountChange() {
            // Applies the count typed in the series-count box. An equal count changes nothing but
            // the control states.
            DataSeries newdata = new DataSeries(m_index + 1);
            int newcount = Parse.ParseInt(txtSeriesCount.Text.ToString());
            if (newcount > m_data.Count) {
                int newSeriesName = m_data.Count + 1;
                // Growing appends control series numbered on from the current count. For example,
                // 2 series and a count of 5 add series 3, 4 and 5, and the last becomes active.
                for (int j = m_data.Count; j < newcount; j++) {
                    newdata = new ControlDataSeries(newSeriesName++);
                    m_data.Insert(m_data.Count, newdata);
                }

                nudSeriesIndex.Maximum = m_data.Count;
                // Rebinding with the last index shows the newest series.
                BindData(m_data, m_data.Count - 1);
                m_active = newdata;
                m_ready = true;
                ShowValues(m_active);
                isSerialTotalOrNameChanged = true;
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else if (newcount < m_data.Count) {
                // Shrinking asks first, then drops the tail. For example, 5 series and a count of
                // 2 remove indices 2 to 4.
                if (DialogService.Show(string.Format(Constants.DoYouWantToDeleteAllSeries, newcount),
                        @"EFDC+ Explorer " + m_model.ProjEEVer.ToString(),
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK)) {
                    int count = m_data.Count - newcount;
                    m_data.RemoveRange(newcount, count);
                    nudSeriesIndex.Maximum = newcount;
                    // If m_index is now past the end, BindData falls back to the first series.
                    BindData(m_data, m_index);
                    m_ready = true;
                    ShowValues(m_active);
                    isSerialTotalOrNameChanged = true;
                    if (m_data.Count == 0) {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }
            }

            SetActiveControls();
        }

        private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter) {
                // Enter applies the count. Leaving the box applies it again, which does nothing
                // when the count already matches.
                SeriesCountChange();
            }
        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e) {
            // Only typing flags a change; code filling the box while it lacks focus does not.
            if (txtSeriesName.Focused) {
                isSerialTotalOrNameChanged = true;
            }
        }

        private void frmDataCTL_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e) {
            CommonLib.ShowHelp(this);
        }

        private void frmDataCTL_HelpRequested(object sender, HelpEventArgs hlpevent) {
            var c = (Control)sender;
            // Marking the request handled keeps it from reaching parent controls.
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void InsertMultipleRows(object sender, EventArgs e) {
            EE_General.GenOpts.Caption = "Enter Value";
            // One prompt in the shared GenOpts. The answer comes back in Def[0].
            EE_General.GenOpts.nOpts = 1;
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Number Of Rows:";
            int rowsnum = 0;

            var frm = new frmOptionView(null, false) { DataGridNoHeader = true };
            Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK) {
                // Text that does not parse gives 0, so no rows are inserted. Each pass runs the
                // toolbar insert once.
                int.TryParse(EE_General.GenOpts.Def[0], out rowsnum);
                for (int i = 0; i < rowsnum; i++) {
                    btnInsert_Click(null, null);
                }
            }
        }

        private void dgvData_MouseClick(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                // Builds a new menu on each right click and shows it at the mouse position.
                var con = new ContextMenuStrip();
                con.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Delete Selected Rows", null,
                    deleteSelectedRowsToolStripMenuItem_Click));
                con.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Delete All Rows", null,
                    deleteAllRowsToolStripMenuItem_Click));
                con.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Insert Row", null, btnInsert_Click));
                con.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Insert Multiple Rows", null,
                    InsertMultipleRows));
                con.Show(dgvData, new Point(e.X, e.Y));
            }
        }

        private void frmDataCTL_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.F2) {
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }
        }

        private void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {
            // The format column carries a tooltip explaining format strings.
            if (e.ColumnIndex == 2) {
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText =
                    Constants.DataTimeSeriesFormatTooltip;
            }
        }

        private void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // This will prompt the user to enter the custom format.  
            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                var frmNumFmt = new Common.frmNumFormat((string)dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);

                Utilities.SetControlCenter(this, frmNumFmt);
                if (frmNumFmt.ShowDialog(this) == DialogResult.OK)
                {
                    // m_ready is off while the cell is set, so CellValueChanged is skipped; the
                    // header refresh and change flag are therefore done by hand here.
                    m_ready = false;
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = frmNumFmt.Format;
                    m_ready = true;
                    UpdateFormats();
                    changeformat = true;
                }
            }
        }

        private void dgvParam_KeyDown(object sender, KeyEventArgs e) {
            // Parameter grid keys use the shared handler on a fresh table copy.
            DataTable tmptable = DataGrid.GetDataTableFromDGV(dgvParam);
            DataGrid.dgvData_KeyDown(sender, e, dgvParam, tmptable);
        }

        private void deleteAllRowsToolStripMenuItem_Click(object sender, EventArgs e) {
            if (tabControl1.SelectedIndex == 0) {
                if (DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNo) == DialogResult.Yes) {
                    // A bound DataTable is cleared through the table; an unbound grid has its rows
                    // cleared directly.
                    DataTable dt = (DataTable)dgvData.DataSource;
                    if (dt != null) {
                        dt.Clear();
                    } else {
                        dgvData.Rows.Clear();
                    }
                }

                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, EventArgs e) {
            if (tabControl1.SelectedIndex == 0) {
                DataGrid.DeleteEntireRows(dgvData);
                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        private void txtSeriesCount_TextChanged(object sender, EventArgs e) {
        }

        private void txtSeriesCount_Leave(object sender, EventArgs e) {
            SeriesCountChange();
        }

        private void frmDataCTL_Load(object sender, EventArgs e) {
            // Sets control states once loaded; a form with no bound series starts with its editing
            // controls disabled.
            SetActiveControls();
        }

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;
        private ToolStrip toolStrip1;
        private ToolStripButton btnCopy;
        private ToolStripButton btnPaste;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnAdd;
        private ToolStripButton btnSubtract;
        private ToolStripButton btnMult;
        private ToolStripButton btnDiv;
        private ToolStripTextBox txbValue;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnExport;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnInsert;
        private ToolStripButton btnAssign;
        private TabPage tabGeneral;
        private TextBox tbxHeader;
        private TabPage tabColumns;
        private DataGridView dgvColumns;
        private TabPage tabData;
        private ComboBox cbxDataSeries;
        private ToolStripButton btnSmooth;
        private ToolStripSeparator toolStripSeparator4;
        private TabPage tabParameter;
        private TabControl tabControl1;
        private GroupBox groupBox2;
        private DataGridView dgvParam;
        private TextBox txtSeriesName;
        private DataGridView dgvData;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private Button btnRemoveSeries;
        private Button btnAddSeries;
        private Label label2;
        private TextBox txtSeriesCount;
        private NumericUpDown nudSeriesIndex;
        private Label label3;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtTotal;
        private Panel panel2;
        private ToolStripSplitButton btnPlot;
        private ToolStripMenuItem btnCurrentView;
        private ToolStripMenuItem btnViewOptions;
        private ToolStripButton btnImport;
        private ToolStripDropDownButton btnDelete;
        private ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
        private ToolStripMenuItem deleteAllRowsToolStripMenuItem;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private DataGridViewTextBoxColumn colTime;
        private DataGridViewTextBoxColumn Colhei;
        private DataGridViewTextBoxColumn colWid;
        private DataGridViewTextBoxColumn colSill;
        /// <summary>
        /// Hidden rating-curve combo column in the data grid; ShowData fills its choices and header
        /// from the model's FLOWTABLE.
        /// </summary>
        private DataGridViewComboBoxColumn colCurve;
        private ToolTip toolTip1;

        /// <summary>
        /// Releases designer components such as the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring. The math buttons share btnAssign_Click and carry their
        /// operator in Tag. btnPlot defaults to View Series. Cancel sets DialogResult.Cancel.
        /// dgvParam's two columns bind to the Name and Value columns that ShowParameters builds.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            panel1 = new Panel();
            label3 = new Label();
            label2 = new Label();
            txtSeriesCount = new TextBox();
            nudSeriesIndex = new NumericUpDown();
            btnRemoveSeries = new Button();
            btnAddSeries = new Button();
            txtSeriesName = new TextBox();
            cbxDataSeries = new ComboBox();
            btnOK = new Button();
            btnCancel = new Button();
            label1 = new Label();
            toolStrip1 = new ToolStrip();
            btnCopy = new ToolStripButton();
            btnPaste = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnInsert = new ToolStripButton();
            btnDelete = new ToolStripDropDownButton();
            deleteSelectedRowsToolStripMenuItem = new ToolStripMenuItem();
            deleteAllRowsToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            txbValue = new ToolStripTextBox();
            btnAdd = new ToolStripButton();
            btnSubtract = new ToolStripButton();
            btnMult = new ToolStripButton();
            btnDiv = new ToolStripButton();
            btnAssign = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnPlot = new ToolStripSplitButton();
            btnCurrentView = new ToolStripMenuItem();
            btnViewOptions = new ToolStripMenuItem();
            btnSmooth = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            tabGeneral = new TabPage();
            tbxHeader = new TextBox();
            tabColumns = new TabPage();
            dgvColumns = new DataGridView();
            tabData = new TabPage();
            dgvData = new DataGridView();
            colTime = new DataGridViewTextBoxColumn();
            Colhei = new DataGridViewTextBoxColumn();
            colWid = new DataGridViewTextBoxColumn();
            colSill = new DataGridViewTextBoxColumn();
            colCurve = new DataGridViewComboBoxColumn();
            tabControl1 = new TabControl();
            tabParameter = new TabPage();
            groupBox2 = new GroupBox();
            dgvParam = new DataGridView();
            Column1 = new DataGridViewTextBoxColumn();
            Column2 = new DataGridViewTextBoxColumn();
            toolStrip2 = new ToolStrip();
            toolStripLabel1 = new ToolStripLabel();
            txtTotal = new ToolStripTextBox();
            panel2 = new Panel();
            toolTip1 = new ToolTip(components);
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            dataGridViewComboBoxColumn1 = new DataGridViewComboBoxColumn();
            dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn6 = new DataGridViewTextBoxColumn();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)nudSeriesIndex).BeginInit();
            toolStrip1.SuspendLayout();
            tabGeneral.SuspendLayout();
            tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvColumns).BeginInit();
            tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).BeginInit();
            tabControl1.SuspendLayout();
            tabParameter.SuspendLayout();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvParam).BeginInit();
            toolStrip2.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.Control;
            panel1.Controls.Add(label3);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(txtSeriesCount);
            panel1.Controls.Add(nudSeriesIndex);
            panel1.Controls.Add(btnRemoveSeries);
            panel1.Controls.Add(btnAddSeries);
            panel1.Controls.Add(txtSeriesName);
            panel1.Controls.Add(cbxDataSeries);
            panel1.Controls.Add(btnOK);
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(label1);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(4, 4);
            panel1.Margin = new Padding(2, 3, 2, 3);
            panel1.Name = "panel1";
            panel1.Size = new Size(645, 81);
            panel1.TabIndex = 0;
            // 
            // label3
            // 
            label3.Location = new Point(404, 13);
            label3.Margin = new Padding(2, 0, 2, 0);
            label3.Name = "label3";
            label3.Size = new Size(43, 23);
            label3.TabIndex = 3;
            label3.Text = "/ #";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new Point(2, 43);
            label2.Margin = new Padding(2, 0, 2, 0);
            label2.Name = "label2";
            label2.Size = new Size(105, 23);
            label2.TabIndex = 5;
            label2.Text = "Series Name:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtSeriesCount
            // 
            txtSeriesCount.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            txtSeriesCount.Location = new Point(451, 13);
            txtSeriesCount.Margin = new Padding(2, 3, 2, 3);
            txtSeriesCount.Name = "txtSeriesCount";
            txtSeriesCount.Size = new Size(67, 23);
            txtSeriesCount.TabIndex = 3;
            txtSeriesCount.TextChanged += new EventHandler(txtSeriesCount_TextChanged);
            txtSeriesCount.KeyDown += new KeyEventHandler(txtSeriesCount_KeyDown);
            txtSeriesCount.Leave += new EventHandler(txtSeriesCount_Leave);
            // 
            // nudSeriesIndex
            // 
            nudSeriesIndex.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            nudSeriesIndex.Location = new Point(324, 13);
            nudSeriesIndex.Margin = new Padding(2, 3, 2, 3);
            nudSeriesIndex.Name = "nudSeriesIndex";
            nudSeriesIndex.Size = new Size(72, 23);
            nudSeriesIndex.TabIndex = 2;
            nudSeriesIndex.ValueChanged += new EventHandler(nudSeriesIndex_ValueChanged);
            // 
            // btnRemoveSeries
            // 
            btnRemoveSeries.Location = new Point(432, 41);
            btnRemoveSeries.Margin = new Padding(2, 3, 2, 3);
            btnRemoveSeries.Name = "btnRemoveSeries";
            btnRemoveSeries.Size = new Size(86, 27);
            btnRemoveSeries.TabIndex = 6;
            btnRemoveSeries.Text = "Delete";
            btnRemoveSeries.UseVisualStyleBackColor = true;
            btnRemoveSeries.Click += new EventHandler(btnDeleteSeries_Click);
            // 
            // btnAddSeries
            // 
            btnAddSeries.Location = new Point(324, 41);
            btnAddSeries.Margin = new Padding(2, 3, 2, 3);
            btnAddSeries.Name = "btnAddSeries";
            btnAddSeries.Size = new Size(86, 27);
            btnAddSeries.TabIndex = 5;
            btnAddSeries.Text = "Add New";
            btnAddSeries.UseVisualStyleBackColor = true;
            btnAddSeries.Click += new EventHandler(btnAddSeries_Click);
            // 
            // txtSeriesName
            // 
            txtSeriesName.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            txtSeriesName.Location = new Point(112, 43);
            txtSeriesName.Margin = new Padding(2, 3, 2, 3);
            txtSeriesName.Name = "txtSeriesName";
            txtSeriesName.Size = new Size(207, 23);
            txtSeriesName.TabIndex = 4;
            toolTip1.SetToolTip(txtSeriesName, "Enter to apply your change");
            txtSeriesName.TextChanged += new EventHandler(txtSeriesName_TextChanged);
            txtSeriesName.KeyDown += new KeyEventHandler(txtSeriesName_KeyDown);
            // 
            // cbxDataSeries
            // 
            cbxDataSeries.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxDataSeries.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            cbxDataSeries.FormattingEnabled = true;
            cbxDataSeries.Location = new Point(112, 13);
            cbxDataSeries.Margin = new Padding(2, 3, 2, 3);
            cbxDataSeries.Name = "cbxDataSeries";
            cbxDataSeries.Size = new Size(207, 23);
            cbxDataSeries.TabIndex = 1;
            cbxDataSeries.SelectedIndexChanged += new EventHandler(cbxDataSeries_SelectedIndexChanged);
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Location = new Point(543, 11);
            btnOK.Margin = new Padding(2, 3, 2, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(86, 27);
            btnOK.TabIndex = 7;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(543, 41);
            btnCancel.Margin = new Padding(2, 3, 2, 3);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(86, 27);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // label1
            // 
            label1.Location = new Point(2, 13);
            label1.Margin = new Padding(2, 0, 2, 0);
            label1.Name = "label1";
            label1.Size = new Size(105, 23);
            label1.TabIndex = 0;
            label1.Text = "Select Series:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            toolStrip1.ImageScalingSize = new Size(20, 20);
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                btnCopy, btnPaste, toolStripSeparator3, btnInsert, btnDelete, toolStripSeparator1, txbValue,
                btnAdd, btnSubtract, btnMult, btnDiv, btnAssign, toolStripSeparator2, btnPlot, btnSmooth,
                toolStripSeparator4, btnImport, btnExport });
            toolStrip1.Location = new Point(0, 0);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Padding = new Padding(0, 0, 2, 0);
            toolStrip1.Size = new Size(645, 27);
            toolStrip1.TabIndex = 1;
            toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnCopy.ImageTransparentColor = Color.Magenta;
            btnCopy.Name = "btnCopy";
            btnCopy.Size = new Size(24, 24);
            btnCopy.Text = "Copy selected data to memory";
            btnCopy.Click += new EventHandler(btnCopy_Click);
            // 
            // btnPaste
            // 
            btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPaste.ImageTransparentColor = Color.Magenta;
            btnPaste.Name = "btnPaste";
            btnPaste.Size = new Size(24, 24);
            btnPaste.Text = "Paste data from memory to selected  column";
            btnPaste.Click += new EventHandler(btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnInsert
            // 
            btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnInsert.ImageTransparentColor = Color.Magenta;
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new Size(24, 24);
            btnInsert.Text = "Insert new rows";
            btnInsert.Click += new EventHandler(btnInsert_Click);
            // 
            // btnDelete
            // 
            btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDelete.DropDownItems.AddRange(new ToolStripItem[] {
                deleteSelectedRowsToolStripMenuItem, deleteAllRowsToolStripMenuItem });
            btnDelete.ImageTransparentColor = Color.Magenta;
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(33, 24);
            btnDelete.Text = "Delete data";
            // 
            // deleteSelectedRowsToolStripMenuItem
            // 
            deleteSelectedRowsToolStripMenuItem.Name = "deleteSelectedRowsToolStripMenuItem";
            deleteSelectedRowsToolStripMenuItem.Size = new Size(185, 22);
            deleteSelectedRowsToolStripMenuItem.Text = "Delete Selected Rows";
            deleteSelectedRowsToolStripMenuItem.Click += new EventHandler(deleteSelectedRowsToolStripMenuItem_Click);
            // 
            // deleteAllRowsToolStripMenuItem
            // 
            deleteAllRowsToolStripMenuItem.Name = "deleteAllRowsToolStripMenuItem";
            deleteAllRowsToolStripMenuItem.Size = new Size(185, 22);
            deleteAllRowsToolStripMenuItem.Text = "Delete All Rows";
            deleteAllRowsToolStripMenuItem.Click += new EventHandler(deleteAllRowsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 27);
            // 
            // txbValue
            // 
            txbValue.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            txbValue.Name = "txbValue";
            txbValue.Size = new Size(116, 27);
            txbValue.Text = "0.00";
            txbValue.ToolTipText = "Apply math operation to selected values";
            // 
            // btnAdd
            // 
            btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAdd.ImageTransparentColor = Color.Magenta;
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(24, 24);
            btnAdd.Tag = "2";
            btnAdd.Text = "Add selected cells with a number";
            btnAdd.ToolTipText = "Add selected cells with a number";
            btnAdd.Click += new EventHandler(btnAssign_Click);
            // 
            // btnSubtract
            // 
            btnSubtract.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSubtract.ImageTransparentColor = Color.Magenta;
            btnSubtract.Name = "btnSubtract";
            btnSubtract.Size = new Size(24, 24);
            btnSubtract.Tag = "3";
            btnSubtract.Text = "Subtract selected cells with a number";
            btnSubtract.ToolTipText = "Subtract selected cells with a number";
            btnSubtract.Click += new EventHandler(btnAssign_Click);
            // 
            // btnMult
            // 
            btnMult.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMult.ImageTransparentColor = Color.Magenta;
            btnMult.Name = "btnMult";
            btnMult.Size = new Size(24, 24);
            btnMult.Tag = "4";
            btnMult.Text = "Multiply selected cells with a number";
            btnMult.ToolTipText = "Multiply selected cells with a number";
            btnMult.Click += new EventHandler(btnAssign_Click);
            // 
            // btnDiv
            // 
            btnDiv.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDiv.ImageTransparentColor = Color.Magenta;
            btnDiv.Name = "btnDiv";
            btnDiv.Size = new Size(24, 24);
            btnDiv.Tag = "5";
            btnDiv.Text = "Divide selected cells by a number";
            btnDiv.ToolTipText = "Divide selected cells by a number";
            btnDiv.Click += new EventHandler(btnAssign_Click);
            // 
            // btnAssign
            // 
            btnAssign.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAssign.ImageTransparentColor = Color.Magenta;
            btnAssign.Name = "btnAssign";
            btnAssign.Size = new Size(24, 24);
            btnAssign.Tag = "1";
            btnAssign.Text = "Assign value to the selected cells";
            btnAssign.ToolTipText = "Assign value to the selected cells";
            btnAssign.Click += new EventHandler(btnAssign_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 27);
            // 
            // btnPlot
            // 
            btnPlot.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPlot.DropDownItems.AddRange(new ToolStripItem[] { btnCurrentView, btnViewOptions });
            btnPlot.ImageTransparentColor = Color.Magenta;
            btnPlot.Name = "btnPlot";
            btnPlot.Size = new Size(33, 24);
            btnPlot.Text = "View time series plot";
            btnPlot.DefaultItem = btnCurrentView;
            // 
            // btnCurrentView
            // 
            btnCurrentView.Name = "btnCurrentView";
            btnCurrentView.Size = new Size(144, 22);
            btnCurrentView.Text = "View Series";
            btnCurrentView.Click += new EventHandler(btnPlot_Click);
            // 
            // btnViewOptions
            // 
            btnViewOptions.Name = "btnViewOptions";
            btnViewOptions.Size = new Size(144, 22);
            btnViewOptions.Text = "View Options";
            btnViewOptions.Click += new EventHandler(btnViewOptions_Click);
            // 
            // btnSmooth
            // 
            btnSmooth.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSmooth.ImageTransparentColor = Color.Magenta;
            btnSmooth.Name = "btnSmooth";
            btnSmooth.Size = new Size(24, 24);
            btnSmooth.Text = "Smooths the current data series";
            btnSmooth.ToolTipText = "Smooths the current data series";
            btnSmooth.Visible = false;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 27);
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.ImageTransparentColor = Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(24, 24);
            btnImport.Text = "Import data from file";
            btnImport.Click += new EventHandler(tsmiImportSeries_Click);
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(24, 24);
            btnExport.Text = "Export data to file";
            btnExport.Click += new EventHandler(btnExport_Click);
            // 
            // tabGeneral
            // 
            tabGeneral.Controls.Add(tbxHeader);
            tabGeneral.Location = new Point(4, 24);
            tabGeneral.Margin = new Padding(2, 3, 2, 3);
            tabGeneral.Name = "tabGeneral";
            tabGeneral.Padding = new Padding(2, 3, 2, 3);
            tabGeneral.Size = new Size(637, 318);
            tabGeneral.TabIndex = 2;
            tabGeneral.Text = "File Header";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbxHeader
            // 
            tbxHeader.Dock = DockStyle.Fill;
            tbxHeader.Font = new Font("Courier New", 8.25F);
            tbxHeader.Location = new Point(2, 3);
            tbxHeader.Margin = new Padding(2, 3, 2, 3);
            tbxHeader.Multiline = true;
            tbxHeader.Name = "tbxHeader";
            tbxHeader.Size = new Size(633, 312);
            tbxHeader.TabIndex = 0;
            tbxHeader.WordWrap = false;
            // 
            // tabColumns
            // 
            tabColumns.Controls.Add(dgvColumns);
            tabColumns.Location = new Point(4, 24);
            tabColumns.Margin = new Padding(2, 3, 2, 3);
            tabColumns.Name = "tabColumns";
            tabColumns.Padding = new Padding(2, 3, 2, 3);
            tabColumns.Size = new Size(637, 318);
            tabColumns.TabIndex = 3;
            tabColumns.Text = "Columns";
            tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            dgvColumns.AllowUserToAddRows = false;
            dgvColumns.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dgvColumns.ColumnHeadersHeight = 34;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Arial", 8.25F);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            dgvColumns.DefaultCellStyle = dataGridViewCellStyle2;
            dgvColumns.Dock = DockStyle.Fill;
            dgvColumns.Location = new Point(2, 3);
            dgvColumns.Margin = new Padding(2, 3, 2, 3);
            dgvColumns.Name = "dgvColumns";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Arial", 8.25F);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            dgvColumns.RowHeadersWidth = 72;
            dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvColumns.Size = new Size(633, 312);
            dgvColumns.TabIndex = 1;
            dgvColumns.CellDoubleClick += new DataGridViewCellEventHandler(dgvColumns_CellDoubleClick);
            dgvColumns.CellFormatting += new DataGridViewCellFormattingEventHandler(dgvColumns_CellFormatting);
            dgvColumns.CellValueChanged += new DataGridViewCellEventHandler(dgvColumns_CellValueChanged);
            dgvColumns.KeyDown += new KeyEventHandler(dgvColumns_KeyDown);
            // 
            // tabData
            // 
            tabData.Controls.Add(dgvData);
            tabData.Location = new Point(4, 24);
            tabData.Margin = new Padding(2, 3, 2, 3);
            tabData.Name = "tabData";
            tabData.Padding = new Padding(2, 3, 2, 3);
            tabData.Size = new Size(637, 318);
            tabData.TabIndex = 0;
            tabData.Text = "Data Series";
            tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            dgvData.ColumnHeadersHeight = 50;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { colTime, Colhei, colWid, colSill, colCurve });
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font("Arial", 8.25F);
            dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            dgvData.DefaultCellStyle = dataGridViewCellStyle5;
            dgvData.Dock = DockStyle.Fill;
            dgvData.Location = new Point(2, 3);
            dgvData.Margin = new Padding(2, 3, 2, 3);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 72;
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.Size = new Size(633, 312);
            dgvData.TabIndex = 3;
            dgvData.CellEndEdit += new DataGridViewCellEventHandler(dgvData_CellEndEdit);
            dgvData.DataError += new DataGridViewDataErrorEventHandler(dgvData_DataError);
            dgvData.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dgvData_EditingControlShowing);
            dgvData.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dgvData_RowPostPaint);
            dgvData.SelectionChanged += new EventHandler(dgvData_SelectionChanged);
            dgvData.KeyDown += new KeyEventHandler(dgvData_KeyDown);
            dgvData.KeyUp += new KeyEventHandler(dgvData_KeyUp);
            dgvData.MouseClick += new MouseEventHandler(dgvData_MouseClick);
            // 
            // colTime
            // 
            colTime.HeaderText = "Time (days)";
            colTime.MinimumWidth = 9;
            colTime.Name = "colTime";
            colTime.Width = 108;
            // 
            // Colhei
            // 
            Colhei.HeaderText = "Opening Height (m)";
            Colhei.MinimumWidth = 9;
            Colhei.Name = "Colhei";
            Colhei.ToolTipText = "The total opening height";
            Colhei.Width = 112;
            // 
            // colWid
            // 
            colWid.HeaderText = "Opening Width (m)";
            colWid.MinimumWidth = 9;
            colWid.Name = "colWid";
            colWid.ToolTipText = "The total opening width";
            colWid.Width = 106;
            // 
            // colSill
            // 
            colSill.HeaderText = "Sill Level Change (m)";
            colSill.MinimumWidth = 9;
            colSill.Name = "colSill";
            colSill.ToolTipText = "The relative change of the structure bottom elevation. This will be added to the actual bottom elevation of the structure.";
            colSill.Width = 79;
            // 
            // colCurve
            // 
            colCurve.HeaderText = "Curve";
            colCurve.MinimumWidth = 9;
            colCurve.Name = "colCurve";
            colCurve.SortMode = DataGridViewColumnSortMode.Automatic;
            colCurve.ToolTipText = "The ID number of the rating curve will be used.";
            colCurve.Visible = false;
            colCurve.Width = 107;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabData);
            tabControl1.Controls.Add(tabColumns);
            tabControl1.Controls.Add(tabGeneral);
            tabControl1.Controls.Add(tabParameter);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new Point(0, 27);
            tabControl1.Margin = new Padding(2, 3, 2, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(645, 346);
            tabControl1.TabIndex = 2;
            tabControl1.SelectedIndexChanged += new EventHandler(tabControl1_SelectedIndexChanged);
            // 
            // tabParameter
            // 
            tabParameter.Controls.Add(groupBox2);
            tabParameter.Location = new Point(4, 24);
            tabParameter.Margin = new Padding(2, 3, 2, 3);
            tabParameter.Name = "tabParameter";
            tabParameter.Padding = new Padding(2, 3, 2, 3);
            tabParameter.Size = new Size(637, 318);
            tabParameter.TabIndex = 4;
            tabParameter.Text = "Parameters";
            tabParameter.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(dgvParam);
            groupBox2.Dock = DockStyle.Fill;
            groupBox2.Location = new Point(2, 3);
            groupBox2.Margin = new Padding(2, 3, 2, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(2, 3, 2, 3);
            groupBox2.Size = new Size(633, 312);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "Extra Parameters";
            // 
            // dgvParam
            // 
            dgvParam.AllowUserToAddRows = false;
            dgvParam.AllowUserToDeleteRows = false;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font("Arial", 8.25F, FontStyle.Bold);
            dataGridViewCellStyle6.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            dgvParam.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            dgvParam.ColumnHeadersHeight = 34;
            dgvParam.Columns.AddRange(new DataGridViewColumn[] { Column1, Column2 });
            dgvParam.Dock = DockStyle.Fill;
            dgvParam.Location = new Point(2, 19);
            dgvParam.Margin = new Padding(2, 3, 2, 3);
            dgvParam.Name = "dgvParam";
            dgvParam.RowHeadersWidth = 60;
            dgvParam.Size = new Size(629, 290);
            dgvParam.TabIndex = 0;
            dgvParam.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dgvData_RowPostPaint);
            dgvParam.KeyDown += new KeyEventHandler(dgvParam_KeyDown);
            // 
            // Column1
            // 
            Column1.DataPropertyName = "Name";
            Column1.HeaderText = "Parameter";
            Column1.MinimumWidth = 9;
            Column1.Name = "Column1";
            Column1.ReadOnly = true;
            Column1.Width = 88;
            // 
            // Column2
            // 
            Column2.DataPropertyName = "Value";
            Column2.HeaderText = "Value";
            Column2.MinimumWidth = 9;
            Column2.Name = "Column2";
            Column2.Width = 60;
            // 
            // toolStrip2
            // 
            toolStrip2.Dock = DockStyle.Bottom;
            toolStrip2.ImageScalingSize = new Size(20, 20);
            toolStrip2.Items.AddRange(new ToolStripItem[] { toolStripLabel1, txtTotal });
            toolStrip2.Location = new Point(4, 458);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Padding = new Padding(0, 0, 2, 0);
            toolStrip2.Size = new Size(645, 25);
            toolStrip2.TabIndex = 4;
            toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(67, 22);
            toolStripLabel1.Text = "# of Points:";
            // 
            // txtTotal
            // 
            txtTotal.Name = "txtTotal";
            txtTotal.ReadOnly = true;
            txtTotal.Size = new Size(116, 25);
            // 
            // panel2
            // 
            panel2.Controls.Add(tabControl1);
            panel2.Controls.Add(toolStrip1);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(4, 85);
            panel2.Margin = new Padding(2, 3, 2, 3);
            panel2.Name = "panel2";
            panel2.Size = new Size(645, 373);
            panel2.TabIndex = 2;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.HeaderText = "Times";
            dataGridViewTextBoxColumn1.MinimumWidth = 9;
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.Width = 108;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewTextBoxColumn2.HeaderText = "Height";
            dataGridViewTextBoxColumn2.MinimumWidth = 9;
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ToolTipText = "The total opening height";
            dataGridViewTextBoxColumn2.Width = 112;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewTextBoxColumn3.HeaderText = "Width";
            dataGridViewTextBoxColumn3.MinimumWidth = 9;
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ToolTipText = "The total opening width";
            dataGridViewTextBoxColumn3.Width = 106;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewTextBoxColumn4.HeaderText = "Sill";
            dataGridViewTextBoxColumn4.MinimumWidth = 9;
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ToolTipText = "The relative change of the structure bottom elevation. This will be added to the actual bottom elevation of the structure.";
            dataGridViewTextBoxColumn4.Width = 79;
            // 
            // dataGridViewComboBoxColumn1
            // 
            dataGridViewComboBoxColumn1.HeaderText = "Curve";
            dataGridViewComboBoxColumn1.MinimumWidth = 9;
            dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            dataGridViewComboBoxColumn1.SortMode = DataGridViewColumnSortMode.Automatic;
            dataGridViewComboBoxColumn1.ToolTipText = "The ID number of the rating curve will be used.";
            dataGridViewComboBoxColumn1.Visible = false;
            dataGridViewComboBoxColumn1.Width = 175;
            // 
            // dataGridViewTextBoxColumn5
            // 
            dataGridViewTextBoxColumn5.DataPropertyName = "Name";
            dataGridViewTextBoxColumn5.HeaderText = "Parameter";
            dataGridViewTextBoxColumn5.MinimumWidth = 9;
            dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            dataGridViewTextBoxColumn5.ReadOnly = true;
            dataGridViewTextBoxColumn5.Width = 148;
            // 
            // dataGridViewTextBoxColumn6
            // 
            dataGridViewTextBoxColumn6.DataPropertyName = "Value";
            dataGridViewTextBoxColumn6.HeaderText = "Value";
            dataGridViewTextBoxColumn6.MinimumWidth = 9;
            dataGridViewTextBoxColumn6.Name = "dataGridViewTextBoxColumn6";
            dataGridViewTextBoxColumn6.Width = 102;
            // 
            // frmDataCTL
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(653, 487);
            Controls.Add(panel2);
            Controls.Add(toolStrip2);
            Controls.Add(panel1);
            HelpButton = true;
            Margin = new Padding(5, 6, 5, 6);
            MinimizeBox = false;
            Name = "frmDataCTL";
            StartPosition = FormStartPosition.CenterParent;
            Tag = "240288179";
            Text = "Boundary Data Series";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(frmDataCTL_HelpButtonClicked);
            Load += new EventHandler(frmDataCTL_Load);
            ResizeEnd += new EventHandler(frm_DataSingle_ResizeEnd);
            HelpRequested += new HelpEventHandler(frmDataCTL_HelpRequested);
            KeyDown += new KeyEventHandler(frmDataCTL_KeyDown);
            Resize += new EventHandler(frm_DataSingle_Resize);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)nudSeriesIndex).EndInit();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            tabGeneral.ResumeLayout(false);
            tabGeneral.PerformLayout();
            tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvColumns).EndInit();
            tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvData).EndInit();
            tabControl1.ResumeLayout(false);
            tabParameter.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dgvParam).EndInit();
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
