/*
 * Handles habitat results for one form: it loads result files into the form's shared state,
 * aggregates one cell's values into daily points with optional running averages for plotting, and
 * writes per-cell averaged series to a tab-separated file. btnDataLoad_Click fills LC, HabCnt,
 * CellByCell, cellIdx, the XVal/YVal/ZVal rows, m_times, HabStart and HabEnd. btnViewCell_Click
 * and ExportRAToFile read that state, so a load must come first. btnBrowseHSCResult_Click reads a
 * different summary layout into m_times, SaveVal, TotHSC, VolumeTotal and AreaTotal. The remaining
 * handlers convert day offsets to calendar text, pick files, open editors and show help.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
    {
        /// <summary>
        /// Writes one averaged series per cell, passed in Davgs, to a file the user chooses. It
        /// writes a header block, then a row of cell labels, then a row of cell areas, then one row
        /// per time step. Davgs must hold at least nc series in cellIdx order.
        /// </summary>
        private void ExportRAToFile(List<TimeSeriesData> Davgs, float HabRAvg)
        {
            string data_folder = Path.Combine(FolderSettings.ModelFolder, $@"#habitat\");
            // The "000" format pads and rounds the averaging period, so 7 gives "RA007" and 30.6
            // gives "RA031".
            string fname = $"Hab_Results_{m_hab.HabitatRun}_RA{HabRAvg.ToString("000")}.dat";
            try
            {
                SaveFileDialog exportFile = new SaveFileDialog();
                exportFile.FileName = fname;
                exportFile.InitialDirectory = data_folder;
                // Cancelling or leaving the name empty returns before any file is created.
                if (exportFile.ShowDialog() != DialogResult.OK || exportFile.FileName == "")
                {
                    return;
                }

                // Errors raised while writing are reported with the file name. The outer catch
                // handles failures of the dialog itself.
                try
                {
                    StreamWriter? sw1 = new StreamWriter(exportFile.FileName);
                    // The using block disposes the writer when it ends, including when an
                    // exception leaves it, so the file is closed on both paths.
                    using (sw1)
                    {
                        m_diag.SetText($"Exporting Result to file: {Path.GetFileName(fname)}");
                        // The day count is truncated: HabStart 10.25 and HabEnd 40.75 differ by
                        // 30.5, which is written as 30.
                        int days = (int)(HabEnd - HabStart);

                        // In averaged mode only one column is written, taken from cellIdx[0] and
                        // Davgs[0], so cellIdx needs at least one entry even then.
                        int nc = CellByCell ? LC : 1;

                        // write Header info
                        sw1.WriteLine($"{m_hab.HabitatRun}");
                        sw1.WriteLine($"{HabRAvg}\tDays running average");
                        sw1.WriteLine($"{days}\tNumber of Days");
                        sw1.WriteLine($"{nc}\tCells");

                        //
                        // Create Listing of Cells
                        //
                        double totalarea = 0;
                        // The total is the plain sum of DX*DY over the listed cells. With nc of 1
                        // it is that one cell's area.
                        for (int c = 0; c < nc; c++)
                        {
                            var cell = m_model.Grid.Cells[cellIdx[c]];
                            totalarea += cell.DX * cell.DY;
                        }

                        sw1.WriteLine($"{totalarea:F1}\tTotal Area (m2) [ignoring wet/dry]");
                        sw1.WriteLine();

                        // R1: Cell list headers
                        sw1.Write("Cell List");
                        for (int c = 0; c < nc; c++)
                        {
                            // The +2 offset matches btnViewCell_Click, which looks for habCellView
                            // - 2, so the labels here are the numbers a user types into txtL. A
                            // cellIdx of 0 is labelled 2.
                            sw1.Write("\t{0}", (cellIdx[c] + 2));
                        }
                        sw1.WriteLine();

                        // R2: Area List (Cell List)
                        sw1.Write("Area (m2)");
                        for (int c = 0; c < nc; c++)
                        {
                            var cell = m_model.Grid.Cells[cellIdx[c]];
                            // Areas follow the same column order as the labels above, with three
                            // decimals.
                            sw1.Write("\t{0:F3}", (cell.DX * cell.DY));
                        }
                        sw1.WriteLine();

                        //
                        // start time series data on R4
                        //
                        sw1.WriteLine();
                        // Each data row starts with a tab, so its first field is empty. Next comes
                        // the time, then one value per cell in cellIdx order.
                        sw1.WriteLine($"Date");
                        // When nc is 0 (cell-by-cell with LC of 0), no data rows are written and
                        // Davgs is never indexed.
                        if (nc > 0)
                        {
                            // Time stamps come from the first series; each cell column holds the
                            // series of its own cell.
                            for (int step = 0; step < Davgs[0].Data.Count; step++)
                            {
                                // The time column comes from series 0 alone. Other series are
                                // matched to it by step position, not by time value.
                                sw1.Write("\t{0}", Davgs[0].Data[step].X);
                                for (int c = 0; c < nc; c++)
                                {
                                    if (step < Davgs[c].Data.Count)
                                    {
                                        sw1.Write("\t{0}", Davgs[c].Data[step].Y);
                                    }
                                    else
                                    {
                                        // Written when this cell's series is shorter than the
                                        // first series.
                                        sw1.Write("\t{0}", -999);
                                    }
                                }
                                sw1.WriteLine();
                            }
                        }
                        // When data exists, the second message replaces this one straight away.
                        m_diag.SetText($"Finished  Processed Data");
                        if (nc > 0)
                        {
                            m_diag.SetText($"Finished  Processed {Davgs[0].Data.Count} days");
                        }
                    } // close stream ouput
                }
                catch (Exception e)
                {
                    EVRALIX.Common.CommonLib.ShowReadWriteFileError(exportFile.FileName, e, true);
                }

            }
            catch (Exception e1)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(e1.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lets the user pick an overlay file for the cell subset. It stores the path in txtCSubset
        /// and remembers its folder as the working folder for the next browse.
        /// </summary>
        private void btnCBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog open1 = new OpenFileDialog();

                open1.Title = "Open Polygon File";
                open1.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                open1.FilterIndex = 1;
                open1.Multiselect = true;
                open1.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (open1.ShowDialog(this) == DialogResult.OK)
                {
                    // Multiselect is on, but FileName holds only the first selected file, so only
                    // that path is kept.
                    txtCSubset.Text = open1.FileName;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(open1.FileName));
                }
            }
            catch (Exception exp_err)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(exp_err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Plots one cell's habitat values. It aggregates the cell's raw values into one point per
        /// day using the function chosen in cbxHabAvg, then builds up to three derived series from
        /// the option dialog, and then plots them.
        /// </summary>
        private void btnViewCell_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Per-cell rows in XVal/YVal exist only after a cell-by-cell load, so the check
            // rejects averaged mode.
            if (!cbxCellByCell.Checked)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Can't view cells if 'Cell by Cell' option not checked.");
                return;
            }

            // If parsing fails, habCellView becomes 0. The search then looks for index -2.
            int.TryParse(txtL.Text, out habCellView);
            bool bFound = false;
            // The scan covers all LC entries without stopping early. It only records whether any
            // entry matches.
            for (i = 0; i < LC; i++)
            {
                if (cellIdx[i] == (habCellView - 2))  // edfc cells works in terms of 0 to (i - 1)
                {
                    bFound = true;
                }
            }
            if (!bFound)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Number L Index");
                return;
            }

            // Show a dialog to get time series control options
            int habFunction = cbxHabAvg.SelectedIndex;
            EVRALIX.EE_General.GenOpts.Caption = "Select Data to Plot (>0 to display)";
            // nOpts is set before the arrays are created so that all three arrays have four slots.
            EVRALIX.EE_General.GenOpts.nOpts = 4;
            EVRALIX.EE_General.GenOpts.Prompt = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Def = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.DefToolTips = new string[EVRALIX.EE_General.GenOpts.nOpts];
            EVRALIX.EE_General.GenOpts.Prompt[0] = "Raw Time Series (0-No, 1-Yes):";
            EVRALIX.EE_General.GenOpts.Prompt[1] = "Running Average Time Period (0-Skip, >0 Days):";
            EVRALIX.EE_General.GenOpts.Prompt[2] = "Running Average Time Period (0-Skip, >0 Days):";
            EVRALIX.EE_General.GenOpts.Prompt[3] = "Running Average Time Period (0-Skip, >0 Days):";
            // Def[0] defaults the raw series to on. Def[1..3] default to 0, which the loop at the
            // end treats as skip.
            EVRALIX.EE_General.GenOpts.Def[0] = "1";
            EVRALIX.EE_General.GenOpts.Def[1] = "0";
            EVRALIX.EE_General.GenOpts.Def[2] = "0";
            EVRALIX.EE_General.GenOpts.Def[3] = "0";
            //
            var dlgAvgOpts = new frmOptionView(EVRALIX.EE_General.GenOpts, null);
            EVRALIX.Common.Utilities.SetControlCenter(this, dlgAvgOpts);
            dlgAvgOpts.ShowDialog(this);
            // Only Cancel stops here. Any other dialog result continues.
            if (dlgAvgOpts.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            m_diag.SetText("Computing averages...");
            // isavehsc ends as the last criterion with ShowValues set, or 0 if none is set,
            // because index 0 always qualifies. If nHab is 0 it keeps its earlier value.
            for (int i1 = 0; i1 < m_hab.nHab; i1++)
            {
                if (m_hab.HabitatCriteria[i1].ShowValues || i1 == 0)       // always export first one
                {
                    isavehsc = i1;
                }
            }

            //
            // save information for formatting
            //
            bFound = false;
            int nIdx = 0;
            // find L Index
            for (i = 0; i < LC; i++)
            {
                if (cellIdx[i] == habCellView - 2)  // edfc cells works in terms of 0 to (i - 1)
                {
                    bFound = true;
                    nIdx = i;
                }
            }
            if (!bFound)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("Cell not found in Habitat Cell List");
                return;
            }
            //
            // Start to compute Averages
            //
            m_diag.SetText($"Computing averages...");
            // SeriesAVG is rebuilt on each click. It holds only the series that PlotSeries(8)
            // draws from this run.
            SeriesAVG = new List<TimeSeriesData>();
            var OutSeries = new TimeSeriesData(m_model.Timing.DateBase);

            List<PointF> plist1 = new List<PointF>();

            int nSeries = nIdx;

            // --- Process and Sum each day to running  average
            int xStart = (int)HabStart;
            int nDays2 = 0, m2 = 0;
            double x2 = 0, y2 = 0, vel2 = 0;
            double sum2 = 0;
            double sum_cr = 0;
            // Points equal to -999 are skipped and do not count toward any day.
            float noVal = -999f;
            bool bLPts = false;
            double f;
            // The same start value seeds both the first-half accumulator sum2 and the later-half
            // accumulator sum_cr.
            f = Initialize_CurVal(habFunction);
            sum2 = f;
            sum_cr = sum2;

            nDays2 = 0;
            m2 = 0;
            for (i = 0; i < HabCnt; i++)
            {
                // A new day begins when the whole part of the time changes. With points at 12.1,
                // 12.6 and then 13.2, the point at 13.2 closes day 12 and writes it at x = 12.5.
                if (xStart != (int)XVal[nSeries][i])  // Average Value - New Day
                {
                    nDays2++;
                    //
                    // Finish Last Day
                    //
                    x2 = xStart + 0.5f;
                    if (m2 > 0)
                    {
                        // Function 3 example, when the start value is below all points: on day 10,
                        // points 10.2=3 and 10.4=5 give sum2 = 5, and points 10.7=4 and 10.9=2
                        // give sum_cr = 4 with m2 = 2. The day's value is then (5+4)/2 = 4.5.
                        if (habFunction > 2)
                        {
                            // This adds the later-half value to sum2 when points from both halves
                            // were seen in the day being closed.
                            if (bLPts && m2 == 2)
                            {
                                sum2 += sum_cr;
                            }
                            else
                            {
                                // Only later-half points were seen, so the later-half result alone
                                // becomes the day's value with a count of 1. If only first-half
                                // points were seen, m2 is 1 and sum2 is used as it stands.
                                if (!bLPts)
                                {
                                    sum2 = sum_cr;
                                    m2 = 1;
                                }
                            }
                        }
                        // m2 is the point count for the mean, 1 for max or min, and 2 for
                        // functions 3 and 4 when both halves of the day had points, so that case
                        // gives the mean of the two.
                        y2 = sum2 / m2;
                    }
                    else
                    {
                        // A day whose points were all -999 still gets a point, carrying the
                        // series' NoData value.
                        y2 = OutSeries.NoData;
                    }
                    //
                    // Start New Day:
                    //
                    do
                    {
                        // The do-while always advances at least once, then catches up to the
                        // current point's day. Whole days without any records in between produce
                        // no point at all, so OutSeries can skip days.
                        xStart++;
                    } while (xStart < (int)XVal[nSeries][i]);
                    m2 = 0;
                    f = Initialize_CurVal(habFunction);
                    sum2 = f;
                    sum_cr = f;
                    bLPts = false;
                    // The point is added after the accumulators are reset. This is fine because x2
                    // and y2 were saved beforehand.
                    OutSeries.Data.Add(new DataPoint(x2, y2, vel2));
                }
                // First point of day
                if (YVal[nSeries][i] != noVal)
                {
                    // The mean keeps a running sum and a count. Max and min keep the count fixed
                    // at 1, so dividing by m2 returns the extreme itself.
                    if (habFunction == 0)
                    {
                        m2++;
                        sum2 += YVal[nSeries][i];
                    }
                    if (habFunction == 1)                  // max
                    {
                        m2 = 1;
                        sum2 = Math.Max(sum2, YVal[nSeries][i]);
                    }
                    if (habFunction == 2)
                    {                      // Minimum
                        m2 = 1;
                        sum2 = Math.Min(sum2, YVal[nSeries][i]);
                    }
                    if (habFunction == 3)
                    {                      // Max @ L 6:00
                        // A point falls in the first half when its fractional day is below 0.5.
                        // For example, 12.3 is before 12.5, while 12.7 goes to sum_cr.
                        if (XVal[nSeries][i] < ((int)XVal[nSeries][i] + 0.5f))
                        {
                            m2 = 1;
                            sum2 = Math.Max(sum2, YVal[nSeries][i]);
                            bLPts = true;
                        }
                        else
                        {
                            // Setting m2 to 2 records that a later-half point was the most recent
                            // one seen. Points come in time order, so a first-half point cannot
                            // follow it within the same day.
                            m2 = 2; sum_cr = Math.Max(sum_cr, YVal[nSeries][i]);
                        }
                    }
                    if (habFunction == 4)
                    {                      // Min @ L 6:00
                        if (XVal[nSeries][i] < (int)XVal[nSeries][i] + 0.5f)
                        {
                            m2 = 1;
                            sum2 = Math.Min(sum2, YVal[nSeries][i]);
                            bLPts = true;
                        }
                        else
                        {
                            m2 = 2;
                            sum_cr = Math.Min(sum_cr, YVal[nSeries][i]);
                        }
                    }

                }
            }
            // The last day is never closed inside the loop, so it is flushed here with the same
            // merge of the two halves. Unlike the in-loop close, it is only written when it holds
            // at least one valid point.
            if (m2 > 0)
            {
                // Only after this flush does OutSeries include the final day.
                nDays2++;
                if (habFunction > 2)
                {
                    if (bLPts && m2 == 2)
                    {
                        sum2 += sum_cr;
                    }
                    else if (!bLPts)
                    {
                        sum2 = sum_cr;
                        m2 = 1;
                    }
                }
                y2 = sum2 / m2;
                x2 = xStart + 0.5f;

                OutSeries.Data.Add(new DataPoint(x2, y2, vel2));
            }

            //
            // Loop Through the options for Moving Average Values
            //
            for (int kIdx = 1; kIdx < 4; kIdx++)
            {
                TimeSeriesData Series = new TimeSeriesData(m_model.Timing.DateBase);
                float floatvalue = EVRALIX.Common.Utilities.ParseFltSafe(EVRALIX.EE_General.GenOpts.Def[kIdx], 0, "");
                // Values of 0 or below leave that slot out of SeriesAVG.
                if (floatvalue > 0)
                {
                    if (floatvalue > 1)
                    {
                        //
                        // moving average option:
                        //
                        EVRALIX.TS_General.Moving_AvgDate(OutSeries, 24, (24.0f * floatvalue), -999f, ref plist1);
                        // The series is named after the period, so PlotSeries can label it, for
                        // example "7".
                        Series.Name = floatvalue.ToString();
                        for (i = 0; i < plist1.Count; i++)
                        {
                            Series.AddPoint(plist1[i].X, plist1[i].Y);
                        }
                        //
                        SeriesAVG.Add(Series);
                    }
                    else
                    {
                        // Daily
                        Series.Scale = floatvalue;
                        for (int bi = 0; bi < OutSeries.Data.Count; bi++)
                        {
                            Series.AddPoint(OutSeries.Data[bi].X, OutSeries.Data[bi].Y);
                        }
                        //
                        SeriesAVG.Add(Series);
                    }
                }
            }
            //
            m_diag.SetText($"Finished  Processed Data");
            //
            PlotSeries(8);
        }

        /// <summary>
        /// Loads a habitat summary file. After comment lines come a line whose first field is LC, a
        /// skipped line, a line giving the row count, and a line giving the start and end times.
        /// Then each row holds the values for one time.
        /// </summary>
        private void btnBrowseHSCResult_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog open1 = new OpenFileDialog();
                open1.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                open1.Title = "Open Habitat Results";
                open1.Filter = "Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                open1.FilterIndex = 1;
                if (open1.ShowDialog(this) == DialogResult.OK)
                {
                    txtHSCResult.Text = open1.FileName;
                    try
                    {
                        FileStream? fs1 = new FileStream(open1.FileName,
                            FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        using (StreamReader sr = new StreamReader(fs1))
                        {
                            try
                            {
                                string s1 = "";
                                EVRALIX.EFDC.InputUtilities.SkipLineComments(sr);
                                string[] sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                // If parsing fails, LC becomes 0, and that changes what later cell
                                // loops iterate over.
                                int.TryParse(sv2[0], out LC);

                                int h1 = 0;
                                // This line is read and discarded without being checked.
                                sr.ReadLine();

                                InputUtilities.ReadDataLine(sr, ref sv2, ref s1);
                                int.TryParse(sv2[0], out h1);
                                HabCnt = h1;

                                double t1, t2 = 0;
                                InputUtilities.ReadDataLine(sr, ref sv2, ref s1);
                                double.TryParse(sv2[0], out t1);
                                double.TryParse(sv2[1], out t2);
                                HabStart = t1;
                                HabEnd = t2;
                                //
                                // resize output arrays
                                //
                                ArrayResize.Resize1D(ref m_times, h1);
                                ArrayResize.Resize1D(ref SaveVal, h1);
                                ArrayResize.Resize1D(ref TotHSC, h1);
                                ArrayResize.Resize1D(ref AreaTotal, h1);
                                ArrayResize.Resize1D(ref VolumeTotal, h1);
                                HabCnt = h1;
                                //
                                // read time series values
                                //
                                for (int i = 0; i < h1; i++)
                                {
                                    sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                    double.TryParse(sv2[1], out m_times[i]);                 // EFDC Days
                                    double.TryParse(sv2[2], out SaveVal[i]);
                                    double.TryParse(sv2[3], out TotHSC[i]);
                                    double.TryParse(sv2[4], out VolumeTotal[i]);
                                    double.TryParse(sv2[5], out AreaTotal[i]);
                                }
                                // The end time from the header is always replaced by the last
                                // row's time. The header's value only lasts until the rows are
                                // read.
                                HabEnd = m_times[h1 - 1];         // EFDC Days
                                EVRALIX.Common.SystemHelpers.DialogService.Show($"Loaded {HabCnt} time series points");
                                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(open1.FileName));
                            }
                            catch (Exception e1)
                            {
                                // Errors while parsing are shown here as plain messages. Errors
                                // opening the file reach the catch below and are reported with the
                                // file name.
                                EVRALIX.Common.SystemHelpers.DialogService.Show(e1.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EVRALIX.Common.CommonLib.ShowReadWriteFileError(open1.FileName, ex, true);
                    }
                }
            }
            catch (Exception exp_err)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(exp_err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the text as a day offset from the model's DateBase and shows the matching date.
        /// For example, "1.5" gives DateBase plus 36 hours, and text that does not parse gives
        /// DateBase itself.
        /// </summary>
        private void txtHStartDate_TextChanged(object sender, EventArgs e)
        {
            DateTime dt1;
            Double f;
            double.TryParse(txtHStartDate.Text, out f);
            dt1 = m_model.Timing.DateBase;
            dt1 = dt1.AddDays(f);
            //
            tbxSStart.Text = dt1.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Same conversion as the start-date handler, applied to the habitat end date.
        /// </summary>
        private void txtHEndDate_TextChanged(object sender, EventArgs e)
        {
            DateTime dt1;
            Double f;
            double.TryParse(txtHEndDate.Text, out f);
            dt1 = m_model.Timing.DateBase;
            dt1 = dt1.AddDays(f);
            tbxSEnd.Text = dt1.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Same day-offset conversion for the start date; the result is written to tbxEndDate.
        /// </summary>
        private void txtCStartDate_TextChanged(object sender, EventArgs e)
        {
            DateTime dt1;
            Double f;
            double.TryParse(txtCStartDate.Text, out f);
            dt1 = m_model.Timing.DateBase;
            dt1 = dt1.AddDays(f);
            //
            //
            tbxEndDate.Text = dt1.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Same day-offset conversion for the end date, also written to tbxEndDate.
        /// </summary>
        private void txtCEndDate_TextChanged(object sender, EventArgs e)
        {
            DateTime dt1;
            Double f;
            double.TryParse(txtCEndDate.Text, out f);
            dt1 = m_model.Timing.DateBase;
            dt1 = dt1.AddDays(f);
            //
            tbxEndDate.Text = dt1.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
        }

        /// <summary>
        /// Image generation works only from the model through EE_Config. None of this form's loaded
        /// arrays are passed to it.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            var configHsi = new EE_Config(m_model);
            configHsi.GenerateHSImages();
        }

        private void txtSuitabilityCurve1_TextChanged(object sender, EventArgs e)
        {

        }

        private void frmHabitat_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmHabitat_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from going on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Loads a habitat results file into the form's shared arrays. Its sections are the cell
        /// count, row count, start and end times, a mode line, an optional cell list, and then one
        /// block of rows per cell. After a successful load, the view and export handlers can use
        /// the data.
        /// </summary>
        private void btnDataLoad_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog open1 = new OpenFileDialog();
                open1.Title = "Open Habitat Results";
                open1.Filter = "Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                open1.FilterIndex = 1;
                open1.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                if (open1.ShowDialog(this) == DialogResult.OK)
                {
                    txtData.Text = open1.FileName;
                    try
                    {
                        FileStream? fs1 = new FileStream(open1.FileName,
                            FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        using (StreamReader sr = new StreamReader(fs1))
                        {
                            string misc = "";

                            EVRALIX.EFDC.InputUtilities.SkipLineComments(sr);

                            string[] sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                            int.TryParse(sv2[0], out LC);

                            int h1 = 0;
                            // The return value of ReadDataLine is overwritten straight away by the
                            // count parsed from sv2[0].
                            h1 = InputUtilities.ReadDataLine(sr, ref sv2, ref misc);
                            int.TryParse(sv2[0], out h1);

                            // The start and end values are parsed only so that their line is
                            // consumed. HabStart and HabEnd are set later from m_times.
                            double t1 = 0, t2 = 0;
                            InputUtilities.ReadDataLine(sr, ref sv2, ref misc);
                            double.TryParse(sv2[0], out t1);
                            double.TryParse(sv2[1], out t2);

                            string line = sr.ReadLine();
                            //
                            if (line.ToLower() != "averaged")
                            {
                                CellByCell = true;
                            }
                            else
                            {
                                CellByCell = false;
                            }

                            if (CellByCell)
                            {
                                // Each cell gets one row of h1 values in XVal, YVal and ZVal.
                                ArrayResize.Resize2D(ref XVal, LC, h1);
                                ArrayResize.Resize2D(ref YVal, LC, h1);
                                ArrayResize.Resize2D(ref ZVal, LC, h1);
                                cellIdx = new List<int>();
                                int idx = 0;

                                for (int i = 0; i < LC; i++)
                                {
                                    // Each cell-list line gives the cell index in its second
                                    // field. If parsing fails, idx keeps the previous line's
                                    // value.
                                    sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                    int.TryParse(sv2[1], out idx);
                                    cellIdx.Add(idx);
                                }
                            }
                            else
                            {
                                // Averaged mode keeps a single row, and cellIdx is left as it was.
                                ArrayResize.Resize2D(ref XVal, 1, h1);
                                ArrayResize.Resize2D(ref YVal, 1, h1);
                                ArrayResize.Resize2D(ref ZVal, 1, h1);
                            }

                            ArrayResize.Resize1D(ref AreaTotal, h1);
                            ArrayResize.Resize1D(ref VolumeTotal, h1);
                            // HabIdxTotal is cleared so that only the Cell_Avg block below fills
                            // it.
                            ArrayResize.Resize1D<double>(ref HabIdxTotal, h1);
                            for (int i = 0; i < h1; i++)
                            {
                                HabIdxTotal[i] = 0;
                            }

                            //
                            HabCnt = h1;

                            // Times already loaded, for example by btnBrowseHSCResult_Click, are
                            // kept. Otherwise the model's result times are used.
                            if (m_times == null)
                            {
                                m_times = m_model.Results.Times;
                            }

                            //
                            for (int iLoop = 0; iLoop < LC; iLoop++)
                            {
                                // The first block must be headed Cell_Avg. Its rows fill row 0
                                // with time, value and index, copy the index into HabIdxTotal, and
                                // fill volume and area for each time.
                                if (iLoop == 0)
                                {
                                    line = sr.ReadLine();
                                    if (line != "Cell_Avg")
                                    {
                                        EVRALIX.Common.SystemHelpers.DialogService.Show("Corrupt habitat results file.  Aborting");
                                        // The break stops reading further blocks. The code after
                                        // the loop still runs and reports the load.
                                        break;
                                    }
                                    for (int i = 0; i < h1; i++)
                                    {
                                        sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                        double.TryParse(sv2[1], out XVal[iLoop][i]);                 // Days
                                        double.TryParse(sv2[2], out YVal[iLoop][i]);
                                        double.TryParse(sv2[3], out ZVal[iLoop][i]);
                                        HabIdxTotal[i] = ZVal[iLoop][i];
                                        // Volume and area are stored per time row, in the
                                        // order the export writes them.
                                        double.TryParse(sv2[4], out VolumeTotal[i]);
                                        double.TryParse(sv2[5], out AreaTotal[i]);
                                    }
                                }
                                else
                                {
                                    // Cell by cell reading
                                    line = sr.ReadLine();
                                    // Later blocks must be headed with their cell index plus one.
                                    // For example, cellIdx 41 expects "Cell_42".
                                    if (line != $"Cell_{cellIdx[iLoop] + 1}")
                                    {
                                        EVRALIX.Common.SystemHelpers.DialogService.Show($"Corrupt habitat results file at cell {cellIdx[iLoop]}. Aborting");
                                        break;
                                    }

                                    for (int i = 0; i < HabCnt; i++)
                                    {
                                        // Later blocks carry only the value and index columns.
                                        // Times are copied from row 0, so all rows share one time
                                        // axis.
                                        XVal[iLoop][i] = XVal[0][i];
                                        sv2 = System.Text.RegularExpressions.Regex.Split(sr.ReadLine(), @"[\s,]+");
                                        double.TryParse(sv2[1], out YVal[iLoop][i]);
                                        double.TryParse(sv2[2], out ZVal[iLoop][i]);
                                    }
                                }
                            }

                            // This applies only when the model had no result times either. In that
                            // case the times come from row 0 of the file.
                            if (m_times == null)
                            {
                                ArrayResize.Resize1D(ref m_times, HabCnt);
                                for (int i = 0; i < HabCnt; i++)
                                {
                                    m_times[i] = XVal[0][i];
                                }
                            }
                            // HabStart and HabEnd come from m_times, which may be the model's
                            // result times rather than the file's.
                            HabStart = m_times[0];         // EFDC Days
                            HabEnd = m_times[m_times.Length - 1];         // EFDC Days
                            EVRALIX.Common.SystemHelpers.DialogService.Show($"Loaded {HabCnt} time series points for {LC} cells");
                            FolderSettings.SetWorkingFolder(Path.GetDirectoryName(open1.FileName));
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        EVRALIX.Common.CommonLib.ShowReadWriteFileError(open1.FileName, ex, true);
                    }
                }
            }
            catch (Exception exp_err)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(exp_err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnViewWUAVersusQ_Click(object sender, EventArgs e)
        {
            // The editor is built from the text in txtTvsQ without being shown. Only its parsed
            // Data is used, and it is plotted by PlotSeries(4).
            var xyEdit = new frmXYEdit(m_model, txtTvsQ.Text, "");
            DataTvsQ = xyEdit.Data;
            PlotSeries(4);
        }

        private void txtTvsQ_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Enter opens the time-versus-discharge editor. Its result replaces the text only when
            // the user confirms with OK.
            if (e.KeyCode == System.Windows.Forms.Keys.Enter)
            {
                var xyEdit = new frmXYEdit(m_model, txtTvsQ.Text, "Time versus Discharge");
                EVRALIX.Common.Utilities.SetControlCenter(this, xyEdit);
                if (xyEdit.ShowDialog() == DialogResult.OK)
                {
                    txtTvsQ.Text = xyEdit.Result;
                }
            }
        }

        /// <summary>
        /// Only records the chosen output path in txtOutput. No file is written here.
        /// </summary>
        private void btnBrowseOutput_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog open1 = new SaveFileDialog();

                open1.InitialDirectory = Path.Combine(FolderSettings.ModelFolder, @"#habitat\");
                open1.Filter = "Channel Index File (*.ci)|*.ci|All Files (*.*)|*.*";
                if (open1.ShowDialog(this) == DialogResult.OK)
                {
                    txtOutput.Text = open1.FileName;
                }
            }
            catch (Exception exp_err)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(exp_err.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
