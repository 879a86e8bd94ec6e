/*
 * Adds file export, a chart-options dialog and several series-analysis actions to the chart form.
 * ExportToFile writes the visible series to a tab-separated text file with $-prefixed header
 * lines. The analysis handlers copy EEChart1.Series into the shared m_series field and work only
 * on visible series, mostly on points whose X lies inside the primary X axis range and whose Y
 * differs from the series InvalidFlag. Averages and percent-below-level results go to the
 * clipboard and a message dialog, while block statistics go to an HTML report. The moving average,
 * CDF and box-whisker views are toggles: turning one on snapshots the series into OrgSeries before
 * changing them, and turning it off restores that snapshot, with isToggleKey entries 0, 2 and 1
 * recording which view is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX
{
    public partial class frmPlotEEChart : Form
    {
        /// <summary>
        /// Exceptions while writing are caught and reported through ShowReadWriteFileError rather
        /// than propagated, so the caller gets no failure signal and the file may be partly
        /// written.
        /// </summary>
        public void ExportToFile(string strFileName)
        {
            try
            {
                // The same format string is used for the base date header and for each converted
                // point date.
                string strFormat = StringConstants.FormatDateTime;

                using (StreamWriter w = new StreamWriter(strFileName))
                {
                    w.WriteLine("* Exported from EEMS at {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                    w.WriteLine("$Format=1.0");

                    // Uses the same Visible test as the loop below, so the declared count matches
                    // the number of series blocks written.
                    int N = EEChart1.Series.Where(s => s.Visible).ToList().Count;

                    w.WriteLine("$NumberOfSeries={0}", N);

                    // The number advances only for visible series, so the numbering stays
                    // contiguous when hidden series sit between visible ones.
                    int ns = 1;
                    foreach (EE.EFDCSeries s in EEChart1.Series)
                    {
                        if (s.Visible)
                        {
                            w.WriteLine("$SeriesNumber={0}", ns++);
                            // BaseDate is written only when a model is loaded, which is also the
                            // condition for converting X values to dates below.
                            if(m_model != null)
                                w.WriteLine("$BaseDate={0}", m_model.Timing.DateBase.ToString(strFormat));
                            // The header prefers the series' own quantity name and display units
                            // and falls back to the axis title and units, using empty text where
                            // those are null; if neither is set, no Column1 line is written
                            // (Column2 works the same way).
                            if (s.XQuantity != null)
                                w.WriteLine("$Column1={0} ({1})", s.XQuantity.Name, s.XQuantity.DisplayUnits.Abbr);
                            else if (s.XAxis != null)
                                w.WriteLine("$Column1={0} ({1})", s.XAxis.Title != null ? s.XAxis.Title.Text : "", s.XAxis.DisplayUnits != null ? s.XAxis.DisplayUnits.Abbr : "");
                            if (s.YQuantity != null)
                                w.WriteLine("$Column2={0} ({1})", s.YQuantity.Name, s.YQuantity.DisplayUnits.Abbr);
                            else if (s.YAxis != null)
                                w.WriteLine("$Column2={0} ({1})", s.YAxis.Title != null ? s.YAxis.Title.Text : "", s.YAxis.DisplayUnits != null ? s.YAxis.DisplayUnits.Abbr : "");

                            // The block header gives the point count before the title, so a reader
                            // knows how many data rows follow.
                            w.WriteLine("{0}\t{1}", s.Points.Count, s.Title);

                            foreach (DataPoint p in s.Points)
                            {
                                // On a date axis with a model loaded, X is taken as days after the
                                // model base date: X = 1.5 becomes the date-time one and a half
                                // days after DateBase. Otherwise the raw X is written.
                                if (EEChart1.PrimaryXAxis().AxisType == TransformationType.Date && m_model != null)
                                {
                                    w.WriteLine("{0}\t{1}", m_model.Timing.DateBase.AddDays(p.X).ToString(strFormat), p.Y);
                                }
                                else
                                    w.WriteLine("{0}\t{1}", p.X, p.Y);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFileName, ex);
            }
        }

        /// <summary>
        /// Opens the chart options dialog centred on this form, and on OK applies the edited axis,
        /// refreshes the series axes and the axis, marks the chart changed and repaints the chart
        /// and legend picture.
        /// </summary>
        public virtual void btnSetting_Click(object sender, System.EventArgs e)
        {
            EVRALIXChart chart = EEChart1;
            chart.Legend = EEChart1.Legend;
            frmChartOptions d = new frmChartOptions(chart);
            EVRALIX.Common.Utilities.SetControlCenter(this, d);
            if (d.ShowDialog(this) == DialogResult.OK)
            {
                // The edited axis settings are copied into tmpAxis first, and the axis updates run
                // afterwards.
                tmpAxis.SetProperties(d.EditedAxis, false, false, false); 
                UpdateSeriesAxis();
                UpdateAxis(false, false, false);
                // Marks the chart as modified before it is invalidated and redrawn.
                EEChart1.IsChanged = true;
                EEChart1.Invalidate();
                // The separate legend picture follows the legend's Visible setting from the
                // dialog; Refresh after Invalidate forces an immediate repaint.
                picLegend.Visible = EEChart1.Legend.Visible;
                picLegend.Invalidate();
                picLegend.Refresh();
            }
        }

        #region Series Analysis Options

        /// <summary>
        /// Averages the valid in-range points of each visible series and also totals them per
        /// Y-axis side, then reports the per-series results grouped by side.
        /// </summary>
        public virtual void AveragesSeries(object sender, EventArgs e)
        {
            double xt;
            // Avg and countyAxis are indexed by axis side, 0 for left-docked series and 1 for all
            // others; count and avg are indexed by the series position in m_series.
            double[] Avg = new double[2];

            int[] countyAxis = new int[2];
            int i, j;
            m_series = EEChart1.Series;
            int[] count = new int[m_series.Count];
            double[] avg = new double[m_series.Count];

            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();

            int k = 0;
            j = 0;
            // Fallback value for an axis side with no valid points: the InvalidFlag of the last
            // visible series, or -999 when none is visible.
            double actualllinvalFlag = -999;
            foreach (EFDCSeries s in m_series)
            {
                if (s.Visible)
                {
                    // Any dock style other than Left counts as side 1.
                    k = (s.YDockType != DockStyle.Left) ? 1 : 0;

                    //Valid within the range!!
                    for (i = 0; i < s.Points.Count; i++)
                    {
                        xt = s.Points[i].X;
                        // A point counts only if its X is inside the current axis range and its Y
                        // is not the series' invalid flag.
                        if (Utilities.IsBetween(xt, xaxis.MinVal, xaxis.MaxVal)
                            && (s.Points[i].Y != s.InvalidFlag))
                        {
                            countyAxis[k]++;
                            Avg[k] += s.Points[i].Y;

                            count[j]++;
                            avg[j] += s.Points[i].Y;
                        }

                    }
                    actualllinvalFlag = s.InvalidFlag;
                }
                // Runs for every series, visible or not, and j advances each time so avg[j] and
                // count[j] stay aligned with m_series. A series with no valid points gets its own
                // InvalidFlag as its average. Example: Y values 2, 4 and -999 with flag -999 give
                // count 2 and average 3.
                avg[j] = (count[j] <= 0) ? s.InvalidFlag : avg[j] /= count[j];
                j++;
            }

            //change averag to -999 if n = 0
            for (int sa = 0; sa < 2; sa++)
            {
                // Dividing only when the count is positive avoids a division by zero for an axis
                // side with no valid points.
                Avg[sa] = (countyAxis[sa] <= 0) ? actualllinvalFlag : Avg[sa] / countyAxis[sa];
            }
            string s_Avg;
            s_Avg = string.Format("Data Statistics: From {0:F3} to {1:F3}\n\r", xaxis.MinVal, xaxis.MaxVal);

            // The report is built in two passes, left-docked series (n = 0) and then all others (n
            // = 1); sameUnits works as a first-match flag so the axis heading is written once
            // before that pass's first series.
            bool sameUnits = true;
            for (int n = 0; n < 2; n++)
            {
                j = 0;
                sameUnits = true;
                foreach (EFDCSeries s1 in m_series)
                {
                    k = (s1.YDockType != DockStyle.Left) ? 1 : 0;
                    if ((s1.Visible) && (k == n))
                    {
                        if (sameUnits)
                        {
                            s_Avg += yaxis.Title.Text + "\n\r";
                            sameUnits = false;
                        }
                        // The line label is j + 1 padded to two digits, the series' position in
                        // m_series, so the third series shows as 03 and hidden series leave gaps
                        // in the numbering.
                        s_Avg = s_Avg + string.Format(" Line {0}\t{1}\tnPoints: {2}\tAverage: {3:F3}\n\r",
                            (j + 1).ToString("00"), s1.Title, count[j], avg[j]);
                    }
                    j++;
                }
            }
            {
                s_Avg = s_Avg + "\n\rThe clipboard has been set with the data.";
                CommonLib.ClipboardSetText(s_Avg);
                DialogService.Show(s_Avg);
            }
        }

        /// <summary>
        /// Reports, for each visible series, the percentage of valid in-range points whose Y is
        /// below a level the user enters.
        /// </summary>
        public virtual void ComputeSpecifiedlevel(object sender, EventArgs e)
        {
            m_series = EEChart1.Series;
            double xt;
            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();
            float Limit = 0;
            bool isComplete = false;

            // Proceeds only on OK with text that parses as a float; a cancel or bad input returns
            // without showing anything.
            var result = InputBox.Show("Enter the Level:", "Series Analysis", "1");
            if (result.ReturnCode == System.Windows.Forms.DialogResult.OK)
            {
                if (float.TryParse(result.Text, out Limit))
                    isComplete = true;
            }
            if (!isComplete) return;


            int count = 0, bad = 0;

            string s_avg = string.Format("Percent of Time Y Values < {0} Between the times of {1} to {2}\n\r", Limit, xaxis.MinVal, xaxis.MaxVal);

            foreach (EFDCSeries s in m_series)
            {
                // Both counters restart for each series, so every result covers one series only.
                count = 0;
                bad = 0;
                if (s.Visible)
                {

                    for (int i = 0; i < s.Points.Count; i++)
                    {
                        xt = s.Points[i].X;
                        if (Utilities.IsBetween(xt, xaxis.MinVal, xaxis.MaxVal)
                            && (s.Points[i].Y != s.InvalidFlag))
                        {
                            count++;
                            // The comparison is strict, so a point exactly at the level is not
                            // counted as below it.
                            if (s.Points[i].Y < Limit)
                            {
                                bad++;
                            }

                        }

                    }
                    // Series with no valid points get a text note instead of a division by zero.
                    if (count > 0)
                    {
                        // Casting to float before dividing avoids integer division: 3 below out of
                        // 10 valid gives 30.00 %.
                        s_avg += string.Format("{0}\t{1:F2} %\n\r", s.Title, (float)bad / count * 100);
                    }
                    else
                    {
                        s_avg += string.Format("{0}\tNo Valid Points Found\n\r", s.Title);
                    }
                }
            }

            s_avg += "\n\rThe clipboard has been set with the data.";
            CommonLib.ClipboardSetText(s_avg);
            DialogService.Show(s_avg);
        }

        /// <summary>
        /// Toggles a moving-average view: turning it on replaces each visible series' points with
        /// the average from TS_General.Moving_AvgDate, and turning it off restores the saved copy.
        /// </summary>
        public virtual void ComputeMovingAverage(object sender, EventArgs e)
        {
            m_series = EEChart1.Series;
            string s1 = "";
            string s = "";
            // After the flip, false means the view was on and is now being turned off.
            isToggleKey[0] = !isToggleKey[0];
            if (!isToggleKey[0])
            {
                // Restores the snapshot saved when the view was turned on; with no snapshot, the
                // current series are reassigned unchanged.
                if (OrgSeries != null)
                    m_series = EFDCSeries.CopySeries(OrgSeries);
                EEChart1.Series = m_series;
                isToggleKey[0] = false;
            }
            else
            {
                // The snapshot is taken before any prompt or change, so the next toggle can bring
                // back the original points and titles.
                if (m_series != null)
                    OrgSeries = EFDCSeries.CopySeries(m_series);
                // Defaults keep the prompt sensible: a timestep of at least 1 and a block length
                // of 24 whenever the block is not longer than the step.
                if (MASlider <= 0)
                    MASlider = 1;
                if (MALength <= MASlider)
                    MALength = 24.0f;

                s1 = string.Format("{0},{1}", MASlider, MALength);


                string[] words;
                var result = InputBox.Show("Enter the Timestep (hrs) and Block Time (Hrs): ", "Series Analyis",
                    s1);
                bool doIt = false;
                if (result.ReturnCode == System.Windows.Forms.DialogResult.OK)
                {
                    // Splits on runs of whitespace or commas, so "1, 24" gives the two values 1
                    // and 24; any other number of values cancels.
                    words = Regex.Split(result.Text, @"[\s,]+");
                    if (words.Length != 2)
                        return;
                    if ((float.TryParse(words[0], out MASlider)))
                        doIt = true;
                    if ((float.TryParse(words[1], out MALength)))
                        doIt = true;
                }
                if (!doIt) return;

                // The block time has to be longer than the timestep, otherwise the user is told
                // and nothing changes.
                if (MALength <= MASlider)
                {
                    DialogService.Show("Bad moving average values.  Try again.");
                    return;
                }

                List<PointF> DAVG = new List<PointF>();
                //Use the EFDCseries
                foreach (EFDCSeries s2 in m_series)
                {
                    // Copies the series' points into a TimeSeriesData tied to the chart base date,
                    // which is the input form Moving_AvgDate takes.
                    TimeSeriesData temp = new TimeSeriesData(EEChart1.DateBase);
                    foreach (DataPoint data in s2.Points)
                    {
                        temp.Data.Add(data);

                    }
                    // Visible series with at least two points are replaced by their averages;
                    // every other series is hidden and emptied, and turning the view off brings
                    // them back from the snapshot.
                    if (s2.Visible && s2.Points.Count > 1)
                    {
                        TS_General.Moving_AvgDate(temp, MASlider, MALength, (float)s2.InvalidFlag, out DAVG);
                        
                        //make title
                        s2.Title = string.Format("{0} ({1} hrs MA)", s2.Title, MALength);
                        // The averaged points replace the originals completely, and the title
                        // gains the block length, so "Flow" with 24 becomes "Flow (24 hrs MA)".
                        s2.Points.Clear();
                        foreach (PointF p in DAVG)
                        {
                            s2.Points.Add(new DataPoint(p.X, p.Y));
                        }
                    }
                    else
                    {
                        s2.Visible = false;
                        s2.Points.Clear();
                    }
                }

                isToggleKey[0] = true;
            }
            // Both branches end by updating the axis and repainting the chart and legend picture.
            UpdateAxis(true, false, false);
            EFDC_Chart.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Calculated statistics for series by time e.g. if 1 h is selected and there is data
        /// for the time points 0.1 and 0.9 then those points will ber in stat 0.5
        /// </summary>
        public virtual void StatisticsLines()
        {
            m_series = EEChart1.Series;

            if (m_series == null || m_series.Count < 1)
                return;

            ChartAxis xAxis = EEChart1.PrimaryXAxis();
            ChartAxis yAxis = EEChart1.PrimaryYAxis();

            bool valSet = false;
            // Default period of one month.
            string input = "1 M";
            var result = InputBox.Show("Enter the averaging period; # h/d/m/Y (e.g. '1 d')",
                "Line Statistics", input);

            if (result.ReturnCode == System.Windows.Forms.DialogResult.OK &&
                !string.IsNullOrWhiteSpace(result.Text))
            {
                input = result.Text;
                valSet = true;
            }
            if (!valSet)
                return;

            // One token is either a plain number of days (sel stays 0) or a unit letter alone; two
            // tokens are a count and a unit; more than two cancels. Example: "6 H" gives 6 ×
            // 0.0416666679 ≈ 0.25 days with sel 1.
            var words = Regex.Split(input, @"[\s,]+");

            if (words.Length > 2)
                return;

            double window = 0;
            int sel=0;
            if (words.Length == 1)
            {
                if (!(double.TryParse(words[0], out window)))
                    //only units provided
                {
                    if (words[0].ToUpper() == "H")
                    {
                        // Unit factors are in days: H is about 1/24 of a day, D is 1, W is 7, M is
                        // 30.4375 (365.25 / 12) and Y is 365.25.
                        window = 0.0416666679084301;
                        sel = 1;
                    }
                    else if (words[0].ToUpper() == "D")
                    {
                        window = 1d;
                        sel = 2;
                    }
                    else if (words[0].ToUpper() == "W")
                    {
                        window = 7d;
                        sel = 3;
                    }
                    else if (words[0].ToUpper() == "M")
                    {
                        window = 30.4375;
                        sel = 4;
                    }
                    else if (words[0].ToUpper() == "Y")
                    {
                        window = 365.25;
                        sel = 5;
                    }
                    else
                        return;
                }
            }
            else if ((double.TryParse(words[0], out window)))
            {
                //make window in days
                if (words[1].ToUpper() == "H")
                {
                    window = 0.0416666679084301 * window;
                    sel = 1;
                }
                else if (words[1].ToUpper() == "D")
                {
                    window = 1d * window;
                    sel = 2;
                }
                else if (words[1].ToUpper() == "W")
                {
                    window = 7d * window;
                    sel = 3;
                }
                else if (words[1].ToUpper() == "M")
                {
                    window = 30.4375 * window;
                    sel = 4;
                }
                else if (words[1].ToUpper() == "Y")
                {
                    window = 365.25 * window;
                    sel = 5;
                }
                else
                    return;
            }
            // The calendar column format follows the unit: month and year for M, year only for Y,
            // date plus hours and minutes for H, and date only otherwise.
            string format = "";
            if (sel == 4)
                format = "MMM yyyy";
            else if (sel == 5)
                format = "yyyy";
            else
            {
                format = "yyyy-MM-dd";
                if (sel == 1)
                    format += " HH:mm";
            }
            
            int window_count = 0;
            int n;
            int m_count;
            int r;
            int WYear, m_month = 12;
            int month;
            double OrgTime, Time = 0;
            double xt;
            DateTime mnt;


            //half the width of the bin
            double bWidth;
            List<double> vals;
            string statLine = "";

            // Bins start from the base date shifted to the X axis minimum when that minimum is
            // defined.
            DateTime date = EFDC_Chart.DateBase; ;
            if (!double.IsNaN(xAxis.MinVal))
                date = EFDC_Chart.DateBase.AddDays(xAxis.MinVal);

            double[] tS;
            double[] qTiles = null;


            System.IO.StringWriter sw = new StringWriter();


            //set equal sets sizes
            foreach (EFDCSeries f in m_series)
            {
                if (f.Visible && f.Points.Count > 1)
                {
                    bWidth = (window / EFDC_Chart.Width) * 0.5;

                    // The bin count is the axis range divided by the window, rounded up: a 0 to
                    // 100 day range with a 30.4375 day window gives 3, and because 3 × 30.4375 =
                    // 91.3 < 100 it becomes 4.
                    window_count = (int)((xAxis.MaxVal - xAxis.MinVal) / (window));
                    if (window_count * (window)+xAxis.MinVal < xAxis.MaxVal)
                        window_count = window_count + 1;
                    // Windows over 365 days anchor at the first day of the start month in the year
                    // returned by WaterYear; windows over 30 days anchor at the first of the start
                    // month; shorter windows start exactly at the axis minimum.
                    if (window > 365d)
                    {
                        mnt = new DateTime(date.Year, date.Month, 1);
                        month = EFDC_Chart.DateBase.AddDays(xAxis.MinVal).Month;
                        WYear = WaterYear(EFDC_Chart.DateBase.AddDays(xAxis.MinVal), ref m_month);
                        mnt = new DateTime(WYear, month, 1);
                    }
                    else if (window > 30d)
                    {
                        mnt = new DateTime(date.Year, date.Month, 1);
                    }

                    else
                        mnt = date = EFDC_Chart.DateBase.AddDays(xAxis.MinVal);


                    // Time is the anchor expressed as days after the chart base date, the same
                    // units as point X.
                    OrgTime = mnt.ToOADate();


                    Time = OrgTime - EFDC_Chart.DateBase.ToOADate();
                    int j = 0;
                    // Points are consumed in X order through the shared index j, so each series
                    // must be sorted by X. If every point lies before the axis minimum, the scan
                    // stops at the end of the points and this series gets no rows.
                    while (f.Points[j].X < xAxis.MinVal)
                    {
                        j++;
                        if (j >= f.Points.Count)
                            break;
                    }

                    // Each qualifying series appends its own html, header and table block to the
                    // same writer, so the report holds one such block per series in turn.
                    sw.WriteLine(string.Format("<html>\r\n<header>\r\n<title>Block Statistics for: {0}</title>", f.Title));
                    sw.WriteLine(string.Format("<link rel=\"stylesheet\" href=\"file://{0}efdc_explorer.css\" type=\"text/css\">\n", AppDomain.CurrentDomain.BaseDirectory) +
                    "</header>\r\n<body>\r\n");
                    sw.WriteLine(string.Format("<h1>Block Statistics for: {0}</h1>", f.Title));
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><th>Time (Julian)</th><th>Time (Calendar)</th><th>N</th><th>tAvg</th><th>Std Dev</th>" +
                        "<th>Min</th><th>Low qtitle</th><th>Median</th><th>Up Qtile</th><th>Max</th><th>Std Err</th><th>95%Confid Int</th>");
                    sw.WriteLine("</tr>");
                    // tS holds N, mean (filled through the ref argument of Stat_StdDev_S),
                    // standard deviation, standard error and twice the standard error for the 95%
                    // interval column.
                    tS = new double[5];
                    tS[1] = 0d;
                    for (int i = 0; i < window_count; i++)
                    {

                        // Time is moved to the end of the current bin before points are collected.
                        // Monthly bins step by the real month length: an anchor of 2021-02-01
                        // moves 28 days to 2021-03-01. Other units add the fixed window.
                        if(sel==4)
                        {
                            r = DateTime.DaysInMonth(mnt.AddDays(1d).Year, mnt.AddDays(1d).Month);
                            mnt = mnt.AddDays(r);
                            
                            Time = mnt.ToOADate() - EFDC_Chart.DateBase.ToOADate();
                        }
                        else
                            Time = Time + window;
                        // Stops early once a bin end passes the axis maximum by more than a
                        // quarter window, even if window_count bins have not all been produced.
                        if (Time > xAxis.MaxVal + window / 4)
                            break;
                        m_count = 0; n = 0;
                        vals = new List<double>();
                        // Takes every point with X before the bin end. j carries over between
                        // bins, so each point is used once; invalid-flag points still advance j
                        // but are left out of the values.
                        while (j < f.Points.Count)
                        {
                            if (f.Points[j].X < Time)
                            {
                                if (j < f.Points.Count)
                                {
                                    if (f.Points[j].Y != f.InvalidFlag)
                                    {
                                        vals.Add(f.Points[j].Y);
                                        m_count++;
                                    }
                                }
                                j++;
                            }
                            else break;
                        }
                        // Bins without valid values produce no table row.
                        if (m_count > 0)
                        {
                            tS[0] = m_count;
                            tS[2] = Common.Numerics.StatHelpers.Stat_StdDev_S(vals.ToArray(), m_count, f.InvalidFlag, ref tS[1]);

                            // qTiles is filled through ref and read as min, lower quartile,
                            // median, upper quartile and max, matching the table columns.
                            Common.Numerics.StatHelpers.Stat_BoxWhsk(vals.ToArray(), m_count, ref qTiles, true);


                            tS[3] = Common.Numerics.StatHelpers.Stat_StdErr(tS[2], m_count);
                            tS[4] = tS[3] * 2;

                            // The row time is the bin end minus half the window; monthly bins use
                            // the fixed 30.4375 day window here, so their midpoint is approximate.
                            xt = Time - window / 2;

                            // A standard deviation equal to the invalid flag is written as zeros
                            // in the spread columns.
                            if (tS[2] == f.InvalidFlag)
                            {
                                tS[2] = 0;
                                tS[3] = 0;
                                tS[4] = 0;
                            }

                            sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2}</td>" +
                                "<td>{3:F5}</td><td>{4:F4}</td><td>{5:F3}</td>" +
                                "<td>{6:F3}</td><td>{7:F3}</td><td>{8:F3}</td><td>{9:F3}</td>" +
                                "<td>{10:F6}</td><td>{11:F6}</td>",
                                xt, EFDC_Chart.DateBase.AddDays(xt).ToString(format),
                                                vals.Count, tS[1], tS[2], qTiles[0],
                                                qTiles[1], qTiles[2], qTiles[3], qTiles[4],
                                                tS[3], tS[4]);
                        }
                    }
                    sw.WriteLine("</table><hr/>");
                }
            }

            // The report is shown modally after all series are processed; if no series is visible
            // with more than one point, it holds no tables.
            EVRALIX.Controls.frmReport rpt = new EVRALIX.Controls.frmReport(this, "Statistic Lines");
            rpt.LoadContents("Statistic Lines", sw);
            Utilities.SetControlCenter(this, rpt);
            rpt.ShowDialog(this);
        }

        /// <summary>
        /// Holds the Y-axis title from before the CDF view so it can be restored when the view is
        /// turned off.
        /// </summary>
        private string m_yTitleOld = "";

        /// <summary>
        /// Turns each visible series docked on the side given by iser (compared with the integer
        /// DockStyle) into a percentile curve: X is the value at a percentile and Y is that
        /// percentile in percent. All valid points are used, not only those inside the X axis
        /// range.
        /// </summary>
        private void Create_CDF(ChartAxis xaxis, ChartAxis yaxis, int iser)
        {
            int i;
            double tX;
            List<double> XVals = new List<double>();
            List<double> YVals = new List<double>();
            List<DataPoint> dp = new List<DataPoint>();

            float pct = 0f;


            foreach (EFDCSeries s in m_series)
            {
                if (s.Visible)
                {
                    if ((int)s.YDockType != iser)
                        continue;

                    XVals = new List<double>();
                    YVals = new List<double>();


                    for (i = 0; i < s.Points.Count; i++)
                    {
                        if (s.Points[i].Y == s.InvalidFlag)
                            continue;
                        XVals.Add(s.Points[i].X);
                        YVals.Add(s.Points[i].Y);
                    }

                    // Sorting the Y values gives Stat_GetPCT the ordered sample it reads
                    // percentiles from.
                    YVals.Sort();
                    double[] yTmp = YVals.ToArray();
                    // Appends the axis span by year and month to the title, such as " (2020-01 to
                    // 2020-12)".
                    s.Title += string.Format(" ({0} to {1})",EEChart1.DateBase.AddDays(xaxis.MinVal).ToString("yyyy-MM"), EEChart1.DateBase.AddDays(xaxis.MaxVal).ToString("yyyy-MM"));

                    dp = new List<DataPoint>();
                    // Three passes give 117 points: 0.1% to 0.9% in steps of 0.1, 1% to 99% in
                    // steps of 1, and 99.1% to 99.9%, which adds detail in both tails. For pct 0.5
                    // the median value is plotted at Y = 50.
                    for (i = 1; i <= 9; i++)
                    {
                        pct = i / 1000f;
                        tX = Common.Numerics.StatHelpers.Stat_GetPCT(XVals.Count - 1, pct, yTmp, false);
                        // With a negative axis minimum, every percentile value is shifted by
                        // subtracting that minimum.
                        if (xaxis.MinVal < 0)
                            tX -= xaxis.MinVal;
                        dp.Add(new DataPoint(tX, i / 10f));
                    }
                    for (i = 1; i <= 99; i++)
                    {
                        pct = i / 100f;
                        tX = Common.Numerics.StatHelpers.Stat_GetPCT(XVals.Count - 1, pct, yTmp, false);
                        if (xaxis.MinVal < 0)
                            tX -= xaxis.MinVal;

                        dp.Add(new DataPoint(tX, i));
                    }
                    for (i = 1; i <= 9; i++)
                    {
                        pct = 0.99f + i / 1000f;
                        tX = Common.Numerics.StatHelpers.Stat_GetPCT(XVals.Count - 1, pct, yTmp, false);
                        if (xaxis.MinVal < 0)
                            tX -= xaxis.MinVal;

                        dp.Add(new DataPoint(tX, 99f + (i / 10f)));
                    }
                    // The old points are cleared and SetRange is called before the percentile
                    // points are added; the series' X axis is then switched to CDF scaling with
                    // limits from Xmin and Xmax, and its Y axis to percent units.
                    s.Points.Clear();
                    s.SetRange();
                    s.isBoxW = false;

                        foreach (DataPoint p in dp)
                        {
                            s.Add(p);
                        }
                        s.XAxis.AxisType = TransformationType.CDF;
                        s.YAxis.Units = new Units[2] { new UnitPercent(), new UnitPercent() };
                        s.XAxis.MinVal = s.Xmin;
                        s.XAxis.MaxVal = s.Xmax;
                        s.XAxis.UpdateAxis();
                }//end visible
            }//end s
        }

        /// <summary>
        /// Toggles a CDF view of the series on one Y-axis side, saving or restoring the series,
        /// manual X limits and Y title.
        /// </summary>
        public void Show_CDFs()
        {
            var input = "0";

            bool valSet = false;

            InputBoxResult result = null;

            m_series = EEChart1.Series;
            if (m_series == null || m_series.Count < 1)
                return;
            // After the flip, false means the CDF view was on and is now being turned off.
            isToggleKey[2] = !isToggleKey[2];
            string[] axis;

            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();
            int axis_id = 0;
            if (!isToggleKey[2])
            {
                // Manual X limits are saved on entry and restored on exit; autoscaled axes are
                // left to rescale.
                if (!xaxis.AutoScale)
                {
                    xaxis.MinVal = xlogmin;
                    xaxis.MaxVal = xlogmax;
                }
                if (OrgSeries != null)
                    m_series = EFDCSeries.CopySeries(OrgSeries);
                EEChart1.Series = m_series;
                isToggleKey[2] = false;
                xaxis.AxisType = TransformationType.Linear;
                yaxis.Title.Text = m_yTitleOld;
            }
            else
            {

                if (!xaxis.AutoScale)
                {
                    xlogmin = xaxis.MinVal;
                    xlogmax = xaxis.MaxVal;
                }
                if (m_series != null)
                    OrgSeries = EFDCSeries.CopySeries(m_series);

                // Counts include hidden series. With series on both sides the user picks 0 (left)
                // or 1 (right); with only right-docked series side 1 is used; otherwise side 0.
                if (m_series.Count >= 1)
                {
                    int OddAxis = m_series.Where(s => s.YDockType == DockStyle.Left).Count();
                    int EvenAxis = m_series.Where(s => s.YDockType == DockStyle.Right).Count();
                    if (OddAxis > 0 && EvenAxis > 0)
                    {
                        result = InputBox.Show(string.Format("Multiple Y axes are being used. Can only generate CDF's for 1 axis. Enter the axis you want to use (0-Left, 1-Right):"), "EFDC+ Explorer CDF's",
                              input);

                        if (result.ReturnCode == System.Windows.Forms.DialogResult.OK &&
                !string.IsNullOrWhiteSpace(result.Text))
                        {
                            input = result.Text;
                            valSet = true;
                        }
                        if (!valSet)
                            return;

                        axis = Regex.Split(input, @"[\s,]+");

                        if (axis.Length > 0)
                        {
                            if (!int.TryParse(axis[0], out axis_id))
                                return;
                        }
                        if (axis_id < 0 || axis_id > 1)
                            return;

                    }
                    else if (OddAxis == 0 && EvenAxis > 0)
                        axis_id = 1;
                }
                else
                    axis_id = 0;

                // The chosen side is turned into the DockStyle value that Create_CDF matches
                // against.
                Create_CDF(xaxis, yaxis, axis_id == 0 ? (int)DockStyle.Left : (int)DockStyle.Right);

                if (xaxis.MinVal<0)
                    DialogService.Show(string.Format("The minimum was < 0. Therefore shifted the data by: {0:F5}", xaxis.MinVal));
                // The current title is saved before it is replaced, for use when the view is
                // turned off.
                m_yTitleOld = yaxis.Title.Text;
                yaxis.Title.Text = "Percentle";
                xaxis.AxisType = TransformationType.CDF;
            }
            UpdateAxis(true, false, false);
            EFDC_Chart.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Currently only 1 axis at a time box plot
        /// </summary>
        public void Show_BoxWhisker()
        {
            bool valSet = false;
            InputBoxResult result = null;
            string[] words;
            string input;

            int i = 0;
            m_series = EEChart1.Series;
            if (m_series == null || m_series.Count < 1)
                return;

            // After the flip, false means the view was on; restored series have their box-whisker
            // flag cleared.
            isToggleKey[1] = !isToggleKey[1];
            if (!isToggleKey[1])
            {
                if (OrgSeries != null)
                    m_series = EFDCSeries.CopySeries(OrgSeries);
                foreach (EFDCSeries s in m_series)
                    s.isBoxW = false;
                EEChart1.Series = m_series;
                isToggleKey[1] = false;
            }
            else
            {
                if (m_series != null)
                    OrgSeries = EFDCSeries.CopySeries(m_series);

                // One selection flag per series; the first series is selected by default, and with
                // a single series no selection dialog is shown.
                BoxWisker = new bool[m_series.Count];
                BoxWisker[0] = true;
                if (m_series.Count > 1)
                {

                    // Fills the shared option set with one true/false prompt per series, titled by
                    // the series, with only the first defaulted to true; a cancel returns before
                    // any change.
                    Generic_Options d = EE_General.GenOpts;
                    d.Caption = "Box & Whisker Plot Selection:";
                    d.nOpts = m_series.Count;
                    d.Prompt = new string[d.nOpts];
                    d.Def = new string[d.nOpts];
                    d.DefToolTips = new string[d.nOpts];
                    for (i = 0; i < d.nOpts; i++)
                    {
                        d.Prompt[i] = m_series[i].Title;
                        d.Def[i] = "false";
                    }
                    d.Def[0] = "true";

                    var x = new frmOptionView(d);
                    x.AutoScroll = true;

                    x.ShowDialog();
                    BoxWisker[0] = true;
                    if (x.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        for (i = 0; i < d.nOpts; i++)
                        {
                            // Text that does not parse as a boolean leaves that series unselected.
                            bool.TryParse(d.Def[i], out BoxWisker[i]);
                        }
                    }
                    else return;

                }
                // The default means line whiskers with a one-month period.
                input = "0, 1 M";
                result = InputBox.Show("Enter Box-Whisker Plot Options:\n" +
                    "1. Whisker Type: (0-Line,1-Box)\n2. Averaging Period; # h/d/m/Y (e.g. '1 d')",
                    "Box & Whisker Plot Options", input);

                if (result.ReturnCode == System.Windows.Forms.DialogResult.OK &&
                    !string.IsNullOrWhiteSpace(result.Text))
                {
                    input = result.Text;
                    valSet = true;
                }
                if (!valSet)
                    return;

                words = Regex.Split(input, @"[\s,]+");

                if (words.Length > 3)
                    return;

                if (words.Length > 0)
                {
                    i = 0;
                    // The first token sets the whisker type for selected series only; any nonzero
                    // number becomes 1 (box), and unparsable text gives 0 (line).
                    foreach (EFDCSeries s in m_series)
                    {
                        if (BoxWisker[i])
                        {
                            int.TryParse(words[0], out m_series[i].whiskerOpt);
                            m_series[i].whiskerOpt = m_series[i].whiskerOpt == 0 ? 0 : 1;
                        }
                        i++;
                    }
                }

                // With one token XStep is read from it as a number or a unit letter, using the
                // same day factors as StatisticsLines; with three tokens the second and third give
                // count and unit, so "1, 2 d" means box whiskers and 2 days; with two tokens XStep
                // keeps its previous value.
                if (words.Length == 1)
                {
                    if (!(double.TryParse(words[0], out XStep)))
                    //only units provided
                    {
                        if (words[0].ToUpper() == "H")
                        {
                            XStep = 0.0416666679084301;
                        }
                        else if (words[0].ToUpper() == "D")
                        {
                            XStep = 1d;
                        }
                        else if (words[0].ToUpper() == "W")
                        {
                            XStep = 7d;
                        }
                        else if (words[0].ToUpper() == "M")
                        {
                            XStep = 30.4375;
                        }
                        else if (words[0].ToUpper() == "Y")
                        {
                            XStep = 365.25;
                        }
                        else
                            return;
                    }
                }

                else if ((words.Length == 3 && double.TryParse(words[1], out XStep)))
                {
                    if (words[2].ToUpper() == "H")
                    {
                        XStep = 0.0416666679084301 * XStep;
                    }
                    else if (words[2].ToUpper() == "D")
                    {
                        XStep = 1d * XStep;
                    }
                    else if (words[2].ToUpper() == "W")
                    {
                        XStep = 7d * XStep;
                    }
                    else if (words[2].ToUpper() == "M")
                    {
                        XStep = 30.4375 * XStep;
                    }
                    else if (words[2].ToUpper() == "Y")
                    {
                        XStep = 365.25 * XStep;
                    }
                    else
                        return;
                }

                // Builds the box-whisker display from the selection flags.
                GetBoxWhisker(BoxWisker, true);
            }
            EFDC_Chart.Invalidate();
            picLegend.Invalidate();
        }

        #endregion
    }
}
