/*
 * Models one chart axis: its value limits, tick steps, model and display units, fonts, pens and
 * title. It turns these into tick values, tick labels and drawing calls on a WinForms Graphics.
 * Setting an interval, the axis type or an auto flag runs UpdateTicks, which picks the date,
 * logarithmic or linear tick pass. The linear pass walks ticks in display units and stores them
 * back in model units, and UpdateSize then measures the labels that pass produced. At paint time
 * Draw dispatches on the dock side, where SetLine builds the value-to-pixel Transformation that
 * every tick, label and grid line goes through. The Inprogress flag holds back tick passes while
 * SetProperties or SetValues copy another axis.
 */
using EVRALIX.Common;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;

namespace EVRALIX
{
    /// <summary>
    /// One instance serves one docked side of an EVRALIXChart. The parent chart supplies the grid
    /// switch, the date base for date axes and the default major tick count, and the drawing and
    /// interval code read all three from it.
    /// </summary>
    [Serializable]
    public class ChartAxis
    {
        /// <summary>
        /// Both limits start as NaN, meaning not yet set. TickLinear and SetLine return early while
        /// either one is NaN, and the date pass also returns without building ticks, so nothing is
        /// drawn until limits are given.
        /// </summary>
        private double m_min = double.NaN;
        private double m_max = double.NaN;
        /// <summary>
        /// NaN means there is no origin. When one is set, PlotMin uses it as the lowest drawn
        /// value, TickLinear counts the first tick from it, and LeadingMinorValues fills in the
        /// minor ticks between it and the first major tick. ClearOrigin resets it to NaN.
        /// </summary>
        private double m_origin = double.NaN;
        /// <summary>
        /// Step between minor ticks, in display units as the drawing loops use it. TickLinear
        /// resets it to half the major step when auto minor is on, when it is zero, when it is not
        /// below the major step, or when it is under a hundredth of it.
        /// </summary>
        private double m_pminor = 0.5;
        /// <summary>
        /// Step between major ticks, in display units. It is kept only while AutoMajor is off;
        /// otherwise each linear tick pass overwrites it with the interval it computes.
        /// </summary>
        private double m_major = 1.0;
        /// <summary>
        /// With AutoScale on, TickLinear picks the interval itself and, for side axes, also rounds
        /// and stores the limits. Its property setter clears the origin when it is turned on.
        /// </summary>
        private bool m_auto_scale = true;
        private bool m_auto_minor = true;
        private bool m_auto_major = true;
        private bool m_auto_prec = true;
        private bool m_show_minor = true;
        /// <summary>
        /// FittedMin and FittedMax record limits held by HoldFittedRange or restored from a Fitted
        /// flag. IsFitted compares them with the live limits, so any change to MinVal or MaxVal
        /// ends the fitted state.
        /// </summary>
        public double FittedMin { get; private set; } = double.NaN;
        public double FittedMax { get; private set; } = double.NaN;
        /// <summary>
        /// Grid lines need this flag and the parent's ShowGrid together; the draw methods check
        /// both before drawing a grid line.
        /// </summary>
        public bool ShowMajorGridLine = true;
        public bool ShowMinorGridLine = true;
        /// <summary>Both grids of this axis, major and minor, shown or hidden together.</summary>
        public bool ShowGridLine { get { return ShowMajorGridLine || ShowMinorGridLine; } set { ShowMajorGridLine = ShowMinorGridLine = value; } }
        /// <summary>
        /// Date settings and the DateTime tick array. They are used only when AxisType is DateTime,
        /// and the date pass writes its ticks here instead of into TickValues.
        /// </summary>
        public DateAxis DateAxis = new DateAxis();
        /// <summary>
        /// Maps axis values in model units to pixels. SetLine rebuilds it on every draw from
        /// PlotMin, the max and the end points of the axis line.
        /// </summary>
        private Transformation m_trans = new Transformation();
        /// <summary>
        /// Read for ShowGrid, DateBase and nMajorTick. Draw returns at once when it is null, so an
        /// axis without a parent never paints.
        /// </summary>
        private EVRALIXChart m_parent;
        /// <summary>
        /// Dock side. It selects which side draw method runs, and whether UpdateSize sizes the axis
        /// by width (Left, Right) or by height (the other sides).
        /// </summary>
        private DockStyle m_type;
        private int[] m_c = new int[4] { 1, 0, 0, 1 };
        /// <summary>
        /// Numeric format for tick labels. When AutoPrecision is on, each linear tick pass replaces
        /// it with the result of GetTickLabelFormat.
        /// </summary>
        private string m_format = "#0.00";
        private Font m_font = new Font(StringConstants.FontName, 10);
        private Color m_color = Color.Black;
        private Pen m_axis_pen = new Pen(Color.Black, 2);
        private Pen m_tick_pen = new Pen(Color.Black, 1);
        private Pen m_major_pen = new Pen(Color.Gray, 0.1f);
        private Pen m_minor_pen = new Pen(Color.Silver, 0.1f);
        /// <summary>
        /// Pixel length of a major tick; minor ticks use half of it. UpdateSize also adds half a
        /// tick as padding to the space the axis takes.
        /// </summary>
        private float m_tick_length = 8;
        /// <summary>
        /// Pixel gap used twice in the size sum; the draw methods use twice this value as the
        /// offset of labels from the axis line.
        /// </summary>
        private float m_gap = 2;
        private ChartTitle m_title;
        private bool m_reverse;
        private bool m_visible;
        private bool m_show_tick_out = false;
        public int nSeries;
        public int nProfiles;
        public bool IsVisibleUserSet;
        /// <summary>
        /// End points of the axis line from the last SetLine call. Draw strokes the line between
        /// them after the side method has run.
        /// </summary>
        private PointF m_begin;
        private PointF m_end;
        /// <summary>
        /// Hit-test area, set by SetBounds while drawing and read by IsInside.
        /// </summary>
        private RectangleF m_rect;
        /// <summary>
        /// Space the axis needs beside the plot, computed by UpdateSize. Width, Height and the side
        /// draw methods read it to place the title and the hit area.
        /// </summary>
        private SizeF m_draw_size;
        /// <summary>
        /// Largest measured tick label. It is kept from the last UpdateSize that had labels, so an
        /// axis with no labels reuses the previous size.
        /// </summary>
        private SizeF m_label_size;
        private TransformationType m_axistype = TransformationType.Linear;
        /// <summary>
        /// Slot 0 holds the model units, in which limits and TickValues are kept. DisplayUnits
        /// reads the slot that m_uid selects. The constructor and the copy methods loop over two
        /// slots, so the array needs both.
        /// </summary>
        protected EVRALIX.Common.UnitConversion.Units[] m_units = new Units[2];
        //Getters and setters:
        public ChartTitle Title
        {
            get { return m_title; }
            set
            {
                m_title = value;
                // The title's size enters the axis draw size, so the size is measured again as
                // soon as the title changes.
                UpdateSize();
            }
        }
        public DockStyle Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public Color Color { get { return m_color; } set { m_color = value; } }
        /// <summary>
        /// Exact equality is used. For example, after HoldFittedRange with limits 0 and 10,
        /// IsFitted stays true until either limit changes, even slightly, or AutoScale is turned
        /// back on.
        /// </summary>
        public bool IsFitted => !m_auto_scale && !double.IsNaN(FittedMin) && m_min == FittedMin && m_max == FittedMax;
        /// <summary>
        /// Turning AutoScale off runs its setter, which reruns the tick pass first. The fitted pair
        /// is then taken from the limits as that pass left them, so IsFitted is true right after
        /// this call.
        /// </summary>
        public void HoldFittedRange()
        {
            AutoScale = false;
            FittedMin = m_min;
            FittedMax = m_max;
        }

        public Units[] Units { get { return m_units; } set { m_units = value; } }
        /// <summary>
        /// The unit system is stored as its integer value in m_uid, which is also the index
        /// DisplayUnits reads from m_units. With the default of 0, DisplayUnits and ModelUnits
        /// point to the same slot.
        /// </summary>
        public UnitSystem UnitSystem { get { return (UnitSystem)m_uid; } set { m_uid = (int)value; } }
        /// <summary>
        /// Returns null when there is no unit array or it is empty; setting the property does
        /// nothing in that case.
        /// </summary>
        public Units ModelUnits { get { return m_units != null && m_units.Length > 0 ? m_units[0] : null; } set { if (m_units != null && m_units.Length > 0) m_units[0] = value; } }

        /// <summary>
        /// Returns null unless the array has at least two slots, and otherwise the slot chosen by
        /// the unit system. The conversions below check for null and fall back to the raw value.
        /// </summary>
        public Units DisplayUnits { get { return m_units != null && m_units.Length > 1 ? m_units[m_uid] : null; } set { if (m_units != null && m_units.Length > 1) m_units[m_uid] = value; } }

        protected int m_uid;
        public double MinVal { get { return m_min; } set { m_min = value; } }
        public double MaxVal { get { return m_max; } set { m_max = value; } }
        public double OriginVal { get { return m_origin; } set { m_origin = value; } }
        /// <summary>
        /// Lowest value actually drawn: the origin when one is set, else MinVal. On a logarithmic
        /// axis an origin at or below zero is ignored, since it has no logarithm. Example: min 2
        /// with origin 0 gives 0 on a linear axis and 2 on a logarithmic one.
        /// </summary>
        public double PlotMin { get { return m_axistype == TransformationType.Logarithmic && m_origin <= 0 ? m_min : double.IsNaN(m_origin) ? m_min : m_origin; } }
        /// <summary>
        /// Tests against the drawn range, so values between an origin and MinVal count as inside.
        /// </summary>
        public bool Contains(double value) { return MathHelpers.IsBetween(value, PlotMin, m_max); }
        /// <summary>
        /// Label widths depend on the format, so the size is remeasured here. UpdateSize still
        /// measures the labels from the last tick pass, which keep the old format until the ticks
        /// are rebuilt.
        /// </summary>
        public string Format { get { return m_format; } set { m_format = value; UpdateSize(); } }
        public Font Font
        {
            get { return m_font; }
            set
            {
                m_font = value;
                UpdateSize();
            }
        }
        public float TickLength
        {
            get { return m_tick_length; }
            set
            {
                m_tick_length = value;
                UpdateSize();
            }
        }

        public bool ShowTickOut { get { return m_show_tick_out; } set { m_show_tick_out = value; } }
        public bool ShowMinor { get { return m_show_minor; } set { m_show_minor = value; } }
        /// <summary>
        /// The tick pass run by this setter may replace the value at once, when auto minor is on or
        /// when the value falls outside the range TickLinear accepts.
        /// </summary>
        public double MinorInterval
        {
            get { return m_pminor; }
            set
            {
                m_pminor = value;
                UpdateTicks();
            }
        }
        public double MajorInterval
        {
            get { return m_major; }
            set
            {
                m_major = value;
                UpdateTicks();
            }
        }
        /// <summary>
        /// Zero for a hidden axis, so layout leaves no room for it. Otherwise the size is measured
        /// again on every read, so it follows the current font, title and labels.
        /// </summary>
        public float Width
        {
            get
            {
                if (!m_visible) return 0;
                UpdateSize();
                return m_draw_size.Width;
            }
        }
        public float Height
        {
            get
            {
                if (!m_visible) return 0;
                UpdateSize();
                return m_draw_size.Height;
            }
        }
        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        public bool Zoomable { get { return m_zoomable; } set { m_zoomable = value; } }
        private bool m_zoomable;
        /// <summary>
        /// View limits. They are copied from the axis limits by UpdateAxis and by each auto-scaled
        /// linear tick pass, and carried along by SetProperties and SetValues.
        /// </summary>
        public double MinView, MaxView;
        public double MinPan;
        public bool Reverse { get { return m_reverse; } set { m_reverse = value; } }
        /// <summary>
        /// Turning AutoScale on drops any origin before the tick pass, so that pass starts from the
        /// limits alone; turning it off keeps the origin.
        /// </summary>
        public bool AutoScale
        {
            get { return m_auto_scale; }
            set
            {
                m_auto_scale = value;
                if (value) ClearOrigin();
                UpdateTicks();
            }
        }
        public bool AutoMinor
        {
            get { return m_auto_minor; }
            set
            {
                m_auto_minor = value;
                UpdateTicks();
            }
        }
        public bool AutoMajor
        {
            get { return m_auto_major; }
            set
            {
                m_auto_major = value;
                UpdateTicks();
            }
        }
        public bool AutoPrecision { get { return m_auto_prec; } set { m_auto_prec = value; } }
        public double Delta;
        public Pen AxisLine { get { return m_axis_pen; } set { m_axis_pen = value; } }
        public Pen TickLines { get { return m_tick_pen; } set { m_tick_pen = value; } }
        public Pen MajorLines { get { return m_major_pen; } set { m_major_pen = value; } }
        public Pen MinorLines { get { return m_minor_pen; } set { m_minor_pen = value; } }
        public bool ShowTickLine, HideTitle;
        public bool HideTickLabels;
        /// <summary>
        /// Changing the type reruns the tick pass, which switches to the log, date or linear rules.
        /// </summary>
        public TransformationType AxisType { get { return m_axistype; } set { m_axistype = value; UpdateTicks(); } }
        /// <summary>
        /// Major tick values in model units, from the log or linear pass. The draw methods index
        /// TickLabels with the same index, and each of those passes replaces both arrays.
        /// </summary>
        public double[] TickValues { get; set; }
        public string[] TickLabels { get; set; }
        public Transformation Transformation { get { return m_trans; } set { m_trans = value; } }//Final transformation

