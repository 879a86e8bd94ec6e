/*
 * Shows lookup-table data series in a dialog for viewing and editing. A combo box lists the
 * series, and picking one fills a data grid from the series' HU, HD and QCTL arrays, a parameter
 * grid with station coordinates, time scale and time offset, and a header text box. ShowValues is
 * the central refresh: it stores the series in m_series, sets the layer spinner's range, then
 * calls BindGrid and ShowValueParam. BindToDataSeriesComboBox has to fill the combo box before
 * selection events can show anything, because those events look up lstDataSeries by combo index.
 * OK writes the parameter grid back into the current series and closes with DialogResult.OK. The
 * editing toolbar works on dgvData only while the first tab is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using System.Data;
using Sentry;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.Graphics;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    using System.Drawing;
    using HtmlAgilityPack;
    using EVRALIX.Common.Mapping;

    public class frmDataStruct : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// Series currently drawn in dgvData; BindGrid reads it, so it must be set before anything
        /// triggers a redraw.
        /// </summary>
        private LookupTableDataSeries m_series;
        /// <summary>
        /// Kept in the same order as the items in cbxDataSeries, so a combo index is also an index
        /// into this list.
        /// </summary>
        private List<LookupTableDataSeries> lstDataSeries;
        /// <summary>
        /// Series whose station and time values are shown in dgvParam.
        /// </summary>
        private DataSeries m_series_param;
        private IceModule m_icemodel;

        /// <summary>
        /// Fills dgvParam with six fixed rows: longitude, latitude, X, Y, time scale and time
        /// offset. GetParameters reads the values back by these row positions, so the order of rows
        /// here and there must match. A null series returns at once and leaves the grid unchanged.
        /// </summary>
        public void ShowValueParam(DataSeries series)
        {
            if (series == null) return;
            m_series_param = series;

            // Show values
            dgvParam.RowCount = 6;
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvParam.Rows[0].Cells[0].Value = "Longitude (deg.)";
            dgvParam.Rows[0].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(m_series_param.Station.Longitude);
            dgvParam.Rows[0].Cells[1].ToolTipText = "Longitude of the location in decimal degrees";
            dgvParam.Rows[1].Cells[0].Value = "Latitude (deg.)";
            dgvParam.Rows[1].Cells[1].Value = GeoreferencedCoordinateText.FormatGeographic(m_series_param.Station.Latitude);
            dgvParam.Rows[1].Cells[1].ToolTipText = "Latitude of the location in decimal degrees";
            dgvParam.Rows[2].Cells[0].Value = "X (m)";
            // X and Y are nullable, so a missing coordinate is shown as 0 in the length format.
            dgvParam.Rows[2].Cells[1].Value = m_series_param.Station.X.GetValueOrDefault().ToString(Settings.LengthFormat);
            dgvParam.Rows[2].Cells[1].ToolTipText = "UTM X coordinate in meters";
            dgvParam.Rows[3].Cells[0].Value = "Y (m)";
            dgvParam.Rows[3].Cells[1].Value = m_series_param.Station.Y.GetValueOrDefault().ToString(Settings.LengthFormat);
            dgvParam.Rows[3].Cells[1].ToolTipText = "UTM Y coordinate in meters";
            dgvParam.Rows[4].Cells[0].Value = "Time Scale (sec.)";
            dgvParam.Rows[4].Cells[1].Value = m_series_param.TimeScale.ToString(Settings.TimeFormat);
            dgvParam.Rows[4].Cells[1].ToolTipText = "Scale factor for time conversion to seconds";
            dgvParam.Rows[5].Cells[0].Value = "Time Offset (sec.)";
            dgvParam.Rows[5].Cells[1].Value = m_series_param.TimeOffset.ToString(Settings.TimeFormat);
            dgvParam.Rows[5].Cells[1].ToolTipText = "Time offset in seconds";
            // Row headers are numbered from 1, so the time offset row shows as 6.
            for (int i = 0; i < dgvParam.RowCount; i++)
            {
                dgvParam.Rows[i].HeaderCell.Value = string.Format("{0}", (i + 1));
            }
        }

        /// <summary>
        /// Gets the parameter.
        /// </summary>
        /// <param name="series">The series.</param>
        private void GetParameters(DataSeries series)
        {
            // Rebuilds the station from rows 0 to 3. The helper receives the current station, all
            // four coordinate texts, the length format and the model's horizontal UTM zone, and
            // its result replaces series.Station.
            series.Station = GeoreferencedCoordinateText.ApplyEdits(
                series.Station,
                dgvParam.Rows[0].Cells[1].Value?.ToString(),
                dgvParam.Rows[1].Cells[1].Value?.ToString(),
                dgvParam.Rows[2].Cells[1].Value?.ToString(),
                dgvParam.Rows[3].Cells[1].Value?.ToString(),
                Settings.LengthFormat,
                m_model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
            // An empty cell (null value) is parsed as the text "0" rather than skipped; the
            // current TimeScale is passed as the second argument of the parser.
            series.TimeScale = Parse.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale, "");
            series.TimeOffset = Parse.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset, "");
        }

        /// <summary>
        /// Binds to data series combo box.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DataSeriesTemp">The data series temp.</param>
        /// <param name="selectedDataSeries">The selected data series.</param>
        public void BindToDataSeriesComboBox<T>(List<T> DataSeriesTemp, T selectedDataSeries) where T : LookupTableDataSeries
        {
            // Adds one combo item and one list entry per series, using Name as both the display
            // text and the value. Nothing is cleared first, so a second call appends duplicates,
            // but the two lists stay aligned.
            foreach (LookupTableDataSeries lstItem in DataSeriesTemp)
            {
                ComboboxItem item = new ComboboxItem();
                item.Text = lstItem.Name;
                item.Value = lstItem.Name;
                cbxDataSeries.Items.Add(item);

                lstDataSeries.Add(lstItem);
            }

            // Setting Text to a name that matches an item selects that item, which raises
            // SelectedIndexChanged and so shows that series.
            cbxDataSeries.Text = selectedDataSeries.Name;
        }

        private int m_pagesize = 20;
        /// <summary>
        /// Bold font for the row and column headers of the two-dimensional layout in BindGrid.
        /// </summary>
        private Font m_font = new Font("Tahoma", 9.75F, FontStyle.Bold);

        /// <summary>
        /// Initializes a new instance of the <see cref="frmDataStruct"/> class.
        /// </summary>
        public frmDataStruct(Form parent, Model model)
        {
            InitializeComponent();
            // Pairs each toolbar button with the name of its icon.
            Icons.Bind(this,
                (btnCopy, "copy"),
                (btnPaste, "paste"),
                (btnSubtract, "subtract"),
                (btnMult, "operator-multiply"),
                (btnDiv, "operator-divide"),
                (btnAssign, "operator-equals"),
                (btnPlot, "plot"),
                (btnImport, "import"),
                (btnExport, "export"),
                (btnAdd, "add")
                );
            // The row buttons also get a colour palette: positive for inserting and destructive
            // for deleting.
            Icons.Bind(this,
                (btnInsert, "add-row", IconPalette.Positive),
                (btnDelete, "delete", IconPalette.Destructive)
                );
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            m_model = model;

            lstDataSeries = new List<LookupTableDataSeries>();
            // Runs AddControls on Load. The designer also wires frm_HydraulicStructure_Load, and
            // both handlers run.
            this.Load += frm_Load;
        }

        private void frm_Load(object sender, EventArgs e)
        {
            AddControls();
        }

        public void AddControls()
        {
            try
            {
                CreateGraphics();
                // Sizes toolbar icons from the font height. For example, with a FontHeight of 16
                // and a vertical margin of 2, (int)(16 * 1.5) - 2 = 22 px icons, and the strip
                // height is then 22 plus the top and bottom margins.
                int imgSize = (int)(FontHeight * 1.5) - toolStrip1.Margin.Vertical;
                toolStrip1.ImageScalingSize = new Size(imgSize, imgSize);
                // Runs after the new ImageScalingSize is set, before the strip height is adjusted.
                Icons.Refresh(this);
                toolStrip1.Height = imgSize + toolStrip1.Margin.Top + toolStrip1.Margin.Bottom;
                toolStrip1.AutoSize = true;
            }
            catch (Exception ex)
            {
                // A failure is only reported; the form still opens with the designer's 20 px
                // toolbar icons.
                SentrySdk.CaptureException(ex);
            }
        }

        private void ResizeDataGridColumn()
        {
            dgvData.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvColumns.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvParam.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Gets or sets the file header text.
        /// </summary>
        /// <value>
        /// The file header text.
        /// </value>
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

        /// <summary>
        /// Shows the values.
        /// </summary>
        /// <param name="series">The series.</param>
        public void ShowValues(LookupTableDataSeries series)
        {
            // A null series returns early and keeps whatever was displayed before.
            if (series == null) return;
            Cursor.Current = Cursors.WaitCursor;

            // Assigned before the spinner is changed, because changing the spinner can raise
            // ValueChanged, and that handler calls BindGrid, which reads m_series.
            m_series = series;

            cbxDataSeries.SelectedValue = m_series.Name;
            // Shows the 1-based position of the current combo selection; with no selection,
            // SelectedIndex -1 shows 0.
            txtSeriesIndexSearch.Text = string.Format("{0}", (cbxDataSeries.SelectedIndex + 1));

            // Raising Minimum to 1 also lifts a spinner value of 0 to 1, which raises ValueChanged
            // and redraws the grid before the BindGrid call below.
            this.spnLayers.Minimum = 1;
            this.spnLayers.Maximum = m_series.LyrCnt;
            this.spnLayers.Increment = 1;
            this.spnLayers.Enabled = false;

            BindGrid(this.chkAllLayer.Checked, (int)spnLayers.Value);

            ShowValueParam(m_series);
        }

        /// <summary>
        /// Rebuilds dgvData from m_series. iLayer is 1-based, as the spinner gives it. InType 0 or
        /// 1 gives a list of heads with one flow column per layer. Any other InType gives a table
        /// with HD values across the top, HU values down the side and flows in the cells.
        /// </summary>
        private void BindGrid(bool bAllLayer, int iLayer)
        {
            double value = 0;

            // Unbinds any data source so that ColumnCount and RowCount can be set directly.
            dgvData.DataSource = null;
            if (m_series.InType < 2)  // 0 = elevation 1 = discharge
            {
                // Update Radio buttons
                rdUSOnly.Checked = true;

                if (bAllLayer)
                {
                    // One Head column plus one column per layer. For example, with LyrCnt 3 the
                    // columns are Head, Lay_01, Lay_02 and Lay_03.
                    dgvData.ColumnCount = m_series.LyrCnt + 1;
                }
                else
                {
                    dgvData.ColumnCount = 2;  //Head + Layer
                }

                // Elevation
                dgvData.Columns[0].HeaderText = "Head";  // Head
                dgvData.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;  // Header Align Center
                dgvData.Columns[0].Width = 81;  // Increase field width

                if (bAllLayer)
                {
                    for (int c = 0; c < m_series.LyrCnt; c++)
                    {
                        dgvData.Columns[c + 1].HeaderText = string.Format("Lay_{0:00}", (c + 1));
                        dgvData.Columns[c + 1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;  // Header Align Center
                        dgvData.Columns[c + 1].Width = 64; // Width
                    }
                }
                else
                {
                    // In single-layer mode, the one data column is named after the chosen layer,
                    // such as Lay_02 for a spinner value of 2.
                    dgvData.Columns[1].HeaderText = string.Format("Lay_{0:00}", (iLayer));
                    dgvData.Columns[1].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;  // Header Align Center
                    dgvData.Columns[1].Width = 64; // Width
                }

                foreach (DataGridViewColumn Col in dgvData.Columns)
                {
                    Col.SortMode = DataGridViewColumnSortMode.NotSortable;  // Sorting Diable
                    Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;  // Row Align Right
                }

                //Update rows
                dgvData.RowCount = m_series.RowCnt;
                for (int iRow = 0; iRow < m_series.RowCnt; iRow++)
                {
                    dgvData.Rows[iRow].HeaderCell.Value = string.Format("{0}", (iRow + 1));
                    dgvData.Rows[iRow].Cells[0].Value = string.Format("{0:F3}", (m_series.HU[iRow]));
                    if (bAllLayer)
                    {
                        for (int iCol = 0; iCol < m_series.LyrCnt; iCol++)
                        {
                            // This layout always reads the first entry of QCTL's third index for
                            // each layer and row.
                            dgvData.Rows[iRow].Cells[iCol + 1].Value = string.Format("{0:F3}", (m_series.QCTL[iCol, iRow, 0]));
                        }
                    }
                    else
                    {
                        // Converts the 1-based spinner layer to the array index: layer 2 reads
                        // QCTL[1, row, 0].
                        dgvData.Rows[iRow].Cells[1].Value = string.Format("{0:F3}", (m_series.QCTL[iLayer - 1, iRow, 0]));
                    }
                }
            }
            else
            {
                // Update Radio buttons
                rdUSDS.Checked = true;

                //Streamflow
                dgvData.ColumnHeadersDefaultCellStyle.BackColor = Color.FromKnownColor(KnownColor.Control);
                dgvData.RowHeadersDefaultCellStyle.BackColor = Color.FromKnownColor(KnownColor.Control);

                // Header BackColor and Font styles take effect only when visual styles for headers
                // are off.
                dgvData.EnableHeadersVisualStyles = false;

                // One column per HD value, with the value itself, to 3 decimals, as the column
                // header.
                dgvData.ColumnCount = m_series.HD.Length;
                for (int c = 0; c < m_series.HD.Length; c++)
                {
                    dgvData.Columns[c].HeaderText = string.Format("{0:F3}", (m_series.HD[c]));
                    dgvData.Columns[c].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;  // Header Align Center
                    dgvData.Columns[c].HeaderCell.Style.Font = m_font;  // Font
                    dgvData.Columns[c].Width = 64; // Width
                }

                //Add the remaining headers
                foreach (DataGridViewColumn Col in dgvData.Columns)
                {
                    Col.SortMode = DataGridViewColumnSortMode.NotSortable;  // Sorting Diable
                    Col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;  // Row Align Right
                }

                // Update rows
                dgvData.RowCount = m_series.RowCnt;
                for (int iRow = 0; iRow < m_series.RowCnt; iRow++)
                {
                    // In this layout the row header holds the HU value instead of a row number.
                    dgvData.Rows[iRow].HeaderCell.Value = string.Format("{0:F3}", (m_series.HU[iRow]));
                    dgvData.Rows[iRow].HeaderCell.Style.Font = m_font;  // Font
                    dgvData.Rows[iRow].HeaderCell.Style.BackColor = Color.FromKnownColor(KnownColor.Control);

                    // The fill loop runs over ColCnt while the columns were created from
                    // HD.Length, so it relies on ColCnt not exceeding HD.Length.
                    for (int iCol = 0; iCol < m_series.ColCnt; iCol++)
                    {
                        value = 0;
                        if (bAllLayer)
                        {
                            for (int iLay = 0; iLay < m_series.LyrCnt; iLay++)
                            {
                                // With all layers chosen, each cell shows the sum over the layers.
                                // For example, 0.5 in layer 1 and 1.25 in layer 2 show as 1.750.
                                value = value + m_series.QCTL[iLay, iRow, iCol];
                            }
                        }
                        else
                        {
                            value = m_series.QCTL[iLayer - 1, iRow, iCol];
                        }
                        // Cells hold formatted strings such as "2.500", not numbers.
                        dgvData.Rows[iRow].Cells[iCol].Value = string.Format("{0:F3}", value);
                    }
                }
            }

            // Show number of records
            txtTotal.Text = dgvData.Rows.Count.ToString();
            // File Header
            tbxHeader.Text = EFDC_Data.HeaderText(m_model, m_series.Type);
            Cursor.Current = Cursors.Default;
        }

        private DataTable ConvertIEnumerableToDataTable(IEnumerable dataSource)
        {
            PropertyInfo[] propertyInfos = null;
            DataTable table = new DataTable();

            foreach (var item in dataSource)
            {
                propertyInfos = item.GetType().GetProperties();
                for (int i = 0; i < propertyInfos.Length; i++)
                {
                    table.Columns.Add(propertyInfos[i].Name);
                }
                break;
            }
            foreach (var item in dataSource)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < propertyInfos.Length; i++)
                {
                    object o = item.GetType().InvokeMember(
                                   propertyInfos[i].Name, BindingFlags.GetProperty, null, item, new object[] { });
                    if (o != null)
                        row[i] = o.ToString();

                }
                table.Rows.Add(row);
            }
            return table;

        }

        /// <summary>
        /// Reads the parameter grid into m_series first, so that the ShowValues call redisplays the
        /// parsed values. It then closes with OK. Cancel closes through its DialogResult without
        /// calling GetParameters.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_series == null) return;
            
            // Refresh Data Series Combo box, to update DataGrid and Chart with User Change.
            Cursor.Current = Cursors.WaitCursor;
            GetParameters(m_series);
            cbxDataSeries.SelectedValue = m_series.Name;
            ShowValues(m_series);
            Cursor.Current = Cursors.Default;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the Data Series tab, at index 0, keeps the editing toolbar enabled; the button
            // handlers check the same index.
            toolStrip1.Enabled = tabControl1.SelectedIndex == 0;
        }

        /// <summary>
        /// The designer hides this button. When it is shown, it opens frmDataParam modally, centred
        /// on the parent, for the current series.
        /// </summary>
        private void btnParam_Click(object sender, EventArgs e)
        {
            if (m_series == null) return;

            frmDataParam frmShow = new frmDataParam();
            frmShow.ShowValues(m_series);
            Utilities.SetControlCenter(m_parent, frmShow);
            frmShow.ShowDialog(m_parent);
            // Refresh Data Series Combo box, to update DataGrid and Chart with User Change.
            cbxDataSeries.SelectedValue = m_series.Name;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.CopyToClipboard(dgvData);
            }
        }

        private void btnPaste_Click(object sender, EventArgs e)
        {
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                // Inserts whole rows at the grid selection through the shared grid helper.
                DataGrid.InsertEntireRows(dgvData);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (tabControl1.SelectedIndex == 0)
            {
                // Deletes the whole rows covered by the grid selection through the shared grid
                // helper.
                DataGrid.DeleteEntireRows(dgvData);
            }
        }

        /// <summary>
        /// Handles the Click event of the btnAssign control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            // Five buttons share this handler, and each button's Tag string picks the operator:
            // Assign "1", Add "2", Subtract "3", Multiply "4" and Divide "5".
            DataGrid.MathOperator eOp = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);
            if (tabControl1.SelectedIndex == 0)
            {
                try
                {
                    // The operand comes from the toolbar text box, with 0 passed as the parser's
                    // second argument; the designer starts that box at "0.00".
                    var value = Parse.ParseDblSafe(txbValue.Text, 0, "");
                    DataGrid.MathManipulation(dgvData, eOp, value, m_series.Formats);
                }
                catch (Exception exception)
                {
                    // A failure is reported and swallowed; the grid keeps whatever state the
                    // helper left it in.
                    SentrySdk.CaptureException(exception);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the btnPlot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnPlot_Click(object sender, EventArgs e)
        {
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ticking All Layer locks the spinner; unticking frees it. Either way the grid is redrawn
        /// for the new mode.
        /// </summary>
        private void chkAllLayer_CheckedChanged(object sender, EventArgs e)
        {
            if (chkAllLayer.Checked)
            {
                this.spnLayers.Enabled = false;
            }
            else
            {
                this.spnLayers.Enabled = true;
            }
            BindGrid(this.chkAllLayer.Checked, (int)spnLayers.Value);
        }

        private void spnLayers_ValueChanged(object sender, EventArgs e)
        {
            BindGrid(this.chkAllLayer.Checked, (int)spnLayers.Value);
        }

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on lstDataSeries matching the combo order that BindToDataSeriesComboBox set
            // up.
            ShowValues(lstDataSeries[cbxDataSeries.SelectedIndex]);
        }

        private void frm_HydraulicStructure_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enter jumps to a series by its 1-based number. For example, typing 3 selects index 2,
        /// the third series. Numbers outside both lists are ignored.
        /// </summary>
        private void txtSeriesIndexSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // User typed, change the location on the grid
                int index = Parse.ParseInt(txtSeriesIndexSearch.Text, 1, "") - 1;
                if (index < 0 || index >= cbxDataSeries.Items.Count || index >= lstDataSeries.Count) return;
                // Setting SelectedIndex raises SelectedIndexChanged, which also calls ShowValues.
                cbxDataSeries.SelectedIndex = index;
                ShowValues(lstDataSeries[cbxDataSeries.SelectedIndex]);
            }
        }

        private void dgvData_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Negative indexes mean header cells, which get no tooltip.
            if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
            {
                e.ToolTipText = "Press Ctrl+U to undo Current-Edits, Ctrl+F to Find, Ctrl+H to Replace";
            }
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            // Passes key presses to the shared grid helper with no extra context argument.
            DataGrid.dgvData_KeyDown(sender, e, dgvData, null);
        }

        private System.ComponentModel.IContainer components = null;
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
        private ToolStripButton btnPlot;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnInsert;
        private ToolStripButton btnDelete;
        private Button btnParam;
        private ToolStripButton btnAssign;
        private TabPage tabGeneral;
        private TextBox tbxHeader;
        private TabPage tabColumns;
        private DataGridView dgvColumns;
        private TabPage tabData;
        private TabControl tabControl1;
        private Label label2;
        private RadioButton rdUSDS;
        private RadioButton rdUSOnly;
        private NumericUpDown spnLayers;
        private DataGridView dgvData;
        private CheckBox chkAllLayer;
        private ComboBox cbxDataSeries;
        private TextBox txtSeriesIndexSearch;
        private TabPage tabParameters;
        private DataGridView dgvParam;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtTotal;
        private Panel panel2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;

        /// <summary>
        /// Releases the components container, when it exists, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out every control and wires its events. The tabs are added in the order
        /// Data Series, Columns, File Header, Parameter, so Data Series is index 0, the index the
        /// toolbar handlers test.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeadersStyle = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.txtSeriesIndexSearch = new TextBox();
            this.cbxDataSeries = new ComboBox();
            this.chkAllLayer = new CheckBox();
            this.spnLayers = new NumericUpDown();
            this.label2 = new Label();
            this.rdUSDS = new RadioButton();
            this.rdUSOnly = new RadioButton();
            this.btnParam = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.toolStrip1 = new ToolStrip();
            this.btnCopy = new ToolStripButton();
            this.btnPaste = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.btnInsert = new ToolStripButton();
            this.btnDelete = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.btnAdd = new ToolStripButton();
            this.btnSubtract = new ToolStripButton();
            this.btnMult = new ToolStripButton();
            this.btnDiv = new ToolStripButton();
            this.btnAssign = new ToolStripButton();
            this.txbValue = new ToolStripTextBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.btnPlot = new ToolStripButton();
            this.btnImport = new ToolStripButton();
            this.btnExport = new ToolStripButton();
            this.tabGeneral = new TabPage();
            this.tbxHeader = new TextBox();
            this.tabColumns = new TabPage();
            this.dgvColumns = new DataGridView();
            this.tabData = new TabPage();
            this.dgvData = new DataGridView();
            this.tabControl1 = new TabControl();
            this.tabParameters = new TabPage();
            this.dgvParam = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.toolStrip2 = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.txtTotal = new ToolStripTextBox();
            this.panel2 = new Panel();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
            this.tabData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtSeriesIndexSearch);
            this.panel1.Controls.Add(this.cbxDataSeries);
            this.panel1.Controls.Add(this.chkAllLayer);
            this.panel1.Controls.Add(this.spnLayers);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.rdUSDS);
            this.panel1.Controls.Add(this.rdUSOnly);
            this.panel1.Controls.Add(this.btnParam);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(5, 5);
            this.panel1.Margin = new Padding(2, 3, 2, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(814, 78);
            this.panel1.TabIndex = 0;
            // 
            // txtSeriesIndexSearch
            // 
            this.txtSeriesIndexSearch.Location = new Point(425, 13);
            this.txtSeriesIndexSearch.Margin = new Padding(2, 3, 2, 3);
            this.txtSeriesIndexSearch.Name = "txtSeriesIndexSearch";
            this.txtSeriesIndexSearch.Size = new Size(48, 23);
            this.txtSeriesIndexSearch.TabIndex = 2;
            this.txtSeriesIndexSearch.KeyDown += new KeyEventHandler(this.txtSeriesIndexSearch_KeyDown);
            // 
            // cbxDataSeries
            // 
            this.cbxDataSeries.FormattingEnabled = true;
            this.cbxDataSeries.Location = new Point(119, 13);
            this.cbxDataSeries.Margin = new Padding(2, 3, 2, 3);
            this.cbxDataSeries.Name = "cbxDataSeries";
            this.cbxDataSeries.Size = new Size(289, 23);
            this.cbxDataSeries.TabIndex = 1;
            this.cbxDataSeries.SelectedIndexChanged += new EventHandler(this.cbxDataSeries_SelectedIndexChanged);
            // 
            // chkAllLayer
            // 
            this.chkAllLayer.AutoSize = true;
            this.chkAllLayer.Checked = true;
            this.chkAllLayer.CheckState = CheckState.Checked;
            this.chkAllLayer.Location = new Point(184, 47);
            this.chkAllLayer.Margin = new Padding(2, 3, 2, 3);
            this.chkAllLayer.Name = "chkAllLayer";
            this.chkAllLayer.Size = new Size(71, 19);
            this.chkAllLayer.TabIndex = 5;
            this.chkAllLayer.Text = "All Layer";
            this.chkAllLayer.UseVisualStyleBackColor = true;
            this.chkAllLayer.CheckedChanged += new EventHandler(this.chkAllLayer_CheckedChanged);
            // 
            // spnLayers
            // 
            this.spnLayers.Enabled = false;
            this.spnLayers.Location = new Point(119, 43);
            this.spnLayers.Margin = new Padding(2, 3, 2, 3);
            this.spnLayers.Name = "spnLayers";
            this.spnLayers.Size = new Size(58, 23);
            this.spnLayers.TabIndex = 4;
            this.spnLayers.ValueChanged += new EventHandler(this.spnLayers_ValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new Point(7, 43);
            this.label2.Margin = new Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(105, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "Layer:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // rdUSDS
            // 
            this.rdUSDS.AutoSize = true;
            this.rdUSDS.Location = new Point(394, 45);
            this.rdUSDS.Margin = new Padding(2, 3, 2, 3);
            this.rdUSDS.Name = "rdUSDS";
            this.rdUSDS.Size = new Size(79, 19);
            this.rdUSDS.TabIndex = 7;
            this.rdUSDS.Text = "US and DS";
            this.rdUSDS.UseVisualStyleBackColor = true;
            // 
            // rdUSOnly
            // 
            this.rdUSOnly.AutoSize = true;
            this.rdUSOnly.Checked = true;
            this.rdUSOnly.Location = new Point(296, 45);
            this.rdUSOnly.Margin = new Padding(2, 3, 2, 3);
            this.rdUSOnly.Name = "rdUSOnly";
            this.rdUSOnly.Size = new Size(67, 19);
            this.rdUSOnly.TabIndex = 6;
            this.rdUSOnly.TabStop = true;
            this.rdUSOnly.Text = "US Only";
            this.rdUSOnly.UseVisualStyleBackColor = true;
            // 
            // btnParam
            // 
            this.btnParam.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnParam.Location = new Point(622, 43);
            this.btnParam.Margin = new Padding(2, 3, 2, 3);
            this.btnParam.Name = "btnParam";
            this.btnParam.Size = new Size(86, 27);
            this.btnParam.TabIndex = 10;
            this.btnParam.Text = "Parameters";
            this.btnParam.UseVisualStyleBackColor = true;
            this.btnParam.Visible = false;
            this.btnParam.Click += new EventHandler(this.btnParam_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(622, 12);
            this.btnOK.Margin = new Padding(2, 3, 2, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(86, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(718, 12);
            this.btnCancel.Margin = new Padding(2, 3, 2, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(86, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new Point(7, 15);
            this.label1.Margin = new Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(105, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Series Name:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.btnCopy,
            this.btnPaste,
            this.toolStripSeparator3,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator1,
            this.btnAdd,
            this.btnSubtract,
            this.btnMult,
            this.btnDiv,
            this.btnAssign,
            this.txbValue,
            this.toolStripSeparator2,
            this.btnPlot,
            this.btnImport,
            this.btnExport});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new Size(814, 27);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnCopy
            // 
            this.btnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnCopy.ImageTransparentColor = Color.Magenta;
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(24, 24);
            this.btnCopy.Text = "Copy selected data to memory";
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // btnPaste
            // 
            this.btnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPaste.ImageTransparentColor = Color.Magenta;
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new Size(24, 24);
            this.btnPaste.Text = "Paste data from memory to selected  column";
            this.btnPaste.Click += new EventHandler(this.btnPaste_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnInsert.ImageTransparentColor = Color.Magenta;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new Size(24, 24);
            this.btnInsert.Text = "Insert Row";
            this.btnInsert.Click += new EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDelete.ImageTransparentColor = Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(24, 24);
            this.btnDelete.Text = "toolStripButton11";
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 27);
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnAdd.ImageTransparentColor = Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(24, 24);
            this.btnAdd.Tag = "2";
            this.btnAdd.Text = "Add selected column with a number";
            this.btnAdd.Click += new EventHandler(this.btnAssign_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnSubtract.ImageTransparentColor = Color.Magenta;
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new Size(24, 24);
            this.btnSubtract.Tag = "3";
            this.btnSubtract.Text = "Subtract selected column with a number";
            this.btnSubtract.Click += new EventHandler(this.btnAssign_Click);
            // 
            // btnMult
            // 
            this.btnMult.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnMult.ImageTransparentColor = Color.Magenta;
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new Size(24, 24);
            this.btnMult.Tag = "4";
            this.btnMult.Text = "Multiply selected column with a number";
            this.btnMult.Click += new EventHandler(this.btnAssign_Click);
            // 
            // btnDiv
            // 
            this.btnDiv.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnDiv.ImageTransparentColor = Color.Magenta;
            this.btnDiv.Name = "btnDiv";
            this.btnDiv.Size = new Size(24, 24);
            this.btnDiv.Tag = "5";
            this.btnDiv.Text = "Divide selected column by a number";
            this.btnDiv.Click += new EventHandler(this.btnAssign_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnAssign.ImageTransparentColor = Color.Magenta;
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new Size(24, 24);
            this.btnAssign.Tag = "1";
            this.btnAssign.Text = "Assign value to selected column";
            this.btnAssign.Click += new EventHandler(this.btnAssign_Click);
            // 
            // txbValue
            // 
            this.txbValue.Name = "txbValue";
            this.txbValue.Size = new Size(116, 27);
            this.txbValue.Text = "0.00";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 27);
            // 
            // btnPlot
            // 
            this.btnPlot.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnPlot.ImageTransparentColor = Color.Magenta;
            this.btnPlot.Name = "btnPlot";
            this.btnPlot.Size = new Size(24, 24);
            this.btnPlot.Text = "View time series plot";
            this.btnPlot.Click += new EventHandler(this.btnPlot_Click);
            // 
            // btnImport
            // 
            this.btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnImport.ImageTransparentColor = Color.Magenta;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(24, 24);
            this.btnImport.Text = "Import data from file";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // btnExport
            // 
            this.btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.btnExport.ImageTransparentColor = Color.Magenta;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(24, 24);
            this.btnExport.Text = "Export data to file";
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.tbxHeader);
            this.tabGeneral.Location = new Point(4, 24);
            this.tabGeneral.Margin = new Padding(2, 3, 2, 3);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Padding = new Padding(2, 3, 2, 3);
            this.tabGeneral.Size = new Size(816, 470);
            this.tabGeneral.TabIndex = 2;
            this.tabGeneral.Text = "File Header";
            this.tabGeneral.UseVisualStyleBackColor = true;
            // 
            // tbxHeader
            // 
            this.tbxHeader.Dock = DockStyle.Fill;
            this.tbxHeader.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tbxHeader.Location = new Point(2, 3);
            this.tbxHeader.Margin = new Padding(2, 3, 2, 3);
            this.tbxHeader.Multiline = true;
            this.tbxHeader.Name = "tbxHeader";
            this.tbxHeader.Size = new Size(812, 464);
            this.tbxHeader.TabIndex = 5;
            this.tbxHeader.WordWrap = false;
            // 
            // tabColumns
            // 
            this.tabColumns.Controls.Add(this.dgvColumns);
            this.tabColumns.Location = new Point(4, 24);
            this.tabColumns.Margin = new Padding(2, 3, 2, 3);
            this.tabColumns.Name = "tabColumns";
            this.tabColumns.Padding = new Padding(2, 3, 2, 3);
            this.tabColumns.Size = new Size(816, 470);
            this.tabColumns.TabIndex = 3;
            this.tabColumns.Text = "Columns";
            this.tabColumns.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvColumns.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgvColumns.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dgvColumns.DefaultCellStyle = defaultCellStyle;
            this.dgvColumns.Dock = DockStyle.Fill;
            this.dgvColumns.Location = new Point(2, 3);
            this.dgvColumns.Margin = new Padding(2, 3, 2, 3);
            this.dgvColumns.Name = "dgvColumns";
            rowHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeadersStyle.BackColor = SystemColors.Control;
            rowHeadersStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowHeadersStyle.ForeColor = SystemColors.WindowText;
            rowHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvColumns.RowHeadersDefaultCellStyle = rowHeadersStyle;
            this.dgvColumns.RowHeadersWidth = 72;
            this.dgvColumns.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvColumns.Size = new Size(812, 464);
            this.dgvColumns.TabIndex = 1;
            // 
            // tabData
            // 
            this.tabData.Controls.Add(this.dgvData);
            this.tabData.Location = new Point(4, 24);
            this.tabData.Margin = new Padding(2, 3, 2, 3);
            this.tabData.Name = "tabData";
            this.tabData.Padding = new Padding(2, 3, 2, 3);
            this.tabData.Size = new Size(806, 469);
            this.tabData.TabIndex = 0;
            this.tabData.Text = "Data Series";
            this.tabData.UseVisualStyleBackColor = true;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToResizeColumns = false;
            this.dgvData.AllowUserToResizeRows = false;
            this.dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvData.Dock = DockStyle.Fill;
            this.dgvData.Location = new Point(2, 3);
            this.dgvData.Margin = new Padding(2, 3, 2, 3);
            this.dgvData.Name = "dgvData";
            this.dgvData.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToFirstHeader;
            this.dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvData.Size = new Size(802, 463);
            this.dgvData.TabIndex = 0;
            this.dgvData.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(this.dgvData_CellToolTipTextNeeded);
            this.dgvData.KeyDown += new KeyEventHandler(this.dgvData_KeyDown);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabData);
            this.tabControl1.Controls.Add(this.tabColumns);
            this.tabControl1.Controls.Add(this.tabGeneral);
            this.tabControl1.Controls.Add(this.tabParameters);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new Point(0, 27);
            this.tabControl1.Margin = new Padding(2, 3, 2, 3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(814, 497);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabParameters
            // 
            this.tabParameters.Controls.Add(this.dgvParam);
            this.tabParameters.Location = new Point(4, 24);
            this.tabParameters.Margin = new Padding(2, 3, 2, 3);
            this.tabParameters.Name = "tabParameters";
            this.tabParameters.Padding = new Padding(2, 3, 2, 3);
            this.tabParameters.Size = new Size(816, 470);
            this.tabParameters.TabIndex = 4;
            this.tabParameters.Text = "Parameter";
            this.tabParameters.UseVisualStyleBackColor = true;
            // 
            // dgvParam
            // 
            this.dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvParam.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dgvParam.Dock = DockStyle.Fill;
            this.dgvParam.Location = new Point(2, 3);
            this.dgvParam.Margin = new Padding(2, 3, 2, 3);
            this.dgvParam.Name = "dgvParam";
            this.dgvParam.RowHeadersWidth = 60;
            this.dgvParam.Size = new Size(812, 464);
            this.dgvParam.TabIndex = 3;
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Parameter";
            this.Column1.MinimumWidth = 8;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Width = 80;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Value";
            this.Column2.MinimumWidth = 8;
            this.Column2.Name = "Column2";
            this.Column2.Width = 59;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Dock = DockStyle.Bottom;
            this.toolStrip2.ImageScalingSize = new Size(20, 20);
            this.toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.txtTotal});
            this.toolStrip2.Location = new Point(5, 607);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Padding = new Padding(0, 0, 2, 0);
            this.toolStrip2.Size = new Size(814, 25);
            this.toolStrip2.TabIndex = 4;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(67, 22);
            this.toolStripLabel1.Text = "# of Points:";
            // 
            // txtTotal
            // 
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.ReadOnly = true;
            this.txtTotal.Size = new Size(116, 25);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.tabControl1);
            this.panel2.Controls.Add(this.toolStrip1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(5, 83);
            this.panel2.Margin = new Padding(2, 3, 2, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(814, 524);
            this.panel2.TabIndex = 1;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 270;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 90;
            // 
            // frmDataStruct
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(824, 637);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.panel1);
            this.Margin = new Padding(5, 6, 5, 6);
            this.MinimizeBox = false;
            this.Name = "frmDataStruct";
            this.Padding = new Padding(5, 5, 5, 5);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "HydraulicStructure Data Series";
            this.Load += new EventHandler(this.frm_HydraulicStructure_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnLayers)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
            this.tabData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParam)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
