/*
 * A Windows Forms control that lays out and paints a chart made of two titles, four axes, a
 * legend, markers, comments and data series, and saves or restores that layout as INI-style
 * settings. Add ties each series to axes by its dock types and widens their ranges. OnPaint
 * renders into a cached bitmap through Draw, which also computes the plot rectangle m_rect that
 * hit testing, coordinate conversion and marker dragging rely on. Mouse handlers set Selection and
 * the move flags, and OnMouseMove turns the cursor into a percentage stored in the dragged marker.
 * SetProperties copies another chart, UpdateIniFile and WriteIniFile save, and ReadIniFile
 * restores, matching series, markers and comments by their 1-based position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Chart;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Controls;
using Point = System.Drawing.Point;
using System.Drawing.Drawing2D;

namespace EVRALIX
{
	[Serializable]
	public class EVRALIXChart : UserControl
	{
		/// <summary>
		/// Insertion order matters: Add gives each series the next palette color, Draw paints in
		/// this order so later series lie on top, and the INI writers and readers number series
		/// sections by position in this list.
		/// </summary>
		private List<ChartSeries> m_series = new List<ChartSeries>();
		/// <summary>
		/// Extra vertical space Draw adds below the titles before the top axis; ReadIniFile
		/// defaults it to 0.
		/// </summary>
		protected float m_title_pad;
		private Pen m_grid_pen = new Pen(Color.Gray, 0.1F);
		/// <summary>
		/// Default control size used by the constructor and for the legend's starting position;
		/// ReadIniFile overwrites both fields with the stored Width and Height.
		/// </summary>
		private int m_width = 1200;
		private int m_height = 460;
		/// <summary>
		/// Paddings and the gap between main and sub title feed Draw's layout of m_rect; m_pad_top
		/// also stands in for the height of any hidden title or hidden top or bottom axis.
		/// </summary>
		protected float m_pad_top = 4, m_pad_left = 4, m_pad_right = 4, m_pad_bottom = 4, m_title_gap = 4;
		/// <summary>
		/// Palette cycled by Add, one NextColor call per added series.
		/// </summary>
		protected ColorChart m_colors = new ColorChart(false);
		protected Pen m_box = new Pen(Color.Black, 2);
		/// <summary>
		/// Back buffer that OnPaint draws into and then copies to the screen; OnResize replaces it
		/// with one matching the new client size.
		/// </summary>
		protected Bitmap m_bitmap;
		/// <summary>
		/// Plot area from the most recent Draw; until the first Draw it is empty, so IsInside
		/// matches only the point (0,0).
		/// </summary>
		protected RectangleF m_rect;
		/// <summary>
		/// Index into Markers of the marker picked in OnMouseDown, read by OnMouseMove and
		/// OnMouseUp while IsMoveMarker is set.
		/// </summary>
		protected int m_imarker = 0;
		public string Name = "";
		/// <summary>
		/// Set by ReadIniFile from the stored Format value; only "1.1" selects the ReadIniFile11
		/// readers, any other value the older ones.
		/// </summary>
		public string iniFormat = "1";
		protected List<ChartMarker> m_marker = new List<ChartMarker>();
		protected List<Comments> m_comments = new List<Comments>();
		public bool ShowBox = true;
        public int nMajorTick = 10;
		public int nMarkers = 5;
        /// <summary>
        /// The constructor sets this to 1 January of the current year.
        /// </summary>
        protected DateTime m_datebase;
        public List<ChartMarker> Markers = new List<ChartMarker>();
        public List<Comments> Comments = new List<Comments>();
		private System.ComponentModel.IContainer components;
		
		#region GET_SET
		public Color BackgroundColor { get; set; }
		/// <summary>
		/// BoxStyle and BoxLines both read and write the same pen, m_box.
		/// </summary>
		public Pen BoxStyle { get { return m_box; } set { m_box = value; } }
        public DateTime DateBase { get { return m_datebase; } set { m_datebase = value; } }
		public Pen BoxLines { get { return m_box; } set { m_box = value; } }
		public Pen GridLines { get { return m_grid_pen; } set { m_grid_pen = value; } }
		public float PaddingTop { get { return m_pad_top; } set { m_pad_top = value; } }
		public float PaddingLeft { get { return m_pad_left; } set { m_pad_left = value; } }
		public float PaddingRight { get { return m_pad_right; } set { m_pad_right = value; } }
		public float PaddingBottom { get { return m_pad_bottom; } set { m_pad_bottom = value; } }
		public float TitlePadding { get { return m_title_pad; } set { m_title_pad = value; } }
		public float TitleGap { get { return m_title_gap; } set { m_title_gap = value; } }
		public Bitmap Bitmap { get { return m_bitmap; } set { m_bitmap = value; } }
		public int cWidth { get { return m_width; } set { m_width = value; } }
		public int cHeight { get { return m_height; } set { m_height = value; } }
		/// <summary>
		/// Hidden from the designer; assigning a new list replaces the one Add appends to and Draw
		/// paints.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<ChartSeries> ChartSeries { get { return m_series; } set { m_series = value; } }
		#endregion
		/// <summary>
		/// Raised by PreDraw at the start of Draw and by PostDraw at its end, sharing Draw's
		/// Graphics and its rectangle rounded to whole pixels.
		/// </summary>
		public event EventHandler<PaintEventArgs> PrePaint;
		public event EventHandler<PaintEventArgs> PostPaint;
		public ChartTitle MainTitle;
		public ChartTitle SubTitle;
		public ChartAxis TopAxis, LeftAxis, RightAxis, BottomAxis;
		public ChartLegend Legend;
		public bool ShowGrid = false;
		public bool ShowMarker = false;
		public bool IsSettingLoaded = false;
		public bool IsInit = false;
		public ApplyLayoutOption LayoutOpts = ApplyLayoutOption.Series;
		public bool[] LoadLayoutOpts;
		/// <summary>
		/// When set to ZOOM, OnPaint outlines PrevRec in white and LastRec in black on top of the
		/// bitmap.
		/// </summary>
		public EVRALIX.Common.OpenGL.DrawMode DrawMode = EVRALIX.Common.OpenGL.DrawMode.DEFAULT;
		public RectangleF PrevRec;
		public RectangleF LastRec;
		/// <summary>
		/// Draw paints series only while this is below 3.
		/// </summary>
		public int ChartType=0;
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Object Selection = null;
		public bool IsMoveLegend = false;
		public bool IsMoveMarker = false;
		/// <summary>
		/// Mouse position and legend location captured when a legend drag starts in OnMouseDown.
		/// </summary>
		protected double m_xLegendOld = 0, m_yLegendOld = 0;
		protected double m_xLegendPosOld = 0, m_yLegendPosOld = 0;
		protected double m_xl = 0, m_yl =0;

		/// <summary>
		/// InitializeComponent runs first, so the Size set here replaces its 500 by 284. With the
		/// 1200 by 460 defaults the legend starts at (600, 153), since 460 / 3 is truncated by
		/// integer division. The two X axes are zoomable and the two Y axes are not; the right axis
		/// also gets zero-width major and minor lines and no grid lines.
		/// </summary>
		public EVRALIXChart()
		{
			InitializeComponent();
			Size = new Size(cWidth, cHeight);
            m_datebase = new DateTime(DateTime.Now.Year, 1, 1);
            BackgroundColor = Color.White;
			MainTitle = new ChartTitle(this, DockStyle.Top, true, "Main Title");
			MainTitle.Font = new Font(StringConstants.FontName, 14, FontStyle.Bold);
			SubTitle = new ChartTitle(this, DockStyle.Top, true, "Sub Title");
			SubTitle.Font = new Font(StringConstants.FontName, 12, FontStyle.Bold);
			TopAxis = new ChartAxis(this, DockStyle.Top, false, "X2"); TopAxis.Zoomable = true;
			LeftAxis = new ChartAxis(this, DockStyle.Left, true, "Y1"); LeftAxis.Zoomable = false;
			RightAxis = new ChartAxis(this, DockStyle.Right, false, "Y2"); RightAxis.Zoomable = false;
            RightAxis.MajorLines.Width = 0;
            RightAxis.MinorLines.Width = 0;
            RightAxis.ShowGridLine = false;
            BottomAxis = new ChartAxis(this, DockStyle.Bottom, true, "X1"); BottomAxis.Zoomable = true;
			Legend = new ChartLegend(this, new PointF(cWidth / 2, cHeight / 3), DockStyle.None);
			InitMarker();
			InitComments();
		}

		/// <summary>
		/// Falls back to TopAxis whenever BottomAxis is hidden, without checking that TopAxis is
		/// visible; PrimaryYAxis does the same with LeftAxis and RightAxis.
		/// </summary>
		public ChartAxis PrimaryXAxis() { return BottomAxis.Visible ? BottomAxis : TopAxis; }
		public ChartAxis PrimaryYAxis() { return LeftAxis.Visible ? LeftAxis : RightAxis; }
		/// <summary>
		/// Edges count as inside, so a point on the border of m_rect returns true.
		/// </summary>
		public bool IsInside(Point point) { return point.X >= m_rect.Left && point.X <= m_rect.Right && point.Y >= m_rect.Top && point.Y <= m_rect.Bottom; }
		/// <summary>
		/// Only the series list is emptied; axis ranges stay, but the next Add sees a count of zero
		/// and resets them to that series' bounds.
		/// </summary>
		public void Clear() { m_series.Clear(); }

		#region Chart Marker
		/// <summary>
		/// Discards any existing markers and creates exactly five, titled Marker_1 to Marker_5,
		/// each attached to this chart.
		/// </summary>
		public void InitMarker()
		{
			if (Markers == null)
				Markers = new List<ChartMarker>();
			Markers.Clear();
			for (int i = 0; i < 5; i++)
			{
				ChartMarker mkr = new ChartMarker(this);
				mkr.Title = "Marker_" + (i + 1).ToString();
				Markers.Add(mkr);
			}
		}
        #endregion
        #region Chart Comments
        /// <summary>
        /// Discards any existing comments and creates exactly two, titled Comment_1 and Comment_2.
        /// </summary>
        public void InitComments()
        {
            if (Comments == null)
                Comments = new List<Comments>();
            Comments.Clear();
            for (int i = 0; i < 2; i++)
            {
                Comments cmt = new Comments(this);
                cmt.Title = "Comment_" + (i + 1).ToString();
                Comments.Add(cmt);
            }
        }
        #endregion
        #region Series
        /// <summary>
        /// Any XDockType other than Bottom maps to TopAxis, and any YDockType other than Left to
        /// RightAxis. On the first series an axis takes that series' bounds outright; after that an
        /// auto-scaled axis only grows, so an X range of 0 to 10 plus a series from -2 to 5 becomes
        /// -2 to 10. A collapsed range is widened by 0.5 each way, so 3 to 3 becomes 2.5 to 3.5.
        /// The series joins the list only after both axes are set.
        /// </summary>
        public void Add(ChartSeries series)
		{
			ChartAxis xax = (series.XDockType == DockStyle.Bottom) ? BottomAxis : TopAxis;
			ChartAxis yax = (series.YDockType == DockStyle.Left) ? LeftAxis : RightAxis;

			series.LineStyle.Color = m_colors.NextColor();
			series.Parent = this;

			// Widens an existing zero-width range before it is compared with the new series'
			// bounds.
			if (xax.MaxVal == xax.MinVal) { xax.MinVal -= 0.5; xax.MaxVal += 0.5; }
			if (yax.MaxVal == yax.MinVal) { yax.MinVal -= 0.5; yax.MaxVal += 0.5; }

			// m_series.Count is still the count before this series, so zero means the first
			// series, which sets the range even when AutoScale is off.
			if (xax.AutoScale || m_series.Count == 0)
			{
				if ((m_series.Count == 0 || double.IsNaN(xax.MinVal) || xax.MinVal > series.Xmin)) xax.MinVal = series.Xmin;
				if ((m_series.Count == 0 || double.IsNaN(xax.MaxVal) || xax.MaxVal < series.Xmax)) xax.MaxVal = series.Xmax;
				if (xax.MaxVal == xax.MinVal) { xax.MinVal -= 0.5; xax.MaxVal += 0.5; }
				// Ticks and view limits are updated only when MaxVal is finite and not NaN;
				// otherwise the view keeps its earlier limits.
				if (!double.IsInfinity(xax.MaxVal) && !double.IsNegativeInfinity(xax.MaxVal) && !double.IsNaN(xax.MaxVal))
				{
					xax.UpdateTicks();
					xax.MaxView = xax.MaxVal;
					xax.MinView = xax.MinVal;
				}
			}
			if (yax.AutoScale || m_series.Count == 0)
			{
				// A NaN minimum or maximum fails the comparison with the series' bounds, so the
				// explicit NaN checks are what replace it.
				if (m_series.Count == 0 || yax.MinVal > series.Ymin || double.IsNaN(yax.MinVal)) yax.MinVal = series.Ymin;
				if (m_series.Count == 0 || yax.MaxVal < series.Ymax || double.IsNaN(yax.MaxVal)) yax.MaxVal = series.Ymax;
				if (yax.MaxVal == yax.MinVal) { yax.MinVal -= 0.5; yax.MaxVal += 0.5; }
				if (!double.IsInfinity(yax.MaxVal) && !double.IsNegativeInfinity(yax.MaxVal) && !double.IsNaN(yax.MaxVal))
				{
					yax.UpdateTicks();
					yax.MaxView = yax.MaxVal;
					yax.MinView = yax.MinVal;
				}
			}
			// The series keeps these axis references and maps its points through them when drawn.
			series.XAxis = xax;
			series.YAxis = yax;
			m_series.Add(series);
		}
		#endregion
		/// <summary>
		/// A null axis leaves that coordinate at 0 rather than throwing.
		/// </summary>
		public PointF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, DataPoint point)
		{
			float x = 0, y = 0;
			if (xAxis != null) x = (float)xAxis.Transformation.Forward(point.X);
			if (yAxis != null) y = (float)yAxis.Transformation.Forward(point.Y);
			return new PointF(x, y);
		}
		public PointF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, EVRALIX.Common.Geometry.Point3D point)
		{
			float x = 0, y = 0;
			if (xAxis != null) x = (float)xAxis.Transformation.Forward(point.X);
			if (yAxis != null) y = (float)yAxis.Transformation.Forward(point.Y);
			return new PointF(x, y);
		}
		/// <summary>
		/// Width and height are the differences between the transformed far and near edges, so an
		/// axis transformation that decreases with its input yields a negative width or height.
		/// </summary>
		public RectangleF ScreenCoords(ChartAxis xAxis, ChartAxis yAxis, RectangleF profile)
		{
			double x = 0, y = 0;
			double wid = 0, hei = 0;
			if (xAxis != null) x = xAxis.Transformation.Forward(profile.Left);
			if (yAxis != null) y = yAxis.Transformation.Forward(profile.Top);
			if (xAxis != null) wid = xAxis.Transformation.Forward(profile.Left + profile.Width) - x;
			if (yAxis != null) hei = yAxis.Transformation.Forward(profile.Top + profile.Height) - y;
			RectangleF rc = new RectangleF((float)x, (float)y, (float)wid, (float)hei);
			return rc;
		}
		/// <summary>
		/// Inverse of ScreenCoords: maps pixel coordinates back to data values through each axis
		/// transformation, with 0 for a null axis.
		/// </summary>
		public DataPoint DataCoords(ChartAxis xAxis, ChartAxis yAxis, PointF point)
		{
			double x = 0, y = 0;
			if (xAxis != null) x = xAxis.Transformation.Backward(point.X);
			if (yAxis != null) y = yAxis.Transformation.Backward(point.Y);
			return new DataPoint(x, y);
		}

		public void PreDraw(Graphics g, RectangleF rect)
		{
			PaintEventArgs eva = new PaintEventArgs(g, Rectangle.Round(rect));
			if (PrePaint != null)
			{
				PrePaint(this, eva);
			}
		}
		public void PostDraw(Graphics g, RectangleF rect)
		{
			PaintEventArgs eva = new PaintEventArgs(g, Rectangle.Round(rect));
			if (PostPaint != null)
			{
				PostPaint(this, eva);
			}
		}
		/// <summary>
		/// Layout first: with all titles and axes hidden, 4-pixel paddings and a 1200 by 460 rect
		/// at the origin, m_rect spans from (12, 16) to (1176, 452), since hidden left and right
		/// axes reserve 8 and 20 pixels. Then come the box, titles and axes unclipped, and markers
		/// and series clipped to m_rect. Passing isDraw false skips series and hides the legend.
		/// </summary>
		public virtual void Draw(Graphics g, RectangleF rect, bool isDraw = true, bool isBitmap = false)
		{
			bool isLegendDraw = false;
			try
			{
				PreDraw(g, rect);
				// While the legend is being dragged, layout, titles, axes, markers and series are
				// all skipped, and only the legend step and PostPaint run.
				if (!IsMoveLegend)
				{
					float wid = rect.Width + rect.X;
					float hei = rect.Height + rect.Y;
                    float min_x = m_pad_left + rect.X + ((LeftAxis.Visible) ? LeftAxis.Width : 8);
                    float min_y = m_pad_top + rect.Y +
						((MainTitle.Visible) ? MainTitle.TextHeight : m_pad_top) +
						((SubTitle.Visible) ? m_title_gap + SubTitle.TextHeight : m_pad_top) +
						m_title_pad +
						((TopAxis.Visible) ? TopAxis.Height : m_pad_top);
					float max_x = wid - m_pad_right - ((RightAxis.Visible) ? RightAxis.Width : 20);
					float max_y = hei - m_pad_bottom - ((BottomAxis.Visible) ? BottomAxis.Height : m_pad_top);
					m_rect = new RectangleF(min_x, min_y, max_x - min_x, max_y - min_y);

					// CHART BOX
					if (ShowBox) g.DrawRectangle(m_box, min_x, min_y, (max_x - min_x), (max_y - min_y));
						// Runs whether or not the box is drawn, clearing any clip so titles and
						// axes can reach outside the plot area.
						g.ResetClip();

					// TITLE
					float xpt = m_rect.X;
					// Titles stack downward from the top padding, each as wide as the plot area
					// and aligned with its left edge.
					float ypt = m_pad_top + rect.Y;
					if (MainTitle.Visible) { MainTitle.Draw(g, xpt, ypt, m_rect.Width, MainTitle.TextHeight); ypt += MainTitle.TextHeight; }
					if (SubTitle.Visible) { SubTitle.Draw(g, xpt, ypt, m_rect.Width, SubTitle.TextHeight); ypt += m_title_gap + SubTitle.TextHeight; }
					ypt += m_title_pad;

					// AXES
					if (TopAxis.Visible) TopAxis.Draw(g, m_rect);
					if (BottomAxis.Visible) BottomAxis.Draw(g, m_rect);
					if (LeftAxis.Visible) LeftAxis.Draw(g, m_rect);
					if (RightAxis.Visible) RightAxis.Draw(g, m_rect);

					// SERIES
					Region rgm = new System.Drawing.Region(m_rect);
					g.Clip = rgm;
					if (ShowMarker)
					{
						// Markers are painted from last to first so Markers[0] ends on top, which
						// matches OnMouseDown testing from index 0 upward.
						for (int i = Markers.Count - 1; i >= 0; i--)
						{
							if (Markers[i].Visible)
								Markers[i].Draw(g, m_rect);
						}
					}
					// Both operands are booleans, so the non-short-circuit & gives the same result
					// as &&.
					if (ChartType < 3 & isDraw)
					{
						for (int i = 0; i < m_series.Count; i++)
						{
							if (m_series[i].Visible)
							{
								m_series[i].Draw(g, m_rect);
							}
						}
					}
				}
				// LEGEND
				if (Legend.Visible & isDraw)
				{
					if (!isLegendDraw)
					{
						Legend.UpdateSize();
					}
				}
				else
				{
					((Control)Legend).Size = new Size(0, 0);
				}
				PostDraw(g, rect);
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message);
			}
		}

		/// <summary>
		/// Left empty because OnPaint covers the whole client area with the bitmap, so erasing the
		/// background first is not needed.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		/// <summary>
		/// The bitmap is rebuilt only when it is missing or its width differs; a height-only change
		/// relies on OnResize having replaced it. The zoom rectangles go straight to the screen, so
		/// they never persist in the cached bitmap.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_bitmap == null || m_bitmap.Width != ClientSize.Width)
				m_bitmap = new Bitmap(ClientSize.Width, ClientSize.Height);
			// create graphics object from bitmap
			using (Graphics gr = Graphics.FromImage(m_bitmap))
			{
				gr.Clear(BackgroundColor);
				Draw(gr, ClientRectangle);
			}
			// copy bitmap into control
			e.Graphics.DrawImage(m_bitmap, 0, 0);
			if (DrawMode == EVRALIX.Common.OpenGL.DrawMode.ZOOM)
			{
				e.Graphics.DrawRectangle(new Pen(Color.White), Rectangle.Round(PrevRec));
				e.Graphics.DrawRectangle(new Pen(Color.Black), Rectangle.Round(LastRec));
			}

		}
		/// <summary>
		/// Besides replacing the bitmap for any non-empty size, keeps child EvralixControl
		/// instances reachable: with a parent height of 300, a child at Top 320 with Height 50
		/// moves to Top 250, and one lying wholly above the top moves to Top 0. An empty parent
		/// rectangle stops the loop early, and exceptions are swallowed.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			int width = ClientSize.Width;
			int height = ClientSize.Height;

			try
			{
				if(width>0 && height>0)
					m_bitmap = new Bitmap(width, height);
				Invalidate();
				foreach (Control c in Controls)
				{
					if (c is EvralixControl)
					{
						Rectangle prect = ((Control)(c as EvralixControl)).Parent.ClientRectangle;
						if (prect.Height < 1 || prect.Width < 1) return;
						if (c.Height + c.Top <= 0)
							c.Top = 0;
						if (c.Top > prect.Height)
							c.Top = prect.Height - c.Height;
						if (c.Width + c.Left <= 0)
							c.Left = 0;
						if (c.Left > prect.Width)
							c.Left = prect.Width - c.Width;
					}
				}
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Lets a caller run the base mouse-down handling without any of the selection logic below.
		/// </summary>
		protected void OnMouseDownEE(MouseEventArgs e)
		{
			base.OnMouseDown(e);
		}
		/// <summary>
		/// Every press clears the selection and both drag flags. The legend is tested first, in its
		/// own coordinates, and wins outright, starting a legend drag. Otherwise titles and axes
		/// are tried in a fixed order, and markers only when none of those was hit. A marker drag
		/// starts only with the left button.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Selection = null;
			IsMoveLegend = false;
			IsMoveMarker = false;
			if (Legend.Visible)
			{
				if (Legend.IsInside(new Point(e.Location.X - ((Control)Legend).Left, e.Location.Y - ((Control)Legend).Top)))
				{
					Selection = Legend;
					IsMoveLegend = true;
					m_xLegendOld = e.X;
					m_yLegendOld = e.Y;
					m_xLegendPosOld = ((Control)Legend).Location.X;
					m_yLegendPosOld = ((Control)Legend).Location.Y;
					base.OnMouseDown(e);
					return;
				}
			}
            if (MainTitle.Visible && MainTitle.IsInside(e.Location)) Selection = MainTitle;
            else if (SubTitle.Visible && SubTitle.IsInside(e.Location)) Selection = SubTitle;
            else if (TopAxis.Visible && TopAxis.IsInside(e.Location)) Selection = TopAxis;
            else if (LeftAxis.Visible && LeftAxis.IsInside(e.Location)) Selection = LeftAxis;
            else if (RightAxis.Visible && RightAxis.IsInside(e.Location)) Selection = RightAxis;
            else if (BottomAxis.Visible && BottomAxis.IsInside(e.Location)) Selection = BottomAxis;
            else if (ShowMarker && !IsMoveMarker)
            {
                for (int i = 0; i < Markers.Count; i++)
                {
                    // A marker is picked by its symbol or its title; the first visible match by
                    // index is kept.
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
                if (Selection != null && e.Button == MouseButtons.Left)
                    IsMoveMarker = true;
            }
            base.OnMouseDown(e);
		}
		/// <summary>
		/// Any left release ends a legend drag; a marker drag ends on any button, after the marker
		/// is drawn directly to the screen and a full repaint is requested.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				IsMoveLegend = false;
			}
			if (IsMoveMarker)
			{
				Graphics g = CreateGraphics();
				Markers[m_imarker].Draw(g, m_rect);
				Invalidate();
				IsMoveMarker = false;
			}
			base.OnMouseUp(e);
		}
		/// <summary>
		/// During a marker drag, the cursor is converted to data values through the primary axes
		/// and stored as a percentage of the axis range, using MinVal and MaxVal rather than the
		/// view limits. With an X range of 0 to 200, a horizontal marker under data X 50 gets 25.
		/// Nothing is clamped, so positions outside the range give values below 0 or above 100. No
		/// repaint is requested here; the marker is redrawn on release.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{

			if (IsMoveMarker)
			{
				DataPoint dPt = DataCoords(PrimaryXAxis(), PrimaryYAxis(), new PointF(e.X, e.Y));
				double val = (dPt.Y - PrimaryXAxis().MinVal) / (PrimaryXAxis().MaxVal - PrimaryXAxis().MinVal) * 100;
                if (Markers[m_imarker].Horizontal)
                {
                    val = (dPt.X - PrimaryXAxis().MinVal) / (PrimaryXAxis().MaxVal - PrimaryXAxis().MinVal) * 100;
	                Markers[m_imarker].SymbolLoc = val;
                }
                else
                {
	                val = (dPt.Y - PrimaryYAxis().MinVal) / (PrimaryYAxis().MaxVal - PrimaryYAxis().MinVal) * 100;
	                Markers[m_imarker].SymbolLoc = val;
                }
			}

			base.OnMouseMove(e);
		}
		/// <summary>
		/// Copies size, grid and box flags and the box pen itself, so both charts then share one
		/// Pen object. Each title, the legend and each axis copy from their counterparts. Series,
		/// markers and comments pair by index only up to the shorter list, so extra items on either
		/// side stay as they are. Paddings and background color are not copied.
		/// </summary>
		public virtual void SetProperties(EVRALIXChart chart, bool islayout = true)
		{
			if (chart == null) return;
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

			int n = (chart.ChartSeries.Count < ChartSeries.Count) ? chart.ChartSeries.Count : ChartSeries.Count;
			for (int i = 0; i < n; i++)
			{
				ChartSeries[i].Set_Properties(chart.ChartSeries[i], islayout);
			}
			n = (chart.Markers.Count < Markers.Count) ? chart.Markers.Count : Markers.Count;
			for (int i = 0; i < n; i++)
			{
				Markers[i].SetProperties(chart.Markers[i]);
			}
            n = (chart.Comments.Count < Comments.Count) ? chart.Comments.Count : Comments.Count;
            for (int i = 0; i < n; i++)
            {
                Comments[i].SetProperties(chart.Comments[i]);
            }
        }

		/// <summary>
		/// Stores values through CommonLib.SaveSettingSession rather than a stream, always tagging
		/// the format as 1.1. The legend, titles and axes get their 1.1 sections only while
		/// visible, and the section names passed include the square brackets. Background color and
		/// box pen are not saved here, unlike in WriteIniFile.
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


            MainTitle.UpdateIniFile(section, "MainTitle");
			SubTitle.UpdateIniFile(section, "SubTitle");
            if (Legend.Visible) Legend.UpdateIniFile11(String.Format("[{0}]", section + ".Legend"));
            if (MainTitle.Visible) MainTitle.UpdateIniFile11(String.Format("[{0}]", section + ".MainTitle"));
            if (SubTitle.Visible) SubTitle.UpdateIniFile11(String.Format("[{0}]", section + ".SubTitle"));
            if (BottomAxis.Visible) BottomAxis.UpdateIniFile11(String.Format("[{0}]", section + ".BottomAxis"));
            if (LeftAxis.Visible) LeftAxis.UpdateIniFile11(String.Format("[{0}]", section + ".LeftAxis"));
            if (RightAxis.Visible) RightAxis.UpdateIniFile11(String.Format("[{0}]", section + ".RightAxis"));
            if (TopAxis.Visible) TopAxis.UpdateIniFile11(String.Format("[{0}]", section + ".TopAxis"));

            int k = 0;
			// The stored count includes hidden series, and sections are numbered by position over
			// all of them, though only visible ones are written. For example, if series 2 is
			// hidden, series 3 is written as Series_3.
			CommonLib.SaveSettingSession(section, "Series", ChartSeries.Count.ToString());
			foreach (ChartSeries series in ChartSeries)
			{
				k++;
				if (series.Visible)
				{
						series.UpdateIniFile11(String.Format("[{0}]", section + ".Series_" + k.ToString()));
				}
			}
			// Markers and comments follow the same scheme as series: the full count is stored, and
			// sections are numbered by position, with hidden items skipped.
			k = 0;
			CommonLib.SaveSettingSession(section, "Markers", Markers.Count.ToString());
			foreach (ChartMarker marker in Markers)
			{
				k++;
				if (marker.Visible)
				{
					marker.UpdateIniFile11(String.Format("[{0}]", section + ".Marker_" + k.ToString()));
				}
			}
            k = 0;
            CommonLib.SaveSettingSession(section, "Comments", Comments.Count.ToString());
            foreach (Comments comment in Comments)
            {
                k++;
                if (comment.Visible)
                {
                    comment.UpdateIniFile11(String.Format("[{0}]", section + ".Comments_" + k.ToString()));
                }
            }
        }
		/// <summary>
		/// Writes the same layout as plain INI text to an open stream, adding background color and
		/// box pen. Sub-sections are written only for visible elements, but the older-format legend
		/// block is always written. Item sections use the same 1-based numbering over all items,
		/// hidden ones included, as UpdateIniFile.
		/// </summary>
		public virtual void WriteIniFile(StreamWriter fo, string section, bool isSection = true)
		{
			fo.WriteLine("[{0}]", section);
			fo.WriteLine("Format={0}", "1.1");
			fo.WriteLine("Width={0}", cWidth);
			fo.WriteLine("Height={0}", cHeight);
			IniFile.WriteColor(fo, "BgColor={0}", BackgroundColor);
			IniFile.WritePen(fo, "Box", m_box);
			fo.WriteLine("Padding.Top={0}", m_pad_top);
			fo.WriteLine("Padding.Left={0}", m_pad_left);
			fo.WriteLine("Padding.Right={0}", m_pad_right);
			fo.WriteLine("Padding.Bottom={0}", m_pad_bottom);
			fo.WriteLine("Title.Padding={0}", m_title_pad);
			fo.WriteLine("Title.Gap={0}", m_title_gap);
			fo.WriteLine("ShowGrid={0}", ShowGrid);
			fo.WriteLine("ShowBox={0}", ShowBox);
			MainTitle.WriteIniFile(fo, "MainTitle");
			SubTitle.WriteIniFile(fo, "SubTitle");
			if (Legend.Visible)
			{
				fo.WriteLine("[{0}]", section + ".Legend"); Legend.WriteIniFile11(fo);
			}
			Legend.WriteIniFile(fo, "Legend");
			if (MainTitle.Visible)
			{
				fo.WriteLine("[{0}]", section + ".MainTitle"); MainTitle.WriteIniFile11(fo);
			}
			if (SubTitle.Visible)
			{
				fo.WriteLine("[{0}]", section + ".SubTitle"); SubTitle.WriteIniFile11(fo);
			}
			if (BottomAxis.Visible)
			{
				fo.WriteLine("[{0}]", section + ".BottomAxis"); BottomAxis.WriteIniFile11(fo);
			}
			if (LeftAxis.Visible)
			{
				fo.WriteLine("[{0}]", section + ".LeftAxis"); LeftAxis.WriteIniFile11(fo);
			}
			if (RightAxis.Visible)
			{
				fo.WriteLine("[{0}]", section + ".RightAxis"); RightAxis.WriteIniFile11(fo);
			}
			if (TopAxis.Visible)
			{
				fo.WriteLine("[{0}]", section + ".TopAxis"); TopAxis.WriteIniFile11(fo);
			}
            int k = 0;
			fo.WriteLine("Series={0}", ChartSeries.Count);
			foreach (ChartSeries series in ChartSeries)
			{
				k++;
				if (series.Visible)
				{
						fo.WriteLine("[{0}]", section + ".Series_" + k.ToString());
						series.WriteIniFile11(fo);
				}
			}
			k = 0;
			fo.WriteLine("Markers={0}", Markers.Count);
			foreach (ChartMarker marker in Markers)
			{
				k++;
				if (marker.Visible)
				{
					fo.WriteLine("[{0}]", section + ".Marker_" + k.ToString());
					marker.WriteIniFile11(fo);
				}
			}
            k = 0;
            fo.WriteLine("Comments={0}", Comments.Count);
            foreach (Comments comment in Comments)
            {
                k++;
                if (comment.Visible)
                {
                    fo.WriteLine("[{0}]", section + ".Comments_" + k.ToString());
                    comment.WriteIniFile11(fo);
                }
            }
        }
		/// <summary>
		/// A null layoutOpts allows resizing of titles, legend and series but not resetting axes.
		/// The stored Width and Height, defaulting to 800 by 400, resize the control whatever the
		/// options say. A missing ShowBox entry reads as false, although a new chart starts with it
		/// true. Items are read by walking the chart's current series, markers and comments in
		/// order, so a list shorter or longer than when saved reads fewer or more sections; the
		/// stored counts are not read.
		/// </summary>
		public virtual void ReadIniFile(IniFile fi, string section, bool[] layoutOpts = null)
		{
			if (layoutOpts == null)
			{
				int length = Enum.GetValues(typeof(LoadLayoutOptions)).Length;
				layoutOpts = new bool[length];
				layoutOpts[(int)LoadLayoutOptions.Width_Height] = true;
				layoutOpts[(int)LoadLayoutOptions.AxisDefault] = false;
				layoutOpts[(int)LoadLayoutOptions.CenterPosition] = false;
			}
			bool isOkToResize = layoutOpts[(int)LoadLayoutOptions.Width_Height];
			bool isOkToResetAxis = layoutOpts[(int)LoadLayoutOptions.AxisDefault];
			int w = fi.ReadInteger(section, "Width", 800);
			int h = fi.ReadInteger(section, "Height", 400);
			m_width = w;
			m_height = h;
			this.Size = new Size(w, h);
			string section1 = section;
			BackgroundColor = fi.ReadColor(section, "BgColor", "ffffff");
			// With no Box entry ReadPen gives a black pen of width 1.
			m_box = fi.ReadPen(section, "Box", null);
			m_pad_top = (float)fi.ReadDouble(section, "Padding.Top", 4);
			m_pad_left = (float)fi.ReadDouble(section, "Padding.Left", 4);
			m_pad_right = (float)fi.ReadDouble(section, "Padding.Right", 4);
			m_pad_bottom = (float)fi.ReadDouble(section, "Padding.Bottom", 4);
			m_title_pad = (float)fi.ReadDouble(section, "Title.Padding", 0);
			m_title_gap = (float)fi.ReadDouble(section, "Title.Gap", 4);
            ShowGrid = fi.ReadBoolean(section, "ShowGrid", false);
			ShowBox = fi.ReadBoolean(section, "ShowBox", false);
			// Both titles are read with the older reader here and, for format 1.1, again from
			// their own sections below.
			MainTitle.ReadIniFile(fi, section, "MainTitle", isOkToResize);
			SubTitle.ReadIniFile(fi, section, "SubTitle", isOkToResize);

            iniFormat = fi.ReadString(section, "Format", "1");
            // Only the exact string "1.1" picks the newer readers; a missing Format defaults to
            // "1" and takes the older path.
            if (iniFormat == "1.1")
            {
				Legend.ReadIniFile11(fi, section, "Legend", isOkToResize);
				MainTitle.ReadIniFile11(fi, section, "MainTitle", isOkToResetAxis); 
                SubTitle.ReadIniFile11(fi, section, "SubTitle", isOkToResetAxis);
                BottomAxis.ReadIniFile11(fi, section, "BottomAxis", isOkToResetAxis, isOkToResetAxis);
                LeftAxis.ReadIniFile11(fi, section, "LeftAxis", isOkToResetAxis, isOkToResetAxis);
                RightAxis.ReadIniFile11(fi, section, "RightAxis", isOkToResetAxis, isOkToResetAxis);
                TopAxis.ReadIniFile11(fi, section, "TopAxis", isOkToResetAxis, isOkToResetAxis);
            }
            else
            {
                Legend.ReadIniFile(fi, section, "Legend", isOkToResize);
				MainTitle.ReadIniFile(fi, section, "MainTitle", isOkToResize);
                SubTitle.ReadIniFile(fi, section, "SubTitle", isOkToResize);
                BottomAxis.ReadIniFile(fi, section, "BottomAxis", isOkToResetAxis, isOkToResetAxis);
                LeftAxis.ReadIniFile(fi, section, "LeftAxis", isOkToResetAxis, isOkToResetAxis);
                RightAxis.ReadIniFile(fi, section, "RightAxis", isOkToResetAxis, isOkToResetAxis);
                TopAxis.ReadIniFile(fi, section, "TopAxis", isOkToResetAxis, isOkToResetAxis);
            }
            int num = 0;
			foreach (ChartSeries series in ChartSeries)
			{
				num++;
				if (iniFormat == "1.1")
					series.ReadIniFile11(fi, section, "Series_" + num.ToString(), isOkToResize, isOkToResetAxis);
				else
					series.ReadIniFile(fi, section, "Series_" + num.ToString(), isOkToResize);
			}
			num = 0;
			foreach (ChartMarker marker in Markers)
			{
				num++;
				if (iniFormat == "1.1")
					marker.ReadIniFile11(fi, section, "Marker_" + num.ToString());
				else
					marker.ReadIniFile(fi, section, "Marker_" + num.ToString());
			}
            num = 0;
            foreach (Comments comment in Comments)
            {
                num++;
                if (iniFormat == "1.1")
                    comment.ReadIniFile11(fi, section, "Comments_" + num.ToString());
                else
                    comment.ReadIniFile(fi, section, "Comments_" + num.ToString());
            }
        }

		/// <summary>
		/// Describes the chart by its primary X and Y axes, one per line.
		/// </summary>
		public override string ToString()
		{
			string str = PrimaryXAxis().ToString() + "\n" + PrimaryYAxis().ToString();
			return str;
		}

		/// <summary>
		/// Disposes the designer component container along with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup; the 500 by 284 size set here is replaced straight away by the
		/// constructor's cWidth by cHeight.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EVRALIXChart
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EVRALIXChart";
			this.Size = new System.Drawing.Size(500, 284);
			this.ResumeLayout(false);
		}
	}
}
