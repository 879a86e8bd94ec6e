/*
 * Chart user control that keeps data series, two titles, four axes, a legend, markers and
 * comments, and lays them all out around a plot rectangle on each draw. OnPaint renders the whole
 * chart into a cached bitmap and copies it to the screen. A cursor move inside the plot only
 * redraws a crosshair and readout over that cached image, using a set of flags that Invalidate and
 * OnInvalidated share. Mouse down picks the element under the cursor and can start a legend or
 * marker drag. Layout and styling can be copied from another chart, saved as INI-style sections,
 * and read back by position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX
{
    /// <summary>
    /// Most state here is tied to the last layout pass: Draw recomputes m_rect, and hit tests,
    /// crosshair drawing, readout placement, paint error text and marker dragging all use that
    /// rectangle until the next pass.
    /// </summary>
    [Serializable]
    public class EVRALIXChart : UserControl
    {
        /// <summary>
        /// Series are drawn in list order, so a later series paints over an earlier one. Add
        /// appends to this list and binds the series' axes; Clear empties it but leaves axis ranges
        /// as they are.
        /// </summary>
        private List<ChartSeries> m_series = new List<ChartSeries>();
        private Pen m_grid_pen = new Pen(Color.Gray, 0.1f);

        /// <summary>
        /// Stored design size in pixels, exposed as cWidth and cHeight. The constructor uses it to
        /// size the control and place the legend, and ReadIniFile overwrites it and resizes the
        /// control to match.
        /// </summary>
        private int m_width = 1200;
        private int m_height = 460;
        /// <summary>
        /// Draw adds these paddings around the plot rectangle; when a title or axis is hidden, Draw
        /// uses m_pad_top in place of that element's height.
        /// </summary>
        protected float m_pad_top = 4;
        protected float m_pad_left = 4;
        protected float m_pad_right = 4;
        protected float m_pad_bottom = 4;
        protected float m_title_gap = 4;
        protected float m_title_pad = 0;

        /// <summary>
        /// Add takes the next colour from here for each new series, so series colours follow the
        /// order in which series are added.
        /// </summary>
        protected EVRALIX.Common.Graphics.ColorChart m_colors = new EVRALIX.Common.Graphics.ColorChart(false);
        /// <summary>
        /// Cache of the fully drawn chart. A full paint clears it and redraws into it; an
        /// overlay-only paint copies it unchanged. EnsureDrawingBuffer replaces it when the client
        /// size changes, and Dispose releases it.
        /// </summary>
        protected Bitmap m_bitmap;
        /// <summary>
        /// One pen instance backs both BoxStyle and BoxLines, so setting either property changes
        /// the other. ReadIniFile replaces it with whatever ReadPen returns, with null passed as
        /// the default.
        /// </summary>
        protected Pen m_box = new Pen(Color.Black, 2);

        protected List<ChartMarker> m_marker = new List<ChartMarker>();
        protected List<EVRALIX.Comments> m_comments = new List<Comments>();

        /// <summary>
        /// Plot area in client pixels from the last Draw that did not skip layout. Until the first
        /// Draw it is an empty rectangle at the origin, so IsInside is true only for the point
        /// (0,0).
        /// </summary>
        protected RectangleF m_rect = new RectangleF();
        /// <summary>
        /// Index into Markers of the marker that OnMouseDown picked. It is meaningful only while
        /// IsMoveLegend is false and IsMoveMarker is set, or until the next mouse down.
        /// </summary>
        protected int m_imarker;
        /// <summary>
        /// DateTime axis values are treated as a day count measured from this base date.
        /// FormatAxisValue adds its OLE Automation date before formatting. The constructor sets it
        /// to the first of January of the current year.
        /// </summary>
        protected DateTime m_datebase;
        /// <summary>
        /// Mouse position and legend location recorded on mouse down over the legend, as the origin
        /// of a legend drag.
        /// </summary>
        protected double m_xLegendOld = 0, m_yLegendOld = 0;
        protected double m_xLegendPosOld = 0, m_yLegendPosOld = 0;

        protected double m_xl;
        protected double m_yl;
        /// <summary>
        /// Holds the message of the first exception raised during a paint pass. ReportPaintError
        /// keeps only the first one, and DrawPaintError takes it and clears it so the text is drawn
        /// once.
        /// </summary>
        protected string m_paint_error;

        /// <summary>
        /// This field hides the inherited Control.Name property inside the class.
        /// InitializeComponent assigns "EVRALIXChart" to it after this initializer runs, so it
        /// holds that value after construction, and the accessible name falls back to it.
        /// </summary>
        public string Name = "";
        /// <summary>
        /// ReadIniFile sets this from the Format key, with "1" as the default. Only the exact
        /// string "1.1" selects the ReadIniFile11 readers for the legend, titles, axes, series,
        /// markers and comments.
        /// </summary>
        public string iniFormat = "1";
        public ChartTitle MainTitle;
        public ChartTitle SubTitle;
        public ChartAxis TopAxis;
        public ChartAxis LeftAxis;
        public ChartAxis RightAxis;
        public ChartAxis BottomAxis;
        public ChartLegend Legend;
        public bool ShowGrid = false;
        public bool ShowBox = true;
        public bool ShowMarker = false;
        public bool IsSettingLoaded = false;
        public bool IsInit = false;
        public ApplyLayoutOption LayoutOpts;
        public int nMajorTick = 10;
        public int nMarkers = 5;
        public bool[] LoadLayoutOpts;
        /// <summary>
        /// When this equals DrawMode.R, OnPaint outlines PrevRec in white and LastRec in black on
        /// the screen after copying the bitmap, so these outlines never enter the cache.
        /// </summary>
        public EVRALIX.Common.Enums.DrawMode DrawMode;
        public RectangleF PrevRec = new RectangleF();
        public RectangleF LastRec = new RectangleF();
        /// <summary>
        /// Draw paints the series only while this is below 3.
        /// </summary>
        public int ChartType = 0;
        /// <summary>
        /// Refilled by InitMarker and InitComments. Saving and loading pair each item with a
        /// numbered section by its position in the list, counting from 1.
        /// </summary>
        public List<ChartMarker> Markers = new List<ChartMarker>();
        public List<Comments> Comments = new List<Comments>();

        // Tracking-cursor readout mode (value crosshair +/- nearest data point label).
        public ChartTrackingMode TrackingMode = ChartTrackingMode.None;
        /// <summary>
        /// Colour used for the crosshair, the nearest-point ring and the readout border.
        /// </summary>
        public Color TrackingColor = Color.DimGray;

        private bool m_track_on;              // the cursor is currently inside this chart
        private bool m_overlay_only;          // next paint repaints the cached bitmap and redraws only the readout
        private bool m_overlay_request;       // set while an overlay-only invalidation is being raised
        private bool m_full_pending;          // a full redraw was asked for since the last paint
        /// <summary>
        /// Last mouse position in client pixels, set by UpdateTracking and read by DrawTracking and
        /// DrawReadout.
        /// </summary>
        private Point m_track_pos = Point.Empty;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object Selection = null;
        /// <summary>
        /// While IsMoveLegend is true, Draw skips layout, box, titles, axes, markers and series.
        /// Both flags also stop tracking updates in OnMouseMove.
        /// </summary>
        public bool IsMoveLegend = false;
        public bool IsMoveMarker = false;

        public event EventHandler<PaintEventArgs> PrePaint;
        public event EventHandler<PaintEventArgs> PostPaint;
        /// <summary>
        /// Raised on each tracked mouse move inside the plot, with the nearest point or the cursor
        /// position in data coordinates. It is raised once with null data when the cursor leaves
        /// the plot.
        /// </summary>
        public event EventHandler<ChartPointHoverEventArgs> PointHovered;

        /// <summary>
        /// InitializeComponent runs first and sets a 500x284 size; the next line then replaces that
        /// with cWidth by cHeight, which is 1200x460 by default. Components are built after the
        /// control exists because each takes this chart as its owner.
        /// </summary>
        public EVRALIXChart()
        {

            InitializeComponent();
            base.Size = new Size(cWidth, cHeight);
            m_datebase = new DateTime(DateTime.Now.Year, 1, 1);

            // Each full paint clears the bitmap with this colour before drawing.
            BackgroundColor = Color.White;

            // init chart labels
            MainTitle = new ChartTitle(this, DockStyle.Top, true, "Main Title");
            MainTitle.Font = new Font(StringConstants.FontName, 14, FontStyle.Bold);
            SubTitle = new ChartTitle(this, DockStyle.Top, true, "Sub Title");
            SubTitle.Font = new Font(StringConstants.FontName, 12, FontStyle.Bold);
            TopAxis = new ChartAxis(this, DockStyle.Top, false, "X2");
            TopAxis.Zoomable = true;
            LeftAxis = new ChartAxis(this, DockStyle.Left, true, "Y1");
            LeftAxis.Zoomable = false;
            RightAxis = new ChartAxis(this, DockStyle.Right, false, "Y2");
            RightAxis.Zoomable = false;
            // The right axis starts with zero-width major and minor line pens and with both
            // grid-line flags off.
            RightAxis.MajorLines.Width = 0;
            RightAxis.MinorLines.Width = 0;
            RightAxis.ShowMajorGridLine = false;
            RightAxis.ShowMinorGridLine = false;
            BottomAxis = new ChartAxis(this, DockStyle.Bottom, true, "X1");
            BottomAxis.Zoomable = true;
            // The integer division happens before conversion to float, so the default 1200x460
            // size places the legend at (600, 153).
            Legend = new ChartLegend(this, new PointF(cWidth/2, cHeight/3), DockStyle.None);
            // The markers and comments are created after the axes, since each marker and comment
            // receives this chart when it is constructed.
            InitMarker();
            InitComments();
        }

        #region Properties

        /// <summary>
        /// axes can be initialized with data before adding series
        /// this function gets the users primary axes which may not
        /// be the chart defaults
        /// </summary>

        public ChartAxis PrimaryXAxis()
        {
            // Picks the bottom axis whenever it is visible and otherwise falls back to the top
            // axis, even if that one is hidden as well. Marker dragging and the tracking readout
            // convert through these primary axes.
            if (BottomAxis.Visible)
                return BottomAxis;
            else
                return TopAxis;
        }

        public ChartAxis PrimaryYAxis()
        {
            if (LeftAxis.Visible)
                return LeftAxis;
            else
                return RightAxis;
        }

        public Color BackgroundColor { get; set; }

        /// <summary>
        /// BoxStyle and BoxLines read and write the same pen field, so they are two names for one
        /// value.
        /// </summary>
        public Pen BoxStyle
        {
            get { return m_box; }
            set { m_box = value; }
        }

        public DateTime DateBase
        {
            get { return m_datebase; }
            set { m_datebase = value;  }
        }

        public Pen BoxLines
        {
            get { return m_box; }
            set { m_box = value; }
        }

        public Pen GridLines
        {
            get { return m_grid_pen; }
            set { m_grid_pen = value; }
        }

        public float PaddingTop
        {
            get { return m_pad_top; }
            set { m_pad_top = value; }
        }

        public float PaddingLeft
        {
            get { return m_pad_left; }
            set { m_pad_left = value; }
        }

        public float PaddingRight
        {
            get { return m_pad_right; }
            set { m_pad_right = value; }
        }

        public float PaddingBottom
        {
            get { return m_pad_bottom; }
            set { m_pad_bottom = value; }
        }

        public float TitlePadding
        {
            get { return m_title_pad; }
            set { m_title_pad = value; }
        }

        public float TitleGap
        {
            get { return m_title_gap; }
            set { m_title_gap = value; }
        }

        /// <summary>
        /// A bitmap assigned here is drawn into on the next full paint only if its size equals
        /// ClientSize; otherwise EnsureDrawingBuffer disposes it and allocates a new one.
        /// </summary>
        public Bitmap Bitmap
        {
            get { return m_bitmap; }
            set { m_bitmap = value; }
        }

        /// <summary>
        /// Setting cWidth or cHeight only stores the design size; it does not resize the control.
        /// ReadIniFile is the path that updates both.
        /// </summary>
        public int cWidth
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public int cHeight
        {
            get { return m_height; }
            set { m_height = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ChartSeries> ChartSeries
        {
            get
            {
                return m_series;
            }
            set
            {
                m_series = value;
            }
        }
        #endregion

        /// <summary>
        /// The bounds are inclusive and compared against m_rect in client pixels, so a point
        /// exactly on the plot border counts as inside.
        /// </summary>
        public bool IsInside(Point point)
        {
            return point.X >= m_rect.Left
                && point.X <= m_rect.Right
                && point.Y >= m_rect.Top
                && point.Y <= m_rect.Bottom;
        }

        /// <summary>
        /// Axis ranges are left unchanged here. Because Count becomes 0, the next Add replaces both
        /// axis ranges of that series outright.
        /// </summary>
        public void Clear()
        {
            m_series.Clear();
        }

        /// <summary>
        /// Init chart markers
        /// </summary>
        public void InitMarker()
        {
            if (Markers == null)
                Markers = new List<ChartMarker>();
            Markers.Clear();
            for (int i = 0; i < 5; i++)
            {
                ChartMarker cm = new ChartMarker(this);
                cm.Title = "Marker_" + (i + 1).ToString();
                Markers.Add(cm);
            }
        }
        /// <summary>
        /// Init chart comments
        /// </summary>
        public void InitComments()
        {
            if (this.Comments == null)
                this.Comments = new List<Comments>();
            this.Comments.Clear();
            for (int i = 0; i < 2; i++)
            {
                Comments cm = new Comments(this);
                cm.Title = "Comment_" + (i + 1).ToString();
                this.Comments.Add(cm);
            }
        }

        /// <summary>
        /// Binds the series to axes by dock side: Bottom selects BottomAxis and any other value
        /// selects TopAxis; Left selects LeftAxis and any other value selects RightAxis. It then
        /// widens those axes to cover the series. For example, an auto-scaling X axis at 0..10 that
        /// gets a series spanning -2..5 ends at -2..10. The first series added replaces both ranges
        /// even when AutoScale is off.
        /// </summary>
        public void Add(ChartSeries series)
        {
            ChartAxis xAxis = (series.XDockType == DockStyle.Bottom) ? BottomAxis : TopAxis;
            ChartAxis yAxis = (series.YDockType == DockStyle.Left) ? LeftAxis : RightAxis;

            // new colors per trace
            series.SetSeriesColor(m_colors.NextColor());
            series.Parent = this; 
            

            // A zero-width range is widened by half a unit on each side before merging. NaN bounds
            // fail the equality test and are left for the NaN checks below.
            if (xAxis.MaxVal == xAxis.MinVal)
            {
                xAxis.MinVal -= .5;
                xAxis.MaxVal += .5;
            }

            if (yAxis.MaxVal == yAxis.MinVal)
            {
                yAxis.MinVal -= .5;
                yAxis.MaxVal += .5;
            }
            
            if (xAxis.AutoScale || m_series.Count == 0)
            {
                // Comparisons with NaN are always false, so without the IsNaN test a NaN bound
                // would never be replaced by the series' range.
                if (m_series.Count == 0 || Double.IsNaN(xAxis.MinVal) || xAxis.MinVal > series.Xmin)
                    xAxis.MinVal = series.Xmin;

                if (m_series.Count == 0 || Double.IsNaN(xAxis.MaxVal) || xAxis.MaxVal < series.Xmax)
                    xAxis.MaxVal = series.Xmax;

                // Checked again after merging: a first series with Xmin = Xmax = 3 gives an axis
                // of 2.5..3.5.
                if (xAxis.MaxVal == xAxis.MinVal)
                {
                    xAxis.MinVal -= .5;
                    xAxis.MaxVal += .5;
                }
                // Ticks and the visible window are updated only when MaxVal is finite and not NaN.
                // MinVal is not tested here. The view is reset to the full range, so any zoom on
                // this axis is discarded.
                if (!Double.IsInfinity(xAxis.MaxVal) && !Double.IsNegativeInfinity(xAxis.MaxVal) && !Double.IsNaN(xAxis.MaxVal))
                {
                    xAxis.UpdateTicks();
                    xAxis.MaxView = xAxis.MaxVal;
                    xAxis.MinView = xAxis.MinVal;
                }
            }

            if (yAxis.AutoScale || m_series.Count == 0)
            {
                if (m_series.Count == 0 || yAxis.MinVal > series.Ymin || Double.IsNaN(yAxis.MinVal))
                    yAxis.MinVal = series.Ymin;

                if (m_series.Count == 0 || yAxis.MaxVal < series.Ymax || Double.IsNaN(yAxis.MaxVal))
                    yAxis.MaxVal = series.Ymax;

                if (yAxis.MaxVal == yAxis.MinVal)
                {
                    yAxis.MinVal -= .5;
                    yAxis.MaxVal += .5;
                }
                if (!Double.IsInfinity(yAxis.MaxVal) && !Double.IsNegativeInfinity(yAxis.MaxVal) && !Double.IsNaN(yAxis.MaxVal))
                {
                    yAxis.UpdateTicks();
                    yAxis.MaxView = yAxis.MaxVal;
                    yAxis.MinView = yAxis.MinVal;
                }
            }
            // The axes are assigned after scaling, and the series is appended last. This means
            // m_series.Count still reflects the earlier series in all of the checks above.
            series.XAxis = xAxis;
            series.YAxis = yAxis;
            m_series.Add(series);
        }

        /// <summary>
        /// A null axis leaves that coordinate at 0. DrawTracking relies on this with a null Y axis
        /// when it needs only an X conversion.
        /// </summary>
        public PointF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, DataPoint point)
        {
            float x = 0, y = 0;
            if (xAxis != null)
                x = xAxis.Transformation.Forward(point.X);
            if (yAxis != null)
                y = yAxis.Transformation.Forward(point.Y);
            return new PointF(x, y);
        }
        public PointF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, Point3D point)
        {
            float x = 0, y = 0;
            if (xAxis != null)
                x = xAxis.Transformation.Forward(point.X);
            if (yAxis != null)
                y = yAxis.Transformation.Forward(point.Y);
            return new PointF(x, y);
        }
        /// <summary>
        /// Width and height are the differences between the transformed far edge and the
        /// transformed near edge. They therefore carry whatever sign the axis transformation gives,
        /// including negative values.
        /// </summary>
        public RectangleF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, RectangleF profile)
        {
            double x = 0, y = 0, width = 0, height = 0;
            if (xAxis != null)
                x = xAxis.Transformation.Forward(profile.Left);
            if (yAxis != null)
                y = yAxis.Transformation.Forward(profile.Top);
            if (xAxis != null)
                width = xAxis.Transformation.Forward(profile.Left + profile.Width) - x;
            if (yAxis != null)
                height = yAxis.Transformation.Forward(profile.Top + profile.Height) - y;
            return new RectangleF((float)x, (float)y, (float)width, (float)height);
        }

        /// <summary>
        /// This is the inverse of ScreenCoords and uses each axis' Backward transform. A null axis
        /// gives 0 for that coordinate.
        /// </summary>
        public DataPoint DataCoords(ChartAxis xAxis, ChartAxis yAxis, PointF point)
        {
            double x = 0, y = 0;
            if (xAxis != null)
                x = xAxis.Transformation.Backward(point.X);
            if (yAxis != null)
                y = yAxis.Transformation.Backward(point.Y);
            return new DataPoint(x, y);
        }

        /// <summary>
        /// Handlers receive the drawing surface and the target rectangle rounded to whole pixels.
        /// PrePaint fires before any chart element is drawn, and PostDraw fires after legend
        /// sizing.
        /// </summary>
        public void PreDraw(Graphics g, RectangleF rect)
        {
            PaintEventArgs ev = new PaintEventArgs(g, Rectangle.Round(rect));
            if (PrePaint != null) this.PrePaint(this, ev);
        }

        public void PostDraw(Graphics g, RectangleF rect)
        {
            PaintEventArgs ev = new PaintEventArgs(g, Rectangle.Round(rect));
            if (PostPaint != null) this.PostPaint(this, ev);
        }

        /// <summary>
        /// Lays out and paints onto any Graphics, whether the cached bitmap in OnPaint or another
        /// surface. Worked layout for a 1200x460 rect with a 20px main title, a 16px subtitle, a
        /// 50px-wide left axis, a 30px-high bottom axis, top and right axes hidden, and default
        /// paddings: top = 4+20+(4+16)+0+4 = 48, left = 4+50 = 54, right = 1200-4-20 = 1176, bottom
        /// = 460-4-30 = 426. This gives a plot rectangle of (54, 48, 1122, 378).
        /// </summary>
        public virtual void Draw(Graphics g, RectangleF rect, bool isDraw = true, bool isBitmap = false)
        {
            bool isxpsxpdf = false;
            try
            {
                PreDraw(g, rect);
                // During a legend drag, everything in this block is skipped, and m_rect keeps its
                // value from the previous pass.
                if (!IsMoveLegend)
                {
                    float w = rect.Width + rect.X;
                    float h = rect.Height + rect.Y;
                    float left = m_pad_left + rect.X + (LeftAxis.Visible ? LeftAxis.Width : 8);
                    // Each hidden element still reserves space: a hidden main title, subtitle or
                    // top axis adds m_pad_top instead of its own height. That is why the plot top
                    // sits lower than the padding alone suggests.
                    float top = m_pad_top + rect.Y + (MainTitle.Visible ? MainTitle.TextHeight : m_pad_top) + (SubTitle.Visible ? m_title_gap + SubTitle.TextHeight : m_pad_top) + m_title_pad + (TopAxis.Visible ? TopAxis.Height : m_pad_top);
                    // With the right axis hidden, a fixed 20px margin is kept on the right; a
                    // hidden left axis keeps 8px.
                    float right = w - m_pad_right - (RightAxis.Visible ? RightAxis.Width : 20);
                    float bottom = h - m_pad_bottom - (BottomAxis.Visible ? BottomAxis.Height : m_pad_top);
                    m_rect = new RectangleF(left, top, right - left, bottom - top);
                    if (ShowBox)
                        g.DrawRectangle(m_box, left, top, right - left, bottom - top);
                    // Any clip is cleared so that titles and axes can draw outside the plot
                    // rectangle. The SetClip call further down then confines markers and series to
                    // m_rect.
                    g.ResetClip();
                    // Titles are aligned to the plot area's left edge and width rather than to the
                    // whole control. y advances through the same title heights used for the top
                    // edge above.
                    float x = m_rect.X;
                    float y = m_pad_top + rect.Y;
                    if (MainTitle.Visible)
                    {
                        MainTitle.Draw(g, x, y, m_rect.Width, MainTitle.TextHeight);
                        y += MainTitle.TextHeight;
                    }
                    if (SubTitle.Visible)
                    {
                        SubTitle.Draw(g, x, y, m_rect.Width, SubTitle.TextHeight);
                        y += m_title_gap + SubTitle.TextHeight;
                    }
                    y += m_title_pad;
                    if (TopAxis.Visible)
                        TopAxis.Draw(g, m_rect);
                    if (BottomAxis.Visible)
                        BottomAxis.Draw(g, m_rect);
                    if (LeftAxis.Visible)
                        LeftAxis.Draw(g, m_rect);
                    if (RightAxis.Visible)
                        RightAxis.Draw(g, m_rect);
                    g.SetClip(m_rect);
                    if (ShowMarker)
                    {
                        // Markers are drawn from the last to the first, so Markers[0] ends up on
                        // top. OnMouseDown also tests Markers[0] first, which keeps the picking
                        // order consistent with the visible stacking.
                        for (int i = Markers.Count - 1; i >= 0; i--)
                            if (Markers[i].Visible)
                                Markers[i].Draw(g, m_rect);
                    }
                    if (ChartType < 3 & isDraw)
                    {
                        for (int i = 0; i < m_series.Count; i++)
                        {
                            if (m_series[i].Visible)
                                m_series[i].Draw(g, m_rect);
                        }
                    }
                }
                // isxpsxpdf is false at this point, so UpdateSize runs whenever the legend is
                // visible and isDraw is set. Otherwise the legend is collapsed to 0x0.
                if (Legend.Visible & isDraw)
                {
                    if (!isxpsxpdf)
                        Legend.UpdateSize();
                }
                else
                    this.Legend.Size = new Size(0, 0);
                PostDraw(g, rect);
            }
            catch (Exception e)
            {
                ReportPaintError(e);
            }

            // Runs after the catch block, so the recorded message is drawn on the same surface the
            // chart failed to finish.
            DrawPaintError(g);
        }
        /// <summary>
        /// Public so other drawing code can report a failure. A null exception is ignored, and
        /// later errors are dropped until the pending message has been drawn.
        /// </summary>
        public void ReportPaintError(Exception ex)
        {
            if (ex == null || m_paint_error != null)
                return;
            m_paint_error = ex.Message;
        }

        /// <summary>
        /// The message is taken and cleared before drawing, so it appears in one pass only. It is
        /// drawn at 4px inside the top-left corner of the last plot rectangle with the clip
        /// removed. Failures while drawing the message are swallowed.
        /// </summary>
        private void DrawPaintError(Graphics g)
        {
            string error = m_paint_error;
            m_paint_error = null;

            if (error == null || g == null)
                return;

            try
            {
                g.ResetClip();
                g.DrawString(error,
                    ChartResources.GetFont(StringConstants.FontName, 9, FontStyle.Regular),
                    ChartResources.GetBrush(Color.Firebrick),
                    m_rect.Left + 4, m_rect.Top + 4);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Background painting is suppressed because OnPaint always covers the whole client area
        /// with the bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //nothing, reduce flicker.
        }

        /// <summary>
        /// Sizes are clamped to at least 1 because a Bitmap cannot be created with a zero
        /// dimension; a minimised or collapsed control would otherwise throw. The existing buffer
        /// is kept when the size matches. The new bitmap is created before the old one is disposed.
        /// </summary>
        protected void EnsureDrawingBuffer(int width, int height)
        {
            if (width < 1) width = 1;
            if (height < 1) height = 1;
            if (m_bitmap != null && m_bitmap.Width == width && m_bitmap.Height == height)
                return;

            Bitmap old = m_bitmap;
            m_bitmap = new Bitmap(width, height);
            if (old != null)
                old.Dispose();
        }

        /// <summary>
        /// The field is cleared before disposal, so the chart never holds a reference to a disposed
        /// bitmap.
        /// </summary>
        private void ReleaseDrawingBuffer()
        {
            Bitmap old = m_bitmap;
            m_bitmap = null;
            if (old != null)
                old.Dispose();
        }

        /// <summary>
        /// Decides between a full redraw and an overlay-only repaint. A mouse move sets
        /// m_overlay_only and calls InvalidateOverlay, which leaves m_full_pending false, so the
        /// next paint copies the cached bitmap and redraws only the crosshair. If any ordinary
        /// Invalidate happens before that paint, for example after adding a series, m_full_pending
        /// forces a full redraw. Both flags are cleared on every paint, so a request applies to one
        /// paint only.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The size check matters: after a resize the cached image no longer fits the client
            // area and must be rebuilt, even if an overlay paint was requested.
            bool overlayOnly = m_overlay_only
                && !m_full_pending
                && m_bitmap != null
                && m_bitmap.Width == ClientSize.Width
                && m_bitmap.Height == ClientSize.Height;
            m_overlay_only = false;
            m_full_pending = false;

            EnsureDrawingBuffer(ClientSize.Width, ClientSize.Height);

            // The data art is cached in m_bitmap; a hover readout only drawn on top.
            if (!overlayOnly)
            {
                using (Graphics g = Graphics.FromImage(m_bitmap))
                {
                    g.Clear(BackgroundColor);
                    Draw(g, ClientRectangle);
                }
            }

            e.Graphics.DrawImage(m_bitmap, 0, 0);

            if (DrawMode == EVRALIX.Common.Enums.DrawMode.R)
            {
                e.Graphics.DrawRectangle(ChartResources.GetPen(Color.White, 1), Rectangle.Round(PrevRec));
                e.Graphics.DrawRectangle(ChartResources.GetPen(Color.Black, 1), Rectangle.Round(LastRec));
            }

            // The crosshair and readout go straight onto the screen surface and never into the
            // bitmap. Moving the cursor therefore only needs the cached image copied again before
            // the new crosshair is drawn.
            DrawTracking(e.Graphics);
        }

        /// <summary>
        /// Control.Invalidate raises this synchronously. Every invalidation not wrapped by
        /// InvalidateOverlay, including ones from resizing or from outside code, marks a full
        /// redraw as pending.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            if (!m_overlay_request)
                m_full_pending = true;
            base.OnInvalidated(e);
        }

        /// <summary>
        /// The finally block clears the request flag even if Invalidate throws, so later
        /// invalidations are not mistaken for overlay requests.
        /// </summary>
        private void InvalidateOverlay()
        {
            m_overlay_request = true;
            try
            {
                Invalidate();
            }
            finally
            {
                m_overlay_request = false;
            }
        }

        /// <summary>
        /// Clears the crosshair with one overlay repaint when the cursor leaves the control while
        /// tracking is on. PointHovered is not raised on this path.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (m_track_on)
            {
                m_track_on = false;
                m_overlay_only = true;
                InvalidateOverlay();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// A resize always schedules a full redraw. It then pulls any EvralixControl child back
        /// into its parent's client area: with a parent height of 300, a child at Top 350 that is
        /// 40 high moves to Top 260. The loop stops at the first child whose parent has an empty
        /// client area. Exceptions are swallowed.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            try
            {
                Invalidate();
                foreach (Control control in Controls)
                {
                    if (control is EVRALIX.Common.SystemHelpers.Controls.EvralixControl)
                    {
                        Rectangle parentRect = (control as EVRALIX.Common.SystemHelpers.Controls.EvralixControl).Parent.ClientRectangle;
                        if (parentRect.Height < 1 || parentRect.Width < 1)
                        {
                            return;
                        }

                        if (control.Height + control.Top <= 0)
                            control.Top = 0;
                        if (control.Top > parentRect.Height)
                            control.Top = parentRect.Height - control.Height;
                        if (control.Width + control.Left <= 0)
                            control.Left = 0;
                        if (control.Left > parentRect.Width)
                            control.Left = parentRect.Width - control.Width;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Public implementation of Panel.OnMouseDown, allows
        /// descendent classes to access the event handler method.
        /// </summary>
        /// <param name="e"></param>
        protected void OnMouseDownEE(MouseEventArgs e)
        {
            base.OnMouseDown(e);
        }

        /// <summary>
        /// Overrides panel.OnMouseDown.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // looking to see what the user clicked on
            // title, one of 4 axes, marker, or none
            Selection = null;
            IsMoveLegend = false;
            IsMoveMarker = false;
            if (Legend.Visible && Legend.IsInside(new Point(e.Location.X - Legend.Left, e.Location.Y - Legend.Top)))
            {
                Selection = Legend;
                IsMoveLegend = true;
                // The cursor position and legend location are stored as the origin for a legend
                // drag.
                m_xLegendOld = e.X;
                m_yLegendOld = e.Y;
                m_xLegendPosOld = Legend.Location.X;
                m_yLegendPosOld = Legend.Location.Y;

            }
            else if (MainTitle.Visible && MainTitle.IsInside(e.Location))
                Selection = MainTitle;
            else if (SubTitle.Visible && SubTitle.IsInside(e.Location))
                Selection = SubTitle;
            else if (TopAxis.Visible && TopAxis.IsInside(e.Location))
                Selection = TopAxis;
            else if (LeftAxis.Visible && LeftAxis.IsInside(e.Location))
                Selection = LeftAxis;
            else if (RightAxis.Visible && RightAxis.IsInside(e.Location))
                Selection = RightAxis;
            else if (BottomAxis.Visible && BottomAxis.IsInside(e.Location))
                Selection = BottomAxis;
            else if (ShowMarker && !IsMoveMarker)
            {
                // Markers are tested in list order, and for each marker the symbol is checked
                // before the title. The first visible marker that is hit becomes the selection.
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i].Visible && Markers[i].IsInsideSymbol(e.Location))
                    {
                        Selection = Markers[i];
                        m_imarker = i;
                        break;
                    }
                    else if (Markers[i].Visible && Markers[i].IsInsideTitle(e.Location))
                    {
                        Selection = Markers[i];
                        m_imarker = i;
                        break;
                    }
                }
                // Only the left button starts a marker drag; other buttons select the marker
                // without moving it.
                if (Selection!= null && e.Button == MouseButtons.Left)
                    IsMoveMarker = true;
            }

            base.OnMouseDown(e);
            return;
        }

        /// <summary>
        /// Overrides panel.OnMouseUp.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        { 
            // Only the left button ends a legend drag, while a marker drag ends on any button
            // release.
            if(e.Button == MouseButtons.Left)
                this.IsMoveLegend = false;
            
            if (IsMoveMarker)
            {
                // The marker is drawn straight onto the screen at its final position. The
                // Invalidate call that follows then schedules a full redraw with the marker in
                // place.
                using (Graphics g = this.CreateGraphics())
                {
                    Markers[m_imarker].Draw(g, m_rect);
                }
                Invalidate();
                IsMoveMarker = false;
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Overrides panel.OnMouseMove.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Tracking is paused during either drag, so the crosshair does not compete with the
            // dragged element.
            if (TrackingMode != ChartTrackingMode.None && !IsMoveMarker && !IsMoveLegend)
                UpdateTracking(e.Location);

            if (IsMoveMarker)
            {
                // The cursor is converted through the primary axes. A horizontal marker takes the
                // X value and any other takes Y, stored as a percentage of the span from PlotMin
                // to MaxVal. With PlotMin 0, MaxVal 50 and value 20, SymbolLoc becomes 40. A zero
                // span leaves SymbolLoc unchanged instead of dividing by zero.
                DataPoint point = DataCoords(PrimaryXAxis(), PrimaryYAxis(), new PointF(e.X, e.Y));
                ChartAxis axis = Markers[m_imarker].Horizontal ? this.PrimaryXAxis() : this.PrimaryYAxis();
                double value = Markers[m_imarker].Horizontal ? point.X : point.Y;
                double p = axis.MaxVal - axis.PlotMin;
                if (p != 0)
                    Markers[m_imarker].SymbolLoc = (value - axis.PlotMin) / p * 100;
            }
            base.OnMouseMove(e);
        }

        #region Hover / tracking readout

        /// <summary>
        /// Moves outside the plot while tracking is already off return at once, so only the move
        /// that leaves the plot triggers the null-data event and the repaint that removes the
        /// crosshair. Inside the plot, the reported data is the nearest hit point if there is one,
        /// otherwise the cursor position in primary-axis units. The hit search runs only when
        /// PointHovered has subscribers.
        /// </summary>
        private void UpdateTracking(Point location)
        {
            bool inside = IsInside(location);
            if (!inside && !m_track_on)
                return;

            m_track_pos = location;
            m_track_on = inside;

            if (PointHovered != null)
            {
                if (inside)
                {
                    int hitIndex;
                    PointF screen;
                    ChartSeries hit = HitTest(location, out hitIndex, out screen);
                    DataPoint data = hit != null
                        ? hit.Points[hitIndex]
                        : DataCoords(PrimaryXAxis(), PrimaryYAxis(), location);
                    PointHovered(this, new ChartPointHoverEventArgs(hit, hit != null ? hitIndex : -1, data,
                        hit != null ? screen : new PointF(location.X, location.Y)));
                }
                else
                    PointHovered(this, new ChartPointHoverEventArgs(null, -1, null, PointF.Empty));
            }

            // Only the readout changes, repaint the art-over-image fast path.
            m_overlay_only = true;
            InvalidateOverlay();
        }

        /// <summary>Finds the visible data point nearest to a screen point within a small pick radius.</summary>
        public ChartSeries HitTest(Point location, out int index, out PointF screen)
        {
            index = -1;
            screen = PointF.Empty;
            ChartSeries nearest = null;
            float best = 24f * 24f; //pick radius of 24 pixels, squared

            foreach (ChartSeries series in m_series)
            {
                if (series == null || !series.Visible || series.Points == null)
                    continue;
                ChartAxis xAxis = (series.XDockType == DockStyle.Bottom) ? BottomAxis : TopAxis;
                ChartAxis yAxis = (series.YDockType == DockStyle.Left) ? LeftAxis : RightAxis;
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint point = series.Points[i];
                    if (point == null || point.Y == series.InvalidFlag || double.IsNaN(point.X) || double.IsNaN(point.Y))
                        continue;
                    PointF p = ScreenCoords(xAxis, yAxis, point);
                    float dx = p.X - location.X;
                    if (dx > 24f || dx < -24f)
                        continue;
                    float dy = p.Y - location.Y;
                    if (dy > 24f || dy < -24f)
                        continue;
                    float d2 = dx * dx + dy * dy;
                    if (d2 < best)
                    {
                        best = d2;
                        nearest = series;
                        index = i;
                        screen = p;
                    }
                }
            }
            return nearest;
        }

        /// <summary>
        /// Draws full-width and full-height crosshair lines through the cursor across the plot
        /// area, then builds a label. AllSeries lists the cursor X value followed by each visible
        /// series' interpolated value at that X. NearestPoint circles the hit point and shows its
        /// series title and coordinates. Any other mode, or NearestPoint with no hit, shows the
        /// cursor position in primary-axis units.
        /// </summary>
        private void DrawTracking(Graphics g)
        {
            if (TrackingMode == ChartTrackingMode.None || !m_track_on || m_rect.Width < 1)
                return;

            Pen cross = ChartResources.GetPen(TrackingColor, 1);
            g.DrawLine(cross, m_rect.Left, m_track_pos.Y, m_rect.Right, m_track_pos.Y);
            g.DrawLine(cross, m_track_pos.X, m_rect.Top, m_track_pos.X, m_rect.Bottom);

            ChartAxis xAxis = PrimaryXAxis();
            ChartAxis yAxis = PrimaryYAxis();
            DataPoint cursor = DataCoords(xAxis, yAxis, m_track_pos);

            string label;
            if (TrackingMode == ChartTrackingMode.AllSeries)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(FormatAxisValue(xAxis, cursor.X));
                foreach (ChartSeries series in m_series)
                {
                    if (series == null || !series.Visible || series.Points == null || series.Points.Count == 0)
                        continue;
                    int hint = 0;
                    ChartAxis xAx = (series.XDockType == DockStyle.Bottom) ? BottomAxis : TopAxis;
                    // Each series converts the cursor X through its own X axis. A null Y axis
                    // gives an X-only conversion. The hint starts at 0 for each series, and series
                    // that return NaN are left out of the label.
                    double value = series.Interpolate_Array(DataCoords(xAx, null, m_track_pos).X, ref hint, false);
                    if (double.IsNaN(value))
                        continue;
                    ChartAxis yAx = (series.YDockType == DockStyle.Left) ? LeftAxis : RightAxis;
                    sb.Append('\n').Append(series.Title).Append(": ").Append(FormatAxisValue(yAx, value));
                }
                label = sb.ToString();
            }
            else
            {
                int index = -1;
                PointF screen = PointF.Empty;
                ChartSeries hit = TrackingMode == ChartTrackingMode.NearestPoint ? HitTest(m_track_pos, out index, out screen) : null;
                if (hit != null)
                {
                    // The ring is 8px across and centred on the hit point's screen position.
                    g.DrawEllipse(ChartResources.GetPen(TrackingColor, 2), screen.X - 4f, screen.Y - 4f, 8f, 8f);
                    DataPoint p = hit.Points[index];
                    ChartAxis yAx = (hit.YDockType == DockStyle.Left) ? LeftAxis : RightAxis;
                    label = hit.Title + "\n" + FormatAxisValue(xAxis, p.X) + ", " + FormatAxisValue(yAx, p.Y);
                }
                else
                    label = FormatAxisValue(xAxis, cursor.X) + ", " + FormatAxisValue(yAxis, cursor.Y);
            }

            DrawReadout(g, label);
        }

        /// <summary>
        /// The box is placed 12px below and to the right of the cursor, and flips to the left or
        /// above when it would cross the plot's right or bottom edge. With the cursor at x 1150, a
        /// 100px-wide box and a plot right edge of 1176, 1262 &gt; 1176 moves the box to x =
        /// 1150-12-100 = 1038. The left and top edges are not checked.
        /// </summary>
        private void DrawReadout(Graphics g, string text)
        {
            if (string.IsNullOrEmpty(text))
                return;

            Font font = ChartResources.GetFont(StringConstants.FontName, 8, FontStyle.Regular);
            SizeF size = ChartResources.Measure(text, font);
            const float pad = 3f;
            float w = size.Width + 2 * pad;
            float h = size.Height + 2 * pad;
            float x = m_track_pos.X + 12;
            float y = m_track_pos.Y + 12;
            if (x + w > m_rect.Right)
                x = m_track_pos.X - 12 - w;
            if (y + h > m_rect.Bottom)
                y = m_track_pos.Y - 12 - h;

            // An alpha of 230 leaves the white box slightly translucent, so the data behind it
            // stays faintly visible.
            g.FillRectangle(ChartResources.GetBrush(Color.FromArgb(230, 255, 255, 255)), x, y, w, h);
            g.DrawRectangle(ChartResources.GetPen(TrackingColor, 1), x, y, w, h);
            g.DrawString(text, font, ChartResources.GetBrush(Color.Black), x + pad, y + pad);
        }

        /// <summary>
        /// Returns "-" for a null axis or NaN. On DateTime axes the value is a day count after
        /// m_datebase, so 1.5 formats as noon on the day after the base date. If
        /// DateTime.FromOADate rejects the total with ArgumentException, the value falls through to
        /// plain numeric formatting with the axis format.
        /// </summary>
        private string FormatAxisValue(ChartAxis axis, double value)
        {
            if (axis == null || double.IsNaN(value))
                return "-";
            if (axis.AxisType == TransformationType.DateTime)
            {
                try
                {
                    DateTime date = DateTime.FromOADate(value + m_datebase.ToOADate());
                    return date.ToString(axis.DateAxis.FormatDateTime);
                }
                catch (ArgumentException)
                {
                }
            }
            return value.ToString(axis.Format);
        }

        #endregion

        /// <summary>
        /// Copies size, flags, the box pen, titles, legend and axes from another chart. The box pen
        /// is the same object afterwards, so changing it on one chart changes it on both. Series,
        /// markers and comments are paired by index up to the shorter list: a source with 3 series
        /// and a target with 5 updates only the first 3. Paddings, title gap and background colour
        /// are not copied.
        /// </summary>
        public virtual void SetProperties(EVRALIXChart chart, bool islayout = true)
        {
            if (chart == null)
                return;
            cHeight = chart.cHeight;
            cWidth = chart.cWidth;
            ShowGrid = chart.ShowGrid;
            ShowBox = chart.ShowBox;
            m_box = chart.BoxLines;

            MainTitle.SetProperties(chart.MainTitle, islayout);
            SubTitle.SetProperties(chart.SubTitle, islayout);
            Legend.SetProperties(chart.Legend, islayout);
            BottomAxis.SetProperties(chart.BottomAxis, islayout);
            LeftAxis.SetProperties(chart.LeftAxis, islayout);
            RightAxis.SetProperties(chart.RightAxis, islayout);
            TopAxis.SetProperties(chart.TopAxis, islayout);
            int cCount = chart.ChartSeries.Count < ChartSeries.Count ? chart.ChartSeries.Count : ChartSeries.Count;
            for (int i = 0; i < cCount; i++)
                ChartSeries[i].Set_Properties(chart.ChartSeries[i], islayout);
            cCount = chart.Markers.Count < Markers.Count ? chart.Markers.Count : Markers.Count;
            for (int i = 0; i < cCount; i++)
                Markers[i].SetProperties(chart.Markers[i]);
            cCount = chart.Comments.Count < this.Comments.Count ? chart.Comments.Count : this.Comments.Count;
            for (int i = 0; i < cCount; i++)
                this.Comments[i].SetProperties(chart.Comments[i]);
        }

        /// <summary>
        /// Writes the chart through CommonLib.SaveSettingSession in two layers: plain keys under
        /// the given section, then one bracketed sub-section per visible legend, title and axis.
        /// Unlike WriteIniFile, the legend section here is written only when the legend is visible.
        /// </summary>
        public virtual void UpdateIniFile(string section, bool isSection = true)
        {
            
            CommonLib.SaveSettingSession(section, "Format", "1.1");
            CommonLib.SaveSettingSession(section, "Width", cWidth.ToString());
            CommonLib.SaveSettingSession(section, "Height", cHeight.ToString());
            CommonLib.SaveSettingSession(section, "Padding.Top", m_pad_top.ToString());
            CommonLib.SaveSettingSession(section, "Padding.Left", m_pad_left.ToString());
            CommonLib.SaveSettingSession(section, "Padding.Right", m_pad_right.ToString());
            CommonLib.SaveSettingSession(section, "Padding.Bottom", m_pad_bottom.ToString());
            CommonLib.SaveSettingSession(section, "Title.Padding", m_title_pad.ToString());
            CommonLib.SaveSettingSession(section, "Title.Gap", m_title_gap.ToString());
            CommonLib.SaveSettingSession(section, "ShowGrid", ShowGrid.ToString());
            CommonLib.SaveSettingSession(section, "ShowBox", ShowBox.ToString());
            this.MainTitle.UpdateIniFile(section, "MainTitle");
            this.SubTitle.UpdateIniFile(section, "SubTitle");

            if (this.Legend.Visible)
                this.Legend.UpdateIniFile11("[" + section + ".Legend" + "]");
            if (MainTitle.Visible)
                MainTitle.UpdateIniFile11("[" + section + ".MainTitle" + "]");
            if (SubTitle.Visible)
                SubTitle.UpdateIniFile11("[" + section + ".SubTitle" + "]");
            if (BottomAxis.Visible)
                BottomAxis.UpdateIniFile11("[" + section + ".BottomAxis" + "]");
            if (LeftAxis.Visible)
                LeftAxis.UpdateIniFile11("[" + section + ".LeftAxis" + "]");
            if (RightAxis.Visible)
                RightAxis.UpdateIniFile11("[" + section + ".RightAxis" + "]");
            if (TopAxis.Visible)
                TopAxis.UpdateIniFile11("[" + section + ".TopAxis" + "]");

            int count = 0;
            // The stored count is the total; only visible items get a section, numbered from 1 by
            // position in the list, as ReadIniFile matches them.
            CommonLib.SaveSettingSession(section, "Series", this.ChartSeries.Count.ToString());
            foreach (ChartSeries cs in ChartSeries)
            {
                count++;
                if (cs.Visible)
                {
                    cs.UpdateIniFile11("[" + section + ".Series_" + count.ToString() + "]");
                }
            }

            // Markers and comments follow the same rule as series: the stored count is the total,
            // and only visible items get a section, numbered by list position.
            count = 0;
            CommonLib.SaveSettingSession(section, "Markers", this.Markers.Count.ToString());
            foreach (ChartMarker cs in Markers)
            {
                count++;
                if (cs.Visible)
                {
                    cs.UpdateIniFile11("[" + section + ".Marker_" + count.ToString() + "]");
                }
            }

            count = 0;
            CommonLib.SaveSettingSession(section, "Comments", this.Comments.Count.ToString());
            foreach (Comments cs in this.Comments)
            {
                count++;
                if (cs.Visible)
                {
                    cs.UpdateIniFile11("[" + section + ".Comments_" + count.ToString() + "]");
                }
            }


        }


        /// <summary>
        /// Writes the same layout as a text stream in INI form: a [section] header with key=value
        /// lines, followed by dotted sub-sections. The legend section is always written, using both
        /// of its writers. Titles and axes get a section only when visible.
        /// </summary>
        public virtual void WriteIniFile(System.IO.StreamWriter fo, string section, bool isSection = true)
        {
            
            
            fo.WriteLine("[{0}]", section);
            fo.WriteLine("Format={0}", "1.1");
            fo.WriteLine("Width={0}", cWidth);
            fo.WriteLine("Height={0}", cHeight);
            fo.WriteColor("BgColor={0}", BackgroundColor);
            fo.WritePen("Box", m_box);
            fo.WriteLine("Padding.Top={0}", m_pad_top);
            fo.WriteLine("Padding.Left={0}", m_pad_left);
            fo.WriteLine("Padding.Right={0}", m_pad_right);
            fo.WriteLine("Padding.Bottom={0}", m_pad_bottom);
            fo.WriteLine("Title.Padding={0}", m_title_pad);
            fo.WriteLine("Title.Gap={0}", m_title_gap);
            fo.WriteLine("ShowGrid={0}", ShowGrid);
            fo.WriteLine("ShowBox={0}", ShowBox);
            this.MainTitle.WriteIniFile(fo, "MainTitle");
            this.SubTitle.WriteIniFile(fo, "SubTitle");

            fo.WriteLine("[{0}]", section + ".Legend");
            Legend.WriteIniFile11(fo);
            Legend.WriteIniFile(fo, "Legend");

            if (MainTitle.Visible) {
                fo.WriteLine("[{0}]", section + ".MainTitle" );
                MainTitle.WriteIniFile11(fo);
            }

            if (SubTitle.Visible)
            {
                fo.WriteLine("[{0}]", section + ".SubTitle"  );
                SubTitle.WriteIniFile11(fo);
            }

            if (BottomAxis.Visible) {

                fo.WriteLine("[{0}]", section + ".BottomAxis");
                BottomAxis.WriteIniFile11(fo);
            }

            if (LeftAxis.Visible) {
                fo.WriteLine("[{0}]", section + ".LeftAxis"  );
                LeftAxis.WriteIniFile11(fo);

            }

            if (RightAxis.Visible) {
                fo.WriteLine("[{0}]", section + ".RightAxis" );
                RightAxis.WriteIniFile11(fo);
            }

            if (TopAxis.Visible) {
                fo.WriteLine("[{0}]", section + ".TopAxis"  );
                TopAxis.WriteIniFile11(fo);
            }

            // Hidden markers and comments are likewise skipped without renumbering the visible
            // ones, so ReadIniFile can match sections by list position.
            int count = 0;
           
            fo.WriteLine("Series={0}", ChartSeries.Count);
            foreach (ChartSeries cs in ChartSeries)
            {
                // Numbering counts every series, so a hidden second series leaves Series_2 out.
                count++;
                if (cs.Visible)
                {
                    fo.WriteLine("[{0}]", section + ".Series_" + count.ToString()); ;
                    cs.WriteIniFile11(fo);
                }
            }

            count = 0;
          
            fo.WriteLine("Markers={0}", Markers.Count);
            foreach (ChartMarker cs in Markers)
            {
                count++;
                if (cs.Visible)
                {
                    fo.WriteLine("[{0}]", section + ".Marker_" + count.ToString());
                    cs.WriteIniFile11(fo);
                }
            }

            count = 0;
           
            fo.WriteLine("Comments={0}", this.Comments.Count);
            foreach (Comments cs in this.Comments)
            {
                count++;
                if (cs.Visible)
                {
                    fo.WriteLine("[{0}]", section + ".Comments_" + count.ToString());
                    cs.WriteIniFile11(fo);
                }
            }


        }

        /// <summary>
        /// Reads the layout back and applies it to existing components only; the stored Series,
        /// Markers and Comments counts are not read, and no items are created. When no option array
        /// is passed, one is built with position 1 set and the others clear. A caller's array needs
        /// at least seven entries, because positions 1, 4 and 6 are read.
        /// </summary>
        public virtual void ReadIniFile(IniFile fi, string section, bool[] layoutOpts = null)
        {
            //Chart general
            if (layoutOpts == null)
            {
                layoutOpts = new bool[Enum.GetValues(typeof(EVRALIX.Common.Enums.LoadLayoutOptions)).Length];
                layoutOpts[1] = true;
                layoutOpts[4] = false;
                layoutOpts[6] = false;
            }
            Boolean isDisplay = layoutOpts[1];
            Boolean isPlotOptions = layoutOpts[4];
            Boolean isLoadLegend = layoutOpts[6];


            // Missing keys fall back to 800x400, and the control is resized immediately, not just
            // the stored design size.
            int wid = fi.ReadInteger(section, "Width", 800);
            int heit = fi.ReadInteger(section, "Height", 400);
            m_width = wid;
            m_height = heit;
            Size = new Size(wid, heit);

            Color color = Color.White;
            color = fi.ReadColor(section, "BgColor", "ffffff");
            BackgroundColor = color;
            m_box = fi.ReadPen(section, "Box", null);
            m_pad_top = (float)fi.ReadDouble(section, "Padding.Top", 4);
            m_pad_left = (float)fi.ReadDouble(section, "Padding.Left", 4);
            m_pad_right = (float)fi.ReadDouble(section, "Padding.Right", 4);
            m_pad_bottom = (float)fi.ReadDouble(section, "Padding.Bottom", 4);
            m_title_pad = (float)fi.ReadDouble(section, "Title.Padding", 0);
            m_title_gap = (float)fi.ReadDouble(section, "Title.Gap", 4);
            ShowGrid = fi.ReadBoolean(section, "ShowGrid", false);
            // A missing ShowBox key turns the box off, even though a new chart starts with it on.
            ShowBox = fi.ReadBoolean(section, "ShowBox", false);
            MainTitle.ReadIniFile(fi, section, "MainTitle", isDisplay);
            SubTitle.ReadIniFile(fi, section, "SubTitle", isDisplay);
            // Format is read after the first title pass. For "1.1" the titles are then read again
            // by their ReadIniFile11 readers; any other value repeats the ReadIniFile calls.
            iniFormat = fi.ReadString(section, "Format", "1");
             if (iniFormat == "1.1")
            {
                this.Legend.ReadIniFile11(fi, section, "Legend", isDisplay);
                MainTitle.ReadIniFile11(fi, section, "MainTitle", isPlotOptions);
                SubTitle.ReadIniFile11(fi, section, "SubTitle", isPlotOptions);

                BottomAxis.ReadIniFile11(fi, section, "BottomAxis", isDisplay, isPlotOptions);
                LeftAxis.ReadIniFile11(fi, section, "LeftAxis", isDisplay, isPlotOptions);
                RightAxis.ReadIniFile11(fi, section, "RightAxis", isDisplay, isPlotOptions);
                TopAxis.ReadIniFile11(fi, section, "TopAxis", isDisplay, isPlotOptions);

            }
            else
            {
                Legend.ReadIniFile(fi, section, "Legend", isDisplay);
                MainTitle.ReadIniFile(fi, section, "MainTitle", isDisplay);
                SubTitle.ReadIniFile(fi, section, "SubTitle", isDisplay);

                BottomAxis.ReadIniFile(fi, section, "BottomAxis", isDisplay, isPlotOptions);
                LeftAxis.ReadIniFile(fi, section, "LeftAxis", isDisplay, isPlotOptions);
                RightAxis.ReadIniFile(fi, section, "RightAxis", isDisplay, isPlotOptions);
                TopAxis.ReadIniFile(fi, section, "TopAxis", isDisplay, isPlotOptions);

            }
              int i = 0;
             
            // The i-th series reads section Series_i, counting every series whether visible or
            // not. This matches the numbering used when writing, so sections skipped for hidden
            // series line up with the same list positions.
            foreach (ChartSeries cs in ChartSeries)
            {
                i++;
                if (this.iniFormat == "1.1")
                {
                
                    cs.ReadIniFile11(fi, section, "Series_" + i.ToString(), isDisplay, isPlotOptions);
                    
                }
                else
                    cs.ReadIniFile(fi, section, "Series_" + i.ToString(), isDisplay);
            }
             i=0;
            foreach (ChartMarker cs in Markers)
            {
                i++;
                if (iniFormat == "1.1")
                    cs.ReadIniFile11(fi, section, "Marker_" + i.ToString());
                else
                    cs.ReadIniFile(fi, section, "Marker_" + i.ToString());
            }
            i = 0;
            foreach (Comments cs in this.Comments)
            {
                i++;
                if (iniFormat == "1.1")
                    cs.ReadIniFile11(fi, section, "Comments_" + i.ToString());
                else
                    cs.ReadIniFile(fi, section, "Comments_" + i.ToString());
            }
        }

        /// <summary>
        /// Returns the primary X axis text and the primary Y axis text, separated by a newline.
        /// </summary>
        public override string ToString()
        {
            return this.PrimaryXAxis() + "\n" + this.PrimaryYAxis();
        }

        // AccessibilityObject inner class implements the Chart AccessibleObject
        public class EVRALIXChartAccessibleObject : Control.ControlAccessibleObject
        {
            private readonly EVRALIXChart _chart;

            public EVRALIXChartAccessibleObject(EVRALIXChart owner)
                : base(owner)
            {
                this._chart = owner;
            }

            /// <summary>
            /// An explicit AccessibleRole on the chart wins; otherwise the chart reports itself as
            /// a graphic.
            /// </summary>
            public override AccessibleRole Role
            {
                get
                {
                    if (this._chart.AccessibleRole != AccessibleRole.Default)
                    {
                        return this._chart.AccessibleRole;
                    }
                    return AccessibleRole.Graphic;
                }
            }

            /// <summary>
            /// The name is chosen in order: the chart's AccessibleName, then the main title text,
            /// then the chart's Name field, then the literal "Chart" when that field is empty.
            /// </summary>
            public override string Name
            {
                get
                {
                    if (!string.IsNullOrEmpty(this._chart.AccessibleName))
                    {
                        return this._chart.AccessibleName;
                    }
                    if (this._chart.MainTitle != null && !string.IsNullOrEmpty(this._chart.MainTitle.Text))
                    {
                        return this._chart.MainTitle.Text;
                    }
                    if (string.IsNullOrEmpty(this._chart.Name))
                    {
                        return "Chart";
                    }
                    return this._chart.Name;
                }
                set
                {
                    base.Name = value;
                }
            }

            /// <summary>
            /// Without an explicit AccessibleDescription, the description is built from the visible
            /// subtitle, the bottom and left axis titles, and the series count, joined with commas.
            /// For example: "Sub, X axis: t, Y axis: v, 3 series". The top and right axes are never
            /// included. If none of these apply, the base description is used.
            /// </summary>
            public override string Description
            {
                get
                {
                    if (!string.IsNullOrEmpty(this._chart.AccessibleDescription))
                    {
                        return this._chart.AccessibleDescription;
                    }
                    System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
                    if (this._chart.SubTitle != null && this._chart.SubTitle.Visible && !string.IsNullOrEmpty(this._chart.SubTitle.Text))
                    {
                        parts.Add(this._chart.SubTitle.Text);
                    }
                    if (this._chart.BottomAxis != null && this._chart.BottomAxis.Visible && this._chart.BottomAxis.Title != null)
                    {
                        parts.Add("X axis: " + this._chart.BottomAxis.Title.Text);
                    }
                    if (this._chart.LeftAxis != null && this._chart.LeftAxis.Visible && this._chart.LeftAxis.Title != null)
                    {
                        parts.Add("Y axis: " + this._chart.LeftAxis.Title.Text);
                    }
                    if (this._chart.ChartSeries != null && this._chart.ChartSeries.Count > 0)
                    {
                        parts.Add($"{this._chart.ChartSeries.Count} series");
                    }
                    if (parts.Count <= 0)
                    {
                        return base.Description;
                    }
                    return string.Join(", ", parts);
                }
            }

            /// <summary>
            /// Reports only the series count, as "N data series", or an empty string when there are
            /// no series.
            /// </summary>
            public override string Value
            {
                get
                {
                    if (this._chart.ChartSeries == null || this._chart.ChartSeries.Count == 0)
                    {
                        return string.Empty;
                    }
                    return $"{this._chart.ChartSeries.Count} data series";
                }
            }
        }

        /// <summary>
        /// WinForms calls this to get the chart's accessible object, so assistive tools see the
        /// custom object defined above.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new EVRALIXChartAccessibleObject(this);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            base.SuspendLayout();
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "EVRALIXChart";
            base.Size = new System.Drawing.Size(500, 284);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The cached bitmap is released only on explicit disposal, together with the
                // designer components, before the base control is disposed.
                ReleaseDrawingBuffer();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
