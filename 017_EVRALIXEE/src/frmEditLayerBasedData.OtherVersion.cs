/*
 * Edits layer-based boundary time series (flow, salinity, temperature, dye and other types) in a
 * dialog built around three grids. dgvData holds one row per time, with one column per layer and a
 * computed Total. dgvColumns holds each column's title, units, format and optional weight, and
 * dgvParam holds location and time-scaling parameters. BindData loads the list into m_data, and
 * ShowData fills the grids from the active series through ShowValues, ShowFormats and
 * ShowParameters; GetData writes them back through GetValues, GetFormats and GetParameters.
 * Switching, adding or copying a series first calls GetData on the outgoing one, and the m_ready
 * flag keeps handlers idle while code refills the combo box and grids. Plotting builds either one
 * curve per layer or one depth-averaged or summed curve per series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Text.RegularExpressions;

namespace EVRALIX.EE
{
    public partial class frmEditLayerBasedData : frmBase
    {
        #region Private Variables
        /// <summary>
        /// Owner form used to centre and parent the child dialogs (parameters, options, search,
        /// plots). When it is a frmMain, each new plot form is registered with it through
        /// SetEventPlotEEChart.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model that supplies the layer count KC for new series, the layer thicknesses DZC for
        /// depth averaging, the run timing for plot windows and the titles shown on charts.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Series type the dialog was opened for. It chooses sum or average in the Total column and
        /// the concrete class of new series, and it is handed to the plot and options forms.
        /// </summary>
        protected DataSeriesType m_type;
        /// <summary>
        /// Holds the list given to BindData and is set to m_data when OK is pressed.
        /// </summary>
        protected object m_origin;
        /// <summary>
        /// Filled by SeriesQuantity through ref in the constructor.
        /// </summary>
        protected string Title = "";
        #endregion

        /// <summary>
        /// Working list of series. CopyData makes it a new list that holds the same series objects
        /// as the caller's list. Edits to a series object are therefore shared with the caller,
        /// while adding or removing series changes only this list.
        /// </summary>
        public List<EFDC_DataSeries> m_data;
        /// <summary>
        /// Series currently shown in the grids. GetData writes the grid contents into this object,
        /// and most handlers read and write it.
        /// </summary>
        public EFDC_DataSeries m_active;

        /// <summary>
        /// Zero-based position of m_active in m_data. The spin box nudSeriesIndex shows m_index +
        /// 1.
        /// </summary>
        protected int m_index;
        /// <summary>
        /// Table bound to dgvData. Column 0 is Time (double), columns 1 to ColCnt are the layers
        /// (float), and the last column is the Total expression. ShowValues builds a new table on
        /// every call.
        /// </summary>
        protected DataTable m_table;
        /// <summary>
        /// Name/Value table bound to dgvParam. ShowParameters builds a new one each time a series
        /// is shown.
        /// </summary>
        protected DataTable m_params;
        /// <summary>
        /// ShowData replaces this copy each time it runs, so the point that Ctrl+U returns to moves
        /// whenever the series is switched, imported or reloaded.
        /// </summary>
        private DataTable dtOriginalSeries;
        /// <summary>
        /// False while code rebinds the combo box, refills dgvColumns or edits a format cell. The
        /// combo box, spin box and cell-changed handlers return at once while it is false, so these
        /// fills do not trigger saves or format prompts.
        /// </summary>
        protected bool m_ready;
        /// <summary>
        /// Set to 1 after a successful import.
        /// </summary>
        protected int m_modified;
        /// <summary>
        /// Quantity returned by SeriesQuantity for a series type. It can be null and is assigned as
        /// the Y quantity of each plotted curve.
        /// </summary>
        protected Parameter.Parameter m_par;
        /// <summary>
        /// Unit list that SeriesQuantity fills through ref. It is handed to each plot's Y axis.
        /// </summary>
        protected EVRALIX.Common.UnitConversion.Units[] m_units;

        /// <summary>
        /// Raised by adding, copying, deleting, renaming or importing a series and by changing the
        /// series count. It is never cleared inside this form.
        /// </summary>
        protected bool isSerialTotalOrNameChanged;

        #region D-EFDC Properties

        /// <summary>
        /// One flag per series marking which series a plot includes. btnPlot_Click rebuilds it with
        /// only the current series set, and the view options dialog edits it.
        /// </summary>
        protected bool[] Series;
        /// <summary>
        /// One flag per layer marking which layers a plot includes. It starts with every layer set
        /// the first time it is needed.
        /// </summary>
        protected bool[] layers;
        protected bool isAVG;
        /// <summary>
        /// True only for flow, where the Total column sums the layers.
        /// </summary>
        protected bool isSum;
        protected int clsOpt;
        /// <summary>
        /// Layer option handed to the options dialog and PlotTS: 0 sums the layers, 1 averages them
        /// weighted by thickness and 2 plots each layer. It is an int field, so it starts at 0.
        /// </summary>
        protected int lyrOpt;
        /// <summary>
        /// Set when a cell of dgvColumns changes or a format is picked by double-click.
        /// UpdateFormatSeries reads it during the next save to offer copying the format to every
        /// series, and then clears it.
        /// </summary>
        protected bool changeformat;
        #endregion

        /// <summary>
        /// Read-only view of isSerialTotalOrNameChanged, so the form that opened this dialog can
        /// see whether the list's size or names changed.
        /// </summary>
        public bool SeriesTotalOrNameChanged
        {
            get
            {
                return isSerialTotalOrNameChanged;
            }
        }

        #region Form Events

        /// <summary>
        /// Builds the controls and looks up the quantity, title and units for the type. BindData
        /// must be called afterwards to load series, and m_data stays null until it is.
        /// </summary>
        public frmEditLayerBasedData(Form parent, Model model, DataSeriesType type)
        {
            Title = "";
            InitializeComponent();
            // The form takes the icon of the running executable.
            this.Icon = Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            // Auto-sizing is switched off on each designer column of dgvData, so the widths that
            // ShowValues sets later are not recomputed.
            foreach (DataGridViewColumn column in dgvData.Columns)
            {
                column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            }

            m_parent = parent;

            m_model = model;
            m_type = type;

            // Title and m_units are filled through ref, and the returned quantity is kept for the
            // plot axes.
            m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_type, ref Title, ref m_units);

            // Only flow series can be reweighted, so the Reformat button is shown only for flow.
            btnWeighting.Visible = type == DataSeriesType.Flow;
            // Same rule as the Total column in ShowValues: flow layers are summed.
            isSum = type == DataSeriesType.Flow;

            SetToolbar();
        }

        /// <summary>
        /// Sizes the toolbar and its icons from the form's font, so icons scale with the font. Any
        /// exception is reported to Sentry, and the toolbar keeps the size it had.
        /// </summary>
        private void SetToolbar(bool isHei = false)
        {
            try
            {
                toolStrip1.Margin = new Padding(0);
               this.CreateGraphics();
                // The icon size is 1.5 times the font height less the vertical margin. A 15 px
                // font with the zero margin set above gives 22 px icons (22.5 truncated).
                int tt = (int)(this.FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(tt, tt);
                toolStrip1.AutoSize = false;
                // AutoSize is switched off so the explicit height takes effect. It is then
                // switched back on.
                toolStrip1.Height = tt + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Sizes the columns of dgvColumns and dgvParam to fit their header text.
        /// </summary>
        private void ResizeDataGridColumn()
        {
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            dgvParam.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
        }

        #region Properties
        /// <summary>
        /// Text of the header box, which ShowData fills with the WASP-format header for the series
        /// type.
        /// </summary>
        public string Header
        {
            get
            {
                return tbxHeader.Text;
            }
            set
            {
                tbxHeader.Text = value;
            }
        }
        #endregion

        #region Data Methods

        /// <summary>
        /// Bind the data series list to the form
        /// </summary>
        /// <typeparam name="T">EFDC_DataSeries or descendant</typeparam>
        /// <param name="data">Data series list</param>
        /// <param name="serId">Index of series to show</param>
        public void BindData<T>(List<T> data, int serId = 0) where T : EFDC_DataSeries
        {
            // A null list leaves the form as it was. m_data keeps its previous value, which is
            // null on the first call.
            if (data == null)
            {
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // m_origin keeps the caller's list, while the form works on m_data from here on.
            m_origin = data;
            // m_data becomes a new list that references the same series objects as data, in the
            // same order.
            CopyData(data, m_data);
            // The combo box lists m_data, so its positions match m_index.
            cbxDataSeries.DataSource = m_data;

            if (m_data.Count > 0)
            {
                btnImport.Enabled = true;
                btnExport.Enabled = true;

                // An out-of-range serId falls back to the first series, so a stale index from the
                // caller cannot throw.
                m_index = (serId < 0 || serId >= data.Count) ? 0 : serId;
                // data and m_data hold the same objects at the same positions, so showing
                // data[m_index] shows the m_data entry.
                ShowData(data[m_index]);
                // On a first bind m_ready is still false, so this selection does not start the
                // save-and-switch in cbxDataSeries_SelectedIndexChanged.
                cbxDataSeries.SelectedItem = m_active;
                // Maximum is raised to the count before Value is set below, because NumericUpDown
                // rejects a value above its Maximum.
                nudSeriesIndex.Maximum = m_data.Count;
                // -1 means no preferred series was requested. The index box then shows 1
                // (one-based) and not m_index + 1.
                if (serId != -1)
                {
                    nudSeriesIndex.Value = m_index + 1;
                }
                else if (m_data.Count >= 1)
                {
                    nudSeriesIndex.Value = 1;
                }
                else
                {
                    nudSeriesIndex.Value = 0;
                }
            }
            else
            {
                // With no series, import and export are disabled, the grid is unbound and m_active
                // becomes null. btnOK_Click and btnWeighting_Click treat a null m_active as
                // nothing to save.
                btnImport.Enabled = false;
                btnExport.Enabled = false;
                nudSeriesIndex.Value = 0;
                nudSeriesIndex.Maximum = 0;
                txtSeriesName.Text = string.Empty;
                dgvData.DataSource = null;
                dgvData.Refresh();
                m_active = null;
            }

            // The count box is filled from the list. Editing it later and pressing Enter or
            // leaving it runs SeriesCountChange.
            txtSeriesCount.Text = m_data.Count.ToString();
            // m_ready is set only after the combo box and spin box are filled, so the user's later
            // changes go through the handlers.
            m_ready = true;
            SetEnabled(m_data.Count > 0);
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Replaces m_data with a new list of source's elements cast to EFDC_DataSeries. The
        /// objects are shared, not copied, and dest is not written.
        /// </summary>
        public void CopyData<T>(List<T> source, List<EFDC_DataSeries> dest) where T : EFDC_DataSeries
        {
            m_data = new List<EFDC_DataSeries>();
            foreach (T o in source)
            {
                EFDC_DataSeries d = (EFDC_DataSeries)o;
                m_data.Add(d);
            }
        }

        /// <summary>
        /// Makes series the active one and refreshes the data grid, the format grid, the parameter
        /// grid, the undo snapshot, the header text and the data column headers. A null series
        /// leaves everything as it was.
        /// </summary>
        public void ShowData(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            m_active = series;

            ShowValues(series);
            ShowFormats(series);
            ShowParameters(series);

            // Snapshot of the freshly loaded table. Ctrl+U in the data grid restores the table's
            // rows from it, so it must be taken after ShowValues builds m_table and before any
            // edit.
            dtOriginalSeries = this.m_table.Copy();

            // The header is produced from the model and series type in WASP format, whatever the
            // series' own content.
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, series.Type, EVRALIX.EFDC.Constants.Enums.InputFormat.WASP);

            // UpdateFormats needs dgvData from ShowValues and dgvColumns from ShowFormats, so it
            // must run after both.
            UpdateFormats();
            txtSeriesName.Text = m_active.Name;
        }

        /// <summary>
        /// Writes the grids back into series in the order values, formats, flow weighting,
        /// parameters. The result is false only when CheckFormats rejects a format string. Errors
        /// while reading values or parameters are caught and reported inside those methods.
        /// </summary>
        public bool GetData(EFDC_DataSeries series)
        {
            // Invalid format strings stop the save before anything is written back. Callers that
            // check the result keep the dialog open.
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns)) return false;
            // Values are read before formats, so GetValues parses cells that still carry the
            // formats shown in the grid.
            GetValues(series);
            GetFormats(series);

            if (series != null)
            {
                if (series != null)
                {
                    // IsWeighting is cleared on every save. The next ShowFormats then draws three
                    // columns, without Weight, until something sets it again.
                    series.IsWeighting = false;
                }

                if (series.Type == DataSeriesType.Flow)
                {
                    // Flow series then apply their layer weights and check their formats through
                    // the series class.
                    series.UpdateFlowWeighting();
                    series.checkFormat();
                }
            }

            // Parameters are read last, from the seven positional rows that ShowParameters built.
            GetParameters(series);

            return true;
        }
        #endregion

        #region Series
        /// <summary>
        /// Rebuilds m_table from series and binds it to dgvData. Each time is written as text in
        /// TimeFormat and each layer value as text in its column's format. The typed columns then
        /// convert that text, so the table holds values rounded to the shown precision: with format
        /// F3, 1.23456 is stored as 1.235 and reaches the series in that form at the next
        /// GetValues.
        /// </summary>
        public void ShowValues(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            txtSeriesName.Text = series.Name;

            m_table = new DataTable();
            // Time uses double, and the layer columns below use float.
            m_table.Columns.Add("Time", typeof(double));
            string totCol = string.Empty;
            for (int i = 1; i <= series.ColCnt; i++)
            {
                string colName = string.Format("Col{0}", i);
                m_table.Columns.Add(colName, typeof(float));
                // The expression grows one term per layer, from "Col1" to "Col1+Col2" and so on.
                totCol = totCol + (string.IsNullOrEmpty(totCol) ? "" : "+") + colName;
            }

            if (m_type != DataSeriesType.Flow)
            {
                totCol = "(" + totCol + ")/" + series.ColCnt.ToString();
            }

            // The Total column is a DataTable expression, so it recomputes whenever a layer cell
            // changes and is never stored back into the series. Flow sums the layers
            // ("Col1+Col2+Col3"). Every other type averages them, so three layers give
            // "(Col1+Col2+Col3)/3".
            m_table.Columns.Add("Total", typeof(float), totCol);
            // RowCnt sets the number of rows, so only the first RowCnt entries of Times and Values
            // are shown.
            for (int r = 0; r < series.RowCnt; r++)
            {
                DataRow row = m_table.NewRow();
                row[0] = series.Times[r].ToString(series.TimeFormat);

                for (int c = 0; c < series.ColCnt; c++)
                {
                    row[c + 1] = series.Values[r, c].ToString(series.Formats[c]);
                }
                m_table.Rows.Add(row);
            }

            int width = 0;
            System.Windows.Forms.DataGridViewCellStyle h = dgvColumns.ColumnHeadersDefaultCellStyle;

            // CellSelect is used while the data source and column settings change.
            // ColumnHeaderSelect is set only after every column is NotSortable, because a
            // DataGridView rejects column-header selection while any column can be sorted
            // automatically.
            dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dgvData.DataSource = m_table;

            dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            int maxWidth = 100;
            for (int i = 0; i < dgvData.ColumnCount; i++)
            {
                // Each column is at least 100 pixels wide, wider if its header text needs more
                // room.
                width = Math.Max(100, CustomDraw.GetTextWidth(dgvData.Columns[i].HeaderText, h));
                dgvData.Columns[i].Width = width;
                if ((i > 0) && (i < (dgvData.ColumnCount - 1)))
                {
                    // Exponent formats such as "E3" print wider numbers, so those columns get 20
                    // extra pixels. The offset of 1 skips the Time column, and the loop bounds
                    // skip Total.
                    if (series.Formats[i - 1].ToUpper().ToUpper().IndexOf("E") > 0)
                    {
                        dgvData.Columns[i].Width += 20;
                    }
                    maxWidth = Math.Max(maxWidth, dgvData.Columns[i].Width);
                }
                // Non-sortable columns keep the rows in time order, so row r in the grid stays row
                // r in the table that GetValues reads.
                dgvData.Columns[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }

            dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;

            dgvData.Refresh();
            // txtTotal shows the number of time rows, not the value of the Total column.
            txtTotal.Text = m_table.Rows.Count.ToString();
        }
        /// <summary>
        /// Copies the series name and every table row's time and layer values into series. An
        /// exception inside the row loop is reported to Sentry, and the rows after it keep their
        /// old values.
        /// </summary>
        public void GetValues(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            int rows = m_table.Rows.Count;
            // RowCnt is set from the table before the arrays are filled, so the series length
            // follows rows the user inserted or deleted.
            series.RowCnt = rows;
            // Surrounding spaces are trimmed from the name before it is stored.
            series.Name = txtSeriesName.Text.Trim();
            try
            {
                for (int r = 0; r < rows; r++)
                {
                    // Rows with an empty time are skipped and leave the series' previous values at
                    // that index. RowCnt still counts them.
                    if (m_table.Rows[r][0].ToString() != "")
                    {
                        // A cleared Time cell holds DBNull, whose ToString is empty, so the check
                        // above catches it before this cast. A filled cell in the typed Time
                        // column always holds a double.
                        series.Times[r] = (double)m_table.Rows[r][0];
                        for (int c = 0; c < series.ColCnt; c++)
                        {
                            // A cell that does not parse writes 0 through the out parameter and
                            // does not keep the old value.
                            float.TryParse(m_table.Rows[r][c + 1].ToString(), out series.Values[r, c]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Spreads each row's layer total over the layers by Weights. Each row is handled on its
        /// own: the total is summed first, then rewritten layer by layer.
        /// </summary>
        private void UpdateValues(EFDC_DataSeries series)
        {
            // Only flow series carry layer weights, so every other type is left untouched.
            if (series.Type != DataSeriesType.Flow) // Flow Series
            {
                return;
            }

            for (int r = 0; r < series.RowCnt; r++)
            {
                float tot = 0;
                for (int c = 0; c < series.ColCnt; c++)
                {
                    tot += series.Values[r, c];
                }

                for (int c = 0; c < series.ColCnt; c++)
                {
                    // Redistributes each row's layer total by the per-layer weights. A row of 2
                    // and 4 (total 6) with weights 0.25 and 0.75 becomes 1.5 and 4.5. The total is
                    // kept only if the weights add up to 1.
                    series.Values[r, c] = (float)(tot * series.Weights[c]);
                }
            }
        }

        /// <summary>
        /// Fills dgvColumns with one row for time and one per layer: title, units (read-only),
        /// format and, for weighted series, the weight. Row i here describes column i of dgvData,
        /// which UpdateFormats and GetFormats rely on.
        /// </summary>
        public void ShowFormats(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            // m_ready stays false while the grid is filled. This keeps dgvColumns_CellValueChanged
            // from calling UpdateFormats and flagging a format change for every cell written here.
            m_ready = false;
            dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            // ColCnt + 1 rows, so three layers give four rows with time at row 0.
            dgvColumns.RowCount = series.ColCnt + 1;
            // The fourth column, Weight, exists only for weighted series.
            dgvColumns.ColumnCount = series.IsWeighting ? 4 : 3;

            dgvColumns.Columns[0].HeaderText = "Title";
            dgvColumns.Columns[0].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;

            System.Windows.Forms.DataGridViewCellStyle h = dgvColumns.ColumnHeadersDefaultCellStyle;
            int width = Math.Max(200, CustomDraw.GetTextWidth("Title", h));
            dgvColumns.Columns[0].Width = width;
            dgvColumns.Columns[0].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            dgvColumns.Columns[1].HeaderText = "Units";
            dgvColumns.Columns[1].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            width = Math.Max(120, CustomDraw.GetTextWidth("Title", h));
            dgvColumns.Columns[1].Width = width;
            dgvColumns.Columns[1].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            dgvColumns.Columns[1].ReadOnly = true;

            dgvColumns.Columns[2].HeaderText = "Format";
            dgvColumns.Columns[2].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            width = Math.Max(120, CustomDraw.GetTextWidth("Title", h));
            dgvColumns.Columns[2].Width = width;
            dgvColumns.Columns[2].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            if (series.IsWeighting)
            {
                dgvColumns.Columns[3].HeaderText = "Weight";
                dgvColumns.Columns[3].HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
                width = Math.Max(120, CustomDraw.GetTextWidth("Title", h));
                dgvColumns.Columns[3].Width = width;
                dgvColumns.Columns[3].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

                // Row 0 is the time column, and its weight is fixed at 1 and read-only. Only the
                // layer rows below it carry editable weights.
                dgvColumns.Rows[0].Cells[3].Value = "1";
                dgvColumns.Columns[3].ReadOnly = true;
            }


            dgvColumns.Rows[0].HeaderCell.Value = "1";
            dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
            // The time row is always labelled in days.
            dgvColumns.Rows[0].Cells[1].Value = "days";
            dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;

            // Weights must exist before the loop below indexes them, even when weighting is off.
            if (series.Weights == null)
            {
                // A missing weight array is created with ColCnt zeros.
                series.Weights = new double[series.ColCnt];
            }

            for (int r = 0; r < (series.ColCnt); r++)
            {
                // Row headers start at 2 for layers because header 1 is the time row. The
                // numbering then matches the column position in the data grid.
                dgvColumns.Rows[r + 1].HeaderCell.Value = string.Format("{0}", r + 2);
                dgvColumns.Rows[r + 1].Cells[0].Value = series.Columns[r];
                dgvColumns.Rows[r + 1].Cells[1].Value = series.Units[r];
                dgvColumns.Rows[r + 1].Cells[2].Value = series.Formats[r];
                if ((series.IsWeighting) && (series.Weights != null))
                {
                    // Weights show three decimals, so 0.3333 appears as 0.333, and GetFormats
                    // stores 0.333 back unless the cell is edited.
                    dgvColumns.Rows[r + 1].Cells[3].Value = string.Format("{0:F3}", series.Weights[r]);
                }
            }

            // Same switch back to ColumnHeaderSelect as in ShowValues, once the columns are
            // non-sortable.
            dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_ready = true;
        }
        /// <summary>
        /// Reads titles, formats and weights from dgvColumns back into series. Units are not read
        /// back because that column is read-only. The grid must still have the ColCnt + 1 rows that
        /// ShowFormats built, since each row is indexed directly.
        /// </summary>
        public void GetFormats(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            // The cells are cast to string, so each must hold a string or be empty.
            series.TimeTitle = (string)dgvColumns.Rows[0].Cells[0].Value;
            series.TimeFormat = (string)dgvColumns.Rows[0].Cells[2].Value;

            // A weighted series with no weight array gets one here, before the loop writes into
            // it.
            if ((series.IsWeighting) && (series.Weights == null))
            {
                series.Weights = new double[series.ColCnt];
            }

            for (int r = 0; r < series.ColCnt; r++)
            {
                series.Columns[r] = (string)dgvColumns.Rows[r + 1].Cells[0].Value;
                series.Formats[r] = (string)dgvColumns.Rows[r + 1].Cells[2].Value;
                if (series.IsWeighting && (dgvColumns.Rows[r + 1].Cells[3].Value != null))
                {
                    // An unparsable weight keeps the weight that was already stored and does not
                    // fall back to 0.
                    series.Weights[r] = Utilities.ParseDblSafe(dgvColumns.Rows[r + 1].Cells[3].Value?.ToString() ?? "0", series.Weights[r]);
                }
            }

            // Run after the formats are read back, so the offer to apply them to all series uses
            // this series' edited formats.
            UpdateFormatSeries(series);
        }
        /// <summary>
        /// Copies each dgvColumns row's title, units and format onto the header and cell format of
        /// the matching dgvData column. The last column is labelled Total for flow and Average
        /// otherwise. Without data columns it does nothing.
        /// </summary>
        public void UpdateFormats()
        {
            if (dgvData.ColumnCount == 0)
            {
                return;
            }

            // These defaults apply to the last column if the loop does not run.
            string format = "F3";
            string units = "-";

            // Row i of the Columns grid describes column i of the data grid (row 0 is time).
            // Taking the minimum stops the loop before the Total column or a missing format row.
            int max = Math.Min(dgvColumns.RowCount, dgvData.ColumnCount - 1);
            // With three layers, dgvColumns has four rows and dgvData five columns, so max is 4
            // and the Total column at index 4 is left to the code below.
            for (int i = 0; i < max; i++)
            {
                units = (string)dgvColumns.Rows[i].Cells[1].Value;
                // The header shows the title above the units in brackets, split by a line break.
                dgvData.Columns[i].HeaderCell.Value = dgvColumns.Rows[i].Cells[0].Value + "\n(" + units + ")";
                format = (string)dgvColumns.Rows[i].Cells[2].Value;
                dgvData.Columns[i].DefaultCellStyle.Format = format;
            }

            // The Total or Average column takes the format of the last layer handled in the loop.
            int col = dgvData.ColumnCount - 1;
            dgvData.Columns[col].HeaderCell.Value = (m_type == DataSeriesType.Flow) ? "Total" : "Average" + "\n(" + units + ")";
            dgvData.Columns[col].DefaultCellStyle.Format = format;
        }

        /// <summary>
        /// Builds a Name/Value table of seven rows in a fixed order and binds it to dgvParam.
        /// GetParameters reads the rows back by position, so the order here must match the order
        /// there.
        /// </summary>
        public void ShowParameters(EFDC_DataSeries series)
        {
            if (series == null)
            {
                return;
            }

            m_params = new DataTable();
            m_params.Columns.Add(new DataColumn("Name", typeof(string)));
            m_params.Columns.Add(new DataColumn("Value", typeof(string)));

            // Longitude and latitude are shown as stored. X, Y, time scale and offset are
            // formatted with the application's length and time formats.
            m_params.Rows.Add(new object[] { "Longitude (deg.)", series.Longitude });
            m_params.Rows.Add(new object[] { "Latitude (deg.)", series.Latitude });
            m_params.Rows.Add(new object[] { "X (m)", series.X.ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Y (m)", series.Y.ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Time Scale (sec.)", series.TimeScale.ToString(Settings.TimeFormat) });
            m_params.Rows.Add(new object[] { "Time Offset (sec.)", series.TimeOffset.ToString(Settings.TimeFormat) });
            m_params.Rows.Add(new object[] { "Invalid Flag", series.InvalidFlag.ToString() });

            dgvParam.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dgvParam.DataSource = m_params;

            for (int i = 0; i < dgvParam.ColumnCount; i++)
            {
                dgvParam.Columns[i].SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            }

            dgvParam.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvParam.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            SystemHelpers.DataGrid.AutoSize(dgvParam);
        }
        /// <summary>
        /// Reads the seven parameter rows back by position. A missing row or cell leaves its field
        /// unchanged, and a value that fails to parse keeps the series' current value. Any other
        /// exception is reported to Sentry with the model and series as context.
        /// </summary>
        public void GetParameters(EFDC_DataSeries series)
        {
            try
            {

                if (dgvParam.RowCount >= 1)
                    if (dgvParam.Rows[0].Cells.Count >= 2) series.Longitude = Utilities.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", series.Longitude);

                if (dgvParam.RowCount >= 2)
                    if (dgvParam.Rows[1].Cells.Count >= 2) series.Latitude = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", series.Latitude);

                if (dgvParam.RowCount >= 3)
                    if (dgvParam.Rows[2].Cells.Count >= 2) series.X = Utilities.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", series.X);

                if (dgvParam.RowCount >= 4)
                    if (dgvParam.Rows[3].Cells.Count >= 2) series.Y = Utilities.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", series.Y);

                if (dgvParam.RowCount >= 5)
                    if (dgvParam.Rows[4].Cells.Count >= 2) series.TimeScale = Utilities.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale);

                if (dgvParam.RowCount >= 6)
                    if (dgvParam.Rows[5].Cells.Count >= 2) series.TimeOffset = Utilities.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset);

                // InvalidFlag is parsed as a float, matching the float layer values it is compared
                // against when plotting.
                if (dgvParam.RowCount >= 7)
                    if (dgvParam.Rows[6].Cells.Count >= 2) series.InvalidFlag = Utilities.ParseFltSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.InvalidFlag);
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex, scope =>
                {
                    scope.Contexts["model"] = new { Name = m_model.RunTitle, ID = m_model.RunID, Path = m_model.WorkPath };
                    scope.Contexts["series"] = new { Name = series.Name, DataSeriesType = Utilities.GetDescription(series.Type) };
                });
            }

        }
        #endregion
        #endregion

        #region File Methods
        #endregion

        #region Event Handlers
        /// <summary>
        /// Draws row numbers in the row headers of dgvData after each row is painted.
        /// </summary>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        /// <summary>
        /// Derives per-layer factors from the grids. With every layer shown, each factor is the
        /// mean share of that layer in its row totals. Otherwise the factors come from the Weight
        /// column of dgvColumns, or are equal shares when that grid is empty.
        /// </summary>
        private void chkWeighting_CheckedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (chkViewAllLayer.Checked)
            {
                int colCnt = dgvData.ColumnCount - 1;
                if (colCnt < 1)
                {
                    return;
                }

                dgvColumns.RowCount = colCnt;
                double[] sum = new double[dgvData.RowCount];

                double[] f = new double[colCnt];
                double[] v = new double[colCnt];

                for (int i = 0; i < colCnt; i++)
                {
                    f[i] = 0.0;
                }

                for (int r = 0; r < dgvData.RowCount; r++)
                {
                    sum[r] = 0.0;
                    for (int c = 1; c <= colCnt; c++)
                    {
                        try
                        {
            v[c - 1] = Utilities.ParseDblSafe(dgvData.Rows[r].Cells[c].Value?.ToString() ?? "0", v[c - 1], "");
                        }
                        catch
                        {
                            v[c - 1] = 0.0;
                        }
                        sum[r] += v[c - 1];
                    }

                    for (int c = 0; c < colCnt; c++)
                    {
                        // f[c] accumulates each layer's share of its row total. A row of 1 and 3
                        // contributes 0.25 and 0.75, and the division below turns the sums into
                        // mean shares over all rows.
                        f[c] += v[c] / sum[r];
                    }
                }

                for (int i = 0; i < colCnt; i++)
                {
                    f[i] /= dgvData.RowCount;
                }
            }
            else
            {
                double[,] value = new double[dgvData.RowCount, dgvColumns.RowCount];
                double[] factor = new double[dgvColumns.RowCount];
                if ((dgvColumns.RowCount > 0) && (dgvColumns.ColumnCount > 0))
                {
                    for (int c = 0; c < dgvColumns.RowCount; c++)
                    {
                        try
                        {
                            factor[c] = Utilities.ParseDblSafe(dgvColumns.Rows[c].Cells[3].Value?.ToString() ?? "0", factor[c], "");
                        }
                        catch
                        {
                            factor[c] = 0.0;
                        }
                    }
                }
                else
                {
                    // Without a usable weight column, every layer gets an equal share, 1/N. Four
                    // layers each get 0.25.
                    for (int c = 0; c < dgvColumns.RowCount; c++)
                    {
                        factor[c] = 1.0 / dgvColumns.RowCount;
                    }
                }

                for (int r = 0; r < dgvData.RowCount; r++)
                {
                    try
                    {
                        value[r, 0] = Utilities.ParseDblSafe(dgvData.Rows[r].Cells[1].Value?.ToString() ?? "0", value[r, 0], "");
                    }
                    catch
                    {
                        value[r, 0] = 0.0;
                    }

                    // This loop runs from the last layer down because value[r, 0] is the source
                    // for every layer. Going upward would overwrite it at c = 0 before the other
                    // layers read it.
                    for (int c = dgvColumns.RowCount - 1; c >= 0; c--)
                    {
                        value[r, c] = factor[c] * value[r, 0];
                    }
                }
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Saves the active series, puts it back in its slot, runs the temperature range check and
        /// closes with OK. When the format check fails, DialogResult is not set and the dialog
        /// stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no series loaded, there is nothing to save, so OK closes the dialog at once.
            if (m_active == null)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                DialogResult = DialogResult.OK;
                return;
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            if (!GetData(m_active))
            {
                return;
            }

            // The edited series is written back into its slot only when the index is still valid,
            // so an emptied list does not throw.
            if ((m_data.Count > 0) && (m_index < m_data.Count))
            {
                m_data[m_index] = m_active;
            }

            //Check for Temperature & Salinity out of range
            if (m_active.Type == DataSeriesType.Temperature)
            {
                // Temperatures from 0 to 100 pass the range check. With salinity on, the lower
                // limit drops to -5.
                float min = 0;
                float max = 100;
                if (m_model.IsSalinityOn)
                {
                    min = -5;
                }
                // The check runs on m_model.TSER, the model's temperature list, not on m_data.
                QAModule.DataseriesRanges<TransportDataSeries>(m_model, m_model.TSER, "tser.inp", min, max, true);
            }

            // m_origin now refers to the working list, including any added or removed series.
            m_origin = m_data;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A click flips chkViewAllLayer only after Yes. Its CheckedChanged handler then hides or
        /// shows the layer columns.
        /// </summary>
        private void chkWeighting_Click(object sender, EventArgs e)
        {
            if (DialogService.Show(
                "Changing this will re-compute the layer distributed data\n. Do you want to continue?",
                "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                chkViewAllLayer.Checked = !chkViewAllLayer.Checked;
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The toolbar edits only the Data and Columns tabs (indices 0 and 1), so it is
            // disabled on the other tabs.
            toolStrip1.Enabled = (tabControl1.SelectedIndex < 2);
        }

        /// <summary>
        /// Opens the parameter form on the active series, centred on the owner. m_active is
        /// selected again in the combo box when the form closes.
        /// </summary>
        private void btnParam_Click(object sender, EventArgs e)
        {
            if (m_active == null)
            {
                return;
            }

            frmDataParam f = new frmDataParam();
            f.ShowValues(m_active);
            Utilities.SetControlCenter(m_parent, f);
            f.ShowDialog(m_parent);

            cbxDataSeries.SelectedItem = m_active;
        }

        /// <summary>
        /// Copies the data grid or the column grid, depending on the tab. The parameter tab copies
        /// nothing.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.CopyToClipboard(dgvData);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.CopyToClipboard(dgvColumns);
            }
        }
        
        /// <summary>
        /// Appends one new grid row per clipboard line, with each line split into cells at tabs.
        /// </summary>
        private void PasteClipboard(DataGridView myDataGridView)
        {
            DataObject o = (DataObject)Clipboard.GetDataObject();

            if (o.GetDataPresent(DataFormats.Text))
            {
                // Trailing line breaks are trimmed before splitting, so a copied block ending in
                // CRLF does not add an empty row.
                string[] pastedRows = Regex.Split(o.GetData(DataFormats.Text).ToString().TrimEnd("\r\n".ToCharArray()), "\r\n");

                foreach (string pastedRow in pastedRows)
                {
                    string[] pastedRowCells = pastedRow.Split(new char[] { '\t' });
                    DataGridViewRow dgvr = new DataGridViewRow();
                    dgvr = (DataGridViewRow)myDataGridView.RowTemplate.Clone();
                    for (int i = 0; i < pastedRowCells.Length; i++)
                    {
                        dgvr.Cells[i].Value = pastedRowCells[i]; 
                    }
                    myDataGridView.Rows.Add(dgvr);
                }
            }
        }

        /// <summary>
        /// On the data tab the paste goes through m_table, so pasted values reach the bound table.
        /// On the columns tab a table is first built from the grid for the helper.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.PasteFromClipboard(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.PasteFromClipboard(dgvColumns, DataGrid.GetDataTableFromDGV(dgvColumns));
            }
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                // Rows are inserted through m_table, and the grid is bound again so it shows them.
                DataGrid.InsertEntireRowsUsingDataTable(dgvData, m_table);
                dgvData.DataSource = m_table;
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.InsertEntireRows(dgvColumns);
            }
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        private void btnInsertBlank_Click(object sender, System.EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.InsertBlankRowsUsingDataTable(dgvData, m_table);
                dgvData.DataSource = m_table;
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                // On the columns tab the blank-row action inserts rows in the same way as the
                // normal insert.
                DataGrid.InsertEntireRows(dgvColumns);
            }
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        /// <summary>
        /// Applies the operation chosen by the button to the selected cells of the data grid or the
        /// column grid, using the number in txbValue. Exceptions are reported to Sentry.
        /// </summary>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            // The button Tag picks the operation: 1 assigns, 2 adds, 3 subtracts, 4 multiplies and
            // 5 divides.
            DataGrid.MathOperator operatorValue = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);
            try
            {
                // A value that does not parse becomes 0.
                double val = Utilities.ParseDblSafe(txbValue.Text, 0d);

                if (tabControl1.SelectedIndex == 0)
                {
                    // btnAdd's click handler is detached while the grid operation runs and
                    // attached again afterward.
                    btnAdd.Click   -= new EventHandler(btnAssign_Click);
                    // The active series' formats are passed along for the data grid. None are
                    // passed for the column grid.
                    DataGrid.MathManipulation(dgvData, operatorValue, val, m_active.Formats);
                    btnAdd.Click   += new EventHandler(btnAssign_Click);
                }
                else if (tabControl1.SelectedIndex == 1)
                {
                    btnAdd.Click  -= new EventHandler(btnAssign_Click);
                    DataGrid.MathManipulation(dgvColumns, operatorValue, val, null);
                    btnAdd.Click  += new EventHandler(btnAssign_Click);
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// Offers to trim a chart series to a chosen time window when it runs much longer than the
        /// model. The points are first copied into source, because series.Points is cleared before
        /// the kept points are added back.
        /// </summary>
        private void CheckTimming(EFDCSeries series)
        {
            EFDCSeries source = new EFDCSeries();
            for (int i = 0; i < series.Points.Count; i++)
            {
                source.Add(series.Points[i].X, (double)series.Points[i].Y);
            }
            double min = series.Xmin;
            double max = series.Xmax;
            double tBegin = m_model.Timing.TBEGIN;
            double tEnd = m_model.Timing.TEND;
            double duration = tEnd - tBegin;
            // A zero or negative run length is replaced by 1 day, so the ratio above never divides
            // by zero.
            if (duration <= 0.0001)
            {
                duration = 1.0;
            }

            // A prompt for a narrower window appears only when the series spans more than 10%
            // beyond the model run. A 40-day series against a 30-day run gives 1.33 and triggers
            // it.
            if ((max - min) / duration > 1.1)
            {
                // The prompt uses the shared EE_General.GenOpts object. Its Def entries hold the
                // defaults going in and are read back as the answers after the dialog closes.
                EE_General.GenOpts.Caption = "Time Series Start/Stop";
                EE_General.GenOpts.nOpts = 3;
                EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
                EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

                EE_General.GenOpts.Prompt[0] = "Start (day):";
                EE_General.GenOpts.Prompt[1] = "Stop (day):";
                EE_General.GenOpts.Prompt[2] = "Use Run Times:";
                // Start and stop are offered with three decimals.
                EE_General.GenOpts.Def[0] = min.ToString("######.000");
                EE_General.GenOpts.Def[1] = max.ToString("######.000");
                EE_General.GenOpts.Def[2] = "false";

                frmOptionView optFrm = new frmOptionView(EE_General.GenOpts, null);
                Utilities.SetControlCenter(m_parent, optFrm);
                optFrm.ShowDialog(m_parent);
                if (optFrm.DialogResult == DialogResult.Cancel)
                {
                    return;
                }

                // Use Run Times replaces the window with TBEGIN and TEND. Otherwise a start or
                // stop that fails to parse keeps the series' own limit.
                if (Utilities.ParseBool(EE_General.GenOpts.Def[2], false))
                {
                    min = tBegin;
                    max = tEnd;
                }
                else
                {
                    min = Utilities.ParseDblSafe(EE_General.GenOpts.Def[0], min);
                    max = Utilities.ParseDblSafe(EE_General.GenOpts.Def[1], max);
                }

                // Start must be strictly before stop. An empty or reversed window is rejected, and
                // the series keeps its points.
                if (min >= max)
                {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return;
                }

                series.Points.Clear();
                for (int i = 0; i < source.Points.Count; i++)
                {
                    // Both window ends are included, and the bounds are cast to float before the
                    // comparison.
                    if (source.Points[i].X >= (float)min && source.Points[i].X <= (float)max)
                    {
                        series.Add(source.Points[i].X, (double)source.Points[i].Y);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the grid into the series first, so the plot shows unsaved edits, then plots the
        /// series chosen in the index box with every layer.
        /// </summary>
        private void btnPlot_Click(object sender, EventArgs e)
        {
            GetData(m_active);

            // Only the series chosen in the index box is plotted, with all its layers. The spin
            // box is one-based, so 1 selects m_data[0].
            Series = new bool[m_data.Count];
            layers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            Series[(int)nudSeriesIndex.Value - 1] = true;

            PlotTS(this, Series, layers);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Plots one curve for each selected series and selected layer over the window spanned by
        /// the active series. Errors are only written to the console.
        /// </summary>
        public void PlotTS(Form parent, bool[] Series, bool[] layers)
        {
            try
            {
                if (m_data == null || m_active == null)
                {
                    DialogService.Show("There is no data to plot.");
                    return;
                }
                if (m_active.Times.Length == 0)
                {
                    DialogService.Show("Not enough data to plot.");
                    return;
                }

                frmPlotTS f = new frmPlotTS(parent, m_model);
                if (m_parent is frmMain)
                {
                    (m_parent as frmMain).SetEventPlotEEChart(f);
                }
                EFDCChart chart = f.EFDC_Chart;
                chart.BottomAxis.Title.Text = "Time";

                string msg = "";
                // The window comes from the first time and the time at RowCnt - 1 of the active
                // series, even when other series are selected.
                double min = m_active.Times[0];
                double max = m_active.Times[m_active.RowCnt - 1];
                // CheckTimeModel receives min and max by ref and can change them. A non-empty msg
                // stops the plot.
                EE_General.CheckTimeModel(m_model, ref min, ref max, ref msg);

                if (double.IsNaN(min) || double.IsNaN(max))
                {
                    return;
                }
                if (msg != "")
                {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return;
                }

                string name = "";
                bool valid = false;
                name = m_active.Name;
                // m_par may be null for some types. The series' own name then stays as the axis
                // title.
                m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_active.Type, ref name, ref m_units);
                name = (m_par != null) ? m_par.Name : name;

                for (int s = 0; s < m_data.Count; s++)
                {
                    if (Series[s] == false)
                    {
                        continue;
                    }
                    for (int c = 0; c < m_data[s].ColCnt; c++)
                    {
                        if (layers[c] == false)
                        {
                            continue;
                        }
                        valid = true;
                        EFDCSeries ser = new EFDCSeries();
                        // Both units of the time axis are days.
                        ser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

                        m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_data[s].Type, ref name, ref m_units);
                        name = (m_par != null) ? m_par.Name : name;

                        // Each curve is titled as quantity name, series name and layer title,
                        // separated by commas.
                        ser.Title = string.Format("{0}, {1}, {2}", name, m_data[s].Name, m_data[s].Columns[c]);

                        ser.YAxis = new ChartAxis(chart, DockStyle.Left, true, name, m_units);
                        ser.YQuantity = m_par;

                        // An empty selected series stops the whole plot with a message, and curves
                        // already built are not shown.
                        if (m_data[s].RowCnt < 1)
                        {
                            DialogService.Show("Not enough data to plot.");
                            return;
                        }
                        for (int r = 0; r < m_data[s].RowCnt; r++)
                        {
                            // TimeValidInRange decides from the series' times whether row r
                            // belongs to the window.
                            if (EFDC_DataSeries.TimeValidInRange(m_data[s].Times, r, m_data[s].RowCnt, min, max))
                            {
                                // The range check can let in the rows just outside the window.
                                // Their times are clamped to the window edges, so the curve starts
                                // and ends exactly at min and max instead of beyond the axis.
                                if (m_data[s].Times[r] < min)
                                {
                                    ser.Add(min, m_data[s].Values[r, c]);
                                }
                                else if (m_data[s].Times[r] > max)
                                {
                                    ser.Add(max, m_data[s].Values[r, c]);
                                }
                                else
                                {
                                    ser.Add(m_data[s].Times[r], m_data[s].Values[r, c]);
                                }
                            }
                        }

                        if (ser.Points.Count > 0)
                        {
                            chart.Add(ser);
                            string _name = String.Format("{0}, {1}, {2}", name, m_data[s].Name, m_data[s].Columns[c]);
                            // FileName is set again for each curve, so the last curve added
                            // decides the export name: the curve title, the series number in three
                            // digits (index 0 gives 001) and the series name.
                            chart.FileName = string.Format("{0}_{1:D3}_{2}.dat", _name, s + 1, m_data[s].Name);
                            //Now get rid of all of the illegal characters
                            foreach (char c1 in System.IO.Path.GetInvalidFileNameChars())
                            {
                                chart.FileName = chart.FileName.Replace(c1.ToString(), "");
                            }
                        }
                    }
                }


                // valid is set as soon as any selected layer of a selected series is reached. The
                // chart count also catches the case where no point fell in the window.
                if ((!valid) || chart.Series.Count < 1)
                {
                    DialogService.Show("There is no data to plot.");
                    return;
                }

                chart.MainTitle.Text = m_model.Title;
                chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
                chart.Name = string.Concat("BC_TS_", name);
                // clsOpt -1 is handed to the plot form here.
                f.clsOpt = -1;
                foreach (EFDCSeries ser in chart.Series)
                {
                    ser.isBcTSData = true;
                }

                // These are the fields that LoadTS reads back from the plot form: window, series
                // and layer flags, and the averaging and summing options. Both options are off for
                // this per-layer view.
                f.TSPlotType = TimeSeriesPlotType.BCV;
                f.TimeStart = min;
                f.TimeEnd = max;

                f.idxBC = m_index;
                f.isSeries = Series;
                f.isLayer = layers;

                f.isAVG = false;
                f.isSUM = false;

                f.bcSeriesGrpType = m_type;
                f.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                f.UpdateAxis(true, false, false);

                // This dialog is centred relative to parent, and the plot is modal only when
                // opened from this dialog. Plots requested by other forms are opened modeless.
                Utilities.SetControlCenter(parent, this);
                if (parent is frmEditLayerBasedData)
                {
                    f.ShowDialog(parent);
                }
                else
                {
                    f.Show();
                }

            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the whole m_data list, with the active series refreshed from the grid, to a
        /// chosen file in the format of its type. For types other than flow, salinity, temperature
        /// and dye, the file dialog has no title or filter and no file is written. Any exception is
        /// shown as an error message.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                // The dialog opens in the remembered working folder.
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                switch (m_active.Type)
                {
                    case DataSeriesType.Flow:
                        dialog.Title = "Save an QSER File";
                        dialog.Filter = "Flow Time Series (qser.inp)|qser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Salinity:
                        dialog.Title = "Save an SSER File";
                        dialog.Filter = "Salinity Time Series (sser.inp)|sser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Temperature:
                        dialog.Title = "Save an TSER File";
                        dialog.Filter = "Temperature Time Series (tser.inp)|tser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Dye:
                        dialog.Title = "Save an DSER File";
                        dialog.Filter = "Dye Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                }

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    if (dialog.FileName != "")
                    {
                        IODiagnostic diagnostic = new IODiagnostic();
                        for (int r = 0; r < m_active.RowCnt; r++)
                        {
                            // Export re-reads the grid into the series first, so unsaved cell
                            // edits are written. Cells that do not parse keep the series' existing
                            // value.
                            m_active.Times[r] = Utilities.ParseDblSafe(dgvData.Rows[r].Cells[0].Value?.ToString() ?? "0", m_active.Times[r], "");
                            for (int c = 0; c < m_active.ColCnt; c++)
                            {
                                m_active.Values[r, c] = Utilities.ParseFltSafe(dgvData.Rows[r].Cells[c + 1].Value?.ToString() ?? "0", m_active.Values[r, c], "");
                            }
                        }
                        // The file name is resolved to a full path before it is handed to the
                        // writers.
                        FileInfo f = new FileInfo(dialog.FileName);
                        switch(m_active.Type) { 
                            case DataSeriesType.Flow:
                                // The writers take typed lists, so every series in m_data is cast
                                // to the type matching the active series before writing.
                                m_data[m_index] = (FlowDataSeries)m_active;
                                List<FlowDataSeries> flows = new List<FlowDataSeries>();
                                foreach (EFDC_DataSeries flow in m_data)
                                {
                                    flows.Add((FlowDataSeries)flow);
                                }
                                FlowData.WriteToFile(m_model, flows, f.FullName, diagnostic);
                                break;
                            case DataSeriesType.Salinity:
                                m_data[m_index] = (TransportDataSeries)m_active;
                                List<TransportDataSeries> sals = new List<TransportDataSeries>();
                                foreach (EFDC_DataSeries salt in m_data)
                                {
                                    sals.Add((TransportDataSeries)salt);
                                }
                                TransportData.WriteToFile(m_model, sals, DataSeriesType.Salinity, f.FullName, diagnostic);
                                break;
                            case DataSeriesType.Temperature:
                                m_data[m_index] = (TransportDataSeries)m_active;
                                List<TransportDataSeries> temps = new List<TransportDataSeries>();
                                foreach (EFDC_DataSeries flow in m_data)
                                {
                                    temps.Add((TransportDataSeries)flow);
                                }
                                TransportData.WriteToFile(m_model, temps, DataSeriesType.Temperature, f.FullName, diagnostic);
                                break;
                            case DataSeriesType.Dye:
                                m_data[m_index] = (TransportDataSeries)m_active;
                                List<TransportDataSeries> dyes = new List<TransportDataSeries>();
                                foreach (EFDC_DataSeries dye in m_data)
                                {
                                    dyes.Add((TransportDataSeries)dye);
                                }
                                TransportData.WriteToFile(m_model, dyes, DataSeriesType.Dye, f.FullName, diagnostic);
                                break;
                        }
                        // The chosen folder is remembered as the next starting directory.
                        FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dialog.FileName));
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// The grid is redrawn on resize only when data is bound.
        /// </summary>
        private void frm_DataLayer_Resize(object sender, EventArgs e)
        {
            if (dgvData.DataSource != null)
            {
                dgvData.Refresh();
            }
        }

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection events raised while the combo box is being rebound or refilled by
            // code.
            if (!m_ready) return;

            // The outgoing series is saved before ShowData replaces m_active; without this, edits
            // in the grid would be lost when switching.
            GetData(m_active);
            ShowData((EFDC_DataSeries)cbxDataSeries.SelectedItem);

            // m_index follows the combo box. A selection of -1 falls back to 0.
            m_index = cbxDataSeries.SelectedIndex;
            if (m_index < 0)
            {
                m_index = 0;
            }

            // Value is changed only when it stays within Maximum, because NumericUpDown rejects
            // values outside its range.
            if ((m_index + 1) <= nudSeriesIndex.Maximum)
            {
                nudSeriesIndex.Value = m_index + 1;
            }
            txtSeriesName.Text = m_active.Name;
        }

        private void btnMerge_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deletes the series selected in the combo box after confirmation. Nothing changes when no
        /// valid series is selected.
        /// </summary>
        private void btnDeleteSeries_Click(object sender, EventArgs e)
        {
            if (EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) // Delete Series
            {
                m_index = cbxDataSeries.SelectedIndex;
                if ((m_index >= 0) && (m_index < m_data.Count))
                {
                    // Unbinding the combo box before RemoveAt prevents it from raising selection
                    // changes against a list that is changing underneath it.
                    m_ready = false;

                    cbxDataSeries.DataSource = null;
                    m_data.RemoveAt(m_index);
                    isSerialTotalOrNameChanged = true;
                    if (m_data.Count > 0)
        {
                        // After the last series is deleted, the selection moves to the new last
                        // one so the index stays in range.
                        if (m_index >= m_data.Count)
                        {
                            m_index = m_data.Count - 1;
                        }
                        cbxDataSeries.DataSource = m_data;
                        cbxDataSeries.SelectedIndex = m_index;
                        ShowData(m_data[m_index]);

                        // The new Value is at most the new count, which is no more than the old
                        // Maximum, so setting it before lowering Maximum stays in range.
                        nudSeriesIndex.Value = m_index + 1;
                        nudSeriesIndex.Maximum = m_data.Count;
                        txtSeriesCount.Text = m_data.Count.ToString();
                    }
                    else
        {
                        dgvData.DataSource = null;
                        txtSeriesName.Text = "";
                        cbxDataSeries.Items.Clear();
                    }

                    m_ready = true;
                    // m_ready is set again before SetEnabled turns the series controls on or off
                    // by the remaining count.
                    SetEnabled(m_data.Count > 0);
                }
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
        }

        public void PlotTS(Form parent, int lyrOpt, bool[] Series, bool[] layers)
        {

            try
            {
                bool valid = false;


                // lyrOpt 2 plots each selected layer as its own curve through the per-layer
                // overload. Option 1 plots a thickness-weighted average and option 0 plots a plain
                // sum of layers.
                if (lyrOpt == 2)// Spatial
                {
                    PlotTS(parent, Series, layers);
                    return;
                }

                // Inverted extremes let the first qualifying series set both limits. Series
                // spanning 0 to 10 and 5 to 20 give a window from 0 to 20.
                double min = System.Double.MaxValue;
                double max = System.Double.MinValue;
                double lmin;
                double lmax;
                string msg = "";

                if (m_data == null)
                {
                    DialogService.Show("There is no data to plot.");
                    return;
                }

                // The plot window spans the earliest first time to the latest last time over the
                // selected series. Series with fewer than two times are ignored.
                for (int i = 0; i < m_data.Count; i++)
                {
                    // Only series with more than one time count, and the last time is read at
                    // RowCnt - 1.
                    if ((Series[i]) && (m_data[i].Times.Length > 1))
                    {
                        lmin = m_data[i].Times[0];
                        lmax = m_data[i].Times[m_data[i].RowCnt - 1];
                        min = Math.Min(lmin, min);
                        max = Math.Max(lmax, max);
                    }
                }

                // Both limits stay at MaxValue and MinValue when no series qualified. Only NaN is
                // rejected here, so CheckTimeModel receives those extremes.
                if (double.IsNaN(min) || double.IsNaN(max))
                {
                    return;
                }
                EE_General.CheckTimeModel(m_model, ref min, ref max, ref msg);
                if (msg != "")
                {
                    DialogService.Show("Bad Plot Timing!  Try again.");
                    return;
                }

                frmPlotTS f = new frmPlotTS(parent, m_model);
                if (m_parent is frmMain)
                {
                    (m_parent as frmMain).SetEventPlotEEChart(f);
                }
                EFDCChart chart = f.EFDC_Chart;
                chart.BottomAxis.Title.Text = "Time";

                for (int s = 0; s < m_data.Count; s++)
                {
                    if (Series[s] == false)
                    {
                        continue;
                    }

                    // valid is reset for each series, so a curve is added only when at least one
                    // of its cells is not flagged.
                    valid = false;
                    EFDCSeries ser = new EFDCSeries();
                    ser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

                    string name = "";
                    // SeriesQuantity fills name and m_units through ref. The axis title and units
                    // therefore come from the active series type, not from each series.
                    m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_active.Type, ref name, ref m_units);
                    ser.YAxis = new ChartAxis(chart, DockStyle.Left, true, name, m_units);
                    ser.YQuantity = m_par;

                    // Curves are titled by quantity and series name only, because all layers are
                    // combined.
                    ser.Title = string.Format("{0}, {1}", name, m_data[s].Name);

                    for (int r = 0; r < m_data[s].RowCnt; r++)
                    {
                        if (EFDC_DataSeries.TimeValidInRange(m_data[s].Times, r, m_data[s].RowCnt, min, max))
                        {
                            float avr1 = 0;
                            float tot = 0f;
                            for (int c = 0; c < m_data[s].ColCnt; c++)
                            {
                                if (layers[c] == false)
                                {
                                    continue;
                                }

                                // Cells equal to the series InvalidFlag are left out of both the
                                // value sum and the thickness total, so a flagged layer neither
                                // drags the average toward the flag nor counts as zero.
                                if (m_data[s].Values[r, c] != m_data[s].InvalidFlag)
                                {
                                    valid = true;
                                    if (lyrOpt == 1) //Depth Average
                                    {
                                        // Depth averaging weights each layer by its thickness DZC.
                                        // With values 10 and 20 and DZC 0.25 and 0.75 the sum is
                                        // 2.5 + 15 = 17.5, and dividing by tot = 1.0 gives 17.5.
                                        float t = m_data[s].Values[r, c] * m_model.Grid.DZC[c];
                                        avr1 += t;
                                        tot += m_model.Grid.DZC[c];
                                    }
                                    else
                                    {
                                        // Option 0 adds raw layer values, so 10 and 20 give 30.
                                        avr1 += m_data[s].Values[r, c];
                                    }
                                }
                            }
                            // The tot > 0 guard avoids dividing by zero when every selected layer
                            // was flagged or unselected. In that case the point is plotted as 0.
                            if (lyrOpt == 1 && tot > 0)
                            {
                                avr1 = avr1 / tot;
                            }

                            // Points are added only for options 0 and 1. Option 2 was handed off
                            // above, and any other value produces no points.
                            if (lyrOpt == 1 || lyrOpt == 0)
                            {
                                if (m_data[s].Times[r] < min)
                                {
                                    ser.Add(min, (double)avr1);
                                }
                                else if (m_data[s].Times[r] > max)
                                {
                                    ser.Add(max, (double)avr1);
                                }
                                else
                                {
                                    ser.Add(m_data[s].Times[r], (double)avr1);
                                }
                            }
                        }
                    }

                    if (valid)
                    {
                        chart.Add(ser);
                        // The file name suffix follows lyrOpt: 0 gives "Total" and anything else
                        // gives "Averaged". Characters that are not allowed in file names are then
                        // stripped, because series names are free text.
                        chart.FileName = string.Format("{0}_{1:D3}_{2}_{3}.dat", name, s + 1, m_data[s].Name, lyrOpt == 0 ? "Total" : "Averaged");
                        //Now get rid of all of the illegal characters

                        foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                        {
                            chart.FileName = chart.FileName.Replace(c.ToString(), "");
                        }

                    }
                }

                // The plot form is set up and shown only when at least one curve was added.
                if (chart.Series.Count > 0)
                {
                    foreach (EFDCSeries ser in chart.Series)
                    {
                        ser.isBcTSData = true;
                    }
                    f.TSPlotType = TimeSeriesPlotType.BCV;
                    f.TimeStart = min;
                    f.TimeEnd = max;

                    f.idxBC = m_index;
                    f.isSeries = Series;
                    f.isLayer = layers;

                    // The layer option is stored on the plot form along with the flags and the
                    // window.
                    f.LyrOpt = lyrOpt;

                    f.bcSeriesGrpType = m_type;
                    f.EFDC_Chart.MainTitle.Text = m_model.Title;
                    f.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
                    f.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                    f.UpdateAxis(true, false, false);
                    // This dialog is centred on parent. The plot is modal only when parent is this
                    // dialog type.
                    Utilities.SetControlCenter(parent, this);
                    if (parent is frmEditLayerBasedData)
                    {
                        f.ShowDialog(parent);
                    }
                    else
                    {
                        f.Show();
                    }

                }


            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0}", e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the curves of an existing plot form from the selections, window and flags
        /// stored on it. isAVG gives the thickness-weighted average, otherwise isSUM sums the
        /// layers, and with neither set it hands over to the per-layer PlotTS. parent must be a
        /// frmPlotTS, because it is cast directly.
        /// </summary>
        public void LoadTS(Form parent)
        {
            bool valid = false;
            frmPlotTS f = (frmPlotTS)parent;
            bool _isAVG = f.isAVG;
            bool _isSUM = f.isSUM;
            bool[] Series = f.isSeries;
            bool[] layers = f.isLayer;

            // With neither averaging nor summing requested, the plot is rebuilt per layer through
            // PlotTS.
            if (!_isAVG && !_isSUM)
            {
                PlotTS(parent, Series, layers);
                return;
            }
            double min = f.TimeStart;
            double max = f.TimeEnd;

            if (double.IsNaN(min) || double.IsNaN(max))
            {
                return;
            }
            // Curves are added to the chart the plot form already holds.
            EFDCChart chart = f.EFDC_Chart;

            for (int s = 0; s < m_data.Count; s++)
            {
                if (Series[s] == false)
                {
                    continue;
                }

                valid = false;
                EFDCSeries ser = new EFDCSeries();
                ser.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

                string name = ""; ;
                // As in PlotTS with a layer option, the axis title and units follow the active
                // series type.
                m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_active.Type, ref name, ref m_units);
                ser.YAxis = new ChartAxis(chart, DockStyle.Left, true, name, m_units);
                ser.YQuantity = m_par;

                ser.Title = string.Format("{0}, {1}", name, m_data[s].Name);

                for (int r = 0; r < m_data[s].RowCnt; r++)
                {
                    if (EFDC_DataSeries.TimeValidInRange(m_data[s].Times, r, m_data[s].RowCnt, min, max))
                    {
                        float avr1 = 0;
                        float tot = 0f;
                        for (int c = 0; c < m_data[s].ColCnt; c++)
                        {
                            if (layers[c] == false)
                            {
                                continue;
                            }

                            if (m_data[s].Values[r, c] != m_data[s].InvalidFlag)
                            {
                                valid = true;
                                if (_isAVG) //Depth Average
                                {
                                    float t = m_data[s].Values[r, c] * m_model.Grid.DZC[c];
                                    avr1 += t;
                                    tot += m_model.Grid.DZC[c];
                                }
                                else
                                {
                                    avr1 += m_data[s].Values[r, c];
                                }
                            }
                        }
                        if (_isAVG && tot > 0)
                        {
                            avr1 = avr1 / tot;
                        }

                        if (_isAVG || _isSUM)
                        {
                            if (m_data[s].Times[r] < min)
                            {
                                ser.Add(min, (double)avr1);
                            }
                            else if (m_data[s].Times[r] > max)
                            {
                                ser.Add(max, (double)avr1);
                            }
                            else
                            {
                                ser.Add(m_data[s].Times[r], (double)avr1);
                            }
                        }
                    }
                }

                if (valid)
                {
                    chart.Add(ser);
                    // The file name ends in Total when summing is requested and in Averaged
                    // otherwise.
                    chart.FileName = string.Format("{0}_{1:D3}_{2}_{3}.dat", name, s + 1, m_data[s].Name, _isSUM ? "Total" : "Averaged");
                    //Now get rid of all of the illegal characters

                    foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                    {
                        chart.FileName = chart.FileName.Replace(c.ToString(), "");
                    }

                }
            }
        }

        #region Layout Methods
        #region Data Grid Columns
        private void numericUpDownSeriesIndexSearch_ValueChanged(object sender, System.EventArgs e)
        {
            if (!m_ready) return;

            // The spin box is one-based and m_index is zero-based, so value 0 (no series) maps to
            // -1. That value fails the range check below.
            m_index = (int)nudSeriesIndex.Value - 1;
            // Setting SelectedIndex fires cbxDataSeries_SelectedIndexChanged, which saves the
            // outgoing series and shows the chosen one before the check below. An index of -1
            // clears the selection.
            cbxDataSeries.SelectedIndex = m_index;
            if ((m_index >= 0) && (m_index < m_data.Count))
            {
                ShowData(m_data[m_index]);
            }
        }

        /// <summary>
        /// Grows or shrinks m_data to the count typed in txtSeriesCount. Growing appends new empty
        /// series with KC layers. Shrinking asks first, calls UpdateBCCellSER for the removed
        /// series and removes the tail of the list.
        /// </summary>
        private void SeriesCountChange()
        {
            EFDC_DataSeries s = new EFDC_DataSeries(m_index + 1);
            int waterLayer = -1;

            // A non-numeric count parses as 0, which goes through the shrink branch and asks
            // before deleting every series.
            int newMaxCount = Utilities.ParseInt(txtSeriesCount.Text.ToString(), 0);

            if (newMaxCount > m_data.Count)
            {
                isSerialTotalOrNameChanged = true;

                // New series are numbered after the existing ones, so growing from 3 to 5 creates
                // series 4 and 5 at the end of the list.
                int num = m_data.Count + 1;
                for (int i = m_data.Count; i < newMaxCount; i++)
                {
                    if (m_type == DataSeriesType.Flow)
                    {
                        // waterLayer is 0 for flow and stays -1 for other types. It is handed to
                        // UpdateBCCellSER when series are removed.
                        waterLayer = 0;
                        // Flow series are created with KC layers and the type code "G", numbered
                        // from num.
                        s = new FlowDataSeries(m_model.Grid.KC, num++, "G");
                    }
                    else
                    {
                        s = new TransportDataSeries(m_type, m_model.Grid.KC, num++);
                    }
                    m_data.Insert(m_data.Count, s);
                }

                nudSeriesIndex.Maximum = m_data.Count;
                // Rebinding shows the last appended series so the user sees the newly created one.
                BindData(m_data, m_data.Count - 1);
                // s is the last series appended, which is also the one BindData has just shown.
                m_active = s;
                ShowValues(m_active);

                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else if (newMaxCount < m_data.Count)
            {
                if (DialogService.Show(string.Format(EVRALIX.EFDC.Constants.DoYouWantToDeleteAllSeries, newMaxCount), EE_Config.ApplicationName(),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question).Equals(DialogResult.OK)) // Yes To Delete Series
                {
                    int deletedDataCount = m_data.Count - newMaxCount;

                    if (m_type == DataSeriesType.Flow)
                    {
                        waterLayer = 0;
                    }

                    if (deletedDataCount < m_data.Count)
                    {
                        // The loop visits only removed series. Going from 5 to 3 passes indices 4
                        // and 3.
                        for (int i = m_data.Count; i > newMaxCount; i--)
                        {
                            EE_BoundaryDataEdit.UpdateBCCellSER(m_model, waterLayer, i - 1, 0);
                        }
                    }
                    else if (deletedDataCount == m_data.Count)
                    {
                        for (int i = 1; i < m_data.Count; i++)
                        {
                            EE_BoundaryDataEdit.UpdateBCCellSER(m_model, waterLayer, i - 1, 0);
                        }
                    }

                    // Only the tail is removed. Shrinking from 5 to 3 deletes the series at
                    // indices 3 and 4 and keeps the first three.
                    m_data.RemoveRange(newMaxCount, deletedDataCount);
                    // With m_index 0 the call passes -1. BindData then shows the first series, and
                    // out-of-range values fall back to it as well. An empty list leaves m_active
                    // null, and ShowValues below returns at once.
                    BindData(m_data, m_index - 1);
                    ShowValues(m_active);
                    nudSeriesIndex.Maximum = newMaxCount;
                    isSerialTotalOrNameChanged = true;

                    if (m_data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }
            }
            SetEnabled(m_data.Count > 0);
        }

        private void txtNumberOfSeries_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter applies the typed count. Leaving the box applies it as well.
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressing the key stops the Enter beep in a single-line box.
                e.SuppressKeyPress = true;
                SeriesCountChange();
            }
        }

        /// <summary>
        /// Ctrl+V anywhere on the form pastes into the grid of the current tab.
        /// </summary>
        private void frm_DataLayer_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.V)
                {
                    btnPaste_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// Saves the current series, appends a new empty series of the dialog's type with KC layers
        /// and makes it active. Flow series start with weighting on, so ShowData draws the Weight
        /// column for them.
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);

            m_ready = false;

            // The new series goes at the end, so its index equals the count before adding. The
            // number passed to the constructor is one-based.
            m_index = m_data.Count;
            // Every non-flow type, including the default case, builds a TransportDataSeries of
            // m_type.
            switch (m_type)
            {
                case DataSeriesType.Flow:
                    m_active = new FlowDataSeries(m_model.Grid.KC, m_index + 1, "G");
                    m_active.IsWeighting = true;
                    break;
                case DataSeriesType.Salinity:
                    m_active = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                case DataSeriesType.Temperature:
                    m_active = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                case DataSeriesType.Dye:
                    m_active = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                case DataSeriesType.Sediment:
                    m_active = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
                default:
                    m_active = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    break;
            }
            m_data.Add(m_active);
            isSerialTotalOrNameChanged = true;

            // Setting DataSource to null first makes the combo box reread the list. Assigning the
            // same list again would not show the added item.
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = m_data;
            // Selecting the new index while m_ready is false avoids the handler's save of the new,
            // still unsaved series.
            cbxDataSeries.SelectedIndex = m_index;

            ShowData(m_data[m_index]);
            nudSeriesIndex.Maximum = m_data.Count;
            // Maximum was raised on the line above, so the new one-based index is accepted.
            nudSeriesIndex.Value = (m_index + 1);
            txtSeriesCount.Text = m_data.Count.ToString();

            m_ready = true;

            btnImport.Enabled = true;
            btnExport.Enabled = true;

            SetEnabled(m_data.Count > 0);
        }

        /// <summary>
        /// Removes the series selected in the combo box after confirmation, clears the grid and
        /// shows the neighbouring series. The same index stays selected when possible, otherwise
        /// the new last series.
        /// </summary>
        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (DialogService.Show(EVRALIX.EFDC.Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) // Delete Series
            {
                m_index = cbxDataSeries.SelectedIndex;
                if ((m_index >= 0) && (m_index < m_data.Count))
                {
                    m_ready = false;

                    cbxDataSeries.DataSource = null;
                    m_data.RemoveAt(m_index);
                    isSerialTotalOrNameChanged = true;

                    dgvData.DataSource = null;
                    dgvData.Refresh();
                    txtSeriesName.Text = "";

                    // With the list emptied, m_index becomes -1. ShowData is then skipped, and the
                    // index box shows 0.
                    if (m_index >= m_data.Count)
                    {
                        m_index = m_data.Count - 1;
                    }

                    cbxDataSeries.DataSource = m_data;
                    cbxDataSeries.SelectedIndex = m_index;

                    if (m_index >= 0)
                    {
                        ShowData(m_data[m_index]);
                    }

                    nudSeriesIndex.Value = m_index + 1;
                    txtSeriesCount.Text = m_data.Count.ToString();

                    m_ready = true;

                    if (m_data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }
                // Maximum is set to the new count last. Value was already lowered to at most that
                // count.
                nudSeriesIndex.Maximum = m_data.Count;
                SetEnabled(m_data.Count > 0);
            }
        }

        /// <summary>
        /// Renames the active series from the text box and rebinds the combo box so the new name
        /// shows. An empty name or a missing series is ignored.
        /// </summary>
        void UpdateSeriesNameFromTextBox()
        {
            if (string.IsNullOrEmpty(txtSeriesName.Text) || m_active == null) return;
            m_ready = false;

            m_active.Name = txtSeriesName.Text;

            // The combo box is rebound so the edited name is shown. The selected index is saved
            // and restored across the rebind, with m_ready holding off the selection handler.
            m_index = cbxDataSeries.SelectedIndex;
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = m_data;
            cbxDataSeries.SelectedIndex = m_index;

            cbxDataSeries.Refresh();

            m_ready = true;
            isSerialTotalOrNameChanged = true;
        }

        /// <summary>
        /// Enter commits the name, and the key is suppressed so the box does not beep.
        /// </summary>
        private void txtSeriesName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                UpdateSeriesNameFromTextBox();
                e.SuppressKeyPress = true;
            }
        }
        
        /// <summary>
        /// Runs for every painted cell, so the Total column stays greyed and read-only even after
        /// the grid is rebound.
        /// </summary>
        private void dgvData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The Total column comes from an expression, so it is greyed out and made read-only.
            if (e.ColumnIndex == dgvData.ColumnCount - 1)
            {
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SystemColors.Control;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
        }
        #endregion

        #region Common Functions
        /// <summary>
        /// Saves current edits, asks before overwriting a series that already has rows, then opens
        /// frmImportData. On OK the imported series becomes active, is shown and goes into the
        /// current slot.
        /// </summary>
        private void tsmiImportSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);

            // Check if the current series is initialized
            if (m_active != null && m_active.RowCnt > 0)
            {
                // Import goes ahead over existing rows only on an explicit Yes. No and Cancel both
                // leave the series unchanged.
                if (DialogService.Show(EVRALIX.EFDC.Constants.SeriesIsInitialized, EE_Config.ApplicationName(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }
            }

            frmImportData f = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.Import);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                m_modified = 1;
                // m_current of the import form is the series it produced, and it replaces
                // m_active.
                m_active = f.m_current;
                ShowData(m_active);
                // The imported series replaces the one at the current index only while that index
                // is still valid.
                if ((m_data.Count > 0) && (m_index < m_data.Count))
                {
                    m_data[m_index] = m_active;
                }
                isSerialTotalOrNameChanged = true;
            }
        }

        /// <summary>
        /// Saves current edits and opens frmImportData in merge mode. On OK the resulting series
        /// becomes active and is shown.
        /// </summary>
        private void tsmiMergeSeries_Click(object sender, EventArgs e)
        {
            // Save Current Changes Values to the current m_data
            GetData(m_active);

            frmImportData f = new frmImportData(m_model, m_type, m_data, m_active, DataSeriesAction.Merge);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                m_active = f.m_current;
                ShowData(m_active);
            }
        }

        /// <summary>
        /// Hands the active series to the shared smoothing routine, with m_parent as the owner of
        /// its dialogs.
        /// </summary>
        private void tsmiSmoothSeries_Click(object sender, EventArgs e)
        {
            EE_BoundaryDataEdit.SmoothDataSingleOrLayerSeries(m_parent, m_active);
        }

        /// <summary>
        /// Asks for a rounding value and passes it to the breakpoint routine. The routine returns
        /// the reduced series and the number of removed points through out.
        /// </summary>
        private void tsmiBreakpointSeries_Click(object sender, EventArgs e)
        {
            frmEnterVal f = new frmEnterVal();
            f.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;

            Utilities.SetControlCenter(m_parent, f);
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                int numOfRemovedDataPoints = 0;
                m_active = EE_BoundaryDataEdit.BreakpointSingleorLayerDataSeries(
                                m_model, m_active, f.val, out numOfRemovedDataPoints);

                // The point count is read from m_table before ShowData rebuilds it, so it may not
                // match the new row count yet.
                txtTotal.Text = m_table.Rows.Count.ToString();
                // The number of removed points is reported before the grid is rebuilt.
                DialogService.Show(string.Format(EVRALIX.EFDC.Constants.RemoveDataPoints, numOfRemovedDataPoints), EE_Config.ApplicationName());

                ShowData(m_active);
            }
        }
        #endregion

        #region DataGridEvents

        /// <summary>
        /// Refreshes the column headers and formats, then passes the key to the shared grid handler
        /// with m_table, so edits go through the bound table. After Ctrl+V, focus moves to the name
        /// box.
        /// </summary>
        private void dgvData_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            UpdateFormats();
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);
            if (e.Modifiers == System.Windows.Forms.Keys.Control)
            {
                if (e.KeyCode == Keys.V)
                {
                    txtSeriesName.Focus();
                }
            }

        }

        /// <summary>
        /// Returns at once on an empty grid, because the last row would not exist.
        /// </summary>
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            if (dgvData.RowCount == 0) return;

            if (dgvData.SelectedColumns.Count > 0)
            {
                // When whole columns are selected, the last row is deselected so column operations
                // do not reach it.
                foreach (DataGridViewCell dataGridViewCells in dgvData.Rows[dgvData.RowCount - 1].Cells)
                {
                    dataGridViewCells.Selected = false;
                }
            }
        }

        /// <summary>
        /// The current-view button plots in the same way as the Plot button.
        /// </summary>
        private void btnCurrentView_Click(object sender, EventArgs e)
        {
            btnPlot_Click(sender, e);
        }

        /// <summary>
        /// Plot View Options
        /// </summary>
        private void btnViewOptions_Click(object sender, EventArgs e)
        {
            GetData(m_active);

            if (m_active.RowCnt == 0)
            {
                return;
            }

            if (layers == null)
            {
                layers = new bool[m_active.ColCnt];
                // Every layer starts selected the first time the options dialog opens.
                layers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            }

            if (Series == null || Series.Length != m_data.Count)
            {
                // Array.Resize on a null array creates a new one. When the array grows, earlier
                // flags are kept and the new slots are false.
                Array.Resize(ref Series, m_data.Count);
            }
            
            frmViewSeriesOptions f = new frmViewSeriesOptions(m_model, true, m_type);

            f.numberOfColumnsInImportFile = m_active.ColCnt;
            f.isLayers = layers;
            f.isSeries = Series;
            f.iLyrOpt = lyrOpt;
            f.m_lstseries = m_data;
            // The series in the index box is always preselected. Any earlier selection is kept
            // alongside it.
            f.isSeries[(int)nudSeriesIndex.Value - 1] = true;
            f.ShowClassTab(false);
            f.ShowSeries("Series");
            f.m_series = m_active;
            f.ShowValue("Layer");

            Utilities.SetControlCenter(m_parent, f);
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                // The plot uses the dialog's choices directly, and they are then stored back into
                // the fields.
                PlotTS(this, f.iLyrOpt, f.isSeries, f.isLayers);

                layers = f.isLayers;
                Series = f.isSeries;
                lyrOpt = f.iLyrOpt;
            }
        }

        /// <summary>
        /// F2 opens the time-series format help. Every key also goes to the shared grid handler,
        /// with a table built from dgvColumns.
        /// </summary>
        private void dgvColumns_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }

            DataTable table = DataGrid.GetDataTableFromDGV(dgvColumns);
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvColumns, table);
        }

        /// <summary>
        /// Hides or shows the layer columns 1 to ColumnCount - 2. Time and Total always stay
        /// visible.
        /// </summary>
        private void chkViewAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 1; i < (dgvData.ColumnCount - 1); i++)
            {
                dgvData.Columns[i].Visible = chkViewAllLayer.Checked;
            }
        }
        #endregion
        /// <summary>
        /// Sets the form's Tag from the type of the active series before help is shown. Types
        /// without a case keep the previous Tag, and a null active series changes nothing.
        /// </summary>
        private void SetHelpTag()
        {
            if (m_active == null)
            {
                return;
            }

            switch (m_active.Type)
            {
                case DataSeriesType.Flow:
                    Tag = "240288115";
                    break;
                case DataSeriesType.Salinity:
                    Tag = "240386238";
                    break;
                case DataSeriesType.Temperature:
                    Tag = "240222618";
                    break;
                case DataSeriesType.Toxic:
                    Tag = "244711520";
                    break;
            }
        }
        /// <summary>
        /// Both the help button and F1 set the tag before showing help for this form.
        /// </summary>
        private void frmDataLayer_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            this.SetHelpTag();
            CommonLib.ShowHelp(this);
        }

        private void frmDataLayer_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.SetHelpTag();
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The error is cancelled only when the helper finds the cell's value is not a valid float.
        /// </summary>
        private void dgvData_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {
            if (!DataGrid.ValidateNumericDataGridView<float>(dgvData, e.RowIndex, e.ColumnIndex))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Asks for a row count and calls btnInsert_Click that many times, so the rows go to
        /// whichever tab is selected.
        /// </summary>
        private void InsertMultipleRows(object sender, EventArgs e)
        {
            EE_General.GenOpts.Caption = "Enter Value";
            EE_General.GenOpts.nOpts = 1;
            // The prompt arrays are created again with one entry, replacing what any earlier
            // GenOpts use left behind.
            EE_General.GenOpts.Prompt = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.Def = new string[EE_General.GenOpts.nOpts];
            EE_General.GenOpts.DefToolTips = new string[EE_General.GenOpts.nOpts];

            EE_General.GenOpts.Prompt[0] = "Number Of Rows:";
            int lc = 0;
            frmOptionView optFrm = new frmOptionView(null,false);
            optFrm.DataGridNoHeader = true;
            Utilities.SetControlCenter(this, optFrm);
            if (optFrm.ShowDialog(this) == DialogResult.OK)
            {
                // Input that is not a number leaves lc at 0, and no rows are inserted.
                Int32.TryParse(EE_General.GenOpts.Def[0], out lc);
                for (int i = 0; i < lc; i++)
                {
                    btnInsert_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Builds a new context menu on each right-click. The delete and insert items act on the
        /// grid of the selected tab.
        /// </summary>
        private void dgvData_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {               
                System.Windows.Forms.ContextMenuStrip menuRightClick = new System.Windows.Forms.ContextMenuStrip();
                menuRightClick.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Delete Selected Rows", null, new EventHandler(deleteSelectedRowsToolStripMenuItem_Click)));
                menuRightClick.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Delete All Rows", null, new EventHandler(deleteAllRowsToolStripMenuItem_Click)));
                menuRightClick.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Insert Row", null, new EventHandler(btnInsert_Click)));
                menuRightClick.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Insert Blank Row", null, new EventHandler(btnInsertBlank_Click)));
                menuRightClick.Items.Add(new System.Windows.Forms.ToolStripMenuItem("&Insert Multiple Rows", null, new EventHandler(InsertMultipleRows)));
                menuRightClick.Show(dgvData, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// F2 anywhere on the form opens the time-series format help.
        /// </summary>
        private void frmDataLayer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }
        }

        /// <summary>
        /// Only the Format column (index 2) gets the format tooltip.
        /// </summary>
        private void dgvColumns_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == 2)
            {
                dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = Constants.DataTimeSeriesFormatTooltip;
            }
        }
        private void dgvColumns_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header double-click has RowIndex -1 and is ignored.
            if (e.RowIndex == -1) return;
            if (e.ColumnIndex == 2)
            {
                // The current format is handed to frmNumFormat as its starting value.
                frmNumFormat f = new frmNumFormat(dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), false);

                Utilities.SetControlCenter(this, f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // m_ready is cleared around the cell write so CellValueChanged does not fire
                    // UpdateFormats a second time. The explicit call below does it once.
                    m_ready = false;
                    dgvColumns.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = f.Format;
                    m_ready = true;
                    UpdateFormats();
                    // The picked format counts as a format change, so the next save offers to
                    // apply it to all series.
                    changeformat = true;
                }
            }
        }
        /// <summary>
        /// Keys in the parameter grid go to the shared handler, with a table built from the grid.
        /// </summary>
        private void dgvParam_KeyDown(object sender, KeyEventArgs e)
        {
            DataTable table = DataGrid.GetDataTableFromDGV(dgvParam);
            SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, dgvParam, table);
        }

        private void deleteSelectedRowsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.DeleteEntireRows(dgvData);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.DeleteEntireRows(dgvColumns);
            }
            // The count box is refreshed from dgvData whichever tab was edited.
            txtTotal.Text = dgvData.Rows.Count.ToString();
        }

        /// <summary>
        /// Delete-all works only on the data tab. It clears the rows of the bound table after a
        /// Yes.
        /// </summary>
        private void deleteAllRowsToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                if (DialogService.Show("Do you want to delete all series data?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo).Equals(DialogResult.Yes))
                {
                    DataTable activeDataTable  = (DataTable)dgvData.DataSource;
                    if (activeDataTable != null) activeDataTable.Clear();
                }
                txtTotal.Text = dgvData.Rows.Count.ToString();
            }
        }

        /// <summary>
        /// Applies the layer weights to the current grid values and redraws the data grid. With no
        /// active series, the button closes the dialog with OK, as btnOK_Click does.
        /// </summary>
        private void btnWeighting_Click(object sender, EventArgs e)
        {
            if (m_active == null)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                DialogResult = DialogResult.OK;
                return;
            }

            // Values and formats are read before the weighting is applied, so UpdateFlowWeighting
            // works on the current grid contents and not on the last saved state.
            GetValues(m_active);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            GetFormats(m_active);

            m_active.UpdateFlowWeighting();
            // Only the data grid is rebuilt. The format grid keeps what it shows.
            ShowValues(m_active);

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        #region Series Management
        /// <summary>
        /// Saves edits, then appends a copy of the active series with the next number and makes it
        /// active. CloneSeries is given the source series to copy from.
        /// </summary>
        private void btnCopySeries_Click(object sender, EventArgs e)
        {
            TransportDataSeries s = null;

            GetData(m_active);

            m_ready = false;

            // The copy is appended at the end and numbered after the current last series. It gets
            // "_Copy" added to the source name so the two can be told apart in the list.
            m_index = m_data.Count;
            switch (m_type)
            {
                case DataSeriesType.Flow:
                    FlowDataSeries fs = new FlowDataSeries(m_model.Grid.KC, m_index + 1, "G");
                    fs.CloneSeries(m_active);
                    fs.Name += "_Copy";
                    m_active = fs;
                    break;
                case DataSeriesType.Salinity:
                    s = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    s.CloneSeries(m_active);
                    s.Name += "_Copy";
                    m_active = s;
                    break;
                case DataSeriesType.Temperature:
                    s = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    s.CloneSeries(m_active);
                    s.Name += "_Copy";
                    m_active = s;
                    break;
                case DataSeriesType.Dye:
                    s = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    s.CloneSeries(m_active);
                    s.Name += "_Copy";
                    m_active = s;
                    break;
                case DataSeriesType.Sediment:
                    s = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    s.CloneSeries(m_active);
                    s.Name += "_Copy";
                    m_active = s;
                    break;
                default:
                    s = new TransportDataSeries(m_type, m_model.Grid.KC, m_index + 1);
                    s.CloneSeries(m_active);
                    s.Name += "_Copy";
                    m_active = s;
                    break;
            }
            m_data.Add(m_active);
            isSerialTotalOrNameChanged = true;

            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = m_data;
            cbxDataSeries.SelectedIndex = m_index;

            ShowData(m_data[m_index]);
            nudSeriesIndex.Maximum = m_data.Count;
            nudSeriesIndex.Value = (m_index + 1);
            txtSeriesCount.Text = m_data.Count.ToString();

            m_ready = true;

            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }
        #endregion
        /// <summary>
        /// Enter in the value box is suppressed. The operation buttons apply the value.
        /// </summary>
        private void txbValue_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {              
                e.SuppressKeyPress = true;                
            }
        }

        /// <summary>
        /// These menu items run the same handlers as the toolbar buttons.
        /// </summary>
        private void insertBlankRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnInsertBlank_Click(sender, e);
        }

        private void insertRowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnInsert_Click(sender, e);
        }

        private void insertMultipleRowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            InsertMultipleRows(sender, e);
        }
        #endregion

        #region Layout

        private void txtSeriesCount_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtSeriesName_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Leaving the name box commits the name, the same as pressing Enter.
        /// </summary>
        private void txtSeriesName_Leave(object sender, EventArgs e)
        {
            UpdateSeriesNameFromTextBox();
        }

        /// <summary>
        /// Leaving the count box applies the count, the same as pressing Enter. If the count
        /// matches the list, nothing changes except SetEnabled.
        /// </summary>
        private void txtSeriesCount_Leave(object sender, EventArgs e)
        {
            SeriesCountChange();
        }

        private void frmDataLayer_Load(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Enables or disables the series-dependent controls together. It is called with
        /// m_data.Count &gt; 0 after binding and after adding, removing or recounting series.
        /// </summary>
        private void SetEnabled(bool flag)
        {
            cbxDataSeries.Enabled = flag;
            txtSeriesName.Enabled = flag;
            nudSeriesIndex.Enabled = flag;
            btnWeighting.Enabled = flag;
            btnRemoveSeries.Enabled = flag;
            btnCopySeries.Enabled = flag;
            dgvData.Enabled = flag;
        }

        /// <summary>
        /// Any edited cell in dgvColumns counts as a format change, whatever its column: title,
        /// format or weight.
        /// </summary>
        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ready) return;
            UpdateFormats();
            changeformat = true;
        }

        /// <summary>
        /// Runs from GetFormats, so it fires at the next save after a format edit: OK, switching
        /// series, plotting, or finishing a cell edit.
        /// </summary>
        public void UpdateFormatSeries(EVRALIX.EFDC.BoundaryConditions.EFDC_DataSeries series)
        {
            if (changeformat)
            {
                if (DialogService.Show("Apply current data series format for all data series?",
                    "Change data series format", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    foreach (EFDC_DataSeries s in m_data)
                    {
                        // The time format and precision and all layer formats are copied. Titles
                        // and weights stay with each series.
                        s.TimeFormat = series.TimeFormat;
                        s.TimePrec = series.TimePrec;
                        // Each series gets its own copy of the format array. Later edits to one
                        // series then do not change the others through a shared reference.
                        s.Formats = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(series.Formats);
                    }
                }
                // The flag is cleared whether or not the user agreed, so the question is asked
                // once per format change.
                changeformat = false;
            }
        }

        /// <summary>
        /// Each finished cell edit writes the whole grid back into the series. This also runs the
        /// format check and can raise the apply-to-all question.
        /// </summary>
        private void dgvData_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GetData(m_active);
        }

        /// <summary>
        /// Ctrl+U restores the snapshot, Ctrl+F highlights cells equal to a number and Ctrl+H
        /// replaces them. Matches compare parsed doubles exactly, so searching for 2 finds a cell
        /// holding 2.0.
        /// </summary>
        private void dgvData_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.U)
            {
                if (DialogService.Show(EVRALIX.EFDC.Constants.SeriesUndoResetConfirmation, EE_Config.ApplicationName(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    // The table's rows are replaced by the snapshot's rows, so rows inserted or
                    // deleted since loading are undone as well.
                    m_table.Clear();
                    foreach (DataRow originalRow in dtOriginalSeries.Rows)
                    {
                        // ImportRow copies each snapshot row into m_table, and the Total
                        // expression recomputes for the restored rows.
                        m_table.ImportRow(originalRow);
                    }
                    txtTotal.Text = m_table.Rows.Count.ToString();
                }
            }
            if (e.Control && e.KeyCode == Keys.F)
            {
                frmDataSearch frm = new frmDataSearch();
                bool recordFound = false;
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double strval = 0d;
                    // Search text that does not parse becomes 0, and the search then matches cells
                    // whose value is 0.
                    double.TryParse(frm.strFind, out strval);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double strdgval = 0d;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out strdgval);
                                if (strdgval == strval)
                                {
                                    recordFound = true;
                                    // The colours are set on each cell's style, which lasts until
                                    // ShowValues rebuilds the grid.
                                    dgvData.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    dgvData.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    // The break leaves only the inner loop, so the search marks at
                                    // most one matching cell per row.
                                    break;
                                }
                            }
                        }
                    }

                    if (!recordFound)
                    {
                        SystemHelpers.DialogService.Show(Constants.StringNotFound, EE_Config.ApplicationName());                        
                    }
                }
            }
            if (e.Control && e.KeyCode == Keys.H)
            {
                frmDataSearch frm = new frmDataSearch();
                Utilities.SetControlCenter(m_parent, frm);
                if (frm.ShowDialog(m_parent) == DialogResult.OK)
                {
                    double strval = 0d;
                    // Same parsing as Ctrl+F: find text that does not parse searches for 0.
                    double.TryParse(frm.strFind, out strval);
                    for (int i = 0; i < dgvData.Rows.Count; i++)
                    {
                        for (int j = 0; j < dgvData.ColumnCount; j++)
                        {
                            if (dgvData.Rows[i].Cells[j].Value != null)
                            {
                                double strdgval = 0d;
                                double.TryParse(dgvData.Rows[i].Cells[j].Value.ToString(), out strdgval);
                                if (strdgval == strval)
                                {
                                    // The replacement text from the search dialog is written
                                    // straight into the cell.
                                    dgvData.Rows[i].Cells[j].Value = frm.strReplace;
                                    // Without replaceAll, only the first match in each row is
                                    // replaced. The outer loop still moves on to every row.
                                    if (!frm.replaceAll)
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
}
