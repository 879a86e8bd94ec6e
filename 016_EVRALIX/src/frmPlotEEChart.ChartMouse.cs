/*
 * Lays out the chart window's top tool strips and drives mouse interaction on the chart: left-drag
 * panning, left- or right-drag rubber-band zoom, a live coordinate readout in the status label,
 * point measuring, cell information for vertical profiles, and right-click property dialogs for
 * the axis, legend, title or marker under the cursor. MouseDown and MouseMove share form state.
 * MouseDown records m_prev and, for panning, each axis's Delta and MinPan, which MouseMove then
 * reads while the button is held. MouseMove also leaves the last readout in x1, x2, y1 and y2,
 * which ShowPoint turns into a "Location" comment. UpdateAxis_Profiles rebuilds the four chart
 * axes from the visible profiles and calls UpdateChartAxis to widen auto-scaled ranges.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EE;
using EVRALIX.Common.ViewLayers;
using MathNet.Numerics;
using Sentry;
using System.Linq;
using ProjNet;
using ProjNet.CoordinateSystems;
using EVRALIX.Common.OpenGL;
using DrawMode = EVRALIX.Common.Enums.DrawMode;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.UnitConversion;

namespace EVRALIX
{
    public partial class frmPlotEEChart
    {
        #region  Initialization

        /// <summary>
        /// Rebuilds the top tool strip panel as one row holding tspTSeries, followed by
        /// timeControl1 when that control is visible. Both strips are sized to twice the form's
        /// font height.
        /// </summary>
        public void AddControls()
        {
            try
            {
                this.toolStripContainer1.Margin = new Padding(0);
                toolStripContainer1.TopToolStripPanel.RowMargin = new Padding(0);
                ToolStripPanel tsp = this.toolStripContainer1.TopToolStripPanel;
                tsp.Margin = new Padding(0, 0, 0, 0);
                // The container margin is zeroed just above, so Margin.Vertical adds nothing here.
                // For example, a FontHeight of 15 gives h = 30: the strip becomes 30 px plus its
                // own top and bottom margins tall, and its images are scaled to 30x30.
                int h = this.FontHeight * 2 + this.toolStripContainer1.Margin.Vertical;
                // AutoSize is switched off while the explicit height is set and switched back on
                // after ResumeLayout, so that the layout pass runs with the chosen height.
                tspTSeries.AutoSize = false;
                tspTSeries.Height = h + tspTSeries.Margin.Top + tspTSeries.Margin.Bottom;
                // With ImageScaling set to None, this one item keeps its image's own size instead
                // of taking the h by h ImageScalingSize given to the rest of the strip.
                this.showContourToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
                tspTSeries.ImageScalingSize = new Size(h, h);
                this.tspTSeries.ResumeLayout();
                this.tspTSeries.AutoSize = true;
                if (this.timeControl1.Visible)
                {
                    this.timeControl1.AutoSize = false;
                    this.timeControl1.Height = tspTSeries.Height;
                    this.timeControl1.ImageScalingSize = new Size(h, h);
                    this.timeControl1.ResumeLayout();
                    this.timeControl1.AutoSize = true;
                }
                // The panel is emptied before the strips are added again, so repeated calls do not
                // stack duplicate strips.
                tsp.Controls.Clear();
                tsp.Dock = DockStyle.Top;
                ToolStripPanelRow tspr = new ToolStripPanelRow(tsp);
                tspr.Margin = new Padding(0, 2, 2, 0);
                // The current form width is saved here because it may be widened temporarily while
                // the strips are placed. It is restored at the end.
                int cw = this.Width;
                this.tspTSeries.Location = new Point(0, 0);
                tspr.ToolStripPanel.Controls.Add(this.tspTSeries);
                if (this.timeControl1.Visible)
                {
                    // timeControl1 is placed directly to the right of tspTSeries, at the same
                    // vertical position, separated by tspTSeries' horizontal margin.
                    this.timeControl1.Location = new Point(this.tspTSeries.Left + 
                        this.tspTSeries.Width + this.tspTSeries.Margin.Horizontal, this.tspTSeries.Location.Y);
                    tspr.ToolStripPanel.Controls.Add(this.timeControl1);
                    // A nonzero Top after adding means tspTSeries did not land on the first row.
                    // The form is widened to the combined width of both strips, and the two are
                    // positioned side by side again from the left edge.
                    if(this.tspTSeries.Top !=0)
                    {
                        this.Width = this.tspTSeries.Left + this.tspTSeries.Width + this.tspTSeries.Margin.Horizontal +
                           this.timeControl1.Width;
                        this.tspTSeries.Location = new Point(0, 0);
                        this.timeControl1.Location = new Point(this.tspTSeries.Left +
                        this.tspTSeries.Width + this.tspTSeries.Margin.Horizontal, this.tspTSeries.Location.Y);
                    }
                }
                // Child index 0 keeps tspTSeries first in the panel's control order, ahead of
                // timeControl1.
                tspr.ToolStripPanel.Controls.SetChildIndex(this.tspTSeries, 0);


                // The container shrinks to exactly one strip's height, then the saved width is put
                // back.
                this.toolStripContainer1.Height = this.tspTSeries.Height;
                this.Width = cw;
            }
            catch (Exception ex)
            {
                // Any layout exception is reported to Sentry and swallowed. Steps already applied
                // stay in effect.
                SentrySdk.CaptureException(ex);

            }



        }



        #endregion

        #region Event Handler  

        /// <summary>
        /// Runs on every mouse move. point1 is the press position (m_prev) and coordinate is the
        /// current position, both converted to data units on the primary axes. These two values
        /// drive panning and the zoom rectangle. The status readout then recomputes coordinates per
        /// visible axis.
        /// </summary>
        protected void EEChart1_MouseMove(object sender, MouseEventArgs e)
        {

            ChartAxis xAxis, yAxis;
            DataPoint point1;
            DataPoint coordinate;
            xAxis = this.EEChart1.PrimaryXAxis();
            yAxis = this.EEChart1.PrimaryYAxis();
            point1 = EEChart1.DataCoords(xAxis, yAxis, m_prev);
            coordinate = EEChart1.DataCoords(xAxis, yAxis, e.Location);
            m_current = e.Location;

            #region Pan data view

            // While the left button is held in Pan mode, each zoomable axis slides so that the
            // data under the press point follows the cursor. The span stays fixed, because MaxVal
            // is always MinVal plus the Delta recorded in MouseDown.
            if (m_active_mode == MouseMode.Pan)
            {
                if (MouseButtons.Left == e.Button)
                {

                    if (this.EEChart1.TopAxis.Zoomable)
                    {
                        // Example: MinPan 10, Delta 50, press X 30, current X 35 gives MinVal 5
                        // and MaxVal 55. Dragging right shifts the view toward lower values. The
                        // top and bottom axes both use the same X offset, taken from the primary
                        // axes.
                        EEChart1.TopAxis.MinVal = EEChart1.TopAxis.MinPan + point1.X - coordinate.X;
                        EEChart1.TopAxis.MaxVal = EEChart1.TopAxis.MinVal + EEChart1.TopAxis.Delta;
                        // Ticks are recomputed only when the range has nonzero width and the
                        // cursor actually moved along this direction.
                        if ((EEChart1.TopAxis.MaxVal != EEChart1.TopAxis.MinVal) && point1.X != coordinate.X)
                        {
                            EEChart1.TopAxis.UpdateTicks();
                        }
                    }
                    if (this.EEChart1.BottomAxis.Zoomable)
                    {
                        EEChart1.BottomAxis.MinVal = EEChart1.BottomAxis.MinPan + point1.X - coordinate.X;
                        EEChart1.BottomAxis.MaxVal = EEChart1.BottomAxis.MinVal + EEChart1.BottomAxis.Delta;
                        if ((EEChart1.BottomAxis.MaxVal != EEChart1.BottomAxis.MinVal) && point1.X != coordinate.X)
                        {
                            EEChart1.BottomAxis.UpdateTicks();
                        }
                    }    
                    if (this.EEChart1.LeftAxis.Zoomable)
                    {
                        EEChart1.LeftAxis.MinVal = EEChart1.LeftAxis.MinPan + point1.Y - coordinate.Y;
                        EEChart1.LeftAxis.MaxVal = EEChart1.LeftAxis.MinVal + EEChart1.LeftAxis.Delta;
                        if ((EEChart1.LeftAxis.MaxVal != EEChart1.LeftAxis.MinVal) && point1.Y != coordinate.Y)
                        {
                            EEChart1.LeftAxis.UpdateTicks();
                        }
                    }
                    if (this.EEChart1.RightAxis.Zoomable)
                    {
                        EEChart1.RightAxis.MinVal = EEChart1.RightAxis.MinPan + point1.Y - coordinate.Y;
                        EEChart1.RightAxis.MaxVal = EEChart1.RightAxis.MinVal + EEChart1.RightAxis.Delta;
                        if ((EEChart1.RightAxis.MaxVal != EEChart1.RightAxis.MinVal) && point1.Y != coordinate.Y)
                        {
                            EEChart1.RightAxis.UpdateTicks();
                        }
                    }
                    this.EEChart1.Invalidate();
                    this.picLegend.Invalidate();
                }
            }

            #endregion Pan data view

            else if (m_active_mode == MouseMode.Zoom)
            {
                // Either mouse button drags the zoom rectangle. MouseDown starts a zoom with the
                // left button, or with the right button when no view change is already active.
                if ((MouseButtons.Left == e.Button) || (MouseButtons.Right == e.Button))
                {
                    Graphics g = this.EEChart1.CreateGraphics();
                    SolidBrush b = new SolidBrush(Color.Black);
                    Pen p = new Pen(b);
                    m_current = e.Location;

                    // The rectangle runs from the press point to the current point in data units,
                    // truncated to integers, so its width or height is negative when dragging left
                    // or up. Example: press (2.7, 10.9) and current (5.2, 4.1) give x 2, y 10,
                    // width 3, height -6.
                    this.Cursor = Cursors.Cross;
                    m_draw = DrawMode.Zooming;
                    EEChart1.PrevRec = new RectangleF((int)point1.X, (int)point1.Y, (int)coordinate.X - (int)point1.X, (int)coordinate.Y - (int)point1.Y);
                    EEChart1.LastRec = new RectangleF((int)point1.X, (int)point1.Y, (int)coordinate.X - (int)point1.X, (int)coordinate.Y - (int)point1.Y);
                    // The chart is given the Zooming draw mode along with both rectangles, then
                    // invalidated so it repaints with them.
                    EEChart1.DrawMode = m_draw;
                    this.EEChart1.Invalidate();
                    this.picLegend.Invalidate();
                    p.Dispose();
                    b.Dispose();
                    g.Dispose();
                }
            }
            // Other modes repaint here whenever a view change or a drawing is in progress. Zoom
            // and Pan are excluded because their own branches above already invalidate.
            if ((m_view_changed == true) || (m_draw != DrawMode.None))
            {
                if ((m_active_mode != MouseMode.Zoom) && (m_active_mode != MouseMode.Pan))
                {
                    this.EEChart1.Invalidate();
                }
            }

            #region Show coordinates
            // All four readout values start as NaN, so an axis that is hidden leaves NaN behind.
            // ShowPoint treats NaN as "no value".
            x1 = double.NaN;
            y1 = double.NaN;
            x2 = double.NaN;
            y2 = double.NaN;
            string vstr = "";

            // When the status text already starts with "Time" and contains a comma, everything up
            // to the first comma is kept as a prefix. For example, "Time: 3.5, X1: 2.0" keeps
            // "Time: 3.5, ".
            if (!string.IsNullOrEmpty(tsslCoords.Text) &&
                tsslCoords.Text.Substring(0, 4) == "Time" && tsslCoords.Text.IndexOf(",", 0) > 0)
            {
                vstr = tsslCoords.Text.Substring(0, tsslCoords.Text.IndexOf(",", 0)) + ", ";

            }
            if (EEChart1.BottomAxis.Visible)
            {
                // Each visible axis converts the cursor position again using its own scale. xAxis
                // and yAxis keep the most recently assigned axis, so later Y conversions pair with
                // the last visible X axis.
                xAxis = this.EEChart1.BottomAxis;
                coordinate = EEChart1.DataCoords(xAxis, yAxis, e.Location);
                if (EEChart1.BottomAxis.AxisType ==  TransformationType.Time)
                {
                    // On a time axis without model units, the value is the OA date minus DateBase,
                    // giving days since DateBase. Example: DateBase 45000.0 and cursor 45001.5
                    // give x1 = 1.5, shown as DateBase plus one and a half days. With model units,
                    // the converted value is used as the day offset.
                    x1 = xAxis.ModelUnits != null? xAxis.ModelUnits.ConvertTo(coordinate.X, xAxis.DisplayUnits):coordinate.X - EEChart1.DateBase.ToOADate();
                    vstr += String.Format("X1: {0: yyyy-MM-dd HH:mm:ss}, ", EEChart1.DateBase.AddDays(x1));
                }
                else
                {
                    // For other X axes, the value is converted from model to display units when
                    // ModelUnits is set and shown with six decimals.
                    x1 = xAxis.ModelUnits != null ? xAxis.ModelUnits.ConvertTo(coordinate.X, xAxis.DisplayUnits) : coordinate.X;
                    vstr += String.Format("X1: {0:F6}, ", x1);
                }

            }
            if (EEChart1.TopAxis.Visible)
            {
                xAxis = this.EEChart1.TopAxis;
                coordinate = EEChart1.DataCoords(xAxis, yAxis, e.Location);
                if (EEChart1.TopAxis.AxisType == TransformationType.Time)
                {
                    // The top axis follows the same rules as the bottom axis and stores its value
                    // in x2.
                    x2 = xAxis.ModelUnits != null ? xAxis.ModelUnits.ConvertTo(coordinate.X, xAxis.DisplayUnits) : coordinate.X - EEChart1.DateBase.ToOADate();
                    vstr += String.Format("X2: {0:yyyy-MM-dd HH:mm:ss}, ", EEChart1.DateBase.AddDays(x2));
                }
                else
                {
                    x2 = xAxis.ModelUnits != null ? xAxis.ModelUnits.ConvertTo(coordinate.X, xAxis.DisplayUnits) : coordinate.X;
                    vstr += String.Format("X2: {0:F6}, ", x2);
                }
            }
            if (EEChart1.LeftAxis.Visible)
            {
                yAxis = this.EEChart1.LeftAxis;
                coordinate = EEChart1.DataCoords(xAxis, yAxis, e.Location);
                // Y values are converted the same way and shown with three decimals. Only the Y
                // part of coordinate is used.
                y1 = yAxis.ModelUnits != null ? yAxis.ModelUnits.ConvertTo(coordinate.Y, yAxis.DisplayUnits) : coordinate.Y;
                vstr += String.Format("Y1: {0:F3}", y1);

            }
            if (EEChart1.RightAxis.Visible)
            {
                yAxis = this.EEChart1.RightAxis;
                coordinate = EEChart1.DataCoords(xAxis, yAxis, e.Location);
                y2 = yAxis.ModelUnits != null ? yAxis.ModelUnits.ConvertTo(coordinate.Y, yAxis.DisplayUnits) : coordinate.Y;
                // A comma separator is written before Y2 only when Y1 was also written.
                vstr += String.Format("{0}Y2: {1:F3}", EEChart1.LeftAxis.Visible?",":"", y2);

            }
            // The whole status text is replaced on every move. Only the "Time" prefix kept above
            // survives.
            tsslCoords.Text = vstr;

            #endregion 

        }

        /// <summary>
        /// Returns the first data point, across visible series in list order, whose screen position
        /// lies within 8 px of p as measured by Geometry.Distance. Returns null when no point is
        /// close enough.
        /// </summary>
        private DataPoint FindPointInSeries(Point p)
        {
            int tolerance = 8;
            ChartAxis xAxis = this.EEChart1.PrimaryXAxis();
            ChartAxis yAxis = this.EEChart1.PrimaryYAxis();
            // Every series is read as an EFDCSeries. Every point is projected using the primary
            // axes, whatever axis the series belongs to.
            foreach(EFDCSeries s in EEChart1.Series)
            {
                if (s.Visible)
                {
                    foreach(DataPoint dp in s.Points)
                    {
                        // Each point is converted to screen coordinates and compared with the
                        // mouse position, so the tolerance stays 8 px at any zoom level.
                        PointF pt = this.EEChart1.ScreenCoords(xAxis, yAxis, new DataPoint(dp.X, dp.Y));
                        if(Geometry.Distance(p.X, p.Y, pt.X, pt.Y)<=tolerance)
                        {
                            return dp;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// In Measure mode, writes the nearest series point's X and Y into the shared "Location"
        /// comment. idxLocation is reused when it still indexes an existing comment; otherwise a
        /// new comment is created.
        /// </summary>
        private void ShowPointInSeries(Point p)
        {

            DataPoint dp = FindPointInSeries(p);
            Comments ncmt;

            //check if exist a location flag (point of series), then update it
            bool isAdd = this.EEChart1.Comments.Count > 0 && this.idxLocation != -1 && this.idxLocation < this.EEChart1.Comments.Count;
            if (isAdd) ncmt = this.EEChart1.Comments[this.idxLocation];
            else ncmt = new Comments(this.EEChart1);
            
            if (dp == null)
            {
                // When nothing is close enough, an existing Location comment is emptied and
                // hidden, and its picture at the same index in picComments is repainted. When no
                // comment exists yet, nothing is created.
                if (isAdd) //clear contents
                {
                    ncmt.Text = "";
                    ncmt.Visible = false;
                    this.picComments[idxLocation].Invalidate();
                }
                return;
            }

            ncmt.Visible = true;
            // The text has two lines, "X:" and "Y:", with the values in default numeric
            // formatting.
            string vstr = String.Format("X:{0}{2}Y:{1}", dp.X, dp.Y, Environment.NewLine);
            ncmt.Location = p;
            ncmt.Text = vstr;
            // A newly created comment is titled "Location", added to the chart hidden, and its
            // index stored in idxLocation for reuse. This overrides the Visible = true set just
            // above, so only a reused comment is shown.
            if (!isAdd) //new added
            {
                ncmt.Title = "Location";
                ncmt.Visible = false;
                this.EEChart1.Comments.Add(ncmt);
                this.idxLocation = this.EEChart1.Comments.Count - 1;
            }
            // The comment picture controls are rebuilt from the chart's Comments list, so a newly
            // added comment gets its own control. The chart is then marked as changed.
            RemovePicComments();
            InitPicComments();
            this.EEChart1.Invalidate();
            this.EEChart1.IsChanged = true;

        }

        /// <summary>
        /// Writes the last readout left by MouseMove into the "Location" comment at point p, using
        /// the same reuse-or-create rule for idxLocation as ShowPointInSeries.
        /// </summary>
        private void ShowPoint(Point p)
        {
            RemovePicComments();
            
            //check if exist a location flag, then update it
            bool isAdd = this.EEChart1.Comments.Count > 0 && this.idxLocation != -1 && this.idxLocation < this.EEChart1.Comments.Count;
            Comments cmt;
            if (isAdd) cmt = this.EEChart1.Comments[this.idxLocation];
            else cmt = new Comments(this.EEChart1);

            //show location
            string vstr = "";
            // A value that is NaN or exactly zero counts as absent. Both X values are shown only
            // when both are present; otherwise the first present one is shown as "X". Example: x1
            // = 12.3456 with x2 NaN gives "X:12.346".
            if(!Double.IsNaN(this.x1) && !Double.IsNaN(x2) && this.x1 != 0 && x2 !=0)
            {

                vstr = String.Format("X1:{0}, X2:{1}", x1.ToString("F3"), x2.ToString("F3"));
            }
            else if(!Double.IsNaN(x1) && x1 != 0)
            {
                vstr = String.Format("X:{0}", x1.ToString("F3"));
            }
            else if (!Double.IsNaN(x2) && x2 != 0)
            {
                vstr = String.Format("X:{0}", x2.ToString("F3"));
            }

            vstr += Environment.NewLine;
            // Y values follow the same rule with six decimals. Example: y1 = 0 and y2 = 4.5 give
            // "Y:4.500000". With all four values absent, the text is just a line break.
            if (!Double.IsNaN(y1) && !Double.IsNaN(y2) && y1 != 0 && y2 != 0)
            {

                vstr += String.Format("Y1:{0}, Y2:{1}", y1.ToString("F6"), y2.ToString("F6"));
            }
            else if (!Double.IsNaN(y1) && y1 != 0)
            {
                vstr += String.Format("Y:{0}", y1.ToString("F6"));
            }
            else if (!Double.IsNaN(y2) && y2 != 0)
            {
                vstr += String.Format("Y:{0}", y2.ToString("F6"));
            }

            cmt.Location = p;
            cmt.Text = vstr;
            if (!isAdd) //new added
            {
                cmt.Title = "Location";
                cmt.Visible = false;
                this.EEChart1.Comments.Add(cmt);
                this.idxLocation = this.EEChart1.Comments.Count - 1;
            }
            // The chart's PointLocation is set only for a comment that is already visible. A newly
            // created comment is hidden, so it does not set it. MouseDown clears PointLocation on
            // every press.
            if(cmt.Visible)
            {
                this.EEChart1.PointLocation = p;
            }
            InitPicComments();
            this.EEChart1.Invalidate();
            this.EEChart1.IsChanged = true;

        }

        /// <summary>
        /// Searches visible EFDC profiles, skipping UVEL layers, for a cell whose boxes contain pt.
        /// On a one-profile chart, it returns at the first hit. With several profiles, it returns
        /// at the first hit that has data and is not VELOCITY; other hits are overwritten by later
        /// ones. Profile ends up as the last eligible profile visited, even when nothing was hit.
        /// </summary>
        protected void FindCell(PointF pt, out ChartProfile Profile, out CellProfile cprf, out EFDC.Parameter.Parameter par, out float[] data, out int k)
        {
            bool isSearch = false;
            cprf=null;
            par=null;
            data=null;
            Profile=null;
            k = 0; 
            EFDC_Layer lyr = null;

            foreach (ChartProfile prof in this.EEChart1.Profiles)
            {
                // Every profile's Info is cleared, including profiles that are skipped by the
                // checks below.
                prof.Info = "";
                lyr = prof.ViewLayer is EFDC_Layer ? (EFDC_Layer)prof.ViewLayer : null;
                if (lyr != null && lyr.IsVisible && lyr.Parameter.ID != EVRALIX.Common.Enums.Parameters.UVEL)
                {
                    Profile = prof;
                    for (int i = 0; i < prof.CellProfiles.Count; i++)
                    {
                        isSearch = false;
                        // In a layered profile, only cells whose depth is at least HDRYView are
                        // searched. In other profile types, any cell profile with a cell is
                        // searched.
                        if (prof.Type == ProfileType.Layered)
                        {
                            if (prof.CellProfiles[i].cell != null && prof.CellProfiles[i].Depth >= prof.HDRYView)
                            {
                                isSearch = true;
                            }

                        }
                        else
                        {
                            if (prof.CellProfiles[i].cell != null)
                            {
                                isSearch = true;
                            }
                        }


                        // k is set by each IsInside call, so after a miss it holds the value from
                        // the last test.
                        if (isSearch && prof.IsInside(prof.CellProfiles[i].Boxs, pt, out k))
                        {
                            cprf = prof.CellProfiles[i];
                            par = lyr.Parameter;
                            data = prof.CellProfiles[i].data;
                            if ((data != null && lyr.Parameter.ID != EVRALIX.Common.Enums.Parameters.VELOCITY) &&
                                this.EEChart1.Profiles.Count > 1)
                            {
                                return;
                            }
                            if (this.EEChart1.Profiles.Count == 1)
                            {
                                return;
                            }
                        }
                    }

                    //show cell/location information
                    this.GetCellInfo(pt, prof, cprf);
                }

            }

        }

        /// <summary>
        /// Show cell information
        /// </summary>
        /// <param name="Profile"></param>
        /// <param name="cprf"></param>
        protected void GetCellInfo(PointF pt, ChartProfile Profile, CellProfile cprf)
        {
            // The label is hidden first, so a null cprf leaves it hidden. Otherwise, the text is
            // an optional time line from m_manager followed by the profile's description of the
            // cell.
            this.lblCellInfo.Visible = false;

            if (cprf != null)
            {
                string info = "";
                if (m_manager != null)
                {
                    info = this.m_manager.TimeString("Time: ", "\n");
                }
                //Click cell to view  
                info += Profile.ShowCellInfo(cprf, pt);
                this.lblCellInfo.Visible = true;
                this.lblCellInfo.Text = info;
            }
        }

        /// <summary>
        /// Collects cell descriptions from every profile of EFDC_Chart that has a cell at pt. The
        /// last argument of ShowCellInfo is true only for the first hit. A single time line is put
        /// in front. The label is hidden when no profile has a cell there.
        /// </summary>
        public void GetCellInfoAtPoint(PointF pt)
        {
            int idx = 0;
            string info = string.Empty;
            foreach (ChartProfile prof in this.EFDC_Chart.Profiles)
            {
                CellProfile cprf;
                int k;
                cprf = prof.SearchCellPoint(pt, out k);
                if (cprf != null)
                {
                    info += prof.ShowCellInfo(cprf, null, idx == 0);
                    idx++;
                }
            }
            if (string.IsNullOrEmpty(info))
            {
                this.lblCellInfo.Visible = false;
            }
            else
            {
                if (m_manager != null)
                {
                    info = this.m_manager.TimeString("Time: ", "\n") + info;
                }
                this.lblCellInfo.Visible = true;
                this.lblCellInfo.Text = info;
            }
            this.EFDC_Chart.Invalidate();
        }
        /// <summary>
        /// Widens the auto-scaled axes so they cover this profile's range. Only one Y axis (left,
        /// else right) and one X axis (bottom, else top) are touched per call. Example: a left axis
        /// at 0..10 and a profile with Ymin -2 and Ymax 8 give -2..10.
        /// </summary>
        private void UpdateChartAxis(ChartProfile prof)
        {
            //update Axis min and max
            if (this.EEChart1.LeftAxis.AutoScale && prof.YAxis.Type == DockStyle.Left)
            {
                this.EEChart1.LeftAxis.MinVal = Math.Min(this.EEChart1.LeftAxis.MinVal, prof.Ymin);
                this.EEChart1.LeftAxis.MaxVal = Math.Max(this.EEChart1.LeftAxis.MaxVal, prof.Ymax);
            }
            else if (this.EEChart1.RightAxis.AutoScale && prof.YAxis.Type == DockStyle.Right)
            {
                this.EEChart1.RightAxis.MinVal = Math.Min(this.EEChart1.RightAxis.MinVal, prof.Ymin);
                this.EEChart1.RightAxis.MaxVal = Math.Max(this.EEChart1.RightAxis.MaxVal, prof.Ymax);
            }
            if (this.EEChart1.BottomAxis.AutoScale && prof.XAxis.Type == DockStyle.Bottom)
            {
               this.EEChart1.BottomAxis.MinVal = Math.Min(this.EEChart1.BottomAxis.MinVal, prof.Xmin);
                this.EEChart1.BottomAxis.MaxVal = Math.Max(this.EEChart1.BottomAxis.MaxVal, prof.Xmax);
            }
            else if (this.EEChart1.TopAxis.AutoScale && prof.XAxis.Type == DockStyle.Top)
            {
                this.EEChart1.TopAxis.MinVal = Math.Min(this.EEChart1.TopAxis.MinVal, prof.Xmin);
                this.EEChart1.TopAxis.MaxVal = Math.Max(this.EEChart1.TopAxis.MaxVal, prof.Xmax);
            }

        }
        /// <summary>
        /// Rebuilds the four axes from the profiles whose layer is a visible EFDC layer. nSeries
        /// counts profiles per axis. The first profile on an axis sets its auto-scaled range, its
        /// unit system when isUnitSys is true, and its title, units and quantity when isUpdateUnits
        /// is true.
        /// </summary>
        public void UpdateAxis_Profiles(bool isUpdateUnits = true, bool isUnitSys = false)
        {
            //update chart axis 
            this.EEChart1.LeftAxis.nSeries = 0;
            this.EEChart1.RightAxis.nSeries = 0;
            this.EEChart1.TopAxis.nSeries = 0;
            this.EEChart1.BottomAxis.nSeries = 0;
            bool isAxis = false;
            EFDC_Layer lyr = null;
            foreach (ChartProfile prof in this.EEChart1.Profiles)
            {
                lyr = prof.ViewLayer is EFDC_Layer ? (EFDC_Layer)prof.ViewLayer : null;
                if (lyr != null && lyr.IsVisible)
                {
                    // Later profiles on the same axis only raise the count. Their ranges are
                    // merged only through UpdateChartAxis, which is called in the bottom-axis
                    // branch.
                    if (prof.YAxis.Type == DockStyle.Right)
                    {
                        this.EEChart1.RightAxis.nSeries++;
                        if (this.EEChart1.RightAxis.nSeries == 1)
                        {
                            if (this.EEChart1.RightAxis.AutoScale)
                            {
                                this.EEChart1.RightAxis.MinVal = prof.Ymin;
                                this.EEChart1.RightAxis.MaxVal = prof.Ymax;
                            }
                            if (isUnitSys)
                            {
                                // The form's unit system m_unit is written into both the profile's
                                // axis and the chart axis.
                                prof.YAxis.UnitSystem = m_unit;
                                this.EEChart1.RightAxis.UnitSystem = prof.YAxis.UnitSystem;

                            }
                            if (isUpdateUnits)
                            {
                                this.EEChart1.RightAxis.Title.GetTitle(prof.YAxis.Title);
                                this.EEChart1.RightAxis.Units = prof.YAxis.Units;
                                this.EEChart1.RightAxisQuantity = prof.YQuantity;
                            }

                        }
                    }
                    if (prof.YAxis.Type == DockStyle.Left)
                    {
                        this.EEChart1.LeftAxis.nSeries++;
                        if (this.EEChart1.LeftAxis.nSeries == 1)
                        {
                            if (this.EEChart1.LeftAxis.AutoScale)
                            {
                                this.EEChart1.LeftAxis.MinVal = prof.Ymin;
                                this.EEChart1.LeftAxis.MaxVal = prof.Ymax;
                            }
                            if (isUnitSys)
                            {
                                prof.YAxis.UnitSystem = m_unit;
                                this.EEChart1.LeftAxis.UnitSystem = prof.YAxis.UnitSystem;

                            }
                            if (isUpdateUnits)
                            {
                                this.EEChart1.LeftAxis.Title.GetTitle(prof.YAxis.Title);
                                this.EEChart1.LeftAxis.Units = prof.YAxis.Units;
                                this.EEChart1.LeftAxisQuantity = prof.YQuantity;
                            }
                        }
                    }
                    if (prof.XAxis.Type == DockStyle.Top)
                    {
                        this.EEChart1.TopAxis.nSeries++;
                        if (this.EEChart1.TopAxis.nSeries == 1)
                        {
                            if (this.EEChart1.TopAxis.AutoScale)
                            {
                                this.EEChart1.TopAxis.MinVal = prof.Xmin;
                                this.EEChart1.TopAxis.MaxVal = prof.Xmax;
                            }
                            if (isUnitSys)
                            {
                                prof.XAxis.UnitSystem = m_unit;
                                this.EEChart1.TopAxis.UnitSystem = prof.XAxis.UnitSystem;

                            }
                            if (isUpdateUnits)
                            {
                                this.EEChart1.TopAxis.Title.GetTitle(prof.XAxis.Title);
                                this.EEChart1.TopAxis.Units = prof.XAxis.Units;
                                this.EEChart1.TopAxisQuantity = prof.XQuantity;
                            }
                        }
                    }
                    if (prof.XAxis.Type == DockStyle.Bottom)
                    {
                        this.EEChart1.BottomAxis.nSeries++;
                        if (this.EEChart1.BottomAxis.nSeries == 1)
                        {
                            if (this.EEChart1.BottomAxis.AutoScale)
                            {
                                this.EEChart1.BottomAxis.MinVal = prof.Xmin;
                                this.EEChart1.BottomAxis.MaxVal = prof.Xmax;
                            }
                            if (isUnitSys)
                            {
                                prof.XAxis.UnitSystem = m_unit;
                                this.EEChart1.BottomAxis.UnitSystem = prof.XAxis.UnitSystem;

                            }
                            if (isUpdateUnits)
                            {
                                this.EEChart1.BottomAxis.Title.GetTitle(prof.XAxis.Title);
                                this.EEChart1.BottomAxis.Units = prof.XAxis.Units;
                                this.EEChart1.BottomAxisQuantity = prof.XQuantity;
                            }
                        }
                        // Ranges are merged only for profiles with a bottom X axis. Example: two
                        // left-axis profiles spanning 0..5 and 3..9 on the bottom axis give 0..5
                        // from the first profile, then 0..9 after the second merge.
                        UpdateChartAxis(prof);
                        isAxis = true;
                    }
                }
            }
            // Axes without profiles are hidden, and all four are updated, only when at least one
            // profile used the bottom axis.
            if (isAxis)
            {
                if (EEChart1.RightAxis.nSeries < 1 && EEChart1.RightAxis.Visible)
                {
                    EEChart1.RightAxis.Visible = false;
                }
                if (EEChart1.LeftAxis.nSeries < 1 && EEChart1.LeftAxis.Visible)
                {
                    EEChart1.LeftAxis.Visible = false;
                }
                if (EEChart1.TopAxis.nSeries < 1 && EEChart1.TopAxis.Visible)
                {
                    EEChart1.TopAxis.Visible = false;
                }
                if (EEChart1.BottomAxis.nSeries < 1 && EEChart1.BottomAxis.Visible)
                {
                    EEChart1.BottomAxis.Visible = false;
                }
                EEChart1.RightAxis.UpdateAxis();
                EEChart1.LeftAxis.UpdateAxis();
                EEChart1.BottomAxis.UpdateAxis();
                EEChart1.TopAxis.UpdateAxis();
            }
            // A visible legend takes the picLegend control's size and location.
            if (EEChart1.Legend.Visible)
            {
                EEChart1.Legend.Size = picLegend.Size;
                EEChart1.Legend.Location = picLegend.Location;
            }
        }
        // Settings of the data series
        public virtual void dataSeriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When a DataSettings handler is attached, it is raised instead of opening the dialog.
            // IsDataSettings is true while the handler runs, so a call back into this method from
            // that handler falls through to the built-in dialog.
            if (this.DataSettings != null && !IsDataSettings)
            {
                IsDataSettings = true;
                this.DataSettings(this, e);
                IsDataSettings = false;
                return;
            }
            // The dialog edits the chart's series and legend and is titled "Line Settings" for
            // profile charts. On OK, the export file name is refreshed, legend visibility is
            // mirrored to picLegend, and the axes are rebuilt with their units.
            frmEFDCSeries frm = new frmEFDCSeries(this.EEChart1.Series, this.EEChart1.Legend, (int)m_type);
            if (Type == ChartType.VerticalProfile || Type == ChartType.LongitudinalProfile)
            {
                frm.Text = "Line Settings";
            }
            else
            {
                frm.Text = "Data Series";
            }
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                this.RefreshAutoExportFileName();
                this.picLegend.Visible = this.EEChart1.Legend.Visible;
                UpdateAxis(true, false);
                this.EEChart1.Invalidate();
                this.picLegend.Invalidate();
            }
        }

        /// <summary>
        /// Records the mode and clears PointLocation on every press. Then, by mode, it shows cell
        /// info, measures a series point, starts a zoom, or captures the pan start state that
        /// MouseMove relies on. A right click opens the property dialog for the selected chart
        /// element.
        /// </summary>
        protected void EEChart1_MouseDown(object sender, MouseEventArgs e)
        {
            ChartAxis xAxis, yAxis;
            xAxis = this.EEChart1.PrimaryXAxis();
            yAxis = this.EEChart1.PrimaryYAxis();

            m_prev_mode = m_active_mode;
            this.EEChart1.PointLocation = Point.Empty;

            #region Left Button
            if (e.Button == MouseButtons.Left)
            {
                // ChartType is an int here, so it is compared with the enum cast to int. Only
                // vertical profile charts show cell information on a left press. The press
                // position is kept in ptCellInfo.
                switch (this.EEChart1.ChartType)
                {
                    case (int)ChartType.VerticalProfile:
                        GetCellInfoAtPoint(e.Location);
                        this.ptCellInfo = e.Location;
                        break;
                    default:
                        break;
                }

                #region Measure Mode
                if (m_active_mode == MouseMode.Measure)
                {
                    this.ShowPointInSeries(e.Location);
                }
                #endregion Measure Mode

                #region Zoom Mode
                if (m_active_mode == MouseMode.Zoom)
                {
                    m_draw = DrawMode.Zooming;
                    m_view_changed = true;
                    // m_prev fixes the zoom rectangle's corner, and MouseMove draws from it.
                    m_prev = e.Location;
                    m_current = e.Location;
                }
                #endregion Zoom Mode

                #region Pan Mode
                if (m_active_mode == MouseMode.Pan)
                {
                    m_view_changed = true;
                    m_prev = e.Location;
                    m_current = e.Location;
                    // Delta and MinPan record each axis's span and minimum at the press. For
                    // example, a bottom axis at 10..60 stores Delta 50 and MinPan 10, and
                    // MouseMove offsets from these values, not from the moving range.
                    EEChart1.BottomAxis.Delta = EEChart1.BottomAxis.MaxVal - EEChart1.BottomAxis.MinVal;
                    EEChart1.TopAxis.Delta = EEChart1.TopAxis.MaxVal - EEChart1.TopAxis.MinVal;
                    EEChart1.LeftAxis.Delta = EEChart1.LeftAxis.MaxVal - EEChart1.LeftAxis.MinVal;
                    EEChart1.RightAxis.Delta = EEChart1.RightAxis.MaxVal - EEChart1.RightAxis.MinVal;
                    {
                        EEChart1.LeftAxis.MinPan = EEChart1.LeftAxis.MinVal;
                        EEChart1.RightAxis.MinPan = EEChart1.RightAxis.MinVal;
                        EEChart1.BottomAxis.MinPan = EEChart1.BottomAxis.MinVal;
                        EEChart1.TopAxis.MinPan = EEChart1.TopAxis.MinVal;

                    }
                }
                #endregion Pan Mode
            }
            #endregion Left Button

            #region Right Button
            if (e.Button == MouseButtons.Right)
            {
                // In Zoom mode, a right press also starts a rubber band, unless a view change is
                // already in progress.
                if (!m_view_changed && m_active_mode == MouseMode.Zoom)
                {
                    m_draw = DrawMode.Zooming;
                    m_prev = e.Location;
                    m_current = e.Location;
                    m_view_changed = true;
                }
                // Selection is the chart element under the cursor. Its type decides which dialog
                // opens.
                object selection = this.EEChart1.Selection;
                if (selection is ChartAxis)
                {
                    frmDateAxis f = new frmDateAxis(this.EEChart1, selection as ChartAxis);
                    Utilities.SetControlCenter(this, f);
                    if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        // After an axis dialog returns OK, its settings are copied into tmpAxis
                        // and the axes are rebuilt with isUpdateUnits false, so the edited title
                        // and units are not overwritten from profiles or series.
                        this.tmpAxis.SetProperties(selection as ChartAxis);
                        if (this.EEChart1.ChartType == (int)ChartType.VerticalProfile)
                        {
                            this.UpdateProfileAxis(this.EEChart1);
                            this.UpdateAxis_Profiles(false);

                        }
                        else
                        {
                            UpdateSeriesAxis();
                            this.UpdateAxis(false);
                        }
                        this.EEChart1.Invalidate();
                        this.picLegend.Invalidate();
                        this.EEChart1.IsChanged = true;
                        return;
                    }


                }
                else if (selection is ChartLegend)
                {
                    frmChartLegend f = new frmChartLegend(selection as ChartLegend, (int)m_type);
                    if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.picLegend.Invalidate();
                    }
                    // The legend, title and marker branches mark the chart as changed and return
                    // even when their dialog is cancelled.
                    this.EEChart1.IsChanged = true;
                    return;
                }
                else if (selection is ChartTitle)
                {
                    frmChartTitle f = new frmChartTitle(selection as ChartTitle);
                    Utilities.SetControlCenter(this, f);
                    if (f.ShowDialog(this) == DialogResult.OK)
                    {
                        EEChart1.Invalidate();
                    }
                    this.EEChart1.IsChanged = true;
                    return;
                }
                else if (selection is ChartMarker)
                {
                    frmMarkerOptions f = new frmMarkerOptions(EEChart1.Markers, EEChart1, selection as ChartMarker);
                    Utilities.SetControlCenter(this, f);
                    if (f.ShowDialog(this) == DialogResult.OK)
                        this.EEChart1.Invalidate();
                    this.EEChart1.IsChanged = true;
                    return;
                }
                else
                {
                    // When nothing selectable is hit, m_view_changed is cleared. This includes the
                    // value set above for a right-button zoom start, while m_draw stays Zooming.
                    this.m_view_changed = false;
                }
            }

            #endregion
        }



        #endregion

    }
}
