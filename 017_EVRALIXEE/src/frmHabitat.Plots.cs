/*
 * Builds time-series charts of habitat results and computes daily aggregates with optional running
 * averages, either for each habitat cell or for the whole domain. The plot buttons all go through
 * PlotSeries, which finds the position of HabStart in m_times, passes it to a BindSeries_ method
 * chosen by number, and shows the window only if some series was added. btnRunningAverage_Click
 * and btnViewCell_Click reduce the per-sample arrays XVal and YVal to one value per day and then
 * smooth them. The first writes the result to a tab-separated file through ExportRAToFile; the
 * second stores it in SeriesAVG and plots it with case 8. btnBrowseHSCResult_Click refills
 * m_times, HabCnt, HabStart, HabEnd and the per-step totals from a saved results file, and the
 * plots read those shared fields.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static EVRALIX.EFDC.InputUtilities;
using Control = System.Windows.Forms.Control;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        #region Implementation

        #region Plotting
        #region Series


        /// <summary>
        /// Looks up the row of the cell chosen in btnViewCell_Click and plots its per-step YVal
        /// values against m_times offset by ib. It then adds one series for each entry in
        /// SeriesAVG. Every Y axis uses the name and units of criterion isavehsc. Because series is
        /// passed by reference and reassigned in the loop, the caller's variable ends up pointing
        /// at the last averaged series.
        /// </summary>
        private void BindSeries_ViewCellL(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
            series.Title = string.Format("L= " + habCellView.ToString() + ", " + m_hab.HabitatCriteria[isavehsc].Par.Name);
            int lidx = -1;
            for (int l = 0; l < LC; l++)
            {
                // L numbers shown to the user are cellIdx values plus 2, so L = 45 matches the row
                // whose cellIdx is 43; the first match wins, and -1 means the cell is not in the
                // list.
                if (cellIdx[l] == habCellView - 2)
                {
                    lidx = l;
                    break;
                }
            }
            // When the cell is missing, the raw series is not added, but averaged series are still
            // appended from SeriesAVG.
            if (lidx >= 0)
            {
                for (int i = 0; i < HabCnt; i++)
                {
                    // Steps whose shifted index ib + i runs past the end of m_times are dropped,
                    // so fewer than HabCnt points may be plotted.
                    if (i + ib < m_times.Length)
                        series.Add(new EVRALIX.DataPoint((double)m_times[i + ib], YVal[lidx][i]));
                }
                chart.Add(series);
            }
            // The base title is kept first because series is replaced by a new object on each pass
            // below.
            string tles = series.Title;
            foreach (TimeSeriesData t in SeriesAVG)
            {
                // Each averaged series gets its own Y axis object, built with the same name and
                // units as the raw one.
                series = new EFDCSeries(chart);
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
                series.Title = tles;
                series.Title += string.Format(", RAvg: {0}", t.Name);
                for (int i = 0; i < t.Data.Count; i++)
                {
                    series.Add(new EVRALIX.DataPoint((double)t.Data[i].X, (double)t.Data[i].Y));
                }
                chart.Add(series);
            }

        }


        /// <summary>
        /// Plots the total suitability index TotHSC for each retained step against the time at
        /// m_times[ib + i]; the axis has a title but no unit.
        /// </summary>
        private void BindSeries_HSC(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Habitat Suitability Index", null);
            series.Title = string.Format("HSC: {0}", m_hab.HabitatRun);
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                    series.Add(new EVRALIX.DataPoint((double)m_times[i + ib], TotHSC[i]));
            }
            chart.Add(series);

        }
        /// <summary>
        /// Plots total volume in cubic metres for each step, with the same ib offset and
        /// end-of-array cut-off as the HSC plot.
        /// </summary>
        private void BindSeries_TotalVolume(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, "Total Volume",
                new UnitVolumeCubicMeter(), new UnitVolumeCubicMeter());
            series.Title = string.Format("Volume: {0}", m_hab.HabitatRun);
            // With no volume data the method returns before adding the series, so PlotSeries finds
            // an empty chart and reports that there is nothing to plot.
            if (TotVol == null) return;
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                    series.Add(new EVRALIX.DataPoint((double)m_times[i + ib], TotVol[i]));
            }
            chart.Add(series);

        }
        #endregion Series

        /// <summary>
        /// Load and save share one dialog; the last argument is true for loading and false for
        /// saving, and senders that are not a frmPlotEEChart are ignored.
        /// </summary>
        public void LoadLayout_Click(object sender, System.EventArgs e)
        {
            if (sender is frmPlotEEChart)
                LayoutSettings.ShowDialog((Form)sender, m_model, (sender as frmPlotEEChart).LayoutFilter, true);
        }
        public void SaveLayout_Click(object sender, System.EventArgs e)
        {
            if (sender is frmPlotEEChart)
                LayoutSettings.ShowDialog((Form)sender, m_model, (sender as frmPlotEEChart).LayoutFilter, false);
        }

        /// <summary>
        /// Wires the layout load and save events of a plot window to this form, so the dialog opens
        /// against m_model with the window's own LayoutFilter.
        /// </summary>
        public void SetEventPlotEEChart(EVRALIX.frmPlotEEChart frmTS)
        {
            frmTS.LoadLayout_Click += LoadLayout_Click;
            frmTS.SaveLayout_Click += SaveLayout_Click;
            frmTS.Text = frmTS.ToString();
        }


        /// <summary>
        /// Opens a new plot window and fills it with the series selected by Idx: 0 to 8 map to the
        /// binders in the switch, and any other number binds nothing. The window is shown only if
        /// at least one series was added; otherwise the user gets a message and the window is never
        /// shown.
        /// </summary>
        private void PlotSeries(int Idx)
        {
            frmPlotTS frmTS = new frmPlotTS(this, m_model);

            SetEventPlotEEChart(frmTS);
            EFDCChart chart = frmTS.EFDC_Chart;
            chart.BottomAxis.Title.Text = "Time";
            // This first series object is handed to the binder by reference; binders that add
            // several series create further objects after it.
            EFDCSeries series = new EFDCSeries(chart);
            series.XAxis = new EVRALIX.ChartAxis(chart, DockStyle.Bottom, true, "Time",
                new UnitTimeDay(), new UnitTimeDay());
            // idx1 is the position in m_times matched to HabStart, searched with a tolerance
            // argument of 1.0. Binders draw their value i at m_times[idx1 + i].
            int idx1 = m_model.Results.FindTime(m_times, HabStart, 1.0);

            switch (Idx)
            {

                case 0:
                    BindSeries_CSL(chart, ref series, idx1);
                    break;
                case 1:
                    BindSeries_WUA(chart, ref series, idx1);
                    break;
                case 2:
                    BindSeries_WUVTS(chart, ref series, idx1);
                    break;
                case 3:
                    BindSeries_HSC(chart, ref series, idx1);
                    break;
                case 4:
                    BindSeries_WUATvsQ(chart, ref series, idx1);
                    break;
                case 5:
                    BindSeries_TotalVolume(chart, ref series, idx1);
                    break;
                case 6:
                    BindSeries_Param(chart, ref series, idx1);
                    break;
                case 7:
                    BindSeries_CompositeIndex(chart, ref series, idx1);
                    break;
                case 8:
                    BindSeries_ViewCellL(chart, ref series, idx1);
                    break;
            }
            // Binders can return without adding anything (missing cell, missing volume data,
            // unknown Idx), so this check decides whether the window is shown at all.
            if (chart.Series.Count < 1)
            {
                DialogService.Show("There is no data to plot.");
                return;
            }
            chart.MainTitle.Text = m_model.Title;
            frmTS.EFDC_Chart.Set_Properties(TS_General.ChartTS, false, false, false,
                                             false, true);
            frmTS.EFDC_Chart.Legend.Visible = true;
            frmTS.UpdateAxis(true, false, false);
            

            EVRALIX.Common.Utilities.SetControlCenter(this, frmTS);
            frmTS.Show();
        }

        /// <summary>
        /// These button handlers only choose the plot number passed to PlotSeries: 2, 5 and 7.
        /// </summary>
        private void btnViewWUVTimeSeries_Click(object sender, System.EventArgs e)
        {
            PlotSeries(2);
        }

        private void btnViewTotalVolumeTimeSeries_Click(object sender, System.EventArgs e)
        {
            PlotSeries(5);
        }

        private void btnViewDomainCIndex_Click(object sender, System.EventArgs e)
        {
            PlotSeries(7);
        }

        /// <summary>
        /// Makes the check boxes in panel2 act as a single choice: checking one unchecks every
        /// other check box whose Tag is a different object. Unchecking does nothing here, so the
        /// unchecks this method makes cause no further changes within it.
        /// </summary>
        private void cbxCSeries1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                foreach (Control c in panel2.Controls)
                {
                    if (c is CheckBox)
                    {
                        CheckBox cb = (CheckBox)c;
                        if (cb.Tag != ((CheckBox)sender).Tag)
                            cb.Checked = !((CheckBox)sender).Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the starting value of a daily accumulator for the aggregation type chosen in
        /// cbxHabAvg: 0 for a sum (type 0), -10000 for a running maximum (types 1 and 3) and 10000
        /// for a running minimum (types 2 and 4). A maximum starting at -10000 is replaced by the
        /// first value above it, so values at or below -10000 for maxima, or at or above 10000 for
        /// minima, are never picked.
        /// </summary>
        float Initialize_CurVal(int ihab)
        {
            switch (ihab)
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
        /// Computes a daily series and its running average for every habitat cell when cell-by-cell
        /// mode is on, or for row 0 alone otherwise, and then exports them. txtCritical holds the
        /// averaging period in days; text that does not parse leaves it at 0, which passes the
        /// check and means no smoothing. The aggregation type comes from cbxHabAvg: 0 daily mean, 1
        /// daily maximum, 2 daily minimum, and 3 and 4 the mean of the morning and afternoon
        /// maximum or minimum.
        /// </summary>
        private void btnRunningAverage_Click(object sender, System.EventArgs e)
        {
            float fval;

            float.TryParse(txtCritical.Text, out fval);
            if (fval < 0)
            {
                DialogService.Show("Number of days for the running average must be >=0");
                return;
            }
            int itype = cbxHabAvg.SelectedIndex;
            IODiagnostic.Instance.SetText("Computing averages...");

            List<TimeSeriesData> RAvgs = new List<TimeSeriesData>(); 
            TimeSeriesData tsD = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            List<PointF> __pt = new List<PointF>();
            TimeSeriesData atsD = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            // m is the whole day whose bucket is being filled; it starts at the truncated
            // HabStart, so a HabStart of 10.75 starts at day 10.
            int m = (int)HabStart;
            int day_cnt = 0;
            double dx = 0;
            double dy = 0;
            double dz = 0;
            double dat = 0;
            double datmax = 0;
            // Samples equal to -999 are treated as missing and skipped by the comparison below.
            float Cur = -999f;
            bool Toggle = false;
            for (int i = 0; i < (CellByCell ? LC : 1); i++)
            {
                // All accumulators are reset for each cell so that no day of one cell carries into
                // the next.
                m = (int)HabStart;
                day_cnt = 0;
                dat = Initialize_CurVal(itype);
                tsD = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
                datmax = dat;
                for (int n = 0; n < HabCnt; n++)
                {
                    // A sample in a different whole day closes the bucket for day m. For example,
                    // with type 0 and m = 10, samples of 4 at 10.2 and 6 at 10.7 give dat = 10 and
                    // day_cnt = 2. The sample at 11.1 then writes the point (10.5, 5) before
                    // moving m to 11.
                    if (m != (int)XVal[i][n])
                    {
                        // Points are stamped at midday of their day.
                        dx = m + 0.5;

                        if (day_cnt > 0)
                        {
                            // Types 3 and 4 combine the two halves of a day. A morning value of 3
                            // and an afternoon value of 5 end with day_cnt = 2, so dat becomes 8
                            // and the point is 4. With only afternoon samples (Toggle false) the
                            // afternoon value is used alone; when the last valid sample was in the
                            // morning, day_cnt is 1 and the morning value stands.
                            if (itype > 2)//Multi day
                            {
                                if (Toggle && day_cnt == 2)
                                {
                                    dat += datmax;
                                }
                                else if (!Toggle)
                                {
                                    dat = datmax;
                                    day_cnt = 1;
                                }
                            }
                            dy = dat / day_cnt;
                        }
                        else
                        {
                            // A bucket with no valid samples, such as day 9 when HabStart is 9.0
                            // and the first sample is at 10.2, is written with the series' NoData
                            // value rather than skipped.
                            dy = tsD.NoData;
                        }
                        // The loop runs at least once and advances m to the day of the current
                        // sample, so days without samples open no buckets.
                        do
                        {
                            m++;
                        }
                        while (m < (int)XVal[i][n]);
                        // dx and dy were taken before this reset, so adding the point after it
                        // still records the closed day.
                        day_cnt = 0;
                        dat = Initialize_CurVal(itype);
                        datmax = dat;
                        Toggle = false;
                        tsD.Data.Add(new EVRALIX.DataPoint(dx, dy, dz));
                    }
                    if (YVal[i][n] != Cur)
                    {
                        // Type 0 sums and counts every valid sample; types 1 and 2 keep a single
                        // running extreme with a count of 1, so the later division returns the
                        // extreme itself.
                        if (itype == 0)
                        {
                            day_cnt++;
                            dat += YVal[i][n];
                        }
                        else if ((itype == 1) || (itype == 2))
                        {
                            day_cnt = 1;
                            dat = (itype == 1 ? Math.Max(dat, YVal[i][n]) : Math.Min(dat, YVal[i][n]));
                        }
                        else if (itype == 3)
                        {
                            // A sample with a fractional day below 0.5 counts as morning: it
                            // updates dat and sets Toggle. Later samples update datmax instead,
                            // and day_cnt records which half the last valid sample fell in.
                            if (XVal[i][n] < (int)XVal[i][n] + .5f)
                            {
                                day_cnt = 1;
                                dat = Math.Max(dat, YVal[i][n]);
                                Toggle = true;
                            }
                            else
                            {
                                day_cnt = 2;
                                datmax = Math.Max(datmax, YVal[i][n]);
                            }
                        }
                        else if (itype == 4)
                        {
                            if (XVal[i][n] < (int)XVal[i][n] + .5f)
                            {
                                day_cnt = 1;
                                dat = Math.Min(dat, YVal[i][n]);
                                Toggle = true;
                            }
                            else
                            {
                                day_cnt = 2;
                                datmax = Math.Min(datmax, YVal[i][n]);
                            }
                        }
                    }
                }
                // The last day never meets a sample from a later day, so its bucket is closed here
                // with the same rules and stamped at m + 0.5.
                if (day_cnt > 0)
                {
                    if (itype > 2)
                    {
                        if (Toggle && day_cnt == 2)
                            dat += datmax;
                        else if (!Toggle)
                        {
                            dat = datmax;
                            day_cnt = 1;
                        }
                    }
                    dy = dat / day_cnt;
                    dx = m + 0.5;
                    tsD.Data.Add(new EVRALIX.DataPoint(dx, dy, dz));
                }

                // Compute moving ( running ) average
                if (fval > 1)
                {
                    TS_General.Moving_AvgDate(tsD, 24, fval * 24, -999f, out __pt);
                }
                else
                {
                    // __pt is reused across cells, so it is cleared before the copy.
                    __pt.Clear();
                    for (int ikt = 0; ikt < tsD.Data.Count; ikt++)
                        __pt.Add(new PointF((float)tsD.Data[ikt].X, (float)tsD.Data[ikt].Y));
                }

                // A fresh series for each cell keeps the cells' averages apart; Scale records the
                // period used.
                atsD = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);

                for (int n = 0; n < __pt.Count; n++)
                {
                    atsD.AddPoint(__pt[n].X, __pt[n].Y);
                }
                atsD.Scale = fval;
                RAvgs.Add(atsD);
            }
            IODiagnostic.Instance.SetText("Computing averages...");
            // RAvgs holds one series per processed row in the order of i, and ExportRAToFile
            // labels column i with cellIdx[i] + 2.
            ExportRAToFile(RAvgs, fval);
        }

        /// <summary>
        /// Asks for a file name and writes the averaged series as tab-separated text. The file
        /// holds a header with the run name, averaging period, day count, cell count and summed
        /// cell area, then rows of cell numbers and areas, then one row per daily point. Cancelling
        /// the dialog or choosing an empty name writes nothing.
        /// </summary>
        void ExportRAToFile(List<TimeSeriesData> Davgs, float HabRAvg)
        {

            string basepath = System.IO.Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, $"#habitat\\");
            // The period is written with three digits, so 7 days gives a name ending in
            // _RA007.dat.
            string fn = string.Format("Hab_Results_{0}_RA{1}.dat", m_hab.HabitatRun, HabRAvg.ToString("000"));
            try
            {

                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = fn;
                saveFileDialog.InitialDirectory = basepath;
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    return;
                if (saveFileDialog.FileName == "")
                    return;
                try
                {
                    using (StreamWriter sw = new StreamWriter(saveFileDialog.FileName))
                    {
                        IODiagnostic.Instance.SetText(string.Format("Exporting Result to file: {0}", Path.GetFileName(fn)));
                        // The day count is HabEnd minus HabStart, truncated, so 10.5 to 40.2 gives
                        // 29; it is not the number of rows written.
                        int nd = (int)(HabEnd - HabStart);
                        // Outside cell-by-cell mode only the first listed cell is described,
                        // matching the single series built by btnRunningAverage_Click.
                        int lc = CellByCell ? LC : 1;
                        sw.WriteLine(string.Format("{0}", m_hab.HabitatRun));
                        sw.WriteLine(string.Format("{0}\tDays running average", HabRAvg));
                        sw.WriteLine(string.Format("{0}\tNumber of Days", nd));
                        sw.WriteLine(string.Format("{0}\tCells", lc));
                        // Area is DX times DY of each cell, summed over the cells written; wet and
                        // dry states play no part.
                        double atotal = 0;
                        for (int ltot = 0; ltot < lc; ltot++)
                        {
                            EVRALIX.EFDC.Cell ac = m_model.Grid.Cells[cellIdx[ltot]];
                            atotal += ac.DX * ac.DY;
                        }
                        sw.WriteLine(string.Format("{0:F1}\tTotal Area (m2) [ignoring wet/dry]", atotal));
                        sw.WriteLine();
                        sw.Write(string.Format("Cell List"));
                        for (int ltot = 0; ltot < lc; ltot++)
                            sw.Write("\t{0}", cellIdx[ltot] + 2);
                        sw.WriteLine();
                        sw.Write(string.Format("Area (m2)"));
                        for (int ltot = 0; ltot < lc; ltot++)
                        {
                            EVRALIX.EFDC.Cell ac = m_model.Grid.Cells[cellIdx[ltot]];
                            sw.Write("\t{0:F3}", ac.DX * ac.DY);
                        }
                        sw.WriteLine();
                        sw.WriteLine();
                        sw.WriteLine(string.Format("Date"));
                        if (lc > 0)
                        {
                            // Rows follow the times of the first series. A shorter series
                            // contributes -999 for its missing rows, and rows of a longer series
                            // beyond that count are not written.
                            for (int n = 0; n < Davgs[0].Data.Count; n++)
                            {
                                sw.Write("\t{0}", Davgs[0].Data[n].X);
                                for (int i = 0; i < lc; i++)
                                {
                                    if (n < Davgs[i].Data.Count)
                                        sw.Write("\t{0}", Davgs[i].Data[n].Y);
                                    else
                                        sw.Write("\t{0}", -999);
                                }
                                sw.WriteLine();
                            }
                        }
                        IODiagnostic.Instance.SetText("Finished  Processed Data");
                        if (lc > 0)
                            IODiagnostic.Instance.SetText(string.Format("Finished  Processed {0} days",
                                Davgs[0].Data.Count));

                    }
                }
                catch (Exception x)
                {
                    // Write errors are reported with the chosen file name; the outer handler
                    // covers failures of the dialog itself.
                    CommonLib.ShowReadWriteFileError(saveFileDialog.FileName, x, true);
                }
            }
            catch (Exception x)
            {
                DialogService.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Lets the user pick an overlay polygon file and puts its path in txtCSubset. When several
        /// files are selected, FileName holds only the first, and the chosen folder becomes the
        /// working folder.
        /// </summary>
        private void btnCBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                var dlgOpen = new OpenFileDialog { Title = "Open Polygon File", Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz", FilterIndex = 1, Multiselect = true, InitialDirectory = FolderSettings.GetWorkingFolder("") };
                if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                {
                    txtCSubset.Text = dlgOpen.FileName;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpen.FileName));
                }
            }
            catch (Exception x)
            {
                DialogService.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }



        #endregion Plotting
        /// <summary>
        /// Computes and plots the daily series of one cell with up to three running averages. The
        /// cell is the L number typed in txtL, which must equal a cellIdx value plus 2; text that
        /// does not parse becomes 0. The periods are read from entries 1 to 3 of
        /// EE_General.GenOpts.Def after the option dialog closes. Each accepted period becomes one
        /// series in SeriesAVG for PlotSeries(8).
        /// </summary>
        private void btnViewCell_Click(object sender, System.EventArgs e)
        {
            int i = 0;
            if (!cbxCellByCell.Checked)
            {
                DialogService.Show("Can't view cells if 'Cell by Cell' option not checked.");
                return;
            }
            int.TryParse(txtL.Text, out habCellView);
            bool bold = false;
            for (i = 0; i < LC; i++)
                if (cellIdx[i] == habCellView - 2)
                    bold = true;
            if (!bold)
            {
                DialogService.Show("Number L Index");
                return;
            }
            int itype = cbxHabAvg.SelectedIndex;
            // GenOpts is a shared options object; its prompt and default arrays are rebuilt here
            // with four entries before the dialog is shown.
            EVRALIX.EE_General.GenOpts.Caption = "Select Data to Plot (>0 to display)";
            EVRALIX.EE_General.GenOpts.nOpts = 4;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Raw Time Series (0-No, 1-Yes):";
            EVRALIX.EE_General.GenOpts.Prompt[1] = "Running Average Time Period (0-Skip, >0 Days):";
            EVRALIX.EE_General.GenOpts.Prompt[2] = "Running Average Time Period (0-Skip, >0 Days):";
            EVRALIX.EE_General.GenOpts.Prompt[3] = "Running Average Time Period (0-Skip, >0 Days):";
            EVRALIX.EE_General.GenOpts.Def[0] = "1";
            EVRALIX.EE_General.GenOpts.Def[1] = "0";
            EVRALIX.EE_General.GenOpts.Def[2] = "0";
            EVRALIX.EE_General.GenOpts.Def[3] = "0";

            frmOptionView frmOV = new frmOptionView(EVRALIX.EE_General.GenOpts, null);
            EVRALIX.Common.Utilities.SetControlCenter(this, frmOV);
            frmOV.ShowDialog(this);
            if (frmOV.DialogResult == DialogResult.Cancel)
                return;
            IODiagnostic.Instance.SetText("Computing averages...");
            // isavehsc ends as the last criterion with ShowValues set, or 0 when none is, and it
            // chooses the name and units on the plot's Y axis.
            for (int j = 0; j < m_hab.nHab; j++)
            {
                if (m_hab.HabitatCriteria[j].ShowValues || j == 0)
                    isavehsc = j;
            }
            bold = false;
            int iloc = 0;
            // This second search also records the row in iloc; when an L number appears more than
            // once, the last match is kept.
            for (i = 0; i < LC; i++)
                if (cellIdx[i] == habCellView - 2)
                {
                    bold = true;
                    iloc = i;
                }
            if (!bold)
            {
                DialogService.Show("Cell not found in Habitat Cell List");
                return;
            }

            IODiagnostic.Instance.SetText("Computing averages...");
            SeriesAVG = new List<TimeSeriesData>();
            TimeSeriesData tsD = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
            List<PointF> __pt = new List<PointF>();
            int m = (int)HabStart;
            int day_cnt = 0;
            double dx = 0;
            double dy = 0;
            double dz = 0;
            double dat = 0;
            double datmax = 0;
            float Cur = -999f;
            bool Toggle = false;
            // The aggregation below repeats the one in btnRunningAverage_Click for the single row
            // iloc, so both must change together to give the same daily values.
            dat = Initialize_CurVal(itype);
            datmax = dat;
            i = iloc;
            for (int n = 0; n < HabCnt; n++)
            {
                if (m != (int)XVal[i][n])
                {
                    dx = m + 0.5;

                    if (day_cnt > 0)
                    {
                        if (itype > 2)//Multi day
                        {
                            if (Toggle && day_cnt == 2)
                            {
                                dat += datmax;
                            }
                            else if (!Toggle)
                            {
                                dat = datmax;
                                day_cnt = 1;
                            }
                        }
                        dy = dat / day_cnt;
                    }
                    else
                    {
                        dy = tsD.NoData;
                    }
                    do
                    {
                        m++;
                    }
                    while (m < (int)XVal[i][n]);
                    day_cnt = 0;
                    dat = Initialize_CurVal(itype);
                    datmax = dat;
                    Toggle = false;
                    tsD.Data.Add(new EVRALIX.DataPoint(dx, dy, dz));
                }
                if (YVal[i][n] != Cur)
                {
                    if (itype == 0)
                    {
                        day_cnt++;
                        dat += YVal[i][n];
                    }
                    else if ((itype == 1) || (itype == 2))
                    {
                        day_cnt = 1;
                        dat = (itype == 1 ? Math.Max(dat, YVal[i][n]) : Math.Min(dat, YVal[i][n]));
                    }
                    else if (itype == 3)
                    {
                        if (XVal[i][n] < (int)XVal[i][n] + .5f)
                        {
                            day_cnt = 1;
                            dat = Math.Max(dat, YVal[i][n]);
                            Toggle = true;
                        }
                        else
                        {
                            day_cnt = 2;
                            datmax = Math.Max(datmax, YVal[i][n]);
                        }
                    }
                    else if (itype == 4)
                    {
                        if (XVal[i][n] < (int)XVal[i][n] + .5f)
                        {
                            day_cnt = 1;
                            dat = Math.Min(dat, YVal[i][n]);
                            Toggle = true;
                        }
                        else
                        {
                            day_cnt = 2;
                            datmax = Math.Min(datmax, YVal[i][n]);
                        }
                    }
                }
            }
            if (day_cnt > 0)
            {
                if (itype > 2)
                {
                    if (Toggle && day_cnt == 2)
                        dat += datmax;
                    else if (!Toggle)
                    {
                        dat = datmax;
                        day_cnt = 1;
                    }
                }
                dy = dat / day_cnt;
                dx = m + 0.5;
                tsD.Data.Add(new EVRALIX.DataPoint(dx, dy, dz));
            }

            // Compute moving ( running ) average
            TimeSeriesData ladata;
            // Entries 1 to 3 are read as day counts. A count above 1 smooths with Moving_AvgDate
            // and names the series after the period; a count above 0 up to 1 copies the daily
            // points with Scale set; 0 or less adds nothing.
            for (int iopt = 1; iopt < 4; iopt++)
            {
                ladata = new TimeSeriesData(m_model.JsonInputData.RunControl.Timing.BaseDate);
                float lav = EVRALIX.Common.Parse.ParseFltSafe(EVRALIX.EE_General.GenOpts.Def[iopt]);
                if (lav > 0)
                {
                    if(lav > 1)
                    {
                        TS_General.Moving_AvgDate(tsD, 24, lav * 24, -999f, out __pt);
                        ladata.Name = lav.ToString();
                        for (int ikt = 0; ikt < __pt.Count; ikt++)
                            ladata.AddPoint(__pt[ikt].X, __pt[ikt].Y);
                        SeriesAVG.Add(ladata);
                    }
                    else
                    {
                        for (int n = 0; n < tsD.Data.Count; n++)
                        {
                            ladata.AddPoint(tsD.Data[n].X, tsD.Data[n].Y);
                        }
                        ladata.Scale = lav;
                        SeriesAVG.Add(ladata);
                    }
                }
            }

            IODiagnostic.Instance.SetText("Finished  Processed Data");
            // PlotSeries(8) reads habCellView, isavehsc and SeriesAVG as set above.
            PlotSeries(8);
        }

        /// <summary>
        /// Loads a saved habitat result file and resizes the shared per-step arrays to its step
        /// count. The file is read as: comment lines skipped, a line whose first field is LC, one
        /// ignored line, a data line whose first field is the step count, and a data line with
        /// start and end days. Then comes one line per step with time, saved value, total HSC,
        /// total volume and total area in fields 1 to 5.
        /// </summary>
        private void btnBrowseHSCResult_Click(object sender, System.EventArgs e)
        {
            try
            {
                var dlgOpen = new OpenFileDialog { InitialDirectory = $"{System.IO.Path.Combine(EVRALIX.Common.SystemHelpers.FolderSettings.ModelFolder, $"#habitat\\")}", Title = "Open Habitat Results", Filter = "Data Files (*.dat)|*.dat|All Files (*.*)|*.*", FilterIndex = 1 };
                if (dlgOpen.ShowDialog(this) == DialogResult.OK)
                {
                    txtHSCResult.Text = dlgOpen.FileName;
                    try
                    {
                        using (StreamReader sr = new StreamReader(new FileStream(dlgOpen.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            try
                            {
                                string msg = "";

                                InputUtilities.SkipLineComments(sr);

                                string[] data = Regex.Split(sr.ReadLine(), @"[\s, ]+");
                                // Fields are split on whitespace and commas; a field that does not
                                // parse leaves its target at 0 rather than raising an error.
                                int.TryParse(data[0], out LC);
                                int l = 0;

                                sr.ReadLine();
                                ReadDataLine(sr, out data, out msg);
                                int.TryParse(data[0], out l); HabCnt = l;
                                double tstart, tend;
                                ReadDataLine(sr, out data, out msg);
                                double.TryParse(data[0], out tstart); double.TryParse(data[1], out tend);
                                HabStart = tstart; HabEnd = tend;

                                ArrayResize.Resize1D(ref m_times, l);
                                ArrayResize.Resize1D(ref SaveVal, l);
                                ArrayResize.Resize1D(ref TotHSC, l);
                                ArrayResize.Resize1D(ref AreaTotal, l);
                                ArrayResize.Resize1D(ref VolumeTotal, l);
                                HabCnt = l;
                                for (int n = 0; n < l; n++)
                                {
                                    data = Regex.Split(sr.ReadLine(), @"[\s, ]+");
                                    double.TryParse(data[1], out m_times[n]);
                                    double.TryParse(data[2], out SaveVal[n]);
                                    double.TryParse(data[3], out TotHSC[n]);
                                    double.TryParse(data[4], out VolumeTotal[n]);
                                    double.TryParse(data[5], out AreaTotal[n]);
                                }
                                // HabEnd is replaced by the last step's time, overriding the end
                                // read from the header; with a step count of 0 this index throws,
                                // and the inner handler shows the message.
                                HabEnd = m_times[l - 1];
                                DialogService.Show(string.Format("Loaded {0} time series points", HabCnt));
                                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlgOpen.FileName));
                            }
                            catch (Exception x) { DialogService.Show(x.Message); }
                        }
                    }
                    catch (Exception x)
                    {
                        CommonLib.ShowReadWriteFileError(dlgOpen.FileName, x, true);
                    }
                }
            }
            catch (Exception x)
            {
                DialogService.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Shows the start day, typed as a number of days from the model base date, as a formatted
        /// date in tbxSStart. For example, 1.5 with a base date at midnight shows noon of the day
        /// after the base date. Text that does not parse, or a date out of range, leaves the shown
        /// date unchanged.
        /// </summary>
        private void txtHStartDate_TextChanged(object sender, System.EventArgs e)
        {
            double day;
            DateTime dtime;
            if (Double.TryParse(txtHStartDate.Text, out day) &&
                DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, day, out dtime))
            {
                tbxSStart.Text = dtime.ToString(StringConstants.FormatDateTime);
            }
        }

        /// <summary>
        /// Same conversion for the end day, shown in tbxSEnd.
        /// </summary>
        private void txtHEndDate_TextChanged(object sender, System.EventArgs e)
        {
            double day;
            DateTime dtime;
            if (Double.TryParse(txtHEndDate.Text, out day) &&
                DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, day, out dtime))
            {
                tbxSEnd.Text = dtime.ToString(StringConstants.FormatDateTime);
            }
        }

        /// <summary>
        /// Same conversion for the start day typed in txtCStartDate, written to tbxEndDate.
        /// </summary>
        private void txtCStartDate_TextChanged(object sender, System.EventArgs e)
        {
            double day;
            DateTime dtime;
            if (Double.TryParse(txtCStartDate.Text, out day) &&
                DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, day, out dtime))
            {
                tbxEndDate.Text = dtime.ToString(StringConstants.FormatDateTime);
            }
        }

        /// <summary>
        /// Same conversion for the end day typed in txtCEndDate, also written to tbxEndDate.
        /// </summary>
        private void txtCEndDate_TextChanged(object sender, System.EventArgs e)
        {
            double day;
            DateTime dtime;
            if (Double.TryParse(txtCEndDate.Text, out day) &&
                DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, day, out dtime))
            {
                tbxEndDate.Text = dtime.ToString(StringConstants.FormatDateTime);
            }
        }

        #endregion //Implementation

        /// <summary>
        /// The OK button only hands off to GenerateHSImages; nothing on this form is read or
        /// checked here first.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            GenerateHSImages();
        }
    }
}