        /// <summary>
        /// While true, UpdateTicks returns at once. SetProperties and SetValues raise the flag
        /// while they copy fields, so any tick pass asked for in the meantime is skipped, and they
        /// run a single pass after lowering it.
        /// </summary>
        public bool Inprogress;
        //Constructors
        public ChartAxis(EVRALIXChart parent, DockStyle dock, bool isVisible = true)
        {
            // Only the parent, dock side, visibility and title are set here. The limits stay NaN,
            // so no ticks exist until limits are given and a tick pass runs. The title gets a bold
            // 12-point font and shares the axis visibility.
            m_parent = parent;
            m_visible = isVisible;
            m_type = dock;
            m_title = new ChartTitle(parent, dock, isVisible, "Title");
            m_title.Font = new Font(m_font.Name, 12, FontStyle.Bold, GraphicsUnit.Point);
            switch (m_type)
            {
                case DockStyle.Left:
                    m_c = new int[4] { 0, -1, 1, 0 };
                    break;
                case DockStyle.Right:
                    m_c = new int[4] { 0, 1, 1, 0 };
                    break;
                case DockStyle.Top:
                    m_c = new int[4] { 1, 0, 0, 1 };
                    break;
                case DockStyle.Bottom:
                    m_c = new int[4] { 1, 0, 0, -1 };
                    break;
            }
        }
        /// <summary>
        /// The units array needs at least two entries: slot 0 for the model units and slot 1 for
        /// the display units. Each empty slot first gets a UnitDimensionless holder, then GetUnits
        /// with the caller's unit. The title from the base constructor is replaced by one that is
        /// always visible and carries the given text.
        /// </summary>
        public ChartAxis(EVRALIXChart parent, DockStyle dock, bool isVisible, string text, Units[] units = null) : this(parent, dock, isVisible)
        {
            if (units != null)//i.e. Chart model units
                for (int i = 0; i < 2; i++)
                {
                    if (m_units[i] == null) m_units[i] = new UnitDimensionless();
                    m_units[i].GetUnits(units[i]);
                }
            m_title = new ChartTitle(parent, dock, true, text);
            m_title.Font = new Font(m_font.Name, 12, FontStyle.Bold, GraphicsUnit.Point);
        }
        /// <summary>
        /// The model and display units given one by one.
        /// </summary>
        public ChartAxis(EVRALIXChart parent, DockStyle dock, bool isVisible, string text, Units modelUnits, Units displayUnits)
            : this(parent, dock, isVisible, text, new Units[] { modelUnits, displayUnits })
        {
        }
        //I/O
        public Pen UpdatePen(Pen pen) { Pen newPen = new Pen(pen.Color, pen.Width); newPen.DashStyle = pen.DashStyle; return newPen; }
        /// <summary>
        /// Copies style and, with isOpt, also the dock side, axis type, visibility, auto scale and
        /// units. isCP blocks copying the limits, and updateText rebuilds both unit slots from the
        /// source. The fitted state is checked on both axes before anything changes; if both were
        /// fitted, the limits are not copied, so a held range survives a style copy.
        /// </summary>
        public void SetProperties(ChartAxis axis, bool isOpt = true, bool isCP = false, bool updateText = false)
        {
            bool wasFitted = axis.IsFitted && IsFitted;
            Inprogress = true;
            if (m_title == null) m_title = new ChartTitle(axis.m_parent, axis.Title.Dock, axis.Title.Visible, axis.Title.Text);
            m_title.SetProperties(axis.Title, isOpt, updateText); //Title before new limits are set
            if (isOpt)
            {
                m_type = axis.Type;
                m_axistype = axis.AxisType;
                m_visible = axis.Visible;
                IsVisibleUserSet = axis.IsVisibleUserSet;
                m_auto_scale = axis.AutoScale;
                Zoomable = axis.Zoomable;
                // A slot takes the source units only when the two share a category. Afterwards a
                // display slot whose category differs from the model slot is reset to the model
                // units, so the pair ends up in one category.
                if (Units != null && axis.Units != null)
                    for (int i = 0; i < 2; i++) //This is the unit system (original) and the display system (change as requested)
                    {
                        if (m_units[i] == null || updateText) { m_units[i] = new UnitDimensionless(); m_units[i].GetUnits(axis.Units[i]); }// Added to update the properties for loading reports
                        else if (axis.Units[i] != null && axis.Units[i].Category == m_units[i].Category) m_units[i].GetUnits(axis.Units[i]);
                        if (i == 1 && m_units[i].Category != m_units[0].Category)
                            m_units[i].GetUnits(m_units[0]);
                    }
                UnitSystem = axis.UnitSystem;
            }
            m_auto_prec = axis.AutoPrecision;
            m_reverse = axis.Reverse;
            m_show_tick_out = axis.ShowTickOut;
            m_format = axis.Format;
            m_font = new Font(axis.Font.Name, axis.Font.Size, axis.Font.Style, GraphicsUnit.Point);

            m_axis_pen = UpdatePen(axis.AxisLine);
            m_major_pen = UpdatePen(axis.MajorLines);
            m_minor_pen = UpdatePen(axis.MinorLines);
            m_tick_pen = UpdatePen(axis.TickLines);
            m_color = axis.Color;
            if (m_axistype == TransformationType.DateTime) DateAxis.SetProperties(axis.DateAxis);
            m_auto_major = axis.AutoMajor;
            m_auto_minor = axis.AutoMinor;
            // An interval is taken from the source only when the source sets it by hand. Auto
            // intervals are left for the tick pass to compute.
            m_major = !m_auto_major ? axis.MajorInterval : m_major;
            m_pminor = !m_auto_minor ? axis.MinorInterval : m_pminor;
            // Limits, view and fitted pair are copied only when the source has a fixed scale,
            // isOpt is set, isCP is clear, and no fitted range held on both axes would be
            // overwritten.
            if (!m_auto_scale & isOpt && !isCP && !wasFitted)
            {
                m_max = axis.MaxVal;
                m_min = axis.MinVal;
                m_origin = axis.OriginVal;
                MaxView = axis.MaxView;
                MinView = axis.MinView;
                FittedMin = axis.FittedMin;
                FittedMax = axis.FittedMax;
            }
            ShowMajorGridLine = axis.ShowMajorGridLine;
            ShowMinorGridLine = axis.ShowMinorGridLine;
            // The fitted state is checked before the tick pass. If it held, the pair is refreshed
            // afterwards to the limits the pass produced, so the axis still reports fitted even
            // when the pass adjusted them.
            bool wasHoldingFittedRange = IsFitted;
            Inprogress = false;
            UpdateTicks();
            if (wasHoldingFittedRange)
            {
                FittedMin = m_min;
                FittedMax = m_max;
            }
        }
        /// <summary>
        /// Copies units, unit system, intervals, limits, view and title from another axis, then
        /// runs one tick pass. It leaves the auto flags, pens and fonts alone, so with auto flags
        /// on that pass may overwrite the copied intervals.
        /// </summary>
        public void SetValues(ChartAxis axis)
        {
            Inprogress = true;
            if (Units != null && axis.Units != null)
                for (int i = 0; i < 2; i++)
                {
                    if (Units[i] == null) Units[i] = new UnitDimensionless();
                    if (axis.Units[i] != null)
                        Units[i].GetUnits(axis.Units[i]);
                }
            UnitSystem = axis.UnitSystem;
            m_major = axis.MajorInterval;
            m_pminor = axis.MinorInterval;
            m_max = axis.MaxVal;
            m_min = axis.MinVal;
            m_origin = axis.OriginVal;
            MaxView = axis.MaxView;
            MinView = axis.MinView;
            if (axis.Title != null)
            {
                m_title.SetProperties(axis.Title, true, false);
                m_title.Text = axis.Title.Text;
            }
            Inprogress = false;
            UpdateTicks();
        }
        public void UpdateAxis()
        {
            // A zero-width range is widened by half a unit on each side, so 3..3 becomes 2.5..3.5
            // and the later interval division has a nonzero span.
            if (MaxVal == MinVal) { MinVal -= 0.5; MaxVal += 0.5; }
            // The view follows the limits only for an auto-scaled axis whose max is a finite
            // number.
            if (AutoScale && !double.IsInfinity(MaxVal) && !double.IsNegativeInfinity(MaxVal) && !double.IsNaN(MaxVal))
            {
                MaxView = MaxVal;
                MinView = MinVal;
            }
            UpdateTicks();
        }
        /// <summary>
        /// NaN is the no-origin marker that PlotMin, TickLinear and LeadingMinorValues test for.
        /// </summary>
        public void ClearOrigin() { m_origin = double.NaN; }
        //Drawing Functions
        public void UpdateBound(double x, double scale)
        {
            // Scales both limits about x by the factor scale: below 1 zooms in, above 1 zooms out.
            // Example: min 0, max 20, x 10 and scale 0.5 give 5 and 15.
            m_min = (1.0 - scale) * x + scale * m_min;
            m_max = (1.0 - scale) * x + scale * m_max;
            // Setting AutoScale false stops later tick passes from replacing the zoomed limits.
            // The origin is cleared afterwards, so the drawn range starts at the new minimum.
            AutoScale = false;
            ClearOrigin();
        }
        /// <summary>
        /// Measures the widest and tallest tick label and the title to find the room the axis
        /// needs. It uses the labels from the previous tick pass; without labels the old label size
        /// stays.
        /// </summary>
        public void UpdateSize()
        {
            if (TickLabels != null && TickLabels.Length > 0)
            {
                SizeF size;
                // Log labels are drawn as a "10" followed by the exponent in a font three points
                // smaller. The first label's exponent adds its full height and half its width to
                // the "10"; the remaining labels are measured plainly in the axis font.
                if (m_axistype == TransformationType.Logarithmic)
                {
                    size = ChartResources.Measure("10", m_font);
                    m_label_size.Height = size.Height;
                    m_label_size.Width = size.Width;
                    size = ChartResources.Measure(TickLabels[0], ChartResources.GetFont(m_font.Name, m_font.Size - 3, m_font.Style));
                    m_label_size.Height += size.Height;
                    m_label_size.Width += size.Width / 2;
                }
                else
                {
                    size = ChartResources.Measure(TickLabels[0], m_font);
                    m_label_size.Height = size.Height;
                    m_label_size.Width = size.Width;
                }
                // Each label widens or heightens the maximum, so the size fits the largest label
                // of the set.
                for (int i = 1; i < TickLabels.Length; i++)
                {
                    size = ChartResources.Measure(TickLabels[i], m_font);
                    m_label_size.Height = Math.Max(m_label_size.Height, size.Height);
                    m_label_size.Width = Math.Max(m_label_size.Width, size.Width);
                }
            }
            // A side axis stacks title, labels, two gaps and half a tick across its width.
            // Example: title 14, labels 30, gap 2 and tick 8 give 14 + 30 + 4 + 4 = 52. Its height
            // is one label height.
            if (m_type == DockStyle.Left || m_type == DockStyle.Right)
            {
                float title_width = HideTitle ? 0 : m_title.TextWidth;
                float tick_width = HideTickLabels ? 0 : m_label_size.Width;
                m_draw_size.Width = (title_width + tick_width) + 2 * m_gap + m_tick_length / 2;
                m_draw_size.Height = m_label_size.Height;
            }
            else if (m_title != null)
            {
                // Top and bottom axes stack the same parts by height. Their width is just the
                // title width, since their length comes from the plot.
                float title_height = HideTitle ? 0 : m_title.TextHeight;
                float tick_height = HideTickLabels ? 0 : m_label_size.Height;
                m_draw_size.Width = m_title.TextWidth;
                m_draw_size.Height = (title_height + tick_height) + 2 * m_gap + m_tick_length / 2;
            }
        }
        /// <summary>
        /// Dispatches to the date, logarithmic or linear tick pass. Nothing runs for a hidden axis
        /// or while Inprogress is set, so the ticks of such an axis stay as they were.
        /// </summary>
        public void UpdateTicks()
        {
            if (!Visible || Inprogress) return;
            if (m_axistype == TransformationType.DateTime)
            {
                // The date pass writes into the DateAxis tick array through ref and leaves
                // TickValues as they were.
                UpdateDateTimeTicks(DateAxis.Frequency, ref DateAxis.TickValues);
                return;
            }
            if (AxisType == TransformationType.Logarithmic)
            {
                // A log axis needs positive limits. A max at or below zero becomes 0.1, and a min
                // at or below zero becomes two decades under the power of ten at or above the max.
                if (m_max <= 0) { m_max = 0.1; }

                int sgn = Math.Log10(m_max) > 0 ? 1 : -1;
                // iMax is the power of ten at or above the max, and iMin the one at or below the
                // min. If iMax does not exceed iMin it moves up one, so at least two decades show.
                // Example: max 500 and min 2 give iMax 3, iMin 0 and four labels.
                int iMax = (int)Math.Ceiling(Math.Log10(m_max));

                if (m_min <= 0) { m_min = Math.Pow(10, iMax - 2); }
                int iMin = m_min <= 0 ? 0 : (int)Math.Floor(Math.Log10(m_min));

                iMax = iMax <= iMin ? iMax + 1 : iMax;
                int nLabels = iMax - iMin + 1;
                int j = 0;
                double labelsInterval = (m_max - m_min) / (nLabels - 1);

                // If the min lies above the max the count can come out negative; the labels then
                // count downward from iMin.
                if (nLabels < 0)
                {
                    j = -1;
                    nLabels = Math.Abs(nLabels);
                }
                else j = 1;

                // Tick values are powers of ten, and each label holds only the exponent; the draw
                // methods add the "10". In the example above the values are 1, 10, 100 and 1000
                // and the labels 0 to 3.
                TickValues = new double[nLabels];
                TickLabels = new string[nLabels];
                int k = iMin;
                for (int i = 0; i < nLabels; i++)
                {
                    TickValues[i] = Math.Pow(10, k);
                    TickLabels[i] = k.ToString();
                    k += j;
                }

                // The limits snap to the first and last decade, so the example axis runs from 1 to
                // 1000.
                m_min = TickValues[0]; m_max = TickValues[nLabels - 1];
                return;
            }
            // Date and log axes have returned by now; every other type uses the linear walk.
            TickLinear();
        }
        /// <summary>
        /// True when a .NET numeric format groups thousands: standard "N" formats, or a custom
        /// format with a comma followed by a digit placeholder or another comma. A comma at the
        /// very end, which scales the value instead, does not count. "N2" and "#,##0.00" give true;
        /// "0.00", "0," and null give false.
        /// </summary>
        public static bool UsesGroupSeparator(string format)
        {
            if (string.IsNullOrEmpty(format)) return false;
            if (format[0] == 'N' || format[0] == 'n') return true;
            int sep = format.IndexOf(',');
            return sep >= 0 && sep + 1 < format.Length && (format[sep + 1] == '#' || format[sep + 1] == '0' || format[sep + 1] == ',');
        }

