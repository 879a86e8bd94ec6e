/*
 * Builds a channel-index file by interpolating raw X,Y,CI data onto the model grid, lets the user
 * pick input files, and charts habitat results. Each plot button calls PlotSeries with a chart
 * kind. PlotSeries finds the offset of HabStart in m_times and hands the chart to one BindSeries_
 * method. That method pairs m_times[i + offset] with the i-th entry of a result array (AreaTotal,
 * VolumeTotal, TotHSC, SaveVal, TotVol, HabIdxTotal or YVal) for each i below HabCnt. Those
 * arrays, HabCnt, HabStart and m_times are form state that these methods only read. The
 * running-average handler reduces XVal/YVal samples to one value per day, optionally smooths them,
 * and passes the result to ExportRAToFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    //****************************************************************
    //** New C Index and Habitat Form
    //****************************************************************
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Shows only the plot button that belongs to the selected secondary output and sets a
        /// matching tooltip. The combo index is not the PlotSeries index: item 4 (WUV) shows the
        /// button that calls PlotSeries(2), while items 3 and 5 lead to PlotSeries(3) and
        /// PlotSeries(5). An index outside 0 to 6, such as -1 when nothing is selected, hides every
        /// button and leaves the tooltip unchanged.
        /// </summary>
        private void cbxHSCSecondary_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The discharge text box, its label and the WUA-versus-discharge button belong only to
            // item 2.
            lblTvsQ.Visible = cbxHSCSecondary.SelectedIndex == 2;
            txtTvsQ.Visible = cbxHSCSecondary.SelectedIndex == 2;
            btnViewWUAVersusQ.Visible = cbxHSCSecondary.SelectedIndex == 2;
            btnViewWUATimeSeries.Visible = cbxHSCSecondary.SelectedIndex == 1;
            btnViewHSCTimeSeries.Visible = cbxHSCSecondary.SelectedIndex == 3;
            btnViewWUVTimeSeries.Visible = cbxHSCSecondary.SelectedIndex == 4;
            btnViewTotalVolumeTimeSeries.Visible = cbxHSCSecondary.SelectedIndex == 5;
            btnViewParamTimeSeries.Visible = cbxHSCSecondary.SelectedIndex == 6;

            switch (cbxHSCSecondary.SelectedIndex)
            {
                case 0:
                    // Item 0 has no plot of its own, so its tooltip is cleared rather than left
                    // over from the previous choice.
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "");
                    break;
                case 1:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Weighted Usable Area (WUA)");
                    break;
                case 2:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Weighted Usable Area (WUA) as a function of discharge.");
                    break;
                case 3:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Habitat Suitability Criteria (HSC)");
                    break;
                case 4:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Weighted Usable Volume (WUV)");
                    break;
                case 5:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of Total Available Volume");
                    break;
                case 6:
                    toolTipHabitatC.SetToolTip(cbxHSCSecondary, "Time series of selected parameter");
                    break;
            }
        }

        /// <summary>
        /// Interpolates the loaded raw data onto every grid cell and keeps the result in ChanelIdx.
        /// When an output path is given, it also writes the flagged cells as I, J, CI rows.
        /// </summary>
        private void cmdBuildIJChannelIndex_Click(object sender, EventArgs e)
        {
            // Holds one value per active cell, indexed 0 to LC - 1, and is filled in place by
            // Interpolate through the ref argument.
            float[] AreaChIdx = new float[m_model.Grid.LC];

            int iCell, N;

            // m_files is filled by the raw-data browse button; without at least one file there is
            // nothing to interpolate.
            if (m_files == null || m_files.Count < 1)
            {
                DialogService.Show("Missing Raw Data File!");
                return;
            }

            Interpolations.Interpolate(m_model.Grid, ref AreaChIdx, this.m_files, this.m_polygons, null, this.m_quads, this.m_neighbours, this.m_power);
            // Lis1 holds one flag per cell and decides which cells are written. Values of
            // unflagged cells stay in ChanelIdx but are left out of the file.
            bool[] Lis1 = Interpolations.GetCells(m_model.Grid, ref AreaChIdx, m_polygons);

            // Stored before the output-path check, so the interpolated index is kept even when no
            // file is written.
            ChanelIdx = AreaChIdx;

            // With an empty path the method returns quietly, without the completion message.
            if (string.IsNullOrWhiteSpace(txtOutput.Text)) { return; }

            N = 0;
            try
            {
                using (StreamWriter sw = new StreamWriter(txtOutput.Text))
                {
                    // Header lines begin with C, which sets them apart from the data rows below.
                    sw.WriteLine(string.Format("C Channel Index File: {0}", m_hab.HabitatRun));
                    sw.WriteLine(string.Format("C"));
                    sw.WriteLine(string.Format("C  {0} {1} {2}", "I", "J", "CI"));

                    for (iCell = 0; iCell < m_model.Grid.LC; iCell++)
                    {
                        if (Lis1[iCell])
                        {
                            N++;
                            Cell c = m_model.Grid.Cells[iCell];
                            // Each row holds column, row and value, each after a space; the first
                            // two are right-aligned in five characters, the value in ten with four
                            // decimals. Column 12, row 7, value 0.5 gives "    12     7
                            // 0.5000".
                            sw.WriteLine(" {0,5:D} {1,5:D} {2,10:F4}", c.Col, c.Row, AreaChIdx[iCell]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A write error is reported here, but the code below still runs. The count then
                // covers only the rows written before the failure, and the path is still copied
                // into the channel-index box.
                CommonLib.ShowReadWriteFileError(txtOutput.Text, ex, true);
            }

            DialogService.Show(string.Format("Finished generating channel index file for {0} cells.", N));
            // Fills the channel-index file box, the same box btnHBrowse1 sets, with the file just
            // written.
            txtHabitatFile1.Text = txtOutput.Text;
        }

        /// <summary>
        /// Reads the chosen raw-data file as an overlay layer and adds it to both m_data and
        /// m_files. Earlier entries are kept, so repeated browsing accumulates files for the
        /// channel-index build.
        /// </summary>
        private void btnBrowseData_Click(object sender, EventArgs e)
        {
            try
            {
                // Multiselect is left at its default of false, so FileNames holds just the one
                // chosen file.
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "X,Y,CI Raw Data File| *.dat; *.txt; *.raw; *.bed; *.chi | All Files(*.*) | *.*";
                // Opens in the "#habitat" subfolder of the model folder, the same place the
                // channel-index browser uses.
                ofd.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#habitat\\");
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtDataFile.Text = ofd.FileName;
                    foreach (string fileName in ofd.FileNames)
                    {
                        OverlayLayer m_Layer;
                        m_Layer = new OverlayLayer();
                        // A read failure jumps to the catch, so a file that cannot be read is
                        // added to neither list.
                        m_Layer.ReadFromFile(fileName, true);
                        m_data.Add(m_Layer);
                        this.m_files.Add(new FileItem(fileName));
                    }

                    // Stored as the working folder, which the polygon browser opens by default.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                }
            }
            catch (System.Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Several files may be selected, but only the first selected name goes into the text box.
        /// </summary>
        private void btnHBrowse1_Click(object sender, EventArgs e)
        {

            try
            {
                OpenFileDialog ofd = new OpenFileDialog();

                ofd.Title = "Open Chanel Index File";
                ofd.Filter = "Channel Index File (*.ci)|*.ci|All Files (*.*)|*.*";
                ofd.FilterIndex = 1;
                ofd.Multiselect = true;
                ofd.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, "#habitat\\");

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtHabitatFile1.Text = ofd.FileName;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                }


            }
            catch (System.Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Picks a polygon or overlay file for txtHabitatFile2. It opens in the working folder
        /// rather than the habitat folder, and only the first selected name is kept.
        /// </summary>
        private void btnHBrowse2_Click(object sender, EventArgs e)
        {

            try
            {
                OpenFileDialog ofd = new OpenFileDialog();


                ofd.Title = "Open Polygon File";
                ofd.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                ofd.FilterIndex = 1;
                ofd.Multiselect = true;
                ofd.InitialDirectory = FolderSettings.GetWorkingFolder("");

                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtHabitatFile2.Text = ofd.FileName;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(ofd.FileName));
                }


            }
            catch (System.Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnViewHSCTimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(3);
        }

        /// <summary>
        /// Adds one WUA point per habitat step, placing the i-th AreaTotal value at model time
        /// index i + ib. Steps that would run past the end of m_times are dropped.
        /// </summary>
        private void BindSeries_WUA(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Area", new EVRALIX.Common.UnitConversion.Units[]
            {
                new EVRALIX.Common.UnitConversion.UnitAreaSqMeter(),
                new EVRALIX.Common.UnitConversion.UnitAreaSqFoot()
            });
            series.Title = string.Format("WUA: {0}", this.m_hab.HabitatRun);
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], AreaTotal[i]));
                }
            }
            chart.Add(series);
        }
        /// <summary>
        /// Uses the same pairing as the WUA plot but reads HabIdxTotal and draws it on an axis
        /// without units.
        /// </summary>
        private void BindSeries_CompositeIndex(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Habitat Index", null);
            series.Title = string.Format("Composite Habitat Index");
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], HabIdxTotal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Draws up to three series on one chart. Suitable volume and area both go on the right
        /// axis. On the left axis goes the values series of the first habitat criterion that has
        /// ShowValues set.
        /// </summary>
        private void BindSeries_CSL(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, "Suitable Habitat Volume", new EVRALIX.Common.UnitConversion.Units[]
               {
                    new EVRALIX.Common.UnitConversion.UnitVolumeCubicMeter(),
                    new EVRALIX.Common.UnitConversion.UnitVolumeCubicFoot()
               });
            series.YDockType = DockStyle.Right;
            series.Title = string.Format("Volume");
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], VolumeTotal[i]));
                }
            }
            chart.Add(series);



            // add area
            series = new EFDCSeries(chart);
            // series is a ref parameter, so after the reassignment just above, the caller's
            // variable refers to this area series; the volume series is already on the chart.
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Right, true, "Suitable Habitat Area", new EVRALIX.Common.UnitConversion.Units[]
               {
                    new EVRALIX.Common.UnitConversion.UnitAreaSqMeter(),
                    new EVRALIX.Common.UnitConversion.UnitAreaSqFoot()
               });
            series.YDockType = DockStyle.Right;
            series.Title = string.Format("Area");
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], AreaTotal[i]));
                }
            }
            chart.Add(series);


            //add parameter
            series = new EFDCSeries(chart);

            // The break means only the first criterion with ShowValues set is plotted. If none has
            // it set, this third series is never added to the chart.
            for (int ihab = 0; ihab < m_hab.nHab; ihab++)
            {
                HabitatType hab = m_hab.HabitatCriteria[ihab];
                if (hab.ShowValues)
                {
                    if (hab.Par != null)
                    {
                        // When a parameter is attached, its name and units label the axis;
                        // otherwise the criterion description is used with no units.
                        series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, hab.Par.Name, hab.Par.Units);
                    }
                    else
                    {
                        series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, hab.Desc, null);
                    }
                    series.Title = hab.Desc;
                    for (int i = 0; i < HabCnt; i++)
                    {
                        if (i + ib < m_times.Length)
                        {
                            // SaveVal holds one value per habitat step and is the same array the
                            // parameter plot reads.
                            series.Add(new DataPoint(m_times[i + ib], SaveVal[i]));
                        }
                    }
                    chart.Add(series);
                    break;
                }
            }
            // Volume and area share the right axis, so its title is replaced with one that names
            // both, each followed by its cubic-metre or square-metre prefix text.
            chart.RightAxis.Title.Text = string.Format("Suitable Habitat Volume {0}, and Area {1}", new EVRALIX.Common.UnitConversion.UnitVolumeCubicMeter().AsPrefix(), new EVRALIX.Common.UnitConversion.UnitAreaSqMeter().AsPrefix());
        }

        /// <summary>
        /// Plots VolumeTotal, the same values as the volume series of the suitable-habitat plot,
        /// under a WUV title.
        /// </summary>
        private void BindSeries_WUVTS(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Volume", new EVRALIX.Common.UnitConversion.Units[]
                {
                    new EVRALIX.Common.UnitConversion.UnitVolumeCubicMeter(),
                    new EVRALIX.Common.UnitConversion.UnitVolumeCubicFoot()
                });
            series.Title = string.Format("WUV: {0}", this.m_hab.HabitatRun);
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], VolumeTotal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Plots WUA against discharge instead of time. AreaTotal is first laid out as a time
        /// series. Each DataTvsQ point then supplies a time (X) at which WUA is interpolated and a
        /// discharge (Y) used as the horizontal coordinate.
        /// </summary>
        private void BindSeries_WUATvsQ(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, "Discharge", new EVRALIX.Common.UnitConversion.Units[]
                {
                    new EVRALIX.Common.UnitConversion.UnitFlowCubicMeterPerSecond(),
                    new EVRALIX.Common.UnitConversion.UnitFlowCubicFootPerSecond()
                });

            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Weighted Usable Area", new EVRALIX.Common.UnitConversion.Units[]
                {
                    new EVRALIX.Common.UnitConversion.UnitAreaSqMeter(),
                    new EVRALIX.Common.UnitConversion.UnitAreaSqFoot()
                });
            series.Title = string.Format("WUA: {0}", this.m_hab.HabitatRun);
            TimeSeriesData TVals = new TimeSeriesData(m_model.Timing.DateBase);
            // iSeg is passed by reference on every call and never reset, so whatever segment
            // position Interpolate_Array leaves in it carries over to the next DataTvsQ point.
            int iSeg = 0;
            double dVal = 0;
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    TVals.AddPoint(m_times[i + ib], AreaTotal[i]);
                }
            }
            for (int i = 0; i < DataTvsQ.Count; i++)
            {
                dVal = TVals.Interpolate_Array(DataTvsQ[i].X, ref iSeg, false);
                // For example, a DataTvsQ point (3.25, 40) plots the WUA interpolated at time 3.25
                // against a discharge of 40.
                series.Add(new DataPoint(DataTvsQ[i].Y, dVal));
            }
            chart.Add(series);
        }

        /// <summary>
        /// Plots SaveVal for the criterion at isavehsc in HabHSC. An iParam of 1000 selects a fixed
        /// channel-index label with no units instead of reading Par.
        /// </summary>
        private void BindSeries_Param(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            if (((HabitatType)m_hab.HabHSC[isavehsc]).iParam == 1000)
            {
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Chanel Index", null);
                series.Title = string.Format("Channel Index");
            }
            else
            {
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, ((HabitatType)m_hab.HabHSC[isavehsc]).Par.Name, ((HabitatType)m_hab.HabHSC[isavehsc]).Par.Units);
                series.Title = string.Format("{0}", ((HabitatType)m_hab.HabHSC[isavehsc]).Par.Name);
            }

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], SaveVal[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Plots one cell's YVal series, then every series in SeriesAVG, all labelled with the
        /// parameter of the criterion at isavehsc.
        /// </summary>
        private void BindSeries_ViewCellL(EFDCChart chart, ref EFDCSeries series, int ib)
        {
           
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
            series.Title = string.Format("L= " + habCellView.ToString() + ", " + m_hab.HabitatCriteria[isavehsc].Par.Name);
            int nSeg = 0;
            int ic = -1;
            string sVal;

            // Searches for the first position whose cellIdx value equals habCellView minus 2; for
            // habCellView 10 it looks for 8. If there is no match, ic stays -1 and only the
            // averaged series are drawn.
            for (int iC = 0; iC < LC; iC++)
            {
                if (cellIdx[iC] == habCellView-2)
                {
                    ic = iC;
                    break;
                }
            }
            if (ic >= 0)
            {
                for (int i = 0; i < HabCnt; i++)
                {
                    if (i + ib < m_times.Length)
                    {
                        // YVal is indexed by the position found, not by the cell number itself.
                        series.Add(new DataPoint(m_times[i + ib], YVal[ic][i]));
                    }
                }
                chart.Add(series);
            }

            // The cell series title is kept so that each averaged series is labelled with it plus
            // its own name.
            sVal = series.Title;

            foreach(TimeSeriesData sAVG in this.SeriesAVG)
            {
                nSeg++;
                series = new EFDCSeries(chart);
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
                series.Title = sVal;
                series.Title += string.Format(", RAvg: {0}", sAVG.Name);
                // Averaged series use their own X values rather than m_times, so no habitat-start
                // offset applies here.
                for (int i = 0; i < sAVG.Data.Count; i++)
                {
                    series.Add(new DataPoint(sAVG.Data[i].X, sAVG.Data[i].Y));

                }
                chart.Add(series);
            }
        }

        /// <summary>
        /// Plots TotHSC per habitat step on an axis without units.
        /// </summary>
        private void BindSeries_HSC(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Habitat Suitability Index", null);
            series.Title = string.Format("HSC: {0}", this.m_hab.HabitatRun);
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], TotHSC[i]));
                }
            }
            chart.Add(series);
        }

        private void BindSeries_TotalVolume(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Total Volume", new EVRALIX.Common.UnitConversion.Units[]
                    {
                        new EVRALIX.Common.UnitConversion.UnitVolumeCubicMeter(),
                        new EVRALIX.Common.UnitConversion.UnitVolumeCubicMeter()
                    });
            series.Title = string.Format("Volume: {0}", this.m_hab.HabitatRun);
            // Without TotVol the series is never added. The chart then has no series, and
            // PlotSeries reports that there is nothing to plot.
            if (TotVol == null)
            {
                return;
            }

            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                {
                    series.Add(new DataPoint(m_times[i + ib], TotVol[i]));
                }
            }
            chart.Add(series);
        }

        /// <summary>
        /// Runs when a chart form raises its load-layout event with itself as sender; any other
        /// sender is ignored. The final true marks loading, while SaveLayout_Click passes false.
        /// </summary>
        public void LoadLayout_Click(object sender, EventArgs e)
        {
            if (sender is frmPlotEEChart)
            {
                var ch = (sender as frmPlotEEChart);
                LayoutSettings.ShowDialog(ch, this.m_model, ch.LayoutFilter, true);
            }
        }
        public void SaveLayout_Click(object sender, EventArgs e)
        {
            if (sender is frmPlotEEChart)
            {
                var ch = (sender as frmPlotEEChart);
                LayoutSettings.ShowDialog(ch, this.m_model, ch.LayoutFilter, false);
            }
        }

        /// <summary>
        /// Wires the chart form's load and save layout events to this form, so layouts are handled
        /// against m_model.
        /// </summary>
        public void SetEventPlotEEChart(frmPlotEEChart frmTS)
        {
            frmTS.LoadLayout_Click += new EventHandler(LoadLayout_Click);
            frmTS.SaveLayout_Click += new EventHandler(SaveLayout_Click);
            frmTS.Text = frmTS.ToString();
        }

        /// <summary>
        /// Opens a chart window for one kind of habitat result, where Idx 0 to 8 picks the binder.
        /// The X axis is time in days, and every series starts at the m_times index that FindTime
        /// returns for HabStart.
        /// </summary>
        private void PlotSeries(int Idx)
        {
            frmPlotTS plot = new frmPlotTS(this, this.m_model);
            SetEventPlotEEChart(plot);
            EFDCChart chart = plot.EFDC_Chart;
            chart.BottomAxis.Title.Text = "Time";
            EFDCSeries s = new EFDCSeries(chart);

            s.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, "Time", new EVRALIX.Common.UnitConversion.Units[]
                {
                        new EVRALIX.Common.UnitConversion.UnitTimeDay(),
                        new EVRALIX.Common.UnitConversion.UnitTimeDay()
                });

            // iS is the offset passed to every binder, so habitat step i is drawn at m_times[iS +
            // i].
            int iS = m_model.Results.FindTime(m_times, HabStart, 1);

            // An Idx with no matching case adds nothing and ends at the no-data message.
            switch (Idx)
            {
                case 0:
                    BindSeries_CSL(chart, ref s, iS);
                    break;
                case 1:
                    BindSeries_WUA(chart, ref s, iS);
                    break;
                case 2:
                    BindSeries_WUVTS(chart, ref s, iS);
                    break;
                case 3:
                    BindSeries_HSC(chart, ref s, iS);
                    break;
                case 4:
                    BindSeries_WUATvsQ(chart, ref s, iS);
                    break;
                case 5:
                    BindSeries_TotalVolume(chart, ref s, iS);
                    break;
                case 6:
                    BindSeries_Param(chart, ref s, iS);
                    break;
                case 7:
                    BindSeries_CompositeIndex(chart, ref s, iS);
                    break;
                case 8:  // View cell L
                    BindSeries_ViewCellL(chart, ref s, iS);
                    break;
            }

            // The window is shown only when a binder added at least one series; otherwise it is
            // created and never shown.
            if (chart.Series.Count < 1)
            {
                DialogService.Show("There is no data to plot.");
                return;
            }
            else
            {
                {
                    chart.MainTitle.Text = m_model.Title;

                    plot.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false, false, true);

                    plot.UpdateAxis(true, false, false);

                    // Centres the plot window over this form before showing it.
                    EVRALIX.Common.Utilities.SetControlCenter(this, plot);

                    plot.Show();
                }
            }
        }

        private void btnViewWUVTimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(2);
        }

        private void btnViewTotalVolumeTimeSeries_Click(object sender, EventArgs e)
        {
            PlotSeries(5);
        }

        private void btnViewDomainCIndex_Click(object sender, EventArgs e)
        {
            PlotSeries(7);
        }

        /// <summary>
        /// Makes the check boxes in panel2 act like radio buttons: checking one unchecks every
        /// other box there. Tags are compared as object references, so a box is spared only if its
        /// Tag is the same object as the sender's Tag. Unchecking a box does nothing.
        /// </summary>
        private void cbxCSeries1_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                foreach (Control c in panel2.Controls)
                {
                    if (c is CheckBox)
                    {
                        CheckBox cx = (CheckBox)c;

                        if (cx.Tag != ((CheckBox)sender).Tag)
                        {
                            cx.Checked = !((CheckBox)sender).Checked;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the starting value of the daily accumulator for each averaging mode. Mode 0 (mean)
        /// starts at 0, maximum modes 1 and 3 at -10000, and minimum modes 2 and 4 at 10000, so the
        /// first sample inside that range replaces the start value.
        /// </summary>
        private float Initialize_CurVal(int ihab)
        {
            switch(ihab)
            {
                case 0:
                    return 0f;
                case 1:
                    return -10000f;
                case 2:
                    return 10000f;
                case 3:
                    return -10000f;
                case 4:
                    return 10000f;
                default:                    
                    return 0f;
            }
        }

        /// <summary>
        /// Reduces each series of XVal/YVal samples to one value per day, using the mode chosen in
        /// cbxHabAvg. It then applies a running average over the number of days in txtCritical and
        /// exports the result.
        /// </summary>
        private void btnRunningAverage_Click(object sender, EventArgs e)
        {
            float f = 0;

            // Text that does not parse leaves f at 0, which skips the running average and exports
            // the daily values as they are.
            float.TryParse(this.txtCritical.Text, out f);
            if (f < 0)
            {
                DialogService.Show("Number of days for the running average must be >=0");
                return;
            }
            int comboSel = this.cbxHabAvg.SelectedIndex;

            m_diag.SetText("Computing averages...");

            int nSize;
            int jbegin = (int)HabStart;

            // In per-cell mode all LC series are processed; otherwise only the first row of XVal
            // and YVal is used.
            if (CellByCell)
            {
                nSize = LC;
            }
            else
            {
                nSize = 1;
            }

            List<TimeSeriesData> VAVG = new List<TimeSeriesData>();
            TimeSeriesData ts = new TimeSeriesData(m_model.Timing.DateBase);
            List<PointF> DatCur = new List<PointF>();
            TimeSeriesData tsAVG = new TimeSeriesData(m_model.Timing.DateBase);
            int idx, jTS = 0, jN;
            double tVal, tCurTime, tCurVal = 0, bVal, aVal;
            bool AddPoints = false;

            // Samples equal to -999 are skipped and count toward no day. The same value is passed
            // to the running average as its no-data marker.
            float noData = -999f;

            for (int iC = 0; iC < nSize; iC++)
            {
                // Day and accumulator state restart for every series, and the first bucket is the
                // whole day of HabStart.
                jbegin = (int)HabStart;
                jTS = 0;
                jN = 0;
                bVal = Initialize_CurVal(comboSel);
                ts = new TimeSeriesData(m_model.Timing.DateBase);
                aVal = bVal;

                for (idx = 0; idx < HabCnt; idx++)
                {

                    // A sample whose whole-day part differs from jbegin closes the current day:
                    // that day's value is written at its midpoint and the accumulator restarts.
                    // Samples are read in order, so XVal is expected to rise within each series.
                    if (jbegin != (int)XVal[iC][idx])
                    {
                        jTS++;

                        if (jN > 0)
                        {
                            // Modes 3 and 4 keep the first half of the day in bVal and the second
                            // half in aVal, with jN set to 2 marking second-half data.
                            if (comboSel > 2)
                            {
                                if (AddPoints)
                                {
                                    // When the first half had data, the two halves are summed only
                                    // if the second half also had data. Otherwise bVal is left as
                                    // the first-half value alone.
                                    if (jN == 2)
                                    {
                                        bVal += aVal;
                                    }
                                }
                                else
                                {
                                    // Without first-half data only the second-half value is used,
                                    // and jN is set to 1 so that single value is not halved.
                                    bVal = aVal;
                                    jN = 1;
                                }
                            }
                            // Modes 0 to 2 divide by jN, which gives the mean for mode 0 and
                            // leaves the extreme unchanged for modes 1 and 2, where jN is 1.
                            // Example for mode 3: samples 7 at 5.2 and 4 at 5.8 give bVal 7, aVal
                            // 4 and jN 2, so the day value is (7 + 4) / 2 = 5.5.
                            tVal = (double)bVal / (double)jN;
                        }
                        else
                        {
                            // A day with no valid sample still gets a point, holding the series'
                            // NoData value.
                            tVal = ts.NoData;
                        }
                        // The point goes at the middle of the day, for example 5.5 for day 5.
                        tCurTime = jbegin + 0.5f;
                        // The loop runs at least once and advances jbegin to the day of the
                        // current sample, so skipped days open no further buckets.
                        do
                        {
                            jbegin++;
                        } while (jbegin < (int)XVal[iC][idx]);
                        jN = 0;
                        bVal = Initialize_CurVal(comboSel);
                        aVal = bVal;
                        AddPoints = false;
                        // The third value, tCurVal, stays 0 throughout.
                        ts.Data.Add(new DataPoint(tCurTime, tVal, tCurVal));
                    }
                    if (YVal[iC][idx] != noData)
                    {
                        switch (comboSel)
                        {
                            case 0:
                                // Mean mode counts and sums every valid sample of the day.
                                jN++;
                                bVal += YVal[iC][idx];
                                break;
                            case 1:
                                // Max and min modes keep one running extreme, so jN is held at 1.
                                jN = 1;
                                bVal = Math.Max(bVal, YVal[iC][idx]);
                                break;
                            case 2:
                                jN = 1;
                                bVal = Math.Min(bVal, YVal[iC][idx]);
                                break;
                            case 3:
                                //mx
                                if (XVal[iC][idx] < ((int)XVal[iC][idx] + 0.5f))
                                {
                                    // A sample before the half-day mark (for example 5.2 on day 5)
                                    // updates the first-half maximum in bVal and records that the
                                    // first half had data; later samples go to aVal.
                                    jN = 1;
                                    bVal = Math.Max(bVal, YVal[iC][idx]);
                                    AddPoints = true;
                                }
                                else
                                {
                                    jN = 2;
                                    aVal = Math.Max(aVal, YVal[iC][idx]);
                                }
                                break;
                            case 4:
                                //mn
                                if (XVal[iC][idx] < ((int)XVal[iC][idx] + 0.5f))
                                {
                                        // Uses the same split as mode 3 but keeps the minimum of
                                        // each half.
                                        jN = 1;
                                        bVal = Math.Min(bVal, YVal[iC][idx]);
                                        AddPoints = true;
                                }
                                else
                                {
                                    jN = 2;
                                    aVal = Math.Min(aVal, YVal[iC][idx]);
                                }
                                break;
                        }
                    }
                }
                // The final day never meets a change of day inside the loop, so it is flushed
                // here. Modes 3 and 4 merge the two halves by the same rule as in the loop.
                if (jN > 0)
                {
                    jTS++;
                    if (comboSel > 2)
                    {
                        if (AddPoints)
                        {
                            if (jN == 2)
                            {
                                bVal += aVal;
                            }
                        }
                        else
                        {
                            bVal = aVal;
                            jN = 1;
                        }
                    }
                    tVal = (double)bVal / (double)jN;
                    tCurTime = jbegin + 0.5f;
                    ts.Data.Add(new DataPoint(tCurTime, tVal, tCurVal));
                }


                
                // Only a span longer than one day is smoothed. Moving_AvgDate receives 24, 24
                // times the day count (168 for 7 days) and the no-data value, and returns its
                // points through DatCur.
                if (f > 1)
                {
                    TS_General.Moving_AvgDate(ts, 24d, (24f * f), noData, ref DatCur);

                }
                else
                {
                    // With f of 1 or less, the daily points are copied unchanged apart from the
                    // conversion to float.
                    DatCur.Clear();
                    for (int i = 0; i < ts.Data.Count; i++)
                    {
                        DatCur.Add(new PointF((float)ts.Data[i].X, (float)ts.Data[i].Y));
                    }
                }

                tsAVG = new TimeSeriesData(m_model.Timing.DateBase);
                // Scale records the averaging span in days on each exported series.
                tsAVG.Scale = f;
                for (int i = 0; i < DatCur.Count; i++)
                {
                    tsAVG.AddPoint(DatCur[i].X, DatCur[i].Y);
                }

                // VAVG gets one series per processed row, in row order, and ExportRAToFile
                // receives it along with the day count.
                VAVG.Add(tsAVG);

            }

            m_diag.SetText("Computing averages...");
            ExportRAToFile(VAVG, f);
        }
    }
}
