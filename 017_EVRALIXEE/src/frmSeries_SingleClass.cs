/*
 * Lets the user edit a list of time series of one boundary-data kind, one series at a time.
 * BindData takes the caller's list into Data and hands the active series to ShowData. ShowData
 * fills three grids from that series: values in dgvData (backed by m_table), column titles, units
 * and formats in dgvColumns, and parameters. GetData writes the grids back into a series, but only
 * after EE_BoundaryDataEdit.CheckFormats accepts dgvColumns. Data, m_active, m_table and m_ready
 * are shared by these methods. Row i of dgvColumns describes column i of dgvData, with row and
 * column 0 being time.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Data.Components;

namespace EVRALIX.EE
{
    public partial class frmSeries_SingleClass : frmBase
    {
        #region Initialization
        protected System.Windows.Forms.Form m_parent;
        protected EVRALIX.EFDC.Model m_model;
        protected DataSeriesType m_type;
        protected object m_origin;
        /// <summary>
        /// Series list shown in cbxDataSeries. CopyData replaces it with a new list on each
        /// BindData call.
        /// </summary>
        public List<DataSeries> Data;
        /// <summary>
        /// Series currently shown in the grids. BindData keeps an existing value and picks
        /// Data[m_index] only when this is null; ShowData overwrites it.
        /// </summary>
        public DataSeries m_active;
        /// <summary>
        /// Zero-based position of the series picked in BindData. nudSeriesIndex shows it one-based.
        /// </summary>
        protected int m_index = 0;
        /// <summary>
        /// Table bound to dgvData: column 0 is time (double) and columns 1..ColCnt are the series
        /// values (float). It is rebuilt on every ShowValues call, and GetValues reads it back.
        /// </summary>
        protected DataTable m_table = null;
        protected DataTable m_params = null;
        /// <summary>
        /// Copy of m_table taken in ShowData right after the grids are filled, holding the values
        /// as first shown.
        /// </summary>
        private DataTable dtOriginalSeries;
        /// <summary>
        /// False while ShowFormats fills dgvColumns and true once filling or BindData ends, so code
        /// that tests it sees the grids as not yet ready during a fill.
        /// </summary>
        protected bool m_ready = false;
        protected int m_modified = 0;
        protected EVRALIX.EFDC.Parameter.Parameter m_par;
        protected Common.UnitConversion.Units[] m_units;
        protected string Title = "";
        public List<int> DeletedSeries { get; } = new List<int>();

        private bool isSerialTotalOrNameChanged = false;
        private bool _isUpdating = false;

        protected bool[] Series = null;
        protected bool[] layers = null;
        protected int LyrOpt = 0;
        protected bool changeformat = false;

        private IContainer components;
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
        private Button btnRosePlot;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtTotal;
        private Button btnTides;
        private Panel panel2;
        private ToolStripSplitButton btnPlot;
        private ToolStripMenuItem btnCurrentView;
        private ToolStripMenuItem btnViewOptions;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private ToolStripButton btnImport;
        private RadioButton rbnSingle;
        private ToolTip toolTip1;
        private RadioButton rbnHiLo;
        private Button btnApply;
        private ComboBox cboInterp;
        private Label lblInterp;
        private ToolStripDropDownButton toolStripButton1;
        private ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
        private ToolStripMenuItem deleteAllRowsToolStripMenuItem;
        private Button btnCopySeries;
        private ToolStripDropDownButton btnInsert;
        private ToolStripMenuItem insertBlankRowToolStripMenuItem;
        private ToolStripMenuItem insertRowToolStripMenuItem;
        private ToolStripMenuItem insertMultipleRowsToolStripMenuItem;
        private CheckBox chkMassLoading;
        #region UI Codes

        public bool SeriesTotalOrNameChanged => isSerialTotalOrNameChanged;
        #endregion
        public frmSeries_SingleClass(System.Windows.Forms.Form parent, EVRALIX.EFDC.Model model, DataSeriesType type, Common.UnitConversion.Units[] unit = null)
        {
            // Icons are bound only after InitializeComponent has created the buttons and menu
            // items they refer to.
            InitializeComponent();

            Icons.Bind(this, new (Component item, string iconName)[] { (btnCopy, "copy"), (btnPaste, "paste"), (btnSubtract, "subtract"), (btnMult, "operator-multiply"), (btnDiv, "operator-divide"), (btnAssign, "operator-equals"), (btnPlot, "plot"), (btnCurrentView, "waveform"), (btnSmooth, "waveform"), (btnImport, "import"),
(btnExport, "export"), (btnAdd, "add"), (btnViewOptions, "view-options")});
            Icons.Bind(this, new (Component item, string iconName, Color? color)[]{(btnInsert, "add-row", Common.Graphics.IconPalette.Positive),
                (insertBlankRowToolStripMenuItem, "insert-row-blank", Common.Graphics.IconPalette.Positive),
                (deleteSelectedRowsToolStripMenuItem, "delete", Common.Graphics.IconPalette.Destructive),
                (deleteAllRowsToolStripMenuItem, "remove", IconPalette.Destructive),
                (insertRowToolStripMenuItem, "add-row", Common.Graphics.IconPalette.Positive),
                (insertMultipleRowsToolStripMenuItem, "insert-rows-multiple", Common.Graphics.IconPalette.Positive),
                (toolStripButton1, "delete", Common.Graphics.IconPalette.Destructive) });
            Icons.ApplyDialogIcon(this);

            this.m_parent = parent;
            this.m_model = model;
            this.m_units = unit;
            this.m_type = type;
            // Returns the parameter for this series kind and sets Title and m_units through its
            // out arguments.
            m_par = EFDC_Data.SeriesQuantity(m_model, m_type, out Title, out m_units);

            // The window caption follows the series kind, and any kind not listed here gets the
            // generic "Boundary Data Series".
            switch (m_type)
            {
                case DataSeriesType.Dstdh:
                    this.Text = ("Withdrawal/Return Time Series");
                    break;
                case DataSeriesType.WaterLevel:
                    this.Text = ("Water Level Time Series");
                    break;
                case DataSeriesType.WindSpeed:
                    this.Text = ("Wind Time Series");
                    break;
                case DataSeriesType.Atmospheric:
                    this.Text = ("Atmospheric Time Series");

                    break;
                case DataSeriesType.WQIceSeriesA:
                    this.Text = ("Ice Time Series");
                    break;
                case DataSeriesType.GroundWater:
                    this.Text = ("Groundwater Time Series");
                    break;
                case DataSeriesType.ControlData:
                    this.Text = ("Control Data Time Series");
                    break;
                case DataSeriesType.Flow:
                    this.Text = ("Flow Time Series");

                    break;
                case DataSeriesType.Temperature:
                    this.Text = ("Temperature Time Series");
                    break;
                case DataSeriesType.Salinity:
                    this.Text = ("Salinity Time Series");
                    break;
                case DataSeriesType.Tracer:
                    this.Text = ("Tracer Time Series");
                    break;
                case DataSeriesType.SedimentCohesive:
                    this.Text = ("Cohesive Sediment Time Series");
                    break;
                case DataSeriesType.SedimentNonCohesive:
                    this.Text = ("Non-Cohesive Sediment Time Series");
                    break;
                case DataSeriesType.WaterQuality:
                    this.Text = ("Water Quality Time Series");
                    break;
                case DataSeriesType.ChemicalFate:
                    this.Text = ("Chemical Fate Time Series");
                    break;
                case DataSeriesType.WetFlux:
                    this.Text = ("Wet Deposition Flux Time Series");
                    break;
                case DataSeriesType.DryFlux:
                    this.Text = ("Dry Deposition Flux Time Series");
                    break;
                default:
                    this.Text = ("Boundary Data Series");
                    break;
            }

            // The rose-plot button is shown only for wind series and the tides button only for
            // water-level series.
            if (type == DataSeriesType.WindSpeed)
            {
                btnRosePlot.Visible = true;
            }
            else
            {
                btnRosePlot.Visible = false;
            }
            if (type == DataSeriesType.WaterLevel)
            {
                btnTides.Visible = true;
            }
            else
            {
                btnTides.Visible = false;
            }
            // Mass loading is offered only for the kinds in this set; for every other kind the
            // checkbox stays hidden.
            HashSet<DataSeriesType> newB = new HashSet<DataSeriesType>()
                { DataSeriesType.Salinity, DataSeriesType.Temperature, DataSeriesType.Shellfish, DataSeriesType.Tracer,
                    DataSeriesType.ChemicalFate, DataSeriesType.DryFlux, DataSeriesType.WetFlux,
                    DataSeriesType.SedimentCohesive, DataSeriesType.SedimentNonCohesive
                };
            chkMassLoading.Visible = newB.Contains(m_type);

            // Interpolation controls (label, combo, Apply, Hi/Lo and Single options) are shown
            // only for water-level series, whose INTPSER value ShowData loads into cboInterp.
            if (m_type == DataSeriesType.WaterLevel)
                setInterpolate(true);
            else
                setInterpolate(false);

            // Toolbar sizing is left to the Load event, after the form has its final font.
            this.Load += frm_Load;

        }

        #endregion

        #region Methods
        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        public void AddControls()
        {
            try
            {
                CreateGraphics();
                // Icon size is 1.5 font heights less the strip's vertical margin. Because
                // Margin.Vertical is Top plus Bottom, the height set below comes back to
                // (int)(FontHeight * 1.5). With FontHeight 16 and margins of 1 and 1, icons are 22
                // px and the strip is 24 px.
                int h = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new System.Drawing.Size(h, h);
                // Called after ImageScalingSize changes, so icons are drawn at the new size.
                Icons.Refresh(this);
                toolStrip1.Height = h + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;

            }
            catch (Exception ex)
            {
                // A sizing failure is reported to Sentry and the form opens with the designer
                // sizes.
                SentrySdk.CaptureException(ex);
            }
        }

        private void setInterpolate(bool show)
        {
            lblInterp.Visible = show;
            cboInterp.Visible = show;
            btnApply.Visible = show;
            rbnHiLo.Visible = show;
            rbnSingle.Visible = show;
        }
        /// <summary>
        /// ShowData overwrites this text with EFDC_Data.HeaderText for the series type.
        /// </summary>
        public string Header { get { return tbxHeader.Text; } set { tbxHeader.Text = value; } }

        /// <summary>
        /// The list is kept in m_origin, and its items (not copies) go into Data and the combo.
        /// serId picks the series: a value below 0 or at or past Data.Count falls back to 0, so
        /// serId 5 with 3 series shows the first. A null list changes nothing.
        /// </summary>
        public void BindData<T>(List<T> data, int serId = 0) where T : DataSeries
        {
            if (data == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            m_origin = data;
            CopyData(data, Data);
            cbxDataSeries.DataSource = Data;

            if (Data.Count > 0)
            {
                // m_index is only used when no series is active yet; a series already in m_active
                // stays shown.
                m_index = serId < 0 || serId >= Data.Count ? 0 : serId;
                if (m_active == null)
                {
                    m_active = Data[m_index];
                }

                ShowData(m_active);
                cbxDataSeries.SelectedItem = m_active;
                // Maximum is raised before Value is set, so m_index + 1 (at most Data.Count) is
                // always inside the range.
                nudSeriesIndex.Maximum = Data.Count;
                if (serId != -1)
                {
                    nudSeriesIndex.Value = m_index + 1;
                }
                else if (Data.Count >= 1)
                {
                    nudSeriesIndex.Value = 1;
                }
                else
                {
                    nudSeriesIndex.Value = 0;

                }
                chkMassLoading.Checked = m_active?.MassLoading ?? false;
                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else
            {
                // With an empty list the grid is unbound, the active series is cleared, and import
                // and export are disabled, since there is no series to receive or supply data.
                nudSeriesIndex.Value = 0;
                nudSeriesIndex.Maximum = 0;
                txtSeriesName.Text = string.Empty;
                dgvData.DataSource = null;
                dgvData.Refresh();
                m_active = null;
                btnImport.Enabled = false;
                btnExport.Enabled = false;
            }
            txtSeriesCount.Text = Data.Count.ToString();
            m_ready = true;
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Builds a new Data list holding the same series objects cast to DataSeries. Editing a
        /// series in the grid therefore changes the caller's object once GetData runs.
        /// </summary>
        public void CopyData<T>(List<T> source, List<DataSeries> dest) where T : DataSeries
        {
            this.Data = new List<DataSeries>();
            foreach (var item in source)
            {
                DataSeries copy = (DataSeries)item;
                this.Data.Add(copy);
            }
        }

        private void SetActiveControls()
        {
            // A null Data makes the lifted comparison false, so both a null and an empty list
            // disable the series controls and toolbar.
            bool enabled = this.Data?.Count > 0;
            cbxDataSeries.Enabled = enabled;
            nudSeriesIndex.Enabled = enabled;
            txtSeriesName.Enabled = enabled;
            chkMassLoading.Enabled = enabled;
            btnCopySeries.Enabled = enabled;
            btnRemoveSeries.Enabled = enabled;

            btnTides.Enabled = enabled;
            btnRosePlot.Enabled = enabled;
            cboInterp.Enabled = enabled;
            btnApply.Enabled = enabled;
            rbnHiLo.Enabled = enabled;
            rbnSingle.Enabled = enabled;
            toolStrip1.Enabled = enabled;

        }


        /// <summary>
        /// Order matters. ShowValues builds m_table and dgvData, ShowFormats fills dgvColumns, and
        /// only then can the snapshot be taken and UpdateFormats copy dgvColumns titles and formats
        /// onto dgvData headers. A null series leaves the form unchanged.
        /// </summary>
        public void ShowData(DataSeries series)
        {
            if (series == null)
            {
                return;
            }
            m_active = series;
            chkMassLoading.Checked = m_active?.MassLoading ?? false;
            ShowValues(series);
            SetActiveControls();
            ShowFormats(series);
            ShowParameters(series);
            dtOriginalSeries = m_table.Copy();
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, series.Type);
            UpdateFormats();
            txtSeriesName.Text = m_active.Name;
            if (m_type == DataSeriesType.WaterLevel)
            {
                // Only water-level series reach this cast; INTPSER is used directly as the combo
                // index.
                cboInterp.SelectedIndex = ((WSELDataSeries)m_active).INTPSER;
            }
        }

        /// <summary>
        /// Runs only when changeformat is set. After the user confirms, every series in Data (the
        /// source included) gets its TimeFormat, TimePrec and a DeepClone of its Formats; a null
        /// Formats stays null through the ?. operator. The flag is cleared whether or not the user
        /// confirms.
        /// </summary>
        public void UpdateFormatSeries(DataSeries series)
        {
            if (changeformat)
            {
                if (DialogService.Show("Apply current data series format for all data series?", "Change data series format", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    foreach (DataSeries item in this.Data)
                    {
                        item.TimeFormat = series.TimeFormat;
                        item.TimePrec = series.TimePrec;
                        item.Formats = series.Formats?.DeepClone();
                    }
                }
                changeformat = false;
            }
        }

        /// <summary>
        /// Returns false without touching the series when it is null or when CheckFormats rejects
        /// dgvColumns. Otherwise it writes values, then formats (which may prompt through
        /// UpdateFormatSeries), then parameters, and returns true.
        /// </summary>
        public bool GetData(DataSeries series)
        {
            if (series == null)
            {
                return false;
            }
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns))
            {
                return false;
            }
            GetValues(series);
            GetFormats(series);
            GetParameters(series);
            return true;
        }

        public void ShowValues(DataSeries series)
        {
            if (series == null)
            {
                return;
            }
            txtSeriesName.Text = series.Name;

            m_table = new DataTable();
            m_table.Columns.Add("Time", typeof(Double));
            // For ice series the first column's title and unit come from the model's ice option: 2
            // gives an on/off status and 1 gives a cover value. This changes the series itself,
            // not just the grid; with any other option the stored title is kept.
            if (series.Type == DataSeriesType.WQIceSeriesA
                && m_model.TempModule.ControlData.Ice.IceOption == 2)
            {
                series.Columns[0] = "ICESTATUS";
                series.Units[0] = "0-OFF/1-ON";
            }
            else if (series.Type == DataSeriesType.WQIceSeriesA
                && m_model.TempModule.ControlData.Ice.IceOption == 1)
            {
                series.Columns[0] = "ICECOVER";
                series.Units[0] = "-";
            }
            for (int j = 1; j <= series.ColCnt; j++)
            {
                // Each header is "title\n(unit)", and an empty title becomes Col01, Col02 and so
                // on by position.
                string title = (!string.IsNullOrEmpty(series.Columns[j - 1])) ? series.Columns[j - 1] : string.Format("Col{0:D2}", j);
                m_table.Columns.Add(title + "\n(" + series.Units[j - 1] + ")", typeof(float));
            }
            for (int i = 0; i < series.RowCnt; i++)
            {
                DataRow drw = m_table.NewRow();
                // The time is stored through its TimeFormat text, so the grid holds the rounded
                // value. With format "F3", a time of 1.23456 is shown and later read back as
                // 1.235.
                drw[0] = series.Times[i].ToString(series.TimeFormat);
                for (int j = 0; j < series.ColCnt; j++)
                {
                    drw[j + 1] = series.Values[i, j];
                }
                m_table.Rows.Add(drw);
            }
            int width = 0;
            DataGridViewCellStyle columnStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
            // WinForms rejects ColumnHeaderSelect while any column has automatic sorting, and
            // columns generated from the table start that way. The mode is therefore CellSelect
            // during binding and switched back only after every column is set to NotSortable.
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // A new row the grid began (current cell on it) is cancelled before rebinding; left
            // pending, the grid shows the next table one record short.
            if (dgvData.DataSource != null) dgvData.BindingContext[dgvData.DataSource].CancelCurrentEdit();
            dgvData.DataSource = m_table;
            // Data column i+1 takes Formats[i] trimmed, or no format when that entry is missing or
            // blank. The bound stops at the grid's column count.
            for (int i = 0; i < series.ColCnt && i + 1 < dgvData.ColumnCount; i++)
            {
                bool hasFormat = series.Formats != null && i < series.Formats.Length && !string.IsNullOrWhiteSpace(series.Formats[i]);
                dgvData.Columns[i + 1].DefaultCellStyle.Format = hasFormat ? series.Formats[i].Trim() : string.Empty;
            }
            // Only the columns between time and the last column set this running maximum, and the
            // last column is then widened to it. Every column is at least 100 px, and a format
            // with E past its first character (such as 0.00E+00) adds 10 px, while "E3" does not.
            int RunningWidth = 100;
            for (int i = 0; i < dgvData.ColumnCount; i++)
            {
                width = Math.Max(100, CustomDraw.GetTextWidth(dgvData.Columns[i].HeaderText, columnStyle));
                dgvData.Columns[i].Width = width;
                if (i > 0 && i < dgvData.ColumnCount - 1)
                {
                    string fmt = "F3";
                    if (series.Formats != null && i - 1 < series.Formats.Length && !string.IsNullOrWhiteSpace(series.Formats[i - 1]))
                    {
                        fmt = series.Formats[i - 1].Trim().ToUpper();
                    }
                    if (fmt.IndexOf("E") > 0)
                        dgvData.Columns[i].Width += 10;
                    RunningWidth = Math.Max(RunningWidth, dgvData.Columns[i].Width);
                }
                dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvData.Columns[dgvData.ColumnCount - 1].Width = RunningWidth;
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            // The row count shown is the table's, before any empty record is dropped by GetValues.
            this.txtTotal.Text = m_table.Rows.Count.ToString();
        }

        /// <summary>
        /// Copies the non-empty table records into Times and Values in order. A cell that does not
        /// parse is stored as 0, since TryParse sets its out value to 0 on failure, so a row with a
        /// time and an empty value gets 0. If an exception stops the loop, it is sent to Sentry and
        /// the rows already copied keep their new values.
        /// </summary>
        public void GetValues(DataSeries series)
        {
            if (series == null) return;

            // A record the grid began for its empty last row holds no value when the current cell
            // moved off it untouched (Mono commits it to the table then): it is not a series row.
            DataRow[] rows = m_table.Rows.Cast<DataRow>().Where(r => !r.ItemArray.All(v => v is DBNull)).ToArray();
            int totalRow = rows.Length;
            // RowCnt follows the count of those records. Times and Values are indexed up to it.
            series.RowCnt = totalRow;
            // The name is trimmed before it is stored.
            series.Name = txtSeriesName.Text.Trim();
            try
            {
                for (int i = 0; i < totalRow; i++)
                {
                    _ = Double.TryParse(rows[i][0].ToString(), out series.Times[i]);
                    for (int j = 0; j < series.ColCnt; j++)
                    {
                        _ = float.TryParse(rows[i][j + 1].ToString(), out series.Values[i, j]);
                    }
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Row 0 describes time (unit always "days"), and row i+1 describes value column i with
        /// 1-based row headers. Titles and formats are editable, while unit cells are read-only
        /// except the groundwater one.
        /// </summary>
        public void ShowFormats(DataSeries series)
        {
            if (series == null)
            {
                return;
            }
            // EnsureFormats runs before Formats is indexed for every column below.
            series.EnsureFormats();
            m_ready = false;
            int width = 0;
            DataGridViewCellStyle columnStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
            dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvColumns.RowCount = series.ColCnt + 1;
            dgvColumns.ColumnCount = 3;

            dgvColumns.Columns[0].HeaderText = "Title";
            dgvColumns.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            width = Math.Max(200, CustomDraw.GetTextWidth("Title", columnStyle));
            dgvColumns.Columns[0].Width = width;
            dgvColumns.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;

            width = Math.Max(120, CustomDraw.GetTextWidth("Units", columnStyle));
            dgvColumns.Columns[1].HeaderText = "Units";
            dgvColumns.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[1].Width = width;
            dgvColumns.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumns.Columns[1].ReadOnly = false;

            dgvColumns.Columns[2].HeaderText = "Format";
            dgvColumns.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            width = Math.Max(120, CustomDraw.GetTextWidth("Format", columnStyle));
            dgvColumns.Columns[2].Width = width;
            dgvColumns.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

            dgvColumns.Rows[0].HeaderCell.Value = "1";
            dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
            dgvColumns.Rows[0].Cells[1].Value = "days";
            dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;

            int start = 0;
            // Groundwater series show their first unit as a choice between flow and velocity. The
            // plain text cell is replaced by a combo cell, iType 1 shows "V m/s" and any other
            // value shows "Q m³/s", and the loop below then starts at column 1.
            if (series.Type == DataSeriesType.GroundWater)
            {
                System.Collections.Generic.List<Common.ComboboxItem> ls = new List<Common.ComboboxItem>();
                ls.Add(new Common.ComboboxItem() { Text = "Q m³/s", Value = 0 });
                ls.Add(new Common.ComboboxItem() { Text = "V m/s", Value = 1 });

                dgvColumns.Rows[1].Tag = series.Type;
                DataGridViewComboBoxCell column = new DataGridViewComboBoxCell();
                column.Tag = series.Type;
                column.DataSource = null;
                column.DataSource = ls;
                column.ValueMember = "Text";
                column.DisplayMember = "Text";

                dgvColumns.Rows[1].Cells[1] = column;
                dgvColumns.Rows[1].Cells[1].Value = ((GroundwaterDataSeries)series).iType == 1 ? "V m/s" : "Q m³/s";
                dgvColumns.Rows[1].HeaderCell.Value = string.Format("{0}", 1 + 1);
                dgvColumns.Rows[1].Cells[0].Value = series.Columns[0];
                dgvColumns.Rows[1].Cells[2].Value = series.Formats[0];
                start = 1;
            }
            for (int i = start; i < series.ColCnt; i++)
            {
                dgvColumns.Rows[i + 1].HeaderCell.Value = string.Format("{0}", i + 2);
                dgvColumns.Rows[i + 1].Cells[0].Value = series.Columns[i];
                dgvColumns.Rows[i + 1].Cells[1].Value = series.Units[i];
                dgvColumns.Rows[i + 1].Cells[1].ReadOnly = true;
                dgvColumns.Rows[i + 1].Cells[2].Value = series.Formats[i];
            }
            dgvColumns.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            m_ready = true;
        }

        /// <summary>
        /// Reads titles and formats back from the rows ShowFormats laid out, so dgvColumns must
        /// still hold ColCnt + 1 rows. Units are not read back, except the groundwater choice,
        /// which is stored as iType.
        /// </summary>
        public void GetFormats(DataSeries series)
        {
            if (series == null)
            {
                return;
            }
            series.EnsureFormats();
            series.TimeTitle = (string)dgvColumns.Rows[0].Cells[0].Value;
            series.TimeFormat = (string)dgvColumns.Rows[0].Cells[2].Value;
            if (series.Type == DataSeriesType.GroundWater)
            {
                // Only the exact text "Q m³/s" gives iType 0, and any other value, including null,
                // gives 1.
                if ((string)dgvColumns.Rows[1].Cells[1].Value == "Q m³/s")
                {
                    ((GroundwaterDataSeries)series).iType = 0;
                }
                else
                {
                    ((GroundwaterDataSeries)series).iType = 1;
                }
            }
            for (int i = 0; i < series.ColCnt; i++)
            {
                series.Columns[i] = (string)dgvColumns.Rows[i + 1].Cells[0].Value;
                series.Formats[i] = (string)dgvColumns.Rows[i + 1].Cells[2].Value;
            }
            // Runs after the formats are stored on this series, so a confirmed change spreads the
            // values just read.
            UpdateFormatSeries(series);
        }

        /// <summary>
        /// Relies on dgvData and dgvColumns lining up: for each data column i it reads title, unit
        /// and format from dgvColumns row i. The time column thus takes TimeFormat as its cell
        /// format, replacing the formats ShowValues set.
        /// </summary>
        public void UpdateFormats()
        {
            for (int i = 0; i < dgvData.ColumnCount; i++)
            {
                string tilte = dgvColumns.Rows[i].Cells[0].Value?.ToString() + "\n(" + dgvColumns.Rows[i].Cells[1].Value?.ToString() + ")";
                // For withdrawal/return series every column from index 2 on is marked as a
                // modifier in its header.
                if (m_type == DataSeriesType.Dstdh && i >= 2)
                {
                    tilte = "Modifier (+/-)\n" + tilte;
                }
                dgvData.Columns[i].HeaderCell.Value = tilte;
                dgvData.Columns[i].DefaultCellStyle.Format = (string)dgvColumns.Rows[i].Cells[2].Value;
            }
        }

        #endregion
    }

}