        /// <summary>
        /// Picks a fixed-point ("F") or grouped ("N") format, with a precision taken from the major
        /// step. The step is written in exponent form with the invariant culture, and its last four
        /// characters, a sign and three digits, are parsed as the exponent. A whole-number step
        /// gives precision 0, so step 2 yields "F0". Otherwise the precision is the size of the
        /// exponent plus one, plus one more for steps below 1. When that passes 6 with
        /// autoPrecision on, the result is "E3".
        /// </summary>
        public static string GetTickLabelFormat(double major, bool autoPrecision, IEnumerable<double> valTicks, bool groupDigits = false)
        {
            string fmt = groupDigits ? "N" : "F";
            string str = major.ToString(".000E+000", System.Globalization.CultureInfo.InvariantCulture);
            int prec = 0;
            if (str.Length > 4) int.TryParse(str.Substring(str.Length - 4), out prec);
            if (major == (int)major) { prec = 0; }
            else
            {
                if (prec < 0) prec = Math.Abs(prec);
                prec += 1;
                if (major < 1)
                {
                    prec += 1;
                    if (prec > 6 & autoPrecision)
                    {
                        return "E3";
                    }
                }
            }
            if (major >= 1 || (major < 1 && prec <= 6))
                return fmt + prec.ToString();
            else
                return fmt + prec.ToString();
        }
        //Axis Ticks
        private static bool IsUsableInterval(double interval, double span)
        {
            // Rejects NaN, infinite, zero and negative steps, and any step under 1/200 of the
            // span, which would mean more than 200 ticks. Example: a span of 10 accepts 0.05 and
            // rejects 0.01.
            if (double.IsNaN(interval) || double.IsInfinity(interval) || interval <= 0) return false;
            return !(interval < span / 200);
        }
        /// <summary>
        /// Uses the axis's own AutoScale flag to choose the rule.
        /// </summary>
        public double AutoInterval(ref double min, ref double max) { return AutoInterval(ref min, ref max, m_auto_scale); }
        /// <summary>
        /// Returns a major step for a range given in display units. Only auto-scaled side axes let
        /// AxisScaling.SmartMaxMin round min and max through the ref parameters; every other path
        /// leaves them unchanged. The step is rounded to 12 decimals to drop binary noise before
        /// NiceInterval rounds it.
        /// </summary>
        public double AutoInterval(ref double min, ref double max, bool autoScale)
        {
            double interval = m_major;
            // Above a span of 1, SmartMaxMin's step already divides the limits it rounds to, so it is
            // kept as it is: a rounder step would put the ticks off the round labels. Up to 1 its step
            // is a tenth of the span, which NiceInterval rounds below.
            if (autoScale && (Type == DockStyle.Left || Type == DockStyle.Right))
            {
                bool wide = Math.Abs(max - min) > 1;
                AxisScaling.SmartMaxMin(ref min, ref max, ref interval);
                if (wide) return Math.Round(interval, 12);
            }
            else if (autoScale)
                interval = (max - min) / m_tick_length;
            else
            {
                // A fixed-scale axis splits its span into the parent's nMajorTick steps, or into
                // 10 when there is no parent or its count is not positive. For example, a fixed
                // range 0 to 50 gives 5 before NiceInterval.
                int ticks = (m_parent != null && m_parent.nMajorTick > 0) ? m_parent.nMajorTick : 10;
                interval = (max - min) / ticks;
            }
            return AxisScaling.NiceInterval(Math.Round(interval, 12));
        }
        /// <summary>
        /// Converts the limits to display units and picks the major and minor steps. It then walks
        /// ticks from the start, stores them in model units, and finally formats and trims the
        /// labels. Any exception is traced, and arrays already written by that point stay as they
        /// are.
        /// </summary>
        private void TickLinear()
        {
            #region Try
            try
            {
                // A zero span gets one unit added to the max and fixed steps of 0.5 and 0.25, so
                // the tick walk has room to run.
                if (m_max - m_min == 0)
                {
                    m_max++;
                    m_major = 0.5;
                    m_pminor = 0.25;
                }
                double major = m_major;
                double pminor = m_pminor;
                // The step is taken as positive, and a zero step falls back to 1.
                double interval = m_major > 0 ? m_major : m_major < 0 ? -m_major : 1.0;
                // The limits are put in order here, so reversed limits still give an increasing
                // walk; Reverse only changes the pixel mapping in SetLine.
                double min = m_min < m_max ? m_min : m_max;
                double max = m_max > m_min ? m_max : m_min;

                if (double.IsNaN(min) || double.IsNaN(max)) return;
                // The walk runs in display units, so ticks land on round display values;
                // AddingTick turns each one back into model units.
                double axisStart = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(min, DisplayUnits) : min;
                double axisEnd = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(max, DisplayUnits) : max;
                if (m_auto_scale)
                {
                    // An auto-scaled axis takes its step from AutoInterval. For side axes, the
                    // rounded display limits are converted back and become the stored limits, and
                    // the view follows them. Both auto flags are forced on, and the minor step
                    // becomes half the major.
                    interval = AutoInterval(ref axisStart, ref axisEnd);
                    if (Type == DockStyle.Left || Type == DockStyle.Right)
                    {
                        m_min = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(axisStart, ModelUnits) : axisStart;
                        m_max = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(axisEnd, ModelUnits) : axisEnd;
                    }
                    MaxView = m_max;
                    MinView = m_min;
                    m_auto_major = true; major = interval;
                    m_auto_minor = true; pminor = major / 2.0;
                }
                else
                {
                    // For a fixed scale, a step too small for the span is replaced by a fifth of
                    // the span, and the minor step is then checked against it. Example: span 10
                    // with major 0.01 and minor 0.005 becomes major 2 and minor 1.
                    if (!IsUsableInterval(major, axisEnd - axisStart))
                        major = (axisEnd - axisStart) / 5.0;

                    pminor = pminor == 0 || pminor >= major || pminor < (major / 100) ? major / 2.0 : pminor;
                    // AutoMajor and AutoMinor still apply on a fixed scale, so the step can be
                    // automatic while the limits are held.
                    if (m_auto_major) major = AutoInterval(ref axisStart, ref axisEnd);
                    if (m_auto_minor) pminor = major / 2.0;
                }

                if (double.IsNaN(axisStart) || double.IsNaN(axisEnd)) return;

                // This second check also covers the steps that the auto paths returned.
                if (!IsUsableInterval(major, axisEnd - axisStart))
                    major = (axisEnd - axisStart) / 5.0;

                pminor = pminor == 0 ? major / 2.0 : pminor;
                // The chosen steps are stored, so the draw methods space their minor ticks with
                // the same values.
                m_major = major; m_pminor = pminor;

                List<double> valTicks = new List<double>();
                double tickValue = axisStart;
                // With an origin, the walk counts from the origin's offset; without one, it starts
                // exactly at the axis start.
                if (!double.IsNaN(m_origin))
                {
                    tickValue = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(m_origin, DisplayUnits) : m_origin;
                }

                // iFact is the number of major steps between the start and the origin, rounded up,
                // and the first tick is the start plus that many steps. Rounding to 9 decimals
                // keeps 1.0000000001 from rounding up to 2. NaN and magnitudes of 100000 or more
                // become 0. Example: start 0.3, origin 2 and step 1 give 1.7, iFact 2 and a first
                // tick of 2.3.
                double factRaw = (tickValue - axisStart) / major;
                if (!(factRaw > -100000.0) || !(factRaw < 100000.0)) factRaw = 0.0;
                int iFact = (int)Math.Ceiling(Math.Round(factRaw, 9));
                double tick = Math.Round((axisStart) + iFact * major, 15); int vt = 0;

                // Ticks are added up to and including the end. The counter stops the loop after
                // 100000 ticks.
                while (tick <= axisEnd)
                {
                    AddingTick(tick, ref valTicks);
                    vt++; if (vt > 100000) break;
                    // Each tick is computed as the start plus its index times the step, not by
                    // adding to the previous tick, so rounding errors do not build up; rounding to
                    // 15 decimals strips binary noise.
                    tick = Math.Round((axisStart) + (iFact + vt) * major, 15);
                }

                TickValues = valTicks.ToArray();
                // Grouping is read from the current format before it is replaced, so a grouped
                // custom format leads to an "N" format.
                bool groupDigits = UsesGroupSeparator(m_format);
                if (m_auto_prec)
                    m_format = GetTickLabelFormat(major, m_auto_prec, valTicks, groupDigits);

                // Pre-compute all tick label strings
                List<string> tickLabels = new List<string>();
                // Labels are formatted from display values with the invariant culture, so the
                // decimal separator is "." as the trimming and decimal counting below expect.
                foreach (double value in valTicks)
                {
                    double displayValue = value;
                    if (DisplayUnits != null && ModelUnits != null)
                    {
                        // Convert from internal ModelUnits to current DisplayUnits
                        if (DisplayUnits.Category != ModelUnits.Category)
                        {
                            displayValue = ModelUnits.ConvertTo(value, ModelUnits);
                        }
                        else
                        {
                            displayValue = ModelUnits.ConvertTo(value, DisplayUnits);
                        }
                    }
                    string tickValueString = displayValue.ToString(m_format, System.Globalization.CultureInfo.InvariantCulture);
                    tickLabels.Add(tickValueString);
                }

                // Post-process: remove trailing zeros if auto precision is enabled and all labels have trailing zeros
                if (m_auto_prec)
                {
                    // Example: labels 1.50, 2.00 and 2.50 all end in 0, so they become 1.5, 2 and
                    // 2.5. The widest has one decimal, so all three are reformatted with "F1" to
                    // 1.5, 2.0 and 2.5. If any label lacks a trailing zero, the list reaches the
                    // reformatting step unchanged.
                    List<string> processedLabels = TrimTrailingZerosIfAllHave(tickLabels);

                    // Determine the maximum number of decimal places across all processed ticks
                    int maxDecimalPlaces = GetMaximumDecimalPlaces(processedLabels);

                    // An exponent in any label keeps "E" for all of them; otherwise the grouping
                    // choice decides between "N" and "F".
                    bool usesExponential = processedLabels.Any(lbl =>
                        lbl.IndexOf('E') >= 0 || lbl.IndexOf('e') >= 0);
                    char nominalFormatType = usesExponential ? 'E' : (groupDigits ? 'N' : 'F');

                    // Re-apply formatting with minimum decimal places.
                    processedLabels = ReapplyFormatWithMinDecimals(processedLabels, maxDecimalPlaces, nominalFormatType);

                    TickLabels = processedLabels.ToArray();
                }
                else
                {
                    TickLabels = tickLabels.ToArray();
                }
            }
            #endregion
            #region Catch
            catch (Exception e)
            { System.Diagnostics.Trace.TraceError(e.ToString()); }
            #endregion
        }

