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


        private void BindSeries_ViewCellL(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
            series.Title = string.Format("L= " + habCellView.ToString() + ", " + m_hab.HabitatCriteria[isavehsc].Par.Name);
            int lidx = -1;
            for (int l = 0; l < LC; l++)
            {
                // The displayed L number is the stored cell index plus 2. L = 5 matches cellIdx 3.
                // The export writes cellIdx + 2 for the same reason.
                if (cellIdx[l] == habCellView - 2)
                {
                    lidx = l;
                    break;
                }
            }
            // If the cell is not in the list, the raw series is left out. The running-average
            // series are still added.
            if (lidx >= 0)
            {
                for (int i = 0; i < HabCnt; i++)
                {
                    // ib offsets the sample index into m_times. Samples whose shifted index runs
                    // past the end of m_times are dropped, not wrapped.
                    if (i + ib < m_times.Length)
                        series.Add(new EVRALIX.Common.Geometry.DataPoint((double)m_times[i + ib], YVal[lidx][i]));
                }
                chart.Add(series);
            }
            // The title is kept before the loop because series is reassigned to each average
            // series. The caller's variable ends up holding the last one.
            string tles = series.Title;
            foreach (TimeSeriesData t in SeriesAVG)
            {
                series = new EFDCSeries(chart);
                series.YAxis = new EVRALIX.ChartAxis(chart, DockStyle.Left, true, m_hab.HabitatCriteria[isavehsc].Par.Name, m_hab.HabitatCriteria[isavehsc].Par.Units);
                series.Title = tles;
                series.Title += string.Format(", RAvg: {0}", t.Name);
                for (int i = 0; i < t.Data.Count; i++)
                {
                    series.Add(new EVRALIX.Common.Geometry.DataPoint((double)t.Data[i].X, (double)t.Data[i].Y));
                }
                chart.Add(series);
            }

        }


        private void BindSeries_HSC(EFDCChart chart, ref EFDCSeries series, int ib)
        {
            series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Habitat Suitability Index", null);
            series.Title = string.Format("HSC: {0}", m_hab.HabitatRun);
            for (int i = 0; i < HabCnt; i++)
            {
                if (i + ib < m_times.Length)
                    series.Add(new EVRALIX.Common.Geometry.DataPoint((double)m_times[i + ib], TotHSC[i]));
            }
            chart.Add(series);

        }
        #endregion Series

        public void LoadLayout_Click(object sender, System.EventArgs e)
        {
            // Layout dialogs are opened only for plot forms, which supply the filter. The last
            // argument chooses load (true) or save (false).
            if (sender is frmPlotEEChart)
                LayoutSettings.ShowDialog((Form)sender, m_model, (sender as frmPlotEEChart).LayoutFilter, true);
        }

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

        #endregion Plotting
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

                                // File layout: the cell count on the first data line, one skipped
                                // line, the point count, then start and end times. After that
                                // comes one row per point: time in column 1, then SaveVal, TotHSC,
                                // volume and area.
                                string[] data = Regex.Split(sr.ReadLine(), @"[\s, ]+");
                                int.TryParse(data[0], out LC);
                                int l = 0;

                                // This line is read and discarded.
                                sr.ReadLine();
                                ReadDataLine(sr, ref data, ref msg);
                                int.TryParse(data[0], out l); HabCnt = l;
                                double tstart, tend;
                                ReadDataLine(sr, ref data, ref msg);
                                double.TryParse(data[0], out tstart); double.TryParse(data[1], out tend);
                                HabStart = tstart; HabEnd = tend;

                                // The arrays are sized to the point count before the rows are
                                // read. A file with fewer rows than declared ends in the inner
                                // catch.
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
                                // HabEnd is replaced by the last stored time, overriding the end
                                // time read from the header.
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
        /// The text is a day offset from the model base date. Input that doesn't parse, or a date
        /// out of range, leaves the shown date unchanged.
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
    }
}
