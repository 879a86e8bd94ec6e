/*
 * Edits the lookup tables held in the model's FLOWTABLE list, one LookupTableDataSeries at a time,
 * across four tabs: data values, column titles and formats (or head values), file header text, and
 * scalar parameters. The constructor clones FLOWTABLE as a backup, and Cancel puts that clone
 * back. The caller fills the series list with BindToDataSeriesComboBox and shows one series with
 * ShowValues. Grid contents are written back into the current series by getData, which runs on OK,
 * on each committed cell edit, before plotting, and before any switch to another series. InType
 * picks the layout: below 2, a Head column plus per-layer flow columns; 2 or more, a matrix of HU
 * rows by HD columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Constants;
using EVRALIX.EFDC.Constants.Enums;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Controls;
using Sentry;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmRatingTable : frmBase
    {
        #region Data

        /// <summary>
        /// Owner window. Dialogs are centred on it, and when it is frmMain the plot window's chart
        /// events are hooked through it.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model whose FLOWTABLE list and NQCTLT count this form reads and replaces.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Series whose values the grids show. getData writes the grids into it, so it must still
        /// point at the displayed series whenever getData runs, which is why every switch calls
        /// getData before reassigning it.
        /// </summary>
        private LookupTableDataSeries m_series = null;
        /// <summary>
        /// List behind the combo box. Entry i matches combo item i and spinner position i + 1.
        /// </summary>
        private List<LookupTableDataSeries> m_data;
        /// <summary>
        /// Zero-based position of the current series. When it is -1, ShowValues shows position 1
        /// instead of looking the series up by name.
        /// </summary>
        protected int m_index = 0;
        protected bool m_ready;
        public bool isLevel = false;
        /// <summary>
        /// Set whenever series are added, removed, or the count changes, or when the user types a
        /// name. Callers read it through SeriesTotalOrNameChanged.
        /// </summary>
        private bool isSerialTotalOrNameChanged = false;
        /// <summary>
        /// Set true by every dgvColumns value change.
        /// </summary>
        protected bool changeformat = false;
        /// <summary>
        /// Clone of FLOWTABLE taken in the constructor. RestoreData hands it back to the model.
        /// </summary>
        private List<LookupTableDataSeries> tempFlowTable;
        /// <summary>
        /// Passed to the plot window as its bcSeriesGrpType.
        /// </summary>
        protected DataSeriesType m_type = DataSeriesType.WATERLEVEL;
        /// <summary>
        /// Axis titles used by PlotSeries, with flow on the X axis and head on the Y axis. They are
        /// public, so a caller can change them before plotting.
        /// </summary>
        public string YTitle = "Water Level";
        public string XTitle = "Flow";


        #endregion //Data

        #region Public Properties

        /// <summary>
        /// Combo selection, which is -1 when nothing is selected.
        /// </summary>
        public int itable => cbxDataSeries.SelectedIndex;

        public LookupTableDataSeries Series
        {
            get { return m_series; }
            set { m_series = value; }
        }

        /// <summary>
        /// Same list object as LstDataSeries.
        /// </summary>
        public List<LookupTableDataSeries> Data => m_data;

        /// <summary>
        /// Read-only view of isSerialTotalOrNameChanged for the caller after the dialog closes.
        /// </summary>
        public bool SeriesTotalOrNameChanged => isSerialTotalOrNameChanged;

        #endregion

        #region Constructors and destructors and initialization

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="parent">Parent dialog.</param>
        /// <param name="model">EFDC model.</param>
        /// <param name="idx">Initial selected series.</param>
        public frmRatingTable(Form parent, Model model, int idx = 0)
        {
            // The designer must build the controls first, because everything below touches them.
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_index = idx;

            // Stays empty until BindToDataSeriesComboBox fills it.
            m_data = new();
            // Runs before any edit, so Cancel returns FLOWTABLE to its state when the form was
            // constructed. m_model must already be assigned.
            BackUpData();
            Load += frm_Load;
        }
        /// <summary>
        /// Clears both the combo items and m_data, then refills them in the same order, so combo
        /// index i and m_data[i] always name the same series. Because m_data is cleared first,
        /// passing m_data itself would leave nothing to enumerate; callers pass FLOWTABLE, a clone,
        /// or a new List copy.
        /// </summary>
        public void BindToDataSeriesComboBox<T>(List<T> DataSeriesTemp, T selectedDataSeries) where T : LookupTableDataSeries
        {
            cbxDataSeries.Items.Clear();
            m_data.Clear();
            foreach (T TDataSeries in DataSeriesTemp)
            {
                // Every element is already a LookupTableDataSeries through the generic constraint;
                // the cast only widens the static type.
                LookupTableDataSeries series = TDataSeries as LookupTableDataSeries;
                //add a ComboboxItem instance to the series combobox
                cbxDataSeries.Items.Add(new ComboboxItem() { Text = series.Name, Value = series.Name });

                //add the series to the data list
                m_data.Add(series);
            }

            //If a series is selected, show its name and make it the current series
            if (selectedDataSeries != null)
            {
                // Selects the combo entry by series name. With duplicate names the first match
                // wins. m_series is assigned directly, so it is set even if no entry matches.
                cbxDataSeries.Text = (selectedDataSeries as LookupTableDataSeries).Name;
                m_series = selectedDataSeries as LookupTableDataSeries;
            }
        }
        private void BackUpData()
        {
            // Taken once, from the constructor. Later edits to FLOWTABLE entries go to the live
            // list, not to this backup.
            tempFlowTable = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_model.FLOWTABLE);
        }
        private void RestoreData()
        {
            // NQCTLT is kept equal to the FLOWTABLE count here and at the end of getData.
            m_model.FLOWTABLE = tempFlowTable;
            m_model.NQCTLT = m_model.FLOWTABLE.Count;
        }
        /// <summary>
        /// Sizes the toolbar icons from the form font: 1.5 times FontHeight minus the toolbar's
        /// vertical margin. With FontHeight 15 and no margin, (int)22.5 gives 22-pixel icons. Any
        /// failure goes to Sentry instead of interrupting the form's Load.
        /// </summary>
        public void AddControls()
        {
            try
            {
                using Graphics gModel = CreateGraphics();
                int height = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(height, height);
                toolStrip1.Height = height + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        #endregion

        #region Series DataGridView controls
        /// <summary>
        /// Text of the File Header tab. BindGrid overwrites it with EFDC_Data.HeaderText on every
        /// rebind, so a value set here lasts only until the next bind.
        /// </summary>
        public string Header
        {
            get => tbxHeader.Text;
            set => tbxHeader.Text = value;
        }
        /// <summary>
        /// Setting this replaces m_data without refilling the combo box, so the combo and list can
        /// differ until BindToDataSeriesComboBox runs again.
        /// </summary>
        public List<LookupTableDataSeries> LstDataSeries
        {
            get => m_data;
            set => m_data = value;
        }
        /// <summary>
        /// Refreshes every part of the form for one series. The spinner range 0..Count is set
        /// before the null check, so it is updated even when there is nothing to show.
        /// </summary>
        public void ShowValues(LookupTableDataSeries series)
        {
            nudSeriesIndex.Minimum = 0;
            nudSeriesIndex.Maximum = m_data.Count;

            if (series == null) return;

            Cursor.Current = Cursors.WaitCursor;


            // Becomes the current series before anything reads m_series below.
            m_series = series;

            cbxDataSeries.SelectedValue = m_series.Name;

            txtSeriesName.Text = m_series.Name;
            txtSeriesCount.Text = m_data.Count.ToString();
            // Shows the 1-based position found by name. With list A, B, C and series B, FindIndex
            // gives 1 and the spinner shows 2. A name not in the list gives -1 + 1 = 0. The
            // spinner's ValueChanged handler ignores this, because it acts only when the spinner
            // has focus.
            if (m_index != -1)
                nudSeriesIndex.Value = m_data.FindIndex(item => item.Name == series.Name) + 1;
            else
                if (m_data.Count >= 1) nudSeriesIndex.Value = 1;
            else nudSeriesIndex.Value = 0;
            // Layers are numbered from 1 up to the series' LyrCnt.
            spnLayers.Minimum = 1;
            spnLayers.Maximum = m_series.LyrCnt;
            spnLayers.Increment = 1;

            // ShowFormats must run before BindGrid, because BindGrid's getFormat reads the Format
            // column that ShowFormats fills in dgvColumns.
            ShowFormats(m_series);
            BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);

            // Parameters are read back by GetParameters, so this tab is refilled on every series
            // change.
            ShowValueParam(m_series);
        }
        /// <summary>
        /// Rebuilds dgvData from m_series. Selection mode goes to CellSelect before the columns are
        /// rebuilt and back to ColumnHeaderSelect at the end. A DataGridView rejects
        /// ColumnHeaderSelect while any column has automatic sorting, so the columns are made
        /// NotSortable first.
        /// </summary>
        private void BindGrid(bool bAllLayer, int iLayer)
        {
            dgvData.DataSource = null;

            if (m_series == null) return;

            // Puts the grid in CellSelect while columns are replaced, since new columns start
            // sortable and would be refused under ColumnHeaderSelect.
            InitializeGridStyles();
            if (m_series.InType < 2)
                SetupGridForUpstreamOnly(bAllLayer, iLayer);
            else
                SetupGridForUpstreamDownstream(iLayer);
            // The header text is regenerated from the model and the series type on every bind.
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, m_series.Type);

            // Ends the wait cursor that ShowValues started.
            Cursor.Current = Cursors.Default;
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
        private void InitializeGridStyles()
        {
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            dgvData.RowHeadersDefaultCellStyle.BackColor = SystemColors.Control;
            dgvData.EnableHeadersVisualStyles = false;
        }
        /// <summary>
        /// Builds the Head-plus-flows layout. Checking rdUSOnly here does not re-enter its handler,
        /// because that handler acts only while the radio button has focus.
        /// </summary>
        private void SetupGridForUpstreamOnly(bool bAllLayer, int iLayer)
        {
            rdUSOnly.Checked = true;

            // In all-layer mode there is one column per layer after Head; with 3 layers the
            // columns are Head, Layer 1, Layer 2, Layer 3. Otherwise there are two columns: Head
            // and the chosen layer.
            dgvData.ColumnCount = bAllLayer ? m_series.LyrCnt + 1 : 2;
            dgvData.Columns[0].HeaderText = "Head";
            // getFormat looks up the header text "Head" in the Title column of dgvColumns.
            SetColumnStyle(dgvData.Columns[0], getFormat(0));

            if (bAllLayer)
            {
                for (int i = 0; i < m_series.LyrCnt; i++)
                {
                    dgvData.Columns[i + 1].HeaderText = $"Layer {i + 1}";
                    // A layer column with no matching Title row in dgvColumns falls back to the
                    // "F4" format.
                    SetColumnStyle(dgvData.Columns[i + 1], getFormat(i + 1));
                }
            }
            else
            {
                // The single flow column is titled with the spinner's layer number, and that title
                // drives the format lookup on the next line.
                dgvData.Columns[1].HeaderText = $"Layer {iLayer}";
                SetColumnStyle(dgvData.Columns[1], getFormat(1));
            }

            ApplyGridColumnStyles();
            FillGridDataUpstreamOnly(bAllLayer, iLayer);
        }
        /// <summary>
        /// Builds the matrix layout: one grid column per HD entry, with a header such as "1.500"
        /// for 1.5. The row header width is set to the first column's width, so the HU values shown
        /// as row headers have similar room.
        /// </summary>
        private void SetupGridForUpstreamDownstream(int iLayer)
        {
            // This programmatic check is ignored by rdUSDS_CheckedChanged, because that handler
            // needs focus.
            rdUSDS.Checked = true;
            // A series that has rows but no HD values is first turned into a square matrix.
            if (m_series.HD == null && m_series.RowCnt != 0)
            {
                InitializeSeriesData();
            }
            dgvData.ColumnCount = m_series.HD.Length;
            for (int col = 0; col < m_series.HD.Length; col++)
            {
                dgvData.Columns[col].HeaderText = $"{m_series.HD[col]:F3}";
                SetColumnStyle(dgvData.Columns[col]);
            }
            dgvData.RowHeadersWidth = dgvData.Columns[0].Width;
            ApplyGridColumnStyles();
            FillGridDataUpstreamDownstream(iLayer);
        }
        /// <summary>
        /// A US/DS table built from an upstream-only series becomes square: one downstream column
        /// per upstream row. HD starts as a copy of the upstream heads.
        /// </summary>
        private void InitializeSeriesData()
        {
            m_series.ColCnt = m_series.RowCnt;
            m_series.HD = new float[m_series.RowCnt];
            // Copies only as many HU values as fit. If HU is shorter than RowCnt, the remaining HD
            // entries stay 0.
            Array.Copy(m_series.HU, m_series.HD, Math.Min(m_series.HU.Length, m_series.RowCnt));
            // QCTL is reshaped to LyrCnt by RowCnt by ColCnt to match the new square table.
            ArrayResize.Resize3D(ref m_series.QCTL, m_series.LyrCnt, m_series.RowCnt, m_series.ColCnt);
        }
        /// <summary>
        /// Making the columns NotSortable also keeps grid row i tied to array index i, which
        /// getData and the fill methods depend on.
        /// </summary>
        private void ApplyGridColumnStyles()
        {
            foreach (DataGridViewColumn col in dgvData.Columns)
            {
                col.SortMode = DataGridViewColumnSortMode.NotSortable;
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                col.MinimumWidth = 100;
            }
        }
        /// <summary>
        /// Fills the Head-plus-flows layout. Only index 0 of the third QCTL dimension is used here.
        /// </summary>
        private void FillGridDataUpstreamOnly(bool bAllLayer, int iLayer)
        {
            // An empty series leaves the row count as it is. DataGridView rejects a RowCount below
            // 1 while user-added rows are allowed, and the designer leaves that at its default.
            if (m_series.RowCnt > 0)
            {
                dgvData.RowCount = m_series.RowCnt;
            }

            for (int i = 0; i < m_series.RowCnt; i++)
            {
                // Row headers stay blank; dgvData_RowPostPaint draws row numbers for this layout
                // instead.
                dgvData.Rows[i].HeaderCell.Value = "";

                dgvData.Rows[i].Cells[0].Value = m_series.HU[i];
                if (bAllLayer)
                {
                    for (int j = 0; j < m_series.LyrCnt; j++)
                        dgvData.Rows[i].Cells[j + 1].Value = m_series.QCTL[j, i, 0];
                }
                else
                {
                    // Layer numbers are 1-based. Math.Max keeps a layer value of 0 from giving
                    // index -1, so 0 and 1 both read layer index 0.
                    dgvData.Rows[i].Cells[1].Value = m_series.QCTL[Math.Max(iLayer - 1, 0), i, 0];
                }
            }
        }
        /// <summary>
        /// Finds the display format for a data column by matching its header text against the Title
        /// column (cell 0) of dgvColumns and returning that row's Format cell (cell 2). The first
        /// match wins. With no match the result is "F4", four decimals. dgvColumns must already
        /// hold the current titles, which is why ShowFormats runs first.
        /// </summary>
        public string getFormat(int columnIndex)
        {
            //Check the GVComlumn value
            string condition = dgvData.Columns[columnIndex].HeaderText;

            // Loop through rows in dgvColumns
            foreach (DataGridViewRow row in dgvColumns.Rows)
            {
                // Check if row.Cells[0] contains the condition
                if (row.Cells[0].Value != null && row.Cells[0].Value.ToString() == condition)
                {
                    // Return the value from row.Cells[2]
                    return row.Cells[2].Value.ToString();
                }
            }
            return "F4";
        }
        /// <summary>
        /// Fills the matrix layout. When HU is missing it returns early, leaving the columns in
        /// place with no rows.
        /// </summary>
        private void FillGridDataUpstreamDownstream(int iLayer)
        {
            if (m_series.HU == null)
            {
                return;
            }
            // RowCnt follows HU's length. For example, if HU has 5 entries and RowCnt is 4, RowCnt
            // becomes 5 and QCTL is reshaped to LyrCnt by 5 by ColCnt. This is how head rows added
            // on the Columns tab reach the data grid.
            if (m_series.RowCnt < 1 || m_series.RowCnt != m_series.HU.GetLength(0))
            {
                m_series.RowCnt = m_series.HU.GetLength(0);
                ArrayResize.Resize3D(ref m_series.QCTL, m_series.LyrCnt, m_series.RowCnt, m_series.ColCnt);
            }
            dgvData.RowCount = m_series.RowCnt;

            for (int i = 0; i < m_series.RowCnt; i++)
            {
                // Each row header shows its HU value with three decimals.
                dgvData.Rows[i].HeaderCell.Value = $"{m_series.HU[i]:F3}";
                dgvData.Rows[i].HeaderCell.Style.BackColor = SystemColors.Control;

                for (int j = 0; j < m_series.ColCnt; j++)
                {
                    double qT = 0;
                    // In all-layer mode, each cell shows the sum over all layers. Example: 2
                    // layers holding 1.5 and 2.0 show 3.5.
                    if (chkAllLayer.Checked)
                    {
                        for (int k = 0; k < m_series.LyrCnt; k++)
                        {
                            qT += m_series.QCTL[k, i, j];
                        }
                    }
                    else qT = m_series.QCTL[iLayer - 1, i, j];
                    dgvData.Rows[i].Cells[j].Value = qT;
                }
            }
        }
        /// <summary>
        /// Columns are at least 100 pixels wide, or wider when the header text needs it. No format
        /// is passed for matrix columns, so they keep the grid's default format.
        /// </summary>
        private void SetColumnStyle(DataGridViewColumn column, string format = null)
        {
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.Width = Math.Max(100, CustomDraw.GetTextWidth(column.HeaderText, dgvData.ColumnHeadersDefaultCellStyle));
            if (format != null) column.DefaultCellStyle.Format = format;
        }

        /// <summary>
        /// Fills the Columns tab. For the Head-plus-flows layout it holds one row per data column
        /// with Title, Units and Format. For the matrix layout it holds one row per HU entry with
        /// the US and DS heads side by side.
        /// </summary>
        public void ShowFormats(LookupTableDataSeries series)
        {
            if (series == null) return;
            int defaultWidth = 100;
            var style = dgvColumns.ColumnHeadersDefaultCellStyle;

            dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;

            if (series.InType < 2)
            {
                // The row count matches the data columns BindGrid will create: LyrCnt + 1 in
                // all-layer mode (Head plus every layer), otherwise ColCnt + 1.
                dgvColumns.RowCount = chkAllLayer.Checked ? series.LyrCnt + 1 : series.ColCnt + 1;
                dgvColumns.ColumnCount = 3;
                
                ConfigureColumn(dgvColumns.Columns[0], "Title", defaultWidth, style);
                ConfigureColumn(dgvColumns.Columns[1], "Units", defaultWidth, style);
                ConfigureColumn(dgvColumns.Columns[2], "Format", defaultWidth, style);
                dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

                // Stops at whichever is shorter, the series' column list or the grid rows, so
                // extra entries on either side are left untouched.
                for (int i = 0; i < series.Columns.Length && i < dgvColumns.RowCount; i++)
                {
                    dgvColumns.Rows[i].Cells[0].Value = series.Columns?[i];
                    dgvColumns.Rows[i].Cells[1].Value = series.Units?[i];
                    dgvColumns.Rows[i].Cells[2].Value = series.Formats?[i];
                }
            }
            else
            {
                // Math.Max keeps a negative RowCnt from reaching RowCount. Row i shows HU[i] and
                // HD[i], so HD needs at least RowCnt entries, as the square tables built elsewhere
                // have.
                dgvColumns.RowCount = Math.Max(series.RowCnt, 0);
                dgvColumns.ColumnCount = 2;

                ConfigureColumn(dgvColumns.Columns[0], "US Head", defaultWidth, style);
                ConfigureColumn(dgvColumns.Columns[1], "DS Head", defaultWidth, style);

                for (int i = 0; i < series.RowCnt; i++)
                {
                    dgvColumns.Rows[i].Cells[0].Value = series.HU?[i];
                    dgvColumns.Rows[i].Cells[1].Value = series.HD?[i];
                }
            }

            ApplyGridColumnStyles();
            // ColumnHeaderSelect is accepted here because ConfigureColumn made every dgvColumns
            // column NotSortable.
            dgvColumns.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }

        private void ConfigureColumn(DataGridViewColumn column, string headerText, int defaultWidth, DataGridViewCellStyle style)
        {
            column.HeaderText = headerText;
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.Width = Math.Max(defaultWidth, CustomDraw.GetTextWidth(headerText, style));
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        /// <summary>
        /// Copies the Format column back into the series' Formats for the Head-plus-flows layout.
        /// Rows beyond the Formats length are ignored. Matrix series keep their formats unchanged.
        /// </summary>
        public void GetFormats(LookupTableDataSeries series)
        {
            if (series.InType < 2)
            {
                if (series == null) return;
                for (int i = 0; i < dgvColumns.RowCount; i++)
                {
                    if (i < series.Formats.Length) series.Formats[i] = (string)dgvColumns.Rows[i].Cells[2].Value;
                }
            }
        }

        /// <summary>
        /// Shows the 11 scalar parameters, one per row. The order of this array is the row order
        /// that GetParameters reads back, so both must change together. X and Y are shown as text
        /// formatted with Settings.LengthFormat; the other values are shown as stored.
        /// </summary>
        public void ShowValueParam(LookupTableDataSeries series)
        {
            if (series == null) return;
            dgvParam.RowCount = 11;
            (string name, object value, string tooltip)[] parameters = new[]
            {
                ("Longitude (deg.)", (object)series.Longitude, "Longitude of the location in decimal degrees"),
                ("Latitude (deg.)", (object)series.Latitude, "Latitude of the location in decimal degrees"),
                ("X (m)", (object)series.X.ToString(Settings.LengthFormat), "UTM X coordinate in meters"),
                ("Y (m)", (object)series.Y.ToString(Settings.LengthFormat), "UTM Y coordinate in meters"),
                ("Upstream Head Offset", (object)series.HCTLUA, "Upstream Head Adjustment"),
                ("Upstream Head Multiplier", (object)series.HCTLUM, "Upstream Head Multiplier"),
                ("Downstream Head Offset", (object)series.HCTLDA, "Downstream Head Adjustment"),
                ("Downstream Head Multiplier", (object)series.HCTLDM, "Downstream Head Multiplier"),
                ("Discharge Adjustment", (object)series.ADDADJ, "Additive Adjustment Factor for Discharge"),
                ("Discharge Multiplier", (object)series.RMULADJ, "Multiplicative Adjustment Factor for Discharge"),
                ("Acceleration Parameter", (object)series.AQCTL, "Acceleration Factor")
            };

            for (int i = 0; i < parameters.Length; i++)
            {
                SetParamsColumnStyle(dgvParam.Columns[0], parameters[i].name, dgvParam.ColumnHeadersDefaultCellStyle);

                SetCellValue(dgvParam.Rows[i], parameters[i].name, parameters[i].value, parameters[i].tooltip);
            }

            // Numbers the rows 1 to 11. The header width only grows, to fit the widest number plus
            // 40 pixels of room.
            int maxRowHeadersWidth = dgvParam.RowHeadersWidth;
            for (int i = 0; i < dgvParam.RowCount; i++)
            {
                dgvParam.Rows[i].HeaderCell.Value = (i + 1).ToString();
                var header = dgvParam.Rows[i].HeaderCell;
                if (header != null)
                    maxRowHeadersWidth = Math.Max(maxRowHeadersWidth, CustomDraw.GetTextWidth(header.Value.ToString(),
                                             dgvParam.RowHeadersDefaultCellStyle) + 40);
            }

            dgvParam.RowHeadersWidth = maxRowHeadersWidth;
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
        private void SetCellValue(DataGridViewRow row, string name, object value, string tooltip)
        {
            row.Cells[0].Value = name;
            row.Cells[1].Value = value;
            row.Cells[1].ToolTipText = tooltip;
        }
        private void SetParamsColumnStyle(DataGridViewColumn column, string name, DataGridViewCellStyle style)
        {
            column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.Width = Math.Max(100, CustomDraw.GetTextWidth(name, style) + 20);
        }
        /// <summary>
        /// Reads the parameter rows back in the order ShowValueParam wrote them. A cleared cell is
        /// read as the text "0", and each call passes the series' current value as ParseDblSafe's
        /// second argument.
        /// </summary>
        private void GetParameters(LookupTableDataSeries series)
        {
            series.Longitude = Utilities.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", series.Longitude);
            series.Latitude = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", series.Latitude);
            series.X = Utilities.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", series.X);
            series.Y = Utilities.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", series.Y);
            series.HCTLUA = Utilities.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.HCTLUA);
            series.HCTLUM = Utilities.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.HCTLUM);
            series.HCTLDA = Utilities.ParseDblSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.HCTLDA);
            series.HCTLDM = Utilities.ParseDblSafe(dgvParam.Rows[7].Cells[1].Value?.ToString() ?? "0", series.HCTLDM);
            series.ADDADJ = Utilities.ParseDblSafe(dgvParam.Rows[8].Cells[1].Value?.ToString() ?? "0", series.ADDADJ);
            series.RMULADJ = Utilities.ParseDblSafe(dgvParam.Rows[9].Cells[1].Value?.ToString() ?? "0", series.RMULADJ);
            series.AQCTL = Utilities.ParseDblSafe(dgvParam.Rows[10].Cells[1].Value?.ToString() ?? "0", series.AQCTL);
        }

        /// <summary>
        /// Writes the grids back into a series in a fixed order: parameters, name, row count, data,
        /// formats, then the model's series count. A grid with fewer than 2 rows returns at once,
        /// so a new series shown with a single row keeps its name and parameters unwritten until a
        /// second row exists.
        /// </summary>
        private void getData(LookupTableDataSeries series)
        {
            if (series == null || dgvData.RowCount < 2) return;
            Cursor.Current = Cursors.WaitCursor;
            GetParameters(series);
            series.Name = txtSeriesName.Text;
            // A trailing row whose first cell is empty is not counted. For example, 6 grid rows
            // with an empty last row give RowCnt 5.
            series.RowCnt = dgvData.RowCount;
            if (dgvData.Rows[dgvData.RowCount - 1].Cells[0].Value == null)
                series.RowCnt--;

            if (series.InType < 2)
            {
                // HU gets RowCnt entries, and QCTL becomes LyrCnt by RowCnt by at least 1, so
                // index 0 of the third dimension always exists for this layout.
                ArrayResize.Resize1D(ref series.HU, series.RowCnt);
                ArrayResize.Resize3D(ref series.QCTL, series.LyrCnt, series.RowCnt, Math.Max(series.ColCnt, 1));
                for (int i = 0; i < dgvData.RowCount; i++)
                {
                    var val = dgvData.Rows[i].Cells[0].Value;
                    // Rows with an empty Head cell are skipped and keep their current array
                    // values.
                    if (val != null)
                    {
                        series.HU[i] = Utilities.ParseFltSafe(val.ToString(), series.HU[i]);
                        if (chkAllLayer.Checked)
                        {
                            for (int j = 0; j < series.LyrCnt; j++)
                            {
                                var dataValue = dgvData.Rows[i].Cells[j + 1].Value;
                                // An empty flow cell stores 0. Text that does not parse goes to
                                // ParseFltSafe with the current value as the fallback argument.
                                series.QCTL[j, i, 0] = dataValue != null
                                    ? Utilities.ParseFltSafe(dataValue.ToString(), series.QCTL[j, i, 0])
                                    : 0; // Default value if null
                            }
                        }
                        else
                        {
                            // Only the layer shown in the single flow column is written; the other
                            // layers stay unchanged.
                            int layer = (int)spnLayers.Value - 1;
                            if (layer >= 0 && layer < series.LyrCnt)
                            {
                                var dataValue = dgvData.Rows[i].Cells[1].Value;
                                series.QCTL[layer, i, 0] = dataValue != null
                                    ? Utilities.ParseFltSafe(dataValue.ToString(), series.QCTL[layer, i, 0])
                                    : 0; // Default value if null
                            }
                        }
                    }
                }
            }
            else
            {
                // The matrix layout writes only the spinner's layer, including in all-layer mode,
                // where the spinner is disabled but keeps its value.
                int layerIndex = (int)spnLayers.Value - 1;
                bool validLayerIndex = layerIndex >= 0 && layerIndex < series.LyrCnt;

                for (int i = 0; i < series.RowCnt; i++)
                {
                    // Columns beyond either the grid width or ColCnt are not read.
                    for (int j = 0; j < Math.Min(dgvData.ColumnCount, series.ColCnt); j++)
                    {
                        var val = dgvData.Rows[i].Cells[j].Value;
                        if (val != null && validLayerIndex && j < series.ColCnt && spnLayers.Value > 0)
                        {
                            // In all-layer mode the cell shows the sum over the layers: the other
                            // layers keep their flows and the selected layer takes the rest.
                            double others = 0;
                            for (int k = 0; chkAllLayer.Checked && k < series.LyrCnt; k++)
                                others += k == layerIndex ? 0 : series.QCTL[k, i, j];
                            // Example in all-layer mode with 2 layers, the selected layer at index
                            // 0 holding 1.5 and the other holding 2.0, so the cell shows 3.5. The
                            // user types 5.0: others is 2.0 and the selected layer becomes 3.0, so
                            // the sum is again 5.0. Unparsable text falls back to 1.5 + 2.0 and
                            // leaves 1.5.
                            series.QCTL[layerIndex, i, j] = (float)(Utilities.ParseDblSafe(val.ToString(), series.QCTL[layerIndex, i, j] + others) - others);
                        }
                    }
                }
            }

            GetFormats(series);
            // Keeps NQCTLT equal to the FLOWTABLE count after any additions or removals.
            m_model.NQCTLT = m_model.FLOWTABLE.Count;
            Cursor.Current = Cursors.Default;
        }

        #endregion //Series DataGridView controls

        #region Control Events

        /// <summary>
        /// The designer gives this button DialogResult.OK, so the form closes after the grids are
        /// written into the current series.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            getData(m_series);
        }
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The toolbar works only on the Data Series tab. Returning to that tab rebinds the
            // grid, so head or format edits made on the Columns tab appear.
            toolStrip1.Enabled = tabControlRatingTable.SelectedIndex == 0;
            if (tabControlRatingTable.SelectedIndex == 0)
                BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
        }
        private void btnParam_Click(object sender, EventArgs e)
        {
            if (m_series == null) return;
            var frm = new frmDataParam();
            frm.ShowValues(m_series);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);
            cbxDataSeries.SelectedValue = m_series.Name;
        }
        //Copy selected content to clipboard
        private void btnCopy_Click(object sender, EventArgs e)
        {
            // Copying applies only to the data grid on the first tab.
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    DataGrid.CopyToClipboard(dgvData);
                    break;
            }
        }
        private void btnPaste_Click(object sender, EventArgs e)
        {
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    break;
            }
        }
        private void btnInsert_Click(object sender, EventArgs e)
        {
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    // Rows are inserted or deleted in the grid only; the series arrays change size
                    // at the next getData.
                    DataGrid.InsertEntireRows(dgvData);
                    break;
            }
        }
        private void btnDelete_Click(object sender, EventArgs e)
        {
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    DataGrid.DeleteEntireRows(dgvData);
                    break;
            }
        }
        //Create Mathematical operations on selected columns
        private void btnAssign_Click(object sender, EventArgs e)
        {
            // The clicked button's Tag is converted to an integer and cast to MathOperator. The
            // designer gives 1 to Assign, 2 to Add, 3 to Subtract, 4 to Multiply and 5 to Divide,
            // and all five buttons share this handler.
            DataGrid.MathOperator mathOperator = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);

            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    try
                    {
                        // Text in the value box that does not parse is used as 0.
                        double val = Utilities.ParseDblSafe(txbValue.Text, 0);
                        // Results stay in the grid and reach the series at the next getData. Any
                        // exception goes to Sentry and the grid keeps its state.
                        DataGrid.MathManipulation(dgvData, mathOperator, val, m_series.Formats);
                    }
                    catch (Exception ex)
                    {
                        SentrySdk.CaptureException(ex);
                    }

                    break;
            }
        }
        private void btnImport_Click(object sender, EventArgs e)
        {
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    break;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            switch (tabControlRatingTable.SelectedIndex)
            {
                case 0:
                    break;
            }
        }

        private void chkAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            // The layer spinner is usable only when one layer is shown. ShowFormats runs before
            // BindGrid so the Title and Format rows match the new column set. Edits already
            // reached the series through dgvData_CellEndEdit, so the rebind shows them.
            spnLayers.Enabled = !chkAllLayer.Checked;
            ShowFormats(m_series);
            BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
        }

        private void spnLayers_ValueChanged(object sender, EventArgs e)
        {
            // A new layer changes both the Columns tab rows and the data column, so both are
            // rebuilt in the same order.
            ShowFormats(m_series);
            BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
        }

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only on user selection. Programmatic changes, from the spinner handler or from
            // rebinding, leave the focus elsewhere and are ignored here.
            if (cbxDataSeries.Focused)
            {
                // The outgoing series must be saved before m_series changes inside ShowValues.
                getData(m_series);
                ShowValues(m_data[cbxDataSeries.SelectedIndex]);
            }
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        /// <summary>
        /// Appends a blank series to FLOWTABLE (not to m_data), numbered Count + 1 and built with
        /// the grid's KC, with no rows and InType 1. m_data receives it when btnAddSeries_Click
        /// rebinds the combo from FLOWTABLE. The Columns tab cells are blanked.
        /// </summary>
        private void AddNewSeries()
        {
            // Assumes m_data and FLOWTABLE have the same count, so the new series lands at this
            // index.
            m_index = m_data.Count;

            m_series = new LookupTableDataSeries(m_model.Grid.KC, m_index + 1);
            m_series.RowCnt = 0;
            m_series.InType = 1;
            m_model.FLOWTABLE.Add(m_series);

            for (int i = 0; i < dgvColumns.RowCount; i++)
            {
                dgvColumns.Rows[i].HeaderCell.Value = "";

                for (int j = 0; j < dgvColumns.ColumnCount; j++)
                    dgvColumns.Rows[i].Cells[j].Value = "";
            }
        }
        #endregion //Control Events

        /// <summary>
        /// Saves the current series, appends a new one, and rebinds the combo from FLOWTABLE so
        /// m_data includes it. The new series is then shown with one empty row. With 3 series, the
        /// new one gets index 3 and the spinner and count show 4.
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            getData(m_series);
            AddNewSeries();
            dgvData.Rows.Clear();
            if (m_index < m_model.FLOWTABLE.Count)
            {
                BindToDataSeriesComboBox(m_model.FLOWTABLE, m_model.FLOWTABLE[m_index]);
                ShowValues(m_model.FLOWTABLE[m_index]);
                // A single row is below getData's two-row threshold, so nothing from the grid is
                // stored for this series until another row is added.
                dgvData.RowCount = 1;
            }

            nudSeriesIndex.Maximum = m_data.Count;
            if (m_data.Count > 0)
                nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = m_data.Count.ToString();
            isSerialTotalOrNameChanged = true;
        }

        /// <summary>
        /// After confirmation, removes the selected series from m_data and rebuilds FLOWTABLE from
        /// m_data with DeepClone. The combo and m_data are then refilled from a second DeepClone
        /// result, not from FLOWTABLE itself. The previous series becomes current; removing the
        /// first one leaves the combo without a selection.
        /// </summary>
        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (DialogService.Show(Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                m_index = cbxDataSeries.SelectedIndex;
                if (m_index >= 0 && m_index < m_model.FLOWTABLE.Count)

                {
                    m_ready = false;
                    cbxDataSeries.DataSource = null;
                    m_data.RemoveAt(m_index);
                    isSerialTotalOrNameChanged = true;
                    // The spinner value is set before its maximum is lowered, so the value never
                    // exceeds the old maximum. Removing index 2 of 3 sets it to 3, and the new
                    // maximum of 2 then clamps it to 2.
                    nudSeriesIndex.Value = m_data.Count == 0 ? 0 : m_index + 1;
                    nudSeriesIndex.Maximum = m_data.Count;
                    txtSeriesCount.Text = m_data.Count.ToString();
                    m_model.FLOWTABLE = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_data);
                    List<LookupTableDataSeries> FLOWTABLE = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_model.FLOWTABLE);
                    if (m_model.FLOWTABLE != null)
                    {
                        if (m_index >= 1)
                            BindToDataSeriesComboBox(FLOWTABLE, FLOWTABLE[m_index - 1]);
                        else
                            BindToDataSeriesComboBox(FLOWTABLE, null);
                    }

                    // ShowValues then moves the spinner to the shown series' position. Removing
                    // index 2 of 4 shows index 1, so the spinner ends at 2.
                    if (m_index > 0) ShowValues(FLOWTABLE[m_index - 1]);
                    m_ready = true;
                }
            }
        }
        /// <summary>
        /// Plot Time Series with help of User control frmPlotTS
        /// </summary>
        /// <param name="parent"></param>
        public void PlotTS(Form parent)
        {
            // The grids are saved first so the chart reflects any pending edits. LyrOpt is -1 in
            // all-layer mode and otherwise the 1-based layer. With a null parent, which is how the
            // toolbar calls this, the chart opens modally; otherwise it opens modeless.
            var chartFrm = new frmPlotTS(parent, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(chartFrm);

            EFDCChart chart1 = chartFrm.EFDC_Chart;
            getData(m_series);
            chartFrm.LyrOpt = chkAllLayer.Checked ? -1 : (int)spnLayers.Value;
            chartFrm.TSPlotType = TimeSeriesPlotType.VALUES;
            chartFrm.idxBC = m_index;
            chartFrm.bcSeriesGrpType = m_type;
            PlotSeries(chart1);
            // Every curve that PlotSeries added is marked as boundary-condition series data.
            foreach (EFDCSeries t in chart1.Series)
            {
                t.isBcTSData = true;
            }

            if (parent == null)
            {
                chartFrm.ShowDialog();
            }
            else
            {
                chartFrm.Show();
            }
        }
        /// <summary>
        /// Plot Series or Data grapically 
        /// </summary>
        /// <param name="chart1"></param>
        public void PlotSeries(EFDCChart chart1)
        {
            // Draws flow on X against HU on Y. Matrix series get one curve per HD column, titled
            // with the name and that HD value. Other series get a single curve. In all-layer mode
            // each point sums the layers; with 2 layers holding 1.0 and 0.5 at a row whose HU is
            // 10, the point is (1.5, 10).
            double val = 0;
            var series = new EFDCSeries(chart1);

            Parameter param = m_model.GetParameter(Parameters.Q);
            // Units come from the model's flow parameter when present, otherwise cubic metres and
            // cubic feet per second. Head falls back to metres and feet in the same way.
            Units[] Utu = param != null ? param.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
            series.XAxis = new ChartAxis(chart1, DockStyle.Bottom, true, Utilities.GetDescription(Parameters.Q), Utu);
            chart1.BottomAxis = new ChartAxis(chart1, DockStyle.Bottom, true, Utilities.GetDescription(Parameters.Q), Utu);
            series.XQuantity = param;
            series.XAxis.Title.Text = XTitle;

            param = m_model.GetParameter(Parameters.HEAD);
            Utu = param != null ? param.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
            series.YAxis = new ChartAxis(chart1, DockStyle.Left, true, param?.Name ?? Utilities.GetDescription(Parameters.HEAD), Utu);
            chart1.LeftAxis = new ChartAxis(chart1, DockStyle.Left, true, param?.Name ?? Utilities.GetDescription(Parameters.HEAD), Utu);
            series.YQuantity = param;
            series.YAxis.Title.Text = YTitle;

            // Axes are set up before this check, so with no series the chart keeps its axes and no
            // data, and the titles below are not set.
            if (m_series == null) return;
            series.Title = m_series.Name;

            var colCnt = m_series.ColCnt;
            var rowCnt = m_series.RowCnt;

            if (m_series.InType > 1)
            {
                // Loop gets called only if InType > 1
                for (int j = 0; j < colCnt; j++)
                {
                    if (m_series.InType > 1)
                    {
                        // In the matrix branch the first series object is replaced before it gets
                        // any points, so only the chart's own axes set above carry over.
                        series = new EFDCSeries(chart1);
                        param = m_model.GetParameter(Parameters.Q);
                        Utu = param != null ? param.Units : new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                        series.XAxis = new ChartAxis(chart1, DockStyle.Bottom, true, Utilities.GetDescription(Parameters.Q), Utu);
                        series.XQuantity = param;
                        series.XAxis.Title.Text = XTitle;

                        param = m_model.GetParameter(Parameters.HEAD);
                        Utu = param != null ? param.Units : new Units[] { new UnitLengthMeter(), new UnitLengthFoot() };
                        series.YAxis = new ChartAxis(chart1, DockStyle.Left, true, param?.Name ?? Utilities.GetDescription(Parameters.HEAD), Utu);
                        series.YQuantity = param;
                        series.YAxis.Title.Text = YTitle;

                        series.Title = $@"{m_series.Name}, DN: {m_series.HD[j]}";
                    }

                    // Inner loop always called
                    for (int i = 0; i < rowCnt; i++)
                    {
                        val = 0;
                        if (chkAllLayer.Checked)
                        {
                            for (int k = 0; k < m_series.LyrCnt; k++)
                            {
                                val += m_series.QCTL[k, i, j];
                            }
                        }
                        else val = m_series.QCTL[(int)spnLayers.Value - 1, i, j];

                        series.Add(Convert.ToSingle(val), Convert.ToSingle(m_series.HU[i]));
                    }

                    chart1.Add(series);
                }
            }
            else
            {
                // If InType <= 1, process row data
                for (int i = 0; i < rowCnt; i++)
                {
                    for (int j = 0; j < colCnt; j++)
                    {
                        val = 0;
                        if (chkAllLayer.Checked)
                        {
                            for (int k = 0; k < m_series.LyrCnt; k++)
                            {
                                val += m_series.QCTL[k, i, j];
                            }
                        }
                        else val = m_series.QCTL[(int)spnLayers.Value - 1, i, j];

                        // Every point in a row uses the same HU value as its Y.
                        series.Add(Convert.ToSingle(val), Convert.ToSingle(m_series.HU[i]));
                    }
                }

                chart1.Add(series);
            }

            chart1.MainTitle.Text = m_model.Title;
            // In the matrix case series.Title holds the last curve's title, so the subtitle names
            // the last downstream column.
            chart1.SubTitle.Text = $"Head Control Structure, Depth Integrated, {series.Title}";
        }


        /// <summary>
        /// Renders the chart in a plot window that is sized but never shown, hides the main title
        /// and legend, and writes the image to the file. getData is not called, so the export uses
        /// the series as last stored.
        /// </summary>
        public void ExportGraphic(string filename, Size size)
        {
            var chartFrm = new frmPlotTS(this, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(chartFrm);
            EFDCChart chart1 = chartFrm.EFDC_Chart;
            chartFrm.Size = size;
            PlotSeries(chart1);
            chartFrm.EFDC_Chart.MainTitle.Visible = false;
            chartFrm.EFDC_Chart.Legend.Visible = false;
            chartFrm.ExportImage(filename);
        }
       
        private void btnPlot_ButtonClick(object sender, EventArgs e)
        {
            PlotTS(null);
        }

        /// <summary>
        /// For matrix series, copies the edited heads onto the data grid headers with three
        /// decimals: US Head values become row headers and DS Head values become column headers.
        /// Text that is not numeric passes through unchanged, because a numeric format has no
        /// effect on strings. It needs at least ColCnt rows in dgvColumns, as a square table has.
        /// </summary>
        private void dgvColumns_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_series.InType >= 2)
            {
                for (int i = 0; i < m_series.RowCnt; i++)
                {
                    dgvData.Rows[i].HeaderCell.Value = string.Format("{0:F3}", dgvColumns.Rows[i].Cells[0].Value);
                }

                for (int i = 0; i < m_series.ColCnt; i++)
                {
                    dgvData.Columns[i].HeaderCell.Value = string.Format("{0:F3}", dgvColumns.Rows[i].Cells[1].Value);
                }
            }
        }

        private void rdUSOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers fire when the user switches, but only the focused one acts, so
            // programmatic checks in the grid setup do nothing here.
            if (rdUSOnly.Focused)
                if (m_series != null)
                {
                    if (cbxDataSeries.SelectedIndex == -1) cbxDataSeries.SelectedIndex = 0;
                    // The old layout's grid is saved before InType changes, then the series is
                    // resized to the model's KC layers and redrawn.
                    getData(m_series);
                    m_series.InType = rdUSOnly.Checked ? 1 : m_series.InType;
                    m_series.ResizeWCLayers(m_model.Grid.KC);
                    ShowValues(m_data[cbxDataSeries.SelectedIndex]);
                }
        }

        /// <summary>
        /// Saves, then switches the series to InType 3. If a series already marked as matrix has no
        /// HD values, the switch stops with an error message. Otherwise
        /// SetupGridForUpstreamDownstream builds a square HD from HU when needed.
        /// </summary>
        private void rdUSDS_CheckedChanged(object sender, EventArgs e)
        {
            if (rdUSDS.Focused)
                if (m_series != null)
                {
                    if (cbxDataSeries.SelectedIndex == -1) cbxDataSeries.SelectedIndex = 0;
                    getData(m_series);
                    if (m_series.InType > 1 && m_series.HD == null)
                    {
                        DialogService.Show("Error loading series. Aborting", EE_Config.ApplicationName());
                        return;
                    }

                    m_series.InType = rdUSDS.Checked ? 3 : m_series.InType;
                    ShowValues(m_data[cbxDataSeries.SelectedIndex]);
                }
        }

        //protect the last row from selection
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            // Runs only when whole columns are selected by header click. The last grid row's cells
            // are deselected, so a column selection stops one row short.
            if (dgvData.SelectedColumns.Count > 0)
            {
                foreach (DataGridViewCell cell in dgvData.Rows[dgvData.RowCount - 1].Cells)
                {
                    cell.Selected = false;
                }
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer gives this button DialogResult.Cancel. The model gets back the list
            // cloned at construction, and m_data is left as it is.
            RestoreData();
        }

        private void dgvColumns_KeyDown(object sender, KeyEventArgs e)
        {
            // A DataTable is built from the grid on every key press and handed to the shared key
            // handler; the data grid passes null instead.
            var dt = DataGrid.GetDataTableFromDGV(dgvColumns);
            DataGrid.dgvData_KeyDown(sender, e, dgvColumns, dt);
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvData, null);
        }

        //[Enter] to update number of series
        private void txtSeriesCount_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter parses the requested count, with unparsable text read as 0. A larger count
            // appends blank series numbered from Count + 1, each with one row and InType 1. With 2
            // series, entering 5 adds series 3, 4 and 5, and 5 becomes current. An equal count
            // changes nothing.
            new EFDC_DataSeries(m_index + 1);
            if (e.KeyCode == Keys.Enter)
            {
                int iSeriesCount = Utilities.ParseInt(this.txtSeriesCount.Text.ToString(), 0);
                if (iSeriesCount > m_data.Count)
                {
                    int iCount = m_data.Count + 1;
                    for (int i = m_data.Count; i < iSeriesCount; i++)
                    {
                        m_series = new LookupTableDataSeries(m_model.Grid.KC, iCount++);
                        m_series.RowCnt = 1;
                        m_series.InType = 1;
                        m_data.Insert(m_data.Count, m_series);
                    }

                    nudSeriesIndex.Maximum = m_data.Count;
                    // The combo box gets a copy of the list, and its rebind refills m_data with the
                    // same objects. The model then gets its own list of those objects.
                    BindToDataSeriesComboBox(new List<LookupTableDataSeries>(m_data), m_series);
                    ShowFormats(m_series);
                    BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
                    ShowValues(m_series);
                    // FLOWTABLE gets a new list holding the same series objects as m_data.
                    m_model.FLOWTABLE = new List<LookupTableDataSeries>(m_data);
                    isSerialTotalOrNameChanged = true;
                }
                else if (iSeriesCount < m_data.Count)
                {
                    if (DialogService.Show(string.Format(Constants.DoYouWantToDeleteAllSeries, iSeriesCount), "EFDC+ Explorer " + m_model.ProjEEVer, MessageBoxButtons.OKCancel,
                            MessageBoxIcon.Question).Equals(DialogResult.OK))
                    {
                        int quant = (m_data.Count) - iSeriesCount;
                        // Removes the tail. With 5 series and a count of 2, quant is 3 and indices
                        // 2 to 4 go. If the current series was among them, the last remaining one
                        // becomes current, or null when none remain.
                        m_data.RemoveRange(iSeriesCount, quant);
                        if (!m_data.Contains(m_series))
                            m_series = m_data.Count > 0 ? m_data[m_data.Count - 1] : null;
                        BindToDataSeriesComboBox(new List<LookupTableDataSeries>(m_data), m_series);
                        ShowFormats(m_series);
                        BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
                        ShowValues(m_series);
                        nudSeriesIndex.Maximum = iSeriesCount;
                        m_model.FLOWTABLE = new List<LookupTableDataSeries>(m_data);
                        isSerialTotalOrNameChanged = true;
                    }
                }
                // Enter is consumed here whether or not the count changed.
                e.SuppressKeyPress = true;
            }
        }
        private void nudSeriesIndex_ValueChanged(object sender, EventArgs e)
        {
            // Acts only on user changes; with no series there is nothing to select.
            if (m_data.Count == 0 || !nudSeriesIndex.Focused) return;
            // The spinner's minimum is 0, but 0 is not a series position, so it is moved to 1.
            if (nudSeriesIndex.Value == 0)
                nudSeriesIndex.Value = 1;

            // The outgoing series is saved before the index and m_series move. The combo follows
            // the new index without acting, because it is not focused.
            getData(m_series);
            m_index = (int)nudSeriesIndex.Value - 1;
            m_series = m_data[m_index];
            cbxDataSeries.SelectedIndex = m_index;
            ShowFormats(m_series);
            BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
            ShowValues(m_series);
        }

        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Every committed cell edit writes the whole grid back, keeping m_series in step with
            // what is shown.
            getData(m_series);
        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e)
        {
            // Only typing by the user sets the flag; ShowValues filling the box does not, because
            // the box is not focused then.
            if (txtSeriesName.Focused)
                isSerialTotalOrNameChanged = true;
        }

        private void frmRatingTable_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmRatingTable_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Enter applies the typed name to the current series, first creating a series through the
        /// Add button handler when there is none.
        /// </summary>
        private void txtSeriesName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                //If there is no series then add new one
                if (m_series == null) btnAddSeries_Click(sender, e);
                m_series.Name = this.txtSeriesName.Text;
                e.SuppressKeyPress = true;
            }
        }
        private void frmRatingTable_KeyDown(object sender, KeyEventArgs e)
        {
            // F2 opens the shortcut-key help page.
            if (e.KeyCode == Keys.F2)
            {
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm");
            }
        }

        /// <summary>
        /// For matrix series edited by the user, rebuilds HU and HD from the Columns tab and
        /// rebinds the data grid. The handler unsubscribes itself while it runs, and the finally
        /// block resubscribes it even if something throws.
        /// </summary>
        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            dgvColumns.CellValueChanged -= dgvColumns_CellValueChanged;
            try
            {
                changeformat = true;
                if (m_series.InType >= 2 && dgvColumns.Focused) //Defined by both the will body and down stream heads 
                {
                    // A last row whose US Head is empty or not numeric is treated as an unfinished
                    // entry and left out. For example, 6 rows with an empty last row give arrays
                    // of length 5.
                    if (dgvColumns.Rows[dgvColumns.RowCount - 1].Cells[0].Value != null
                        && float.TryParse(dgvColumns.Rows[dgvColumns.RowCount - 1].Cells[0].Value?.ToString() ?? "0", out _))
                    {
                        ArrayResize.Resize1D(ref m_series.HU, dgvColumns.RowCount);
                        ArrayResize.Resize1D(ref m_series.HD, dgvColumns.RowCount);
                    }
                    else
                    {
                        ArrayResize.Resize1D(ref m_series.HU, dgvColumns.RowCount - 1);
                        ArrayResize.Resize1D(ref m_series.HD, dgvColumns.RowCount - 1);
                    }

                    // Cells that are empty or not numeric keep their existing array values.
                    for (int i = 0; i < dgvColumns.RowCount; i++)
                    {
                        if (dgvColumns.Rows[i].Cells[0].Value != null)
                            if (float.TryParse(dgvColumns.Rows[i].Cells[0].Value?.ToString() ?? "0", out _))
                                m_series.HU[i] = Utilities.ParseFltSafe(dgvColumns.Rows[i].Cells[0].Value?.ToString() ?? "0", m_series.HU[i]);
                        if (dgvColumns.Rows[i].Cells[1].Value != null)
                            if (float.TryParse(dgvColumns.Rows[i].Cells[1].Value?.ToString() ?? "0", out _))
                                m_series.HD[i] = Utilities.ParseFltSafe(dgvColumns.Rows[i].Cells[1].Value?.ToString() ?? "0", m_series.HD[i]);
                    }

                    // RowCnt is not set here; the rebind's FillGridDataUpstreamDownstream takes it
                    // from the new HU length and reshapes QCTL to match.
                    BindGrid(chkAllLayer.Checked, (int)spnLayers.Value);
                }
            }
            finally
            {
                dgvColumns.CellValueChanged += dgvColumns_CellValueChanged;
            }
        }

        private void nudSeriesIndex_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is swallowed in the spinners and the value box; no action is attached to it
            // there.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void spnLayers_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void txbValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// A right click builds a new menu whose Delete and Insert items share the toolbar
        /// handlers. Those handlers act only on the Data tab, which is where this grid is.
        /// </summary>
        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip gridMenuStrip = new ContextMenuStrip();

                // Build up the menu based on context
                gridMenuStrip.Items.Add(new ToolStripMenuItem("&Delete Selected Rows", null, btnDelete_Click));
                gridMenuStrip.Items.Add(new ToolStripMenuItem("&Insert Row", null, btnInsert_Click));
                // Display the menu
                gridMenuStrip.Show(dgvData, new Point(e.X, e.Y));
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Row numbers are drawn only for the Head-plus-flows layout, because matrix row
            // headers show HU values. With no series the lifted comparison is false, so nothing is
            // drawn.
            if (m_series?.InType < 2)
            {
                CustomDraw.DataGridViewRowID((DataGridView)sender, e);
            }
        }

        private void dgvColumns_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The Columns tab always shows row numbers.
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            // Shares the key handling used for dgvColumns, with a DataTable built from the
            // parameter grid on each key press.
            var dt = DataGrid.GetDataTableFromDGV(dgvParam);
            DataGrid.dgvData_KeyDown(sender, e, dgvParam, dt);
        }
    }
}