        /// <summary>
        /// Re-applies numeric formatting to a list of tick label strings to ensure they have a minimum number of decimal places.
        /// This is used to maintain visual consistency across tick labels while avoiding unnecessary precision, useful in a plot for example.
        /// </summary>
        /// <param name="tickLabels">The list of tick label strings to be reformatted.</param>
        /// <param name="minDecimalPlaces">The minimum number of decimal places each tick label should have.</param>
        /// <param name="formatType">The format type to use: 'F' for fixed-point, 'E' for exponential, or 'N' for numeric.</param>
        /// <returns>A new list of formatted tick label strings with at least the specified number of decimal places.</returns>
        public static List<string> ReapplyFormatWithMinDecimals(List<string> tickLabels, int minDecimalPlaces, char formatType = 'F')
        {
            // Null or empty input is returned as it is. Each label is parsed and written back with
            // the invariant culture, the same culture TickLinear formats with. Parsing accepts
            // thousands separators and exponents, so "N" and "E" labels read back too.
            if (tickLabels == null || tickLabels.Count == 0) return tickLabels;
            // Clamp minimum decimal places to the range [0, 10]
            if (minDecimalPlaces < 0) minDecimalPlaces = 0;
            if (minDecimalPlaces > 10) minDecimalPlaces = 10;
            // Default to fixed-point ('F') precision if an invalid format type is given
            formatType = (formatType == 'E' || formatType == 'F' || formatType == 'N') ? formatType : 'F';
            // Construct the full numeric format string (e.g., "F2" for 2 decimal places)
            string newFormat = formatType + minDecimalPlaces.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Create a new list to store the reformatted labels
            List<string> reformattedLabels = new List<string>(tickLabels.Count);
            // Iterate over each original label
            foreach (string originalLabel in tickLabels)
            {
                // Attempt to parse the original label string into a double value
                if (double.TryParse(originalLabel,
                    System.Globalization.NumberStyles.AllowLeadingWhite |
                    System.Globalization.NumberStyles.AllowTrailingWhite |
                    System.Globalization.NumberStyles.AllowLeadingSign |
                    System.Globalization.NumberStyles.AllowDecimalPoint |
                    System.Globalization.NumberStyles.AllowThousands |
                    System.Globalization.NumberStyles.AllowExponent,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out double tickValue))
                {
                    // Reformat the numeric value according to the new format string and add to results
                    reformattedLabels.Add(tickValue.ToString(newFormat, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    // If parsing fails (non-numeric string), add the original label unchanged
                    reformattedLabels.Add(originalLabel);
                }
            }
            // Return the newly formatted list of labels
            return reformattedLabels;
        }

        /// <summary>
        /// Returns the maximum number of decimal places found in a collection of numeric strings.
        /// </summary>
        /// <param name="tickLabels">List of string representations of floating-point numbers.</param>
        /// <returns>
        /// The highest number of decimal digits present in any element of <paramref name="tickLabels"/>.
        /// Returns 0 if no element contains a decimal point or the list is empty.
        /// </returns>
        /// <remarks>
        /// The method scans each string for the decimal point (.) character.
        /// If found, the count of digits after the decimal point is recorded.
        /// It then updates the result to the maximum of all such counts.
        /// The maximum is thus returned for representation consistency.
        /// </remarks>
        public static int GetMaximumDecimalPlaces(List<string> tickLabels)
        {
            // Counts every character after the first "." to the end of the string. Example: 1.5, 2
            // and 2.25 give 2.
            int maxDecimalPlaces = 0;

            // Examine every string
            foreach (string label in tickLabels)
            {
                if (string.IsNullOrEmpty(label))
                    continue;

                // Locate the first decimal point (if any)
                int decimalPointIndex = label.IndexOf('.');

                // If a decimal point exists, count the digits that follow it
                if (decimalPointIndex >= 0)
                {
                    int decimalDigits = label.Length - decimalPointIndex - 1;
                    { if (decimalDigits > maxDecimalPlaces) maxDecimalPlaces = decimalDigits; }
                }
            }
            // Retain highest decimal places count for return
            return maxDecimalPlaces;
        }

        /// <summary>
        /// Removes trailing zeros after a decimal point only when every tick label has at least one trailing zero.
        /// </summary>
        /// <param name="tickLabels">The list of numeric tick label strings.</param>
        /// <returns>
        /// The same list with trailing zeros removed if every label end in zero; otherwise the original list.
        /// </returns>
        public static List<string> TrimTrailingZerosIfAllHave(List<string> tickLabels)
        {
            // Null or empty input is returned as it is.
            if (tickLabels == null || tickLabels.Count == 0)
                return tickLabels;

            // Check if every label has trailing zeros after the decimal point
            bool allHaveTrailingZeros = tickLabels.All(label =>
            {
                if (string.IsNullOrEmpty(label)) return false;
                int decimalPointIndex = label.IndexOf('.');
                // A label qualifies only with a decimal point, no exponent and a final 0. One
                // label such as 10 without a point blocks trimming for the whole set, so all
                // labels are trimmed or none are.
                return decimalPointIndex >= 0 && label.IndexOf('E') < 0 && label.IndexOf('e') < 0 && label.EndsWith("0");
            });

            if (!allHaveTrailingZeros)
                return tickLabels;

            // Trim trailing zeros only if all data strings have them
            return tickLabels.Select(TrimTrailingZeros).ToList();
        }

        /// <summary>
        /// Trims trailing zeros from the fractional part of a numeric string.
        /// </summary>
        /// <param name="label">The numeric string to trim.</param>
        /// <returns>
        /// The trimmed string without unnecessary trailing zeros after the decimal point.
        /// Returns the original string if it has no decimal point or is null/empty.
        /// </returns>
        private static string TrimTrailingZeros(string label)
        {
            // Only process strings containing a decimal point
            if (string.IsNullOrEmpty(label) || !label.Contains('.'))
                return label;

            // Remove all trailing zeros at the end of the fractional part
            label = label.TrimEnd('0');

            // If all fractional digits are zeros, the string ends with '.', so remove it.
            if (label.EndsWith('.'))
            {
                // TrimEnd stops at the point, so zeros to its left stay. Example: 20.0 trims to
                // "20." and then to "20", while 2.50 trims to 2.5 and keeps its point.
                label = label.Substring(0, label.Length - 1);
            }

            return label;
        }

        //Add new tick point to a list
        private void AddingTick(double value, ref List<double> valTicks)
        {
            // Turns a display-unit tick from the walk back into model units, so TickValues match
            // the limits and the Transformation, which are both kept in model units.
            if (ModelUnits != null && DisplayUnits != null)
            {
                // Convert from internal ModelUnits to current DisplayUnits
                if (DisplayUnits.Category != ModelUnits.Category)
                {
                    value = ModelUnits.ConvertTo(value, ModelUnits);
                }
                else
                {
                    value = DisplayUnits.ConvertTo(value, ModelUnits);
                }
            }
            valTicks.Add(value);
        }
        /// <summary>
        /// Lets DateAxis.GeoTicks pick the major tick kind, step count and date format from the
        /// span between PlotMin and MaxVal. It then turns off every row of minor date ticks except
        /// the monthly row, which is on only when the major kind is yearly.
        /// </summary>
        public void SetGeoTicks() // For Bars number
        {
            DateTickType DateTime;
            int interval;
            string format;
            DateAxis.GeoTicks(MaxVal - PlotMin, out DateTime, out interval, out format);
            this.DateAxis.TicksMajor = DateTime;
            this.DateAxis.Frequency = interval;
            this.DateAxis.FormatDateTime = format;
            this.DateAxis.SecondTick = false;
            this.DateAxis.MinuteTick = false;
            this.DateAxis.HourlyTick = false;
            this.DateAxis.DailyTick = false;
            this.DateAxis.WeeklyTick = false;
            this.DateAxis.MonthlyTick = DateTime == DateTickType.YearTick;
            this.DateAxis.YearlyTick = false;
        }

        /// <summary>
        /// Builds the major date ticks. Axis values count days after the parent's DateBase, which
        /// is set to now when it holds the zero OLE date. The first tick snaps to the start of its
        /// year, month, day, hour or minute, and with no origin the axis min moves to that snapped
        /// start. Ticks then step by interval units until one lies past the end, and each is
        /// labelled with FormatDateTime.
        /// </summary>
        public void UpdateDateTimeTicks(int interval, ref DateTime[] tickValues)
        {
            List<DateTime> dt = new List<DateTime>();
            // The limits are put in order, so reversed limits still walk forward in time.
            double minimum = PlotMin < m_max ? PlotMin : m_max;// Avoid NaN when loading data from case file
            double maximum = m_max > PlotMin ? m_max : PlotMin;
            if (m_parent.DateBase.ToOADate() == 0) m_parent.DateBase = DateTime.Now;
            if (double.IsNaN(minimum) || double.IsNaN(maximum)) return;
            DateTime end = m_parent.DateBase.AddDays(maximum); //Month end
            DateTime start = m_parent.DateBase.AddDays(minimum);

            #region Check Auto Format
            // With AutoFormat on, the step from SetGeoTicks replaces the interval argument.
            if (this.DateAxis.AutoFormat)
            {
                SetGeoTicks();
                interval = this.DateAxis.Frequency;
            }
            #endregion

            // A step below 1 would never move the loop forward, so it is raised to 1.
            if (interval < 1) interval = 1;

            #region Tick mode -Year

            // Week and day ticks both snap to midnight. Seconds are not snapped, so a second-tick
            // axis starts at the exact minimum.
            if (this.DateAxis.TicksMajor == DateTickType.YearTick)
                start = new DateTime(start.Year, 1, 1);
            #endregion

            #region Tick mode -Month
            else if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
                start = new DateTime(start.Year, start.Month, 1);
            #endregion

            #region Tick mode -Week
            else if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
                start = new DateTime(start.Year, start.Month, start.Day);

            #endregion

            #region Tick mode -Day
            else if (this.DateAxis.TicksMajor == DateTickType.DayTick)
                start = new DateTime(start.Year, start.Month, start.Day);
            #endregion

            #region Tick mode -Hours
            else if (this.DateAxis.TicksMajor == DateTickType.HourTick)
                start = new DateTime(start.Year, start.Month, start.Day, start.Hour, 0, 0);
            #endregion

            #region Tick mode -Minutes
            else if (this.DateAxis.TicksMajor == DateTickType.MinTick)
                start = new DateTime(start.Year, start.Month, start.Day, start.Hour, start.Minute, 0);
            #endregion

            // first is the snapped start in axis days. Without an origin the min is pulled back to
            // it, so the first tick sits at the start of the axis; with an origin, ticks before
            // the lower limit are dropped. Example: a min on 17 March with month ticks snaps to 1
            // March.
            double first = start.ToOADate() - m_parent.DateBase.ToOADate();
            double lowest = minimum;
            if (double.IsNaN(m_origin))
            {
                m_min = first; //Start of X-Axis
                lowest = first;
            }
            if (first >= lowest) dt.Add(start);

            // A step is added before the end test, so the last tick lies at or past the end.
            // Monthly ticks from 1 March with an end of 10 June give 1 March through 1 July.
            while (start <= end)
            {
                if (this.DateAxis.TicksMajor == DateTickType.YearTick)
                    start = start.AddYears(interval);
                else if (this.DateAxis.TicksMajor == DateTickType.MonthTick)
                    start = start.AddMonths(interval);
                else if (this.DateAxis.TicksMajor == DateTickType.WeekTick)
                    start = start.AddDays(7 * interval);
                else if (this.DateAxis.TicksMajor == DateTickType.DayTick)
                    start = start.AddDays(interval);
                else if (this.DateAxis.TicksMajor == DateTickType.HourTick)
                    start = start.AddHours(interval);
                else if (this.DateAxis.TicksMajor == DateTickType.MinTick)
                    start = start.AddMinutes(interval);
                else if (this.DateAxis.TicksMajor == DateTickType.SecondTick)
                    start = start.AddSeconds(interval);
                if (start.ToOADate() - m_parent.DateBase.ToOADate() >= lowest)
                    dt.Add(start);
            }
            tickValues = dt.ToArray();
            // An empty format falls back to the shared default before labels are built, and each
            // label puts the format into a composite format item.
            if (this.DateAxis.FormatDateTime == "") this.DateAxis.FormatDateTime = StringConstants.FormatDate;
            TickLabels = new string[tickValues.Length];
            for (int i = 0; i < tickValues.Length; i++) TickLabels[i] = string.Format("{0:" + this.DateAxis.FormatDateTime + "}", tickValues[i]);
        }
        //I/O functions
        public bool IsInside(Point point) { return point.X >= m_rect.Left && point.X <= m_rect.Right && point.Y >= m_rect.Top && point.Y <= m_rect.Bottom; }
        /// <summary>
        /// The draw methods pass the area beside the plot that the axis covers, which IsInside then
        /// tests against.
        /// </summary>
        public void SetBounds(float x1, float y1, float x2, float y2) { m_rect = GeometryHelpers.RectangleF(x1, y1, x2, y2); }
        /// <summary>
        /// Every tick label goes through here, so HideTickLabels hides the labels while ticks and
        /// grid lines still draw.
        /// </summary>
        private void DrawTickLabel(Graphics g, string text, Font font, Brush brush, float x, float y)
        {
            if (HideTickLabels) return;
            g.DrawString(text, font, brush, x, y);
        }
        /// <summary>
        /// Stores the axis line and maps [PlotMin, max] to pixels along it, using x or y depending
        /// on whether the line is horizontal. Reverse swaps the pixel ends. Side axes pass the
        /// bottom as begin and the top as end, so larger values sit higher. While a limit is NaN,
        /// the previous mapping stays.
        /// </summary>
        public void SetLine(PointF begin, PointF end)
        {
            m_begin = begin;
            m_end = end;
            if (double.IsNaN(m_min) || double.IsNaN(m_max)) return;
            double min = PlotMin;
            double max = m_max;

            if (m_begin.Y == m_end.Y)
            {
                if (m_reverse) m_trans = new Transformation(m_trans.Type, min, max, m_end.X, m_begin.X);
                else m_trans = new Transformation(m_trans.Type, min, max, m_begin.X, m_end.X);
            }
            else
            {
                if (m_reverse) m_trans = new Transformation(m_trans.Type, min, max, m_end.Y, m_begin.Y);
                else m_trans = new Transformation(m_trans.Type, min, max, m_begin.Y, m_end.Y);
            }
        }

        /// <summary>
        /// Draws a vertical date axis: the optional minor rows first, then a grid line and tick for
        /// each major date, then the sub-steps of each gap between majors with one label per gap.
        /// The first sub-step snaps to the next period boundary; later ones step by whole periods.
        /// Without ShowPosTickLabels, the label shows a date moved toward the middle of the period
        /// and sits halfway between the major tick and the current sub-step; with it, the label
        /// sits at the major tick.
        /// </summary>
        private void DrawLeftGregorianDate(Graphics g, RectangleF r)
        {
            string s_Gregorian = "";
            float y_point = 0;
            float x_point = 0;
            int middle = 0;
            SizeF size = g.MeasureString(s_Gregorian, m_font);
            float cover = m_gap * 2;
            double posit_tick;
            Brush brush = ChartResources.GetBrush(m_color);
            if (this.DateAxis.YearlyTick) PlotMinorTick(g, r, 0);
            if (this.DateAxis.MonthlyTick) PlotMinorTick(g, r, 1);
            if (this.DateAxis.WeeklyTick) PlotMinorTick(g, r, 2);
            if (this.DateAxis.DailyTick) PlotMinorTick(g, r, 3);
            if (this.DateAxis.HourlyTick) PlotMinorTick(g, r, 4);
            if (this.DateAxis.MinuteTick) PlotMinorTick(g, r, 5);
            if (this.DateAxis.SecondTick) PlotMinorTick(g, r, 6);

            // x_point holds the vertical pixel of the major tick here.
            DateTime temp = this.DateAxis.TickValues[0];
            for (int i = 0; i < this.DateAxis.TickValues.Length; i++)
            {
                x_point = m_trans.Forward(this.DateAxis.TickValues[i].ToOADate() - m_parent.DateBase.ToOADate());//After calculation of Tick Labels
                if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Left, x_point, r.Right, x_point);
                g.DrawLine(m_tick_pen, r.Left, x_point, r.Left + m_tick_length, x_point);
                if (i < this.DateAxis.TickValues.Length - 1)
                {
                    temp = this.DateAxis.TickValues[i];
                    DateTime more = this.DateAxis.TickValues[i + 1];
                    bool done = false;
                    float position = 0;
                    y_point = 0;
                    DateTime pos = temp;
                    while (temp < more)
                    {
                        // The shown date moves six months minus the start month on the first gap,
                        // and six months on later gaps, so a gap starting on 1 January shows 1
                        // July. Later gaps move month dates by half the month, week dates by three
                        // days, day dates by twelve hours and hour and minute dates by thirty
                        // units.
                        switch (this.DateAxis.TicksMajor)
                        {
                            case DateTickType.YearTick:
                                middle = i == 0 ? 6 - temp.Month : 6;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMonths(middle);
                                // y_point is still 0 only on the first pass through a gap; that
                                // pass snaps to the next boundary, and later passes step by one
                                // whole period.
                                if (y_point == 0) temp = new DateTime(temp.Year + 1, 1, 1);
                                else temp = temp.AddYears(1);
                                break;
                            case DateTickType.MonthTick:
                                middle = i == 0 ? System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2 - temp.Day
                                                  : System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(middle);
                                if (y_point == 0 && temp.Month < 12)
                                    temp = new DateTime(temp.Year, temp.Month + 1, 1);
                                else temp = temp.AddMonths(1);
                                break;
                            case DateTickType.WeekTick:
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(3);
                                temp = temp.AddDays(7);
                                break;
                            case DateTickType.DayTick:
                                middle = i == 0 ? (24 - temp.Hour) / 2 : 12;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddHours(middle);
                                if (y_point == 0 && temp.Day < System.DateTime.DaysInMonth(temp.Year, temp.Month))
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day + 1);
                                else temp = temp.AddDays(1);
                                break;
                            case DateTickType.HourTick:
                                middle = i == 0 ? (60 - temp.Minute) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMinutes(middle);
                                if (y_point == 0 && temp.Hour < 23)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour + 1, 0, 0);
                                else temp = temp.AddHours(1);
                                break;
                            case DateTickType.MinTick:
                                middle = i == 0 ? (60 - temp.Second) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddSeconds(middle);
                                if (y_point == 0 && temp.Minute < 59)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute + 1, 0);
                                else temp = temp.AddMinutes(1);
                                break;
                        }
                        // On the first gap, a step past the next major date is clamped to it.
                        if (i == 0 && temp > more) temp = more;
                        posit_tick = temp.ToOADate() - m_parent.DateBase.ToOADate();

                        y_point = m_trans.Forward(posit_tick);

                        // done limits each gap to one label. A label whose top would fall below
                        // the bottom edge is held back and tried again on the next sub-step.
                        if (!done && i < this.DateAxis.TickValues.Length - 1)
                        {
                            if (this.DateAxis.FormatDateTime == "") this.DateAxis.FormatDateTime = StringConstants.FormatDate;
                            s_Gregorian = string.Format("{0:" + this.DateAxis.FormatDateTime + "}", pos);
                            if (!this.DateAxis.ShowPosTickLabels) position = (y_point + x_point) / 2;
                            else position = x_point;
                            size = g.MeasureString(s_Gregorian, m_font);
                            if (position - (size.Height / 2) <= r.Bottom)
                            {
                                DrawTickLabel(g, s_Gregorian, m_font, brush, r.Left - cover - size.Width, position - (size.Height / 2));
                                done = true;
                            }

                        }
                        // Sub-step ticks and grid lines are drawn only while they stay within the
                        // bottom edge.
                        if (y_point <= r.Bottom)
                        {
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Left, y_point, r.Right, y_point);
                            g.DrawLine(m_tick_pen, r.Left, y_point, r.Left + m_tick_length, y_point);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Draws the major ticks, labels and minor ticks of a numeric left axis through the
        /// model-unit Transformation. Minor ticks are computed in display units from each major
        /// tick and converted back, so they follow the display step.
        /// </summary>
        private void DrawLeftValues(Graphics g, RectangleF r)
        {
            float point = 0;
            SizeF size = g.MeasureString("", m_font);
            float cover = m_gap * 2;
            double value_major, value_pminor, value_max;
            value_max = 0;
            Brush brush = ChartResources.GetBrush(m_color);
            int size_TickValues = TickValues != null ? TickValues.Length : 0;
            for (int i = 0; i < size_TickValues; i++)
            {
                if (!double.IsNaN(TickValues[i]))
                {
                    if (TickValues[i] <= m_max)
                        {
                        // With the grid on, the grid line stands in for the tick mark; otherwise a
                        // tick is drawn inward, or outward when ShowTickOut is set.
                        point = m_trans.Forward(TickValues[i]);
                        if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Left, point, r.Right, point);
                        else g.DrawLine(m_tick_pen, r.Left, point, m_show_tick_out ? r.Left - m_tick_length : r.Left + m_tick_length, point);
                    }
                    {
                        // The "10" is right-aligned before the axis, and the exponent, in a font
                        // three points smaller, is raised by its own height and shifted half its
                        // width.
                        if (m_axistype == TransformationType.Logarithmic)
                        {
                            size = g.MeasureString("10", m_font);
                            DrawTickLabel(g, "10", m_font, brush, r.Left - cover - size.Width, point - (size.Height / 2));
                            size = g.MeasureString(TickLabels[i], m_font);
                            DrawTickLabel(g, TickLabels[i], ChartResources.GetFont(m_font.Name, m_font.Size - 3, FontStyle.Regular), brush, r.Left - cover - size.Width / 2, point - size.Height);
                        }
                        else
                        {
                            size = g.MeasureString(TickLabels[i], m_font);
                            DrawTickLabel(g, TickLabels[i], m_font, brush, r.Left - cover - size.Width, point - (size.Height / 2));
                        }
                        if (ShowMinor && m_axistype != TransformationType.Logarithmic)
                        {
                            value_max = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
                            // Candidates are the tick plus j times the minor step, for j up to
                            // major divided by minor. A candidate is kept only if it is not past
                            // the axis max and lies short of the next major tick. Example: major
                            // 1, minor 0.25 and ticks at 2 and 3 give 2.25, 2.5 and 2.75; 3.0 is
                            // dropped because it equals the next tick. After the last tick, the
                            // axis max is the bound instead.
                            for (int j = 1; j <= m_major / m_pminor; j++)
                            {
                                value_major = TickValues[i];
                                value_major = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_major, DisplayUnits) : value_major;
                                if (i < size_TickValues - 1)
                                {
                                    value_pminor = TickValues[i + 1];
                                    value_pminor = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_pminor, DisplayUnits) : value_pminor;
                                }
                                else
                                    value_pminor = value_max;
                                value_major += j * m_pminor;

                                if (value_major <= value_max && value_major < value_pminor)
                                {
                                    value_major = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(value_major, ModelUnits) : value_major;
                                    point = m_trans.Forward(value_major);
                                    if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Left, point, r.Right, point);
                                    g.DrawLine(m_tick_pen, r.Left, point, m_show_tick_out ? r.Left - m_tick_length / 2 : r.Left + m_tick_length / 2, point);
                                }
                            }
                        }
                    }
                }
            }

