/*
 * Builds time-series charts from the form's list of boundary-condition data series, and handles
 * the form's buttons for adding, deleting, renaming, exporting and plotting those series. Both
 * PlotTS overloads work the same way: they take the time span of the ticked series, let
 * ModelTimeRange.CheckTimeModel confirm it, turn each series into chart lines through
 * SeriesAggregation.ForLayers, and open a frmPlotTS window. The event handlers share Data,
 * m_active, m_index and m_ready. m_ready is cleared while the combo box and spinner are rebound,
 * so their change handlers do nothing during that time. GetData(m_active) runs before the
 * selection moves, so grid edits are stored in the series being left. Export writes the whole Data
 * list in the file format of the active series type.
 */
#pragma warning disable all  

#region Using directives

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels.ChemFate;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Modules.IO.Atmospheric;
using EVRALIX.EFDC.BoundaryConditions.IO.Open;
using EVRALIX.EFDC.Modules.IO.Wind;
using EVRALIX.EFDC.BoundaryConditions.IO.WithdrawalReturn;
using EVRALIX.EFDC.BoundaryConditions.IO.HydraulicStructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

#endregion

namespace EVRALIX.EE
{
    public partial class frmSeries_SingleClass : frmBase
    {
        #region Plot methods

        /// <summary>
        /// Plots each ticked layer of each ticked series as its own line (AggregationMode.Separate)
        /// and picks a y-axis for each line from the series type and the layer index. isSeries is
        /// indexed like Data, and positions past its end count as unticked. isLayer is passed to
        /// SeriesAggregation.ForLayers unchanged.
        /// </summary>
        public void PlotTS(Form parent, bool[] isSeries, bool[] isLayer)
        {
            frmPlotTS new_plot = new frmPlotTS(parent, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(new_plot);
            EFDCChart ts_chart = new_plot.EFDC_Chart;

            ts_chart.BottomAxis.Title.Text = "Time";

            double dataTimeStart = 0;
            double dataTimeEnd = 0;
            // Only series with at least two time rows count toward the span. Times[0] and the row
            // at RowCnt - 1 are taken as that series' first and last times.
            for (int i = 0; i < Data.Count; i++)
                if (i < isSeries.Length && isSeries[i] && Data[i].Times.Length > 1)
                {
                    dataTimeStart = Math.Min(dataTimeStart, Data[i].Times[0]);
                    dataTimeEnd = Math.Max(dataTimeEnd, Data[i].Times[Data[i].RowCnt - 1]);
                }
            string msg;
            // CheckTimeModel may change both bounds through ref. A returned msg of "Cancel" ends
            // the plot silently, any other non-empty text shows a message and ends it, and only an
            // empty string lets plotting continue.
            ModelTimeRange.CheckTimeModel(m_model, ref dataTimeStart, ref dataTimeEnd, out msg, false);
            if (msg == "Cancel")
                return;
            if (msg != "")
            {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return;
            }

            string yLabel;

            for (int i = 0; i < this.Data.Count; i++)
            {
                if (i < isSeries.Length && isSeries[i])
                {
                    // Each bcPlotLine is one layer of series i, built with the checked time span,
                    // and its LayerIndex tells which data column it came from.
                    foreach (var bcPlotLine in SeriesAggregation.ForLayers(Data[i], isLayer, AggregationMode.Separate,
                                 dataTimeStart, dataTimeEnd))
                    {
                        var lyr = bcPlotLine.LayerIndex;

                        EFDCSeries series = new EFDCSeries();
                        series.XAxis = new ChartAxis(ts_chart,
                            System.Windows.Forms.DockStyle.Bottom, true, "Time",
                            new Units[2] { new UnitTimeDay(), new UnitTimeDay() }); 


                        //-------------------------------------
                        // Get parameter based on type
                        //-------------------------------------
                        m_par = EFDC.BoundaryConditions.EFDC_Data.SeriesQuantity(m_model, m_active.Type, out yLabel, out m_units);
                        // The quantity is looked up again for every line because the branches
                        // below overwrite m_par and m_units. When a parameter comes back, its name
                        // and units replace the label and units that SeriesQuantity gave.
                        yLabel = m_par != null ? m_par.Name : yLabel;
                        m_units = m_par != null ? m_par.Units : m_units;

                        // For wind series the second layer is direction, so it gets its own
                        // right-hand axis in the WindDirection parameter's units, falling back to
                        // arc degrees when the model has no such parameter.
                        if (lyr == 1 && m_active.Type == DataSeriesType.WindSpeed)
                        {
                            (series as ChartSeries).YDockType = DockStyle.Right;
                            m_par = m_model.GetParameter(Parameters.WindDirection);
                            m_units = m_par != null ? m_par.Units : new Units[2] { new UnitArcDegree(), new UnitArcDegree() };
                            (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Right,
                                true, EnumHelper.GetDescription(Parameters.WindDirection), m_units);
                            series.YQuantity = m_par;
                        }

                        else if (lyr == 1 && m_active.Type == DataSeriesType.Groundwater)                        
                        {
                            (series as ChartSeries).YDockType = DockStyle.Right;
                            (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Right,
                                true, "Water Column Constituents", null);
                        }

                        else if (m_active.Type == DataSeriesType.Air_Temperature)
                        {
                            // For air temperature, layer 0 is tied to the Cloud_Cover parameter
                            // and layer 1 to SWRatio, each with an axis titled from the
                            // parameter's description. Any other layer gets a left axis titled
                            // with its column name and no units.
                            if (lyr == 0)
                            {
                                (series as ChartSeries).YDockType = DockStyle.Left;
                                EVRALIX.EFDC.Parameter.Parameter par = m_model.GetParameter(Parameters.Cloud_Cover);
                                (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Right, true,
                                    EnumHelper.GetDescription(Parameters.Cloud_Cover), par?.Units);
                                series.YQuantity = par;
                            }
                            else if (lyr == 1)
                            {
                                (series as ChartSeries).YDockType = DockStyle.Right;
                                EVRALIX.EFDC.Parameter.Parameter par = m_model.GetParameter(Parameters.SWRatio);
                                (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Right, true,
                                    EnumHelper.GetDescription(Parameters.SWRatio), par?.Units);
                                series.YQuantity = par;
                            }
                            else
                            {
                                (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Left,
                                     true, this.Data[i].Columns[lyr], null);
                            }
                        }
                        else if (m_active.Type == DataSeriesType.Discharge)
                        {
                            // Discharge layer 0 is flow, using the WithDraw parameter's units or,
                            // without that parameter, cubic metres and cubic feet per second. All
                            // other layers go on a right axis labelled Rise/Fall.
                            if (lyr == 0)
                            {
                                m_par = m_model.GetParameter(Parameters.WithDraw);
                                m_units = m_par != null ? m_par.Units : new Units[2] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                                (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Left,
                                    true, "WithDraw/Return Flows", m_units);
                                series.YQuantity = m_par;
                            }
                            else
                            {
                                (series as ChartSeries).YDockType = DockStyle.Right;
                                (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Right, true, "Rise/Fall", null);
                            }
                            // Clearing m_par here makes the title below use the column name and
                            // unit for every discharge line, whatever layer it is.
                            m_par = null;
                        }
                        else
                        {
                            (series as ChartSeries).YAxis = new ChartAxis(ts_chart, DockStyle.Left,
                                true, yLabel, m_units);
                            series.YQuantity = m_par;
                        }

                        // A line with a parameter is titled "series name, parameter name". Lines
                        // without one, and Elector_Ratio_Curve lines, use the column and its unit;
                        // for example, series S1 with column Temp in unit C gives "S1, Temp (C)".
                        if (m_par != null && m_par.ID != Parameters.Elector_Ratio_Curve)
                        {
                            series.Title = this.Data[i].Name + ", " + m_par.Name;
                        }
                        else
                        {
                            series.Title = this.Data[i].Name + ", " + this.Data[i].Columns[lyr] + " (" + this.Data[i].Units[lyr] + ")";
                        }

                        // Add series data
                        for (var j = 0; j < bcPlotLine.Times.Count; j++)
                            series.Add(bcPlotLine.Times[j], bcPlotLine.Values[j]);

                        ts_chart.Add(series);
                        // FileName is overwritten for each line, so the chart keeps the name built
                        // from the last line added, such as label_003_name.dat when the last line
                        // belongs to the third series.
                        ts_chart.FileName = ChartFileName(yLabel, (i + 1).ToString("D3"), this.Data[i].Name);
                    }
                }
            }
            new_plot.isSeries = isSeries;
            // Flags every line on the chart as boundary-condition data for the plot window.
            for (int i = 0; i < ts_chart.Series.Count; i++)
                (ts_chart.Series[i] as EFDCSeries).isBcTSData = true;
            new_plot.TSPlotType = TimeSeriesPlotType.BoundaryConditions;
            new_plot.isLayer = isLayer;
            // The plot window receives the span as CheckTimeModel left it, not the raw data
            // bounds.
            new_plot.TimeStart = dataTimeStart;
            new_plot.TimeEnd = dataTimeEnd;
            new_plot.bcSeriesGrpType = m_type;
            new_plot.EFDC_Chart.MainTitle.Text = m_model.Title;
            new_plot.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
            new_plot.EFDC_Chart.Name = "BC_TS_" + m_active.Name;
            new_plot.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
            new_plot.EFDC_Chart.Legend.Visible = true;
            new_plot.UpdateAxis(true, false, false);
            Utilities.SetControlCenter(parent, this);
            // The plot is modal over another series form and modeless everywhere else.
            if (parent is frmSeries_SingleClass)
                new_plot.ShowDialog(parent);
            else
                new_plot.Show();
        }

        #endregion

        #region Events

        /// <summary>
        /// Writes all series of this form to one input file chosen by the user. The dialog title
        /// and filter follow the active series type, and types not listed keep the dialog's
        /// defaults.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFile = new SaveFileDialog();
                saveFile.InitialDirectory = FolderSettings.GetWorkingFolder(m_model.AnalysisPath);
                switch (m_active.Type)
                {
                    case DataSeriesType.Air_Temperature:
                        saveFile.Title = "Save an ASER File";
                        saveFile.Filter = "Atmospheric Time Series (aser.inp)|aser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.WindSpeed:
                        saveFile.Title = "Save an WSER File";
                        saveFile.Filter = "Wind Time Series (wser.inp)|wser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.WaterSurfaceElevations:
                        saveFile.Title = "Save an PSER File";
                        saveFile.Filter = "Pressure Time Series (pser.inp)|pser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Discharge:
                        saveFile.Title = "Save an QWRS File";
                        saveFile.Filter = "Widthdrawal/Return Series (qwrs.inp)|qwrs.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.HydraulicStructure:
                        saveFile.Title = "Save an QCTLSER File";
                        saveFile.Filter = "Operation rules for hydraulic structure control (qctlser.inp)|qctlser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                    case DataSeriesType.Groundwater:
                        saveFile.Title = "Save an GWSER File";
                        saveFile.Filter = "Groundwater Time Series (gwser.inp)|gwser.inp|EFDC+ Input Files (*.inp,*.sdf)|*.inp|All Files (*.*)|*.*";
                        break;
                }
                if (saveFile.ShowDialog(this) == DialogResult.OK && saveFile.FileName != "")
                {
                    //validate grid data        
                    for (int i = 0; i < m_active.RowCnt; i++)
                    {
                        string val = dgvData.Rows[i].Cells[0].Value != null ? dgvData.Rows[i].Cells[0].Value.ToString() : "0";
                        m_active.Times[i] = Parse.ParseDblSafe(val, m_active.Times[i]);
                        for (int j = 0; j < m_active.ColCnt; j++)
                        {
                            val = dgvData.Rows[i].Cells[j + 1].Value != null ? dgvData.Rows[i].Cells[j + 1].Value.ToString() : "0";
                            m_active.Values[i, j] = Parse.ParseFltSafe(val, m_active.Values[i, j]);
                        }
                    }
                    FileInfo file = new FileInfo(saveFile.FileName);
                    // The edited active series replaces its slot in Data, so the file holds the
                    // grid's current state.
                    this.Data[m_index] = m_active;
                    switch (m_active.Type)
                    {
                        case DataSeriesType.Air_Temperature:
                            List<AtmosphericDataSeries> aseries = new List<AtmosphericDataSeries>();
                            // The typed foreach casts every element of Data. If the list holds any
                            // other series type, an InvalidCastException is thrown, and the catch
                            // below reports it.
                            foreach (AtmosphericDataSeries series in this.Data)
                            {
                                aseries.Add(series);
                            }
                            ASerFile aser = new ASerFile(m_model.AtmModule, m_model);
                            aser.WriteToFile(m_model, aseries, file.FullName);
                            break;
                        case DataSeriesType.WindSpeed:
                            List<WindDataSeries> wseries = new List<WindDataSeries>();
                            foreach (WindDataSeries series in this.Data)
                            {
                                wseries.Add(series);
                            }
                            WSerFile wser = new WSerFile(m_model.WindModule, m_model);
                            wser.WriteToFile(m_model, wseries, file.FullName);
                            break;
                        case DataSeriesType.WaterSurfaceElevations:
                            List<WSELDataSeries> pseries = new List<WSELDataSeries>();
                            foreach (WSELDataSeries series in this.Data)
                            {
                                pseries.Add(series);
                            }
                            PserFile pser = new PserFile(m_model);
                            pser.WriteToFile(pseries, file.FullName);
                            break;
                        case DataSeriesType.Discharge:
                            List<WithdrawlReturnDataSeries> qseries = new List<WithdrawlReturnDataSeries>();
                            // Each element is cast explicitly, so a series of another type throws
                            // and ends the export through the catch below.
                            foreach (DataSeries series in this.Data)
                            {
                                qseries.Add((WithdrawlReturnDataSeries)series);
                            }
                            QwrsFile qwrs = new QwrsFile(m_model);
                            qwrs.WriteToFile(qseries, file.FullName);
                            break;
                        case DataSeriesType.HydraulicStructure:
                            List<ControlDataSeries> cqseries = new List<ControlDataSeries>();
                            foreach (DataSeries series in this.Data)
                            {
                                cqseries.Add((ControlDataSeries)series);
                            }
                            QctlSerFile qctlser = new QctlSerFile(m_model);
                            qctlser.WriteToFile(cqseries, file.FullName);
                            break;
                        case DataSeriesType.Groundwater:
                            List<GroundwaterDataSeries> gqseries = new List<GroundwaterDataSeries>();
                            foreach (DataSeries series in this.Data)
                            {
                                gqseries.Add((GroundwaterDataSeries)series);
                            }
                            EFDC.BoundaryConditions.IO.Groundwater.GwSerFile gwser = new EFDC.BoundaryConditions.IO.Groundwater.GwSerFile(m_model);
                            gwser.WriteToFile(gqseries, file.FullName);
                            break;
                    }
                    // After a write, the chosen folder becomes the working folder for later
                    // dialogs.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFile.FileName));
                }
            }
            catch (Exception ex)
            {
                // Any failure in parsing, casting or writing ends in an error box. Grid values
                // already copied into m_active and Data stay there.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void cbxDataSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ready)
                return;
            // Stores grid edits into the series being left before the newly chosen series is
            // shown.
            GetData(m_active);
            ShowData((DataSeries)cbxDataSeries.SelectedItem);
            // SelectedIndex is -1 when nothing is selected, and that is clamped to 0. The spinner
            // is one-based, so index 2 shows 3, and it is set only when the value fits under its
            // Maximum.
            m_index = cbxDataSeries.SelectedIndex;
            if (m_index < 0)
                m_index = 0;
            if (m_index + 1 <= nudSeriesIndex.Maximum)
                nudSeriesIndex.Value = m_index + 1;
            txtSeriesName.Text = m_active.Name;
        }

