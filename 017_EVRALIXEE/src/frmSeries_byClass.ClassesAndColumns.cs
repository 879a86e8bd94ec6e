/*
 * Event handlers for a form that edits a boundary-condition time series one concentration class at
 * a time. The handlers cover inserting rows, applying arithmetic to grid cells, plotting the
 * selected class, exporting every series to an input file, and keeping the class and series
 * selectors in step. Most handlers first call GetData(m_active) and only then change the grid,
 * plot or selection, so that order matters. State is shared through fields: m_active and m_table
 * hold the series and its grid table, m_class and m_index are the selected class and series,
 * m_ready suppresses selection events while controls are updated, and m_splitsEdited defers split
 * edits until the columns grid commits.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.IO.WaterQuality;
using EVRALIX.EFDC.Modules.IO;
using EVRALIX.EFDC.Parameter;
using Sentry;
using Point = System.Drawing.Point;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;
using InputFormat = EVRALIX.EFDC.Constants.Enums.InputFormat;

#endregion Using Directives

namespace EVRALIX.EE
{
    /// <summary>Represents the frm series_by class component.</summary>
    public partial class frmSeries_byClass : frmBase
    {
        #region Methods

        /// <summary>
        /// Inserts blank rows at the current cell, rebinds the data grid to m_table, resizes its
        /// columns, and selects the cell one row below the row that was current.
        /// </summary>
        private void btnInsertBlank_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // With no current row or cell there is no insertion point, so the handler stops, after
            // GetData has already run.
            if (dgvData.CurrentRow == null || dgvData.CurrentCell == null)
            {
                return;
            }
            // Saved in a field before the grid is rebound, because the selection is restored from
            // it at the end.
            selectedRowIdx = dgvData.CurrentRow.Index;
            int selectedCell = dgvData.CurrentCell.ColumnIndex;

            // Tab 0 inserts into the data grid through its DataTable. Tab 1 inserts into
            // dgvColumns, yet the code below still rebinds and resizes dgvData.
            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.InsertBlankRowsUsingDataTable(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.InsertEntireRows(dgvColumns);
            }
            txtTotal.Text = dgvData.Rows.Count.ToString();
            isAllClasses = true;

            // In WinForms, ColumnHeaderSelect cannot be set while any column is sortable. The grid
            // drops to CellSelect while it is rebound, every column is made NotSortable, and only
            // then is ColumnHeaderSelect restored.
            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect; // don't select all
            dgvData.DataSource = m_table;
            // int.MinValue marks that no middle column has been seen yet. It stays at that value
            // when the grid has fewer than three columns, and the last column then keeps its
            // default width.
            int colwidthMax = int.MinValue;
            for (int j = 0; j < dgvData.ColumnCount; j++)
            {
                // Column 0 holds time and is 100 pixels wide. Every other column starts at 84.
                dgvData.Columns[j].Width = j == 0 ? 100 : 84;
                if (j > 0 && j < dgvData.ColumnCount - 1)
                {
                    // Data column j uses format j-1 because column 0 is time, and F3 stands in
                    // when the formats are missing or too few. Example: "0.000E+00" has its E at
                    // index 5, so the column widens to 104. A format starting with E has index 0
                    // and keeps 84.
                    string f = m_active.Formats != null && j - 1 < m_active.Formats.Length ? m_active.Formats[j - 1].ToUpper() : "F3";
                    if (f.ToUpper().IndexOf("E") > 0) dgvData.Columns[j].Width += 20;
                    // The widest middle column is remembered so the last column, which the loop
                    // leaves at 84, can be set to the same width.
                    colwidthMax = Math.Max(colwidthMax, dgvData.Columns[j].Width);
                }
                dgvData.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            if (colwidthMax != int.MinValue)
                dgvData.Columns[dgvData.ColumnCount - 1].Width = colwidthMax;

            txtTotal.Text = m_table.Rows.Count.ToString();
            // Selects the same column one row below the row that was current before insertion; a
            // current row of 3 selects row 4.
            dgvData.Rows[selectedRowIdx + 1].Cells[selectedCell].Selected = true;
        }

        /// <summary>
        /// Does the same steps as btnInsertBlank_Click, but on tab 0 it inserts whole rows through
        /// InsertEntireRowsUsingDataTable.
        /// </summary>
        private void btnInsert_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            if (dgvData.CurrentRow == null || dgvData.CurrentCell == null)
            {
                return;
            }
            selectedRowIdx = dgvData.CurrentRow.Index;
            int selectedCell = dgvData.CurrentCell.ColumnIndex;

            if (tabControl1.SelectedIndex == 0)
            {
                DataGrid.InsertEntireRowsUsingDataTable(dgvData, m_table);
            }
            else if (tabControl1.SelectedIndex == 1)
            {
                DataGrid.InsertEntireRows(dgvColumns);
            }
            txtTotal.Text = dgvData.Rows.Count.ToString();
            isAllClasses = true;

            dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect; // don't select all
            dgvData.DataSource = m_table;
            int colwidthMax = int.MinValue;
            for (int j = 0; j < dgvData.ColumnCount; j++)
            {
                dgvData.Columns[j].Width = j == 0 ? 100 : 84;
                if (j > 0 && j < dgvData.ColumnCount - 1)
                {
                    string f = m_active.Formats != null && j - 1 < m_active.Formats.Length ? m_active.Formats[j - 1].ToUpper() : "F3";
                    if (f.ToUpper().IndexOf("E") > 0) dgvData.Columns[j].Width += 20;
                    colwidthMax = Math.Max(colwidthMax, dgvData.Columns[j].Width);
                }
                dgvData.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            dgvData.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            if (colwidthMax != int.MinValue)
                dgvData.Columns[dgvData.ColumnCount - 1].Width = colwidthMax;

            txtTotal.Text = m_table.Rows.Count.ToString();
            dgvData.Rows[selectedRowIdx + 1].Cells[selectedCell].Selected = true;
        }

        private void btnAssign_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // The button's Tag carries the integer code of the MathOperator. This cast runs before
            // the try block, so a non-numeric Tag throws out of the handler instead of reaching
            // Sentry.
            DataGrid.MathOperator opert = (DataGrid.MathOperator)Convert.ToInt32(((ToolStripButton)sender).Tag);

            try
            {
                // The operand comes from txbValue, with 0.0 passed as the fallback argument.
                double val = Parse.ParseDblSafe(txbValue.Text, 0.0, "");
                if (tabControl1.SelectedIndex == 0)
                {
                    // The data tab passes the active series' formats to the helper, while the
                    // columns tab passes null.
                    DataGrid.MathManipulation(dgvData, opert, val, m_active.Formats);
                }
                else if (tabControl1.SelectedIndex == 1)
                {
                    DataGrid.MathManipulation(dgvColumns, opert, val, null);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported to Sentry and swallowed, and nothing is shown to the user.
                SentrySdk.CaptureException(ex);
            }
        }

        /// <summary>
        /// A compact view sums the layers, and any other view keeps them separate. The result is
        /// the layer mode passed to SeriesAggregation in PlotTS.
        /// </summary>
        private AggregationMode CurrentViewLayerMode
            => m_compact ? AggregationMode.Sum : AggregationMode.Separate;

        private void btnPlot_Click(object sender, EventArgs e)
        {
            PlotTS(this);
        }

        /// <summary>Plots the current series for the selected class.</summary>
        public void PlotTS(Form parent, bool bclass = false)
        {
          // Grid edits are pulled into m_active first, and a series with no rows is not plotted at
          // all.
          GetData(m_active);
          if (m_active.RowCnt == 0) return;

          frmPlotTS frmp = new frmPlotTS(parent, m_model);
          // Only when the owner is frmMain is the new plot form registered with it through
          // SetEventTS.
          if (m_parent is frmMain)
            (m_parent as frmMain).SetEventTS(frmp);
          EFDCChart chart = frmp.EFDC_Chart;
          chart.BottomAxis.Title.Text = "Time";

          // When bclass is true, the class combo is rebound and its selection restored by key
          // (SelectedValue = m_class), not by position.
          if (bclass)
            {
                BindDataToCbxClass();
                if (cbxClass.Items.Count > 0)
                    cbxClass.SelectedValue = m_class;
            }

          // These extremes are replaced only when there are at least two times. With zero or one
          // time they reach CheckTimeModel unchanged.
          double tbeg = double.MaxValue,
                 tend = double.MinValue;
          string timeinfo = "";

          if (m_active.Times.Length > 1)
          {
              tbeg = m_active.Times[0];
              // The end is the time of the last used row (RowCnt - 1), not the last slot of the
              // Times array.
              tend = m_active.Times[m_active.RowCnt - 1];
          }

          if (double.IsNaN(tbeg) || double.IsNaN(tend)) return;

          //Check Start and end time are in model range
          ModelTimeRange.CheckTimeModel(m_model, ref tbeg, ref tend, out timeinfo, false);
          // Any non-empty timeinfo from CheckTimeModel is treated as a failure, and the plot is
          // abandoned.
          if (timeinfo != "")
          {
              DialogService.Show("Bad Plot Timing!  Try again.");
              return;
          }

            // A single class, in the view mode and clipped to the plot range.
            SeriesClass cls = SeriesClassCatalog.GetClasses(m_model, m_type, m_active)
                .FirstOrDefault(c => c.Index == m_class);
            // An entry with a null Name is replaced by a fallback whose display name is 1-based:
            // m_class 2 becomes "Class 3".
            if (cls.Name == null) cls = new SeriesClass(m_class, $"Class {m_class + 1}", true);
            // Aggregates just this one class between tbeg and tend. The classes stay separate, the
            // layers follow CurrentViewLayerMode, and each resulting line becomes one chart
            // series.
            foreach (SeriesPlotLine cell in SeriesAggregation.ForClasses(m_active, new[] { cls },
                AggregationMode.Separate, null, CurrentViewLayerMode,
                tbeg, tend))
            {
                chart.Add(ToChartSeries(chart, m_active, cell));
            }

            // m_par may be null, and then a null parameter name is passed.
            chart.FileName = ChartFileName(m_par?.Name, m_active.Name, cls.Name);

            frmp.clsOpt = m_class;
          // Every series on the chart is flagged as boundary-condition data before the plot form
          // takes it.
          foreach (EFDCSeries s in chart.Series) s.isBcTSData = true;
          frmp.TSPlotType = TimeSeriesPlotType.ClassSeries;
          frmp.TimeStart = tbeg;
          frmp.TimeEnd = tend;
          frmp.idxBC = m_index;
          frmp.bcSeriesGrpType = m_type;
          // This check comes after the form is set up, so an empty chart means the form is created
          // but never shown.
          if (chart.Series.Count < 1)
          {
              DialogService.Show("There is no data to plot.");
              return;
          }

          chart.MainTitle.Text = m_model.Title;
          chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
          frmp.EFDC_Chart.Set_Properties(TS_General.ChartTS);
          frmp.EFDC_Chart.Legend.Visible = true;
          frmp.UpdateAxis();
          EVRALIX.Common.Utilities.SetControlCenter(parent, this);
          // The plot is modal when the parent is another frmSeries_byClass and modeless otherwise.
          if (parent is frmSeries_byClass)
            frmp.ShowDialog(parent);
          else
            frmp.Show();

          frmp.Activate();
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlgsave = new SaveFileDialog();
                dlgsave.InitialDirectory = FolderSettings.GetWorkingFolder("");
                // Title, filter and default file name depend on the series type. Water quality
                // gets them only for mass loading, and other types keep the dialog defaults.
                switch (m_active.Type)
                {
                    case DataSeriesType.Tracer:
                        dlgsave.Title = "Save an DYE File";
                        dlgsave.Filter = "Tracer Input (dser.inp)|dser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "dser.inp";
                        break;

                    case DataSeriesType.Cohesive_Sediment:
                        dlgsave.Title = "Save an SDSER File";
                        dlgsave.Filter = "Cohesive Sediment Time Series (sdser.inp)|sdser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "sdser.inp";
                        break;

                    case DataSeriesType.Noncohesive_Sediment:
                        dlgsave.Title = "Save an SNSER File";
                        dlgsave.Filter = "Non-Cohesive Sediment Time Series (snser.inp)|snser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "snser.inp";
                        break;

                    case DataSeriesType.Contaminants:
                        dlgsave.Title = "Save an TXSER File";
                        dlgsave.Filter = "Contaminant Time Series (txser.inp)|txser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "txser.inp";
                        break;
                    case DataSeriesType.DryDeposition:
                        dlgsave.Title = "Save an TXDRY File";
                        dlgsave.Filter = "Contaminant Dry Deposition Series (txdry.inp)|txdry.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "txdry.inp";
                        break;
                    case DataSeriesType.WetDeposition:
                        dlgsave.Title = "Save an TXWET File";
                        dlgsave.Filter = "Contaminant Wet Deposition Series (txwet.inp)|txwet.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "txwet.inp";
                        break;

                    case DataSeriesType.WaterQuality:
                        if (m_active.MassLoading)
                        {
                            dlgsave.Title = "Save an WQPSL File";
                            dlgsave.Filter = "WQ Point Source Loading File|wqpsl.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                            dlgsave.FileName = "wqpsl.inp";
                        }
                        break;

                    case DataSeriesType.Zooplankton:
                        dlgsave.Title = "Save an ZOOSER.INP File";
                        dlgsave.Filter = "Zooplankton Time Series (zooser.inp)|zplser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        dlgsave.FileName = "zplser.inp";
                        break;
                }

                // A cancelled dialog or an empty file name writes nothing.
                if ((dlgsave.ShowDialog(m_parent) == DialogResult.OK) && (dlgsave.FileName != ""))
                {
                    string output = dlgsave.FileName;
                    // Adds ".inp" only when the chosen name has no extension: "loads" becomes
                    // "loads.inp".
                    if (Path.GetExtension(dlgsave.FileName) == "")
                    {
                        output = dlgsave.FileName;
                        output += ".inp";
                    }
                    // Copies the grid back into m_active directly rather than through GetData.
                    // Column 0 goes to Times[i], and column j+1 goes to Values[m_class, i, j], so
                    // only the selected class changes. A null cell is parsed as "0", and the old
                    // value is passed as the fallback.
                    for (int i = 0; i < m_active.RowCnt; i++)
                    {
                        m_active.Times[i] = Parse.ParseDblSafe(dgvData.Rows[i].Cells[0].Value?.ToString() ?? "0", m_active.Times[i], "");
                        for (int j = 0; j < m_active.ColCnt; j++)
                        {
                            m_active.Values[m_class, i, j] = Parse.ParseFltSafe(dgvData.Rows[i].Cells[j + 1].Value?.ToString() ?? "0", m_active.Values[m_class, i, j], "");
                        }
                    }
                    // FileInfo supplies the full path for every writer, and for zooplankton also
                    // the bare file name.
                    FileInfo fi = new FileInfo(output);

                    switch (m_active.Type)
                    {
                        case DataSeriesType.Tracer:
                            // The edited series goes back into Data at m_index before writing, so
                            // the file includes it. Each series is cast to
                            // ConcentrationDataSeries, and a failed cast lands in the catch below.
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy = new List<ConcentrationDataSeries>();
                            foreach (DataSeries d in this.Data)
                                clscopy.Add((ConcentrationDataSeries)d);
                            DataFileBase.WriteDataSeriesFile(m_model, "dser.inp", clscopy, DataSeriesType.Tracer, fi.FullName, InputFormat.TWO);
                            break;

                        case DataSeriesType.Cohesive_Sediment:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy2 = new List<ConcentrationDataSeries>();
                            foreach (DataSeries d in this.Data)
                                clscopy2.Add((ConcentrationDataSeries)d);
                            DataFileBase.WriteDataSeriesFile(m_model, "sdser.inp", clscopy2, DataSeriesType.Cohesive_Sediment, fi.FullName, InputFormat.TWO);
                            break;

                        case DataSeriesType.Noncohesive_Sediment:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy3 = new List<ConcentrationDataSeries>();
                            foreach (ConcentrationDataSeries d in this.Data)
                                clscopy3.Add(d);
                            DataFileBase.WriteDataSeriesFile(m_model, "snser.inp", this.Data, DataSeriesType.Noncohesive_Sediment, fi.FullName, InputFormat.TWO);
                            break;

                        case DataSeriesType.Contaminants:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy4 = new List<ConcentrationDataSeries>();
                            foreach (ConcentrationDataSeries d in this.Data)
                                clscopy4.Add(d);
                            DataFileBase.WriteDataSeriesFile(m_model, "txser.inp", this.Data, DataSeriesType.Contaminants, fi.FullName, InputFormat.TWO);
                            break;
                        case DataSeriesType.DryDeposition:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy5 = new List<ConcentrationDataSeries>();
                            foreach (ConcentrationDataSeries d in this.Data)
                                clscopy5.Add(d);
                            DataFileBase.WriteDataSeriesFile(m_model, "txdry.inp", this.Data, DataSeriesType.DryDeposition, fi.FullName, InputFormat.TWO);
                            break;

                        case DataSeriesType.WetDeposition:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> clscopy6 = new List<ConcentrationDataSeries>();
                            foreach (ConcentrationDataSeries d in this.Data)
                                clscopy6.Add(d);
                            DataFileBase.WriteDataSeriesFile(m_model, "txwet.inp", this.Data, DataSeriesType.WetDeposition, fi.FullName, InputFormat.TWO);
                            break;

                        case DataSeriesType.WaterQuality:
                            ConcentrationDataSeries ds = new ConcentrationDataSeries(DataSeriesType.WaterQuality,m_active.ColCnt, m_active.ClassCnt, m_active.ID);
                            // The water-quality slot receives the object returned by
                            // m_active.Clone(), not m_active itself.
                            ds = m_active.Clone() as ConcentrationDataSeries;

                            this.Data[m_index] = ds;
                            List<ConcentrationDataSeries> clscopy7 = new List<ConcentrationDataSeries>();
                            // CopyDataWQ fills clscopy7 through the ref parameter. The writer then
                            // gets the grid's KC layer count and the module's NWQV variable count,
                            // with InputFormat.NotSpecified instead of TWO.
                            CopyDataWQ(this.Data, ref clscopy7);
                            WqPslFile wqexportfile = new WqPslFile(m_model);
                            wqexportfile.WriteWqPsl(clscopy7, DataSeriesType.WaterQuality, m_model.Grid.KC, m_model.WQModule.NWQV, fi.FullName, InputFormat.NotSpecified);
                            break;

                        case DataSeriesType.Zooplankton:
                            this.Data[m_index] = m_active;
                            List<ConcentrationDataSeries> listExportData = new List<ConcentrationDataSeries>();
                            listExportData.AddRange(Data.Cast<ConcentrationDataSeries>());

                            // Unlike the other cases, which pass a fixed name, this passes the
                            // name the user chose.
                            DataFileBase.WriteDataSeriesFile(m_model, fi.Name, listExportData, DataSeriesType.Zooplankton, fi.FullName, InputFormat.TWO);
                            break;
                    }
                    // The working folder changes only after a write completes, because an
                    // exception skips this line.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgsave.FileName));
                }
            }
            catch (Exception exce)
            {
                // Export errors are shown in a message box and, unlike btnAssign_Click, are not
                // sent to Sentry.
                DialogService.Show(exce.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Does nothing until the table exists and m_ready is set. Grid edits are pulled in
            // before the grid is shown again.
            if (m_table != null && m_ready)
            {
                GetData(m_active);
                ShowData(m_active);

                // m_ready is cleared while nudClassIndex is set, so handlers that test it, this
                // one included, ignore the changes that assignment triggers.
                m_ready = false;
                // Checking SelectedIndex keeps SelectedIndex + 1 within 1..Items.Count, the
                // Minimum and Maximum set by BindDataToCbxClass.
                if (nudClassIndex.Value >= nudClassIndex.Minimum && nudClassIndex.Value <= nudClassIndex.Maximum)
                    if(cbxClass.SelectedIndex<cbxClass.Items.Count && cbxClass.SelectedIndex>=0)
                        nudClassIndex.Value = cbxClass.SelectedIndex + 1;
                m_ready = true;
            }
        }

        /// <summary>Binds data to the section.</summary>
        /// <remarks>Binds data to the CbxClass.</remarks>
        private void BindDataToCbxClass()
        {
            // Key=class index, Value=class name.
            cbxClass.DisplayMember = "Value";
            // A BindingSource over a dictionary exposes KeyValuePair items, so Key is the class
            // index and Value is the displayed name.
            cbxClass.ValueMember = "Key";

            // An empty class list throws here. PlotTS, which calls this method, does not catch it.
            var items = BindClassItems();
            if (items == null || items.Count == 0)
                throw new InvalidOperationException("No class entries found to bind.");

            // Clearing DataSource first forces the combo to rebind to the new dictionary.
            cbxClass.DataSource = null;
            cbxClass.DataSource = new BindingSource(items, null);

            nudClassIndex.Minimum = decimal.One;
            nudClassIndex.Maximum = cbxClass.Items.Count;
            // Setting Maximum below the current value clamps Value to Maximum in WinForms. So with
            // 4 items and a previous value of 7, Value becomes 4 and index 3 is selected. A
            // position counts only active classes: with classes 0 and 2 active, position 1 has key
            // 2.
            cbxClass.SelectedIndex = (int)nudClassIndex.Value - 1;
        }

        /// <summary>The active concentration class names, keyed by index.</summary>
        private Dictionary<int, string> BindClassItems()
            => SeriesClassCatalog.GetClasses(m_model, m_type, m_active)
                .Where(c => c.IsActive)
                .ToDictionary(c => c.Index, c => c.Name);

        /// <summary>
        /// Pulls the old series' grid edits in before showing the selected series. m_index is
        /// clamped to 0 when nothing is selected, and the spinner is set only when it stays within
        /// Maximum.
        /// </summary>
        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ready) return;

            GetData(m_active);
            ShowData((ConcentrationDataSeries)cbxDataSeries.SelectedItem);
            m_index = cbxDataSeries.SelectedIndex;
            if (m_index < 0) m_index = 0;
            if (m_index + 1 <= nudSeriesIndex.Maximum)
                nudSeriesIndex.Value = m_index + 1;

            // Reads m_active after ShowData has run.
            txtSeriesName.Text = m_active.Name;
        }

        // The columns of dgvColumns, as ShowFormats lays them out.
        private enum ColumnOrder { Title, Units, Format, Splits }

        /// <summary>
        /// Edits to the splits column in rows below the first, on a weighting series, only raise
        /// m_splitsEdited. Every other edit, including row 0 of the splits column, calls
        /// UpdateFormats at once.
        /// </summary>
        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ready) return;

            // Split edits are applied when the grid commits, so half-typed values
            // aren't rejected mid-keystroke.
            if (e.ColumnIndex == (int)ColumnOrder.Splits && e.RowIndex > 0 && m_active != null && m_active.IsWeighting)
            {
                m_splitsEdited = true;
                return;
            }

            UpdateFormats();
            // A change in the Format column also sets changeformat.
            if (e.ColumnIndex == (int)ColumnOrder.Format) changeformat = true;
        }

        /// <summary>The columns page lost focus: apply any edited splits.</summary>
        private void dgvColumns_Leave(object sender, EventArgs e)
        {
            CommitEditedSplits();
        }

        /// <summary>EndEdit the splits grid, then apply a pending splits edit.</summary>
        private void CommitEditedSplits()
        {
            // EndEdit comes first because committing an open cell can raise CellValueChanged and
            // set m_splitsEdited, which the next line reads.
            dgvColumns.EndEdit();

            if (!m_splitsEdited) return;

            // The flag is cleared before the splits are applied, so a commit raised during
            // ApplyEditedSplits does not apply them a second time.
            m_splitsEdited = false;
            ApplyEditedSplits();
        }

        private void frm_DataClass_Resize(object sender, EventArgs e)
        {
            // Refresh the grid when DataSource is set; a no-op otherwise.
            if (dgvData.DataSource != null)
                dgvData.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it with Cancel.
            DialogResult = DialogResult.Cancel;
        }
        #endregion Methods

    }
}
