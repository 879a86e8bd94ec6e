/*
 * Draws a small plot inside a control: either one data series' curve over a time window centred on
 * the current time, or a compass showing a wind or flow vector. AssignData loads times and values
 * from a series, or from a boundary group's first cell (a generated tide curve, a constant, or
 * structure flow read from model output). CalculateDataRange then picks the samples near m_time
 * and their value range, UpdateScales turns that into pixel scales, and Draw renders into a cached
 * bitmap. Paint only copies that bitmap, so any change must run this chain first. Settings go to
 * and from INI sections.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Serialization;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Plots a time window or a vector compass for one source, keeping a pre-rendered bitmap that
    /// paint and external drawing copy.
    /// </summary>
    public class TimeFrame : EvralixControl
    {
        /// <summary>
        /// Raised from the "Go to Time" menu item; the sender is the clicked time as a boxed float,
        /// not this control.
        /// </summary>
        public event EventHandler<EventArgs> GotoTimeClicked;
        /// <summary>
        /// Raised from the "Settings" menu item; the sender is that menu item, whose Tag holds this
        /// frame.
        /// </summary>
        public event EventHandler<EventArgs> SettingTimeFrameClicked;

        /// <summary>
        /// Pen for the data curve and the vector arrow. Draw rebuilds it from its colour and width
        /// on every render.
        /// </summary>
        public Pen LineStyle = new Pen(Color.DarkRed, 2);
        public Pen Border = new Pen(Color.Black, 1);
        public bool IsNewlyCreated = true;
        public bool IsShowBorder = true;

        public FrameType Type;

        /// <summary>
        /// Time the plot window is centred on. ToScreen, ToScreenTS and FromScreen map this time to
        /// the horizontal centre m_X0.
        /// </summary>
        protected double m_time;
        /// <summary>
        /// Data coordinates of the last mouse press, from FromScreen. Its X is the time that "Go to
        /// Time" reports.
        /// </summary>
        protected PointF m_position;
        /// <summary>
        /// Pixel size of the title text m_id in m_font. It is re-measured whenever the text or font
        /// changes and on each Draw, and it sets the room left for the plot.
        /// </summary>
        protected SizeF m_size;
        /// <summary>
        /// Value range of the samples inside the current window, as set by CalculateDataRange. It
        /// maps values to the plot's vertical extent.
        /// </summary>
        protected double m_min;
        protected double m_max;
        public string m_id = "";
        protected Font m_font = new Font(StringConstants.FontName, 10);

        protected int m_margin = 4;

        /// <summary>
        /// For vector frames, the same value is the speed drawn at the compass rim and printed in
        /// the "(m/s)" label.
        /// </summary>
        protected float m_TScale = 1;	// Time period to be plotted in seconds
        /// <summary>
        /// Pixels per data unit, set by UpdateScales. For curves, m_YScale is negative so larger
        /// values are drawn higher.
        /// </summary>
        protected float m_XScale = 1;
        protected float m_YScale = 1;
        /// <summary>
        /// First and last sample indices inside the window around m_time, as set by
        /// FindTimeIndices.
        /// </summary>
        protected int m_beginidx = 0;
        protected int m_endidx = 0;
        /// <summary>
        /// Time of the first and last loaded sample, reset by AssignData and used by UpdateTime to
        /// decide whether to interpolate the wind vector.
        /// </summary>
        protected double m_begin = 0;
        protected double m_end = 0;

        protected float m_X0;	// Position of center of plot region
        protected float m_Y0;

        protected float m_vx = 0;      // vector x-component
        protected float m_vy = 0;      // vector y-component

        /// <summary>
        /// Sample times, with m_YVal indexed as [sample, column] on the same sample index.
        /// </summary>
        protected double[] m_XVal;
        protected float[,] m_YVal;

        protected EFDC_DataSeries m_series;
        protected Model m_model;

        protected float m_angle;            //ArcView's theme rotation

        /// <summary>
        /// Column of an atmospheric series to plot; GetYValue and the ATM drawing branch index
        /// m_YVal with it.
        /// </summary>
        protected int m_atm = -1;

        /// <summary>
        /// Last rendering from Draw. Both Paint and Draw(Graphics, Rectangle) copy it as is.
        /// </summary>
        protected Bitmap m_bitmap;
        public TimeFrame(Model model, float angle = 0)
        {
            Name = "Time Frame";
            // The initial size is chosen from Type as it stands when the constructor runs.
            switch (Type)
            {
                case FrameType.WindVector:
                    Width = 100;
                    Height = 120;
                    break;
                default:
                    Width = 120;
                    Height = 80;
                    break;
            }

            m_model = model;
            m_angle = angle;

            m_menu = new ContextMenuStrip();
            m_menu.Items.Add("Go to Time", null, TimeFrame_GotoTime);
            m_menu.Items.Add("Hide", null, TimeFrame_Hide);
            m_menu.Items.Add("Font settings", null, TimeFrame_FontSettings);
            // Tag lets the SettingTimeFrameClicked handler, which gets this menu item as sender,
            // reach the frame.
            ToolStripMenuItem tssettings = new ToolStripMenuItem("Settings", null, TimeFrame_Settings);
            tssettings.Tag = this;
            m_menu.Items.Add(tssettings);

            Paint += new PaintEventHandler(TimeFrame_Paint);
            Resize += new EventHandler(TimeFrame_Resize);
            MouseDown += new MouseEventHandler(TimeFrame_MouseDown);

            // Move and release go to DoingChange and EndChange. TimeFrame_MouseDown starts the
            // sequence with StartChange.
            MouseMove += DoingChange;
            MouseUp += EndChange;
        }
        public string ID
        {
            get { return m_id; }
            set
            {
                if (m_id != value)
                {
                    m_id = value;
                    // The title's size feeds the plot layout, so it is re-measured as soon as the
                    // text changes.
                    m_size = TextRenderer.MeasureText(m_id, m_font);
                }
            }
        }
        public float Angle
        {
            set { m_angle = value; }
        }
        public Font Font
        {
            get { return m_font; }
            set
            {
                if (m_font != value)
                {
                    m_font = value;
                    m_size = TextRenderer.MeasureText(m_id, m_font);
                    // If the title is taller than half the control, the control grows by the
                    // title's height. For example, Height 80 with a 45-pixel title becomes 125.
                    if (m_size.Height > this.Height / 2)
                    {
                        // The resize handler is detached while Height changes so that UpdateScales
                        // and Invalidate don't run partway through, then it is reattached.
                        this.Resize -= new EventHandler(TimeFrame_Resize);
                        this.Height += (int)m_size.Height;

                        this.Resize += new EventHandler(TimeFrame_Resize);
                    }
                }
            }
        }
        public float TScale
        {
            get { return m_TScale; }
            set
            {
                if (m_TScale != value)
                {
                    m_TScale = value;
                    // Zero or negative scales would give infinite or flipped pixel scales, so they
                    // are replaced by 1 before the scales are rebuilt.
                    if (m_TScale <= 0)
                        m_TScale = 1;

                    UpdateScales();
                }
            }
        }
        public int ATM
        {
            get { return m_atm; }
            set { m_atm = value; }
        }
        public PointF Position
        {
            get { return m_position; }
        }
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
        public double Time
        {
            get { return m_time; }
            set
            {
                // Only a real change triggers UpdateTime, which recomputes the range and redraws.
                if (m_time != value)
                {
                    UpdateTime(value);
                }
            }
        }
        /// <summary>
        /// Maps data to pixels with time m_time at m_X0 and m_min at y = 0. Because m_YScale is
        /// negative, larger values get negative y.
        /// </summary>
        public PointF ToScreen(float x, float y)
        {
            float X0 = m_X0 + (float)(-m_time * m_XScale);
            float Y0 = 0;

            float xx = x * m_XScale + X0;
            float yy = (float)((y - m_min) * m_YScale) + Y0; // from top is negative (- sign add here)
            return new PointF(xx, yy);
        }
        /// <summary>
        /// Maps data to pixels inside the plot region, with m_min on the region's bottom edge. For
        /// example, with ClientSize.Height 80, m_margin 4 and a 16-pixel title: offsetY = 80 - 6 -
        /// 16 = 58, Draw sets m_Y0 = 4 + 29 = 33, so Y0 = 62. A value of m_min lands at y 62, and
        /// m_max lands at 62 plus the negative scaled span.
        /// </summary>
        public PointF ToScreenTS(float x, float y)
        {
            // shift upward
            float offsetY = this.ClientSize.Height - 3 * m_margin / 2 - m_size.Height; // plot region
            float X0 = m_X0 + (float)(-m_time * m_XScale);
            float Y0 = m_Y0 + offsetY / 2;

            if (Type == FrameType.OpenBCTS)
            {
                X0 = m_X0 + (float)(-m_time * m_XScale);
            }
            else if (Type == FrameType.TimeSeries)
            {
                X0 = m_X0 + (float)(-m_time * m_XScale);
            }

            float xx = x * m_XScale + X0;
            float yy = (float)((y - m_min) * m_YScale) + Y0; // from top is negative (- sign add here)
            return new PointF(xx, yy);
        }
        /// <summary>
        /// Inverse of the horizontal mapping, which turns a pixel back into a time. Vertically, the
        /// midpoint of m_min and m_max is placed at m_Y0.
        /// </summary>
        public PointF FromScreen(Point pt)
        {
            float X0 = m_X0 + (float)(-m_time * m_XScale);
            float Y0 = m_Y0 + (float)(-0.5 * (m_min + m_max) * m_YScale);

            float xx = (pt.X - X0) / m_XScale;
            float yy = (pt.Y - Y0) / m_YScale;
            return new PointF(xx, yy);
        }
        /// <summary>
        /// Fills m_XVal and m_YVal, first from a boundary group source when there is one, then from
        /// series if nothing was loaded. On success it resets Begin, End and Time to the data's
        /// span and recomputes the range, which also redraws.
        /// </summary>
        public void AssignData(EFDC_DataSeries series)
        {
            m_XVal = null;
            m_YVal = null;

            m_series = series;
            double z0 = 0;

            // Only the first cell of the group decides which data is shown.
            if (this.Source is BoundaryGroup)
            {
                BoundaryGroup bg = (BoundaryGroup)this.Source;
                if (bg.Cells != null && bg.Cells.Count > 0)
                {
                    if (bg.Cells[0] is BcLevelCell)
                    {
                        BcLevelCell bc = (BcLevelCell)bg.Cells[0];
                        // NPFOR is a 1-based index into m_model.HARSER, so only values from 1 to
                        // m_model.NPFOR are used to generate a tide curve.
                        if (bc.NPFOR > 0 && bc.NPFOR <= m_model.NPFOR)
                        {
                            // generate values along tide begin and end time
                            double tbegin = Double.MaxValue;
                            double tend = Double.MinValue;

                            double dT = m_model.Timing.TEND - m_model.Timing.TBEGIN;
                            double PSERoffset = 0;  // T2 - T - dT

                            // The span starts as the model run, then widens to cover the first and
                            // last time of every PSER series.
                            tbegin = m_model.Timing.TBEGIN - PSERoffset;
                            tend = m_model.Timing.TEND - PSERoffset;

                            for (int i = 0; i < m_model.NPSER; i++)
                            {
                                tbegin = Math.Min(tbegin, m_model.PSER[i].Times[0]);
                                tend = Math.Max(tend, m_model.PSER[i].Times[m_model.PSER[i].Times.Length - 1]);
                            }

                            HarmonicDataSeries harmonic = m_model.HARSER[bc.NPFOR - 1];
                            double tLen = tend - tbegin;
                            int interlevel;
                            // The step is 3600 / interlevel seconds, which is 150 for spans over
                            // 50 and 75 otherwise.
                            if (tLen > 50)
                            {
                                interlevel = 24;
                            }
                            else
                            {
                                interlevel = 48;
                            }
                            double tstep = 3600.0 / interlevel;

                            if (tstep < 0.0001 || tLen <= 0)
                            {
                                DialogService.Show(Constants.CanNotGenerateTideSeries);
                                return;
                            }

                            // Number of steps across the span. For example, tLen 3000 with tstep
                            // 150 gives 21. That is under 100, so it becomes 200 steps of 15 each,
                            // giving 201 samples from tbegin to tend.
                            int count = (int)(tLen / tstep) + 1;

                            // More than Utilities.MILLION samples is refused with a message, and
                            // the arrays stay null.
                            if (count > Utilities.MILLION)
                            {
                                DialogService.Show(Constants.TooManyPointForGeneratingTideSeries);
                                return;
                            }
                            else if (count < 100) //To make sure a somewhat smooth graph for tide series
                            {
                                count = 200;
                                tstep = tLen / count;
                            }

                            // count steps need count + 1 samples so that both ends are included.
                            m_XVal = new double[count + 1];
                            m_YVal = new float[count + 1, 1];

                            for (int i = 0; i <= count; i++)
                            {
                                double t = tbegin + i * tstep;
                                // Floating-point stepping can overshoot, so the last sample is
                                // clamped to tend.
                                if (t > tend)
                                    t = tend;

                                m_XVal[i] = t;

                                // Each sample is the boundary head the harmonic series gives at
                                // time t.
                                m_YVal[i, 0] = (float)EVRALIX.EFDC.BoundaryLayer.Get_CurBCHead(m_model, null, harmonic, t);
                            }

                            int ipos = 0;
                            // Walks the same times by repeated addition, writing into the same
                            // slots, with ipos counting the samples written and never passing
                            // count.
                            for (double t = tbegin; t <= tend; t += tstep)
                            {
                                if (ipos > count)
                                {
                                    break;
                                }

                                m_XVal[ipos] = t;

                                m_YVal[ipos, 0] = (float)EVRALIX.EFDC.BoundaryLayer.Get_CurBCHead(m_model, null, harmonic, t);

                                ipos++;
                            }
                            // If no sample was written, the user is told and the range is left
                            // unchanged.
                            if (ipos < 1)    // no new tide series generated
                            {
                                DialogService.Show("There is no time series data to plot!", "Plotting " + harmonic.Name);
                                return;
                            }

                        }
                        else if (series == null)
                        {
                            SetConst(0);
                        }
                    }
                    else if (bg.Cells[0] is BcFlowCell)
                    {
                        BcFlowCell bc = (BcFlowCell)bg.Cells[0];
                        // Without a series, flow, withdrawal/return and jet-plume cells show their
                        // constant rate as a flat line over the model run.
                        if (series == null)
                        {
                            SetConst((float)bc.QSSE);
                        }
                    }
                    else if (bg.Cells[0] is BcWRCell)
                    {
                        BcWRCell bc = (BcWRCell)bg.Cells[0];
                        if (series == null)
                        {
                            SetConst((float)bc.QWRE);
                        }
                    }
                    else if (bg.Cells[0] is BcJetPlumeCell)
                    {
                        BcJetPlumeCell bc = (BcJetPlumeCell)bg.Cells[0];
                        if (series == null)
                        {
                            SetConst((float)bc.QQJP);
                        }
                    }
                    else if (bg.Cells[0] is BcStructCell)
                    {
                        BcStructCell bc = (BcStructCell)bg.Cells[0];
                        // Structure flow comes from the model's boundary output, read only when
                        // that output is ready. The file is opened just for this read, using the
                        // group's 1-based PrimaryId as a 0-based index.
                        if (m_model.Results.IsOutputBcReady)
                        {
                            m_model.Results.OutputBC.Open();
                            m_model.Results.OutputBC.ReadHydStrFlow(bg.PrimaryId - 1, ref m_XVal, ref m_YVal);
                            m_model.Results.OutputBC.Close();
                        }
                    }
                }
            }

            if (series != null)
            {
                // Data loaded from the boundary cell takes precedence, and the series is used only
                // when nothing was loaded above.
                if (m_XVal == null || m_YVal == null)
                {
                    this.Data = series;

                    m_XVal = series.Times;
                    m_YVal = series.Values;
                }
            }

            // Nothing to plot, so the previous range and time are kept.
            if (m_XVal == null || m_YVal == null)
                return;

            // Reset begin/end range, and time
            m_begin = m_XVal[0];
            m_end = m_XVal[m_XVal.Length - 1];
            m_time = m_begin;

            CalculateDataRange();
        }
        /// <summary>
        /// Reduces one sample row to the value plotted. An atmospheric series uses column m_atm, a
        /// wind series uses column 0, a flow series uses the sum of all columns, and anything else
        /// uses their mean. For example, a row of 1, 2, 3 gives 6 for flow and 2 otherwise.
        /// </summary>
        private float GetYValue(int j)
        {
            int nColumns = 0;
            float value = 0;
            if (m_series is AtmosphericDataSeries)
            {
                value = m_YVal[j, m_atm];
            }
            else if (m_series is WindDataSeries)
            {
                value = m_YVal[j, 0];
            }
            else if (m_series is FlowDataSeries)  // all three columns
            {
                nColumns = m_YVal.GetLength(1);
                value = 0;
                for (int i = 0; i < nColumns; i++)
                {
                    value += m_YVal[j, i];
                }
            }
            else    // take average -- wse series is a special case
            {
                nColumns = m_YVal.GetLength(1);
                value = 0;
                for (int i = 0; i < nColumns; i++)
                {
                    value += m_YVal[j, i];
                }
                value /= nColumns;
            }
            return value;
        }
        /// <summary>
        /// Finds the window indices around m_time, then the min and max of the values in the time
        /// range, and rebuilds the scales, which also redraws.
        /// </summary>
        public void CalculateDataRange()
        {
            if (m_XVal == null || m_YVal == null)
                return;

            float value;
            int msize = m_XVal.Length;
            int nColumns = m_YVal.GetLength(1);

            m_min = Double.MaxValue;
            m_max = Double.MinValue;

            FindTimeIndices(m_XVal, m_TScale, out m_beginidx, out m_endidx);

            double dT = m_model.Timing.TEND - m_model.Timing.TBEGIN;

            // Half of the window. For most frames the range covers the whole model run widened by
            // this half-window on each side.
            double d = m_TScale / 2;

            double t0 = m_model.Timing.TBEGIN - d;
            double t1 = m_model.Timing.TEND + d;

            // Open-boundary plots take their range from the visible window only: around m_time
            // once results exist, otherwise around the run's start.
            if (Type == FrameType.OpenBCTS)
            {
                if (m_model.Results.Times         != null &&
                    m_model.Results.Times.Length  >  0)
                {
                    t0 = m_time - d;
                    t1 = m_time + d;
                }
                else
                {
                    t0 = m_model.Timing.TBEGIN - d;
                    t1 = m_model.Timing.TBEGIN + d;
                }

            }

            for (int i = 0; i < msize; i++)
            {
                // A sample counts if it lies in [t0, t1], or if it is the last sample before t0
                // whose successor reaches t0, so a segment crossing the window's start still
                // affects the range.
                bool b1 = (m_XVal[i] >= t0 && m_XVal[i] <= t1) || ((i < msize - 1) && (m_XVal[i] <= t0 && m_XVal[i + 1] >= t0));
                if (b1)
                {
                    value = GetYValue(i);

                    if (m_min > value)
                        m_min = value;
                    if (m_max < value)
                        m_max = value;
                }
            }

            // A flat range is widened by half its magnitude on each side, so 10..10 becomes 5..15.
            // A flat range at 0 stays 0..0, and UpdateScales then uses a scale of -1.
            if (m_max - m_min == 0)
            {
                double h2 = Math.Abs(m_min);
                m_min -= h2 / 2;
                m_max += h2 / 2;
            }

            UpdateScales();
        }
        /// <summary>
        /// Replaces the data with a two-sample flat line from the model's TBEGIN to TEND. The
        /// TimeSeries drawing recognises this shape and draws it with DrawConstant.
        /// </summary>
        public void SetConst(float value)
        {
            m_XVal = new double[2];
            m_YVal = new float[2, 1];

            m_XVal[0] = m_model.Timing.TBEGIN;
            m_XVal[1] = m_model.Timing.TEND;

            m_YVal[0, 0] = value;
            m_YVal[1, 0] = value;
        }
        /// <summary>
        /// Recomputes the pixel scales from the control's size, m_TScale and the value range, then
        /// redraws the bitmap. The control may grow to fit the title or the vector label.
        /// </summary>
        public void UpdateScales()
        {
            // The control is widened to fit the title plus margins, with the resize handler
            // detached so this doesn't recurse.
            if (this.Width < m_size.Width)
            {
                this.Resize -= new EventHandler(TimeFrame_Resize);
                this.Width = (int)m_size.Width + 2 * m_margin;
                this.Resize += new EventHandler(TimeFrame_Resize);
            }

            float view_width = this.ClientSize.Width - 2 * m_margin;
            float view_height = this.ClientSize.Height - 3 * m_margin - m_size.Height; // plot region

            m_X0 = m_margin + view_width / 2;
            m_Y0 = m_margin + view_height / 2;


            switch (Type)
            {
                case FrameType.WindVector:
                    string str = string.Format("{0} (m/s)", m_TScale);
                    Font font = new Font(m_font.Name, 8, FontStyle.Regular);
                    SizeF size = TextRenderer.MeasureText(str, font);
                    // dl is the compass radius, half the shorter plot side. If the speed label is
                    // wider than that, the control is resized so the radius equals the label
                    // width. For example, a 50-pixel label gives Width 108.
                    float dl = view_width < view_height ? view_width / 2 : view_height / 2;
                    if (size.Width > dl)
                    {
                        Resize -= new EventHandler(TimeFrame_Resize);
                        Width = (int)size.Width * 2 + 2 * m_margin;
                        Height = (int)(size.Width * 2 + 3 * m_margin + m_size.Height);

                        Resize += new EventHandler(TimeFrame_Resize);
                    }
                    break;

                case FrameType.ATM:
                    break;
            }

            // For vectors, both axes share the smaller scale so circles stay round and a speed of
            // m_TScale reaches the rim. For example, a 100x80 view with m_TScale 5 gives 10 and 8,
            // both become 8, and speed 5 draws 40 px.
            if (this.Data is WindDataSeries || Type == FrameType.FlowVector)
            {
                m_XScale = view_width / (2 * m_TScale);
                m_YScale = view_height / (2 * m_TScale);
                if (m_XScale < m_YScale)
                    m_YScale = m_XScale;
                else
                    m_XScale = m_YScale;
            }
            else
            {
                // Curves: m_TScale time units span the full width, and the value range fills the
                // height, inverted so higher values go up.
                m_XScale = view_width / m_TScale;
                m_YScale = m_max > m_min ? -view_height / (float)(m_max - m_min) : -1;
            }

            Draw(this.ClientRectangle);
        }
        /// <summary>
        /// Moves the window to time, recomputes the range, and for wind data within [Begin, End]
        /// takes the interpolated vector components. Outside that span, or for other data, the
        /// vector stays at zero. It then redraws and invalidates so Paint shows the new bitmap.
        /// </summary>
        public void UpdateTime(double time)
        {
            m_time = time;
            CalculateDataRange();

            m_vx = 0; m_vy = 0;
            if (this.Data is WindDataSeries && time >= m_begin && time <= m_end)
            {
                double[] v = ((WindDataSeries)this.Data).Interpolate(m_time, 0);
                if (v != null)
                {
                    m_vx = (float)v[0];
                    m_vy = (float)v[1];
                }
            }

            Draw(this.ClientRectangle);
            Invalidate();
        }
        /// <summary>
        /// Narrows [0, last] to the samples around m_time ± half the scale. For example, with times
        /// 0, 100, 200, 300, 400, m_time 250 and scale 100, the window 200..300 gives indices 2 and
        /// 3.
        /// </summary>
        private void FindTimeIndices(double[] times, float m_TScale, out int idxBegin, out int idxEnd)
        {
            int size = times.Length;

            idxBegin = 0;
            idxEnd = size - 1;

            double dT = m_model.Timing.TEND - m_model.Timing.TBEGIN;

            double d = m_TScale / 2;

            while (idxBegin < idxEnd && times[idxBegin] < m_time - d)
            {
                // idxBegin only advances while the next sample is still before the window's end,
                // so it stops at the last sample at or before the window's start.
                if (times[idxBegin + 1] < m_time + d)	// with in tolerence, shift indices to fit data around current time
                    idxBegin++;
                else
                    break;
            }

            while (idxEnd > idxBegin && times[idxEnd] > m_time + d)
            {
                // idxEnd stops one past idxBegin, so when there are two or more samples, at least
                // two stay in the range.
                if (idxEnd - 1 > idxBegin)
                    idxEnd--;
                else
                    break;
            }
        }
        /// <summary>
        /// Renders the frame into a new bitmap of rect's size: white background, then a curve or
        /// compass by Type, then the title and an optional border. When the control is hidden, the
        /// old bitmap is kept.
        /// </summary>
        public void Draw(Rectangle rect)
        {
            if (!this.Visible)
                return;

            m_bitmap?.Dispose();
            m_bitmap = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            Graphics g = Graphics.FromImage(m_bitmap);

            m_size = TextRenderer.MeasureText(m_id, m_font);

            // Shrinking by one pixel keeps the border's right and bottom edges inside the bitmap,
            // since DrawRectangle draws at x + width.
            rect.Width--;
            rect.Height--;

            Pen mainline = new Pen(Color.Black, 2);

            float view_width = this.ClientSize.Width - 2 * m_margin;
            float view_height = this.ClientSize.Height - 3 * m_margin / 2 - m_size.Height; // plot region

            float value = 0;
            m_X0 = m_margin + view_width / 2;
            m_Y0 = m_margin + view_height / 2;

            m_X0 += rect.Left;
            m_Y0 += rect.Top;

            LineStyle = new Pen(LineStyle.Color, LineStyle.Width);

            Brush aBrush = new SolidBrush(Color.White);
            g.FillRectangle(aBrush, rect);
            switch (Type)
            {
                case FrameType.ATM:
                    AtmosphericDataSeries atmosphericDataSeries = (AtmosphericDataSeries)this.Data;
                    // Without atmospheric data, it returns before the title and border are drawn,
                    // leaving only the white fill.
                    if (atmosphericDataSeries == null)
                    {
                        g.Dispose();
                        return;
                    }

                    PointF pt2 = ToScreenTS((float)m_time, 0);

                    // draw grid lines & title
                    g.DrawLine(mainline, m_margin, m_margin + rect.Top, m_margin, rect.Top + view_height);	// time axis
                    g.DrawLine(mainline, m_margin, view_height, m_margin + view_width, view_height);	// value axis

                    mainline = new Pen(Color.Gray, 1);
                    g.DrawLine(mainline, m_X0, m_margin + rect.Top, m_X0, rect.Top + view_height);		// current time (center)

                    // The curve starts at the first window sample, clamped to the top-left of the
                    // frame. Each later point is clamped to the right and bottom edges.
                    PointF pt1 = ToScreenTS((float)atmosphericDataSeries.Times[m_beginidx], (float)atmosphericDataSeries.Values[m_beginidx, m_atm]);

                    if (pt1.X < rect.Left)
                        pt1.X = rect.Left;

                    if (pt1.Y < rect.Top)
                        pt1.Y = rect.Top;

                    for (int i = m_beginidx + 1; i <= m_endidx; i++)
                    {
                        value = m_YVal[i, m_atm];
                        // NaN samples are skipped without moving pt1, so the line bridges over the
                        // gap.
                        if (!float.IsNaN(value) && !float.IsNaN(pt2.Y))
                        {
                            pt2 = ToScreenTS((float)m_XVal[i], value);

                            if (pt2.X > (rect.Left + rect.Width))
                                pt2.X = (rect.Left + rect.Width);
                            if (pt2.Y > (rect.Top + rect.Height))
                                pt2.Y = (rect.Top + rect.Height);

                            g.DrawLine(LineStyle, pt1, pt2);
                            pt1 = pt2;
                        }
                    }
                    break;

                case FrameType.OpenBCTS:
                    if (m_XVal == null || m_YVal == null)
                        break;

                    pt2 = ToScreenTS((float)m_time, 0);

                    // draw grid lines & title
                    g.DrawLine(mainline, m_X0, m_margin + rect.Top, m_X0, m_margin + view_height + rect.Top);		// time axis
                    g.DrawLine(mainline, m_margin + rect.Left, m_Y0, m_margin + view_width + rect.Left, m_Y0);	// value axis

                    pt1 = ToScreenTS((float)m_XVal[m_beginidx], GetYValue(m_beginidx));

                    if (pt1.X < rect.Left)
                        pt1.X = rect.Left;

                    if (pt1.Y < rect.Top)
                        pt1.Y = rect.Top;

                    for (int i = m_beginidx + 1; i <= m_endidx; i++)
                    {
                        value = GetYValue(i);
                        if (!float.IsNaN(value) && !float.IsNaN(pt1.Y))
                        {
                            pt2 = ToScreenTS((float)m_XVal[i], value);

                            if (pt2.X > (rect.Left + rect.Width))
                                pt2.X = (rect.Left + rect.Width);
                            if (pt2.Y > (rect.Top + rect.Height))
                                pt2.Y = (rect.Top + rect.Height);
                            g.DrawLine(LineStyle, pt1, pt2);
                            pt1 = pt2;
                        }
                    }
                    break;

                case FrameType.TimeSeries:
                    if (m_XVal == null || m_YVal == null)
                        break;

                    PointF pt = ToScreenTS((float)m_time, 0);

                    // draw grid lines & title
                    g.DrawLine(mainline, m_X0 - view_width / 2, m_margin + rect.Top, m_X0 - view_width / 2, m_margin + view_height + rect.Top);		// time axis
                    g.DrawLine(mainline, m_margin + rect.Left, m_margin + view_height + rect.Top, m_margin + view_width + rect.Left, m_margin + view_height + rect.Top);	// value axis

                    mainline = new Pen(Color.Gray, 1);
                    g.DrawLine(mainline, m_X0, m_margin + rect.Top, m_X0, view_height + rect.Top);		// current time (center)

                    pt1 = ToScreenTS((float)m_XVal[m_beginidx], GetYValue(m_beginidx));

                    if (pt1.X < rect.Left)
                        pt1.X = rect.Left;

                    if (pt1.Y < rect.Top)
                        pt1.Y = rect.Top;

                    bool bIsSlopeZero = false;
                    // Two samples with equal first-column values is the shape SetConst produces.
                    if (m_XVal?.Length == 2 && m_YVal != null && m_YVal.GetLength(0) > 1 && m_YVal.GetLength(1) > 0)
                    {
                        if (m_YVal[0, 0] == m_YVal[1, 0])
                        {
                            bIsSlopeZero = true;
                        }
                    }

                    if (bIsSlopeZero)
                    {
                        // The window indices can collapse onto the second sample of a two-sample
                        // line, and then the windowed loop would draw nothing. DrawConstant walks
                        // every sample instead.
                        DrawConstant(rect, g);
                    }
                    else
                    {
                        for (int i = m_beginidx + 1; i <= m_endidx; i++)
                        {
                            value = GetYValue(i);
                            if (!float.IsNaN(value) && !float.IsNaN(pt1.Y))
                            {
                                pt2 = ToScreenTS((float)m_XVal[i], value);

                                if (pt2.X > (rect.Left + rect.Width))
                                    pt2.X = (rect.Left + rect.Width);
                                if (pt2.Y > (rect.Top + rect.Height))
                                    pt2.Y = (rect.Top + rect.Height);

                                g.DrawLine(LineStyle, pt1, pt2);
                                pt1 = pt2;
                            }
                        }
                    }

                    break;

                case FrameType.WindVector:
                case FrameType.FlowVector:
                    // Compass radius, the same one UpdateScales uses, so a speed of m_TScale
                    // reaches the rim.
                    float d = view_width < view_height ? view_width / 2 : view_height / 2;
                    float vx = m_XScale * m_vx;
                    float vy = m_YScale * m_vy;

                    // Drawing happens around the plot centre, rotated by the theme angle, so the
                    // crosshair and the "N" label follow the map's rotation.
                    g.TranslateTransform(m_X0, m_Y0);
                    g.RotateTransform(m_angle);
                    g.DrawEllipse(mainline, -d, -d, 2 * d, 2 * d);

                    PointF o = new PointF(0, 0);
                    PointF[] axis = new PointF[]{
                        new PointF(0, -d),
                        new PointF(0, +d),
                        new PointF(-d, 0),
                        new PointF(+d, 0)
                    };

                    Pen g1 = new Pen(Color.Gray, 1);
                    g.DrawLine(g1, axis[0], axis[1]);
                    g.DrawLine(g1, axis[2], axis[3]);

                    // The y component is negated because screen y grows downward.
                    CustomDraw.DrawVector(g, LineStyle, 0, 0, vx, -vy, 0f, 0.25F, 0.05F, false);
                    Font font = new Font(m_font.Name, 10, FontStyle.Bold);
                    g.DrawString("N", font, Brushes.Black, axis[0].X, axis[0].Y);

                    font = new Font(m_font.Name, 8, FontStyle.Regular);
                    // The transforms are undone in reverse order so the speed label is drawn
                    // unrotated below and left of the centre.
                    g.RotateTransform(-m_angle);
                    g.TranslateTransform(-m_X0, -m_Y0);
                    g.DrawString(string.Format("{0} (m/s)", m_TScale), font, Brushes.DarkRed, m_X0 - d / 2, m_Y0 + d / 2);
                    break;
            }

            // The title is centred horizontally on the plot centre, just above the bottom margin.
            g.DrawString(m_id, m_font, Brushes.Black, (m_X0 - m_size.Width / 2), (rect.Height - m_size.Height - m_margin / 2 + rect.Top));

            if (IsShowBorder)
            {
                g.DrawRectangle(Border, rect);
            }
            g.Dispose();
        }

        /// <summary>
        /// Draws a line through every sample rather than the windowed indices, starting from the
        /// first window point clamped to the frame's top-left.
        /// </summary>
        private void DrawConstant(Rectangle rect, Graphics g)
        {
            PointF pt1 = ToScreenTS((float)m_XVal[m_beginidx], GetYValue(m_beginidx));

            if (pt1.X < rect.Left)
                pt1.X = rect.Left;

            if (pt1.Y < rect.Top)
                pt1.Y = rect.Top;

            for (int i = 0; i < m_XVal.Length; i++)
            {
                float value = GetYValue(i);
                if (!float.IsNaN(value) && !float.IsNaN(pt1.Y))
                {
                    PointF pt2 = ToScreenTS((float)m_XVal[i], value);

                    if (pt2.X > (rect.Left + rect.Width))
                        pt2.X = (rect.Left + rect.Width);
                    if (pt2.Y > (rect.Top + rect.Height))
                        pt2.Y = (rect.Top + rect.Height);

                    g.DrawLine(LineStyle, pt1, pt2);
                    pt1 = pt2;
                }
            }
        }

        /// <summary>
        /// Only copies the cached bitmap, so Draw must have run at least once, which UpdateScales
        /// or UpdateTime does.
        /// </summary>
        private void TimeFrame_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.DrawImage(m_bitmap, 0, 0);
        }
        /// <summary>
        /// Copies the cached bitmap onto another surface at this control's Left and Top, in the
        /// parent's coordinates.
        /// </summary>
        public void Draw(Graphics g, Rectangle rect)
        {
            g.DrawImage(m_bitmap, this.Left, this.Top);
        }
        /// <summary>
        /// A new size changes the plot region, so the scales are rebuilt and the bitmap redrawn.
        /// </summary>
        private void TimeFrame_Resize(object sender, EventArgs e)
        {
            UpdateScales();
            Invalidate();
        }
        private void TimeFrame_MouseDown(object sender, MouseEventArgs e)
        {
            // Stored in data coordinates so "Go to Time" can report the time under the click.
            m_position = FromScreen(e.Location);
            m_mode = 0;

            StartChange(sender, e);

            if (e.Button == MouseButtons.Right)
            {
                m_menu.Show(this, e.Location);
            }

        }
        private void TimeFrame_FontSettings(object sender, EventArgs e)
        {
            FontDialog fontdialog = new FontDialog();
            fontdialog.Font = m_font;
            if (fontdialog.ShowDialog(this) == DialogResult.OK)
            {
                // The font field is set directly, without the Font setter's height growth.
                // UpdateScales and Draw re-measure the title.
                m_font = fontdialog.Font;
                UpdateScales();
                Invalidate();
            }
        }
        private void TimeFrame_Hide(object sender, EventArgs e)
        {
            Visible = false;
        }
        private void TimeFrame_Settings(object sender, EventArgs e)
        {
            if (SettingTimeFrameClicked != null)
            {
                // The parent form is selected before the handler runs.
                if (ParentForm != null)
                    ParentForm.Select();
                SettingTimeFrameClicked(sender, e);
            }
        }
        private void TimeFrame_GotoTime(object sender, EventArgs e)
        {
            // The time under the last mouse press is passed as the sender.
            float x = m_position.X;
            if (GotoTimeClicked != null)
            {
                GotoTimeClicked(x, e);
            }
        }
        /// <summary>
        /// Writes this frame as a key=value section. Begin and End are truncated to whole numbers,
        /// and the frame type is written as its integer value.
        /// </summary>
        public override void WriteIniFile(System.IO.StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);

            fo.WriteLine("Visible={0}", this.Visible);
            fo.WriteLine("ID={0}", m_id);
            fo.WriteLine("Name={0}", this.Name);
            IniWriter.WriteFont(fo, "Font", m_font);
            fo.WriteLine("Scale={0}", m_TScale);
            fo.WriteLine("Begin={0}", (int)this.Begin);
            fo.WriteLine("End={0}", (int)this.End);
            fo.WriteLine("FrameType={0}", (int)this.Type);

            fo.WriteLine("Size.Width={0}", m_size.Width);
            fo.WriteLine("Size.Height={0}", m_size.Height);

            // The source is cast according to Type, and its ID is also kept in m_sourceid. For ATM
            // frames, Source.Type holds the plotted column rather than a type. Other frame types
            // write no source keys.
            if (this.m_source != null)
            {
                switch (this.Type)
                {
                    case FrameType.TimeSeries:
                    case FrameType.OpenBCTS:
                        BoundaryGroup bg = (BoundaryGroup)m_source;
                        this.m_sourceid = bg.ID;
                        fo.WriteLine("Source.Index={0}", bg.ID);
                        fo.WriteLine("Source.Type={0}", (int)bg.Type);
                        break;

                    case FrameType.WindVector:
                        WindDataSeries wind = (WindDataSeries)m_source;
                        this.m_sourceid = wind.ID;
                        fo.WriteLine("Source.Index={0}", wind.ID);
                        fo.WriteLine("Source.Type={0}", (int)wind.Type);
                        break;

                    case FrameType.ATM:
                        AtmosphericDataSeries atm = (AtmosphericDataSeries)m_source;
                        this.m_sourceid = atm.ID;
                        fo.WriteLine("Source.Index={0}", atm.ID);
                        fo.WriteLine("Source.Type={0}", this.ATM);
                        break;
                }
            }
        }
        /// <summary>
        /// This overload saves ID (also under the key "Index"), visibility, name, font, scale and frame type.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string Section, string Prefix = "")
        {
            fi.WriteString(Section, "Index", m_id);
            fi.WriteString(Section, "ID", m_id);
            fi.WriteString(Section, "Visible", this.Visible.ToString());
            fi.WriteString(Section, "Name", this.Name);
            fi.WriteFont(Section, "Font", m_font);
            fi.WriteDouble(Section, "Scale", m_TScale);
            fi.WriteDouble(Section, "FrameType", (int)this.Type);
        }
        /// <summary>
        /// Restores the fields directly, without the setters, so nothing is re-measured or redrawn
        /// here. Begin and End keep their current values if the keys are missing, and Visible
        /// defaults to false.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section, string Prefix = "")
        {
            m_id = fi.ReadString(Section, "ID", "");
            this.Name = fi.ReadString(Section, "Name", "");
            this.Visible = fi.ReadBoolean(Section, "Visible", false);
            m_font = fi.ReadFont(Section, "Font");
            m_TScale = (float)fi.ReadDouble(Section, "Scale", 1);
            this.Begin = fi.ReadDouble(Section, "Begin", this.Begin);
            this.End = fi.ReadDouble(Section, "End", this.End);
            this.Type = (FrameType)(int)fi.ReadDouble(Section, "FrameType", 0);

            // The source is stored only as its index and type.
            m_sourceid = fi.ReadInteger(Section, "Source.Index", -1);
            m_sourcetype = fi.ReadInteger(Section, "Source.Type", -1);

            // The saved title size is restored as written, until the next Draw re-measures it.
            m_size.Width = (float)fi.ReadDouble(Section, "Size.Width", 0);
            m_size.Height = (float)fi.ReadDouble(Section, "Size.Height", 0);
        }
    }
}
