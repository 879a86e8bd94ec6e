/*
 * Provides the series-editing actions of the per-class boundary series editor: plotting chosen
 * series, adding, removing and renaming series, importing, merging, smoothing and breakpointing
 * data, and handling the data grid's events. The handlers share the Data list, the active series
 * m_active with its position m_index, and the class index m_class, which selects the slice of
 * Values that the grid shows and edits. Most actions first call GetData(m_active) so pending grid
 * edits reach the series before it is replaced or rebuilt. m_ready is cleared while the series
 * combo box is rebound and set again afterwards. PlotTS turns the selected series, classes and
 * layers into chart lines through SeriesAggregation and shows them in a plot form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Extensions;
using EVRALIX.Controls;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Data;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Properties;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    public partial class frmSeries_byClass : frmBase
    {
        /// <summary>
        /// Builds a time-series chart from three selection masks: isSeries runs parallel to Data,
        /// isClasses filters each series' classes, and isLayer filters layers. ClsOpt and LyrOpt
        /// are cast to AggregationMode to choose between per-item, averaged or summed lines. The
        /// plot form is modal when the parent is this editor (as btnViewOptions_Click passes it)
        /// and modeless otherwise; nothing is shown when no line was produced.
        /// </summary>
        public void PlotTS(Form parent, bool[] isClasses, bool[] isSeries, bool[] isLayer,
            bool bclass = false, int ClsOpt = 0, int LyrOpt = 0)
        {
            frmPlotTS plt = new frmPlotTS(parent, m_model);
            // Chart events are wired to the main form only when this editor's parent is frmMain.
            if (m_parent is frmMain parentForChart)
            {
                parentForChart.SetEventPlotEEChart(plt);
            }
            EFDCChart c = plt.EFDC_Chart;
            c.BottomAxis.Title.Text = "Time";
            if (bclass)
            {
                // When bclass is set, the class combo box is rebound before its selection is
                // restored below.
                BindDataToCbxClass();
            }

            // The bounds start at opposite extremes so the first qualifying series sets them. For
            // example, series with times 0..10 and 5..20 give a window of 0..20.
            double tmin = double.MaxValue, tmax = double.MinValue;

            string sDatumSelected = "";
            for (int ii = 0; ii < Data.Count && ii < isSeries.Length; ii++)
            {
                // Only series with more than one time entry widen the window, and the first and
                // last rows are taken as each series' earliest and latest times, which relies on
                // times being in ascending order.
                if (isSeries[ii] && Data[ii].Times.Length > 1)
                {
                    tmin = Math.Min(Data[ii].Times[0], tmin);
                    tmax = Math.Max(Data[ii].Times[Data[ii].RowCnt - 1], tmax);
                }
            }

            if (double.IsNaN(tmin) || double.IsNaN(tmax))
            {
                return;
            }

            // The window is passed by reference, so the values used for aggregation and stored on
            // the plot form are those left after this model check.
            ModelTimeRange.CheckTimeModel(m_model, ref tmin, ref tmax, out sDatumSelected, false);


            // Reselects the current class because rebinding can reset the combo box's selection.
            if (cbxClass.Items.Count > 0)
            {
                cbxClass.SelectedValue = m_class;
            }

            // With no active series the method returns before any line is added or the form shown.
            if (m_active == null)
            {
                return;
            }

            for (int ii = 0; ii < Data.Count && ii < isSeries.Length; ii++)
            {
                if (!isSeries[ii])
                {
                    continue;
                }

                // The model's classes for this series type are filtered by the isClasses mask
                // before aggregation.
                List<SeriesClass> selectedClasses = SeriesClassCatalog.Select(
                    SeriesClassCatalog.GetClasses(m_model, m_type, Data[ii]),
                    isClasses, Data[ii]);
                // One selection can produce several lines: one per class and layer, or fewer when
                // averaging or totalling merges them, all cut to the tmin..tmax window.
                foreach (SeriesPlotLine line in SeriesAggregation.ForClasses(
                             Data[ii], selectedClasses, (AggregationMode) ClsOpt,
                             isLayer, (AggregationMode) LyrOpt, tmin, tmax))
                {
                    c.Add(ToChartSeries(c, Data[ii], line));
                }
            }

            if (c.Series.Count > 0)
            {
                // BCTSData's numbering (0 each, 1 average, 2 total), the reverse of AggregationMode's.
                plt.clsOpt = 2 - ClsOpt;
                // The layer option uses the same mirrored numbering, so LyrOpt 0 becomes 2 and 1
                // stays 1.
                plt.LyrOpt = 2 - LyrOpt;
                foreach (EFDCSeries item in c.Series)
                {
                    item.isBcTSData = true;
                }

                // The window, the masks, the boundary index and the series type are stored on the
                // plot form together with the lines.
                plt.TSPlotType = TimeSeriesPlotType.Bc;
                plt.TimeStart = tmin;
                plt.TimeEnd = tmax;
                plt.idxBC = m_index;
                plt.isClasses = isClasses;
                plt.isSeries = isSeries;
                plt.isLayer = isLayer;
                plt.bcSeriesGrpType = m_type;

                plt.EFDC_Chart.MainTitle.Text = m_model.Title;
                plt.EFDC_Chart.SubTitle.Text = Constants.BoundaryConditionTimeSeries;
                Utilities.SetControlCenter(parent, this);
                plt.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);
                plt.EFDC_Chart.Legend.Visible = true;
                plt.UpdateAxis(true, false, false);

                // ShowDialog blocks until the plot closes, so the cursor reset below runs only
                // after that in the modal case.
                if (parent is frmSeries_byClass)
                {
                    plt.ShowDialog(parent);
                }
                else
                {
                    plt.Show();
                }

                this.Cursor = Cursors.Default;
                plt.Activate();
            }
        }

        /// <summary>
        /// Chooses the Y-axis label and units from the series type and the line's class, copies the
        /// line's points into a new chart series, and leaves the chosen parameter and units in
        /// m_par and m_units as side effects.
        /// </summary>
        private EFDCSeries ToChartSeries(EFDCChart chart, ConcentrationDataSeries data, SeriesPlotLine line)
        {
            string sUnit;
            Units[] units;
            // When a parameter exists, its name replaces the unit text returned here, and that
            // text becomes both the default axis label and the title prefix.
            m_par = EFDC_Data.SeriesQuantity(m_model, data.Type, out sUnit, out units);
            sUnit = m_par != null ? m_par.Name : sUnit;
            string strQuantity = sUnit;
            if (data.Type == DataSeriesType.Concentration)
            {
                // For concentration series the label follows the mass-loading flag. Mass loading
                // gets flux units: kmol per day for class index 16, MPN per day for fecal
                // coliform, kg per day otherwise. Without mass loading only fecal coliform
                // overrides the default units, with MPN per 100 ml.
                strQuantity = data.MassLoading ? "Mass Loading" : "Concentration";
                if (data.MassLoading)
                {
                    if (line.ClassIndex == 16)
                    {
                        units = new Units[] {new UnitMassFluxKiloMolPerDay(), new UnitMassFluxKiloMolPerDay()};
                    }
                    else if (SeriesClassCatalog.IsWqFecalColiform(m_model, line.ClassIndex))
                    {
                        units = new Units[] {new UnitMassFluxMPNPerDay(), new UnitMassFluxMPNPerDay()};
                    }
                    else
                    {
                        units = new Units[] {new UnitMassFluxKgPerDay(), new UnitMassFluxKgPerDay()};
                    }
                }
                else if (SeriesClassCatalog.IsWqFecalColiform(m_model, line.ClassIndex))
                {
                    units = new Units[] {new UnitMPNPer100ml(), new UnitMPNPer100ml()};
                }
            }
            else if (data.Type == DataSeriesType.Tracer)
            {
                // The tracer's own class name is used only for an index inside the tracer class
                // list; otherwise the label stays as chosen above.
                if (line.ClassIndex >= 0 && line.ClassIndex < m_model.TracerModule.Classes.Count)
                {
                    strQuantity = m_model.TracerModule.Classes[line.ClassIndex].Name;
                }
                // ClassUnits takes a one-based class number. A null parameter or a null result
                // keeps the default units, and each array slot gets its own copy of the unit.
                Units qu = m_par?.ClassUnits(line.ClassIndex + 1);
                if (qu != null)
                {
                    units = new Units[] {UnitCopy.Of(qu), UnitCopy.Of(qu)};
                }
            }

            // m_units keeps the units of the last series built, so after a multi-line plot it
            // reflects the final line.
            m_units = units;
            EFDCSeries s = new EFDCSeries(chart);
            s.XAxis = new ChartAxis(chart, DockStyle.Bottom, true, @"Time", new Units[] {new UnitTimeDay(), new UnitTimeDay()});
            s.YAxis = new ChartAxis(chart, DockStyle.Left, true, strQuantity, units);
            s.YQuantity = m_par;
            // The title leaves out the prefix when it is empty; for example, series "Inflow" with
            // label "Layer 1" gives "Inflow, Layer 1".
            s.Title = string.IsNullOrEmpty(sUnit)
                ? $"{data.Name}, {line.Label}"
                : $"{sUnit}, {data.Name}, {line.Label}";
            // Times and Values are read by the same index, so the two lists must have equal
            // length.
            for (int r = 0; r < line.Times.Count; r++)
            {
                s.Add(line.Times[r], line.Values[r]);
            }

            return s;
        }

        /// <summary>
        /// Joins the non-empty parts with underscores, adds ".dat" and strips characters that are
        /// invalid in file names. For example, ("Flow", "", "A/B") gives "Flow_A/B.dat", which
        /// becomes "Flow_AB.dat"; the dot of the extension is a valid character and stays.
        /// </summary>
        private static string ChartFileName(params string[] parts)
        {
            string name = string.Join("_", parts.Where(p => !string.IsNullOrEmpty(p))) + ".dat";
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c.ToString(), "");
            }

            return name;
        }
 
        private void numericUpDownSeriesIndexSearch_ValueChanged(object sender, EventArgs e)
        {
            // Acts only when the user changed the spinner, so the Value assignments in the add and
            // remove handlers do not run this code.
            if (nudSeriesIndex.Focused)
            {
                // The spinner is one-based and the combo box zero-based, so spinner value 3
                // selects index 2.
                cbxDataSeries.SelectedIndex = (int)nudSeriesIndex.Value - 1;
                ShowValues(m_active);
                if (m_active != null)
                {
                    // Copies the grid back into the series: column 0 holds the time and columns
                    // 1..ColCnt hold the layers of class m_class. An unparsable time becomes 0,
                    // and a failed float.TryParse writes 0 into the value.
                    for (int ii = 0; ii < m_active.RowCnt; ii++)
                    {
                        if (dgvData.DataSource != null)
                        {
                            m_active.Times[ii] = Parse.ParseDblSafe(dgvData.Rows[ii].Cells[0].Value?.ToString() ?? "0",
                                0);
                            // The inner bound also stops at the row's cell count, so a grid with
                            // fewer columns than layers is not overrun.
                            for (int jj = 0; jj < m_active.ColCnt && (jj + 1) < dgvData.Rows[ii].Cells.Count; jj++)
                            {
                                _ = float.TryParse(dgvData.Rows[ii].Cells[jj + 1].Value?.ToString() ?? "0",
                                    out m_active.Values[m_class, ii, jj]);
                            }
                        }
                    }

                    if (this.Data.Count > 0)
                    {
                        // Stores the edited series at the newly selected combo index.
                        this.Data[cbxDataSeries.SelectedIndex] = m_active;
                    }
                }

                if (this.Data.Count > 0)
                {
                    if (cbxDataSeries.SelectedIndex < this.Data.Count)
                    {
                        ShowValues(this.Data[cbxDataSeries.SelectedIndex]);
                    }

                    // The series at the selected index then becomes active, and m_index follows
                    // it.
                    m_index = cbxDataSeries.SelectedIndex;
                    m_active = this.Data[cbxDataSeries.SelectedIndex];
                }
            }
        }

        private void btnAddSeries_Click(object sender, EventArgs e)
        {
            // Without any classes no series is created.
            if (cbxClass.Items.Count == 0)
            {
                return;
            }

            // Pending grid edits are saved into the old series before m_active is replaced.
            GetData(m_active);
            ConcentrationDataSeries previous = m_active;
            m_ready = false;
            m_index = this.Data.Count;
            // Each case sizes the new series from the model: layers from Grid.KC (1 for the
            // initial-condition, dry and wet toxic types) and classes from the matching module.
            // The series number is one-based (m_index + 1), and only water-quality concentration
            // series can be mass loading, when IWQPSL is 1. WindNewton and unlisted types only set
            // the parameter and leave m_active unchanged.
            switch (m_type)
            {
                case DataSeriesType.Concentration:
                    m_active =
                        new ConcentrationDataSeries(DataSeriesType.Concentration, m_model.Grid.KC,
                            m_model.WQModule.NWQV, m_index + 1, m_model.WQModule.IWQPSL == 1);
                    break;
                case DataSeriesType.SedimentConcentration:
                    m_active = new ConcentrationDataSeries(m_type,
                        m_model.Grid.KC, m_model.NSED, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.SediBed);
                    break;
                case DataSeriesType.SandConcentration:
                    m_active = new ConcentrationDataSeries(m_type,
                        m_model.Grid.KC, m_model.NSND, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.SandBed);
                    break;
                case DataSeriesType.ToxicConcentration:
                    m_active = new ConcentrationDataSeries(m_type,
                        m_model.Grid.KC, m_model.ChemFate.ClassCount, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.Toxics);
                    break;
                case DataSeriesType.ToxicInitialCondition:
                    m_active = new ConcentrationDataSeries(m_type,
                        1, m_model.ChemFate.ClassCount, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.Toxics);
                    break;
                case DataSeriesType.ToxicIntermediateStateInitialCondition:
                case DataSeriesType.ToxDry:
                case DataSeriesType.ToxWet:
                    m_active = new ConcentrationDataSeries(m_type,
                        1, m_model.ChemFate.ClassCount, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.Toxics);
                    break;
                case DataSeriesType.Tracer:
                    m_active = new ConcentrationDataSeries(m_type,
                        m_model.Grid.KC, m_model.TracerModule.ClassCount, m_index + 1, false);
                    m_par = m_model.GetParameter(Parameters.TracerTS);
                    break;
                case DataSeriesType.WindNewton:
                    m_par = m_model.GetParameter(Parameters.NewtonianWindTS);
                    break;
                default:
                    break;
            }
            
            // A new object in m_active shows that a series was created; otherwise the else branch
            // only restores m_index from the combo box.
            if (m_active != null && !ReferenceEquals(m_active, previous))
            {
                // Mass-loading series are marked unweighted and all others weighted.
                if (m_active.MassLoading)
                {
                    m_active.IsWeighting = false;
                }
                else
                {
                    m_active.IsWeighting = true;
                }

                // The per-layer arrays are sized to the layer count, with every weight and scale
                // set to 1. Offsets are not assigned here.
                ArrayResize.Resize1D(ref m_active.Weights, m_active.ColCnt);
                ArrayResize.Resize1D(ref m_active.ValueScale, m_active.ColCnt);
                ArrayResize.Resize1D(ref m_active.ValueOffset, m_active.ColCnt);
                for (int ii = 0; ii < m_active.ColCnt; ii++)
                {
                    m_active.Weights[ii] = 1;
                    m_active.ValueScale[ii] = 1;
                }

                this.Data.Add(m_active);
                // Clearing DataSource before reassigning the same list makes the combo box rebuild
                // its items so that the new entry appears.
                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = this.Data;
                cbxDataSeries.SelectedIndex = m_index;
                ShowData(this.Data[m_index]);
                // Maximum is raised before Value because a NumericUpDown throws when Value is set
                // above its Maximum.
                nudSeriesIndex.Maximum = this.Data.Count;
                nudSeriesIndex.Value = m_index + 1;
                txtSeriesCount.Text = this.Data.Count.ToString();
                m_ready = true;
                isSerialTotalOrNameChanged = true;
            }
            else
            {
                m_index = cbxDataSeries.SelectedIndex;
                m_ready = true;
            }

            btnImport.Enabled = true;
            btnExport.Enabled = true;
        }

        private void btnRemoveSeries_Click(object sender, EventArgs e)
        {
            if (
                DialogService.Show(Constants.SeriesDeleteConfirmation, EE_Config.ApplicationName(),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                m_index = cbxDataSeries.SelectedIndex;
                // An invalid selection skips the removal, but the spinner limit and the control
                // states are still updated below.
                if (m_index >= 0 && m_index < this.Data.Count)
                {
                    m_ready = false;
                    cbxDataSeries.DataSource = null;
                    // The combo box is unbound before the removal, and its currency manager is
                    // refreshed so that no stale position remains.
                    this.Data.RemoveAt(m_index);
                    ((CurrencyManager)cbxDataSeries.BindingContext[this.Data]).Refresh();
                    //Clean dialog completely
                    if (dgvData.DataSource != null) dgvData.BindingContext[dgvData.DataSource].CancelCurrentEdit();
                    // Unbinding removes the columns one by one; in FullColumnSelect each removal
                    // reselects a column, and that threw ArgumentOutOfRangeException.
                    dgvData.SelectionMode = DataGridViewSelectionMode.CellSelect;
                    dgvData.DataSource = null;
                    dgvData.Refresh();
                    txtSeriesName.Text = "";
                    if (this.Data.Count > 0)
                    {
                        // Keeps the same position, or the last series when the removed one was at
                        // the end. For example, removing index 2 of 3 leaves 2 series and selects
                        // index 1.
                        if (m_index >= this.Data.Count)
                        {
                            m_index = this.Data.Count - 1;
                        }

                        cbxDataSeries.DataSource = this.Data;
                        cbxDataSeries.SelectedIndex = m_index;
                        ShowData(this.Data[m_index]);
                        nudSeriesIndex.Value = m_index + 1;
                        txtSeriesCount.Text = this.Data.Count.ToString();
                    }
                    else
                    {
                        dgvData.DataSource = null;
                        txtSeriesName.Text = "";
                        // With no series left, the spinner value is set to 0 before Maximum is
                        // lowered to 0 below.
                        nudSeriesIndex.Value = 0;
                        txtSeriesCount.Text = "0";
                        cbxDataSeries.Items.Clear();
                    }

                    m_ready = true;
                    if (this.Data.Count == 0)
                    {
                        btnImport.Enabled = false;
                        btnExport.Enabled = false;
                    }
                }

                // Maximum is lowered only after Value has been moved into the new range.
                nudSeriesIndex.Maximum = this.Data.Count;
                SetActiveControls();
            }

            isSerialTotalOrNameChanged = true;
        }

        private void txtSeriesName_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter with a non-empty name renames the active series.
            if (e.KeyCode == Keys.Enter && !string.IsNullOrEmpty(txtSeriesName.Text) && m_active != null)
            {
                m_active.Name = txtSeriesName.Text;
                m_index = cbxDataSeries.SelectedIndex;
                m_ready = false;
                // The combo box is rebound to show the new name, and the previous selection is
                // restored afterwards.
                cbxDataSeries.DataSource = null;
                cbxDataSeries.DataSource = this.Data;
                cbxDataSeries.SelectedIndex = m_index;
                cbxDataSeries.Refresh();
                m_ready = true;
            }

            isSerialTotalOrNameChanged = true;
        }
        
        private void dgvData_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Outside compact mode the last grid column is shown greyed and is read-only.
            if (!m_compact && e.ColumnIndex == (dgvData.ColumnCount - 1))
            {
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = SystemColors.Control;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = true;
            }
            else if (m_compact && !m_compactSplits && e.ColumnIndex == 1)
            {
                // In compact mode without splits, column 1 is locked and greyed when its value is
                // within 1e-12 of zero. Null, DBNull and unparsable values count as 0 and are
                // locked too, while "2.5" stays editable with the default colour.
                double propVal = 0;
                if (e.Value != null && e.Value != DBNull.Value)
                {
                    _ = double.TryParse(e.Value.ToString(), out propVal);
                }
                bool isZero = Math.Abs(propVal) < 1e-12;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].ReadOnly = isZero;
                dgvData.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = isZero ? SystemColors.Control : Color.Empty;
            }
        }

        private void tsmiImportSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // A series that already holds rows needs a Yes to be overwritten; No and Cancel both
            // abort the import.
            if (m_active != null && m_active.RowCnt > 0)
            {
                if (DialogService.Show(Constants.SeriesIsInitialized, EE_Config.ApplicationName(),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
            }

            frmImportData f = new frmImportData(m_model, m_type, this.Data, m_active,
                DataSeriesAction.Import);
            if (m_active != null)
            {
                // The import dialog receives the class count of the active series, when there is
                // one, and the current class.
                f.classCount = m_active.ClassCnt;
            }
            f.classId = m_class;
            Utilities.SetControlCenter(m_parent, f);
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                m_modified = 1;
                // On OK the dialog's series replaces the active one and, when m_index is inside
                // the list, also its entry in Data.
                m_active = f.m_c_current;
                ShowValues(m_active);
                if (this.Data.Count > 0 && m_index < this.Data.Count)
                {
                    this.Data[m_index] = m_active;
                }

                isSerialTotalOrNameChanged = true;
            }
        }

        private void tsmiMergeSeries_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // Merging opens the same dialog in Merge mode without a confirmation, and on OK its
            // series becomes active.
            frmImportData f = new frmImportData(m_model, m_type, this.Data, m_active,
                DataSeriesAction.Merge);
            Utilities.SetControlCenter(this, f);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                m_active = f.m_c_current;
                ShowValues(m_active);
            }
        }

        private void tsmiSmoothSeries_Click(object sender, EventArgs e)
        {
            SmoothDataClassSeries(m_parent, m_active, m_class);
            ShowValues(m_active);
        }

        /// <summary>
        /// Smooths one class of a series. The dialog starts with the layer count and returns a
        /// one-based layer, or -1 for all layers. Each layer's column is copied into a buffer,
        /// smoothed with Smooth_S and written back, so other classes stay unchanged. For example,
        /// with 3 layers and lyr = 2 only Values[clsIdx, *, 1] changes.
        /// </summary>
        private void SmoothDataClassSeries(Form parent, ConcentrationDataSeries series, int clsIdx)
        {
            frmEnterVal f = new frmEnterVal();
            f.lyr = series.Values.GetUpperBound(2) + 1;
            f.Text = Constants.TimeSeriesDataSmoothing;
            Utilities.SetControlCenter(parent, f);
            if (f.ShowDialog(parent) == DialogResult.OK)
            {
                int lyridx = f.lyr;
                float[] layerValues = new float[series.RowCnt];
                if (lyridx != -1)
                {
                    for (int ii = 0; ii < series.RowCnt; ii++)
                    {
                        layerValues[ii] = series.Values[clsIdx, ii, lyridx - 1];
                    }

                    StatHelpers.Smooth_S(layerValues, series.RowCnt, 1.5, 1);
                    for (int ii = 0; ii < series.RowCnt; ii++)
                    {
                        series.Values[clsIdx, ii, lyridx - 1] = layerValues[ii];
                    }
                }
                else
                {
                    for (int jj = 0; jj < series.ColCnt; jj++)
                    {
                        // A fresh buffer is made for each layer so no values carry over between
                        // layers.
                        layerValues = new float[series.RowCnt];
                        for (int ii = 0; ii < series.RowCnt; ii++)
                        {
                            layerValues[ii] = series.Values[clsIdx, ii, jj];
                        }

                        StatHelpers.Smooth_S(layerValues, series.RowCnt, 1.5, 1);
                        for (int ii = 0; ii < series.RowCnt; ii++)
                        {
                            series.Values[clsIdx, ii, jj] = layerValues[ii];
                        }
                    }
                }
            }

            DialogService.Show(Constants.FinishSmoothingSeries, EE_Config.ApplicationName());
        }

        private void tsmiBreakpointSeries_Click(object sender, EventArgs e)
        {
            frmEnterVal f = new frmEnterVal();
            // The dialog asks for a rounding option, and its value goes to the breakpoint routine
            // as the criterion.
            f.m_frmType = FormTemplateType.RoundingOptionForBreakpoint;
            Utilities.SetControlCenter(m_parent, f);
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                int retRemoveCount = 0;
                // Returns a reduced series together with the number of removed points; it receives
                // the class count and the current class.
                m_active = EE_BoundaryDataEdit.BreakpointConcentrationSeries(m_model, m_active,
                    cbxClass.Items.Count, m_class, f.val, out retRemoveCount);
                txtTotal.Text = m_table.Rows.Count.ToString();
                DialogService.Show(string.Format(
                        Constants.RemoveDataPoints +
                        "\nNote: Breakpoint criteria must be met across ALL classes for each time period in order to remove the data.",
                        retRemoveCount), EE_Config.ApplicationName());
                // The grid is rebuilt from the reduced series.
                ShowData(m_active);
            }
        }
        
        private void dgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Cell changes that arrive before the table is bound are ignored; after that every
            // edit pushes the grid into the active series.
            if (m_table == null)
            {
                return;
            }

            GetData(m_active);
        }
        
        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        { 
            
            // Formats are refreshed before the shared key handler processes keys such as paste on
            // the grid's table.
            UpdateFormats();
            DataGrid.dgvData_KeyDown(sender, e, dgvData, m_table);
            // After Ctrl+V, focus moves to the name box.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.V)
            {
                txtSeriesName.Focus();
            }
        }
        
        private void dgvData_SelectionChanged(object sender, EventArgs e)
        {
            // While whole columns are selected, the cells of the grid's final row are deselected,
            // so column selections never include that row.
            if (dgvData.SelectedColumns.Count > 0)
            {
                foreach (DataGridViewCell cell in dgvData.Rows[dgvData.RowCount - 1].Cells)
                {
                    cell.Selected = false;
                }
            }
        }
        
        private void btnViewOptions_Click(object sender, EventArgs e)
        {
            GetData(m_active);
            // Nothing opens for a series without rows.
            if (m_active.RowCnt == 0)
            {
                return;
            }

            // On first use every layer is enabled, sized to the active series' layer count.
            if (this.layers == null)
            {
                //create layer options that match number of layers
                this.layers = new bool[m_active.ColCnt];
                this.layers = Enumerable.Repeat(true, m_active.ColCnt).ToArray();
            }

            if (Series == null || Series.Length != this.Data.Count)
            {
                // Array.Resize keeps the existing flags and adds false entries for new series, so
                // the mask matches Data.
                Array.Resize(ref Series, this.Data.Count);
            }

            frmViewSeriesOptions f = new frmViewSeriesOptions(m_model, true, m_type);
            f.m_cseries = m_active;
            f.isLayers = this.layers;
            f.isSeries = Series;
            // A negative lyrOpt means no choice has been stored yet, so the current view layer
            // mode is used.
            f.iLyrOpt = this.lyrOpt >= 0 ? this.lyrOpt : (int)CurrentViewLayerMode;
            f.iClsOpt = this.ClsOpt;
            f.m_lstcseries = this.Data;
            // The series being edited is always switched on in the mask.
            f.isSeries[cbxDataSeries.SelectedIndex] = true;
            f.ShowValue("Layer");
            Utilities.SetControlCenter(m_parent, f);
            f.ShowClasses(m_model, cbxClass.SelectedIndex, "Class");
            f.ShowSeries("Series");
            if (f.ShowDialog(m_parent) == DialogResult.OK)
            {
                // Passing this as parent makes PlotTS show the plot modally. The choices are then
                // kept for the next time the options open.
                PlotTS(this, f.isClasses, f.isSeries, f.isLayers, bclass: false,
                    f.iClsOpt, f.iLyrOpt);
                this.layers = f.isLayers;
                Series = f.isSeries;
                lyrOpt = f.iLyrOpt;
                this.ClsOpt = f.iClsOpt;
            }
        }
        
        private void dgvColumns_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                // F2 opens the help page for the time-series format, and the key still goes on to
                // the shared handler.
                frmReport.ShowShortcutKeys(this, "HelpTimeSeriesFormat.htm", "Help");
            }

            // The column grid's table is rebuilt from its current content for each key press
            // before the shared handler uses it.
            DataTable tb = DataGrid.GetDataTableFromDGV(dgvColumns);
            DataGrid.dgvData_KeyDown(sender, e, dgvColumns, tb);
        }
    }
}
