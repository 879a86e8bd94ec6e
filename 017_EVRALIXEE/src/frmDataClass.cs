/*
 * Edits a list of ConcentrationDataSeries in a Windows Forms dialog. BindData copies the caller's
 * list into m_data, picks the active series and class, and ShowData fills the values grid, the
 * column-format grid and the header text from that series. GetData writes the grids back into a
 * series and can copy the edited formats to every series in m_data. The fields m_class, ColCnt and
 * m_table are set while a series is displayed and read again when it is written back, so a series
 * must be shown with ShowData before GetData is called for it. Series that are too large to clone
 * are not copied, so edits to them land on the caller's own objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EE;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using Sentry;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using System.Linq;
using EVRALIX.Common.Enums;

namespace EVRALIX.EE
{
    public partial class frmDataClass : frmBase
    {
        /// <summary>
        /// Form that opened this dialog; the constructor stores it and no shown code reads it.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Series kind the dialog was opened for; it picks the column naming in ShowValues and the
        /// class lookup in GetWQParID.
        /// </summary>
        protected DataSeriesType m_type;
        /// <summary>
        /// The caller's list as passed to BindData, kept next to the working copy in m_data.
        /// </summary>
        protected object m_origin;
        public List<ConcentrationDataSeries> m_data;
        /// <summary>
        /// Series currently on screen; ShowData sets it, and BindData clears it to null when the
        /// list is empty.
        /// </summary>
        public ConcentrationDataSeries m_active;
        protected int m_index;
        /// <summary>
        /// Backing table of dgvData: column 0 is Time, then ColCnt value columns, then an Average
        /// column in most cases.
        /// </summary>
        protected DataTable m_table;
        protected DataTable m_params;
        /// <summary>
        /// Class index used as the first dimension of series.Values when reading and writing the
        /// grid.
        /// </summary>
        protected int m_class;
        /// <summary>
        /// Cleared while ShowFormats rebuilds dgvColumns and set again afterwards, so code that
        /// checks it can tell that a grid is being rebuilt.
        /// </summary>
        protected bool m_ready;
        protected int m_modified;
        protected string Title = "";
        /// <summary>
        /// Class chosen by the caller; -1 means none, otherwise BindData copies it into m_class.
        /// </summary>
        protected int m_iClass = -1;
        protected Parameter m_par;
        protected Units[] m_units;
        private int selectedRowIdx = -1;
        /// <summary>
        /// Number of value columns shown; ShowValues sets it and ShowFormats, GetValues and
        /// GetFormats loop over it.
        /// </summary>
        private int ColCnt;
        protected int ClsOpt = 2;
        private bool isSerialTotalOrNameChanged; // when series total or name changed
        public bool SeriesTotalOrNameChanged => isSerialTotalOrNameChanged; // check if total series or name changed

        private bool isAllClasses; //flag to edit all classes
        protected bool[] Series;
        protected bool[] layers;
        protected int lyrOpt;
        protected bool changeformat;
        /// <summary>
        /// When 1 and the series kind is WaterQuality, the value grid shows a single column named
        /// after the selected class and has no Average column.
        /// </summary>
        public int IWQPSL;

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private ComboBox cbxClass;
        private Label label2;
        private Label label1;
        private CheckBox chkWeighting;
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
        private ComboBox cbxDataSeries;
        private ToolStripButton btnSmooth;
        private ToolStripSeparator toolStripSeparator4;
        private TextBox txtSeriesCount;
        private Label label3;
        private NumericUpDown nudSeriesIndex;
        private Label label5;
        private Button btnRemoveSeries;
        private Button btnAddSeries;
        private TextBox txtSeriesName;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtTotal;
        private TabPage tabParameter;
        private DataGridView dgvParam;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private TabPage tabGeneral;
        private Panel panel4;
        private TextBox tbxHeader;
        private TabPage tabColumns;
        private DataGridView dgvColumns;
        private TabPage tabData;
        private DataGridView dgvData;
        private TabControl tabControl1;
        private Panel panel2;
        private ToolStripDropDownButton btnPlot;
        private ToolStripMenuItem btnCurrentView;
        private ToolStripMenuItem btnViewOptions;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private CheckBox chkViewAllLayer;
        private ToolStripButton btnImport;
        private NumericUpDown nudClassIndex;
        private ToolStripDropDownButton btnDelete;
        private ToolStripMenuItem deleteSelectedRowsToolStripMenuItem;
        private ToolStripMenuItem deleteAllRowsToolStripMenuItem;
        private Button btnCopySeries;
        private ToolTip toolTip1;
        private ToolStripDropDownButton btnInsert;
        private ToolStripMenuItem insertBlankRowToolStripMenuItem;
        private ToolStripMenuItem insertRowToolStripMenuItem;
        private ToolStripMenuItem insertMultipleRowsToolStripMenuItem;

        public frmDataClass(Form parent, Model model, DataSeriesType type, Units unit = null, int iClass = -1)
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_type = type;
            m_iClass = iClass;
            m_par = EFDC_DataSeries.SeriesQuantity(m_model, m_type, ref Title, ref m_units);
            Load += frm_Load;
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }
        public void AddControls()
        {
            try
            {
                Graphics g = CreateGraphics();
                int iSize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(iSize, iSize);
                toolStrip1.Height = iSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }
        }
        private void ResizeDataGridColumn()
        {
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParam.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }
        #region Operations
        /// <summary>
        /// Text of the header box; ShowData replaces it with the model's header text for the series
        /// kind.
        /// </summary>
        public string Header
        {
            get => tbxHeader.Text; set => tbxHeader.Text = value;
        }

        public void BindData<T>(List<T> data, int serId = 0) where T : ConcentrationDataSeries
        {
            if (data == null)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            m_origin = data;
            // m_data holds copies, so edits do not reach the caller's list until they are copied
            // back, except for series too large to clone.
            CopyData(data, ref m_data);
            // An out-of-range serId falls back to the first series; for example, serId 5 with 3
            // series gives m_index 0. The bound check uses the source count, and null entries are
            // dropped by CopyData, so the next line checks again against m_data.
            m_index = (serId < 0 || serId >= data.Count) ? 0 : serId;
            if (m_index < m_data.Count)
            {
                m_active = m_data[m_index];
            }

            BindDataToCbxClass();
            // A class passed to the constructor takes priority over the one already in m_class.
            if (m_iClass != -1)
                m_class = m_iClass;
            if (cbxClass.Items.Count > 0)
            {
                // The class is selected only when its index fits within the combo items; otherwise
                // the combo keeps its current selection.
                if (m_class < cbxClass.Items.Count)
                {
                    cbxClass.SelectedValue = m_class;
                }
            }

            cbxDataSeries.DataSource = m_data;
            nudSeriesIndex.Maximum = m_data.Count;
            if (m_data.Count > 0)
            {
                cbxDataSeries.SelectedItem = m_active;
                chkWeighting.Checked = m_active.IsWeighting;
                // The series index control is 1-based, while the combo and m_data are 0-based.
                nudSeriesIndex.Value = cbxDataSeries.SelectedIndex + 1;
                ShowData(m_active);
                // serId -1 means no series was requested; m_index is 0 then, and the control shows
                // 1.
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

                btnImport.Enabled = true;
                btnExport.Enabled = true;
            }
            else
            {
                // With no series the grid and name are cleared, and import and export are turned
                // off because there is nothing to read or write.
                nudSeriesIndex.Value = 0;
                nudSeriesIndex.Maximum = 0;
                txtSeriesName.Text = string.Empty;
                dgvData.DataSource = null;
                dgvData.Refresh();
                m_active = null;
                btnImport.Enabled = false;
                btnExport.Enabled = false;
            }

            // Maximum is set before Value is assigned, because NumericUpDown rejects values above
            // it. When the list is empty, both are 0.
            nudSeriesIndex.Maximum = m_data.Count;
            txtSeriesCount.Text = m_data.Count.ToString();

            // Marks the dialog as filled so code that checks m_ready can react to edits.
            m_ready = true;

            Cursor.Current = Cursors.Default;
        }

        public void CopyDataWQ(List<ConcentrationDataSeries> source, ref List<WaterQualityDataSeries> dest)
        {
            int id = 0;
            dest = new List<WaterQualityDataSeries>();
            foreach (ConcentrationDataSeries cls in source)
            {
                if (cls != null)
                {
                    WaterQualityDataSeries wq = new WaterQualityDataSeries(cls.ColCnt, cls.ClassCnt, ++id);
                    // The expected file size for the series kind decides whether a full clone is
                    // made.
                    float iFileMB = EE_BoundaryDataEdit.GetTimeSeriesFileSize((Model)m_model, cls.Type);

                    try
                    {
                        //only clone data series when expected file size is below the maximum time series file size
                        if (iFileMB < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                            wq.CloneSeries(cls);
                        else
                            wq = cls as WaterQualityDataSeries;
                    }
                    catch
                    {
                        // When cloning fails, the source object is reused instead.
                        wq = cls as WaterQualityDataSeries;
                    }

                    dest.Add(wq);
                }
            }
        }

        public void CopyData<T>(List<T> source, ref List<ConcentrationDataSeries> dest) where T : ConcentrationDataSeries
        {
            dest = new List<ConcentrationDataSeries>();
            foreach (T s in source)
            {
                if (s != null)
                {
                    ConcentrationDataSeries cls = new ConcentrationDataSeries(
                        s.Type, s.ColCnt, s.ClassCnt, 0);
                    // Series whose expected time-series file size reaches
                    // CommonLib.MAX_TIME_SERIES_FILE_SIZE are not cloned, so the same object is
                    // shared by source and dest.
                    float iFileMB = EE_BoundaryDataEdit.GetTimeSeriesFileSize(m_model, s.Type);

                    try
                    {
                        //only clone data series when expected file size is below the maximum time series file size
                        if (iFileMB < CommonLib.MAX_TIME_SERIES_FILE_SIZE)
                        { cls.CloneSeries(s); }
                        else
                        { cls = s; }
                    }
                    catch
                    {
                        // If cloning throws, the source object itself goes into dest, so edits to
                        // it reach the caller's series directly.
                        cls = s;
                    }

                    dest.Add(cls);
                }
            }
        }


        public void ShowData(ConcentrationDataSeries series)
        {
            if (series == null)
            {
                return;
            }


            m_active = series;
            // m_class must be read before ShowValues, because ShowValues picks values by class
            // index and sets ColCnt, which ShowFormats then uses to size dgvColumns.
            m_class = GetClassIdx();
            ShowValues(series);
            ShowFormats(series);
            ShowParameters(series);
            // The header always comes from the model and the series kind, replacing any text typed
            // earlier.
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, series.Type, InputFormat.FMT_UNFORMATTED);
            UpdateFormats();

            txtSeriesName.Text = m_active.Name;
        }

        /// <summary>
        /// Gets the user selected data for edit in dialog
        /// </summary>
        public bool GetData(ConcentrationDataSeries series)
        {
            if (series == null)
            {
                return false;
            }

            // Invalid formats stop the write-back before anything is changed in the series.
            if (!EE_BoundaryDataEdit.CheckFormats(dgvColumns))
            {
                return false;
            }

            if (series != null)
            {
                series.IsWeighting = chkWeighting.Checked;
            }

            // Values come first because GetValues also sets RowCnt and Name, then GetFormats may
            // copy the formats to all series.
            GetValues(series);
            GetFormats(series);
            GetParameters(series);

            return true;
        }

        private int GetClassIdx()
        {
            try
            {
                return cbxClass.Visible && (cbxClass.SelectedItem != null) ? ((KeyValuePair<int, string>)cbxClass.SelectedItem).Key : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private string GetWQParID()
        {
            string sWQ = "";
            if (m_type == DataSeriesType.WaterQuality)
            {
                PhytoplanktonModule phyto = m_model.PhytoModule;
                ZooplanktonModule zoop = m_model.ZoopModule;
                int m1 = 19;
                int i1;
                int m2;
                i1 = m_class - m1;
                m2 = phyto.Classes.Count - 1;

                if (i1 < 0)
                {
                    Parameters WQPar = Parameters.STMPA + m_class;
                    if (m_class == 18)
                        WQPar = Parameters.SALGAE;
                    sWQ = WQPar.ToString();
                }
                else if (phyto != null && m_class >= m1 && ((double)i1).IsBetween(0, m2))
                {
                    for (int i = 0; i < phyto.Classes.Count; i++)
                    {
                        // An inactive class yields no label, so sWQ stays empty.
                        if (phyto.Classes[i].IsActive && i == i1)
                        {
                            sWQ = $"Algae_{(i + 1)}";
                            break;
                        }
                    }

                }
                else
                {
                    m1 = m1 + phyto.Classes.Count;
                    i1 = m_class - m1;
                    m2 = zoop.Classes.Count - 1;
                    if (zoop != null && m_class >= m1 && ((double)i1).IsBetween(0, m2))
                    {
                        for (int i = 0; i < zoop.NZOOP; i++)
                        {
                            if (zoop.Classes[i].IsActive && i == i1)
                            {
                                sWQ = $"Zoo_{(i + 1)}";
                                break;
                            }
                        }
                    }
                }

            }

            return sWQ;
        }

        public void ShowValues(ConcentrationDataSeries series)
        {
            if (series == null)
            {
                return;
            }

            txtSeriesName.Text = series.Name;
            // A new table is built on each call, replacing the one GetValues reads from.
            m_table = new DataTable();
            m_table.Columns.Add("Time", typeof(double));
            string totalFormulat = string.Empty;
            var sWQ = "";
            if (m_active != null)
            {
                // In the single-column water-quality layout, the only value column is named after
                // the selected class.
                if (m_active.Type == DataSeriesType.WaterQuality && IWQPSL == 1)
                {
                    ColCnt = 1;
                    sWQ = GetWQParID();
                }
                else
                {
                    ColCnt = m_active.ColCnt;
                }
            }

            for (int i = 1; i <= ColCnt; i++)
            {
                if (m_type == DataSeriesType.WaterQuality)
                {
                    if (IWQPSL == 1)
                    {
                        m_table.Columns.Add(sWQ, typeof(float));
                    }
                    else
                    {
                        sWQ = $"Layer_{(i)}";
                        m_table.Columns.Add(sWQ, typeof(float));
                    }
                }
                else
                {
                    sWQ = $"Col{i}";
                    m_table.Columns.Add(sWQ, typeof(float));
                }
                // Builds the Average expression from the column names; with three generic columns
                // it reads Col1+Col2+Col3.
                totalFormulat += (string.IsNullOrEmpty(totalFormulat) ? "" : "+") + sWQ;
            }

            // Every kind except Gate divides the sum by the column count, so (Col1+Col2+Col3)/3 is
            // a true average. For Gate the Average column holds the plain sum.
            if (m_type != DataSeriesType.Gate) { totalFormulat = "(" + totalFormulat + ")/" + ColCnt; }

            if (!(m_type == DataSeriesType.WaterQuality && IWQPSL == 1))
                m_table.Columns.Add("Average", typeof(float), totalFormulat);

            for (int i = 0; i < series.RowCnt; i++)
            {
                DataRow row = m_table.NewRow();
                // Time is written as text formatted with TimeFormat; the column is typed double,
                // so the value is stored at that format's precision.
                row[0] = series.Times[i].ToString(series.TimeFormat);
                for (int j = 1; j <= ColCnt; j++)
                {
                    // A class index beyond the first dimension of Values leaves the value cells
                    // empty.
                    if (m_class < series.Values.GetLength(0))
                    {
                        row[j] = series.Values[m_class, i, j - 1];
                    }
                }

                m_table.Rows.Add(row);
            }

            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvData.DataSource = m_table;
            int iTotalW = 0;
            DataGridViewCellStyle cellStyle = dgvColumns.ColumnHeadersDefaultCellStyle;
            int iEColW = Int32.MinValue;
            for (int i = 0; i < dgvData.ColumnCount; i++)
            {
                // Each column is at least 100 pixels wide, or as wide as its header text if that
                // is wider.
                iTotalW = Math.Max(100, CustomDraw.GetTextWidth(dgvData.Columns[i].HeaderText, cellStyle));
                dgvData.Columns[i].Width = iTotalW;
                // Only the columns between Time and the last grid column map to series formats,
                // with grid column i using Formats[i - 1].
                if (i > 0 && i < dgvData.ColumnCount - 1)
                {
                    // A format with an E after its first character gets 20 extra pixels, since
                    // exponent notation needs more room.
                    if (series.Formats[i - 1].ToUpper().ToUpper().IndexOf('E') > 0)
                    {
                        dgvData.Columns[i].Width += 20;
                    }
                    iEColW = Math.Max(iEColW, dgvData.Columns[i].Width);
                }
                dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            if (iEColW != Int32.MinValue)
            {
                // The last column takes the width of the widest value column.
                dgvData.Columns[dgvData.ColumnCount - 1].Width = iEColW;
            }

            txtTotal.Text = m_table.Rows.Count.ToString();
        }

        public void GetValues(ConcentrationDataSeries series)
        {
            if (series == null || m_table == null)
            {
                return;
            }

            // RowCnt follows the table, so rows added or deleted in the grid change the length of
            // the series.
            int iRow = m_table.Rows.Count;
            series.RowCnt = iRow;
            series.Name = txtSeriesName.Text.Trim();

            try
            {
                // In all-classes mode, the row holding the current cell is the one whose values
                // are rebuilt for the other classes.
                int current = dgvData.CurrentCell != null ? dgvData.CurrentCell.RowIndex : -1;

                for (int i = 0; i < iRow; i++)
                {
                    // Rows with an empty time cell are skipped, so the series keeps its old time
                    // and values at that index. An empty value cell also keeps the old value.
                    if (m_table.Rows[i][0].ToString() != "")
                    {
                        series.Times[i] = (double)m_table.Rows[i][0];
                        for (int j = 0; j < ColCnt; j++)
                        {
                            if (m_table.Rows[i][j + 1].ToString() != "")
                            {
                                if (isAllClasses)
                                {
                                    for (int c = 0; c < series.ClassCnt; c++)
                                    {
                                        // The selected class takes the typed value, while every
                                        // other class at the current row is derived from its
                                        // neighbours.
                                        if (c == m_class)
                                        {
                                            series.Values[c, i, j] = (float)m_table.Rows[i][j + 1];
                                        }
                                        else if (current >= 0 && iRow > 1)
                                        {
                                            if (current == 0)
                                            {
                                                // This reads row current + 1, which exists because
                                                // a series holding a single row has no neighbours
                                                // and is not interpolated.
                                                series.Values[c, current, j] = series.Values[c, (current + 1), j];
                                            }
                                            else if (current == iRow - 1)
                                            {
                                                // On the last row the value is copied from the row
                                                // before it.
                                                series.Values[c, current, j] = series.Values[c, (current - 1), j];
                                            }
                                            else
                                            {
                                                // In the middle, the value is the mean of the two
                                                // neighbours; for example, 4 above and 6 below give
                                                // 5.
                                                series.Values[c, current, j] = (series.Values[c, (current - 1), j] + series.Values[c, (current + 1), j]) / 2;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    series.Values[m_class, i, j] = (float)m_table.Rows[i][j + 1];
                                }
                            }
                        }
                    }
                }
                if (isAllClasses)
                {
                    // All-classes mode lasts for one write-back only.
                    isAllClasses = false;
                }
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }
        }

        public void ShowFormats(ConcentrationDataSeries series)
        {
            if (series == null)
            {
                return;
            }

            dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
            // Row 0 describes the Time column and rows 1 to ColCnt describe the value columns, so
            // ColCnt must already be set by ShowValues.
            dgvColumns.RowCount = ColCnt + 1;
            m_ready = false;

            DataGridViewCellStyle cellStyle = dgvColumns.ColumnHeadersDefaultCellStyle;

            int iTotalW = Math.Max(200, CustomDraw.GetTextWidth("Title", cellStyle));
            // A fourth Weight column is added only for weighted series.
            dgvColumns.ColumnCount = 3 + (series.IsWeighting ? 1 : 0);
            dgvColumns.Columns[0].HeaderText = "Title";
            dgvColumns.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[0].Width = iTotalW;
            dgvColumns.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumns.Columns[1].HeaderText = "Units";
            dgvColumns.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[1].Width = Math.Max(120, CustomDraw.GetTextWidth("Units", cellStyle));
            dgvColumns.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvColumns.Columns[1].ReadOnly = true;
            dgvColumns.Columns[2].HeaderText = "Format";
            dgvColumns.Columns[2].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgvColumns.Columns[2].Width = Math.Max(120, CustomDraw.GetTextWidth("Format", cellStyle));
            dgvColumns.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
            if (series.IsWeighting)
            {
                dgvColumns.Columns[3].HeaderText = "Weight";
                dgvColumns.Columns[3].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgvColumns.Columns[3].Width = Math.Max(120, CustomDraw.GetTextWidth("Weight", cellStyle));
                dgvColumns.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                // The Time row always has a fixed, read-only weight of 1.
                dgvColumns.Rows[0].Cells[3].Value = "1";
                dgvColumns.Columns[3].ReadOnly = true;
            }

            dgvColumns.Rows[0].HeaderCell.Value = "1";
            dgvColumns.Rows[0].Cells[0].Value = series.TimeTitle;
            dgvColumns.Rows[0].Cells[1].Value = "days";
            dgvColumns.Rows[0].Cells[2].Value = series.TimeFormat;
            var sWQ = GetWQParID();
            for (int i = 0; i < ColCnt; i++)
            {
                // Row headers count from 1 for Time, so value column i is labelled i + 2.
                dgvColumns.Rows[i + 1].HeaderCell.Value = string.Format("{0}", (i + 2));
                if (m_type == DataSeriesType.WaterQuality && IWQPSL == 1)
                {
                    dgvColumns.Rows[i + 1].Cells[0].Value = sWQ;
                }
                else
                {
                    dgvColumns.Rows[i + 1].Cells[0].Value = series.Columns[i];
                }

                if (m_type == DataSeriesType.WaterQuality)
                {
                    // For class index 17 the Units cell shows MPN/100mL instead of the unit stored
                    // in the series.
                    dgvColumns.Rows[i + 1].Cells[1].Value = m_class == 17 ? "MPN/100mL" : series.Units[i];
                }
                else
                {
                    dgvColumns.Rows[i + 1].Cells[1].Value = series.Units[i];
                }
                dgvColumns.Rows[i + 1].Cells[2].Value = series.Formats[i];
                if (series.IsWeighting && series.Weights != null)
                {
                    // Weights shorter than ColCnt leave the remaining Weight cells empty. Weights
                    // are shown with three decimals.
                    if (i < series.Weights.Length)
                    {
                        dgvColumns.Rows[i + 1].Cells[3].Value = string.Format("{0:F3}", series.Weights[i]);
                    }
                }
            }

            dgvColumns.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;
            dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_ready = true;
        }

        /// <summary>
        /// When the formats were changed, copies the time format, time precision and column formats
        /// of the given series to all series
        /// </summary>
        public void UpdateFormatSeries(EFDC_DataSeries series)
        {
            // Runs only while changeformat is set, then clears it, so each format change is spread
            // once. Each series receives its own deep copy of the format array, not a shared
            // reference.
            if (changeformat)
            {
                foreach (ConcentrationDataSeries code in m_data)
                {
                    EFDC_DataSeries es = code;
                    es.TimeFormat = series.TimeFormat;
                    es.TimePrec = series.TimePrec;
                    es.Formats = series.Formats.DeepClone();
                }

                changeformat = false;
            }
        }

        public void GetFormats(ConcentrationDataSeries series)
        {
            if (series == null)
            {
                return;
            }

            // A weighted series with no weights gets a zeroed array sized to ColCnt before the
            // grid values are read into it.
            if (series.IsWeighting && series.Weights == null)
            {
                series.Weights = new double[ColCnt];
            }

            if (dgvColumns.Rows.Count > 0)
            {
                // The cells are cast to string, so an empty cell sets the title or format to null.
                series.TimeTitle = (string)dgvColumns.Rows[0].Cells[0].Value;
                series.TimeFormat = (string)dgvColumns.Rows[0].Cells[2].Value;
            }
            try
            {
                for (int i = 0; i < ColCnt; i++)
                {
                    // Grid row i + 1 maps to series column i, matching the layout built by
                    // ShowFormats.
                    series.Columns[i] = (string)dgvColumns.Rows[i + 1].Cells[0].Value;
                    series.Formats[i] = (string)dgvColumns.Rows[i + 1].Cells[2].Value;
                    if (series.IsWeighting && dgvColumns.Rows[i + 1].Cells[3].Value != null)
                    {
                        // Weight text that does not parse sets the weight to 0.
                        double.TryParse(dgvColumns.Rows[i + 1].Cells[3].Value?.ToString() ?? "0", out series.Weights[i]);
                    }
                }
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }

            // Runs even when the loop above failed, so formats are spread to all series as far as
            // they were read.
            UpdateFormatSeries(series);
        }
        #endregion
    }
}
