/*
 * Edits one boundary-condition data series through three grids: dgvData holds the time rows and
 * values, dgvColumns holds one settings row per data column (name in cell 0, unit in cell 1,
 * format in cell 2, weight in cell 3), and dgvParam holds a concentration series' location and
 * timing parameters. The methods refresh dgvData headers and formats from the active series type
 * and class, move parameters between a ConcentrationDataSeries and dgvParam, run the toolbar
 * actions (copy, paste, insert, arithmetic, plot) against whichever tab is selected, and plot
 * every column of the active series in a frmPlotTS window. Most handlers call GetData(m_active)
 * before they act on the grids or the series. They share the form fields m_active, m_table,
 * m_params, m_class, m_type, m_units and m_model.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

using Sentry;

using Control = System.Windows.Forms.Control;
using DataTable = System.Data.DataTable;
using Form = System.Windows.Forms.Form;
using Math = System.Math;
using EVRALIX.Common.Enums;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE {
    /// <summary>
    /// Summary description for frmDataClass.
    /// </summary>
    public partial class frmDataClass : frmBase {
        /// <summary>
        /// Rebuilds dgvData column headers and number formats from dgvColumns, where row j supplies
        /// the text and format for data column j, and then labels the last column as the Average.
        /// Dye and zooplankton series take the unit for rows after the first from the selected
        /// class's UnitLabel instead of from the grid.
        /// </summary>
        public void UpdateFormats() {
            // df keeps the format of the last dgvColumns row after the loop, and the Average
            // column reuses it. If dgvColumns has no rows, the Average column is formatted with
            // F4.
            String df = "F4"; // Default Format String
            String unit = "-"; // Default Units Unless Set

            // m_class is read after this call to index the class collections and to choose the
            // flux units.
            GetClassIdx();

            // For WQINOLN series when the model's IWQPSL is 1, dgvColumns is resized to ColCnt + 1
            // rows, so the loop below visits that many rows.
            if (m_type == DataSeriesType.WQINOLN && m_model.WQModule.IWQPSL == 1) {
                dgvColumns.RowCount = ColCnt + 1;
            }

            for (int j = 0; j < dgvColumns.RowCount; j++) {
                unit = (String)dgvColumns.Rows[j].Cells[1].Value;

                if (j > 0) {
                    if (((DataSeries)m_active).Type == DataSeriesType.DYE) {
                        unit = ((WaterColumnClass)m_model.DyeModule.Classes[m_class]).UnitLabel;
                    }
                    else if (((DataSeries)m_active).Type == DataSeriesType.ZOOP) {
                        // With no zooplankton classes, the method returns here and leaves the
                        // remaining headers, the formats and the Average column as they were.
                        if (m_model.ZoopModule.Classes.Count == 0) {
                            return;
                        }

                        unit = ((WaterColumnClass)m_model.ZoopModule.Classes[m_class]).UnitLabel;
                    }
                }

                // In this WQINOLN case only the header of column 1 is replaced, with the parameter
                // name. The units depend on the class: class 16 uses kilomoles per day, class 17
                // uses MPN per day, and any other class uses kg per day. The unit name is written
                // back into row 1 of dgvColumns.
                if (m_type == DataSeriesType.WQINOLN) {
                    if (IWQPSL == 1) {
                        dgvData.Columns[1].HeaderCell.Value = GetWQParID(); // Name of parameters
                        if (m_class == 16) {
                            m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                        }
                        else if (m_class == 17) {
                            m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };
                        }
                        else {
                            m_units = new Units[] { new UnitMassFluxKgPerDay(), new UnitMassFluxKgPerDay() };
                        }

                        unit = m_units[0].Name;
                        if (j == 1) {
                            dgvColumns.Rows[j].Cells[1].Value = unit;
                        }
                    }
                }
                else {
                    // The header puts the name and the unit on two lines, so a column named Flow
                    // with unit m3/s shows "Flow" above "(m3/s)".
                    dgvData.Columns[j].HeaderCell.Value = $"{dgvColumns.Rows[j].Cells[0].Value}\n({unit})";
                }

                // The format string becomes the column's display format; for example, "F4" shows
                // 1.23456 as 1.2346.
                df = (String)dgvColumns.Rows[j].Cells[2].Value;
                dgvData.Columns[j].DefaultCellStyle.Format = df;
            }

            // c is the last column of dgvData, which carries the Average label.
            int c = dgvData.ColumnCount - 1;
            if (((DataSeries)m_active).Type == DataSeriesType.DYE) {
                DyeClass dc = m_model.DyeModule.Classes[m_class];
                dgvData.Columns[c].HeaderCell.Value = "Average\n(" + ((WaterColumnClass)dc).UnitLabel + ")";
            }
            else if (((DataSeries)m_active).Type == DataSeriesType.ZOOP) {
                ZooplanktonClass dc = m_model.ZoopModule.Classes[m_class];
                dgvData.Columns[c].HeaderCell.Value = "Average\n(" + ((WaterColumnClass)dc).UnitLabel + ")";
            }
            else if (((DataSeries)m_active).Type == DataSeriesType.WQINOLN && m_model.WQModule.IWQPSL == 1) {
            }
            else {
                dgvData.Columns[c].HeaderCell.Value = "Average\n(" + unit + ")";
            }

            dgvData.Columns[c].DefaultCellStyle.Format = df;
        }

        /// <summary>
        /// Builds m_params as a Name/Value table with seven rows in a fixed order and binds it to
        /// dgvParam. GetParameters reads the values back by the same row positions 0 to 6, so the
        /// order here must match it. A null series leaves the grid as it was.
        /// </summary>
        public void ShowParameters(ConcentrationDataSeries series) {
            if (series == null) {
                return;
            }

            m_params = new DataTable();
            m_params.Columns.Add(new DataColumn("Name", typeof(string)));
            m_params.Columns.Add(new DataColumn("Value", typeof(string)));

            // Longitude and latitude are stored as raw values. X, Y and the two times are
            // formatted with the length and time formats from Settings.
            m_params.Rows.Add(new object[] { "Longitude (deg.)", series.Longitude });
            m_params.Rows.Add(new object[] { "Latitude (deg.)", series.Latitude });
            m_params.Rows.Add(new object[] { "X (m)", series.X.ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Y (m)", series.Y.ToString(Settings.LengthFormat) });
            m_params.Rows.Add(new object[] { "Time Scale (sec.)", series.TimeScale.ToString(Settings.TimeFormat) });
            m_params.Rows.Add(new object[] { "Time Offset (sec.)", series.TimeOffset.ToString(Settings.TimeFormat) });
            m_params.Rows.Add(new object[] { "Invalid Flag", series.InvalidFlag.ToString() });

            // DataGridView does not allow full-column selection while any column is sortable. For
            // that reason every column is made NotSortable before the mode returns to CellSelect.
            dgvParam.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
            dgvParam.DataSource = m_params;
            for (int col = 0; col < dgvParam.ColumnCount; col++) {
                dgvParam.Columns[col].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvParam.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvParam.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            DataGrid.AutoSize(dgvParam);
        }

        /// <summary>
        /// Writes the seven dgvParam rows back to the series by fixed position. Each parse is given
        /// the series' current value as its second argument, and an empty cell is passed as "0". If
        /// an exception occurs, for example because the grid has fewer than seven rows, it is
        /// reported to Sentry. Any fields assigned before the failure keep their new values.
        /// </summary>
        public void GetParameters(ConcentrationDataSeries series) {
            try {
                series.Longitude = Utilities.ParseDblSafe(dgvParam.Rows[0].Cells[1].Value?.ToString() ?? "0", series.Longitude);
                series.Latitude = Utilities.ParseDblSafe(dgvParam.Rows[1].Cells[1].Value?.ToString() ?? "0", series.Latitude);
                series.X = Utilities.ParseDblSafe(dgvParam.Rows[2].Cells[1].Value?.ToString() ?? "0", series.X);
                series.Y = Utilities.ParseDblSafe(dgvParam.Rows[3].Cells[1].Value?.ToString() ?? "0", series.Y);
                series.TimeScale = Utilities.ParseDblSafe(dgvParam.Rows[4].Cells[1].Value?.ToString() ?? "0", series.TimeScale);
                series.TimeOffset = Utilities.ParseDblSafe(dgvParam.Rows[5].Cells[1].Value?.ToString() ?? "0", series.TimeOffset);
                // InvalidFlag is parsed as a float, while every other parameter is parsed as a
                // double.
                series.InvalidFlag = Utilities.ParseFltSafe(dgvParam.Rows[6].Cells[1].Value?.ToString() ?? "0", series.InvalidFlag);
            }
            catch (Exception e) {
                SentrySdk.CaptureException(e);
            }
        }

        /// <summary>
        /// dgvData's row header
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e) {
            CustomDraw.DataGridViewRowID((DataGridView)sender, e);
        }

        /// <summary>
        /// When checked, the handler sums each row's data columns and averages each column's share
        /// of its row total over all rows. When unchecked, it spreads the column 1 value of each
        /// row across the layers using the per-column weights from dgvColumns.
        /// </summary>
        private void chkWeighting_CheckedChanged(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;

            if (chkWeighting.Checked) {
                // cntCol counts the columns after column 0. With fewer than one, the handler
                // returns before it does any arithmetic.
                int cntCol = dgvData.ColumnCount - 1;
                if (cntCol < 1) {
                    return; //No data columns
                }

                // dgvColumns gets one settings row per data column.
                dgvColumns.RowCount = cntCol; //# of data variable columns
                var w = new double[dgvData.RowCount];
                var avgW = new double[cntCol];
                double[] data = new double[cntCol];

                for (int j = 0; j < cntCol; j++) {
                    avgW[j] = 0;
                }

                for (int i = 0; i < dgvData.RowCount; i++) {
                    w[i] = 0;
                    for (int j = 1; j <= cntCol; j++) {
                        // Row i's values from columns 1 to cntCol go into data[0] to data[cntCol -
                        // 1]. A blank cell is passed as "0", with 0 as the fallback.
                        data[j - 1] = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[j].Value?.ToString() ?? "0", 0);
                        w[i] += data[j - 1];
                    }

                    // Each value adds its share of the row total. For a row holding 2 and 6 (total
                    // 8), avgW[0] gains 0.25 and avgW[1] gains 0.75.
                    for (int j = 0; j < cntCol; j++) {
                        avgW[j] += data[j] / w[i];
                    }
                }

                // Dividing by the row count turns the summed shares into mean shares. For example,
                // shares of 0.25 and 0.35 over two rows give 0.3.
                for (int j = 0; j < cntCol; j++) {
                    avgW[j] /= dgvData.RowCount;
                }
            }
            // Computing the layer-distributed boundary from surface or bottom value
            else {
                var weight = new double[dgvData.RowCount, dgvColumns.RowCount];
                double[] avgW = new double[dgvColumns.RowCount];

                // The layer weights come from cell 3 of each dgvColumns row, with 0 used when a
                // cell cannot be read.
                if (dgvColumns.RowCount > 0 && dgvColumns.ColumnCount > 0) {
                    for (int j = 0; j < dgvColumns.RowCount; j++) {
                        avgW[j] = Utilities.ParseDblSafe(dgvColumns.Rows[j].Cells[3].Value?.ToString() ?? "0", 0);
                    }
                }
                else {
                    // This equal-weight branch runs only when dgvColumns has no rows or no
                    // columns. With no rows, the loop does nothing.
                    for (int j = 0; j < dgvColumns.RowCount; j++) {
                        avgW[j] = 1.0 / dgvColumns.RowCount;
                    }
                }

                for (int i = 0; i < dgvData.RowCount; i++) {
                    weight[i, 0] = Utilities.ParseDblSafe(dgvData.Rows[i].Cells[1].Value?.ToString() ?? "0", 0);
                    // j runs downward so that weight[i, 0], which holds the column 1 value, is
                    // overwritten last. For a value of 10 and weights 0.2, 0.3 and 0.5, the loop
                    // yields 5, then 3, then 2. Ascending order would replace the base value at j
                    // = 0 first and scale every later layer by 2 instead of 10.
                    for (int j = dgvColumns.RowCount - 1; j >= 0; j--) {
                        weight[i, j] = avgW[j] * weight[i, 0];
                    }
                }
            }

            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// The edited series is stored at m_index in m_data, and m_data is assigned to m_origin,
        /// only when GetData returns true. UpdateNCSER runs and the dialog closes with OK in every
        /// case, including when m_active is null.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            if (m_active != null) {
                if (GetData(m_active)) {
                    if (m_data != null) {
                        if (m_data.Count > 0 && m_index < m_data.Count) {
                            m_data[m_index] = m_active;
                        }

                        m_origin = m_data;
                    }
                }
            }

            m_model.UpdateNCSER();
            Cursor.Current = Cursors.Default;
            DialogResult = DialogResult.OK;
        }

        private void chkWeighting_Click(object sender, EventArgs e) {
            // Confirmation is asked only when chkWeighting.Checked is false at the time of the
            // click. A No answer returns without change. Otherwise Checked is inverted, which
            // raises the CheckBox's CheckedChanged event.
            if (!chkWeighting.Checked &&
                DialogService.Show("Changing this will re-compute the layer distributed data.\n" +
                                   "Do you want to continue?", "Warning", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) != DialogResult.Yes) {
                return;
            }

            chkWeighting.Checked = !chkWeighting.Checked;
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e) {
            // Tab 1 (dgvColumns) disables insert and delete. The toolbar stays enabled only on
            // tabs 0 and 1.
            if (tabControl1.SelectedIndex == 1) {
                btnInsert.Enabled = false;
                btnDelete.Enabled = false;
            }
            else {
                btnInsert.Enabled = true;
                btnDelete.Enabled = true;
            }

            toolStrip1.Enabled = tabControl1.SelectedIndex < 2;
        }

        /// <summary>
        /// Opens frmDataParam modally, centred on m_parent, for the active series. After the dialog
        /// closes, the series combo is set again by m_active.Name.
        /// </summary>
        private void btnParam_Click(object sender, EventArgs e) {
            if (m_active == null) {
                return;
            }

            var frm = new frmDataParam();
            frm.ShowValues(m_active);
            Utilities.SetControlCenter(m_parent, frm);
            frm.ShowDialog(m_parent);

            cbxDataSeries.SelectedValue = m_active.Name;
        }

        private void btnCopy_Click(object sender, EventArgs e) {
            // Copy and paste act on dgvData for tab 0 and on dgvColumns for tab 1. No other tab
            // has an action.
            if (tabControl1.SelectedIndex == 0) {
                DataGrid.CopyToClipboard(dgvData);
            }
            else if (tabControl1.SelectedIndex == 1) {
                DataGrid.CopyToClipboard(dgvColumns);
            }
        }

        private void btnPaste_Click(object sender, EventArgs e) {
            if (tabControl1.SelectedIndex == 0) {
                // On tab 0 the paste goes through m_table. On tab 1 it passes m_params as the
                // table behind dgvColumns.
                DataGrid.PasteFromClipboard(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1) {
                DataGrid.PasteFromClipboard(dgvColumns, m_params);
            }
        }

        /// <summary>
        /// Requires a current row and cell in dgvData. On tab 0 it inserts blank rows through
        /// m_table, and on tab 1 it inserts rows into dgvColumns. It then rebinds dgvData to
        /// m_table, resets the column widths and sort modes, and selects the cell one row below the
        /// former current row in the same column.
        /// </summary>
        private void btnInsertBlank_Click(object sender, EventArgs e) {
            GetData(m_active);

            if (dgvData.CurrentRow == null || dgvData.CurrentCell == null) {
                return;
            }

            selectedRowIdx = dgvData.CurrentRow.Index;

            int selectedColIndex = dgvData.CurrentCell.ColumnIndex;

            if (tabControl1.SelectedIndex == 0) {
                DataGrid.InsertBlankRowsUsingDataTable(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1) {
                DataGrid.InsertEntireRows(dgvColumns);
            }

            txtTotal.Text = dgvData.Rows.Count.ToString();
            isAllClasses = true;

            dgvData.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
            dgvData.DataSource = m_table;

            // int.MinValue marks that no value column has been measured yet. With only two
            // columns, no column lies strictly between the first and last, so the last column
            // keeps its width of 84.
            int width = int.MinValue;
            for (int i = 0; i < dgvData.ColumnCount; i++) //Title, x, y, z.
            {
                dgvData.Columns[i].Width = i == 0 ? 100 : 84;

                if (i > 0 && i < dgvData.ColumnCount - 1) {
                    // Grid column i uses series format i - 1 because column 0 holds the time. Only
                    // formats with E after the first character are widened by 20. "0.00E+00" gets
                    // the extra width, but "E3" does not, because its E is at index 0.
                    if (m_active.Formats[i - 1].ToUpper().ToUpper().IndexOf("E") > 0) {
                        dgvData.Columns[i].Width += 20;
                    }

                    width = Math.Max(width, dgvData.Columns[i].Width);
                }

                dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;

            // The last column is given the widest value-column width.
            if (width != int.MinValue) {
                dgvData.Columns[dgvData.ColumnCount - 1].Width = width;
            }

            txtTotal.Text = m_table.Rows.Count.ToString();
            // The selection moves one row below the row that was current before the insert.
            dgvData.Rows[selectedRowIdx + 1].Cells[selectedColIndex].Selected = true;
        }

        /// <summary>
        /// Does the same work as btnInsertBlank_Click, except that tab 0 inserts whole rows through
        /// InsertEntireRowsUsingDataTable instead of blank rows.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e) {
            GetData(m_active);

            if (dgvData.CurrentRow == null || dgvData.CurrentCell == null) {
                return;
            }

            selectedRowIdx = dgvData.CurrentRow.Index;

            int selectedColIndex = dgvData.CurrentCell.ColumnIndex;
            if (tabControl1.SelectedIndex == 0) {
                DataGrid.InsertEntireRowsUsingDataTable(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1) {
                DataGrid.InsertEntireRows(dgvColumns);
            }

            txtTotal.Text = dgvData.Rows.Count.ToString();
            isAllClasses = true;

            dgvData.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;
            dgvData.DataSource = m_table;
            int width = int.MinValue;
            for (int i = 0; i < dgvData.ColumnCount; i++) //Title, x, y, z.
            {
                dgvData.Columns[i].Width = i == 0 ? 100 : 84;

                if (i > 0 && i < dgvData.ColumnCount - 1) {
                    if (m_active.Formats[i - 1].ToUpper().ToUpper().IndexOf("E") > 0) {
                        dgvData.Columns[i].Width += 20;
                    }

                    width = Math.Max(width, dgvData.Columns[i].Width);
                }

                dgvData.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;

            if (width != int.MinValue) {
                dgvData.Columns[dgvData.ColumnCount - 1].Width = width;
            }

            txtTotal.Text = m_table.Rows.Count.ToString();
            dgvData.Rows[selectedRowIdx + 1].Cells[selectedColIndex].Selected = true;
        }

        private void btnAssign_Click(object sender, EventArgs e) {
            GetData(m_active);
            // Each arithmetic toolbar button's Tag must hold the integer value of its
            // DataGrid.MathOperator, because the Tag is converted with Convert.ToInt32 and then
            // cast.
            DataGrid.MathOperator op = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);

            try {
                // An unreadable entry in txbValue is treated as 0. On tab 0 the series formats are
                // passed so results follow each column's format; dgvColumns gets no formats.
                double val = Utilities.ParseDblSafe(txbValue.Text, 0);
                if (tabControl1.SelectedIndex == 0) {
                    DataGrid.MathManipulation(dgvData, op, val, m_active.Formats);
                }
                else if (tabControl1.SelectedIndex == 1) {
                    DataGrid.MathManipulation(dgvColumns, op, val, null);
                }

                // isUpdated is set only when the manipulation finishes without an exception. An
                // exception is reported to Sentry instead.
                m_active.isUpdated = true;
            }
            catch (Exception ex) {
                SentrySdk.CaptureException(ex);
            }
        }

        private void btnPlot_Click(object sender, EventArgs e) {
            PlotTS(this);
        }

        /// <summary>
        /// Plots each data column of m_active for class m_class as its own chart series, limited to
        /// the time range from the series' first to last row after CheckTimeModel adjusts it. The
        /// window is shown modally when the parent is a frmDataClass and modelessly otherwise.
        /// </summary>
        public void PlotTS(Form parent, bool bclass = false) {
            frmPlotTS frm;
            EFDCChart ee;
            double t1, t2;
            String e;

            GetData(m_active);

            // A series with no rows produces no window.
            if (((DataSeries)m_active).RowCnt == 0) {
                return;
            }

            frm = new frmPlotTS(parent, m_model);

            if (m_parent is frmMain) {
                (m_parent as frmMain).SetEventTS(frm);
            }

            ee = frm.EFDC_Chart;

            ee.BottomAxis.Title.Text = "Time";

            // When bclass is set, the class combo is refilled and set to m_class, so titles and
            // file names built from cbxClass.Text name the plotted class.
            if (bclass) {
                BindDataToCbxClass();
                if (cbxClass.Items.Count > 0) {
                    cbxClass.SelectedValue = m_class;
                }
            }

            // t1 and t2 start at the extreme double values and are replaced only when the series
            // has more than one time. A NaN at either end stops the plot.
            t1 = double.MaxValue; //beginning time for plot
            t2 = double.MinValue; //ending time for plot

            e = "";
            String qName = "";
            if (((DataSeries)m_active).Times.Length > 1) {
                t1 = ((DataSeries)m_active).Times[0];
                // The end time uses RowCnt - 1 rather than the array length, so entries in Times
                // beyond RowCnt are ignored.
                t2 = ((DataSeries)m_active).Times[((DataSeries)m_active).RowCnt - 1];
            }

            if (double.IsNaN(t1) || double.IsNaN(t2)) {
                return;
            }

            // CheckTimeModel may change t1 and t2 by reference. A non-empty message in e aborts
            // the plot.
            EE_General.CheckTimeModel(m_model, ref t1, ref t2, ref e);
            if (e != "") {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return;
            }

            // For WQINOLN with IWQPSL equal to 1, kg per day is used and m_par keeps whatever
            // value it already had. Otherwise SeriesQuantity sets m_par and fills qName and
            // m_units by reference.
            if (m_type == DataSeriesType.WQINOLN && IWQPSL == 1) {
                m_units = new Units[] { new UnitMassFluxKgPerDay(), new UnitMassFluxKgPerDay() };
            }
            else {
                m_par = EFDC_DataSeries.SeriesQuantity(m_model, ((DataSeries)m_active).Type, ref qName, ref m_units);
            }

            qName = m_par == null ? qName : m_par.Name;

            for (int k = 0; k < ((DataSeries)m_active).ColCnt; k++) {
                var series = new EFDCSeries(ee);
                series.XAxis = new ChartAxis(ee, DockStyle.Bottom, true,
                    "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });

                // WQINOLN columns use a Concentration axis. Class 16 or 17 in the IWQPSL case
                // switches to molar or MPN flux units, and class 17 otherwise uses MPN per 100 ml.
                if (((DataSeries)m_active).Type == DataSeriesType.WQINOLN) {
                    if (m_type == DataSeriesType.WQINOLN && IWQPSL == 1 && m_class == 16) {
                        m_units = new Units[] { new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay() };
                    }
                    else if (m_type == DataSeriesType.WQINOLN && IWQPSL == 1 && m_class == 17) {
                        m_units = new Units[] { new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay() };
                    }
                    else if (m_class == 17) {
                        m_units = new Units[] { new UnitMPNPer100ml(), new UnitMPNPer100ml() };
                    }

                    series.YAxis = new ChartAxis(ee, DockStyle.Left, true, "Concentration", m_units);
                }
                else {
                    series.YAxis = new ChartAxis(ee, DockStyle.Left, true, qName, m_units);
                }

                series.YQuantity = m_par;

                if (((DataSeries)m_active).Type == DataSeriesType.COHS) {
                    // SelectedIndex + 1 shows the sediment class as a one-based number, so the
                    // first class appears as 1.
                    series.Title = $"Cohesive ({cbxClass.SelectedIndex + 1}), Series: {((DataSeries)m_active).Name}, {((DataSeries)m_active).Columns[k]}";
                }
                else if (((DataSeries)m_active).Type == DataSeriesType.NCOHS) {
                    series.Title = $"Non-Cohesive ({cbxClass.SelectedIndex + 1}), Series: {((DataSeries)m_active).Name}, {((DataSeries)m_active).Columns[k]}";
                }
                else if (!String.IsNullOrEmpty(qName)) {
                    series.Title = qName + ", " + ((DataSeries)m_active).Name + ", " +
                                   cbxClass.Text + ", " + ((DataSeries)m_active).Columns[k];
                }
                else {
                    series.Title = $"{((DataSeries)m_active).Name}, {cbxClass.Text}, {((DataSeries)m_active).Columns[k]}";
                }

                for (int i = 0; i < ((DataSeries)m_active).RowCnt; i++) {
                    // Rows rejected by TimeValidInRange are skipped. An accepted row outside the
                    // range is plotted at the nearer limit, so with t1 = 10 an accepted row at
                    // time 9.5 is drawn at time 10.
                    if (!EFDC_DataSeries.TimeValidInRange(((DataSeries)m_active).Times, i, ((DataSeries)m_active).RowCnt, t1, t2)) {
                        continue;
                    }

                    if (((DataSeries)m_active).Times[i] < t1) {
                        series.Add(t1, m_active.Values[m_class, i, k]);
                    }
                    else if (((DataSeries)m_active).Times[i] > t2) {
                        series.Add(t2, m_active.Values[m_class, i, k]);
                    }
                    else {
                        series.Add(((DataSeries)m_active).Times[i], m_active.Values[m_class, i, k]);
                    }
                }

                ee.Add(series);
                // FileName is rebuilt for each column, so the last column's name is the one left.
                // D3 pads the column number, so the first column gives "001". Every character that
                // Path.GetInvalidFileNameChars lists, such as a "/" from the class text, is
                // removed.
                ee.FileName = $"{qName}_{k + 1:D3}_{((DataSeries)m_active).Name}_{cbxClass.Text}.dat";
                foreach (var c in Path.GetInvalidFileNameChars()) {
                    ee.FileName = ee.FileName.Replace(c.ToString(), "");
                }
            }

            //Get the Class for the Dye series.
            frm.clsOpt = m_class;

            foreach (EFDCSeries series in ee.Series) {
                series.isBcTSData = true;
            }

            frm.TSPlotType = TimeSeriesPlotType.boundaryConditions;
            frm.TimeStart = t1;
            frm.TimeEnd = t2;
            frm.idxBC = m_index;
            frm.bcSeriesGrpType = m_type;

            // This check comes after the form has been configured. A series with no columns
            // returns here and the window is never shown.
            if (ee.Series.Count < 1) {
                DialogService.Show("There is no data to plot.");
                return;
            }

            frm.EFDC_Chart.MainTitle.Text = m_model.Title;
            frm.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
            frm.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
            frm.UpdateAxis(true, false, false);

            Utilities.SetControlCenter(parent, this);

            // A frmDataClass parent gets a modal plot. Any other parent gets a modeless window
            // that is then activated.
            if (parent is frmDataClass) {
                frm.ShowDialog(parent);
            }
            else {
                frm.Show();
            }

            frm.Activate();
        }

        private void btnImport_Click(object sender, EventArgs e) {
        }
    }
}
