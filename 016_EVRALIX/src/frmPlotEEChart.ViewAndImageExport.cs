/*
 * Keeps a chart window's view, exports and layout in step with its chart, legend box and time
 * control. GetBoxWhisker walks each visible series in blocks of XStep days and stores box
 * positions, widths and five statistics on the series. It can also copy an HTML table of them to
 * the clipboard. Integrate_LinD sums trapezoids over the shown x range. Panning and zooming edit
 * axis MinVal and MaxVal with AutoScale off. The key handler sends keys to these actions and to
 * the time control, and uses IsProcess to block GotoTime while it notifies the owner of a time
 * change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EE;
using System.Drawing;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX
{
    public partial class frmPlotEEChart : Form
    {
        #region Methods

        /// <summary>
        /// Computes block box-whisker statistics for the visible series
        /// </summary>
        private void GetBoxWhisker(bool[] showbox, bool isData = true)
        {
            // counter is the index into series.Points. The start-point scan leaves it at the first
            // point at or past the axis minimum, and the block loop then moves it forward, so each
            // point goes into at most one block.
            int counter = 0;
            int i;
            int xx;
            // Passed by reference to WaterYear, which keeps any value from 1 to 12 as it is. With
            // 12, WaterYear always returns the calendar year of the date it is given.
            int startMonth = 12;
            System.Collections.Generic.List<double> work_1D;
            double t_next = 0;
            double t_next_;
            // Stat_BoxWhsk fills these five values for each non-empty block, and they are copied
            // into one row of BoxRes. The same array is reused from block to block.
            double[] fiveNum = new double[5];
            bool hasData = false;
            // The HTML for every processed series goes into one writer. It reaches the clipboard
            // only at the end, and only when isData is set and at least one series was processed.
            System.IO.StringWriter sw = new System.IO.StringWriter();
            ChartAxis xaxis = EEChart1.PrimaryXAxis();
            ChartAxis yaxis = EEChart1.PrimaryYAxis();

            // When the axis minimum is NaN the start date stays at DateBase. Otherwise it moves to
            // the date of the axis minimum.
            System.DateTime current_date = EFDC_Chart.DateBase,
                nextTime;

            if (!System.Double.IsNaN(xaxis.MinVal))
            {
                current_date = EFDC_Chart.DateBase.AddDays(xaxis.MinVal);
            }

            // HTML
            if (isData)
            {
                // The page header is written once, before any series. Its stylesheet link is a
                // file URL built from the application's base directory.
                sw.WriteLine(System.String.Format("<html>\r\n<header>\r\n<title>Statistics Lines</title>"));
                sw.WriteLine(System.String.Format("<link rel=\"stylesheet\" href=\"file://{0}efdc_explorer.css\" type=\"text/css\">\n",
                    System.AppDomain.CurrentDomain.BaseDirectory) +
                    "</header>\r\n<body>\r\n");
            }

            // seriesnum runs in step with m_series so that showbox[seriesnum] refers to the same
            // series. Both the skip path and the processed path increase it. showbox is only read
            // for visible series, because of the short-circuit test.
            int seriesnum = 0;
            foreach (EVRALIX.EE.EFDCSeries series in this.m_series)
            {
                if (!series.Visible || !showbox[seriesnum])
                {
                    ++seriesnum;
                    continue;
                }

                i = 0;
                // zz is the number of XStep-wide blocks needed to cover the axis range, rounded
                // up. For example, a range of 0 to 100 with XStep 30 gives 100 / 30 = 3, and since
                // 3 * 30 = 90 is below 100, zz becomes 4.
                int zz = (int)((xaxis.MaxVal - xaxis.MinVal) / XStep);
                if ((zz * XStep + xaxis.MinVal) < xaxis.MaxVal)
                {
                    zz++;
                }

                // The block alignment depends on the step. A step over 365 days is treated as
                // yearly and a step over 30 days as monthly; both start on the 1st of a month.
                // Shorter steps start exactly at the axis minimum.
                if (this.XStep > 365)
                {
                    // YEARLY
                    nextTime = new System.DateTime(current_date.Year, current_date.Month, 1);
                    // The yearly start keeps the month of the axis-minimum date and takes its year
                    // from WaterYear. With startMonth at 12, WaterYear returns that date's own
                    // year, so the result is the 1st of the month that holds the axis minimum.
                    int end_month = EFDC_Chart.DateBase.AddDays(xaxis.MinVal).Month;
                    nextTime = new System.DateTime(WaterYear(EFDC_Chart.DateBase.AddDays(xaxis.MinVal), ref startMonth), end_month, 1);
                }
                else if (this.XStep > 30)
                {
                    // MONTHLY
                    nextTime = new System.DateTime(current_date.Year, current_date.Month, 1);
                }
                else
                {
                    // SPECIFIED STEP, SO SET IT SO WE CAN USE IT IN THE NEXT BLOCK

                    nextTime = EFDC_Chart.DateBase.AddDays(xaxis.MinVal);
                }

                // t_next_ is the block boundary as a day offset from DateBase, which are the units
                // point X values use. The difference of the two OLE automation dates is that
                // number of days.
                t_next_ = nextTime.ToOADate() - EFDC_Chart.DateBase.ToOADate();

                // find the starting point
                counter = 0;
                if (series.Points.Count > 0)
                {
                    // Points must be sorted by ascending X, because this forward scan and the
                    // block loop below both rely on it. If every point lies before the axis
                    // minimum, the scan stops at the end of the points and this series gets no
                    // boxes.
                    while (series.Points[counter].X < xaxis.MinVal)
                    {
                        counter++;
                        if (counter >= series.Points.Count)
                        {
                            break;
                        }
                    }
                }

                if (isData)
                {
                    sw.WriteLine(System.String.Format("<h1>Block Statistics for: {0}</h1>", series.Title));
                    sw.WriteLine("<table>");
                    sw.WriteLine("<tr><th>  Date Time  </th><th>N</th><th>tAvg</th><th>Std Dev</th><th>Min</th><th>Low qtitle</th><th>Median</th><th>Up Qtile</th><th>Max</th><th>Std Err</th><th>95%Confid Int</th>");
                    sw.WriteLine("</tr>");
                }

                // The point count is an upper bound on the number of boxes, because each box needs
                // at least one point. The arrays are cut down to the real box count i after the
                // loop.
                series.BoxPos = new double[series.Points.Count];
                series.BoxWid = new double[series.Points.Count];
                series.BoxRes = new double[series.Points.Count, 5];

                // Each pass first moves the block end forward by XStep. The first block therefore
                // runs from nextTime to nextTime + XStep and takes every remaining point whose X
                // is at or below that end.
                for (int j = 0; j < zz; j++)
                {
                    t_next_ += this.XStep;
                    // A block is dropped when its end passes the axis maximum by more than a
                    // quarter step. With a start of 0, a maximum of 100 and XStep 30, the ends are
                    // 30, 60, 90 and 120. Since 120 > 107.5, only three of the four blocks in zz
                    // are built.
                    if (t_next_ > xaxis.MaxVal + this.XStep / 4)
                    {
                        break;
                    }

                    work_1D = new System.Collections.Generic.List<double>();
                    // Once every point has been used no later block can hold data, so the loop
                    // stops early.
                    if (counter >= series.Points.Count)
                    {
                        break;
                    }
                    // Points that carry the series InvalidFlag are used up but not added, so they
                    // fall out of the block statistics.
                    while (counter < series.Points.Count && series.Points[counter].X <= t_next_)
                    {
                        if (series.Points[counter].Y != series.InvalidFlag)
                        {
                            work_1D.Add(series.Points[counter].Y);
                        }
                        counter++;
                    }

                    // A block with no valid values creates no box and does not advance i, so
                    // BoxPos holds only non-empty blocks, in time order.
                    if (work_1D.Count > 0)
                    {
                        Common.Numerics.StatHelpers.Stat_BoxWhsk(work_1D.ToArray(), work_1D.Count, ref fiveNum, true);
                        // The box sits at the middle of its block. A block ending at 60 with XStep
                        // 30 is placed at 45.
                        t_next = t_next_ - this.XStep / 2;

                        if (isData)
                        {
                            // The row shows the block middle as a raw day number, not as a
                            // formatted date.
                            sw.WriteLine("<tr><td>{0}</td><td>{1}</td><td>{2:F3}</td><td>{3:F3}</td><td>{4:F3}</td><td>{5:F3}</td><td>{6:F3}",
                                t_next,
                                work_1D.Count,
                                fiveNum[0], fiveNum[1], fiveNum[2], fiveNum[3], fiveNum[4]);
                        }

                        series.BoxPos[i] = t_next;
                        // The box is half as wide as the block, which leaves gaps between
                        // neighbouring boxes.
                        series.BoxWid[i] = this.XStep * 0.5;

                        for (xx = 0; xx < 5; xx++)
                        {
                            series.BoxRes[i, xx] = fiveNum[xx];
                        }

                        i++;
                    }
                }

                if (isData)
                {
                    sw.WriteLine("</table><hr/>");
                }

                // The series is marked as having boxes even when none were built. In that case i
                // is 0 and the three arrays are resized to length zero.
                series.isBoxW = true;
                hasData = true;
                // Trimming to i makes the array lengths equal the box count, so callers can read
                // them without keeping a separate count.
                ArrayResize.Resize1D(ref series.BoxPos, i);
                ArrayResize.Resize1D(ref series.BoxWid, i);
                ArrayResize.Resize2D(ref series.BoxRes, i, 5);
                seriesnum++;
            }
            // The non-short-circuit & gives the same result as && here, because both sides are
            // plain booleans.
            if (isData & hasData)
            {
                CommonLib.ClipboardSetText(sw.ToString());
            }

        }

        /// <summary>
        ///
        /// We will set the 'datetime' argument to the first day of the year if
        /// up to a selected reference month, or to the first day of the next year if not.
        ///
        /// If YearEnd == 10, then the periods are Oct 01, 2000 - Sep 30, 2001; etc.
        /// </summary>
        /// <param name="datetime">contains the current date</param>
        /// <param name="YearEnd">reference year number, if 0 or 12, YearEnd is set to Dec 31; if 1, YearEnd is set to Jan 31; if 9, YearEnd is set to Sep 30; etc.</param>
        /// <returns>Water Year</returns>
        private int WaterYear(System.DateTime datetime, ref int YearEnd)
        {
            // A YearEnd outside 1 to 12 is replaced by 12 and written back through ref, so the
            // caller also sees 12 afterwards.
            if (YearEnd < 1 || YearEnd > 12)
            {
                YearEnd = 12;
            }
            // A month after YearEnd belongs to the next water year. With YearEnd 9, a date in
            // October returns the following year and a date in September returns its own year.
            // With YearEnd 12 no month is greater, so the calendar year is returned.
            if (datetime.Month > YearEnd)
            {
                return datetime.Year + 1;
            }
            return datetime.Year;
        }

        /// <summary>
        /// Integrates the visible series over the displayed time range
        /// </summary>
        public void Integrate_LinD()
        {
            int i, j;
            double x0 = 0, x1 = 0, y0 = 0, y1 = 0;
            double[] solutions;
            string integral_str = "";
            string str;
            string[] split;
            double SecadsMult = 0;

            // m_series is pointed at the chart's own series list, so this method and GetBoxWhisker
            // work on the same collection.
            m_series = this.EEChart1.Series;

            ChartAxis xaxis = this.EEChart1.PrimaryXAxis();
            ChartAxis yaxis = this.EEChart1.PrimaryYAxis();

            //start and end locations
            double sX = xaxis.MinVal;
            // The integration window is the visible x range, in days from DateBase. Points outside
            // it add nothing.
            double eX = xaxis.MaxVal;

            integral_str = string.Format("{0},{1}", MASlider, MALength);

            // The factor multiplies every trapezoid, whose area is in Y times days. Because X is
            // in days, a Y given per second needs 86400, which is the default.
            InputBoxResult res = InputBox.Show("Enter the TIME units conversion factor for the Y value\n\r " +
                " e.g. Time(days)*Q(cms) the factor is = 86400: ",
                "Time Series Integration", "86400");
            bool bInt = false;
            if (res.ReturnCode == DialogResult.OK)
            {
                // The text is split on whitespace and commas, and exactly one token must remain.
                // Empty input gives one empty token, which fails TryParse and ends the method with
                // no output.
                split = System.Text.RegularExpressions.Regex.Split(res.Text, "[\\s,]+"); ;
                if (split.Length != 1)
                {
                    return;
                }
                if (double.TryParse(split[0], out SecadsMult))
                {
                    bInt = true;
                }
            }
            if (!bInt)
            {
                return;
            }

            // A factor of zero would make every result zero, so the method returns without showing
            // anything.
            if (SecadsMult == 0)
            {
                return;
            }

            // Results are indexed by series position. Hidden series and series with fewer than two
            // points stay at 0 and are left out of the report.
            solutions = new double[m_series.Count];
            int seriesnum = 0;
            foreach (EVRALIX.EE.EFDCSeries series in m_series)
            {
                if (!series.Visible || series.Points.Count <= 1)
                {
                    ++seriesnum;
                    continue;
                }

                // An invalid first point counts as 0. An invalid later point leaves y1 unchanged,
                // so the last value read is carried forward.
                x0 = series.Points[0].X;
                if (series.Points[0].Y == series.InvalidFlag)
                {
                    y0 = 0;
                }
                else
                {
                    y0 = series.Points[0].Y;
                }
                for (i = 1; i < series.Points.Count; i++)
                {
                    x1 = series.Points[i].X;
                    if (series.Points[i].Y != series.InvalidFlag)
                    {
                        y1 = series.Points[i].Y;
                    }
                    // within time series
                    if (x1 >= sX && x1 <= eX)
                    {
                        // shorten duration
                        if (x0 < sX)
                        {
                            // A segment that starts before the window is cut at sX. Its left value
                            // y0 is kept as it is, not interpolated to sX.
                            x0 = sX;
                        }
                        // Each segment adds (y0 + y1) / 2 * (x1 - x0) * factor. For example, y0 =
                        // 2, y1 = 4 over half a day with factor 86400 adds 3 * 0.5 * 86400 =
                        // 129600. Segments of zero length, such as repeated X values, are skipped.
                        if ((x1 - x0) > 0)
                        {
                            solutions[seriesnum] += (y1 + y0) / 2 * (x1 - x0) * SecadsMult;
                        }
                    }
                    // end of record
                    else if (x1 > eX && x0 < eX)
                    {
                        // shorten integration to end limit
                        x1 = eX;
                        // start of record within time specified, use points
                        if (x0 < sX)
                        {
                            x0 = sX;
                        }
                        if ((x1 - x0) > 0)
                        {
                            // A segment that crosses eX is cut at the window end, and the right
                            // point's own y1 is used. A segment that spans the whole window is cut
                            // at both ends and still counts.
                            solutions[seriesnum] += (y1 + y0) / 2 * (x1 - x0) * SecadsMult;
                        }
                    }
                    // After a cut at eX, x0 becomes eX. Every later point then lies past eX while
                    // x0 is no longer below it, so neither branch adds anything more.
                    x0 = x1;
                    y0 = y1;
                }
                seriesnum++;
            }

            // Output stats

            integral_str = "Volume/Mass Integration Results\n\r";
            // The window is reported twice: as raw day offsets, and as dates counted from
            // DateBase.
            integral_str += string.Format("for the time period: {0} to {1}\n\r", sX, eX);
            integral_str += string.Format("                     {0} to {1}\n\r",
                EFDC_Chart.DateBase.AddDays(sX).ToString("yyyy-MM-dd hh:mm"),
                EFDC_Chart.DateBase.AddDays(eX).ToString("yyyy-MM-dd hh:mm"));
            // counter walks the series in the same order as the integration loop, so it matches
            // the indices of solutions.
            int counter = 0;
            foreach (EVRALIX.EE.EFDCSeries series in m_series)
            {
                if (series.Visible && series.Points.Count > 1)
                {
                    // Values below 10, including every negative one, get five decimals. Larger
                    // values get thousands separators and two decimals.
                    if (solutions[counter] < 10)
                    {
                        str = "##0.00000";
                    }
                    else
                    {
                        str = "###,###,###,##0.00";
                    }
                    // The line number is the series position plus one over all series, hidden ones
                    // included, so the numbers can have gaps.
                    integral_str += string.Format("Line: {0}\t{1}: {2}\n\r",
                        counter + 1,
                        series.Title,
                        solutions[counter].ToString(str));
                }
                counter++;
            }

            integral_str += "\n\rThe clipboard has been set with the data.";
            // The report is placed on the clipboard and then shown in a dialog.
            CommonLib.ClipboardSetText(integral_str);

            DialogService.Show(integral_str);
        }

        /// <summary>
        /// Folder group number of the chart type
        /// </summary>
        private int GetFolderGroup()
        {
            // Each chart type maps to a fixed folder group number, and any type not listed maps to
            // 9.
            switch (Type)
            {
                case ChartType.TimeSeries:
                    return 1;
                case ChartType.LongitudinalProfile:
                    return 7;
                case ChartType.VerticalProfile:
                    return 8;
                case ChartType.View2DV:
                    return 6;
                case ChartType.CalibrationPlot:
                    return 11;
                case ChartType.CruiseProfile:
                    return 12;
                default:
                    return 9;

            }
        }

        /// <summary>
        /// Saving the layout raises SaveLayout_Click with this form as the sender. With no handler
        /// attached, nothing happens.
        /// </summary>
        public virtual void saveLayoutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (SaveLayout_Click != null)
            {
                SaveLayout_Click(this, e);
            }
        }

        /// <summary>
        /// The owner loads the layout (LoadLayout_Click), as it saves it; the plot windows override
        /// this with their own loading.
        /// </summary>
        public virtual void loadLayoutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Loading raises LoadLayout_Click with this form as the sender, and does nothing when
            // no handler is attached.
            if (LoadLayout_Click != null)
            {
                LoadLayout_Click(this, e);
            }
        }

        /// <summary>
        /// The move buttons and arrow keys slide the chart's view by a tenth of its width (left and
        /// right the horizontal axes, up and down the vertical ones); the zoom buttons and -/+ keys
        /// scale the zoomable axes about their middle by one mouse-wheel notch (0.9). Like the
        /// wheel, they turn AutoScale off so the next UpdateAxis keeps the range.
        /// </summary>
        public virtual void btnMoveLeft_Click(object sender, System.EventArgs e) { MoveLeft(EEChart1); UpdateLegend_AutoScaleView(); }
        /// <summary>
        /// Each move shifts the axes first and then calls UpdateLegend_AutoScaleView, so the legend
        /// sees the new range.
        /// </summary>
        public virtual void btnMoveRight_Click(object sender, System.EventArgs e) { MoveRight(EEChart1); UpdateLegend_AutoScaleView(); }
        public virtual void btnMoveUp_Click(object sender, System.EventArgs e) { MoveUp(EEChart1); UpdateLegend_AutoScaleView(); }
        public virtual void btnMoveDown_Click(object sender, System.EventArgs e) { MoveDown(EEChart1); UpdateLegend_AutoScaleView(); }
        public virtual void btnZoomIn_Click(object sender, System.EventArgs e) { ScaleView(0.9); }
        public virtual void btnZoomOut_Click(object sender, System.EventArgs e) { ScaleView(1 / 0.9); }
        /// <summary>
        /// The menu items forward to the virtual button handlers, so a subclass that overrides a
        /// button also changes what its menu item does.
        /// </summary>
        protected void zoomInToolStripMenuItem_Click(object sender, System.EventArgs e) { btnZoomIn_Click(sender, e); }
        protected void zoomOutToolStripMenuItem_Click(object sender, System.EventArgs e) { btnZoomOut_Click(sender, e); }

        /// <summary>Once the window is on screen the chart and its legend box are drawn.</summary>
        protected void frm_PlotTimeSeries_Shown(object sender, System.EventArgs e)
        {
            // The first drawing waits for the Shown event, so both surfaces are invalidated only
            // once the window is visible.
            Redraw();
        }

        /// <summary>
        /// A negative fraction lowers both bounds. A bottom axis showing 0 to 100 becomes -10 to 90
        /// after MoveLeft. The top axis moves by a tenth of its own width.
        /// </summary>
        protected void MoveLeft(EVRALIXChart chart) { ShiftView(chart.BottomAxis, chart.TopAxis, -0.1); chart.Invalidate(); }
        protected void MoveRight(EVRALIXChart chart) { ShiftView(chart.BottomAxis, chart.TopAxis, 0.1); chart.Invalidate(); }
        protected void MoveUp(EVRALIXChart chart) { ShiftView(chart.LeftAxis, chart.RightAxis, 0.1); chart.Invalidate(); }
        protected void MoveDown(EVRALIXChart chart) { ShiftView(chart.LeftAxis, chart.RightAxis, -0.1); chart.Invalidate(); }

        /// <summary>Redraws the chart and the legend box over it.</summary>
        public void Redraw()
        {
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Both axes of the pair move by the same fraction of their own width. Unlike ScaleView,
        /// the Zoomable flag is not checked, so every axis with finite bounds can be panned.
        /// </summary>
        private static void ShiftView(ChartAxis axis1, ChartAxis axis2, double fraction)
        {
            foreach (ChartAxis axis in new[] { axis1, axis2 })
            {
                // An axis with an infinite bound has no finite width to shift by, so it is left
                // unchanged.
                if (double.IsInfinity(axis.MinVal) || double.IsInfinity(axis.MaxVal))
                    continue;
                // step is computed before either bound changes, so the width of the range stays
                // exactly the same.
                double step = (axis.MaxVal - axis.MinVal) * fraction;
                axis.MinVal += step;
                axis.MaxVal += step;
                // Turning AutoScale off keeps later rescaling from replacing the range that was
                // just set.
                axis.AutoScale = false;
            }
        }

        /// <summary>
        /// Every zoomable axis is scaled about its middle. For 0 to 100 and scale 0.9 the middle is
        /// 50, giving 5 to 95. Scaling by 1 / 0.9 afterwards brings it back to 0 to 100, apart from
        /// rounding.
        /// </summary>
        private void ScaleView(double scale)
        {
            foreach (ChartAxis axis in new[] { EEChart1.BottomAxis, EEChart1.TopAxis, EEChart1.LeftAxis, EEChart1.RightAxis })
            {
                // EEChart1_Load makes only the top and bottom axes zoomable, so after that zooming
                // changes only the horizontal range.
                if (!axis.Zoomable || double.IsInfinity(axis.MinVal) || double.IsInfinity(axis.MaxVal))
                    continue;
                double mid = (axis.MinVal + axis.MaxVal) / 2;
                axis.MinVal = mid + (axis.MinVal - mid) * scale;
                axis.MaxVal = mid + (axis.MaxVal - mid) * scale;
                axis.AutoScale = false;
            }
            EEChart1.Invalidate();
            UpdateLegend_AutoScaleView();
        }

        /// <summary>
        /// Asks for the image file and its size, then exports the chart at that size.
        /// </summary>
        public virtual void btnGraphics_Click(object sender, System.EventArgs e)
        {
            // The suggested file name is the chart's FileExport name with a .png extension, placed
            // in the last export folder. With no saved folder, only the bare file name is offered.
            string outfile = Path.Combine(ImageExportPath ?? "", Path.GetFileNameWithoutExtension(EEChart1.FileExport) + ".png");
            var fGraphics = new Common.Graphics.Settings.frmGraphicsExport(outfile, EEChart1, -1, -1, true);
            fGraphics.Text = "Export Graphic to File";
            if (fGraphics.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen name and its folder are stored so that the next export dialog starts
                // there.
                EEChart1.FileName = fGraphics.FileName;
                ImageExportPath = Path.GetDirectoryName(fGraphics.FileName);
                // The bitmap size picked in the dialog is passed on. A metafile export ignores it.
                ExportImage(fGraphics.FileName, fGraphics.BitmapSize);
            }
        }

        /// <summary>
        /// Writes the chart image at the chart's own size: see ExportImage(string, Size, bool, bool).
        /// </summary>
        public void ExportImage(string filename, bool showerr = true, bool showmsg = false)
        {
            // Without a given size, the chart's current client area sets the size of the bitmap.
            ExportImage(filename, EEChart1.ClientSize, showerr, showmsg);
        }

        /// <summary>
        /// An .emf file gets the vector metafile; any other name a bitmap of the given size in the
        /// format its extension names (png when unknown). An error is shown only with showerr, and
        /// the written file is reported only with showmsg.
        /// </summary>
        public void ExportImage(string filename, Size size, bool showerr = true, bool showmsg = false)
        {
            try
            {
                // The extension is lower-cased before the test, so a name ending in .EMF also gets
                // a metafile.
                if (Path.GetExtension(filename).ToLower() == ".emf")
                {
                    // When CreateMetafile returns null the method returns at once, without the
                    // success message.
                    if (CreateMetafile(filename, false, showerr) == null)
                        return;
                }
                else
                {
                    // The bitmap is disposed once saved. ImageLib.GetImageFormat picks the encoder
                    // from the file name.
                    using (Bitmap bmp = GetBitmap(size.Width, size.Height))
                    {
                        bmp.Save(filename, Common.FileFormats.ImageLib.GetImageFormat(filename));
                    }
                }
                // Any exception from drawing or saving reaches the handler below and is shown only
                // when showerr is set. With showerr false, a failed export is silent.
                if (showmsg)
                    DialogService.Show("Image saved to " + filename);
            }
            catch (Exception err)
            {
                if (showerr)
                    DialogService.Show(err.Message);
            }
        }

        /// <summary>
        /// Draws the chart as the metafile export does (CreateMetafile's order): the chart laid out
        /// to rect, the legend kept inside it, the comments, time frames and colour bars.
        /// </summary>
        protected void DrawChartImage(System.Drawing.Graphics g, RectangleF rect)
        {
            // Clearing to the chart's background colour first makes the whole rectangle opaque
            // before anything is drawn on it.
            g.Clear(EEChart1.BackgroundColor);
            // The chart is drawn into rect first, so the legend, comments, time frames and colour
            // bars added after it appear on top.
            EEChart1.Draw(g, rect, true, true);
            if (EEChart1.Legend.Visible)
            {
                EEChart1.Legend.UpdateSize();
                // The legend is clamped so that it fits inside rect. With a width of 800, a legend
                // 200 wide at left 700 moves to 600. A legend wider than rect goes to 0.
                float left = Math.Max(0, Math.Min(EEChart1.Legend.Left, rect.Width - EEChart1.Legend.Width));
                float top = Math.Max(0, Math.Min(EEChart1.Legend.Top, rect.Height - EEChart1.Legend.Height));
                // Writing Legend.Rect changes the live legend's rectangle, not only this drawing.
                EEChart1.Legend.Rect = new RectangleF(left, top, EEChart1.Legend.Width, EEChart1.Legend.Height);
                EEChart1.Legend.Draw(g, false);
            }
            foreach (Comments comment in EEChart1.Comments)
            {
                if (comment.Visible)
                    comment.Draw(g, rect);
            }
            // Each visible time frame is drawn at its own stored position and size, not relative
            // to rect.
            if (TimeFrames != null)
            {
                foreach (var tframe in TimeFrames)
                    if (tframe.Visible)
                        tframe.Draw(g, new Rectangle(tframe.Left, tframe.Top, tframe.Width, tframe.Height));
            }
            foreach (ChartProfile profile in EEChart1.Profiles)
            {
                if (profile?.ColorBar != null && profile.ColorBar.Visible)
                {
                    // The graphics state is saved before the translation and restored after each
                    // colour bar, so no offset carries over into the next one.
                    var state = g.Save();
                    g.TranslateTransform(profile.ColorBar.Left, profile.ColorBar.Top);
                    profile.ColorBar.Render(g, new Rectangle(0, 0, profile.ColorBar.Width, profile.ColorBar.Height));
                    g.Restore(state);
                }
            }
        }

        /// <summary>
        /// Writes the window and its chart as one layout section.
        /// </summary>
        public virtual void WriteIniFile(StreamWriter fo, string Section)
        {
            // The section header is written first so that the form and chart entries below belong
            // to Section. The chart writes its entries with false as its last argument.
            fo.WriteLine(@"[{0}]", Section);
            IniWriter.WriteControl(fo, @"Form", this);
            EEChart1.WriteIniFile(fo, Section, false);
        }

        /// <summary>
        /// Reads a chart layout section (as WriteIniFile writes it) into the chart, then rebuilds
        /// the legend and comment boxes over it.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, bool[] layoutOpts)
        {
            // The chart reads its own entries first. The comment boxes are then removed and built
            // again, so they match the loaded comments.
            EEChart1.ReadIniFile(fi, Section, layoutOpts);
            // The flag is set only after the read has completed without an exception.
            EEChart1.IsSettingLoaded = true;
            RemovePicComments();
            // The legend picture box is moved to where the loaded legend sits before the boxes are
            // redrawn.
            picLegend.Location = EEChart1.Legend.Location;
            InitPicComments();
            EEChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Draw the legend on the picture box on a 2D graphics object
        /// </summary>
        /// <param name="g"></param>
        public void PainPicLegend_delme(System.Drawing.Graphics g)
        {
            // This does the same work as picLegend_Paint but is called directly with a graphics
            // object.
            if (EEChart1.Legend.Visible)
            {
                // The legend is drawn at 0,0 because g belongs to the picture box, whose own
                // position carries the legend's location.
                EEChart1.Legend.Rect = new System.Drawing.RectangleF(0, 0, EEChart1.Legend.Rect.Width, EEChart1.Legend.Rect.Height);
                EEChart1.Legend.Draw(g, false);

                // generate picture box
                this.picLegend.Width = System.Convert.ToInt32(EEChart1.Legend.Rect.Width);
                this.picLegend.Height = System.Convert.ToInt32(EEChart1.Legend.Rect.Height);
                this.picLegend.Location = EEChart1.Legend.Location;
                this.picLegend.BorderStyle = BorderStyle.None;
            }
            else
            {
                this.picLegend.Visible = false;
            }
        }

        /// <summary>
        /// Dragging moves the picture box by the distance from the grab point. e.X and e.Y are
        /// relative to the box, which moves with the mouse, so m_prev stays the grab point. Grabbed
        /// at 10,5 with the mouse now at 14,5, the box moves 4 pixels right.
        /// </summary>
        protected void picLegend_MouseMove(object sender, MouseEventArgs e)
        {
            // m_mouseDown and m_prev must hold the press state for the drag to work. Without the
            // left button held, the method does nothing.
            if (e.Button == MouseButtons.Left && m_mouseDown)
            {
                this.picLegend.Width = System.Convert.ToInt32(EEChart1.Legend.Rect.Width);
                this.picLegend.Height = System.Convert.ToInt32(EEChart1.Legend.Rect.Height);
                this.picLegend.Location = new Point(this.picLegend.Location.X - ((int)m_prev.X - e.X), this.picLegend.Location.Y - ((int)m_prev.Y - e.Y));

                // The box may hang partly outside its parent. Only when its right edge passes the
                // left side is it put back at 0, and only when its left edge passes the right side
                // is it aligned with the right edge.
                if ((this.picLegend.Width + this.picLegend.Left) < 0)
                {
                    this.picLegend.Left = 0;
                }
                if (this.picLegend.Left > this.picLegend.Parent.Width)
                {
                    this.picLegend.Left = this.picLegend.Parent.Width - this.picLegend.Width;
                }

                // The vertical test works like the horizontal one: a box fully above the parent
                // goes to 0, and a box starting below it is aligned with the bottom.
                if ((this.picLegend.Height + this.picLegend.Top) < 0)
                {
                    this.picLegend.Top = 0;
                }
                if (this.picLegend.Top > this.picLegend.Parent.Height)
                {
                    this.picLegend.Top = this.picLegend.Parent.Height - this.picLegend.Height;
                }
                // The legend takes the dragged location, so exports and later paints draw it there
                // too.
                EEChart1.Legend.Location = this.picLegend.Location;
                ((EVRALIX.Common.SystemHelpers.Controls.EvralixControl)this.EEChart1.Legend).LocateAnchor();
            }
        }

        /// <summary>
        /// Each paint also resizes and moves the picture box to match the legend, so the box
        /// follows legend size changes made elsewhere.
        /// </summary>
        protected void picLegend_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (EEChart1.Legend.Visible)
            {
                EEChart1.Legend.Rect = new System.Drawing.RectangleF(0, 0, EEChart1.Legend.Rect.Width, EEChart1.Legend.Rect.Height);
                EEChart1.Legend.Draw(g, false);

                // generate picture box
                this.picLegend.Width = System.Convert.ToInt32(EEChart1.Legend.Rect.Width);
                // Setting the box's size and location inside its own Paint handler may lead to
                // another paint when the values change.
                this.picLegend.Height = System.Convert.ToInt32(EEChart1.Legend.Rect.Height);
                this.picLegend.Location = EEChart1.Legend.Location;
                this.picLegend.BorderStyle = BorderStyle.None;
            }
            else
            {
                // A hidden legend hides the box, and this handler never makes it visible again.
                this.picLegend.Visible = false;
            }
        }

        /// <summary>
        /// Only a right click does anything. A chart whose first series shows a contour gets the
        /// contour colour options; any other chart gets the data series dialog.
        /// </summary>
        public virtual void picLegend_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the first series is checked, and the test is safe with an empty series list
            // because Count is tested first.
            bool IsContour = (this.EEChart1.Series.Count > 0)
            && this.EEChart1.Series[0].IsShowContour
            && this.EEChart1.Series[0].Contour != null;

            if (e.Button == MouseButtons.Right)
            {

                if (IsContour)
                {
                    EE_TSContour ec = this.EEChart1.Series[0].Contour;
                    frmTSContourOptions frm_cr = new frmTSContourOptions(ec);
                    // The colour ramp is rebuilt and both surfaces are redrawn only when the
                    // dialog returns OK.
                    if (frm_cr.ShowDialog() == DialogResult.OK)
                    {
                        ec.UpdateColorRamp();
                        this.EEChart1.Invalidate();
                        this.picLegend.Invalidate();
                    }
                }
                else
                {
                    dataSeriesToolStripMenuItem_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// UseGlobal is set before the time is applied, and set again afterwards if it no longer
        /// matches isglobal. Both branches make the same SetTime call.
        /// </summary>
        public void SetTime(bool isglobal, DateTime timevalue)
        {
            timeControl1.UseGlobal = isglobal;
            if (timeControl1.UseGlobal)
            {
                timeControl1.SetTime(timevalue);
            }
            else
            {
                timeControl1.SetTime(timevalue);
            }
            if (timeControl1.UseGlobal != isglobal)
            {
                timeControl1.UseGlobal = isglobal;
            }
        }

        /// <summary>
        /// Implementation to for the goto dialog for both the
        /// Global or the Local GUI chart
        /// </summary>
        /// <param name="isGlobal"></param>
        private void GotoTime(bool isGlobal)
        {
            // IsProcess is true while this form is itself notifying a time change from Home, End,
            // PageUp or PageDown. A go-to request at that moment is ignored.
            if (IsProcess)
            {
                return;
            }

            // no dates are set for this result - standalone graphics
            if (m_model.Results.Times == null)
            {
                return;
            }

            // alert the user
            string sUnits = "Enter a valid date using either Julian or a Calendar format:\n";
            // The hint shows the first and last result times, both as day numbers and as dates
            // counted from DateBase. Times must have at least one entry for this text.
            sUnits += string.Format("Julian days: {0:F4} to {1:F4}.\nCalendar dates: {2:yyyy-MM-dd HH:mm:ss} to {3:yyyy-MM-dd HH:mm:ss}.\nMilitary formats are supported.\n",
                m_model.Results.Times[0], m_model.Results.Times[m_model.Results.Times.Length - 1],
                m_model.Timing.DateBase.AddDays(m_model.Results.Times[0]),
                m_model.Timing.DateBase.AddDays(m_model.Results.Times[m_model.Results.Times.Length - 1]));

            // The current time is offered in Julian form or as a date in the control's format,
            // depending on the IsJulian setting.
            string curTime = timeControl1.TimeArray.IsJulian ? timeControl1.GetTime(m_model.Timing.DateBase).ToString() :
                timeControl1.Value.ToString(timeControl1.TimeArray.Format);

            InputBoxResult dlg_res = InputBox.Show(sUnits, "Go to Date", curTime);

            if (dlg_res.ReturnCode == DialogResult.OK)
            {
                // The text is parsed against DateBase and the control's format. CurTime keeps the
                // result, and the Ctrl+G handler passes it on to OnTime.
                CurTime = Common.SystemHelpers.DateTimeHelpers.GetDateTime(dlg_res.Text, m_model.Timing.DateBase, timeControl1.TimeArray.Format);
                SetTime(isGlobal, CurTime);
            }
        }

        /// <summary>
        /// Process the keys that are used of the chart to move the chart
        /// </summary>
        protected bool ProcessKeyDown(Keys keyCode)
        {
            // ProcessCmdKey passes the key together with its modifiers. Only unmodified arrows and
            // F5 match here; with Ctrl or Shift held, an arrow falls through to the KeyDown
            // handler.
            switch (keyCode)
            {
                case Keys.Up:
                    MoveUp(this.EEChart1);
                    UpdateLegend_AutoScaleView(); ;
                    return true;
                case Keys.Down:
                    MoveDown(this.EEChart1);
                    UpdateLegend_AutoScaleView();
                    return true;
                case Keys.Left:
                    MoveLeft(this.EEChart1);
                    UpdateLegend_AutoScaleView(); return true;
                case Keys.Right:
                    MoveRight(this.EEChart1);
                    UpdateLegend_AutoScaleView(); return true;
                case Keys.F5:
                    this.EEChart1.Invalidate();
                    UpdateLegend_AutoScaleView();
                    return true;
            }
            // Returning false leaves the key to normal key handling.
            return false;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys handled here return true, which marks them as used, so unmodified arrows and F5
            // never raise KeyDown.
            bool keyPressed = ProcessKeyDown(keyData);
            return keyPressed;
        }

        /// <summary>
        ///  Item Load - called when sub-item is loaded
        ///  will say that the object has been load
        ///  and will redraw the chart
        ///
        /// </summary>
        protected void EEChart1_Load(object sender, System.EventArgs e)
        {
            // The loaded flag is set before the axes and wheel handler are set up.
            dsichart_loaded = true;

            EEChart1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.EEChart1_MouseWheel);
            // Only the horizontal axes are made zoomable, which limits ScaleView and the zoom keys
            // to the time range.
            EEChart1.TopAxis.Zoomable = true;
            EEChart1.LeftAxis.Zoomable = false;
            EEChart1.RightAxis.Zoomable = false;
            EEChart1.BottomAxis.Zoomable = true;
            timeControl1.ShowGlobal = true;
            Redraw();

        }

        /// <summary>
        /// Function: Set the windows to a specified size.
        /// Uses global dpi to set width and height of the window.
        /// Window size is need to change modsize in the child class
        /// </summary>
        public void SetWindow()
        {
            // The screen DPI is used to convert between the chart's pixel size and the inches the
            // user types.
            float dpix, dpiy;
            using (System.Drawing.Graphics g = this.CreateGraphics())
            {
                dpix = g.DpiX;
                dpiy = g.DpiY;
            }

            System.Drawing.SizeF scs = this.EEChart1.ClientSize;
            // These differences are the window's frame and controls outside the chart. They are
            // added back so that the chart's client area gets the requested size.
            float difWidth = this.Width - scs.Width,
                difHeight = this.Height - scs.Height;

            // Dividing by DPI gives the inch values shown in the prompt. A 576 by 384 pixel chart
            // at 96 DPI is offered as 6.00, 4.00.
            float w_width = scs.Width / dpix,
                w_height = scs.Height / dpiy;

            string sub_title = "Enter new window size  (width, height) in inches:\n";
            EVRALIX.Common.SystemHelpers.InputBoxResult input =
                EVRALIX.Common.SystemHelpers.InputBox.Show(sub_title, "Set Window Size", string.Format("{0:F2}, {1:F2}", w_width, w_height));

            if (input.ReturnCode == DialogResult.OK)
            {
                // Commas and spaces both separate the values, and exactly two values are needed;
                // otherwise the size is left as it is.
                string[] split = input.Text.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (split.Length == 2)
                {
                    // A value that fails to parse becomes 0, so that dimension shrinks to just the
                    // frame difference.
                    float.TryParse(split[0], out w_width);
                    float.TryParse(split[1], out w_height);
                    w_width *= dpix;
                    w_height *= dpiy;

                    // At 96 DPI, 6 by 4 inches gives a chart of 576 by 384 pixels, plus the stored
                    // frame differences for the window.
                    this.Size = new System.Drawing.Size(System.Convert.ToInt32(w_width + difWidth), System.Convert.ToInt32(w_height + difHeight));
                    // The stored chart size values are read from EFDC_Chart after the window has
                    // been resized.
                    this.EFDC_Chart.cHeight= this.EFDC_Chart.Size.Height;
                    this.EFDC_Chart.cWidth = this.EFDC_Chart.Size.Width;
                    this.EFDC_Chart.ClientSize = this.EFDC_Chart.Size;
                    // OnSize is raised with null event arguments.
                    if (OnSize != null)
                    {
                        OnSize(this, null);
                    }
                }
            }
            // The chart is marked as changed, and the window activated, even when the dialog was
            // cancelled.
            this.EEChart1.IsChanged = true;
            this.Activate();

        }

        /// <summary>
        /// Returns the Documents folder under the application's base directory, or a file name
        /// inside it. The path is built only, without checking that it exists.
        /// </summary>
        public static string DocPath(string fileName = "")
        {
            string doc_path = System.IO.Path.Combine(
                System.AppDomain.CurrentDomain.BaseDirectory,
                "Documents");

            if (!string.IsNullOrEmpty(fileName))
            {
                string file_path = System.IO.Path.Combine(doc_path, fileName);
                return file_path;
            }

            return doc_path;
        }

        public virtual void OnChangeTime(DateTime time)
        {
            this.timeControl1.SetTime(time);

            // The time text is taken after SetTime, so the subtitle shows the new time.
            string tag_time = this.timeControl1.ToString();

            if (this.EEChart1.LPOpt == 1)
            {
                if ((this.m_type == ChartType.LongitudinalProfile) || (this.m_type == ChartType.View2DV))
                {
                    this.EEChart1.Legend.SubTitle.Text = string.Format("Col: I = {0}, Time: {1}",
                        this.EEChart1.IJin, tag_time);
                }
                else
                {
                    this.EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}",
                        tag_time);
                }
            }
            else if (this.EEChart1.LPOpt == 2)
            {
                if ((this.m_type == ChartType.LongitudinalProfile) || (this.m_type == ChartType.View2DV))
                {
                    this.EEChart1.Legend.SubTitle.Text = string.Format("Row: J = {0}, Time: {1}",
                        this.EEChart1.IJin, tag_time);
                }
                else
                {
                    this.EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}",
                        tag_time);
                }
            }
            else
            {
                this.EEChart1.Legend.SubTitle.Text = string.Format("Specified IJ, Time: {0}",
                    tag_time);
            }
            // Only the legend box is redrawn here; the chart itself is not invalidated.
            picLegend.Invalidate();
        }

        /// <summary>
        /// Loads the shortcut doc file into a Winform Report Viewer.
        /// </summary>
        protected virtual void LoadShortcutKey()
        {
            // A failure to open the shortcut page is only written to the console, with the error
            // prefix.
            try
            {
                string sub_title = "Shortcut keys in Time Series";

                EVRALIX.Controls.frmReport.ShowShortcutKeys(this.m_parent, "HelpTS.htm", sub_title);
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(EVRALIX.EFDC.Constants.ErrorPrefix + ex.Message);
            }
        }

        #region Menu Items
        /// <summary>
        /// Called when pressing a specified key on the chart form
        /// </summary>
        public virtual void frm_PlotTimeSeries_KeyDown(object sender, KeyEventArgs e)
        {
            // Most actions need Ctrl or Alt. E, L and the bracket keys give different actions for
            // different modifiers.
            switch (e.KeyCode)
            {
                // Ctrl and Alt are tested separately, so Ctrl+Alt+E both zooms to the extents and
                // opens the export dialog.
                case Keys.E:
                    if (e.Control)
                    {
                        btnZoomExtents_Click(sender, e);
                    }
                    if (e.Alt)
                    {
                        btnGraphics_Click(sender, e);
                    }
                    break;
                case Keys.G:
                    // The go-to is offered only when the time control is visible. OnTime is raised
                    // for global time even when the dialog was cancelled, with the CurTime it
                    // already held.
                    if (e.Control && this.timeControl1.Visible)
                    {
                        this.GotoTime(this.timeControl1.UseGlobal);
                        if (this.timeControl1.UseGlobal && OnTime != null)
                        {
                            this.OnTime(this.CurTime, e);
                        }
                    }
                    break;
                case Keys.W:
                    if (e.Control)
                    {
                        this.SetWindow();
                    }
                    break;
                case Keys.C:
                    if (e.Control)
                    {
                        this.Show_CDFs();
                    }
                    break;
                case Keys.A:
                    if (e.Control)
                    {
                        this.AveragesSeries(sender, e);
                    }
                    break;
                case Keys.B:
                    if (e.Control)
                    {
                        this.Show_BoxWhisker();
                    }
                    break;
                case Keys.L:
                    // Ctrl+L takes precedence, and Alt+L loads the layout only when Ctrl is not
                    // held.
                    if (e.Control)
                    {
                        this.ComputeSpecifiedlevel(sender, e);
                    }
                    else if (e.Alt)
                    {
                        this.loadLayoutToolStripMenuItem_Click(sender, e);
                    }
                    break;
                case Keys.I:
                    if (e.Control)
                    {
                        this.Integrate_LinD();
                    }
                    break;
                case Keys.N:
                    if (e.Control)
                    {
                        this.ComputeMovingAverage(sender, e);
                    }
                    break;
                case Keys.S:
                    if (e.Control)
                    {
                        this.StatisticsLines();
                    }
                    break;
                case Keys.K:
                    if (e.Alt)
                    {
                        this.saveLayoutToolStripMenuItem_Click(sender, e);
                    }
                    break;
                // F2 is marked handled so that nothing else acts on it.
                case Keys.F2:
                    {
                        LoadShortcutKey();
                        e.Handled = true;
                    }
                    break;
                // Unmodified arrows are taken by ProcessCmdKey, so these cases run for arrows
                // pressed with a modifier.
                case Keys.Left:
                    {
                        this.btnMoveLeft_Click(sender, e);
                    }
                    break;
                case Keys.Right:
                    this.btnMoveRight_Click(sender, e);
                    break;
                case Keys.Up:
                    this.btnMoveUp_Click(sender, e);
                    break;
                case Keys.Down:
                    this.btnMoveDown_Click(sender, e);
                    break;
                case Keys.OemMinus:
                    this.btnZoomOut_Click(sender, e);
                    break;
                case Keys.Oemplus:
                    this.btnZoomIn_Click(sender, e);
                    break;
                case Keys.X:
                    {
                        if (e.Control)
                        {
                            this.btnAxisFonts_Click(sender, e);
                        }
                        break;
                    }
                case Keys.OemOpenBrackets:
                    {
                        if (e.Control)
                        {
                            this.btnIncreaseAxisFonts_Click(sender, e);
                        }
                        else if (e.Shift)
                        {
                            this.btnincreaseLegendFonts_Click(sender, e);
                        }
                        break;
                    }
                case Keys.Oem6:
                    {
                        if (e.Control)
                        {
                            this.btndecreaseAxisFonts_Click(sender, e);
                        }
                        else if (e.Shift)
                        {
                            this.btndecreaseLegendFonts_Click(sender, e);
                        }
                        break;
                    }
                case Keys.Home:
                    {
                        // see if the time control is visible, goto first time
                        if (this.timeControl1.Visible)
                        {
                            // The control moves to its first time and applies it to this form. For
                            // global time, GotoTimeClicked is then raised with IsProcess set, so
                            // GotoTime ignores re-entry.
                            this.timeControl1.GoFirst();
                            this.SetTime(this.timeControl1.UseGlobal, this.timeControl1.Value);
                            if (this.timeControl1.UseGlobal && this.GotoTimeClicked != null)
                            {
                                this.IsProcess = true;
                                this.GotoTimeClicked(timeControl1.Value, e);
                                this.IsProcess = false;
                            }
                        }
                    }
                    break;
                case Keys.End:
                    {
                        // see if the time control is visible, goto last time
                        if (this.timeControl1.Visible)
                        {
                            // Last time: the control moves to its last time, and GotoTimeClicked
                            // is raised with IsProcess set only for global time.
                            this.timeControl1.GoLast();
                            if (this.timeControl1.UseGlobal && this.GotoTimeClicked != null)
                            {
                                this.IsProcess = true;
                                this.GotoTimeClicked(timeControl1.Value, e);
                                this.IsProcess = false;
                            }
                        }
                    }
                    break;

                case Keys.F5:
                    this.EEChart1.Invalidate();
                    break;
                case Keys.F7:
                    if (this.timeControl1.Visible)
                    {
                        // With the time control shown, F7 switches it between Julian and calendar
                        // display.
                        this.timeControl1.TimeArray.IsJulian = !this.timeControl1.TimeArray.IsJulian;
                    }
                    else
                    {
                        // With no time control shown, F7 instead switches the x axis between date
                        // labels and plain time numbers, and sets the title to match.
                        if (this.EEChart1.PrimaryXAxis().AxisType != TransformationType.Time)
                        {
                            this.EEChart1.PrimaryXAxis().AxisType = TransformationType.Time;
                            this.EEChart1.PrimaryXAxis().Title.Text = "Date";
                        }
                        else
                        {
                            this.EEChart1.PrimaryXAxis().AxisType = TransformationType.Numeric;
                            this.EEChart1.PrimaryXAxis().Title.Text = "Time";
                        }
                        this.EEChart1.Invalidate();
                    }
                    // For global time the owner handles the switch through OnToggleJulianDates;
                    // for local time this form applies the flag itself.
                    if (this.timeControl1.UseGlobal)
                    {
                        if (this.OnToggleJulianDates != null)
                        {
                            this.OnToggleJulianDates(this, e);
                        }
                    }
                    else
                    {
                        this.ToggleJulianDates(this.timeControl1.TimeArray.IsJulian);
                    }
                    break;
                // With the time control shown, PageDown steps forward 100 times with Ctrl, 10 with
                // Shift, and 1 otherwise. Without it, Ctrl moves to the next station and no Ctrl
                // moves to the next series.
                case Keys.PageDown:
                    {
                        if (this.timeControl1.Visible)
                        {
                            if (e.Control)
                            {
                                this.timeControl1.Go(100);
                            }
                            else if (e.Shift)
                            {
                                this.timeControl1.Go(10);
                            }
                            else
                            {
                                this.timeControl1.Go(1);
                            }
                            // For global time the owner is told through OnTime, with IsProcess set
                            // around the call. For local time the new value is applied directly
                            // with SetTime.
                            if (this.timeControl1.UseGlobal)
                            {
                                this.IsProcess = true;
                                if (OnTime != null)
                                {
                                    OnTime(this.timeControl1.Value, e);
                                }
                                this.IsProcess = false;
                            }
                            else
                            {
                                this.SetTime(this.timeControl1.UseGlobal, this.timeControl1.Value);
                            }
                        }
                        else
                        {
                            if (!e.Control)
                            {
                                this.btnNextSeries_Click(sender, e);
                            }
                            if (e.Control)
                            {
                                this.btnNextStation_Click(sender, e);
                            }
                        }
                    }
                    break;
                // PageUp mirrors PageDown with negative steps, and goes to the previous series or
                // station when the time control is hidden.
                case Keys.PageUp:
                    {
                        if (this.timeControl1.Visible)
                        {
                            if (e.Control)
                            {
                                this.timeControl1.Go(-100);
                            }
                            else if (e.Shift)
                            {
                                this.timeControl1.Go(-10);
                            }
                            else
                            {
                                this.timeControl1.Go(-1);
                            }
                            if (this.timeControl1.UseGlobal)
                            {
                                this.IsProcess = true;
                                if (OnTime != null)
                                {
                                    OnTime(this.timeControl1.Value, e);
                                }
                                this.IsProcess = false;
                            }
                            else
                            {
                                this.SetTime(this.timeControl1.UseGlobal, this.timeControl1.Value);
                            }
                        }
                        else
                        {
                            if (!e.Control)
                            {
                                this.btnPreviousSeries_Click(sender, e);
                            }
                            else
                            {
                                this.btnPreviousStation_Click(sender, e);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The model comes from the manager's active model. The time control is rebound to the
        /// manager's time array at index 0.
        /// </summary>
        public virtual void ChangeBaseDate(EVRALIX.EFDC.ModelManager manager)
        {
            this.m_manager = manager;
            this.m_model = (EVRALIX.EFDC.Model)this.m_manager.ActiveModel;

            this.timeControl1.SetTimeArray(m_manager, m_manager.TimeArray, 0);

            // DateBase is set before the tick updates, so every axis builds its ticks against the
            // new base date.
            this.EEChart1.DateBase = m_model.Timing.DateBase;
            this.EEChart1.LeftAxis.UpdateTicks();
            this.EEChart1.RightAxis.UpdateTicks();
            this.EEChart1.BottomAxis.UpdateTicks();
            this.EEChart1.TopAxis.UpdateTicks();
            this.picLegend.Invalidate();
            this.EEChart1.Invalidate();
        }

        #endregion

        /// <summary>
        /// With the time control visible, the subtitle is rebuilt through OnChangeTime and the
        /// control redrawn. Otherwise only the chart is redrawn.
        /// </summary>
        public void ToggleJulianDates(bool isJulian)
        {
            this.timeControl1.TimeArray.IsJulian = isJulian;
            if (this.timeControl1.Visible)
            {
                this.OnChangeTime(this.timeControl1.Value);
                this.timeControl1.Invalidate();
            }
            else
            {
                this.EEChart1.Invalidate();
            }
        }

        /// <summary>
        /// When time format is changed this function requests
        /// a change in time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void ChangeTimeOptions(System.Object sender, System.EventArgs e)
        {
            // Without an active model there is no DateBase to measure from, so the method returns.
            EVRALIX.EFDC.Model model = (EVRALIX.EFDC.Model)m_manager.ActiveModel;
            if (model == null)
            {
                return;
            }
            System.DateTime date = timeControl1.Value;
            // The current time is written to the console as days since DateBase with six decimals,
            // before the subtitle is rebuilt.
            Console.WriteLine("Time: {0:F6}", date.Subtract(model.Timing.DateBase).TotalDays);
            this.OnChangeTime(date);
        }
        #endregion Methods
    }
}