            // Minor ticks between an origin and the first major tick come from LeadingMinorValues;
            // any that fall outside the plot rectangle are skipped.
            foreach (double v in LeadingMinorValues())
            {
                point = m_trans.Forward(v);
                if (point < r.Top || point > r.Bottom) continue;
                if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Left, point, r.Right, point);
                g.DrawLine(m_tick_pen, r.Left, point, m_show_tick_out ? r.Left - m_tick_length / 2 : r.Left + m_tick_length / 2, point);
            }
        }
        /// <summary>
        /// Sets the line and hit area, draws the title, then draws the dates or values. The hit
        /// area and title bounds use m_draw_size from the last UpdateSize.
        /// </summary>
        public virtual void DrawLeftAxis(Graphics g, RectangleF r)
        {
            float cover = m_gap * 2;
            Brush brush = ChartResources.GetBrush(m_color);
            SetLine(new PointF(r.Left, r.Bottom), new PointF(r.Left, r.Top));
            SetBounds(r.Left - m_draw_size.Width, r.Bottom, r.Left, r.Top);
            string oldtext = m_title.Text;
            // The display unit prefix is added to the title text only for drawing. The text is
            // restored afterwards, so the prefix is not appended again on the next paint.
            if (DisplayUnits != null && m_axistype != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
            if (!HideTitle)
            {
                m_title.SetBounds(r.Left - m_draw_size.Width, r.Bottom, r.Left - m_draw_size.Width + m_title.TextWidth, r.Top);
                m_title.Draw(g);
            }
            m_title.Text = oldtext;

            {
                if (m_axistype == TransformationType.DateTime)
                    DrawLeftGregorianDate(g, r);
                else
                    DrawLeftValues(g, r);
            }
        }
        /// <summary>
        /// Same order as the left side, with the line along the top edge and the title at the outer
        /// edge above the labels.
        /// </summary>
        public virtual void DrawTopAxis(Graphics g, RectangleF r)
        {
            SetLine(new PointF(r.Left, r.Top), new PointF(r.Right, r.Top));
            SetBounds(r.Left, r.Top - m_draw_size.Height, r.Right, r.Top);
            // A missing display unit slot is filled from the model units before drawing, so the
            // title prefix and the conversions have a unit to use.
            if (DisplayUnits == null && ModelUnits != null)
            {
                if (m_units == null) m_units = new Units[2];
                if (m_units[m_uid] == null) m_units[m_uid] = new UnitDimensionless();
                m_units[m_uid].GetUnits(ModelUnits);
            }
            string oldtext = m_title.Text;
            if (DisplayUnits != null && m_axistype != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
            if (!HideTitle)
            {
                m_title.SetBounds(r.Left, r.Top - m_draw_size.Height, r.Right, r.Top - m_draw_size.Height + m_title.TextHeight);
                m_title.Draw(g);
            }
            m_title.Text = oldtext;

            {
                if (m_axistype == TransformationType.DateTime)
                    DrawTopGregorianDate(g, r);
                else
                    DrawTopValues(g, r);
            }
        }

        /// <summary>
        /// Yields minor tick values below the first major tick, stepping down by the minor interval
        /// to the origin. Nothing is yielded without an origin, with minor ticks off, on a log
        /// axis, with no ticks, or with a minor step that is not positive. The work is done in
        /// display units and the results are returned in model units.
        /// </summary>
        private IEnumerable<double> LeadingMinorValues()
        {
            if (double.IsNaN(m_origin)) yield break;
            if (!m_show_minor || m_axistype == TransformationType.Logarithmic) yield break;
            if (TickValues == null || TickValues.Length == 0 || m_pminor <= 0) yield break;

            bool convert = ModelUnits != null && DisplayUnits != null;
            double first = convert ? ModelUnits.ConvertTo(TickValues[0], DisplayUnits) : TickValues[0];
            double origin = convert ? ModelUnits.ConvertTo(m_origin, DisplayUnits) : m_origin;
            // Example: origin 0, first tick 1 and minor step 0.25 give four steps: 0.75, 0.5, 0.25
            // and 0. Rounding to 9 decimals keeps 3.9999999999 from flooring to 3, and the count
            // is capped at 100000.
            int steps = (int)Math.Floor(Math.Round((first - origin) / m_pminor, 9));
            if (steps > 100000) steps = 100000;
            for (int j = 1; j <= steps; j++)
            {
                double value = first - j * m_pminor;
                yield return convert ? DisplayUnits.ConvertTo(value, ModelUnits) : value;
            }
        }

        /// <summary>
        /// Draws one row of minor date ticks, from one step after the first major date up to the
        /// last one. datetick must equal the DateTickType value of the wanted step; the date draw
        /// methods pass 0 to 6 for their yearly through secondly flags. The loop runs at least
        /// once, and on every side ticks beyond r.Right are skipped.
        /// </summary>
        private void PlotMinorTick(Graphics g, RectangleF r, int datetick)
        {
            DateTime temp = this.DateAxis.TickValues[0];
            float point;
            do
            {
                switch (datetick)
                {
                    case (int)DateTickType.YearTick:
                        temp = temp.AddYears(1);
                        break;
                    case (int)DateTickType.MonthTick:
                        temp = temp.AddMonths(1);
                        break;
                    case (int)DateTickType.WeekTick:
                        temp = temp.AddDays(7);
                        break;
                    case (int)DateTickType.DayTick:
                        temp = temp.AddDays(1);
                        break;
                    case (int)DateTickType.HourTick:
                        temp = temp.AddHours(1);
                        break;
                    case (int)DateTickType.MinTick:
                        temp = temp.AddMinutes(1);
                        break;
                    case (int)DateTickType.SecondTick:
                        temp = temp.AddSeconds(1);
                        break;
                }
                // With model units set, the day offset is converted into the display units before
                // mapping.
                double temp1 = ModelUnits != null ? ModelUnits.ConvertTo(temp.ToOADate() - m_parent.DateBase.ToOADate(), DisplayUnits) : temp.ToOADate() - m_parent.DateBase.ToOADate();
                point = m_trans.Forward(temp1);
                if (point <= r.Right)
                {
                    // With the grid on, a minor grid line spans the plot; otherwise a half-length
                    // tick is drawn inward from the edge of the axis.
                    switch (m_type)
                    {
                        case DockStyle.Left:
                            if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Left, point, r.Right, point);
                            else g.DrawLine(m_tick_pen, r.Left, point, r.Left + m_tick_length / 2, point);
                            break;
                        case DockStyle.Right:
                            if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Right, point, r.Left, point);
                            else g.DrawLine(m_tick_pen, r.Right, point, r.Right - m_tick_length / 2, point);
                            break;
                        case DockStyle.Bottom:
                            if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, point, r.Bottom, point, r.Top);
                            else g.DrawLine(m_tick_pen, point, r.Bottom, point, r.Bottom - m_tick_length / 2);
                            break;
                        case DockStyle.Top:
                            if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, point, r.Top, point, r.Bottom);
                            else g.DrawLine(m_tick_pen, point, r.Top, point, r.Top + m_tick_length / 2);
                            break;
                    }
                }
            } while (temp < this.DateAxis.TickValues[this.DateAxis.TickValues.Length - 1]);
        }

        /// <summary>
        /// Same gap walk as the left date axis, laid out horizontally: labels sit above the top
        /// edge, and major dates past the right edge are drawn at that edge.
        /// </summary>
        private void DrawTopGregorianDate(Graphics g, RectangleF r)
        {
            float x_point;
            SizeF size;
            float cover = m_gap * 2;
            double posit_tick;
            Brush brush = ChartResources.GetBrush(m_color);
            string s_Gregorian = "";
            float y_point = 0;
            int middle = 0;
            DateTime temp = this.DateAxis.TickValues[0];
            if (this.DateAxis.YearlyTick) PlotMinorTick(g, r, 0);
            if (this.DateAxis.MonthlyTick) PlotMinorTick(g, r, 1);
            if (this.DateAxis.WeeklyTick) PlotMinorTick(g, r, 2);
            if (this.DateAxis.DailyTick) PlotMinorTick(g, r, 3);
            if (this.DateAxis.HourlyTick) PlotMinorTick(g, r, 4);
            if (this.DateAxis.MinuteTick) PlotMinorTick(g, r, 5);
            if (this.DateAxis.SecondTick) PlotMinorTick(g, r, 6);
            for (int i = 0; i < this.DateAxis.TickValues.Length; i++)
            {
                posit_tick = this.DateAxis.TickValues[i].ToOADate() - m_parent.DateBase.ToOADate();
                x_point = m_trans.Forward(posit_tick);
                if (x_point > r.Right) x_point = r.Right;
                if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, x_point, r.Top, x_point, r.Bottom);
                g.DrawLine(m_tick_pen, x_point, r.Top, x_point, r.Top + m_tick_length);
                if (i < this.DateAxis.TickValues.Length - 1)
                {
                    temp = this.DateAxis.TickValues[i];
                    DateTime more = this.DateAxis.TickValues[i + 1];
                    bool done = false;
                    float position = 0;
                    DateTime pos = temp;
                    y_point = 0;
                    while (temp < more)
                    {
                        switch (this.DateAxis.TicksMajor)
                        {
                            case DateTickType.YearTick:
                                middle = i == 0 ? 6 - temp.Month : 6;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMonths(middle);
                                if (y_point == 0) temp = new DateTime(temp.Year + 1, 1, 1);
                                else temp = temp.AddYears(1);
                                break;
                            case DateTickType.MonthTick:
                                middle = i == 0 ? System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2 - temp.Day
                                                  : System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(middle);
                                if (y_point == 0 && temp.Month < 12)
                                    temp = new DateTime(temp.Year, temp.Month + 1, 1);
                                else temp = temp.AddMonths(1);
                                break;
                            case DateTickType.WeekTick:
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(3);
                                temp = temp.AddDays(7);
                                break;
                            case DateTickType.DayTick:
                                middle = i == 0 ? (24 - temp.Hour) / 2 : 12;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddHours(middle);
                                if (y_point == 0 && temp.Day < System.DateTime.DaysInMonth(temp.Year, temp.Month))
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day + 1);
                                else temp = temp.AddDays(1);
                                break;
                            case DateTickType.HourTick:
                                middle = i == 0 ? (60 - temp.Minute) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMinutes(middle);
                                if (y_point == 0 && temp.Hour < 23)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour + 1, 0, 0);
                                else temp = temp.AddHours(1);
                                break;
                            case DateTickType.MinTick:
                                middle = i == 0 ? (60 - temp.Second) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddSeconds(middle);
                                if (y_point == 0 && temp.Minute < 59)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute + 1, 0);
                                else temp = temp.AddMinutes(1);
                                break;
                        }
                        if (i == 0 && temp > more) temp = more;
                        posit_tick = temp.ToOADate() - m_parent.DateBase.ToOADate();

                        y_point = m_trans.Forward(posit_tick);

                        if (!done && i < this.DateAxis.TickValues.Length - 1)
                        {
                            if (this.DateAxis.FormatDateTime == "") this.DateAxis.FormatDateTime = StringConstants.FormatDate;
                            s_Gregorian = string.Format("{0:" + this.DateAxis.FormatDateTime + "}", pos);
                            if (!this.DateAxis.ShowPosTickLabels) position = (y_point + x_point) / 2;
                            else position = x_point;
                            size = g.MeasureString(s_Gregorian, m_font);
                            // The label is drawn once its left edge is not past the right edge of
                            // the plot; otherwise it is tried again on the next sub-step.
                            if (position - (size.Width / 2) <= r.Right)
                            {
                                DrawTickLabel(g, s_Gregorian, m_font, brush, position - (size.Width / 2), r.Top - cover - size.Height);
                                done = true;

                            }
                        }
                        if (y_point <= r.Right)
                        {
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, y_point, r.Top, y_point, r.Bottom);
                            g.DrawLine(m_tick_pen, y_point, r.Top, y_point, r.Top + m_tick_length);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Numeric top axis. Major ticks past the right edge are skipped entirely. Minor ticks
        /// follow the same candidate rule as on the left axis and are drawn only on linear axes.
        /// </summary>
        private void DrawTopValues(Graphics g, RectangleF r)
        {
            float x_point;
            float y_point;
            SizeF size;
            float cover = m_gap * 2;
            Brush brush = ChartResources.GetBrush(m_color);

            int size_TickValues = TickValues != null ? TickValues.Length : 0;

            for (int i = 0; i < TickValues.Length; i++)
            {
                x_point = m_trans.Forward(TickValues[i]);
                if (x_point <= r.Right)
                {
                    if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, x_point, r.Top, x_point, r.Bottom);
                    else g.DrawLine(m_tick_pen, x_point, r.Top, x_point, m_show_tick_out ? r.Top - m_tick_length : r.Top + m_tick_length);

                    // The "10" is centred on the tick above the axis, and the exponent follows it
                    // to the upper right in a smaller font.
                    if (m_axistype == TransformationType.Logarithmic)
                    {
                        size = g.MeasureString("10", m_font);
                        y_point = r.Top - cover - size.Height;
                        x_point -= size.Width / 2;
                        DrawTickLabel(g, "10", m_font, brush, x_point, y_point);
                        size = g.MeasureString(TickLabels[i], m_font);
                        DrawTickLabel(g, TickLabels[i], ChartResources.GetFont(m_font.Name, m_font.Size - 3, FontStyle.Regular), brush, x_point + cover + size.Width / 2, y_point - size.Height / 2);
                    }
                    else
                    {
                        size = g.MeasureString(TickLabels[i], m_font);
                        DrawTickLabel(g, TickLabels[i], m_font, brush, x_point - size.Width / 2, r.Top - cover - size.Height);
                        if (ShowMinor && m_axistype != TransformationType.Logarithmic)
                        {
                            double value_max = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
                            double value_major = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;

                            for (int j = 1; j <= m_major / m_pminor; j++)
                            {
                                double value_pMinor = TickValues[i];
                                value_pMinor = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_pMinor, DisplayUnits) : value_pMinor;
                                if (i < size_TickValues - 1)
                                {
                                    value_major = TickValues[i + 1];
                                    value_major = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_major, DisplayUnits) : value_major;
                                }
                                else
                                    value_major = value_max;
                                value_pMinor += j * m_pminor;

                                if (value_pMinor <= value_max && value_pMinor < value_major)
                                {
                                    value_pMinor = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(value_pMinor, ModelUnits) : value_pMinor;
                                    x_point = m_trans.Forward(value_pMinor);
                                    if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, x_point, r.Top, x_point, r.Bottom);
                                    g.DrawLine(m_tick_pen, x_point, r.Top, x_point, m_show_tick_out ? r.Top - m_tick_length / 2 : r.Top + m_tick_length / 2);
                                }
                            }
                        }
                    }
                }
            }

            foreach (double v in LeadingMinorValues())
            {
                x_point = m_trans.Forward(v);
                if (x_point < r.Left || x_point > r.Right) continue;
                if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, x_point, r.Top, x_point, r.Bottom);
                g.DrawLine(m_tick_pen, x_point, r.Top, x_point, m_show_tick_out ? r.Top - m_tick_length / 2 : r.Top + m_tick_length / 2);
            }
        }
        /// <summary>
        /// If no date ticks exist yet, a tick pass runs first. The gap walk matches the other date
        /// sides, with labels below the bottom edge. Major lines and tick marks are drawn only for
        /// dates that start a gap.
        /// </summary>
        private void DrawBottomGregorianDate(Graphics g, RectangleF r)
        {
            float x_point, y_point;
            SizeF size;
            float cover = m_gap * 2;
            Brush brush = ChartResources.GetBrush(m_color);
            string s_Gregorian = "";
            float point = 0;
            // The draw can be reached before any date pass has filled the array, for example right
            // after the axis type changes.
            if (this.DateAxis.TickValues == null) UpdateTicks();
            DateTime temp = this.DateAxis.TickValues[0];
            if (this.DateAxis.YearlyTick) PlotMinorTick(g, r, 0);
            if (this.DateAxis.MonthlyTick) PlotMinorTick(g, r, 1);
            if (this.DateAxis.WeeklyTick) PlotMinorTick(g, r, 2);
            if (this.DateAxis.DailyTick) PlotMinorTick(g, r, 3);
            if (this.DateAxis.HourlyTick) PlotMinorTick(g, r, 4);
            if (this.DateAxis.MinuteTick) PlotMinorTick(g, r, 5);
            if (this.DateAxis.SecondTick) PlotMinorTick(g, r, 6);
            DateTime dt1, dt2;
            double temp1, middle;
            int dr = 0;
            for (int i = 0; i < this.DateAxis.TickValues.Length; i++)
            {
                temp = this.DateAxis.TickValues[i];
                temp1 = this.DateAxis.TickValues[i].ToOADate() - m_parent.DateBase.ToOADate();
                x_point = m_trans.Forward(temp1);
                if (x_point > r.Right) x_point = r.Right;
                if (i < this.DateAxis.TickValues.Length - 1)
                {
                    if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, x_point, r.Bottom, x_point, r.Top);
                    g.DrawLine(m_tick_pen, x_point, r.Bottom, x_point, r.Bottom - m_tick_length);
                }
                if (i < this.DateAxis.TickValues.Length - 1)
                {
                    dt1 = this.DateAxis.TickValues[i + 1];
                    bool done = false;
                    float position = 0;
                    point = 0;
                    dt2 = temp;
                    while (temp < dt1)
                    {
                        switch (this.DateAxis.TicksMajor)
                        {
                            case DateTickType.YearTick:
                                dr = i == 0 ? 6 - temp.Month : 6;
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddMonths(dr);
                                if (point == 0) temp = new DateTime(temp.Year + 1, 1, 1);
                                else temp = temp.AddYears(1);
                                break;
                            case DateTickType.MonthTick:
                                dr = i == 0 ? System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2 - temp.Day
                                                  : System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2;
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddDays(dr);
                                if (point == 0 && temp.Month < 12)
                                    temp = new DateTime(temp.Year, temp.Month + 1, 1);
                                else temp = temp.AddMonths(1);
                                break;
                            case DateTickType.WeekTick:
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddDays(3);
                                temp = temp.AddDays(7);
                                break;
                            case DateTickType.DayTick:
                                dr = i == 0 ? (24 - temp.Hour) / 2 : 12;
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddHours(dr);
                                if (point == 0 && temp.Day < System.DateTime.DaysInMonth(temp.Year, temp.Month))
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day + 1);
                                else temp = temp.AddDays(1);
                                break;
                            case DateTickType.HourTick:
                                dr = i == 0 ? (60 - temp.Minute) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddMinutes(dr);
                                if (point == 0 && temp.Hour < 23)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour + 1, 0, 0);
                                else temp = temp.AddHours(1);
                                break;
                            case DateTickType.MinTick:
                                dr = i == 0 ? (60 - temp.Second) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) dt2 = dt2.AddSeconds(dr);
                                if (point == 0 && temp.Minute < 59)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute + 1, 0);
                                else temp = temp.AddMinutes(1);
                                break;
                        }
                        if (i == 0 && temp > dt1) temp = dt1;
                        temp1 = temp.ToOADate() - m_parent.DateBase.ToOADate();

                        point = m_trans.Forward(temp1);
                        if (!done && i < this.DateAxis.TickValues.Length - 1)
                        {
                            if (this.DateAxis.FormatDateTime == "") this.DateAxis.FormatDateTime = StringConstants.FormatDate;
                            s_Gregorian = string.Format("{0:" + this.DateAxis.FormatDateTime + "}", dt2);
                            if (!this.DateAxis.ShowPosTickLabels) position = (point + x_point) / 2;
                            else position = x_point;
                            size = g.MeasureString(s_Gregorian, m_font);
                            // The label is drawn once its left edge is not past the right edge of
                            // the plot; otherwise it is tried again on the next sub-step.
                            if (position - (size.Width / 2) <= r.Right)
                            {
                                DrawTickLabel(g, s_Gregorian, m_font, brush, position - (size.Width / 2), r.Bottom + cover);
                                done = true;

                            }
                        }
                        if (point <= r.Right)
                        {
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, point, r.Bottom, point, r.Top);
                            g.DrawLine(m_tick_pen, point, r.Bottom, point, r.Bottom - m_tick_length);
                        }
                    }
                }
            }
        }
        //Axis Labels
        public virtual void DrawBottomAxis(Graphics g, RectangleF r)
        {
            float x_point;
            SizeF size;
            // Bottom labels sit two pixels further from the axis line than on the other sides.
            float cover = m_gap * 2 + 2;
            double value_major, value_pminor, value_max;
            Brush brush = ChartResources.GetBrush(m_color);

            //Draw axis label
            SetLine(new PointF(r.Left, r.Bottom), new PointF(r.Right, r.Bottom));
            // The hit area lies below the plot and is one draw height deep.
            SetBounds(r.Left, r.Bottom, r.Right, r.Bottom + m_draw_size.Height);
            string oldtext = m_title.Text;
            if (DisplayUnits != null && m_axistype != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
            if (!HideTitle)
            {
                m_title.SetBounds(r.Left, r.Bottom + m_draw_size.Height - m_title.TextHeight, r.Right, r.Bottom + m_draw_size.Height);
                m_title.Draw(g);
            }
            m_title.Text = oldtext;

            {
                if (m_axistype == TransformationType.DateTime)
                    DrawBottomGregorianDate(g, r);
                else
                {
                    int size_TickValues = TickValues != null ? TickValues.Length : 0;
                    for (int i = 0; i < size_TickValues; i++)
                    {
                        if (!double.IsNaN(TickValues[i]))
                        {
                            x_point = m_trans.Forward(TickValues[i]);
                            // Ticks outside the plot width are skipped before their grid line,
                            // tick or label is drawn.
                            if (x_point < r.Left || x_point > r.Right) continue;
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, x_point, r.Bottom, x_point, r.Top);
                            g.DrawLine(m_tick_pen, x_point, r.Bottom, x_point, m_show_tick_out ? r.Bottom + m_tick_length : r.Bottom - m_tick_length);
                            // The "10" is centred on the tick, and the exponent starts at the
                            // tick, higher by half a line, in a smaller font.
                            if (m_axistype == TransformationType.Logarithmic)
                            {
                                size = g.MeasureString("10", m_font);
                                DrawTickLabel(g, "10", m_font, brush, x_point - size.Width / 2, r.Bottom + cover + size.Height / 2);
                                size = g.MeasureString(TickLabels[i], m_font);
                                DrawTickLabel(g, TickLabels[i], ChartResources.GetFont(m_font.Name, m_font.Size - 3, FontStyle.Regular), brush, x_point, r.Bottom + cover);
                            }
                            else
                            {
                                size = g.MeasureString(TickLabels[i], m_font);
                                DrawTickLabel(g, TickLabels[i], ChartResources.GetFont(m_font.Name, m_font.Size, FontStyle.Regular), brush, x_point - (size.Width / 2), r.Bottom + cover);
                            }
                            if (ShowMinor && m_axistype != TransformationType.Logarithmic)
                            {
                                value_max = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
                                value_major = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;

                                // Same minor candidate rule as the left axis. Each kept minor tick
                                // is also checked against the plot width before it is drawn.
                                for (int j = 1; j <= m_major / m_pminor; j++)
                                {
                                    value_pminor = TickValues[i];
                                    value_pminor = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_pminor, DisplayUnits) : value_pminor;
                                    if (i < size_TickValues - 1)
                                    {
                                        value_major = TickValues[i + 1];
                                        value_major = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_major, DisplayUnits) : value_major;
                                    }
                                    else
                                    {
                                        value_major = value_max;
                                    }
                                    value_pminor += j * m_pminor;

                                    if (value_pminor <= value_max && i <= size_TickValues - 1 && value_pminor < value_major)
                                    {
                                        value_pminor = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(value_pminor, ModelUnits) : value_pminor;
                                        x_point = m_trans.Forward(value_pminor);
                                        if (x_point >= r.Left && x_point <= r.Right)
                                        {
                                            if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, x_point, r.Bottom, x_point, r.Top);
                                            g.DrawLine(m_tick_pen, x_point, r.Bottom, x_point, m_show_tick_out ? r.Bottom + m_tick_length / 2 : r.Bottom - m_tick_length / 2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (double v in LeadingMinorValues())
            {
                x_point = m_trans.Forward(v);
                if (x_point < r.Left || x_point > r.Right) continue;
                if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, x_point, r.Bottom, x_point, r.Top);
                g.DrawLine(m_tick_pen, x_point, r.Bottom, x_point, m_show_tick_out ? r.Bottom + m_tick_length / 2 : r.Bottom - m_tick_length / 2);
            }
        }
        /// <summary>
        /// Right-side date axis: ticks and grid lines start at the right edge and run left. Each
        /// gap's label is placed level with the sub-step being drawn, just right of the axis.
        /// </summary>
        private void DrawRightGregorianDate(Graphics g, RectangleF r)
        {
            float x_point;
            SizeF size;
            float cover = m_gap * 2;
            Brush brush = ChartResources.GetBrush(m_color);
            string s_Gregorian = "";
            float y_point = 0;
            int middle = 0;
            DateTime temp = this.DateAxis.TickValues[0];
            if (this.DateAxis.YearlyTick) PlotMinorTick(g, r, 0);
            if (this.DateAxis.MonthlyTick) PlotMinorTick(g, r, 1);
            if (this.DateAxis.WeeklyTick) PlotMinorTick(g, r, 2);
            if (this.DateAxis.DailyTick) PlotMinorTick(g, r, 3);
            if (this.DateAxis.HourlyTick) PlotMinorTick(g, r, 4);
            if (this.DateAxis.MinuteTick) PlotMinorTick(g, r, 5);
            if (this.DateAxis.SecondTick) PlotMinorTick(g, r, 6);
            for (int i = 0; i < this.DateAxis.TickValues.Length; i++)
            {
                double posit_tick1 = this.DateAxis.TickValues[i].ToOADate() - m_parent.DateBase.ToOADate();
                x_point = m_trans.Forward(posit_tick1);
                if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Right, x_point, r.Left, x_point);
                g.DrawLine(m_tick_pen, r.Right, x_point, r.Right - m_tick_length, x_point);
                if (i < this.DateAxis.TickValues.Length - 1)
                {
                    temp = this.DateAxis.TickValues[i];
                    DateTime more = this.DateAxis.TickValues[i + 1];
                    bool done = false;
                    float position = 0;
                    y_point = 0;
                    DateTime pos = temp;
                    while (temp < more)
                    {
                        switch (this.DateAxis.TicksMajor)
                        {
                            case DateTickType.YearTick:
                                middle = i == 0 ? 6 - temp.Month : 6;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMonths(middle);
                                if (y_point == 0) temp = new DateTime(temp.Year + 1, 1, 1);
                                else temp = temp.AddYears(1);
                                break;
                            case DateTickType.MonthTick:
                                middle = i == 0 ? System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2 - temp.Day
                                                  : System.DateTime.DaysInMonth(temp.Year, temp.Month) / 2;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(middle);
                                if (y_point == 0 && temp.Month < 12)
                                    temp = new DateTime(temp.Year, temp.Month + 1, 1);
                                else temp = temp.AddMonths(1);
                                break;
                            case DateTickType.WeekTick:
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddDays(3);
                                temp = temp.AddDays(7);
                                break;
                            case DateTickType.DayTick:
                                middle = i == 0 ? (24 - temp.Hour) / 2 : 12;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddHours(middle);
                                if (y_point == 0 && temp.Day < System.DateTime.DaysInMonth(temp.Year, temp.Month))
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day + 1);
                                else temp = temp.AddDays(1);
                                break;
                            case DateTickType.HourTick:
                                middle = i == 0 ? (60 - temp.Minute) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddMinutes(middle);
                                if (y_point == 0 && temp.Hour < 23)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour + 1, 0, 0);
                                else temp = temp.AddHours(1);
                                break;
                            case DateTickType.MinTick:
                                middle = i == 0 ? (60 - temp.Second) / 2 : 30;
                                if (!done && !this.DateAxis.ShowPosTickLabels) pos = pos.AddSeconds(middle);
                                if (y_point == 0 && temp.Minute < 59)
                                    temp = new DateTime(temp.Year, temp.Month, temp.Day, temp.Hour, temp.Minute + 1, 0);
                                else temp = temp.AddMinutes(1);
                                break;
                        }
                        if (i == 0 && temp > more) temp = more;
                        double posit_tick = temp.ToOADate() - m_parent.DateBase.ToOADate();

                        y_point = m_trans.Forward(posit_tick);
                        if (!done && i < this.DateAxis.TickValues.Length - 1)
                        {
                            if (this.DateAxis.FormatDateTime == "") this.DateAxis.FormatDateTime = StringConstants.FormatDate;
                            s_Gregorian = string.Format("{0:" + this.DateAxis.FormatDateTime + "}", pos);
                            if (!this.DateAxis.ShowPosTickLabels) position = (y_point + x_point) / 2;
                            else position = x_point;
                            size = g.MeasureString(s_Gregorian, m_font);
                            // The label is drawn once its top is not below the bottom edge;
                            // otherwise it is tried again on the next sub-step.
                            if (y_point - (size.Height / 2) <= r.Bottom)
                            {
                                DrawTickLabel(g, s_Gregorian, m_font, brush, r.Right + cover, y_point - (size.Height / 2));
                                done = true;

                            }
                        }
                        if (y_point <= r.Bottom)
                        {
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Right, y_point, r.Left, y_point);
                            g.DrawLine(m_tick_pen, r.Right, y_point, r.Right - m_tick_length, y_point);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Numeric or date right axis. Like the top axis, it fills a missing display unit from the
        /// model units before the title prefix is built.
        /// </summary>
        public virtual void DrawRightAxis(Graphics g, RectangleF r)
        {
            float point = 0;
            float cover = m_gap * 2;
            double value_major, value_pminor, value_max;
            SizeF size;
            Brush brush = ChartResources.GetBrush(m_color);
            SetLine(new PointF(r.Right, r.Bottom), new PointF(r.Right, r.Top));
            SetBounds(r.Right, r.Bottom, r.Right + m_draw_size.Width, r.Top);
            // The display slot chosen by the unit system gets a holder and the model units, so
            // conversions and the title have a unit.
            if (DisplayUnits == null && ModelUnits != null)
            {
                if (m_units[m_uid] == null) m_units[m_uid] = new UnitDimensionless();
                m_units[m_uid].GetUnits(ModelUnits);
            }
            string oldtext = m_title.Text;
            if (DisplayUnits != null && m_axistype != TransformationType.DateTime) m_title.Text += DisplayUnits.AsPrefix();
            if (!HideTitle)
            {
                m_title.SetBounds(r.Right + m_draw_size.Width - m_title.TextWidth, r.Bottom, r.Right + m_draw_size.Width, r.Top);
                m_title.Draw(g);
            }
            m_title.Text = oldtext;
            {
                if (m_axistype == TransformationType.DateTime)
                    DrawRightGregorianDate(g, r);
                else
                {
                    int size_TickValues = TickValues != null ? TickValues.Length : 0;
                    for (int i = 0; i < TickValues.Length; i++)
                    {
                        // Ticks are compared with the max as decimals. The conversion keeps at
                        // most 15 significant digits, so a tick above the max only by binary
                        // rounding still counts as inside.
                        if ((decimal)TickValues[i] <= (decimal)m_max)
                        {
                            point = m_trans.Forward(TickValues[i]);
                            if (m_parent.ShowGrid && ShowMajorGridLine) g.DrawLine(m_major_pen, r.Right, point, r.Left, point);
                            g.DrawLine(m_tick_pen, r.Right, point, m_show_tick_out ? r.Right + m_tick_length : r.Right - m_tick_length, point);
                        }
                        if (m_axistype == TransformationType.Logarithmic)
                        {
                            size = g.MeasureString("10", m_font);
                            DrawTickLabel(g, "10", m_font, brush, r.Right + cover, point - (size.Height / 2));
                            size = g.MeasureString(TickLabels[i], m_font);
                            DrawTickLabel(g, TickLabels[i], ChartResources.GetFont(m_font.Name, m_font.Size - 3, FontStyle.Regular), brush, r.Right + cover + size.Width, point - size.Height);
                        }
                        else
                        {
                            size = g.MeasureString(TickLabels[i], m_font);
                            DrawTickLabel(g, TickLabels[i], m_font, brush, r.Right + cover, point - (size.Height / 2));
                            if (ShowMinor && m_axistype != TransformationType.Logarithmic)
                            {
                                value_max = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(m_max, DisplayUnits) : m_max;
                                value_major = ModelUnits != null ? ModelUnits.ConvertTo(m_major, DisplayUnits) : m_major;
                                for (int j = 1; j <= m_major / m_pminor; j++)
                                {
                                    value_pminor = TickValues[i];
                                    value_pminor = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_pminor, DisplayUnits) : value_pminor;
                                    if (i < size_TickValues - 1)
                                    {
                                        value_major = TickValues[i + 1];
                                        value_major = DisplayUnits != null && ModelUnits != null ? ModelUnits.ConvertTo(value_major, DisplayUnits) : value_major;
                                    }
                                    else
                                        value_major = value_max;
                                    value_pminor += j * m_pminor;

                                    if (value_pminor <= value_max && value_pminor < value_major)
                                    {
                                        value_pminor = DisplayUnits != null && ModelUnits != null ? DisplayUnits.ConvertTo(value_pminor, ModelUnits) : value_pminor;
                                        point = m_trans.Forward(value_pminor);
                                        if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Right, point, r.Left, point);
                                        g.DrawLine(m_tick_pen, r.Right, point, m_show_tick_out ? r.Right + m_tick_length / 2 : r.Right - m_tick_length / 2, point);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (double v in LeadingMinorValues())
            {
                point = m_trans.Forward(v);
                if (point < r.Top || point > r.Bottom) continue;
                if (m_parent.ShowGrid && ShowMinorGridLine) g.DrawLine(m_minor_pen, r.Right, point, r.Left, point);
                g.DrawLine(m_tick_pen, r.Right, point, m_show_tick_out ? r.Right + m_tick_length / 2 : r.Right - m_tick_length / 2, point);
            }
        }
        /// <summary>
        /// Entry point for painting. It returns without a parent, when the axis is hidden, or
        /// before the pass for the current axis type has produced ticks.
        /// </summary>
        public void Draw(Graphics g, RectangleF r)
        {
            if (m_parent == null || !m_visible) return;
            if (AxisType != TransformationType.DateTime && TickValues == null) return;
            if (AxisType == TransformationType.DateTime && this.DateAxis.TickValues == null) return;
            // SetLine copies the type of the current mapping into the new one, so the type is set
            // before the side method runs.
            m_trans.Type = m_axistype;
            switch (m_type)
            {
                case DockStyle.Left:
                    DrawLeftAxis(g, r);
                    break;
                case DockStyle.Right:
                    DrawRightAxis(g, r);
                    break;
                case DockStyle.Bottom:
                    DrawBottomAxis(g, r);
                    break;
                case DockStyle.Top:
                    DrawTopAxis(g, r);
                    break;
            }
            // The axis line is drawn last, over the ticks, between the points SetLine stored
            // during the side method.
            g.DrawLine(m_axis_pen, m_begin, m_end);
        }
        /// <summary>
        /// Writes the settings as prefix.Key=value lines, in the layout ReadIniFile reads back.
        /// Unlike WriteIniFile11, doubles are written without the round-trip "R" format.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".Type={0}", (int)m_type);
            fo.WriteLine(prefix + ".Visible={0}", m_visible);
            m_title.WriteIniFile(fo, prefix + ".Title");
            fo.WriteLine(prefix + ".Reverse={0}", m_reverse);
            fo.WriteLine(prefix + ".AutoScale={0}", m_auto_scale);
            fo.WriteLine(prefix + ".AutoMajor={0}", m_auto_major);
            fo.WriteLine(prefix + ".AutoMinor={0}", m_auto_minor);
            fo.WriteLine(prefix + ".Min={0}", m_min);
            fo.WriteLine(prefix + ".Max={0}", m_max);
            fo.WriteLine(prefix + ".Origin={0}", m_origin);
            fo.WriteLine(prefix + ".Major={0}", m_major);
            fo.WriteLine(prefix + ".Minor={0}", m_pminor);
            fo.WriteLine(prefix + ".AutoPrec={0}", this.AutoPrecision);
            fo.WriteLine(prefix + ".Format={0}", m_format);
            fo.WriteLine(prefix + ".UnitSystem={0}", (int)this.UnitSystem);
            if (Units[0] != null)
                Units[0].WriteIniFile(fo, prefix + ".parUnits_0");
            if (Units[1] != null)
                Units[1].WriteIniFile(fo, prefix + ".parUnits_1");
            fo.WriteLine(prefix + ".Format={0}", m_format);
            IniFileExtensions.WriteColor(fo, prefix + ".Color={0}", m_color);
            IniFileExtensions.WriteFont(fo, prefix + ".Font", m_font);
            fo.WriteLine(prefix + ".TickLength={0}", m_tick_length);
            fo.WriteLine(prefix + ".Gap={0}", m_gap);
            IniFileExtensions.WritePen(fo, prefix + ".AxisLine", m_axis_pen);
            IniFileExtensions.WritePen(fo, prefix + ".TickLine", m_tick_pen);
            IniFileExtensions.WritePen(fo, prefix + ".MajorGrid", m_major_pen);
            IniFileExtensions.WritePen(fo, prefix + ".MinorGrid", m_minor_pen);
            fo.WriteLine(prefix + ".AxisType={0}", (int)m_axistype);
            fo.WriteLine(prefix + ".ShowMajorGridLine={0}", ShowMajorGridLine);
            fo.WriteLine(prefix + ".ShowMinorGridLine={0}", ShowMinorGridLine);
            fo.WriteLine(prefix + ".ShowTickOut={0}", m_show_tick_out);
            // Date settings are written under the fixed name DateAxis without the prefix, which is
            // also the name ReadIniFile reads them from.
            if (m_axistype == TransformationType.DateTime) DateAxis.WriteIniFile(fo, "DateAxis");
        }
        /// <summary>
        /// Writes unprefixed keys for a section of their own. Doubles use "R" so they read back to
        /// the same value.
        /// </summary>
        public void WriteIniFile11(StreamWriter fo)
        {
            fo.WriteLine("Type={0}", (int)m_type);
            fo.WriteLine("Visible={0}", m_visible);
            m_title.WriteIniFile(fo, "Title");
            fo.WriteLine("Reverse={0}", m_reverse);
            fo.WriteLine("AutoScale={0}", m_auto_scale);
            fo.WriteLine("AutoMajor={0}", m_auto_major);
            fo.WriteLine("AutoMinor={0}", m_auto_minor);
            fo.WriteLine("Min={0:R}", m_min);
            fo.WriteLine("Max={0:R}", m_max);
            // The Fitted key is written only while the range is held; ReadIniFile11 uses it to
            // restore FittedMin and FittedMax.
            if (IsFitted) fo.WriteLine("Fitted=True");
            fo.WriteLine("Origin={0:R}", m_origin);
            fo.WriteLine("Major={0:R}", m_major);
            fo.WriteLine("Minor={0:R}", m_pminor);
            fo.WriteLine("AutoPrec={0}", this.AutoPrecision);
            fo.WriteLine("Format={0}", m_format);
            fo.WriteLine("UnitSystem={0}", (int)this.UnitSystem);
            if (Units[0] != null)
                Units[0].WriteIniFile(fo, "parUnits_0");
            if (Units[1] != null)
                Units[1].WriteIniFile(fo, "parUnits_1");
            fo.WriteLine("Format={0}", m_format);
            IniFileExtensions.WriteColor(fo, "Color={0}", m_color);
            IniFileExtensions.WriteFont(fo, "Font", m_font);
            fo.WriteLine("TickLength={0}", m_tick_length);
            fo.WriteLine("Gap={0}", m_gap);
            IniFileExtensions.WritePen(fo, "AxisLine", m_axis_pen);
            IniFileExtensions.WritePen(fo, "TickLine", m_tick_pen);
            IniFileExtensions.WritePen(fo, "MajorGrid", m_major_pen);
            IniFileExtensions.WritePen(fo, "MinorGrid", m_minor_pen);
            fo.WriteLine("AxisType={0}", (int)m_axistype);
            fo.WriteLine("ShowMajorGridLine={0}", ShowMajorGridLine);
            fo.WriteLine("ShowMinorGridLine={0}", ShowMinorGridLine);
            fo.WriteLine("ShowTickOut={0}", m_show_tick_out);
            if (m_axistype == TransformationType.DateTime) DateAxis.WriteIniFile(fo, "DateAxis");
        }
        /// <summary>
        /// Saves the same keys as WriteIniFile11 through CommonLib.SaveSettingSession into a named
        /// section; this method writes no Fitted key.
        /// </summary>
        public void UpdateIniFile11(string section)
        {
            CommonLib.SaveSettingSession(section, "Type", ((int)m_type).ToString());
            CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
            m_title.UpdateIniFile(section, "Title");
            CommonLib.SaveSettingSession(section, "Reverse", m_reverse.ToString());
            CommonLib.SaveSettingSession(section, "AutoScale", m_auto_scale.ToString());
            CommonLib.SaveSettingSession(section, "AutoMajor", m_auto_major.ToString());
            CommonLib.SaveSettingSession(section, "AutoMinor", m_auto_minor.ToString());
            CommonLib.SaveSettingSession(section, "Min", m_min.ToString("R"));
            CommonLib.SaveSettingSession(section, "Max", m_max.ToString("R"));
            CommonLib.SaveSettingSession(section, "Origin", m_origin.ToString("R"));
            CommonLib.SaveSettingSession(section, "Major", m_major.ToString("R"));
            CommonLib.SaveSettingSession(section, "Minor", m_pminor.ToString("R"));
            CommonLib.SaveSettingSession(section, "AutoPrec", this.AutoPrecision.ToString());
            CommonLib.SaveSettingSession(section, "Format", m_format.ToString());
            CommonLib.SaveSettingSession(section, "UnitSystem", ((int)this.UnitSystem).ToString());
            if (Units[0] != null)
                Units[0].UpdateIniFile(section, "parUnits_0");
            if (Units[1] != null)
                Units[1].UpdateIniFile(section, "parUnits_1");
            CommonLib.SaveSettingSession(section, "Format", m_format.ToString());
            IniFileExtensions.UpdateColor(section, "Color", m_color);
            IniFileExtensions.UpdateFont(section, "Font", m_font);
            CommonLib.SaveSettingSession(section, "TickLength", m_tick_length.ToString());
            CommonLib.SaveSettingSession(section, "Gap", m_gap.ToString());
            IniFileExtensions.UpdatePen(section, "AxisLine", m_axis_pen);
            IniFileExtensions.UpdatePen(section, "TickLine", m_tick_pen);
            IniFileExtensions.UpdatePen(section, "MajorGrid", m_major_pen);
            IniFileExtensions.UpdatePen(section, "MinorGrid", m_minor_pen);
            CommonLib.SaveSettingSession(section, "AxisType", ((int)m_axistype).ToString());
            CommonLib.SaveSettingSession(section, "ShowMajorGridLine", ShowMajorGridLine.ToString());
            CommonLib.SaveSettingSession(section, "ShowMinorGridLine", ShowMinorGridLine.ToString());
            CommonLib.SaveSettingSession(section, "ShowTickOut", m_show_tick_out.ToString());
            if (m_axistype == TransformationType.DateTime) DateAxis.UpdateIniFile(section, "DateAxis");
        }
        /// <summary>
        /// Reads what WriteIniFile wrote. Limits are read only for a fixed-scale axis, and
        /// intervals only when their auto flag is off, so auto values wait for the next tick pass.
        /// The model unit slot is loaded only with LoadData, while the display slot is replaced
        /// here by a UnitLengthMeter filled from the file. No tick pass runs here.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix, bool LoadData = false, bool LoadTitle = false)
        {
            m_type = (DockStyle)fi.ReadInteger(section, prefix + ".Type", 0);
            m_visible = fi.ReadBoolean(section, prefix + ".Visible", false);
            m_title.ReadIniFile(fi, section, prefix + ".Title", LoadTitle);
            m_reverse = fi.ReadBoolean(section, prefix + ".Reverse", false);
            m_auto_scale = fi.ReadBoolean(section, prefix + ".AutoScale", true);
            m_auto_major = fi.ReadBoolean(section, prefix + ".AutoMajor", true);
            m_auto_minor = fi.ReadBoolean(section, prefix + ".AutoMinor", true);

            // Missing keys give the default limits -1 and 1 and no origin.
            if (!m_auto_scale)
            {
                m_min = fi.ReadDouble(section, prefix + ".Min", -1.0);
                m_max = fi.ReadDouble(section, prefix + ".Max", 1.0);
                m_origin = fi.ReadDouble(section, prefix + ".Origin", double.NaN);
            }
            if (!m_auto_major)
            {
                m_major = fi.ReadDouble(section, prefix + ".Major", 1.0);
            }
            if (!m_auto_minor)
            {
                m_pminor = fi.ReadDouble(section, prefix + ".Minor", 0.5);
            }
            UnitSystem = (EVRALIX.Common.UnitConversion.UnitSystem)fi.ReadInteger(section, prefix + ".UnitSystem", 0);
            if (LoadData) { Units[0] = new UnitLengthMeter(); Units[0].ReadIniFile(fi, section, prefix + ".parUnits_0"); }//SI
            Units[1] = new UnitLengthMeter(); Units[1].ReadIniFile(fi, section, prefix + ".parUnits_1");//DisplayUnits
            m_auto_prec = fi.ReadBoolean(section, prefix + ".AutoPrec", true);
            m_format = fi.ReadString(section, prefix + ".Format", "#0.00");
            m_color = IniFileExtensions.ReadColor(fi, section, prefix + ".Color", "ff000000");
            m_font = IniFileExtensions.ReadFont(fi, section, prefix + ".Font");
            m_tick_length = (float)fi.ReadDouble(section, prefix + ".TickLength", 8.0);
            m_gap = (float)fi.ReadDouble(section, prefix + ".Gap", 2.0);
            m_axis_pen = IniFileExtensions.ReadPen(fi, section, prefix + ".AxisLine", null);
            m_tick_pen = IniFileExtensions.ReadPen(fi, section, prefix + ".TickLine", null);
            m_major_pen = IniFileExtensions.ReadPen(fi, section, prefix + ".MajorGrid", null);
            m_minor_pen = IniFileExtensions.ReadPen(fi, section, prefix + ".MinorGrid", null);
            m_axistype = (TransformationType)fi.ReadInteger(section, prefix + ".AxisType", 0);
            ShowMajorGridLine = fi.ReadBoolean(section, prefix + ".ShowMajorGridLine", ShowMajorGridLine);
            ShowMinorGridLine = fi.ReadBoolean(section, prefix + ".ShowMinorGridLine", ShowMinorGridLine);
            m_show_tick_out = fi.ReadBoolean(section, prefix + ".ShowTickOut", false);
            if (m_axistype == TransformationType.DateTime) DateAxis.ReadIniFile(fi, section, "DateAxis");
        }

        /// <summary>
        /// Reads the section named section.prefix that WriteIniFile11 wrote. A section with no keys
        /// leaves the axis unchanged, and no tick pass runs here.
        /// </summary>
        public void ReadIniFile11(IniFile fi, string section, string prefix, bool LoadData = false, bool LoadTitle = false)
        {
            string info = section + "." + prefix;
            Dictionary<string, string> sec = new Dictionary<string, string>();
            sec = fi.ReadSection(info);
            if (sec.Count > 0)
            {
                m_type = (DockStyle)fi.ReadInteger(info, "Type", 0);
                m_visible = fi.ReadBoolean(info, "Visible", false);
                m_title.ReadIniFile(fi, info, "Title", LoadTitle);
                m_reverse = fi.ReadBoolean(info, "Reverse", false);
                m_auto_scale = fi.ReadBoolean(info, "AutoScale", true);
                m_auto_major = fi.ReadBoolean(info, "AutoMajor", true);
                m_auto_minor = fi.ReadBoolean(info, "AutoMinor", true);

                bool wasFitted = false;
                if (!m_auto_scale)
                {
                    m_min = fi.ReadDouble(info, "Min", -1.0);
                    m_max = fi.ReadDouble(info, "Max", 1.0);
                    m_origin = fi.ReadDouble(info, "Origin", double.NaN);
                    wasFitted = fi.ReadBoolean(info, "Fitted", false);
                }
                // The fitted pair is restored from the read limits only when a fixed-scale axis
                // has the Fitted flag. Otherwise it is reset to NaN, so IsFitted reports false
                // after loading.
                FittedMin = wasFitted ? m_min : double.NaN;
                FittedMax = wasFitted ? m_max : double.NaN;
                if (!m_auto_major)
                {
                    m_major = fi.ReadDouble(info, "Major", 1.0);
                }
                if (!m_auto_minor)
                {
                    m_pminor = fi.ReadDouble(info, "Minor", 0.5);
                }
                UnitSystem = (EVRALIX.Common.UnitConversion.UnitSystem)fi.ReadInteger(info, "UnitSystem", 0);
                if (LoadData) { Units[0] = new UnitLengthMeter(); Units[0].ReadIniFile(fi, info, "parUnits_0"); }//SI
                Units[1] = new UnitLengthMeter(); Units[1].ReadIniFile(fi, info, "parUnits_1");//DisplayUnits
                m_auto_prec = fi.ReadBoolean(info, "AutoPrec", true);
                m_format = fi.ReadString(info, "Format", "#0.00");
                m_color = IniFileExtensions.ReadColor(fi, info, "Color", "ff000000");
                m_font = IniFileExtensions.ReadFont(fi, info, "Font");
                m_tick_length = (float)fi.ReadDouble(info, "TickLength", 8.0);
                m_gap = (float)fi.ReadDouble(info, "Gap", 2.0);
                m_axis_pen = IniFileExtensions.ReadPen(fi, info, "AxisLine", null);
                m_tick_pen = IniFileExtensions.ReadPen(fi, info, "TickLine", null);
                m_major_pen = IniFileExtensions.ReadPen(fi, info, "MajorGrid", null);
                m_minor_pen = IniFileExtensions.ReadPen(fi, info, "MinorGrid", null);
                m_axistype = (TransformationType)fi.ReadInteger(info, "AxisType", 0);
                ShowMajorGridLine = fi.ReadBoolean(info, "ShowMajorGridLine", ShowMajorGridLine);
                ShowMinorGridLine = fi.ReadBoolean(info, "ShowMinorGridLine", ShowMinorGridLine);
                m_show_tick_out = fi.ReadBoolean(info, "ShowTickOut", false);
                if (m_axistype == TransformationType.DateTime) DateAxis.ReadIniFile(fi, info, "DateAxis");
            }
        }

        /// <summary>
        /// Text for inspection: the title, then the range as [min:major:max], then the
        /// transformation.
        /// </summary>
        public override string ToString()
        {
            return string.Format("A-xis: {0}\nRange: [{1}:{2}:{3}]\n{4}", this.Title.Text, m_min, m_major, m_max, m_trans.ToString());
        }
    }
}
