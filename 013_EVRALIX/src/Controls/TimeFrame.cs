/*
 * Plots one quantity over a sliding time window centred on the current time, or a wind/flow vector
 * inside a compass ring, and paints it from a cached off-screen bitmap. The public AssignData
 * builds the time and value arrays: by the boundary group type of Source (a tide curve synthesized
 * from a harmonic series, a constant line, or structure flows read from the output file), or else
 * from the DataSeries passed in. CalculateDataRange then picks the visible index window and the
 * vertical value range, UpdateScales turns these into pixel scales and redraws the bitmap, and
 * UpdateTime repeats this each time the current time moves. The context menu raises
 * GotoTimeClicked and SettingTimeFrameClicked, and the frame's settings are written to and read
 * back from ini sections.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC;
using EVRALIX.Common.Graphics;

namespace EVRALIX.Controls
{
    public class TimeFrame : EvralixControl
    {
        /// <summary>
        /// Selects the drawing path in Draw (series plot or vector ring), the scaling rule in
        /// UpdateScales, and which source fields WriteIniFile stores.
        /// </summary>
        public FrameType Type;
        /// <summary>
        /// Current time. It sits at the horizontal centre of the plot, and the visible window spans
        /// m_TScale around it.
        /// </summary>
        protected double m_time;
        protected PointF m_position;
        protected SizeF m_size;
        /// <summary>
        /// Smallest and largest plotted value found by CalculateDataRange. When no sample qualifies
        /// they keep MaxValue/MinValue, so every `m_max &gt; m_min` test falls back to a flat
        /// midline.
        /// </summary>
        protected double m_min;
        protected double m_max;
        /// <summary>
        /// Inclusive index range of m_XVal drawn by DrawSeries. FindTimeIndices sets it, and it
        /// keeps one sample on each side of the window so the line reaches the plot edges.
        /// </summary>
        protected int m_beginidx;
        protected int m_endidx;
        /// <summary>
        /// Time of the first and last sample, set by AssignData. UpdateTime interpolates wind only
        /// between them.
        /// </summary>
        protected double m_begin;
        protected double m_end;
        /// <summary>
        /// Pixel centre of the plot area: the "now" cursor in series mode and the ring centre in
        /// vector mode.
        /// </summary>
        protected float m_X0;
        protected float m_Y0;
        /// <summary>
        /// Wind vector components at m_time, filled by UpdateTime and zero outside the data span.
        /// </summary>
        protected float m_vx;
        protected float m_vy;
        /// <summary>
        /// Sample times, ascending, with values indexed as [sample, column]. GetYValue reduces each
        /// row to the single plotted value.
        /// </summary>
        protected double[] m_XVal;
        protected float[,] m_YVal;
        protected DataSeries m_series;
        protected Model m_model;
        /// <summary>
        /// Rotation in degrees applied to the whole vector ring, including its N marker.
        /// </summary>
        protected float m_angle;
        /// <summary>
        /// Off-screen image that Draw renders into and Paint copies to the screen. It is
        /// reallocated only when the requested size changes.
        /// </summary>
        protected Bitmap m_bitmap;

        public Pen LineStyle = new Pen(Color.DarkRed, 2);
        public Pen Border = new Pen(Color.Black, 1);
        public bool IsNewlyCreated = true;
        public bool IsShowBorder = true;
        /// <summary>
        /// Caption drawn under the plot. Its measured height is taken out of the plot area in
        /// PlotRect.
        /// </summary>
        public string m_id = "";

        /// <summary>
        /// Remeasures the caption only when the text actually changes; nothing is redrawn until the
        /// next UpdateScales or Draw.
        /// </summary>
        public string ID
        {
            get => m_id;
            set
            {
                if(m_id != value)
                {
                    m_id = value;
                    m_size = TextRenderer.MeasureText(m_id, m_font);
                }
            }
        }

        /// <summary>
        /// Caption font. AxisFont derives the smaller label font from it.
        /// </summary>
        protected Font m_font = new Font(StringConstants.FontName, 10);
        /// <summary>
        /// Pixel gap between the control edge and the plot area on every side.
        /// </summary>
        protected int m_margin = 4;
        /// <summary>
        /// Series mode: width of the visible time window, so the plot spans m_time ± m_TScale/2.
        /// Vector mode: the speed in m/s that reaches the ring radius.
        /// </summary>
        protected float m_TScale = 1;
        /// <summary>
        /// Series mode: pixels per time unit, Plot.Width / m_TScale. Vector mode: pixels per m/s,
        /// shared with m_YScale.
        /// </summary>
        protected float m_XScale = 1; // x_screen = km_time + m_XScale * x
        protected float m_YScale = 1; // y_screen = km_min + m_XScale * y
        /// <summary>
        /// Column of m_YVal shown for atmospheric series, also used to pick the unit. An
        /// out-of-range value makes GetYValue return NaN.
        /// </summary>
        protected int m_atm = -1;
        public bool ShowAxisLabels = true;

        private readonly SolidBrush m_labelBrush = new SolidBrush(Color.Black);
        private readonly SolidBrush m_backBrush = new SolidBrush(Color.White);
        private readonly SolidBrush m_scaleBrush = new SolidBrush(Color.DarkRed);
        private readonly Pen m_axisPen = new Pen(Color.Black, 2);
        private readonly Pen m_gridPen = new Pen(Color.Gray, 1);
        private readonly Pen m_nowPen = new Pen(Color.Gray, 1);
        private readonly Pen m_zeroPen = new Pen(Color.DarkGray, 1);

        /// <summary>
        /// Write-only. The new angle shows on the next Draw.
        /// </summary>
        public float Angle { set { m_angle = value; } }

        /// <summary>
        /// Values at or below zero are stored as 1. An open-boundary frame with no series and an
        /// OpenBcGroup source is rebuilt, because its synthesized tide span is padded by half the
        /// window. All other frames only rescale.
        /// </summary>
        public float TScale
        {
            get { return m_TScale; }
            set
            {
                if (m_TScale != value)
                {
                    m_TScale = value;
                    if (m_TScale <= 0)
                        m_TScale = 1;

                    bool isOpenBCTs = Type == FrameType.OpenBCTS;
                    bool needReload = isOpenBCTs && m_series == null && m_source is OpenBcGroup;

                    if (needReload)
                    {
                        // AssignData resets m_time to the first sample, so the current time is
                        // saved and restored to keep the window where it was.
                        double time = m_time;
                        AssignData(null);
                        m_time = time;
                        CalculateDataRange();
                    }
                    else
                    {
                        UpdateScales();
                    }
                }
            }
        }

        public int ATM
        {
            get { return m_atm; }
            set { m_atm = value; }
        }

        /// <summary>
        /// Filled from the first and last sample times by AssignData; the stream ini writer
        /// truncates both to integers.
        /// </summary>
        public double Begin
        {
            get { return m_begin; }
            set { m_begin = value; }
        }

        public double End
        {
            get { return m_end; }
            set { m_end = value; }
        }

        /// <summary>
        /// GotoTimeClicked passes the clicked time, a boxed float, as sender rather than the
        /// control.
        /// </summary>
        public event EventHandler<EventArgs> GotoTimeClicked;
        public event EventHandler<EventArgs> SettingTimeFrameClicked;

        /// <summary>
        /// Sets the initial size, builds the context menu, dashes the cursor and zero pens, and
        /// wires the paint, resize and mouse handlers. m_model must be set before any data call,
        /// because ranges and constant lines read its run timing.
        /// </summary>
        public TimeFrame(Model model, float angle = 0) : base()
        {
            Name = "Time Frame";
            if (Type == FrameType.WindVector)
            {
                Width = 100;
                Height = 120;
            }
            else
            {
                Width = 120;
                Height = 80;
            }

            m_model = model;
            m_angle = angle;
            m_nowPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            m_zeroPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

            m_menu = new ContextMenuStrip();
            m_menu.Items.Add("Go to Time", null, TimeFrame_GotoTime);
            m_menu.Items.Add("Hide", null, TimeFrame_Hide);
            m_menu.Items.Add("Font settings", null, TimeFrame_FontSettings);
            // CheckOnClick flips Checked before the handler runs; TimeFrame_ToggleAxisLabels
            // copies that state into ShowAxisLabels.
            var menu_axisLabels = new ToolStripMenuItem("Axis labels", null, TimeFrame_ToggleAxisLabels);
            menu_axisLabels.CheckOnClick = true;
            menu_axisLabels.Checked = ShowAxisLabels;
            m_menu.Items.Add(menu_axisLabels);
            // The Settings item carries the frame in Tag, so SettingTimeFrameClicked handlers can
            // find it from sender.
            var menu_setting = new ToolStripMenuItem("Settings", null, TimeFrame_Settings);
            menu_setting.Tag = this;
            m_menu.Items.Add(menu_setting);

            this.Paint += TimeFrame_Paint;
            this.Resize += TimeFrame_Resize;
            this.MouseDown += TimeFrame_MouseDown;
            this.MouseMove += DoingChange;
            this.MouseUp += EndChange;
        }

        /// <summary>
        /// Plot area inside the margins, minus one caption row at the bottom; the font height
        /// stands in before the caption is measured. Both sides are clamped to at least 1 so later
        /// divisions by Plot.Height stay finite. Example: client 120×80, margin 4, caption height
        /// 16 gives a 112×56 rectangle at (4,4).
        /// </summary>
        protected RectangleF PlotRect()
        {
            float t = m_size.Height > 0 ? m_size.Height : m_font?.Height ?? 0;
            float Width = ClientSize.Width - 2 * m_margin;
            float Height = ClientSize.Height - 2 * m_margin - t;
            if (Width < 1) Width = 1;
            if (Height < 1) Height = 1;
            RectangleF Plot = new RectangleF(m_margin, m_margin, Width, Height);
            return Plot;
        }

        private Font m_axisFont;
        /// <summary>
        /// Label font two points smaller than m_font (unchanged at 7 pt or less). It is cached and
        /// recreated only when the name or size changes, so callers must not dispose it.
        /// </summary>
        protected Font AxisFont()
        {
            float size = m_font.Size > 7 ? m_font.Size - 2f : m_font.Size;
            if (m_axisFont == null || m_axisFont.Name != m_font.Name || Math.Abs(m_axisFont.Size - size) > 0.01f)
            {
                if (m_axisFont != null)
                    m_axisFont.Dispose();
                m_axisFont = new Font(m_font.Name, size);
            }
            return m_axisFont;
        }

        /// <summary>
        /// Maps data to pixels. x is measured from m_time at the plot centre; y runs linearly from
        /// m_min at the bottom to m_max at the top. Example: plot width 112 and m_TScale 2 give
        /// m_XScale 56, so with m_time 10 the point x=11 lands on the right edge. Flat data goes to
        /// the vertical middle.
        /// </summary>
        public PointF ToScreenTS(float x, float y)
        {
            RectangleF Plot = PlotRect();
            float X = Plot.Left + 0.5f * Plot.Width + (float)((x - m_time) * m_XScale);
            float Y;
            if (m_max > m_min)
                Y = Plot.Bottom - (float)((y - m_min) / (m_max - m_min)) * Plot.Height;
            else
                Y = Plot.Top + 0.5f * Plot.Height;
            return new PointF(X, Y);
        }

        /// <summary>
        /// Inverse of ToScreenTS. It returns m_time when there is no horizontal scale, and 0 for y
        /// when the value range is flat.
        /// </summary>
        public PointF FromScreen(Point pt)
        {
            RectangleF Plot = PlotRect();
            float X0 = Plot.Left + 0.5f * Plot.Width;
            float x = m_XScale != 0 ? (float)(m_time + (pt.X - X0) / m_XScale) : (float)m_time;
            float y = m_max > m_min ? (float)(m_min + (Plot.Bottom - pt.Y) / Plot.Height * (m_max - m_min)) : 0;
            return new PointF(x, y);
        }

        /// <summary>
        /// If the first cell's SecondaryId names a harmonic series (1-based, within
        /// NumHarmonicSeries), builds a tide curve by evaluating the boundary head at regular
        /// steps; otherwise it falls back to a zero constant when no series was given. Every early
        /// return leaves m_XVal null, so the caller then uses the series arrays or stops.
        /// </summary>
        private void AssignData(DataSeries series, OpenBcGroup group)
        {
            if (group.Cells[0] != null)
            {
                BcLevelCell levelCell = group.Cells[0];
                if (levelCell.Options.SecondaryId > 0 && levelCell.Options.SecondaryId <= m_model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries)
                {
                    double min = double.MaxValue;
                    double max = double.MinValue;

                    // The span is the run time padded by half the window on each side, then
                    // widened to cover the first and last time of every m_model.PSER entry.
                    min = m_model.JsonInputData.RunControl.Timing.StartTime - m_TScale / 2f;
                    max = m_model.JsonInputData.RunControl.Timing.EndTime + m_TScale / 2f;

                    for (int n = 0; n < m_model.JsonInputData.boundary_conditions.openbc.NumberOfTimeSeries; n++)
                    {
                        min = Math.Min(min, m_model.PSER[n].Times[0]);
                        max = Math.Max(max, m_model.PSER[n].Times[m_model.PSER[n].Times.Length - 1]);
                    }

                    HarmonicDataSeries harDS = m_model.HARSER[levelCell.Options.SecondaryId - 1];
                    double delt = (max - min);
                    int denom;
                    // Step is 1/24 when the span exceeds 50 time units, otherwise 1/48. Example: a
                    // span of 10 gives dt 1/48 and noTides = 481; a span of 100 gives dt 1/24 and
                    // 2401 points.
                    if (delt > 50)
                        denom = 24;
                    else
                        denom = 48;
                    float dt = 1.0f / denom;
                    if (dt < 0 || delt <= 0)
                    {
                        MessageBox.Show(Constants.CanNotGenerateTideSeries);
                        return;
                    }

                    // +1 includes both ends of the span.
                    int noTides = (int)(delt / dt) + 1;

                    if (noTides > MathHelpers.MILLION)
                    {
                        MessageBox.Show(Constants.TooManyPointForGeneratingTideSeries);
                        return;
                    }
                    // Short spans are raised to 200 points with dt rescaled. Example: span 1 gives
                    // 49 points, which becomes 200 points at dt 0.005.
                    if (noTides < 100)
                    {
                        noTides = 200;
                        dt = (float)(delt / noTides);
                    }

                    int k = 0;
                    m_XVal = new double[noTides];
                    m_YVal = new float[noTides, 1];

                    // The k < noTides check stops accumulated float error in t from writing past
                    // the allocated arrays.
                    for (double t = min; t <= max; t += dt)
                    {
                        if (k < noTides)
                        {
                            m_XVal[k] = t;
                            m_YVal[k, 0] = (float)(m_model.BoundaryConditionRepository.Get_CurBCHead(null, harDS, t, false));
                            k++;
                        }
                        else
                            break;
                    }

                    if (k < 1)
                    {
                        MessageBox.Show("There is no time series data to plot!", "Plotting " + harDS.Name);
                        return;
                    }
                }
                else
                {
                    if (series == null)
                        SetConst(0);
                }
            }
        }

        /// <summary>
        /// Point source: a constant line at the first cell's constant flow rate when no series is
        /// given. The caller has already checked that the group has cells.
        /// </summary>
        private void AssignData(DataSeries series, PointSourceBcGroup group)
        {
            BcPtSrcCell hsCell = group.Cells[0];
            if (series == null)
                SetConst((float)hsCell.Options.ConstantFlowRate);
        }

        /// <summary>
        /// Withdrawal/return: a constant line at the first pair's constant flow when no series is
        /// given.
        /// </summary>
        private void AssignData(DataSeries series, WithdrawalReturnBcGroup group)
        {
            BcWRPair wrCell = group.Cells[0];

            if (series == null)
                SetConst((float)wrCell.Options.ConstantFlow);
        }

        /// <summary>
        /// Jet/plume: the constant comes from the group's options, not the cell's.
        /// </summary>
        private void AssignData(DataSeries series, JetPlumeBcGroup group)
        {
            BcJetPlumeCell jpCell = group.Cells[0];
            if (series == null)
                SetConst((float)group.Options.ConstantFlow);
        }

        /// <summary>
        /// Hydraulic structure: reads its flow history from the output BC file when results exist.
        /// The group Index is 1-based, hence the -1.
        /// </summary>
        private void AssignData(DataSeries series, StructureBcGroup group)
        {
            if (m_model.Results.IsOutputBcReady)
            {
                m_model.Results.OutputBC.Open();
                m_model.Results.OutputBC.ReadHydStrFlow(group.Index - 1, ref m_XVal, ref m_YVal);
                m_model.Results.OutputBC.Close();
            }
        }

        /// <summary>
        /// Arrays built from the boundary group take precedence. The series' own Times and Values
        /// are used, and Data is set, only when the group produced nothing. Without arrays the
        /// method returns, leaving m_begin, m_end and m_time unchanged; otherwise the time resets
        /// to the first sample and the range and scales are recomputed.
        /// </summary>
        public void AssignData(DataSeries series)
        {
            m_XVal = null;
            m_YVal = null;
            m_series = series;

            if (Source is BoundaryGroupBase)
            {
                BoundaryGroupBase grp = (BoundaryGroupBase)Source;
                if (grp.CellCnt() > 0)
                {
                    if (grp is OpenBcGroup openGrp)
                        AssignData(series, openGrp);
                    else if (grp is PointSourceBcGroup pointGrp)
                        AssignData(series, pointGrp);
                    else if (grp is WithdrawalReturnBcGroup wrGrp)
                        AssignData(series, wrGrp);
                    else if (grp is JetPlumeBcGroup jetGrp)
                        AssignData(series, jetGrp);
                    else if (grp is StructureBcGroup structGrp)
                        AssignData(series, structGrp);
                }
            }

            if (series != null)
            {
                if (m_XVal == null || m_YVal == null)
                {
                    Data = series;
                    m_XVal = series.Times;
                    m_YVal = series.Values;
                }
            }
            if (m_XVal == null || m_YVal == null)
                return;

            m_begin = m_XVal[0];
            m_end = m_XVal[m_XVal.Length - 1];
            m_time = m_begin;
            CalculateDataRange();
        }

        /// <summary>
        /// Reduces row j to one value. Atmospheric data uses column m_atm, or NaN when it is out of
        /// range; wind uses column 0; flow sums all columns; anything else, including group-built
        /// data with no series, averages them. Example row {2,4,6}: flow gives 12, the default
        /// gives 4.
        /// </summary>
        private float GetYValue(int j)
        {
            int m;
            float YValue = 0;
            if (m_series is AtmosphericDataSeries)
            {
                int i = m_atm;
                if (i < 0 || i >= m_YVal.GetLength(1))
                    return float.NaN;
                else
                    YValue = m_YVal[j, i];
            }
            else if (m_series is WindDataSeries)
            {
                YValue = m_YVal[j, 0];
            }
            else if (m_series is FlowDataSeries)
            {
                m = m_YVal.GetLength(1);
                YValue = 0;
                for (int k = 0; k < m; k++)
                    YValue += m_YVal[j, k];
            }
            else
            {
                m = m_YVal.GetLength(1);
                YValue = 0;
                for (int k = 0; k < m; k++)
                    YValue += m_YVal[j, k];
                YValue /= m;
            }

            return YValue;
        }

        /// <summary>
        /// Finds the drawing window, then the value range over qualifying samples, and finishes
        /// through UpdateScales, which redraws. Except for OpenBCTS frames, the range window covers
        /// the whole run ± m_TScale, so the vertical scale stays fixed while time moves. OpenBCTS
        /// frames use only the visible window, around m_time once results exist or around the run
        /// start before that.
        /// </summary>
        public void CalculateDataRange()
        {
            if (m_XVal == null || m_YVal == null)
                return;

            int n = m_XVal.Length;
            int m = m_YVal.GetLength(1);
            m_min = double.MaxValue;
            m_max = double.MinValue;
            FindTimeIndices(m_XVal, m_TScale, out m_beginidx, out m_endidx);

            double startTime = m_model.JsonInputData.RunControl.Timing.StartTime - m_TScale;
            double endTime = m_model.JsonInputData.RunControl.Timing.EndTime + m_TScale;
            if (Type == FrameType.OpenBCTS)
            {
                if (m_model.Results.Times != null && m_model.Results.Times.Length != 0)
                {
                    startTime = m_time - m_TScale / 2f;
                    endTime = m_time + m_TScale / 2f;
                }
                else
                {
                    startTime = m_model.JsonInputData.RunControl.Timing.StartTime - m_TScale / 2f;
                    endTime = m_model.JsonInputData.RunControl.Timing.StartTime + m_TScale / 2f;
                }
            }

            for (int j = 0; j < n; j++)
            {
                // The second clause also counts the sample just before startTime whose successor
                // lies past it, so the segment entering from the left is inside the range.
                bool b = (m_XVal[j] >= startTime && m_XVal[j] <= endTime) ||
                             (j < (n - 1) && m_XVal[j] <= startTime && m_XVal[j + 1] >= startTime);
                if (b)
                {
                    float x = GetYValue(j);
                    if (m_min > x)
                        m_min = x;
                    if (m_max < x)
                        m_max = x;
                }
            }

            UpdateScales();
        }

        /// <summary>
        /// A two-point flat line from run start to run end. It does not recompute the range;
        /// AssignData does that afterwards.
        /// </summary>
        public void SetConst(float value)
        {
            m_XVal = new double[2];
            m_YVal = new float[2, 1];
            m_XVal[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            m_XVal[1] = m_model.JsonInputData.RunControl.Timing.EndTime;
            m_YVal[0, 0] = value;
            m_YVal[1, 0] = value;
        }

        /// <summary>
        /// Remeasures the caption and widens the control to fit it. The Resize handler is detached
        /// while sizing because it calls back into this method. Wind frames also grow until the
        /// scale label fits in half the ring. Finally the scales are recomputed and the bitmap is
        /// redrawn, without invalidating.
        /// </summary>
        public void UpdateScales()
        {
            m_size = TextRenderer.MeasureText(m_id, m_font);
            if (Width < m_size.Width)
            {
                Resize -= TimeFrame_Resize;
                Width = (int)m_size.Width + 2 * m_margin;
                Resize += TimeFrame_Resize;
            }
            RectangleF Plot = PlotRect();
            m_X0 = Plot.Left + 0.5f * Plot.Width;
            m_Y0 = Plot.Top + 0.5f * Plot.Height;
            if (Type == FrameType.WindVector)
            {
                string scaleString = string.Format("{0} (m/s)", m_TScale);
                using (Font scaleFont = new Font(m_font.Name, 8))
                {
                    SizeF size = TextRenderer.MeasureText(scaleString, scaleFont);
                    if (size.Width > Math.Min(Plot.Width, Plot.Height) / 2)
                    {
                        Resize -= TimeFrame_Resize;
                        // Grows to twice the scale-label width plus margins in both directions,
                        // plus a caption row in height.
                        Width = (int)(size.Width) * 2 + 2 * m_margin;
                        Height = (int)(size.Width * 2 + 2 * m_margin + m_size.Height);
                        Resize += TimeFrame_Resize;
                        Plot = PlotRect();
                        m_X0 = Plot.Left + 0.5f * Plot.Width;
                        m_Y0 = Plot.Top + 0.5f * Plot.Height;
                    }
                }
            }

            if (Data is WindDataSeries || Type == FrameType.FlowVector)
            {
                // Vector scale: one uniform factor, the smaller of the two, so the ring stays
                // round and m_TScale m/s reaches the radius. Example: plot 112×56 and m_TScale 5
                // give 11.2 and 5.6, and both become 5.6, so 5 m/s spans 28 px = R.
                m_XScale = Plot.Width / (2f * m_TScale);
                m_YScale = Plot.Height / (2f * m_TScale);
                if (m_XScale < m_YScale) m_YScale = m_XScale;
                else m_XScale = m_YScale;
            }
            else
            {
                m_XScale = Plot.Width / m_TScale;
                // Negative because screen y grows downward. ToScreenTS computes y from m_min/m_max
                // directly and does not read this.
                m_YScale = m_max > m_min ? (float)(-Plot.Height / (m_max - m_min)) : -1;
            }

            Draw(ClientRectangle);
        }

        /// <summary>
        /// Moves the window, recomputes range and scales, and for wind data interpolates the vector
        /// at the new time (zero outside the data span) before redrawing and invalidating.
        /// </summary>
        public void UpdateTime(double time)
        {
            m_time = time;
            CalculateDataRange();

            m_vx = 0;
            m_vy = 0;
            if (Data is WindDataSeries && time >= m_begin && time <= m_end)
            {
                double[] at = ((WindDataSeries)Data).Interpolate(m_time, 0);
                if (at != null)
                {
                    m_vx = (float)at[0];
                    m_vy = (float)at[1];
                }
            }

            Draw(ClientRectangle);
            Invalidate();
        }

        /// <summary>
        /// Requires ascending times. idxBegin moves forward while the next sample is still before
        /// the window start, and idxEnd moves back the same way from the end. Example: times 0..10
        /// step 1, m_time 5.5, scale 4 gives window 3.5..7.5 and indices 3..8. An empty array
        /// yields idxEnd -1, which DrawSeries rejects.
        /// </summary>
        private void FindTimeIndices(double[] times, float scale, out int idxBegin, out int idxEnd)
        {
            int n = times.Length;
            double tBegin = m_time - scale / 2;
            double tEnd = m_time + scale / 2;
            idxBegin = 0;
            idxEnd = n - 1;

            while (idxBegin < idxEnd && times[idxBegin + 1] < tBegin)
                idxBegin++;
            while (idxEnd > idxBegin && times[idxEnd - 1] > tEnd)
                idxEnd--;
        }

        /// <summary>
        /// Atmospheric series use the m_atm column's unit, lookup tables their last unit, and all
        /// others the first. Blank units and "-" give an empty string.
        /// </summary>
        protected string ValueUnits()
        {
            string[] units = m_series?.Units;
            if (units == null || units.Length == 0)
                return "";

            int index = 0;
            if (m_series is AtmosphericDataSeries)
                index = m_atm;
            else if (m_series is LookupTableDataSeries)
                index = units.Length - 1;

            if (index < 0 || index >= units.Length)
                return "";

            string unit = units[index];
            if (string.IsNullOrWhiteSpace(unit) || unit == "-")
                return "";
            return unit;
        }

        /// <summary>
        /// Renders the whole frame into m_bitmap: background, the plot or ring chosen by Type, the
        /// centred caption, and the optional border. Other frame types get only the caption and
        /// border. Screen update is left to Invalidate.
        /// </summary>
        public void Draw(Rectangle rect)
        {
            if (rect.Width < 1 || rect.Height < 1)
                return;
            if (m_bitmap == null || m_bitmap.Width != rect.Width || m_bitmap.Height != rect.Height)
            {
                if (m_bitmap != null)
                    m_bitmap.Dispose();
                m_bitmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            }

            m_size = TextRenderer.MeasureText(m_id, m_font);
            RectangleF plot = PlotRect();
            m_X0 = plot.Left + 0.5f * plot.Width;
            m_Y0 = plot.Top + 0.5f * plot.Height;
            // One pixel smaller so the border's right and bottom edges fall inside the bitmap.
            Rectangle rectB = new Rectangle(rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);

            using (Graphics g = Graphics.FromImage(m_bitmap))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.FillRectangle(m_backBrush, rect);
                switch (Type)
                {
                    case FrameType.TimeSeries:
                    case FrameType.ATM:
                    case FrameType.OpenBCTS:
                        DrawSeries(g, plot);
                        break;

                    case FrameType.WindVector:
                    case FrameType.FlowVector:
                        DrawVectorRing(g, plot);
                        break;
                }

                g.DrawString(m_id, m_font, m_labelBrush, m_X0 - m_size.Width / 2, rectB.Bottom - m_size.Height);

                if (IsShowBorder)
                    g.DrawRectangle(Border, rectB);
            }
        }

        private void DrawSeries(Graphics g, RectangleF plot)
        {
            if (m_XVal == null || m_YVal == null)
                return;
            // Rejects an index window that FindTimeIndices left empty or out of bounds.
            if (m_beginidx < 0 || m_endidx < m_beginidx || m_endidx >= m_XVal.Length)
                return;

            // Axes (left = value, bottom = time)
            g.DrawLine(m_axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
            g.DrawLine(m_axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);

            // Zero line, only when the data range crosses zero.
            float zeroY = float.NaN;
            if (m_min < 0 && m_max > 0)
            {
                // ToScreenTS's y does not depend on x, so any time works here.
                zeroY = ToScreenTS((float)m_time, 0).Y;
                g.DrawLine(m_zeroPen, plot.Left, zeroY, plot.Right, zeroY);
            }

            // "Now" cursor
            g.DrawLine(m_nowPen, m_X0, plot.Top, m_X0, plot.Bottom);

            // Series, clipped to the plot area.
            var state = g.Save();
            // Clipping cuts the extra samples kept outside the window at the plot edge. Restore
            // lifts the clip for the labels.
            g.SetClip(plot);
            PointF pt = ToScreenTS((float)m_XVal[m_beginidx], GetYValue(m_beginidx));
            for (int j = m_beginidx + 1; j <= m_endidx; j++)
            {
                float v = GetYValue(j);
                // A NaN value is skipped without moving pt, so the line bridges from the last
                // drawn point to the next valid one.
                if (float.IsNaN(v) || float.IsNaN(pt.Y))
                    continue;
                PointF pt2 = ToScreenTS((float)m_XVal[j], v);
                g.DrawLine(LineStyle, pt, pt2);
                pt = pt2;
            }
            g.Restore(state);

            if (ShowAxisLabels)
                DrawSeriesLabels(g, plot, zeroY);
        }

        /// <summary>
        /// Labels: the max value with units at top-left, the parameter name centred for ATM frames,
        /// the min value at bottom-left, the window duration at bottom-right, and "0" beside the
        /// zero line. All are skipped for flat data or a plot smaller than three label lines; each
        /// optional label is drawn only if it fits.
        /// </summary>
        private void DrawSeriesLabels(Graphics g, RectangleF plot, float zeroY)
        {
            if (m_max <= m_min)
                return;

            Font axis = AxisFont();
            float lineH = axis.Height;
            if (plot.Height < 3 * lineH || plot.Width < 3 * lineH)
                return;

            string units = ValueUnits();
            string maxLabel = AxisLabelMath.FormatValue(m_max, units, 3);
            // The +2 matches the label's left offset, so maxW is the right edge of the label
            // relative to plot.Left.
            float maxW = DrawLabel(g, maxLabel, axis, plot.Left + 2, plot.Top, false) + 2;

            // ATM series: name the parameter the label describes.
            if (Type == FrameType.ATM)
            {
                string paramName = AtmParameters.Name(m_atm);
                if (paramName.Length > 0)
                {
                    float paramW = g.MeasureString(paramName, axis).Width;
                    if (maxW + 6 + paramW <= plot.Width)
                        DrawLabel(g, paramName, axis, plot.Left + 0.5f * (plot.Width - paramW), plot.Top, false);
                }
            }

            string minLabel = AxisLabelMath.FormatValue(m_min, 3);
            float minW = DrawLabel(g, minLabel, axis, plot.Left + 2, plot.Bottom - lineH, false);

            // Bottom-right: time span covered by the plot width
            string spanLabel = AxisLabelMath.FormatDuration(m_TScale);
            if (spanLabel.Length > 0)
            {
                float spanW = g.MeasureString(spanLabel, axis).Width;
                // Needs a 6 px gap after the min label, plus 2 px padding at both ends.
                if (2 + minW + 6 + spanW + 2 <= plot.Width)
                    DrawLabel(g, spanLabel, axis, plot.Right - 2, plot.Bottom - lineH, true);
            }

            // Zero-line value — only on the stretch between the top and bottom labels.
            if (!float.IsNaN(zeroY) && zeroY > plot.Top + 2 * lineH && zeroY < plot.Bottom - 2 * lineH)
                DrawLabel(g, "0", axis, plot.Left + 2, zeroY - 0.5f * lineH, false);
        }

        /// <summary>
        /// Returns the drawn width so callers can lay out neighbouring labels; empty text draws
        /// nothing and returns 0.
        /// </summary>
        private float DrawLabel(Graphics g, string text, Font font, float x, float y, bool rightAlign)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            SizeF s = g.MeasureString(text, font);
            float lx = rightAlign ? x - s.Width : x;
            g.DrawString(text, font, m_labelBrush, lx, y);
            return s.Width;
        }

        /// <summary>
        /// Translates to the plot centre and rotates by m_angle, so the ring, crosshair, vector and
        /// N marker turn together. vy is negated because screen y points down. The transforms are
        /// undone in reverse order before the unrotated scale and speed labels are drawn.
        /// </summary>
        private void DrawVectorRing(Graphics g, RectangleF plot)
        {
            float R = Math.Min(plot.Width, plot.Height) / 2;
            float Vx = m_XScale * m_vx;
            float Vy = m_YScale * m_vy;

            g.TranslateTransform(m_X0, m_Y0);
            g.RotateTransform(m_angle);

            g.DrawEllipse(m_axisPen, -R, -R, 2 * R, 2 * R);
            g.DrawLine(m_gridPen, 0, -R, 0, R);
            g.DrawLine(m_gridPen, -R, 0, R, 0);
            CustomDraw.DrawVector(g, LineStyle, 0, 0, Vx, -Vy, 0, 0.25f, 0.05f, false);
            {
                using (Font f1 = new Font(m_font.Name, 10, FontStyle.Bold))
                    g.DrawString("N", f1, m_labelBrush, 0, -R);
            }

            g.RotateTransform(-m_angle);
            g.TranslateTransform(-m_X0, -m_Y0);

            // Speed-scale label ("R (m/s)"), bottom-left of the ring.
            Font axis = AxisFont();
            g.DrawString(string.Format("{0} (m/s)", m_TScale), axis, m_scaleBrush, m_X0 - R / 2, m_Y0 + R / 2);

            if (!ShowAxisLabels)
                return;

            // Computed in double before formatting; a zero vector shows no speed label.
            double speed = Math.Sqrt((double)m_vx * m_vx + (double)m_vy * m_vy);
            if (speed <= 0)
                return;

            string speedLabel = AxisLabelMath.FormatValue(speed, 2) + " m/s";
            if (g.MeasureString(speedLabel, axis).Width + 4 <= plot.Width)
                DrawLabel(g, speedLabel, axis, plot.Left + 2, plot.Top, false);
        }

        // Repaint
        private void TimeFrame_Paint(object sender, PaintEventArgs e)
        {
            // The bitmap is built lazily on the first paint; afterwards Paint only copies it.
            if (m_bitmap == null)
                Draw(ClientRectangle);

            if (m_bitmap != null)
                e.Graphics.DrawImage(m_bitmap, 0, 0);
        }

        /// <summary>
        /// Copies the cached bitmap onto another surface at the control's Left/Top, which are in
        /// its parent's coordinates.
        /// </summary>
        public void Draw(Graphics g, Rectangle rect)
        {
            if (m_bitmap != null)
                g.DrawImage(m_bitmap, Left, Top);
        }

        private void TimeFrame_Resize(object sender, EventArgs e)
        {
            // Rescales to the new plot size, which also redraws the bitmap, then requests a
            // repaint.
            UpdateScales();
            Invalidate();
        }

        private void TimeFrame_MouseDown(object sender, MouseEventArgs e)
        {
            // Stores the pressed point in data coordinates, so "Go to Time" later uses the time
            // under the right-click.
            m_position = FromScreen(e.Location);
            m_mode = 0;
            StartChange(sender, e);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                m_menu.Show(this, e.Location);
        }

        private void TimeFrame_FontSettings(object sender, EventArgs e)
        {
            FontDialog d = new FontDialog();
            d.Font = m_font;
            if (d.ShowDialog(this) == DialogResult.OK)
            {
                // UpdateScales remeasures the caption with the new font, may resize the control,
                // and redraws.
                m_font = d.Font;
                UpdateScales();
                Invalidate();
            }
        }

        private void TimeFrame_ToggleAxisLabels(object sender, EventArgs e)
        {
            // A menu item's Checked has already been flipped by CheckOnClick, so it is copied; any
            // other sender toggles the flag.
            ShowAxisLabels = sender is ToolStripMenuItem item ? item.Checked : !ShowAxisLabels;
            Draw(ClientRectangle);
            Invalidate();
        }

        private void TimeFrame_Hide(object sender, EventArgs e)
        {
            Visible = false;
        }

        private void TimeFrame_Settings(object sender, EventArgs e)
        {
            if (SettingTimeFrameClicked != null)
            {
                // Brings the parent form forward before the handlers run. sender stays the menu
                // item, whose Tag is this frame.
                if (ParentForm != null)
                    ParentForm.Select();
                SettingTimeFrameClicked(sender, e);
            }
        }

        private void TimeFrame_GotoTime(object sender, EventArgs e)
        {
            float position = m_position.X;

            if (GotoTimeClicked != null)
                GotoTimeClicked(position, e);
        }

        /// <summary>
        /// Releases the bitmap, the cached axis font and the private brushes and pens.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                    m_bitmap = null;
                }
                if (m_axisFont != null)
                {
                    m_axisFont.Dispose();
                    m_axisFont = null;
                }
                m_labelBrush.Dispose();
                m_backBrush.Dispose();
                m_scaleBrush.Dispose();
                m_axisPen.Dispose();
                m_gridPen.Dispose();
                m_nowPen.Dispose();
                m_zeroPen.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Begin and End are truncated to integers. Source identity depends on Type, and the cast
        /// must match the object stored in m_source. m_sourceid is updated as a side effect. ATM
        /// frames store m_atm under Source.Type.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            fo.WriteLine("Visible={0}", Visible);
            fo.WriteLine("ID={0}", m_id);
            fo.WriteLine("Name={0}", Name);

            IniWriter.WriteFont(fo, "Font", m_font);
            fo.WriteLine("Scale={0}", m_TScale);
            fo.WriteLine("Begin={0}", (int)Begin);
            fo.WriteLine("End={0}", (int)End);
            fo.WriteLine("FrameType={0}", (int)Type);
            fo.WriteLine("ShowAxisLabels={0}", ShowAxisLabels);
            fo.WriteLine("Size.Width={0}", m_size.Width);
            fo.WriteLine("Size.Height={0}", m_size.Height);
            if (m_source != null)
            {
                switch (Type)
                {
                    default: break;
                    case FrameType.FlowVector: break;
                    case FrameType.Harmonics: break;
                    case FrameType.TimeSeries:
                    case FrameType.OpenBCTS:
                        BoundaryGroupBase grp = (BoundaryGroupBase)m_source;
                        m_sourceid = grp.Index;
                        fo.WriteLine("Source.Index={0}", grp.Index);
                        fo.WriteLine("Source.Type={0}", (int)grp.Type);
                        break;

                    case FrameType.WindVector:
                        WindDataSeries rts = (WindDataSeries)m_source;
                        m_sourceid = rts.ID;
                        fo.WriteLine("Source.Index={0}", rts.ID);
                        fo.WriteLine("Source.Type={0}", (int)rts.Type);
                        break;

                    case FrameType.ATM:
                        AtmosphericDataSeries ads = (AtmosphericDataSeries)m_source;
                        m_sourceid = ads.ID;
                        fo.WriteLine("Source.Index={0}", ads.ID);
                        fo.WriteLine("Source.Type={0}", ATM);
                        break;
                }
            }
        }

        /// <summary>
        /// OpenBCTS frames always resolve to OpenBC. Otherwise the stored values 6, 7 and 8 map to
        /// OpenBC, WaterQuality and Sediment, and any other value is cast directly.
        /// </summary>
        public static BoundaryType ResolveSourceBoundaryType(FrameType frameType, int storedSourceType)
        {
            if (frameType == FrameType.OpenBCTS)
                return BoundaryType.OpenBC;
            switch (storedSourceType)
            {
                case 6: return BoundaryType.OpenBC;
                case 7: return BoundaryType.WaterQuality;
                case 8: return BoundaryType.Sediment;
                default: return (BoundaryType)storedSourceType;
            }
        }

        public override void WriteIniFile(IniFile fi, string Section, string Prefix = "")
        {
            // Index and ID both receive m_id. FrameType is written as a double and read back the
            // same way.
            fi.WriteString(Section, "Index", m_id);
            fi.WriteString(Section, "ID", m_id);
            fi.WriteString(Section, "Visible", Visible.ToString());
            fi.WriteString(Section, "Name", Name);

            IniFileExtensions.WriteFont(fi, Section, "Font", m_font);
            fi.WriteDouble(Section, "Scale", m_TScale);
            fi.WriteDouble(Section, "FrameType", (int)Type);
        }

        /// <summary>
        /// Restores fields without remeasuring or redrawing. The stored m_size stays until the next
        /// UpdateScales or Draw measures the caption. Missing Begin and End keep their current
        /// values. m_sourceid and m_sourcetype are kept as raw numbers, -1 when absent.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section, string Prefix = "")
        {
            m_id = fi.ReadString(Section, "ID", "");
            Name = fi.ReadString(Section, "Name", "");
            Visible = fi.ReadBoolean(Section, "Visible", false);

            m_font = IniFileExtensions.ReadFont(fi, Section, "Font");
            m_TScale = (float)fi.ReadDouble(Section, "Scale", 1);
            Begin = fi.ReadDouble(Section, "Begin", Begin);
            End = fi.ReadDouble(Section, "End", End);
            Type = (FrameType)(int)fi.ReadDouble(Section, "FrameType", 0);
            ShowAxisLabels = fi.ReadBoolean(Section, "ShowAxisLabels", true);

            m_sourceid = fi.ReadInteger(Section, "Source.Index", -1);
            m_sourcetype = fi.ReadInteger(Section, "Source.Type", -1);

            m_size.Width = (float)fi.ReadDouble(Section, "Size.Width", 0);
            m_size.Height = (float)fi.ReadDouble(Section, "Size.Height", 0);
        }
    }
}