        private void dgvColumns_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ready)
                return;

            // Any edit in the columns grid reformats the data, and an edit in column 2 also raises
            // the changeformat flag.
            UpdateFormats();

            if (e.ColumnIndex == 2)
                changeformat = true;
        }

        /// <summary>
        /// Appends a new empty series of the form's type and selects it. m_index becomes the old
        /// count, so with 3 series the new one gets index 3 and is constructed with the number 4.
        /// </summary>
        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // Keeps the combo and spinner handlers from acting while the list is rebound below.
            m_ready = false;
            m_index = Data.Count;
            switch (m_type)
            {
                case DataSeriesType.Air_Temperature:
                    m_active = new AtmosphericDataSeries(m_index + 1);
                    break;
                case DataSeriesType.WindSpeed:
                    m_active = new WindDataSeries(m_index + 1);
                    break;
                case DataSeriesType.WaterSurfaceElevations:
                    m_active = new WSELDataSeries(m_index + 1);
                    break;
                case DataSeriesType.ICE:
                    m_active = new IceDataSeries(m_index + 1);
                    break;
                case DataSeriesType.VEG:
                    m_active = new VegDataSeries(m_index + 1);
                    break;
                case DataSeriesType.HydraulicStructure:
                    m_active = new ControlDataSeries(m_index + 1);
                    break;
                case DataSeriesType.Discharge:
                    m_active = new WithdrawlReturnDataSeries(m_model, m_index + 1);
                    break;
                case DataSeriesType.Groundwater:
                    // A groundwater series gets 4 columns plus one per tracer class, one per
                    // chemical-fate class and NSXD more. For example, 2 tracer classes, 1 chemical
                    // class and NSXD of 3 give 10 columns.
                    m_active = new GroundwaterDataSeries(m_model, 4 + m_model.TracerModule.ClassCount + m_model.ChemFate.ClassCount + m_model.NSXD, m_index + 1);
                    break;
                case DataSeriesType.SedimentLoad:
                    break;
            }
            Data.Add(m_active);
            // Setting DataSource to null and back makes the combo box reread Data and show the new
            // item.
            cbxDataSeries.DataSource = null;
            cbxDataSeries.DataSource = Data;
            if (cbxDataSeries.Items.Count > 0)
            {
                cbxDataSeries.SelectedIndex = m_index;
            }
            ShowData(Data[m_index]);
            // Maximum is raised before Value is set, because a NumericUpDown throws when Value
            // goes above Maximum.
            nudSeriesIndex.Maximum = Data.Count;
            nudSeriesIndex.Value = m_index + 1;
            txtSeriesCount.Text = Data.Count.ToString();
            m_ready = true;
            // Marks that the number or names of series changed.
            isSerialTotalOrNameChanged = true;
            this.btnImport.Enabled = true;
            this.btnExport.Enabled = true;
        }

        /// <summary>
        /// Deletes the selected series after confirmation and then shows the series that takes its
        /// place.
        /// </summary>
        private void btnDeleteSeries_Click(object sender, EventArgs e)
        {
            if (DialogService.Show(Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                m_index = cbxDataSeries.SelectedIndex;
                if (m_index >= 0 && m_index < Data.Count)
                {
                    m_ready = false;
                    cbxDataSeries.DataSource = null;
                    Data.RemoveAt(m_index);
                    // The combo's binding keeps its old position until refreshed; selecting
                    // below it in the shorter list then threw "list position".
                    ((CurrencyManager)cbxDataSeries.BindingContext[Data]).Refresh();
                    // DeletedSeries records the index the series had at the moment of removal, so
                    // each later entry refers to the already shortened list.
                    DeletedSeries.Add(m_index);
                    isSerialTotalOrNameChanged = true;
                    // Pending grid edits are cancelled before the grid is unbound so they are not
                    // pushed into a removed series.
                    if (dgvData.DataSource != null) dgvData.BindingContext[dgvData.DataSource].CancelCurrentEdit();
                    this.dgvData.DataSource = null;
                    this.dgvData.Refresh();
                    txtSeriesName.Text = "";
                    if (Data.Count > 0)
                    {
                        // Deleting the last item moves the selection up. With 3 series, deleting
                        // index 2 leaves 2 and selects index 1; otherwise the following series
                        // moves into the same index.
                        if (m_index >= Data.Count)
                            m_index = Data.Count - 1;
                        cbxDataSeries.DataSource = Data;
                        cbxDataSeries.SelectedIndex = m_index;
                        ShowData(Data[m_index]);
                        nudSeriesIndex.Value = m_index + 1;
                        txtSeriesCount.Text = Data.Count.ToString();
                    }
                    else
                    {
                        dgvData.DataSource = null;
                        txtSeriesName.Text = "";
                        nudSeriesIndex.Value = 0;
                        txtSeriesCount.Text = "0";
                        cbxDataSeries.Items.Clear();
                    }
                    m_ready = true;

                    // With no series left, import and export are disabled, and btnAddSeries_Click
                    // enables them again.
                    if (Data.Count == 0)
                    {
                        this.btnImport.Enabled = false;
                        this.btnExport.Enabled = false;
                    }

                }
                // Runs even when no valid series was selected, so the controls and the spinner's
                // upper bound always match the current count.
                SetActiveControls();
                nudSeriesIndex.Maximum = Data.Count;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally and reports a cancel
            // to its caller.
            DialogResult = DialogResult.Cancel;
        }

        private void btnPlot_ButtonClick(object sender, EventArgs e)
        {
            // Forwards the split button's main click to the plain plot handler.
            btnPlot_Click(sender, e);
        }

        /// <summary>
        /// lyrOpt chooses the aggregation. A value of 2 (Separate) goes to the other overload.
        /// Values 0 and 1 are cast to AggregationMode, and ForLayers combines the ticked layers of
        /// each series into lines that share one y-axis.
        /// </summary>
        public void PlotTS(Form parent, int lyrOpt, bool[] isSeries, bool[] isLayer)
        {
            if (lyrOpt == 2)
            {
                PlotTS(parent, isSeries, isLayer);
                return;
            }

            // Starting from the extremes lets the first qualifying series set both bounds.
            // isSeries is read at every index of Data here.
            double dataTimeStart = double.MaxValue;
            double dataTimeEnd = double.MinValue;
            for (int i = 0; i < Data.Count; i++)
            {
                if (isSeries[i] && Data[i].Times.Length > 1)
                {
                    var dataTimeBeg = Data[i].Times[0];
                    var dataTimeEnd2 = Data[i].Times[Data[i].RowCnt - 1];
                    dataTimeStart = Math.Min(dataTimeBeg, dataTimeStart);
                    dataTimeEnd = Math.Max(dataTimeEnd2, dataTimeEnd);
                }
            }
            if (double.IsNaN(dataTimeStart) || double.IsNaN(dataTimeEnd))
                return;
            string msg;
            ModelTimeRange.CheckTimeModel(m_model, ref dataTimeStart, ref dataTimeEnd, out msg, false);
            // Any non-empty msg from CheckTimeModel, including "Cancel", shows the timing message
            // and stops.
            if (msg != "")
            {
                DialogService.Show("Bad Plot Timing!  Try again.");
                return;
            }

            frmPlotTS new_plot = new frmPlotTS(parent, m_model);
            if (m_parent is frmMain)
                (m_parent as frmMain).SetEventPlotEEChart(new_plot);
            EFDCChart ts_chart = new_plot.EFDC_Chart;

            ts_chart.BottomAxis.Title.Text = "Time";

            string yLabel;
            // All lines share one quantity, label and unit set, taken once from the active series
            // type.
            m_par = EFDC.BoundaryConditions.EFDC_Data.SeriesQuantity(m_model, m_active.Type, out yLabel, out m_units);
            yLabel = m_par != null ? m_par.Name : yLabel;

            for (int i = 0; i < Data.Count && i < isSeries.Length; i++)
            {
                if (isSeries[i])
                {
                    foreach (var bcPlotLine in SeriesAggregation.ForLayers(Data[i], isLayer, (AggregationMode)lyrOpt,
                                 dataTimeStart, dataTimeEnd))
                    {
                        EFDCSeries series = new EFDCSeries();
                        series.XAxis = new ChartAxis(ts_chart,
                            System.Windows.Forms.DockStyle.Bottom, true, "Time",
                            new Units[2] { new UnitTimeDay(), new UnitTimeDay() });
                        series.YAxis = new ChartAxis(ts_chart, System.Windows.Forms.DockStyle.Left,
                            true, yLabel, m_units);
                        series.YQuantity = m_par;
                        // The line title pairs the series name with the label ForLayers gives for
                        // the combined layers.
                        series.Title = Data[i].Name + ", " + bcPlotLine.Label;

                        // Add series values
                        for (var j = 0; j < bcPlotLine.Times.Count; j++)
                            series.Add(bcPlotLine.Times[j], bcPlotLine.Values[j]);

                        ts_chart.Add(series);
                        // The file name ends in Total when lyrOpt is 0 and Averaged otherwise,
                        // e.g. label_002_name_Total.dat.
                        ts_chart.FileName = ChartFileName(yLabel, (i + 1).ToString("D3"), Data[i].Name, lyrOpt == 0 ? "Total" : "Averaged");
                    }
                }
            }
            // No window opens when no line was produced, for example when no series is ticked.
            if (ts_chart.Series.Count > 0)
            {
                new_plot.isSeries = isSeries;
                for (int i = 0; i < ts_chart.Series.Count; i++)
                    (ts_chart.Series[i] as EFDCSeries).isBcTSData = true;
                new_plot.TSPlotType = TimeSeriesPlotType.BoundaryConditions;
                new_plot.isLayer = isLayer;
                // The plot window keeps BCTSData's numbering, AggregationMode's Sum 0 / Average 1 /
                // Separate 2.
                new_plot.LyrOpt = lyrOpt;
                new_plot.TimeStart = dataTimeStart;
                new_plot.TimeEnd = dataTimeEnd;
                new_plot.bcSeriesGrpType = m_type;
                new_plot.EFDC_Chart.MainTitle.Text = m_model.Title;
                new_plot.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
                new_plot.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                new_plot.EFDC_Chart.Legend.Visible = true;
                new_plot.UpdateAxis(true, false, false);
                Utilities.SetControlCenter(parent, this);
                if (parent is frmSeries_SingleClass)
                    new_plot.ShowDialog(parent);
                else
                    new_plot.Show();
            }
        }

        #endregion

        /// <summary>
        /// Joins the non-empty parts with underscores, adds .dat, and removes any character that is
        /// invalid in file names. For example, ("Temp", "001", "Gate A/B") gives "Temp_001_Gate
        /// AB.dat". Skipping null and empty parts avoids doubled underscores.
        /// </summary>
        private static string ChartFileName(params string[] parts)
        {
            string fileName = string.Join("_", parts.Where(p => !string.IsNullOrEmpty(p))) + ".dat";
            foreach (char c in Path.GetInvalidFileNameChars())
                fileName = fileName.Replace(c.ToString(), "");
            return fileName;
        }

        private void nudSeriesIndex_ValueChanged(object sender, EventArgs e)
        {
            if (!m_ready)
                return;
            // The spinner is one-based, so a value of 1 selects index 0. Setting SelectedIndex
            // raises the combo's change handler when the index actually changes.
            m_index = (int)nudSeriesIndex.Value - 1;
            cbxDataSeries.SelectedIndex = m_index;
            if (m_index >= 0 && m_index < Data.Count)
                ShowData(Data[m_index]);
        }

        private void txtSeriesName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter with a non-empty name renames the active series. The combo is then rebound so
            // its item text shows the new name, and m_ready keeps the selection handler from
            // firing during the rebinding.
            if (e.KeyCode == Keys.Enter && !string.IsNullOrEmpty(txtSeriesName.Text) && m_active != null)
            {
                m_active.Name = txtSeriesName.Text;
                m_index = cbxDataSeries.SelectedIndex;
                m_ready = false;
                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = Data;
                cbxDataSeries.SelectedIndex = m_index;
                cbxDataSeries.Refresh();
                m_ready = true;
            }
            // The change flag is set on every key press in the name box, not only on Enter.
            isSerialTotalOrNameChanged = true;
        }

        private void btnRosePlot_Click(object sender, EventArgs e)
        {
            if (m_active == null)
                return;
            // GetValues(m_active) runs before the value array is read, so the rose uses the values
            // currently held by the active series.
            GetValues(m_active);
            int count = m_active.RowCnt;
            float[] direction = new float[count];
            float[] speed = new float[count];
            for (int i = 0; i < count; i++)
            {
                // Value column 0 is read as direction and column 1 as speed, each narrowed to
                // float.
                direction[i] = (float)m_active.Values[i, 0];
                speed[i] = (float)m_active.Values[i, 1];
            }
            // This cast throws InvalidCastException when the active series is not a
            // WindDataSeries.
            var windData = (EVRALIX.EFDC.BoundaryConditions.WindDataSeries)m_active;
            EVRALIX.Controls.frmRose rose = new EVRALIX.Controls.frmRose();
            // The series times go to the rose together with the base date from the model's
            // run-control timing.
            rose.BindData(m_active.Name, m_active.Times, m_model.JsonInputData.RunControl.Timing.BaseDate, direction, speed, windData.ISWDINT, RoseType.ByAll);
            Utilities.SetControlCenter(this, rose);
            rose.Show();
        }
    }
}
