/*
 * Hosts one EVRALIXChart in a Windows Forms window with a toolbar, menus and a status bar, and
 * turns mouse, wheel and key input into changes of the chart's four axis ranges. Pan, box zoom,
 * wheel zoom and the step buttons all work by rewriting MinVal and MaxVal on the top, bottom, left
 * and right axes, then invalidating the chart so it repaints. The legend and each note are shown
 * as PictureBoxes laid over the chart; dragging a box writes its new position back into the
 * chart's legend or comment, and the boxes' Paint handlers draw from those chart objects. The
 * chart mouse handlers do nothing until the chart's Load event has set dsichart_loaded, and pan
 * and box zoom read state left by the preceding mouse down. Layouts are saved and read as INI
 * sections, series are imported and exported as plain text, and the view can be written to a
 * metafile or a raster image.
 */
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using EVRALIX.Common.OpenGL;
using DrawMode = EVRALIX.Common.Enums.DrawMode;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using Sentry;

namespace EVRALIX
{
    /// <summary>
    /// Window around one chart that a derived form can extend through the virtual click and scroll
    /// handlers; the base class itself wires chart navigation, file input and output, and the
    /// legend and note overlay boxes.
    /// </summary>
    public class frmPlotEvralixChart : Form
    {
        /// <summary>
        /// Pixel position of the last press, in the coordinates of whichever control received it.
        /// The chart handlers, the legend box and the note boxes all share this one field, so a
        /// press on one replaces the start point used by another.
        /// </summary>
        protected PointF m_prev = new PointF(0.0f, 0.0f);
        protected PointF m_current = new PointF(0.0f, 0.0f);
        /// <summary>
        /// Set by a press on the legend box or a note box and cleared by a release on the legend
        /// box or by ChangeMouseModeState; the drag handlers only move a box while this flag and
        /// the left button are both set.
        /// </summary>
        protected bool MouseDown;
        /// <summary>
        /// Set once by the chart's Load event. Until then the chart mouse handlers return at once
        /// and the form Load skips its layout work, so nothing reads the chart's axes or legend
        /// before that event.
        /// </summary>
        private bool dsichart_loaded;
        public EventHandler? parent;
        protected Common.UnitConversion.UnitSystem m_unit;
        /// <summary>
        /// Current mouse tool, changed through ChangeMouseModeState. Select draws a box and zooms
        /// on release, Pan drags the axes, and any other value is stored as RubberBox, for which
        /// the chart handlers only update the status text.
        /// </summary>
        protected MouseMode m_active_mode = MouseMode.RubberBox;
        protected MouseMode m_prev_mode = MouseMode.RubberBox;
        /// <summary>
        /// Set by a left press in Select or Pan mode and cleared on every mouse up; while it or
        /// m_draw is set, mouse moves in other modes keep invalidating the chart.
        /// </summary>
        protected bool m_view_changed;
        /// <summary>
        /// Drawing state for the selection box. Press and move set LineSquare in Select mode and
        /// hand it to the chart; mouse up resets it to None unless it is Line, Square or
        /// TextEditer.
        /// </summary>
        protected DrawMode m_draw = DrawMode.None;
        /// <summary>
        /// Scratch reference to the note being measured or painted; picComment_Paint reloads it
        /// from the box's Tag on each paint.
        /// </summary>
        protected Comments EVRALIXComment;

        protected List<ChartSeries> m_series;
        public List<ChartProfile> m_lprofs;
        /// <summary>
        /// Boxes that show the chart's notes, kept parallel to evralixChart1.Comments so that box i
        /// has Tag i and shows comment i. InitPicComments rebuilds the list and removeControl takes
        /// the boxes off the panel.
        /// </summary>
        protected List<PictureBox> picComments = new List<PictureBox>();
        public int MaxPage;
        public int CurrentPage;


        /// <summary>
        /// Kind of chart this form shows; frmChartLegend receives it as an integer. The Type
        /// property has no setter, so only this class or a derived one can change it, through this
        /// field.
        /// </summary>
        protected ChartType m_type = ChartType.InternalPlot;
        public ChartType Type
        {
            get { return m_type; }
        }
        public float HDRYView = 0;

        //File Group
        public string Section = "ChartLayout_1";
        /// <summary>
        /// Default name and filter for the layout save dialog; saveLayoutToolStripMenuItem_Click
        /// assigns the chart control's Name right after LayoutFile, so the chart name is what the
        /// dialog proposes. Section names the INI section that layout saves and loads write and
        /// read.
        /// </summary>
        public string LayoutFile = "TS_Layout.tsl";
        public string LayoutFilter = "Time Series Layout (*.tsl)|*.tsl|All Files (*.*)|*.*";
        /// <summary>
        /// Owning window passed to the second constructor; when set, this form becomes its MDI
        /// child.
        /// </summary>
        protected Form? m_parent;
        /// <summary>
        /// Axis object that holds the properties of the last axis edited in a dialog.
        /// btnSetting_Click and the axis dialog opened by a right click copy into it through
        /// SetProperties, and btnAxisFonts_Click copies its fonts to all four chart axes.
        /// </summary>
        protected ChartAxis tmpAxis;

        #region Constructors
        /// <summary>
        /// InitializeComponent must run first: it creates evralixChart1 and the toolbar buttons
        /// that LoadToolbarIcons and the ChartAxis constructor then use. Icons from the embedded
        /// resources replace the designer images wherever a matching resource exists.
        /// </summary>
        public frmPlotEvralixChart()
        {
            InitializeComponent();
            LoadToolbarIcons();
            tmpAxis = new ChartAxis(evralixChart1, DockStyle.Left, false);

        }

        /// <summary>
        /// Embeds the form in a parent window. With a parent, ShowToolStripMenu(false) hides the
        /// menu bar, its menus and the toolbar; the time control is hidden whether or not a parent
        /// was given.
        /// </summary>
        public frmPlotEvralixChart(Form parent) : this()
        {
            m_parent = parent;
            if (m_parent != null)
            {
                this.MdiParent = m_parent;
                ShowToolStripMenu(false);
            }
            timeControl1.Visible = false;
            evralixChart1.Invalidate();

        }
        #endregion

        /// <summary>
        /// Moves the toolbar and time control into the container's content panel, side by side, and
        /// sizes toolbar icons from the font. The container margin is set to zero first, so the
        /// icon edge is just twice FontHeight: with a 13-pixel font, icons are 26 by 26. Any
        /// exception is sent to Sentry and the layout stays as far as it got.
        /// </summary>
        public void AddControls()
        {
            try
            {
                toolStripContainer1.Margin = new Padding(0, 0, 0, 0);
                toolStripContainer1.TopToolStripPanel.Visible = false;
                toolStripContainer1.ContentPanel.Visible = true;

                var panel = toolStripContainer1.ContentPanel;
                // Clearing empties the panel first; adding the toolbar and time control below then
                // takes them out of panel2, where the designer placed them, since a control has
                // only one parent.
                panel.Controls.Clear();
                panel.AutoSize = true;
                panel.Margin = new Padding(0, 0, 0, 0);
                Graphics g = CreateGraphics();
                int height = FontHeight * 2 + (toolStripContainer1.Margin.Vertical);

                tspTSeries.ImageScalingSize = new Size(height, height);
                timeControl1.ImageScalingSize = new Size(height, height);
                tspTSeries.Height = height + tspTSeries.Margin.Top + tspTSeries.Margin.Bottom;

                tspTSeries.AutoSize = true;
                timeControl1.AutoSize = true;

                panel.Dock = DockStyle.Top;
                tspTSeries.Location = new Point(0, 0);

                panel.Controls.Add(tspTSeries);
                panel.Controls.Add(timeControl1);
                // The time control starts at the toolbar's right edge, so the two share one row at
                // the top of the panel.
                timeControl1.Location = new Point(tspTSeries.Right, 0);
                // The container is made exactly as tall as its content panel.
                toolStripContainer1.Height = toolStripContainer1.ContentPanel.Height;
            }
            catch (Exception ex) { SentrySdk.CaptureException(ex); }
        }

        /// <summary>
        /// Shows or hides the menu bar, its three top menus and the toolbar together: true makes
        /// them visible and false hides them.
        /// </summary>
        protected void ShowToolStripMenu(bool hidden)
        {
            fileToolStripMenuItem.Visible = hidden;
            viewToolStripMenuItem.Visible = hidden;
            dataToolStripMenuItem.Visible = hidden;
            menuStrip1.Visible = hidden;
            tspTSeries.Visible = hidden;
        }

        /// <summary>
        /// Empty hook a derived form can override to react to time scrolling; InitializeComponent
        /// does not wire it to the time control.
        /// </summary>
        public virtual void timeControl1_TimeScroll(object sender, EventArgs e)
        {
        }

        #region Accessors
        /// <summary>
        /// Exposes the chart control. The setter only replaces the field; event handlers wired in
        /// InitializeComponent stay attached to the control that was there before.
        /// </summary>
        public EVRALIXChart Chart
        {
            get { return evralixChart1; }
            set { evralixChart1 = value; }
        }
        /// <summary>
        /// Exposes the box that displays the legend; the Paint and drag handlers read and write
        /// whatever box this field holds.
        /// </summary>
        public PictureBox Legend
        {
            get { return picLegend; }
            set { picLegend = value; }
        }
        public virtual string MainTitle
        {
            get { return evralixChart1.MainTitle.Text; }
            set { evralixChart1.MainTitle.Text = value; }
        }
        public virtual string SubTitle
        {
            get { return evralixChart1.SubTitle.Text; }
            set { evralixChart1.SubTitle.Text = value; }
        }
        #endregion

        /// <summary>
        /// Recounts visible series per axis and gives each axis the title of its first series and,
        /// under AutoScale, that series' own axis range. Unlike UpdateAxis it neither widens the
        /// range for later series nor makes an axis visible; axes with no series are hidden only if
        /// at least one visible series was found. Every axis then rebuilds through UpdateAxis.
        /// </summary>
        private void UpdateAxis_Contours()
        {

            evralixChart1.LeftAxis.nSeries = 0;
            evralixChart1.RightAxis.nSeries = 0;
            evralixChart1.TopAxis.nSeries = 0;
            evralixChart1.BottomAxis.nSeries = 0;
            var updated = false;

            foreach (ChartSeries series in evralixChart1.ChartSeries)
            {
                // Hidden series neither count toward an axis nor set its title or range.
                if (!series.Visible) continue;

                if (series.YDockType == DockStyle.Right)
                {
                    evralixChart1.RightAxis.nSeries++;
                    if (evralixChart1.RightAxis.nSeries == 1)
                    {
                        evralixChart1.RightAxis.Title = series.YAxis.Title;
                        if (evralixChart1.RightAxis.AutoScale)
                        {
                            evralixChart1.RightAxis.MinVal = series.YAxis.MinVal;
                            evralixChart1.RightAxis.MaxVal = series.YAxis.MaxVal;
                        }
                    }
                }

                if (series.YDockType == DockStyle.Left)
                {
                    evralixChart1.LeftAxis.nSeries++;
                    if (evralixChart1.LeftAxis.nSeries == 1)
                    {
                        evralixChart1.LeftAxis.Title = series.YAxis.Title;
                        if (evralixChart1.LeftAxis.AutoScale)
                        {
                            evralixChart1.LeftAxis.MinVal = series.YAxis.MinVal;
                            evralixChart1.LeftAxis.MaxVal = series.YAxis.MaxVal;
                        }
                    }
                }

                if (series.XDockType == DockStyle.Top)
                {
                    evralixChart1.TopAxis.nSeries++;
                    if (evralixChart1.TopAxis.nSeries == 1)
                    {
                        evralixChart1.TopAxis.Title = series.XAxis.Title;
                        if (evralixChart1.TopAxis.AutoScale)
                        {
                            evralixChart1.TopAxis.MinVal = series.XAxis.MinVal;
                            evralixChart1.TopAxis.MaxVal = series.XAxis.MaxVal;
                        }
                    }
                }

                if (series.XDockType == DockStyle.Bottom)
                {
                    evralixChart1.BottomAxis.nSeries++;
                    if (evralixChart1.BottomAxis.nSeries == 1)
                    {
                        evralixChart1.BottomAxis.Title = series.XAxis.Title;
                        if (evralixChart1.BottomAxis.AutoScale)
                        {
                            evralixChart1.BottomAxis.MinVal = series.XAxis.MinVal;
                            evralixChart1.BottomAxis.MaxVal = series.XAxis.MaxVal;
                        }
                    }
                }

                updated = true;
            }
            // updated is set for any visible series, so with none at all the hiding and rebuilding
            // below are skipped and the axes stay as they were.
            if (updated)
            {
                if (evralixChart1.RightAxis.nSeries < 1 && evralixChart1.RightAxis.Visible)
                    evralixChart1.RightAxis.Visible = false;
                if (evralixChart1.LeftAxis.nSeries < 1 && evralixChart1.LeftAxis.Visible)
                    evralixChart1.LeftAxis.Visible = false;
                if (evralixChart1.TopAxis.nSeries < 1 && evralixChart1.TopAxis.Visible)
                    evralixChart1.TopAxis.Visible = false;
                if (evralixChart1.BottomAxis.nSeries < 1 && evralixChart1.BottomAxis.Visible)
                    evralixChart1.BottomAxis.Visible = false;

                evralixChart1.RightAxis.UpdateAxis();
                evralixChart1.LeftAxis.UpdateAxis();
                evralixChart1.BottomAxis.UpdateAxis();
                evralixChart1.TopAxis.UpdateAxis();
            }
        }

        /// <summary>
        /// Makes each axis show its full data range by copying MinVal and MaxVal into MinView and
        /// MaxView, then rebuilds ticks on the visible axes only; hidden axes keep their old ticks.
        /// </summary>
        private void UpdateRangeAxis()
        {
            evralixChart1.BottomAxis.MaxView = evralixChart1.BottomAxis.MaxVal;
            evralixChart1.BottomAxis.MinView = evralixChart1.BottomAxis.MinVal;

            evralixChart1.TopAxis.MaxView = evralixChart1.TopAxis.MaxVal;
            evralixChart1.TopAxis.MinView = evralixChart1.TopAxis.MinVal;

            evralixChart1.LeftAxis.MaxView = evralixChart1.LeftAxis.MaxVal;
            evralixChart1.LeftAxis.MinView = evralixChart1.LeftAxis.MinVal;

            evralixChart1.RightAxis.MaxView = evralixChart1.RightAxis.MaxVal;
            evralixChart1.RightAxis.MinView = evralixChart1.RightAxis.MinVal;

            if (evralixChart1.BottomAxis.Visible) evralixChart1.BottomAxis.UpdateTicks();
            if (evralixChart1.TopAxis.Visible) evralixChart1.TopAxis.UpdateTicks();
            if (evralixChart1.RightAxis.Visible) evralixChart1.RightAxis.UpdateTicks();
            if (evralixChart1.LeftAxis.Visible) evralixChart1.LeftAxis.UpdateTicks();
        }

        /// <summary>
        /// Sets every axis to an inverted range, MinVal at float.MaxValue and MaxVal at
        /// float.MinValue. From that start, any Math.Min or Math.Max against a real value, as in
        /// UpdateChartAxis, returns the real value: after one series spanning 2 to 9, the range is
        /// exactly 2 to 9.
        /// </summary>
        private void ResetMinMaxAxis()
        {
            evralixChart1.BottomAxis.MaxVal = float.MinValue;
            evralixChart1.BottomAxis.MinVal = float.MaxValue;

            evralixChart1.TopAxis.MaxVal = float.MinValue;
            evralixChart1.TopAxis.MinVal = float.MaxValue;

            evralixChart1.LeftAxis.MaxVal = float.MinValue;
            evralixChart1.LeftAxis.MinVal = float.MaxValue;

            evralixChart1.RightAxis.MaxVal = float.MinValue;
            evralixChart1.RightAxis.MinVal = float.MaxValue;
        }

        /// <summary>
        /// Draws one note into its box: an optional background rectangle the size of the measured
        /// text, then the text at the top-left corner. Font, text colour, background colour and the
        /// fill flag all come from the note.
        /// </summary>
        protected void DrawPicComment(Graphics g, Comments cmt)
        {

            var iSize = g.MeasureString(cmt.Text, cmt.Font); // get the size of the text
            Brush b = new SolidBrush(Color.White);
            if (cmt.FillBG)
            {
                b = new SolidBrush(cmt.BgColor);
                g.FillRectangle(b, 0, 0, iSize.Width, iSize.Height);
            }

            b = new SolidBrush(cmt.TextColor);
            g.DrawString(cmt.Text, cmt.Font, b, new PointF(0, 0));
        }

        /// <summary>
        /// Replaces each toolbar image with an embedded PNG picked by number. The numbers are
        /// resource names, not indexes; a number with no matching resource leaves the designer
        /// image in place.
        /// </summary>
        public void LoadToolbarIcons()
        {
            LoadIcon(2, btnOpen);
            LoadIcon(3, btnSave);
            LoadIcon(58, btnGraphics);
            LoadIcon(84, btnData);
            LoadIcon(127, btnSaveAll);
            LoadIcon(59, btnImport);
            LoadIcon(60, btnExport);
            LoadIcon(61, btnComments);
            LoadIcon(62, btnMarker);
            LoadIcon(63, btnSetting);
            LoadIcon(64, btnMoveLeft);
            LoadIcon(65, btnMoveDown);
            LoadIcon(66, btnMoveUp);
            LoadIcon(67, btnMoveRight);
            LoadIcon(15, btnZoomExtents);
            LoadIcon(68, btnZoomIn);
            LoadIcon(69, btnZoomOut);
            LoadIcon(93, btnZoom);
            LoadIcon(77, btnPan);
            LoadIcon(74, btnAnimation);
            LoadIcon(75, btnPreviousSeries);
            LoadIcon(76, btnNextSeries);
            LoadIcon(83, btnContourSettings);
        }

        /// <summary>
        /// Looks up the manifest resource EVRALIX.EE.Resources.&lt;id&gt;.png in this assembly, so
        /// id 2 looks for EVRALIX.EE.Resources.2.png. A null stream, meaning no such resource, is
        /// not treated as an error: the item keeps its current image.
        /// </summary>
        public void LoadIcon(int id, ToolStripItem ctrl)
        {
            var resourcename = $"EVRALIX.EE.Resources.{id}.png";
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(resourcename);
            if (stream != null)
            {
                ctrl.Image = new Bitmap(stream);
            }
        }

        /// <summary>
        /// Runs when the form loads. AddControls always runs; the rest needs the chart to have
        /// loaded, and then computes the plot area inside the axes and titles, places every note 50
        /// pixels inside its top-left corner, attaches the legend to the chart at picLegend's
        /// bounds and resizes the window to the chart.
        /// </summary>
        protected void frm_PlotTimeSeries_Load(object sender, EventArgs e)
        {
            AddControls();
            lblCellInfo.Visible = false;
            if (!dsichart_loaded) return;
            Graphics g = evralixChart1.CreateGraphics();
            RectangleF r;
            float cht_width = evralixChart1.cWidth;
            float cht_height = evralixChart1.cHeight;
            // Each edge uses the axis size when the axis is visible and a fixed gap otherwise,
            // plus 4 pixels of padding: a visible left axis 60 wide gives ax_left 64, a hidden one
            // gives 24.
            var ax_left = 4f + (evralixChart1.LeftAxis.Visible ? evralixChart1.LeftAxis.Width : 20f);
            // The top edge stacks padding, main title, subtitle and top axis, each with a fixed
            // fallback height when hidden.
            var ax_top = (4f + (evralixChart1.MainTitle.Visible ? evralixChart1.MainTitle.TextHeight : 4f) + (evralixChart1.SubTitle.Visible ? 4f + evralixChart1.SubTitle.TextHeight : 4f) + 4f + (evralixChart1.TopAxis.Visible ? evralixChart1.TopAxis.Height : 10f));
            var ax_right = cht_width - 4f - (evralixChart1.RightAxis.Visible ? evralixChart1.RightAxis.Width : 20f);
            var ax_bottom = cht_height - 4f - (evralixChart1.BottomAxis.Visible ? evralixChart1.BottomAxis.Height : 20f);
            r = new RectangleF(ax_left, ax_top, ax_right - ax_left, ax_bottom - ax_top);
            foreach (Comments cmt in evralixChart1.Comments)
            {
                // Every note gets the same position, so all notes start stacked on one another
                // until moved.
                cmt.Location = new PointF(ax_left + 50, ax_top + 50);
            }
            // The chart's legend takes picLegend's size and position so the chart legend and the
            // overlay box start aligned; LocateAnchor then recomputes the legend's anchor from
            // that position.
            evralixChart1.Legend.AddToParent(evralixChart1, true);
            evralixChart1.Legend.Size = picLegend.Size;
            evralixChart1.Legend.Location = picLegend.Location;
            evralixChart1.Legend.Left = picLegend.Left;
            evralixChart1.Legend.Top = picLegend.Top;
            evralixChart1.Legend.LocateAnchor();
            UpdateSize();
            evralixChart1.Invalidate();
            btnApplyStyle.Visible = true;
            timeControl1.ShowGlobal = true;
        }

        /// <summary>
        /// Resizes the window so its client area fits the chart's nominal cWidth by cHeight plus
        /// the toolbar and status strip. Borders and title bar are measured as the gap between the
        /// outer size and the client rectangle, and the menu height is added only when the form has
        /// no Parent. With an 800-wide chart and 16 pixels of borders, the window becomes 816 wide.
        /// </summary>
        public void UpdateSize()
        {
            var borders = this.Width - this.ClientRectangle.Width;
            var titelbars = this.Height - this.ClientRectangle.Height;
            if (this.Parent == null)
                titelbars += menuStrip1.Height;
            titelbars += tspTSeries.Height + statusStrip1.Height;
            this.Size = new Size(evralixChart1.cWidth + borders, evralixChart1.cHeight + titelbars);
        }

        /// <summary>
        /// Handles three things on each move: panning the zoomable axes while Pan is active with
        /// the left button held, updating the selection rectangle in Select mode, and showing the
        /// cursor's data coordinates in the status bar.
        /// </summary>
        protected void evralixChart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!dsichart_loaded)
                return;

            var xAxis = evralixChart1.PrimaryXAxis();
            var yAxis = evralixChart1.PrimaryYAxis();
            // m_prev is set on mouse down and is re-projected through the current view on every
            // move. During a pan, each move shifts the view by the data distance between the
            // previous cursor pixel and the cursor as seen in that view, then m_prev advances.
            var prevCoord = evralixChart1.DataCoords(xAxis, yAxis, m_prev);
            var currCoord = evralixChart1.DataCoords(xAxis, yAxis, e.Location);

            if (m_active_mode == MouseMode.Pan && e.Button == MouseButtons.Left)
            {
                // Only zoomable axes move; evralixChart1_Load marks only top and bottom as
                // zoomable, so by default a pan drags along X only.
                if (evralixChart1.TopAxis.Zoomable)
                {
                    // MaxVal is rebuilt from the new MinVal and the Delta saved on mouse down, so
                    // the width stays fixed: with Delta 100, MinVal 0 and a move that maps from
                    // data X 50 to 40, MinVal becomes 10 and MaxVal 110.
                    evralixChart1.TopAxis.MinVal = evralixChart1.TopAxis.MinVal + prevCoord.X - currCoord.X;
                    evralixChart1.TopAxis.MaxVal = evralixChart1.TopAxis.MinVal + evralixChart1.TopAxis.Delta;

                    // Ticks are rebuilt only when the range is not empty and the cursor actually
                    // moved along this direction.
                    if ((evralixChart1.TopAxis.MaxVal != evralixChart1.TopAxis.MinVal) && (prevCoord.X != currCoord.X))
                        evralixChart1.TopAxis.UpdateTicks();
                }

                if (evralixChart1.BottomAxis.Zoomable)
                {
                    evralixChart1.BottomAxis.MinVal = evralixChart1.BottomAxis.MinVal + prevCoord.X - currCoord.X;
                    evralixChart1.BottomAxis.MaxVal = evralixChart1.BottomAxis.MinVal + evralixChart1.BottomAxis.Delta;

                    if ((evralixChart1.BottomAxis.MaxVal != evralixChart1.BottomAxis.MinVal) && (prevCoord.X != currCoord.X))
                        evralixChart1.BottomAxis.UpdateTicks();
                }

                // The vertical axes use the Y data distance in the same way as the horizontal ones
                // use X.
                if (evralixChart1.LeftAxis.Zoomable)
                {
                    evralixChart1.LeftAxis.MinVal = evralixChart1.LeftAxis.MinVal + prevCoord.Y - currCoord.Y;
                    evralixChart1.LeftAxis.MaxVal = evralixChart1.LeftAxis.MinVal + evralixChart1.LeftAxis.Delta;

                    if ((evralixChart1.LeftAxis.MaxVal != evralixChart1.LeftAxis.MinVal) && (prevCoord.Y != currCoord.Y))
                        evralixChart1.LeftAxis.UpdateTicks();
                }

                if (evralixChart1.RightAxis.Zoomable)
                {
                    evralixChart1.RightAxis.MinVal = evralixChart1.RightAxis.MinVal + prevCoord.Y - currCoord.Y;
                    evralixChart1.RightAxis.MaxVal = evralixChart1.RightAxis.MinVal + evralixChart1.RightAxis.Delta;

                    if ((evralixChart1.RightAxis.MaxVal != evralixChart1.RightAxis.MinVal) && (prevCoord.Y != currCoord.Y))
                        evralixChart1.RightAxis.UpdateTicks();
                }

                evralixChart1.Invalidate();
                // Advancing the start point makes each move apply only the distance since the
                // previous move, not since the press.
                m_prev = e.Location;
            }
            else
            {
                if (m_active_mode == MouseMode.Select)
                {
                    if ((e.Button == MouseButtons.Left) || (e.Button == MouseButtons.Right))
                    {
                        Graphics g = evralixChart1.CreateGraphics();
                        SolidBrush b = new SolidBrush(Color.Black);
                        Pen p = new Pen(b);
                        m_current = e.Location;
                        Cursor = Cursors.Cross;
                        m_draw = DrawMode.LineSquare;
                        // Both rectangles are built from data coordinates cast to int, so
                        // fractions are cut off: a corner at data X 12.7 becomes 12. Width and
                        // height are negative when the drag goes toward smaller values.
                        evralixChart1.PrevRec = new RectangleF((int)prevCoord.X, (int)prevCoord.Y, (int)currCoord.X - (int)prevCoord.X, (int)currCoord.Y - (int)prevCoord.Y);
                        evralixChart1.LastRec = new RectangleF((int)prevCoord.X, (int)prevCoord.Y, (int)currCoord.X - (int)prevCoord.X, (int)currCoord.Y - (int)prevCoord.Y);
                        evralixChart1.DrawMode = m_draw;
                        evralixChart1.Invalidate();
                        p.Dispose();
                        b.Dispose();
                        g.Dispose();
                    }
                }
            }

            // In tools other than Select and Pan, a pending view change or drawing state keeps the
            // chart repainting on every move.
            if (m_view_changed || (m_draw != DrawMode.None))
            {
                if ((m_active_mode != MouseMode.Select) && (m_active_mode != MouseMode.Pan))
                {
                    evralixChart1.Invalidate();
                }
            }

            // On a date axis X is a count of days from DateBase, so X 1.5 is shown as DateBase
            // plus 36 hours in the axis' date format; Y always shows three decimals.
            if (xAxis != null && xAxis.AxisType == TransformationType.Datetime)
            {
                var msg = $"X: {evralixChart1.DateBase.AddDays(currCoord.X).ToString(xAxis.DateAxis.FormatDateTime)}" + $", Y: {currCoord.Y:F3}";
                toolStripStatusLabel1.Text = msg;
            }
            else
            {
                toolStripStatusLabel1.Text = $"X: {currCoord.X:F3}, Y: {currCoord.Y:F3}";
            }
        }

        /// <summary>
        /// Records the press point in m_prev and m_current for the move and up handlers. A left
        /// press in Select mode starts the selection box; in Pan mode it saves each axis' current
        /// width in Delta, which the move handler then keeps constant. A right press opens the
        /// editor for the chart's current selection.
        /// </summary>
        protected void evralixChart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (!dsichart_loaded)
                return;

            var xAxis = evralixChart1.PrimaryXAxis();
            var yAxis = evralixChart1.PrimaryYAxis();
            m_prev = e.Location;
            m_current = e.Location;
            m_prev_mode = m_active_mode;
            if (e.Button == MouseButtons.Left)
            {
                if (m_active_mode == MouseMode.Select)
                {
                    m_draw = DrawMode.LineSquare;
                    m_view_changed = true;
                    m_prev = e.Location;
                    m_current = e.Location;
                }
                else if (m_active_mode == MouseMode.Pan)
                {
                    m_view_changed = true;
                    evralixChart1.BottomAxis.Delta = evralixChart1.BottomAxis.MaxVal - evralixChart1.BottomAxis.MinVal;
                    evralixChart1.TopAxis.Delta = evralixChart1.TopAxis.MaxVal - evralixChart1.TopAxis.MinVal;
                    evralixChart1.LeftAxis.Delta = evralixChart1.LeftAxis.MaxVal - evralixChart1.LeftAxis.MinVal;
                    evralixChart1.RightAxis.Delta = evralixChart1.RightAxis.MaxVal - evralixChart1.RightAxis.MinVal;
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                if ((!m_view_changed) && (m_active_mode == MouseMode.Select))
                {
                    m_draw = DrawMode.LineSquare;
                    m_view_changed = true;
                }
                // Each editable type opens its own dialog centred on this form and then returns,
                // leaving m_view_changed as set above.
                object o = evralixChart1.Selection;
                if (o is ChartAxis)
                {
                    frmDateAxis fca = new frmDateAxis(evralixChart1, (o as ChartAxis)!);
                    Utilities.SetControlCenter(this, fca);

                    if (fca.ShowDialog(this) == DialogResult.OK)
                    {
                        // On OK the edited axis is copied into tmpAxis, making it the last edited
                        // axis used by btnAxisFonts_Click, and all axes are rebuilt from the
                        // series.
                        tmpAxis.SetProperties(o as ChartAxis, false, false, false);
                        UpdateAxis();
                        evralixChart1.Invalidate();
                    }
                    return;
                }

                if (o is ChartLegend)
                {
                    frmChartLegend fcl = new frmChartLegend((o as ChartLegend)!, (int)m_type);
                    Utilities.SetControlCenter(this, fcl);
                    if (fcl.ShowDialog(this) == DialogResult.OK)
                    {
                        picLegend.Invalidate();
                    }

                    return;
                }

                if (o is ChartTitle)
                {
                    frmChartTitle fct = new frmChartTitle((o as ChartTitle)!);
                    Utilities.SetControlCenter(this, fct);
                    if (fct.ShowDialog(this) == DialogResult.OK)
                    {
                        evralixChart1.Invalidate();
                    }

                    return;
                }

                if (o is ChartMarker)
                {
                    frmMarkerOptions fmo = new frmMarkerOptions(evralixChart1.Markers, evralixChart1, (o as ChartMarker)!);
                    Utilities.SetControlCenter(this, fmo);
                    if (fmo.ShowDialog(this) == DialogResult.OK)
                    {
                        evralixChart1.Invalidate();
                    }

                    return;
                }
                // Reached only when the selection matched none of the editable types.
                m_view_changed = false;
            }
        }

        /// <summary>
        /// Counts visible series per axis, shows the right axis when its first series arrives under
        /// AutoScale, then resets every axis view to its full MinVal to MaxVal range through
        /// UpdateRangeAxis.
        /// </summary>
        private void GetZoomExtentsAxis()
        {

            evralixChart1.LeftAxis.nSeries = 0;
            evralixChart1.RightAxis.nSeries = 0;
            evralixChart1.TopAxis.nSeries = 0;
            evralixChart1.BottomAxis.nSeries = 0;

            for (int i = 0; i < evralixChart1.ChartSeries.Count; i++)
            {
                ChartSeries cs = evralixChart1.ChartSeries[i];

                if (cs.Visible && cs.YDockType == DockStyle.Right)
                {
                    evralixChart1.RightAxis.nSeries += 1;
                    if (evralixChart1.RightAxis.AutoScale && evralixChart1.RightAxis.nSeries == 1)
                    {
                        if (evralixChart1.RightAxis.Visible == false)
                        {
                            evralixChart1.RightAxis.Visible = true;
                        }
                    }
                }
                if (cs.Visible && cs.YDockType == DockStyle.Left)
                {
                    evralixChart1.LeftAxis.nSeries += 1;
                }
                if (cs.Visible && cs.YDockType == DockStyle.Top)
                {
                    evralixChart1.TopAxis.nSeries += 1;
                }
                if (cs.Visible && cs.YDockType == DockStyle.Bottom)
                {
                    evralixChart1.BottomAxis.nSeries += 1;
                }
            }

            UpdateRangeAxis();
        }

        /// <summary>
        /// Empty hook for the data series menu item, the Data toolbar button and a right click on
        /// the legend; a derived form supplies the editor.
        /// </summary>
        public virtual void dataSeriesToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Lets the user pick a file, loads its series through ImportFromFile, sets the chart type
        /// to 0 and repaints. A cancelled dialog leaves an empty file name, which ImportFromFile
        /// rejects because no such file exists, so then only the type reset and repaint run.
        /// ImportFromFile reports its own read errors; the message box here covers the rest.
        /// </summary>
        public void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (ofd.ShowDialog(this) == DialogResult.OK)
                {
                    ofd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                }

                this.Cursor = Cursors.WaitCursor;
                ImportFromFile(ofd.FileName);
                evralixChart1.ChartType = 0;
                evralixChart1.Invalidate();
                this.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes all series through ExportToFile to the chosen file and stores that file's folder
        /// as the working folder; a cancelled dialog writes nothing.
        /// </summary>
        public void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName)!);
                    this.Cursor = Cursors.WaitCursor;
                    ExportToFile(sfd.FileName);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads blocks made of a header whose first token is a point count, optionally followed by
        /// title tokens, then that many lines of x and y separated by spaces, tabs or commas. Each
        /// block with a positive count becomes a new ChartSeries added to the chart. Reading stops
        /// at the first header whose first token is not an integer. Any exception is reported
        /// through ShowReadWriteFileError, and series added before it stay on the chart.
        /// </summary>
        public void ImportFromFile(string fileName)
        {
            if (!File.Exists(fileName)) return;

            string line = "";
            string[] arr;
            int count;
            float x, y;
            int i = 0;
            try
            {
                // FileShare.ReadWrite lets the file be opened even while another process holds it
                // open for writing.
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine()!.Trim();

                        // Skips blank lines and lines whose first character is in
                        // Utilities.Comments. At end of file the last line may still be blank; it
                        // then splits into a single empty token, int.TryParse fails and reading
                        // stops.
                        while (!sr.EndOfStream && (string.IsNullOrEmpty(line) || Utilities.Comments.Contains(line[0])))
                            line = sr.ReadLine()!.Trim();

                        arr = Regex.Split(line.Trim(), @"[\s,]+");
                        count = 0;
                        if (arr.Length == 0)
                            break;
                        // A header such as "3 Flow rate" gives count 3; a first token that is not
                        // an integer ends the whole import, not just this block.
                        if (!(int.TryParse(arr[0], out count)))
                            break;

                        // A zero or negative count adds nothing and reads no data lines, so the
                        // following line is taken as the next header.
                        if (count > 0)
                        {
                            i++;
                            ChartSeries cs = new ChartSeries();
                            if (arr.Length > 1)
                            {
                                // Title tokens are joined with no separator, so "3 Flow rate"
                                // gives the title "Flowrate"; with no tokens after the count the
                                // series keeps its default title.
                                cs.Title = "";
                                for (int j = 1; j < arr.Length; j++)
                                    cs.Title += arr[j];
                            }

                            // Exactly count lines are consumed even if some are short; a line with
                            // fewer than two fields still counts toward the block but adds no
                            // point.
                            for (int k = 0; k < count; k++)
                            {
                                line = sr.ReadLine()!;
                                arr = Regex.Split(line.Trim(), @"[\s,]+");
                                if (arr.Length > 1)
                                {
                                    // Only the first two fields are used and further columns are
                                    // ignored; ParseFltSafe does the number conversion.
                                    x = Utilities.ParseFltSafe(arr[0]);
                                    y = Utilities.ParseFltSafe(arr[1]);
                                    cs.Add(x, y);
                                }
                            }
                            evralixChart1.Add(cs);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes each series as a header "count (title)" followed by one tab-separated x and y
        /// line per point, the layout ImportFromFile reads. StreamWriter replaces any existing
        /// file. On reading back, title tokens keep their parentheses and lose their spaces, so a
        /// series titled "Flow rate" returns as "(Flowrate)".
        /// </summary>
        public void ExportToFile(string strFileName)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(strFileName))
                {
                    foreach (ChartSeries cs in evralixChart1.ChartSeries)
                    {
                        sw.WriteLine("{0} ({1})", cs.Points.Count, cs.Title);
                        foreach (DataPoint pt in cs.Points)
                        {
                            sw.WriteLine("{0}\t{1}", pt.X, pt.Y);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(strFileName, ex, true);
            }
        }

        /// <summary>
        /// Opens the chart options dialog; on OK the axis it edited is copied into tmpAxis and
        /// picLegend's visibility is matched to the chart legend's.
        /// </summary>
        public void btnSetting_Click(object? sender, EventArgs e)
        {
            frmChartOptions fco = new frmChartOptions(evralixChart1);
            Utilities.SetControlCenter(this, fco);
            if (fco.ShowDialog(this) == DialogResult.OK)
            {
                tmpAxis.SetProperties(fco.EditedAxis, false, false, false);
                picLegend.Visible = evralixChart1.Legend.Visible;
                evralixChart1.Invalidate();
            }
        }

        /// <summary>
        /// Saves the chart's layout into the INI section named by Section, as Unicode text that
        /// replaces any existing file. Write errors are reported with the file name; other errors,
        /// such as from the dialog, show only their message.
        /// </summary>
        public void saveLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = LayoutFilter;
                sfd.FileName = LayoutFile;
                sfd.Title = "Save an Layout File";

                sfd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                sfd.FileName = this.evralixChart1.Name;

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName)!);
                    try
                    {
                        using (StreamWriter str = new StreamWriter(sfd.FileName, false, Encoding.Unicode))
                        {
                            evralixChart1.WriteIniFile(str, Section, true);
                            this.Cursor = Cursors.Default;
                        }
                    }
                    catch (Exception ex)
                    {
                        CommonLib.ShowReadWriteFileError(sfd.FileName, ex, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Moves the legend box by the pointer's offset from the press point. The event position is
        /// relative to the box, which moves with the pointer, so m_prev stays fixed: a press at
        /// (10,10) and a move to (15,12) shift the box 5 right and 2 down. The chart legend then
        /// takes the new location and recomputes its anchor.
        /// </summary>
        protected void picLegend_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && MouseDown)
            {
                picLegend.Location = new Point(picLegend.Location.X - ((int)m_prev.X - e.X), picLegend.Location.Y - ((int)m_prev.Y - e.Y));
                evralixChart1.Legend.Location = picLegend.Location;
                evralixChart1.Legend.LocateAnchor();
            }
        }

        /// <summary>
        /// The chart legend's bounds win: on each paint the box is moved and sized to the legend,
        /// then the legend draws itself with a zero-width pen border, which GDI+ renders one pixel
        /// wide.
        /// </summary>
        protected void picLegend_Paint(object sender, PaintEventArgs e)
        {
            picLegend.Left = evralixChart1.Legend.Left;
            picLegend.Top = evralixChart1.Legend.Top;
            picLegend.Width = Convert.ToInt32(evralixChart1.Legend.Width);
            picLegend.Height = Convert.ToInt32(evralixChart1.Legend.Height);

            evralixChart1.Legend.Border = new Pen(Color.Black, 0.0f);
            evralixChart1.Legend.Draw(e.Graphics);
        }

        /// <summary>
        /// A right click on the legend runs the same data series handler as the menu item, which a
        /// derived form supplies.
        /// </summary>
        protected void picLegend_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                dataSeriesToolStripMenuItem_Click(sender, e);
            }
        }

        /// <summary>
        /// Shortcuts on the focused chart: minus and plus zoom, E zooms to extents, K saves the
        /// layout, L loads one and F5 repaints.
        /// </summary>
        protected void evralixChart1_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.OemMinus:
                    btnZoomOut_Click(sender, e);
                    break;
                case Keys.Oemplus:
                    btnZoomIn_Click(sender, e);
                    break;

                case Keys.E:
                case Keys.Control:
                    btnZoomExtents_Click(sender, e);
                    break;

                case Keys.K:
                case Keys.Alt:
                    saveLayoutToolStripMenuItem_Click(sender, e);
                    break;

                case Keys.L:
                    loadLayoutToolStripMenuItem_Click(sender, e);
                    break;

                case Keys.F5:
                    evralixChart1.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Passes a key to the shared arrow and F5 handling; the returned flag is not used.
        /// </summary>
        protected void ArrowButton_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            ProcessKeyDown(e.KeyCode);
        }

        /// <summary>
        /// Maps the four arrow keys to a one-tenth shift of the view and F5 to a repaint, returning
        /// true when the key was handled and false otherwise. Up and Down shift the left and right
        /// axes, Left and Right shift the top and bottom axes.
        /// </summary>
        protected bool ProcessKeyDown(Keys keyCode)
        {
            switch (keyCode)
            {
                case Keys.Up:
                    MoveUp(evralixChart1);
                    return true;

                case Keys.Down:
                    MoveDown(evralixChart1);
                    return true;

                case Keys.Left:
                    MoveLeft(evralixChart1);
                    return true;

                case Keys.Right:
                    MoveRight(evralixChart1);
                    return true;
                case Keys.F5:
                    {
                        evralixChart1.Invalidate();
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs before the focused control receives the key. Returning true for arrows and F5 marks
        /// them as handled so they go no further; every other key returns false and continues to
        /// the normal key events.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return ProcessKeyDown(keyData);
        }

        /// <summary>
        /// Marks the chart ready for the mouse handlers and form Load, hooks the wheel handler, and
        /// makes only the top and bottom axes zoomable. Pan, wheel, box zoom and the zoom buttons
        /// all check Zoomable, so by default they change X only, while MoveUp and MoveDown check
        /// Visible and still move the Y axes.
        /// </summary>
        protected void evralixChart1_Load(object sender, EventArgs e)
        {
            dsichart_loaded = true;
            evralixChart1.MouseWheel += new MouseEventHandler(evralixChart1_MouseWheel);
            evralixChart1.TopAxis.Zoomable = true;
            evralixChart1.LeftAxis.Zoomable = false;
            evralixChart1.RightAxis.Zoomable = false;
            evralixChart1.BottomAxis.Zoomable = true;
            evralixChart1.Invalidate();
        }

        /// <summary>
        /// Same key map as evralixChart1_KeyDown, plus arrow keys that move the view. KeyPreview
        /// is on, so this runs before the focused control's handler.
        /// </summary>
        public void frm_PlotTimeSeries_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.OemMinus:
                    btnZoomOut_Click(sender, e);
                    break;

                case Keys.Oemplus:
                    btnZoomIn_Click(sender, e);
                    break;

                case Keys.Control:
                case Keys.E:
                    btnZoomExtents_Click(sender, e);
                    break;

                case Keys.K:
                case Keys.Alt:
                    saveLayoutToolStripMenuItem_Click(sender, e);
                    break;

                case Keys.L:
                    loadLayoutToolStripMenuItem_Click(sender, e);
                    break;

                case Keys.F5:
                    evralixChart1.Invalidate();
                    break;

                // Arrow keys here go through the move button handlers, which call the same static
                // Move methods as ProcessKeyDown.
                case Keys.Left:
                    btnMoveLeft_Click(sender, e);
                    break;

                case Keys.Right:
                    btnMoveRight_Click(sender, e);
                    break;

                case Keys.Up:
                    btnMoveUp_Click(sender, e);
                    break;

                case Keys.Down:
                    btnMoveDown_Click(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Shifts the visible X axes left by a tenth of their width and turns off AutoScale so
        /// later rescaling keeps the new range: 0 to 100 becomes -10 to 90. Each axis uses its own
        /// width, and hidden axes are left untouched.
        /// </summary>
        public static void MoveLeft(EVRALIXChart chart)
        {
            double step = 0;
            if (chart.BottomAxis.Visible)
            {
                step = (chart.BottomAxis.MaxVal - chart.BottomAxis.MinVal) / 10.0;
                chart.BottomAxis.MaxVal = chart.BottomAxis.MaxVal - step;
                chart.BottomAxis.MinVal = chart.BottomAxis.MinVal - step;
                chart.BottomAxis.AutoScale = false;
            }

            if (chart.TopAxis.Visible)
            {
                step = (chart.TopAxis.MaxVal - chart.TopAxis.MinVal) / 10.0;
                chart.TopAxis.MaxVal = chart.TopAxis.MaxVal - step;
                chart.TopAxis.MinVal = chart.TopAxis.MinVal - step;
                chart.TopAxis.AutoScale = false;
                chart.Invalidate();
            }
            chart.Invalidate();
        }

        public void btnMoveLeft_Click(object sender, EventArgs e)
        {
            MoveLeft(Chart);
        }

        /// <summary>
        /// Shifts the visible Y axes down by a tenth of their own width, so 0 to 100 becomes -10 to
        /// 90, and turns off AutoScale on each shifted axis.
        /// </summary>
        public static void MoveDown(EVRALIXChart chart)
        {
            double step = 0;
            if (chart.LeftAxis.Visible)
            {
                step = (chart.LeftAxis.MaxVal - chart.LeftAxis.MinVal) / 10.0;
                chart.LeftAxis.MaxVal = chart.LeftAxis.MaxVal - step;
                chart.LeftAxis.MinVal = chart.LeftAxis.MinVal - step;
                chart.LeftAxis.AutoScale = false;
            }

            if (chart.RightAxis.Visible)
            {
                step = (chart.RightAxis.MaxVal - chart.RightAxis.MinVal) / 10.0;
                chart.RightAxis.MaxVal = chart.RightAxis.MaxVal - step;
                chart.RightAxis.MinVal = chart.RightAxis.MinVal - step;
                chart.RightAxis.AutoScale = false;
            }
            chart.Invalidate();
        }

        public void btnMoveDown_Click(object sender, EventArgs e)
        {
            MoveDown(Chart);
        }

        /// <summary>
        /// Shifts the visible Y axes up by a tenth of their width: 0 to 100 becomes 10 to 110, with
        /// AutoScale turned off.
        /// </summary>
        public static void MoveUp(EVRALIXChart chart)
        {
            double step;
            if (chart.LeftAxis.Visible)
            {
                step = (chart.LeftAxis.MaxVal - chart.LeftAxis.MinVal) / 10.0;
                chart.LeftAxis.MaxVal = chart.LeftAxis.MaxVal + step;
                chart.LeftAxis.MinVal = chart.LeftAxis.MinVal + step;

                chart.LeftAxis.AutoScale = false;
            }

            if (chart.RightAxis.Visible)
            {
                step = (chart.RightAxis.MaxVal - chart.RightAxis.MinVal) / 10.0;
                chart.RightAxis.MaxVal = chart.RightAxis.MaxVal + step;
                chart.RightAxis.MinVal = chart.RightAxis.MinVal + step;
                chart.RightAxis.AutoScale = false;
            }
            chart.Invalidate();
        }

        public void btnMoveUp_Click(object sender, EventArgs e)
        {
            MoveUp(Chart);
        }

        /// <summary>
        /// Shifts the visible X axes right by a tenth of their width: 0 to 100 becomes 10 to 110,
        /// with AutoScale turned off.
        /// </summary>
        public static void MoveRight(EVRALIXChart chart)
        {
            double step;
            if (chart.BottomAxis.Visible)
            {
                step = (chart.BottomAxis.MaxVal - chart.BottomAxis.MinVal) / 10.0;
                chart.BottomAxis.MaxVal = chart.BottomAxis.MaxVal + step;
                chart.BottomAxis.MinVal = chart.BottomAxis.MinVal + step;
                chart.BottomAxis.AutoScale = false;
            }

            if (chart.TopAxis.Visible)
            {
                step = (chart.TopAxis.MaxVal - chart.TopAxis.MinVal) / 10.0;
                chart.TopAxis.MaxVal = chart.TopAxis.MaxVal + step;
                chart.TopAxis.MinVal = chart.TopAxis.MinVal + step;
                chart.TopAxis.AutoScale = false;
            }
            chart.Invalidate();
        }

        public void btnMoveRight_Click(object sender, EventArgs e)
        {
            MoveRight(evralixChart1);
        }

        /// <summary>
        /// Narrows each zoomable axis by a tenth of its width at both ends, keeping the centre: 0
        /// to 100 becomes 10 to 90. An axis whose MinVal is infinite or whose MaxVal is negative
        /// infinity is skipped. Zooming in and then out does not restore the range, because each
        /// step is taken from the current width: 10 to 90 then becomes 2 to 98.
        /// </summary>
        public static void ZoomIn(EVRALIXChart chart)
        {
            double step;
            if (chart.BottomAxis.Zoomable && !(double.IsInfinity(chart.BottomAxis.MinVal)) && !(double.IsNegativeInfinity(chart.BottomAxis.MaxVal)))
            {
                step = (chart.BottomAxis.MaxVal - chart.BottomAxis.MinVal) / 10.0;
                chart.BottomAxis.MaxVal = chart.BottomAxis.MaxVal - step;
                chart.BottomAxis.MinVal = chart.BottomAxis.MinVal + step;
                chart.BottomAxis.AutoScale = false;
            }

            if (chart.TopAxis.Zoomable && !(double.IsInfinity(chart.TopAxis.MinVal)) && !(double.IsNegativeInfinity(chart.TopAxis.MaxVal)))
            {
                step = (chart.TopAxis.MaxVal - chart.TopAxis.MinVal) / 10.0;
                chart.TopAxis.MaxVal = chart.TopAxis.MaxVal - step;
                chart.TopAxis.MinVal = chart.TopAxis.MinVal + step;
                chart.TopAxis.AutoScale = false;
            }

            if (chart.LeftAxis.Zoomable && !(double.IsInfinity(chart.LeftAxis.MinVal)) && !(double.IsNegativeInfinity(chart.LeftAxis.MaxVal)))
            {
                step = (chart.LeftAxis.MaxVal - chart.LeftAxis.MinVal) / 10.0;
                chart.LeftAxis.MaxVal = chart.LeftAxis.MaxVal - step;
                chart.LeftAxis.MinVal = chart.LeftAxis.MinVal + step;
                chart.LeftAxis.AutoScale = false;
            }

            if (chart.RightAxis.Zoomable && !(double.IsInfinity(chart.RightAxis.MinVal)) && !(double.IsNegativeInfinity(chart.RightAxis.MaxVal)))
            {
                step = (chart.RightAxis.MaxVal - chart.RightAxis.MinVal) / 10.0;
                chart.RightAxis.MaxVal = chart.RightAxis.MaxVal - step;
                chart.RightAxis.MinVal = chart.RightAxis.MinVal + step;
                chart.RightAxis.AutoScale = false;
            }
            chart.Invalidate();
        }

        /// <summary>
        /// Widens each zoomable axis by a tenth of its width at both ends: 0 to 100 becomes -10 to
        /// 110. The infinity checks mirror ZoomIn with MinVal and MaxVal swapped, and each changed
        /// axis stops auto-scaling.
        /// </summary>
        public static void ZoomOut(EVRALIXChart chart)
        {
            double step;
            if (chart.BottomAxis.Zoomable && !(double.IsInfinity(chart.BottomAxis.MaxVal)) && !(double.IsNegativeInfinity(chart.BottomAxis.MinVal)))
            {
                step = (chart.BottomAxis.MaxVal - chart.BottomAxis.MinVal) / 10.0;
                chart.BottomAxis.MaxVal = chart.BottomAxis.MaxVal + step;
                chart.BottomAxis.MinVal = chart.BottomAxis.MinVal - step;
                chart.BottomAxis.AutoScale = false;
            }

            if (chart.TopAxis.Zoomable && !(double.IsInfinity(chart.TopAxis.MaxVal)) && !(double.IsNegativeInfinity(chart.TopAxis.MinVal)))
            {
                step = (chart.TopAxis.MaxVal - chart.TopAxis.MinVal) / 10.0;
                chart.TopAxis.MaxVal = chart.TopAxis.MaxVal + step;
                chart.TopAxis.MinVal = chart.TopAxis.MinVal - step;
                chart.TopAxis.AutoScale = false;
            }

            if (chart.LeftAxis.Zoomable && !(double.IsInfinity(chart.LeftAxis.MaxVal)) && !(double.IsNegativeInfinity(chart.LeftAxis.MinVal)))
            {
                step = (chart.LeftAxis.MaxVal - chart.LeftAxis.MinVal) / 10.0;
                chart.LeftAxis.MaxVal = chart.LeftAxis.MaxVal + step;
                chart.LeftAxis.MinVal = chart.LeftAxis.MinVal - step;
                chart.LeftAxis.AutoScale = false;
            }

            if (chart.RightAxis.Zoomable && !(double.IsInfinity(chart.RightAxis.MaxVal)) && !(double.IsNegativeInfinity(chart.RightAxis.MinVal)))
            {
                step = (chart.RightAxis.MaxVal - chart.RightAxis.MinVal) / 10.0;
                chart.RightAxis.MaxVal = chart.RightAxis.MaxVal + step;
                chart.RightAxis.MinVal = chart.RightAxis.MinVal - step;
                chart.RightAxis.AutoScale = false;
            }
            chart.Invalidate();
        }

        public void btnZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn(evralixChart1);
        }

        public void btnZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut(evralixChart1);
        }

        protected void frm_PlotTimeSeries_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only repaints; no series data or axis range is recomputed.
        /// </summary>
        public void Reload()
        {
            evralixChart1.Invalidate();
        }

        protected void zoomInToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnZoomIn_Click(sender, e);
        }

        protected void zoomOutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnZoomOut_Click(sender, e);
        }

        protected void dataExtentToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads a layout from the INI section named by Section; a cancelled dialog leaves FileName
        /// empty and skips the load. Old note boxes are removed before InitPicComments clears the
        /// list that holds them, and the legend box moves to the legend position the layout set.
        /// </summary>
        public virtual void loadLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Title = "Open an Layout File";

                ofd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                ofd.ShowDialog(this);
                if (ofd.FileName != "")
                {
                    this.Cursor = Cursors.WaitCursor;

                    using (IniFile ini = new IniFile(ofd.FileName))
                    {
                        evralixChart1.ReadIniFile(ini, Section);
                    }

                    removeControl();
                    evralixChart1.Invalidate();
                    picLegend.Location = evralixChart1.Legend.Location;
                    InitPicComments();
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Renders the chart, legend and visible notes into a new metafile, then writes the result
        /// in the format chosen by the file extension.
        /// </summary>
        public void btnGraphics_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Window Metafiles (*.emf)|*.emf|PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp|All Files (*.*)|*.*";
                sfd.Title = "Export to image";

                sfd.InitialDirectory = FolderSettings.GetWorkingFolder("");
                sfd.FileName = this.evralixChart1.Name;

                if (sfd.ShowDialog(this) == DialogResult.OK && sfd.FileName != "")
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(sfd.FileName)!);
                    try
                    {
                        Graphics g = CreateGraphics();
                        // The form's device context is only the reference device for creating the
                        // metafile and is released right after.
                        IntPtr ipHdc = g.GetHdc();
                        Metafile icbm = new Metafile(sfd.FileName, ipHdc);
                        g.ReleaseHdc(ipHdc);
                        g.Dispose();

                        g = Graphics.FromImage(icbm);
                        var h_width = evralixChart1.cWidth;
                        var h_height = evralixChart1.cHeight;

                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        MetafileHeader mfh = icbm.GetMetafileHeader();
                        // Drawing is scaled by the metafile's DPI over the surface DPI; with both
                        // at 96 the factor is 1 and nothing is scaled.
                        float wmf_scale_x = mfh.DpiX / g.DpiX;
                        float wmf_scale_y = mfh.DpiY / g.DpiY;
                        g.ScaleTransform(wmf_scale_x, wmf_scale_y);
                        g.PageUnit = GraphicsUnit.Pixel;
                        // Drawing is clipped to the chart's nominal cWidth by cHeight, not to the
                        // control's current on-screen size.
                        g.SetClip(new RectangleF(0, 0, h_width, h_height));
                        g.Clear(Color.White);
                        RectangleF r = new RectangleF(0, 0, h_width, h_height);
                        evralixChart1.Draw(g, r, true, false);
                        // The legend is placed at the on-screen box position and drawn with a
                        // 1-pixel border; picLegend_Paint sets the zero-width border back on its
                        // next paint.
                        evralixChart1.Legend.Location = new Point(picLegend.Left, picLegend.Top);
                        evralixChart1.Legend.Border = new Pen(Color.Black, 1.0f);
                        evralixChart1.Legend.Draw(g);

                        foreach (Comments item in evralixChart1.Comments)
                        {
                            if (item.Visible)
                                item.Draw(g, r);
                        }
                        g.Dispose();

                        // A name with no extension is written as an enhanced metafile; an
                        // extension matching none of the cases below gets no further write here.
                        string ext = Path.GetExtension(sfd.FileName).ToLower();
                        if (ext == "")
                            ext = ".emf";

                        switch (ext)
                        {
                            case ".emf":
                                // For .emf the metafile handle is copied to the chosen path
                                // through the MetaFileImage helpers and the handle is deleted
                                // afterward.
                                nint hEMf = icbm.GetHenhmetafile();
                                MetaFileImage.CopyEnhMetaFile(hEMf, sfd.FileName);
                                MetaFileImage.DeleteEnhMetaFile(hEMf);
                                break;
                            case ".png":
                                icbm.Save(sfd.FileName, ImageFormat.Png);
                                break;
                            case ".jpg":
                            case ".jpeg":
                                icbm.Save(sfd.FileName, ImageFormat.Jpeg);
                                break;
                            case ".bmp":
                                icbm.Save(sfd.FileName, ImageFormat.Bmp);
                                break;
                            case ".gif":
                                icbm.Save(sfd.FileName, ImageFormat.Gif);
                                break;
                            case ".tif":
                            case ".tiff":
                                icbm.Save(sfd.FileName, ImageFormat.Tiff);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        DialogService.Show(ex.Message);
                    }

                    evralixChart1.Invalidate();
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected void frm_PlotTimeSeries_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Passes the cursor's data position and a scale factor to UpdateBound on each zoomable
        /// axis. A positive delta gives a factor below 1 and a negative one its reciprocal: a notch
        /// of 120 gives 0.9 and a notch of -120 gives 1/0.9, about 1.111. X axes use the cursor's X
        /// and Y axes its Y; an axis whose MinVal is infinite or whose MaxVal is negative infinity
        /// is left alone.
        /// </summary>
        protected void evralixChart1_MouseWheel(object? sender, MouseEventArgs e)
        {
            if (!dsichart_loaded)
                return;

            var xAxis = evralixChart1.PrimaryXAxis();
            var yAxis = evralixChart1.PrimaryYAxis();
            var currCoord = evralixChart1.DataCoords(xAxis, yAxis, e.Location);
            double relative_range;
            if (e.Delta > 0) relative_range = 1.0f - (e.Delta / 1200.0);
            else relative_range = 1 / (1.0f + e.Delta / 1200.0);
            if (evralixChart1.BottomAxis.Zoomable && !(Double.IsInfinity(evralixChart1.BottomAxis.MinVal)) && !(Double.IsNegativeInfinity(evralixChart1.BottomAxis.MaxVal)))
            {
                evralixChart1.BottomAxis.UpdateBound(currCoord.X, relative_range);
            }

            if (evralixChart1.LeftAxis.Zoomable && !(Double.IsInfinity(evralixChart1.LeftAxis.MinVal)) && !(Double.IsNegativeInfinity(evralixChart1.LeftAxis.MaxVal)))
            {
                evralixChart1.LeftAxis.UpdateBound(currCoord.Y, relative_range);
            }

            if (evralixChart1.RightAxis.Zoomable && !(Double.IsInfinity(evralixChart1.RightAxis.MinVal)) && !(Double.IsNegativeInfinity(evralixChart1.RightAxis.MaxVal)))
            {
                evralixChart1.RightAxis.UpdateBound(currCoord.Y, relative_range);
            }

            if (evralixChart1.TopAxis.Zoomable && !(Double.IsInfinity(evralixChart1.TopAxis.MinVal)) && !(Double.IsNegativeInfinity(evralixChart1.TopAxis.MaxVal)))
            {
                evralixChart1.TopAxis.UpdateBound(currCoord.X, relative_range);
            }
            evralixChart1.Invalidate();
        }

        /// <summary>
        /// Ends any press. In Select mode the box from the press point to the release point becomes
        /// the new range of every zoomable axis, with AutoScale turned off.
        /// </summary>
        protected void evralixChart1_MouseUp(object sender, MouseEventArgs e)
        {
            m_view_changed = false;

            if (m_active_mode == MouseMode.Select)
            {
                evralixChart1.DrawMode = DrawMode.None;
                var xAxis = evralixChart1.PrimaryXAxis();
                var yAxis = evralixChart1.PrimaryYAxis();
                var prevCoord = evralixChart1.DataCoords(xAxis, yAxis, m_prev);
                var currCoord = evralixChart1.DataCoords(xAxis, yAxis, e.Location);

                if (evralixChart1.BottomAxis.Zoomable)
                {
                    // The larger of the two corners becomes MaxVal and the smaller MinVal: a press
                    // at X 30 and a release at X 10 give 10 to 30. When the two are equal, both
                    // ends take the release value and the range is empty.
                    evralixChart1.BottomAxis.MaxVal = ((prevCoord.X - currCoord.X) > 0) ? prevCoord.X : currCoord.X;
                    evralixChart1.BottomAxis.MinVal = ((prevCoord.X - currCoord.X) < 0) ? prevCoord.X : currCoord.X;
                    evralixChart1.BottomAxis.AutoScale = false;
                }

                if (evralixChart1.LeftAxis.Zoomable)
                {
                    evralixChart1.LeftAxis.MaxVal = (((prevCoord.Y - currCoord.Y) > 0) ? prevCoord.Y : currCoord.Y);
                    evralixChart1.LeftAxis.MinVal = (((prevCoord.Y - currCoord.Y) < 0) ? prevCoord.Y : currCoord.Y);
                    evralixChart1.LeftAxis.AutoScale = false;
                }

                if (evralixChart1.RightAxis.Zoomable)
                {
                    evralixChart1.RightAxis.MaxVal = (((prevCoord.Y - currCoord.Y) > 0) ? prevCoord.Y : currCoord.Y);
                    evralixChart1.RightAxis.MinVal = (((prevCoord.Y - currCoord.Y) < 0) ? prevCoord.Y : currCoord.Y);
                    evralixChart1.RightAxis.AutoScale = false;
                }

                if (evralixChart1.TopAxis.Zoomable)
                {
                    evralixChart1.TopAxis.MaxVal = ((prevCoord.X - currCoord.X) > 0) ? prevCoord.X : currCoord.X;
                    evralixChart1.TopAxis.MinVal = ((prevCoord.X - currCoord.X) < 0) ? prevCoord.X : currCoord.X;
                    evralixChart1.TopAxis.AutoScale = false;
                }
                evralixChart1.Invalidate();
            }

            // Drawing states other than Line, Square and TextEditer end with the button release.
            if (m_draw != DrawMode.None)
            {
                if ((m_draw != DrawMode.Line) && (m_draw != DrawMode.Square) && (m_draw != DrawMode.TextEditer))
                {
                    m_draw = DrawMode.None;
                }
                evralixChart1.Invalidate();
            }
        }

        /// <summary>
        /// Switches the mouse tool and sets the cursor and status text; Select also stores each
        /// axis' width in Delta. A mode other than Select or Pan is stored as RubberBox.
        /// </summary>
        public void ChangeMouseModeState(MouseMode mode)
        {
            MouseDown = false;
            m_active_mode = mode;
            switch (m_active_mode)
            {
                case MouseMode.Select:
                    Cursor = Cursors.Cross;
                    toolStripStatusLabel1.Text = "Zoom In";
                    evralixChart1.BottomAxis.Delta = evralixChart1.BottomAxis.MaxVal - evralixChart1.BottomAxis.MinVal;
                    evralixChart1.TopAxis.Delta = evralixChart1.TopAxis.MaxVal - evralixChart1.TopAxis.MinVal;
                    evralixChart1.LeftAxis.Delta = evralixChart1.LeftAxis.MaxVal - evralixChart1.LeftAxis.MinVal;
                    evralixChart1.RightAxis.Delta = evralixChart1.RightAxis.MaxVal - evralixChart1.RightAxis.MinVal;
                    break;

                case MouseMode.Pan:
                    Cursor = Cursors.SizeAll;
                    toolStripStatusLabel1.Text = "Pan";
                    break;

                default:
                    m_active_mode = MouseMode.RubberBox;
                    Cursor = Cursors.Default;
                    toolStripStatusLabel1.Text = "Ready";
                    break;
            }
        }

        /// <summary>
        /// Unchecks every toolbar button with a positive Tag, which is what the mode buttons carry.
        /// Buttons with no Tag convert to 0 and keep their state.
        /// </summary>
        protected void ResetToggleChecks()
        {
            foreach (var item in tspTSeries.Items)
            {
                if (item is ToolStripButton)
                {
                    ToolStripButton LAbtn = (ToolStripButton)item;
                    var tag = Convert.ToInt32(LAbtn.Tag);
                    if (tag > 0)
                        LAbtn.Checked = false;
                }
            }
        }

        /// <summary>
        /// Turns the clicked item's Tag into a MouseMode. A plain button is shown checked after the
        /// others are cleared; a drop-down button changes the mode without a check mark.
        /// </summary>
        protected void btnSelectObj_Click(object? sender, EventArgs e)
        {
            ResetToggleChecks();
            var index = 0;
            if (sender is ToolStripButton)
            {
                var btn = (ToolStripButton)sender;
                btn.Checked = true;
                index = Convert.ToInt32(btn.Tag);
                ChangeMouseModeState((MouseMode)index);
            }
            else
            {
                if (sender is ToolStripDropDownButton)
                {
                    var btn = (ToolStripDropDownButton)sender;
                    index = Convert.ToInt32(btn.Tag);
                    ChangeMouseModeState((MouseMode)index);
                }
            }
        }

        /// <summary>
        /// Puts every axis back on automatic range and ticks and rebuilds them from the visible
        /// series through UpdateAxis, then repaints the chart and the legend box.
        /// </summary>
        public virtual void btnZoomExtents_Click(object sender, EventArgs e)
        {
            evralixChart1.RightAxis.AutoScale = true;
            evralixChart1.RightAxis.AutoMajor = true;
            evralixChart1.RightAxis.AutoMinor = true;
            evralixChart1.LeftAxis.AutoScale = true;
            evralixChart1.LeftAxis.AutoMajor = true;
            evralixChart1.LeftAxis.AutoMinor = true;
            evralixChart1.TopAxis.AutoScale = true;
            evralixChart1.TopAxis.AutoMajor = true;
            evralixChart1.TopAxis.AutoMinor = true;
            evralixChart1.BottomAxis.AutoScale = true;
            evralixChart1.BottomAxis.AutoMajor = true;
            evralixChart1.BottomAxis.AutoMinor = true;
            UpdateAxis();
            evralixChart1.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Recounts visible series per axis and rebuilds ranges from series data. The first series
        /// on an axis makes the axis visible, gives it its title and, under AutoScale, its Xmin to
        /// Xmax or Ymin to Ymax; each later series widens the range through UpdateChartAxis. Axes
        /// left without series are hidden, but only when at least one series was visible. Finally
        /// each axis rebuilds and the chart legend takes picLegend's size and position.
        /// </summary>
        public void UpdateAxis()
        {
            evralixChart1.LeftAxis.nSeries = 0;
            evralixChart1.RightAxis.nSeries = 0;
            evralixChart1.TopAxis.nSeries = 0;
            evralixChart1.BottomAxis.nSeries = 0;

            bool updated = false;
            foreach (ChartSeries cs in evralixChart1.ChartSeries)
            {
                if (!cs.Visible) continue;

                // Series bounds are recomputed when any axis auto-scales, since each axis branch
                // below may read them.
                if (evralixChart1.RightAxis.AutoScale || evralixChart1.LeftAxis.AutoScale || evralixChart1.BottomAxis.AutoScale || evralixChart1.TopAxis.AutoScale)
                    cs.UpdateMinMax();

                if (cs.YDockType == DockStyle.Right)
                {
                    evralixChart1.RightAxis.Type = DockStyle.Right;
                    evralixChart1.RightAxis.nSeries += 1;
                    if (evralixChart1.RightAxis.nSeries == 1)
                    {
                        evralixChart1.RightAxis.Visible = true;
                        evralixChart1.RightAxis.Title = cs.YAxis.Title;
                        if (evralixChart1.RightAxis.AutoScale)
                        {
                            evralixChart1.RightAxis.MinVal = cs.Ymin;
                            evralixChart1.RightAxis.MaxVal = cs.Ymax;
                        }
                    }
                    else
                    {
                        // With series A on the left from 0 to 10 and series B on the left from -5
                        // to 8, the left axis ends at -5 to 10.
                        UpdateChartAxis(cs);
                    }
                }
                if (cs.YDockType == DockStyle.Left)
                {
                    evralixChart1.LeftAxis.Type = DockStyle.Left;
                    evralixChart1.LeftAxis.nSeries += 1;
                    if (evralixChart1.LeftAxis.nSeries == 1)
                    {
                        evralixChart1.LeftAxis.Visible = true;
                        evralixChart1.LeftAxis.Title = cs.YAxis.Title;
                        if (evralixChart1.LeftAxis.AutoScale)
                        {
                            evralixChart1.LeftAxis.MinVal = cs.Ymin;
                            evralixChart1.LeftAxis.MaxVal = cs.Ymax;
                        }
                    }
                    else
                    {
                        UpdateChartAxis(cs);
                    }
                }
                if (cs.XDockType == DockStyle.Top)
                {
                    evralixChart1.TopAxis.Type = DockStyle.Top;
                    evralixChart1.TopAxis.nSeries += 1;
                    if (evralixChart1.TopAxis.nSeries == 1)
                    {
                        evralixChart1.TopAxis.Visible = true;
                        evralixChart1.TopAxis.Title = cs.XAxis.Title;
                        if (evralixChart1.TopAxis.AutoScale)
                        {
                            evralixChart1.TopAxis.MinVal = cs.Xmin;
                            evralixChart1.TopAxis.MaxVal = cs.Xmax;
                        }
                    }
                    else
                    {
                        UpdateChartAxis(cs);
                    }
                }

                if (cs.XDockType == DockStyle.Bottom)
                {
                    evralixChart1.BottomAxis.Type = DockStyle.Bottom;
                    evralixChart1.BottomAxis.nSeries += 1;
                    if (evralixChart1.BottomAxis.nSeries == 1)
                    {
                        evralixChart1.BottomAxis.Visible = true;
                        evralixChart1.BottomAxis.Title = cs.XAxis.Title;
                        if (evralixChart1.BottomAxis.AutoScale)
                        {
                            evralixChart1.BottomAxis.MinVal = cs.Xmin;
                            evralixChart1.BottomAxis.MaxVal = cs.Xmax;
                        }
                    }
                    else
                    {
                        UpdateChartAxis(cs);
                    }
                }
                updated = true;
            }

            if (updated)
            {
                if (evralixChart1.RightAxis.nSeries < 1 && evralixChart1.RightAxis.Visible)
                    evralixChart1.RightAxis.Visible = false;
                if (evralixChart1.LeftAxis.nSeries < 1 && evralixChart1.LeftAxis.Visible)
                    evralixChart1.LeftAxis.Visible = false;
                if (evralixChart1.TopAxis.nSeries < 1 && evralixChart1.TopAxis.Visible)
                    evralixChart1.TopAxis.Visible = false;
                if (evralixChart1.BottomAxis.nSeries < 1 && evralixChart1.BottomAxis.Visible)
                    evralixChart1.BottomAxis.Visible = false;

                evralixChart1.RightAxis.UpdateAxis();
                evralixChart1.LeftAxis.UpdateAxis();
                evralixChart1.BottomAxis.UpdateAxis();
                evralixChart1.TopAxis.UpdateAxis();
            }
            evralixChart1.Legend.Size = picLegend.Size;
            evralixChart1.Legend.Location = picLegend.Location;
        }

        /// <summary>
        /// Widens the axis a series is docked to so that it covers the series: MinVal takes the
        /// smaller minimum and MaxVal the larger maximum. Only auto-scaled axes change; a fixed
        /// range stays as set.
        /// </summary>
        private void UpdateChartAxis(ChartSeries series)
        {
            if (evralixChart1.LeftAxis.AutoScale && series.YDockType == DockStyle.Left)
            {
                evralixChart1.LeftAxis.MinVal = Math.Min(evralixChart1.LeftAxis.MinVal, series.Ymin);
                evralixChart1.LeftAxis.MaxVal = Math.Max(evralixChart1.LeftAxis.MaxVal, series.Ymax);
            }
            else if (evralixChart1.RightAxis.AutoScale && series.YDockType == DockStyle.Right)
            {
                evralixChart1.RightAxis.MinVal = Math.Min(evralixChart1.RightAxis.MinVal, series.Ymin);
                evralixChart1.RightAxis.MaxVal = Math.Max(evralixChart1.RightAxis.MaxVal, series.Ymax);
            }

            if (evralixChart1.BottomAxis.AutoScale && series.XDockType == DockStyle.Bottom)
            {
                evralixChart1.BottomAxis.MinVal = Math.Min(evralixChart1.BottomAxis.MinVal, series.Xmin);
                evralixChart1.BottomAxis.MaxVal = Math.Max(evralixChart1.BottomAxis.MaxVal, series.Xmax);
            }
            else if (evralixChart1.TopAxis.AutoScale && series.XDockType == DockStyle.Top)
            {
                evralixChart1.TopAxis.MinVal = Math.Min(evralixChart1.TopAxis.MinVal, series.Xmin);
                evralixChart1.TopAxis.MaxVal = Math.Max(evralixChart1.TopAxis.MaxVal, series.Xmax);
            }
        }

        /// <summary>
        /// Each chart repaint also repaints the legend box, so the overlay keeps step with the
        /// chart.
        /// </summary>
        private void evralixChart1_Paint(object sender, PaintEventArgs e)
        {
            var tmp = m_draw;

            picLegend.Invalidate();
        }

        protected void viewToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected void fileToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a legend drag: the flag enables picLegend_MouseMove and the press point is stored
        /// in box coordinates.
        /// </summary>
        protected void picLegend_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDown = true;
            m_prev = e.Location;
        }

        protected void picLegend_MouseUp(object sender, MouseEventArgs e)
        {
            MouseDown = false;
        }

        protected void btnSaveAll_Click(object sender, EventArgs e)
        {
            btnSaveAllLayout_Click(sender, e);
        }

        /// <summary>
        /// The toolbar Save and Open buttons reuse the menu's layout handlers.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            saveLayoutToolStripMenuItem_Click(sender, e);
        }

        protected void btnOpen_Click(object sender, EventArgs e)
        {
            loadLayoutToolStripMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Like exportToolStripMenuItem_Click, but proposing the chart name and storing the folder
        /// under the plot folder group rather than the general working folder.
        /// </summary>
        public void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Title = "Save Time Series File";

                sfd.InitialDirectory = FolderSettings.GetWorkingFolderByGroup("", (int)FolderSettings.FolderGroup.Plot, "");
                sfd.FileName = this.evralixChart1.Name;

                if (sfd.ShowDialog(this) == DialogResult.OK && sfd.FileName != "")
                {
                    FolderSettings.SetPlotWorkingFolderByGroup("", (int)FolderSettings.FolderGroup.Plot, Path.GetDirectoryName(sfd.FileName)!);
                    this.Cursor = Cursors.WaitCursor;
                    ExportToFile(sfd.FileName);
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected void frm_PlotTimeSeries_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ProcessKeyDown(e.KeyCode);
        }

        /// <summary>
        /// Arrow keys on the focused chart go to the move button handlers; other keys are left to
        /// the KeyDown handlers.
        /// </summary>
        protected void evralixChart1_PreviewKeyDown(object? sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                btnMoveLeft_Click(sender, e);
                return;
            }

            if (e.KeyCode == Keys.Right)
            {
                btnMoveRight_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Up)
            {
                btnMoveUp_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Down)
            {
                btnMoveDown_Click(sender, e);
                return;
            }
        }

        protected void toolStripContainer1_TopToolStripPanel_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the marker editor on all chart markers and repaints on OK.
        /// </summary>
        public void btnMarker_Click(object? sender, EventArgs e)
        {
            frmMarkerOptions fmo = new frmMarkerOptions(evralixChart1.Markers, evralixChart1);
            Utilities.SetControlCenter(this, fmo);
            if (fmo.ShowDialog(this) == DialogResult.OK)
            {
                evralixChart1.Invalidate();
            }
        }

        /// <summary>
        /// Removes and disposes the boxes currently in the content panel, matched to notes by
        /// index. Boxes beyond the current note count are removed as well.
        /// </summary>
        protected void removeControl()
        {
            if (evralixChart1.Comments == null)
            {
                return;
            }

            for (int i = 0; i < picComments.Count; i++)
            {
                Comments? cmt = i < evralixChart1.Comments.Count ? evralixChart1.Comments[i] : null;

                if (picComments != null && picComments.Count > 0 && i < picComments.Count)
                {
                    // A box still on the panel is unhooked, taken off and disposed; a box already
                    // removed is skipped. The list keeps the disposed boxes until InitPicComments
                    // clears it.
                    if (toolStripContainer1.ContentPanel.Controls.Contains(picComments[i]))
                    {
                        picComments[i].Paint -= (s, e) => picComment_Paint(s, e);
                        picComments[i].MouseClick -= (s, e) => picComment_MouseClick(s, e);
                        picComments[i].MouseDown -= (s, e) => picComment_MouseDown(s, e);
                        picComments[i].MouseMove -= (s, e) => picComment_MouseMove(s, e);
                        toolStripContainer1.ContentPanel.Controls.Remove(picComments[i]);
                        picComments[i].Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Builds one box per note, in the same order, so box i shows comment i through Tag i. Only
        /// visible notes are placed and added to the content panel; boxes for hidden notes are
        /// created and get handlers but are never shown. removeControl must run first, since Clear
        /// drops the old boxes without taking them off the panel.
        /// </summary>
        protected void InitPicComments()
        {
            if (evralixChart1.Comments != null)
            {
                if (picComments != null)
                {
                    picComments.Clear();
                }

                for (int i = 0; i < evralixChart1.Comments.Count; i++)
                {
                    picComments.Add(new PictureBox());
                }

                for (int i = 0; i < evralixChart1.Comments.Count; i++)
                {
                    EVRALIXComment = evralixChart1.Comments[i];
                    if (EVRALIXComment.Visible)
                    {

                        var g = picComments[i].CreateGraphics();
                        var iSize = g.MeasureString(EVRALIXComment.Text, EVRALIXComment.Font); // get the size of the text

                        if (i >= evralixChart1.Comments.Count)
                        {
                            i = evralixChart1.Comments.Count - 1;
                        }
                        picComments[i].BorderStyle = BorderStyle.FixedSingle;
                        picComments[i].TabStop = false;
                        // A note beyond the chart or at a negative position is moved to the chart
                        // centre. The right and bottom tests allow a margin the size of the legend
                        // box: with cWidth 800 and a legend 176 wide, X must reach 976 to count as
                        // outside, and is then reset to 400.
                        if (evralixChart1.Comments[i].Location.X - picLegend.Width >= evralixChart1.cWidth ||
                            evralixChart1.Comments[i].Location.Y - picLegend.Height >= evralixChart1.cHeight ||
                            evralixChart1.Comments[i].Location.X < 0 || evralixChart1.Comments[i].Location.Y < 0)
                        {
                            evralixChart1.Comments[i].Location = new Point(evralixChart1.cWidth / 2, evralixChart1.cHeight / 2);
                        }

                        picComments[i].Location = Point.Round(evralixChart1.Comments[i].Location);
                        picComments[i].Name = "picComment_" + (i + 1);
                        picComments[i].Tag = i;
                        // The size comes from the note text measured with the box's own graphics;
                        // picComment_Paint measures again and resizes on every paint.
                        picComments[i].Size = new Size((int)iSize.Width, (int)iSize.Height);
                        picComments[i].BackColor = Color.White;
                        picComments[i].Show();
                        toolStripContainer1.ContentPanel.Controls.Add(picComments[i]);
                        // Brings the box just added in front of the other panel controls.
                        toolStripContainer1.ContentPanel.Controls[toolStripContainer1.ContentPanel.Controls.Count - 1].BringToFront();
                    }
                }

                for (int i = 0; i < picComments.Count; i++)
                {
                    var pic = picComments[i];
                    EVRALIXComment = evralixChart1.Comments[i];
                    // Handlers are attached once for each box created in this call, including
                    // boxes of hidden notes.
                    pic.Paint += new PaintEventHandler(picComment_Paint);
                    pic.MouseMove += new MouseEventHandler(picComment_MouseMove);
                    pic.MouseDown += new MouseEventHandler(picComment_MouseDown);
                    pic.MouseClick += new MouseEventHandler(picComment_MouseClick);
                }
            }
        }

        /// <summary>
        /// Finds its note through the Tag index, resizes the box to the measured text and draws the
        /// note into it.
        /// </summary>
        protected void picComment_Paint(object? sender, PaintEventArgs e)
        {
            PictureBox pic = (PictureBox)sender!;
            EVRALIXComment = evralixChart1.Comments[(int)pic.Tag];
            var g = e.Graphics;

            var iSize = g.MeasureString(EVRALIXComment.Text, EVRALIXComment.Font);
            pic.Width = Convert.ToInt32(iSize.Width);
            pic.Height = Convert.ToInt32(iSize.Height);
            DrawPicComment(g, EVRALIXComment);
        }

        /// <summary>
        /// Moves a dragged note box by the pointer's offset from the press point, as
        /// picLegend_MouseMove does, and stores the new position in the note its Tag points to.
        /// </summary>
        protected void picComment_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && MouseDown)
            {
                PictureBox pic = (PictureBox)sender;
                pic.Location = new Point(pic.Location.X - ((int)m_prev.X - e.X), pic.Location.Y - ((int)m_prev.Y - e.Y));
                evralixChart1.Comments[(int)pic.Tag].Location = pic.Location;
            }
        }

        protected void picComment_MouseDown(object? sender, MouseEventArgs e)
        {
            MouseDown = true;
            m_prev = e.Location;
        }

        /// <summary>
        /// A right click opens the note editor on this box's note index; on OK every note box is
        /// removed and rebuilt from the chart's notes.
        /// </summary>
        protected void picComment_MouseClick(object? sender, MouseEventArgs e)
        {
            PictureBox pic = (PictureBox)sender!;
            if (e.Button == MouseButtons.Right)
            {
                frmCompanyData cpdata = new frmCompanyData(evralixChart1, (int)pic.Tag);
                Utilities.SetControlCenter(this, cpdata);
                if (cpdata.ShowDialog(this) == DialogResult.OK)
                {
                    removeControl();
                    evralixChart1.Invalidate();
                    InitPicComments();
                    pic.Invalidate();
                }
            }
        }

        protected void frm_PlotTimeSeries_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the legend box at the chart legend's position after the window resizes.
        /// </summary>
        protected void frm_PlotTimeSeries_Resize(object sender, EventArgs e)
        {
            picLegend.Location = new Point(evralixChart1.Legend.Left, evralixChart1.Legend.Top);
        }

        /// <summary>
        /// Treats the typed character's code as a key code and passes it to ProcessKeyDown.
        /// </summary>
        protected void evralixChart1_KeyPress(object sender, KeyPressEventArgs e)
        {
            ProcessKeyDown((Keys)e.KeyChar);
        }

        /// <summary>
        /// Empty hooks for the series, layout and style buttons that a derived form can override;
        /// InitializeComponent wires the buttons to them.
        /// </summary>
        public virtual void btnPreviousSeries_Click(object sender, EventArgs e)
        {
        }

        public virtual void btnNextSeries_Click(object sender, EventArgs e)
        {
        }

        public virtual void btnSaveAllLayout_Click(object sender, EventArgs e)
        {
        }

        public virtual void btnApplyStyle_Click(object sender, EventArgs e)
        {
        }

        protected void btnContour_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Flips the menu check mark and passes the new state to showContour_Click.
        /// </summary>
        protected void showContourToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showContourToolStripMenuItem.Checked = !showContourToolStripMenuItem.Checked;
            showContour_Click(showContourToolStripMenuItem.Checked);
        }

        public void showContour_Click(bool clicked)
        {
        }

        public void contourSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        protected void timeControl1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the note editor for the chart as a whole; on OK the boxes are removed and rebuilt
        /// so added, deleted or edited notes all show.
        /// </summary>
        public void btnComments_Click(object? sender, EventArgs e)
        {
            frmCompanyData cpdata = new frmCompanyData(evralixChart1);
            Utilities.SetControlCenter(this, cpdata);
            if (cpdata.ShowDialog(this) == DialogResult.OK)
            {
                removeControl();
                evralixChart1.Invalidate();
                InitPicComments();
            }
        }

        public void btnAnimation_Click(object? sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens frmWinCtrl on the chart, centred on this form, and ignores its result.
        /// </summary>
        public void ManageControls()
        {
            EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl pfctrl = new EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl(evralixChart1);
            Utilities.SetControlCenter(this, pfctrl);
            pfctrl.ShowDialog(this);
        }

        protected void btnClose_Click(object sender, EventArgs e)
        {
        }

        protected void frm_PlotTimeSeries_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Copies the title and label fonts of tmpAxis, the last axis edited in a dialog, to all
        /// four axes. A new Font is built for each axis, so no two axes share one instance.
        /// </summary>
        public void btnAxisFonts_Click(object sender, EventArgs e)
        {
            if (tmpAxis != null && tmpAxis.Title != null)
            {
                evralixChart1.RightAxis.Title.Font = new Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                evralixChart1.RightAxis.Font = new Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                evralixChart1.LeftAxis.Title.Font = new Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                evralixChart1.LeftAxis.Font = new Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                evralixChart1.BottomAxis.Title.Font = new Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                evralixChart1.BottomAxis.Font = new Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                evralixChart1.TopAxis.Title.Font = new Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                evralixChart1.TopAxis.Font = new Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);
                evralixChart1.Invalidate();
            }
        }

        /// <summary>
        /// Sets each axis' title and label fonts to its title size plus one point, so an axis with
        /// a 10-point title and 8-point labels gets 11 points for both.
        /// </summary>
        public void btnIncreaseAxisFonts_Click(object sender, EventArgs e)
        {
            UpdateFontAxis(evralixChart1.RightAxis, evralixChart1.RightAxis.Title.Font.Size + 1f);
            UpdateFontAxis(evralixChart1.LeftAxis, evralixChart1.LeftAxis.Title.Font.Size + 1f);
            UpdateFontAxis(evralixChart1.BottomAxis, evralixChart1.BottomAxis.Title.Font.Size + 1f);
            UpdateFontAxis(evralixChart1.TopAxis, evralixChart1.TopAxis.Title.Font.Size + 1f);
            evralixChart1.Invalidate();
        }

        /// <summary>
        /// Same with one point less. A size that reaches zero or below makes the Font constructor
        /// throw, and axes after the failing one keep their fonts.
        /// </summary>
        public void btndecreaseAxisFonts_Click(object sender, EventArgs e)
        {
            UpdateFontAxis(evralixChart1.RightAxis, evralixChart1.RightAxis.Title.Font.Size - 1f);
            UpdateFontAxis(evralixChart1.LeftAxis, evralixChart1.LeftAxis.Title.Font.Size - 1f);
            UpdateFontAxis(evralixChart1.BottomAxis, evralixChart1.BottomAxis.Title.Font.Size - 1f);
            UpdateFontAxis(evralixChart1.TopAxis, evralixChart1.TopAxis.Title.Font.Size - 1f);
            evralixChart1.Invalidate();
        }

        /// <summary>
        /// Builds new fonts for the axis title and labels at the given size, keeping each font's
        /// own name and style.
        /// </summary>
        public void UpdateFontAxis(ChartAxis axis, float size)
        {
            axis.Title.Font = new Font(axis.Title.Font.Name, size, axis.Title.Font.Style, GraphicsUnit.Point);
            axis.Font = new Font(axis.Font.Name, size, axis.Font.Style, GraphicsUnit.Point);
        }

        /// <summary>
        /// Enlarges the legend, legend title and legend subtitle fonts by one point each, keeping
        /// their separate sizes.
        /// </summary>
        public void btnincreaseLegendFonts_Click(object sender, EventArgs e)
        {
            Font iFont = evralixChart1.Legend.Font;
            evralixChart1.Legend.Font = new Font(iFont.Name, iFont.Size + 1.0f, iFont.Style, GraphicsUnit.Point);
            iFont = evralixChart1.Legend.Title.Font;
            evralixChart1.Legend.Title.Font = new Font(iFont.Name, iFont.Size + 1.0f, iFont.Style, GraphicsUnit.Point);
            iFont = evralixChart1.Legend.SubTitle.Font;
            evralixChart1.Legend.SubTitle.Font = new Font(iFont.Name, iFont.Size + 1.0f, iFont.Style, GraphicsUnit.Point);
            evralixChart1.Legend.Invalidate();
            picLegend.Invalidate();
        }

        public void btndecreaseLegendFonts_Click(object sender, EventArgs e)
        {
            Font iFont = evralixChart1.Legend.Font;
            evralixChart1.Legend.Font = new Font(iFont.Name, iFont.Size - 1.0f, iFont.Style, GraphicsUnit.Point);
            iFont = evralixChart1.Legend.Title.Font;
            evralixChart1.Legend.Title.Font = new Font(iFont.Name, iFont.Size - 1.0f, iFont.Style, GraphicsUnit.Point);
            iFont = evralixChart1.Legend.SubTitle.Font;
            evralixChart1.Legend.SubTitle.Font = new Font(iFont.Name, iFont.Size - 1.0f, iFont.Style, GraphicsUnit.Point);
            evralixChart1.Legend.Invalidate();
            picLegend.Invalidate();
        }

        /// <summary>
        /// Flips the chart grid; the button changes its own check mark separately through
        /// CheckOnClick.
        /// </summary>
        public void btnShowGrid_Click(object sender, EventArgs e)
        {
            evralixChart1.ShowGrid = !evralixChart1.ShowGrid;
            evralixChart1.Invalidate();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip tspTSeries;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem dataToolStripMenuItem;
        private ToolStripMenuItem dataSeriesToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripMenuItem exportToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveAsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem setupPrinterToolStripMenuItem;
        private ToolStripMenuItem prinToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem exportGraphicsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripMenuItem dataExtentToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem zoomInToolStripMenuItem;
        private ToolStripMenuItem zoomOutToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem saveLayoutToolStripMenuItem;
        private ToolStripMenuItem loadLayoutToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripButton btnOpen;
        private ToolStripButton btnSave;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btnPrint;
        private ToolStripButton btnGraphics;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnData;
        private ToolStripButton btnImport;
        private ToolStripButton btnExport;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btnSetting;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnMoveUp;
        private ToolStripButton btnMoveRight;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton btnZoomIn;
        private ToolStripButton btnZoomOut;
        private ToolStripButton btnZoom;
        private ToolStripButton btnZoomExtents;
        private ToolStripButton btnPan;
        private ToolStripButton btnSelectObj;
        private ToolStripButton btnAnimation;
        private ToolStripButton btnMarker;
        private ToolStripButton btnComments;
        private ToolStripButton btnMoveLeft;
        private ToolStripButton btnMoveDown;
        private ToolStripSeparator toolStripSeparator6;
        protected ToolStripButton btnPreviousSeries;
        protected ToolStripButton btnNextSeries;
        protected ToolStripMenuItem btnSaveAllLayout;
        protected ToolStripDropDownButton btnContourSettings;
        private ToolStripMenuItem showContourToolStripMenuItem;
        private ToolStripMenuItem contourSettingsToolStripMenuItem;
        protected ToolStripButton btnSaveAll;
        private ToolStripButton btnApplyStyle;
        private Panel panel2;
        /// <summary>
        /// Time control that AddControls moves into the content panel next to the toolbar; the
        /// parent constructor hides it.
        /// </summary>
        protected TimeControl timeControl1;
        private ToolStripButton btnShowGrid;
        private ToolStripSplitButton btnAxisFonts;
        private ToolStripMenuItem btnUseLastEditAxisforAll;
        private ToolStripMenuItem btnIncreaseAxisFonts;
        private ToolStripMenuItem btndecreaseAxisFonts;
        private ToolStripMenuItem btnincreaseLegendFonts;
        private ToolStripMenuItem btndecreaseLegendFonts;
        private Label lblCellInfo;
        /// <summary>
        /// Designer note box, hidden and wired to the same handlers as the boxes InitPicComments
        /// creates.
        /// </summary>
        private PictureBox picComment;
        /// <summary>
        /// Overlay that displays the legend; its Paint handler copies the chart legend's bounds
        /// onto it.
        /// </summary>
        protected PictureBox picLegend;
        /// <summary>
        /// The chart control; all axis, series, legend and note data is read from and written to
        /// it.
        /// </summary>
        protected EVRALIXChart evralixChart1;
        protected StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        protected ToolStripStatusLabel toolStripStatusLabel2;
        protected ToolStripProgressBar toolStripProgressBar1;

        /// <summary>
        /// Disposes the designer components, then lets the base form dispose itself and its child
        /// controls.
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
        /// Designer-built layout: the toolbar, time control, chart and status strip sit in panel2,
        /// and the chart hosts the cell label, the note box and the legend box. The zoom, pan and
        /// select buttons carry Tags 1, 2 and 3, which btnSelectObj_Click turns into mouse modes.
        /// The chart starts at a nominal 800 by 400, and KeyPreview lets the form's key handlers
        /// see keys before the focused control.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlotEvralixChart));
            menuStrip1 = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            openToolStripMenuItem = new ToolStripMenuItem();
            saveToolStripMenuItem = new ToolStripMenuItem();
            saveAsToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripSeparator();
            setupPrinterToolStripMenuItem = new ToolStripMenuItem();
            prinToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripSeparator();
            exportGraphicsToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem4 = new ToolStripSeparator();
            closeToolStripMenuItem = new ToolStripMenuItem();
            dataToolStripMenuItem = new ToolStripMenuItem();
            dataSeriesToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            importToolStripMenuItem = new ToolStripMenuItem();
            exportToolStripMenuItem = new ToolStripMenuItem();
            viewToolStripMenuItem = new ToolStripMenuItem();
            dataExtentToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem5 = new ToolStripSeparator();
            zoomInToolStripMenuItem = new ToolStripMenuItem();
            zoomOutToolStripMenuItem = new ToolStripMenuItem();
            btnSaveAllLayout = new ToolStripMenuItem();
            toolStripMenuItem6 = new ToolStripSeparator();
            saveLayoutToolStripMenuItem = new ToolStripMenuItem();
            loadLayoutToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem7 = new ToolStripSeparator();
            settingsToolStripMenuItem = new ToolStripMenuItem();
            toolStripContainer1 = new ToolStripContainer();
            tspTSeries = new ToolStrip();
            btnOpen = new ToolStripButton();
            btnSave = new ToolStripButton();
            btnSaveAll = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            btnPrint = new ToolStripButton();
            btnGraphics = new ToolStripButton();
            btnAnimation = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            btnData = new ToolStripButton();
            btnImport = new ToolStripButton();
            btnExport = new ToolStripButton();
            toolStripSeparator3 = new ToolStripSeparator();
            btnComments = new ToolStripButton();
            btnMarker = new ToolStripButton();
            btnShowGrid = new ToolStripButton();
            btnAxisFonts = new ToolStripSplitButton();
            btnUseLastEditAxisforAll = new ToolStripMenuItem();
            btnIncreaseAxisFonts = new ToolStripMenuItem();
            btndecreaseAxisFonts = new ToolStripMenuItem();
            btnincreaseLegendFonts = new ToolStripMenuItem();
            btndecreaseLegendFonts = new ToolStripMenuItem();
            btnSetting = new ToolStripButton();
            btnApplyStyle = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            btnMoveLeft = new ToolStripButton();
            btnMoveDown = new ToolStripButton();
            btnMoveUp = new ToolStripButton();
            btnMoveRight = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            btnZoomIn = new ToolStripButton();
            btnZoomOut = new ToolStripButton();
            btnZoomExtents = new ToolStripButton();
            btnZoom = new ToolStripButton();
            btnPan = new ToolStripButton();
            btnSelectObj = new ToolStripButton();
            toolStripSeparator6 = new ToolStripSeparator();
            btnPreviousSeries = new ToolStripButton();
            btnNextSeries = new ToolStripButton();
            btnContourSettings = new ToolStripDropDownButton();
            showContourToolStripMenuItem = new ToolStripMenuItem();
            contourSettingsToolStripMenuItem = new ToolStripMenuItem();
            timeControl1 = new TimeControl();
            panel2 = new Panel();
            evralixChart1 = new EVRALIXChart();
            lblCellInfo = new Label();
            picComment = new PictureBox();
            picLegend = new PictureBox();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel1 = new ToolStripStatusLabel();
            toolStripStatusLabel2 = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            menuStrip1.SuspendLayout();
            toolStripContainer1.SuspendLayout();
            tspTSeries.SuspendLayout();
            panel2.SuspendLayout();
            evralixChart1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picComment).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picLegend).BeginInit();
            statusStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.ImageScalingSize = new Size(20, 20);
            menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, dataToolStripMenuItem, viewToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Padding = new Padding(4, 2, 0, 2);
            menuStrip1.Size = new Size(1207, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { openToolStripMenuItem, saveToolStripMenuItem, saveAsToolStripMenuItem, toolStripMenuItem2, setupPrinterToolStripMenuItem, prinToolStripMenuItem, toolStripMenuItem3, exportGraphicsToolStripMenuItem, toolStripMenuItem4, closeToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(37, 20);
            fileToolStripMenuItem.Text = "&File";
            fileToolStripMenuItem.Click += new EventHandler(fileToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.Size = new Size(157, 22);
            openToolStripMenuItem.Text = "Open";
            // 
            // saveToolStripMenuItem
            // 
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.Size = new Size(157, 22);
            saveToolStripMenuItem.Text = "Save";
            // 
            // saveAsToolStripMenuItem
            // 
            saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            saveAsToolStripMenuItem.Size = new Size(157, 22);
            saveAsToolStripMenuItem.Text = "Save As ...";
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(154, 6);
            // 
            // setupPrinterToolStripMenuItem
            // 
            setupPrinterToolStripMenuItem.Name = "setupPrinterToolStripMenuItem";
            setupPrinterToolStripMenuItem.Size = new Size(157, 22);
            setupPrinterToolStripMenuItem.Text = "Setup Printer";
            // 
            // prinToolStripMenuItem
            // 
            prinToolStripMenuItem.Name = "prinToolStripMenuItem";
            prinToolStripMenuItem.Size = new Size(157, 22);
            prinToolStripMenuItem.Text = "Print";
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(154, 6);
            // 
            // exportGraphicsToolStripMenuItem
            // 
            exportGraphicsToolStripMenuItem.Name = "exportGraphicsToolStripMenuItem";
            exportGraphicsToolStripMenuItem.Size = new Size(157, 22);
            exportGraphicsToolStripMenuItem.Text = "Export Graphics";
            // 
            // toolStripMenuItem4
            // 
            toolStripMenuItem4.Name = "toolStripMenuItem4";
            toolStripMenuItem4.Size = new Size(154, 6);
            // 
            // closeToolStripMenuItem
            // 
            closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            closeToolStripMenuItem.Size = new Size(157, 22);
            closeToolStripMenuItem.Text = "Close";
            // 
            // dataToolStripMenuItem
            // 
            dataToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { dataSeriesToolStripMenuItem, toolStripMenuItem1, importToolStripMenuItem, exportToolStripMenuItem });
            dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            dataToolStripMenuItem.Size = new Size(43, 20);
            dataToolStripMenuItem.Text = "&Data";
            // 
            // dataSeriesToolStripMenuItem
            // 
            dataSeriesToolStripMenuItem.Name = "dataSeriesToolStripMenuItem";
            dataSeriesToolStripMenuItem.Size = new Size(131, 22);
            dataSeriesToolStripMenuItem.Text = "&Data Series";
            dataSeriesToolStripMenuItem.Click += new EventHandler(dataSeriesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            toolStripMenuItem1.Size = new Size(128, 6);
            // 
            // importToolStripMenuItem
            // 
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            importToolStripMenuItem.Size = new Size(131, 22);
            importToolStripMenuItem.Text = "&Import";
            importToolStripMenuItem.Click += new EventHandler(importToolStripMenuItem_Click);
            // 
            // exportToolStripMenuItem
            // 
            exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            exportToolStripMenuItem.Size = new Size(131, 22);
            exportToolStripMenuItem.Text = "&Export";
            exportToolStripMenuItem.Click += new EventHandler(exportToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { dataExtentToolStripMenuItem, toolStripMenuItem5, zoomInToolStripMenuItem, zoomOutToolStripMenuItem, btnSaveAllLayout, toolStripMenuItem6, saveLayoutToolStripMenuItem, loadLayoutToolStripMenuItem, toolStripMenuItem7, settingsToolStripMenuItem });
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            viewToolStripMenuItem.Size = new Size(44, 20);
            viewToolStripMenuItem.Text = "&View";
            viewToolStripMenuItem.Click += new EventHandler(viewToolStripMenuItem_Click);
            // 
            // dataExtentToolStripMenuItem
            // 
            dataExtentToolStripMenuItem.Name = "dataExtentToolStripMenuItem";
            dataExtentToolStripMenuItem.Size = new Size(194, 22);
            dataExtentToolStripMenuItem.Text = "Data Extent";
            dataExtentToolStripMenuItem.Click += new EventHandler(dataExtentToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(191, 6);
            // 
            // zoomInToolStripMenuItem
            // 
            zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            zoomInToolStripMenuItem.Size = new Size(194, 22);
            zoomInToolStripMenuItem.Text = "Zoom In";
            zoomInToolStripMenuItem.Click += new EventHandler(zoomInToolStripMenuItem_Click);
            // 
            // zoomOutToolStripMenuItem
            // 
            zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            zoomOutToolStripMenuItem.Size = new Size(194, 22);
            zoomOutToolStripMenuItem.Text = "Zoom Out";
            zoomOutToolStripMenuItem.Click += new EventHandler(zoomOutToolStripMenuItem_Click);
            // 
            // btnSaveAllLayout
            // 
            btnSaveAllLayout.Name = "btnSaveAllLayout";
            btnSaveAllLayout.Size = new Size(194, 22);
            btnSaveAllLayout.Text = "Save All Station Layout";
            btnSaveAllLayout.Click += new EventHandler(btnSaveAllLayout_Click);
            // 
            // toolStripMenuItem6
            // 
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new Size(191, 6);
            // 
            // saveLayoutToolStripMenuItem
            // 
            saveLayoutToolStripMenuItem.Name = "saveLayoutToolStripMenuItem";
            saveLayoutToolStripMenuItem.Size = new Size(194, 22);
            saveLayoutToolStripMenuItem.Text = "Save Layout";
            saveLayoutToolStripMenuItem.Click += new EventHandler(saveLayoutToolStripMenuItem_Click);
            // 
            // loadLayoutToolStripMenuItem
            // 
            loadLayoutToolStripMenuItem.Name = "loadLayoutToolStripMenuItem";
            loadLayoutToolStripMenuItem.Size = new Size(194, 22);
            loadLayoutToolStripMenuItem.Text = "Load Layout";
            loadLayoutToolStripMenuItem.Click += new EventHandler(loadLayoutToolStripMenuItem_Click);
            // 
            // toolStripMenuItem7
            // 
            toolStripMenuItem7.Name = "toolStripMenuItem7";
            toolStripMenuItem7.Size = new Size(191, 6);
            // 
            // settingsToolStripMenuItem
            // 
            settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            settingsToolStripMenuItem.Size = new Size(194, 22);
            settingsToolStripMenuItem.Text = "Settings";
            settingsToolStripMenuItem.Click += new EventHandler(btnSetting_Click);
            // 
            // toolStripContainer1
            // 
            toolStripContainer1.ContentPanel.Size = new Size(1207, 6);
            toolStripContainer1.Dock = DockStyle.Top;
            toolStripContainer1.Location = new Point(0, 24);
            toolStripContainer1.Name = "toolStripContainer1";
            toolStripContainer1.Size = new Size(1207, 31);
            toolStripContainer1.TabIndex = 2;
            toolStripContainer1.Text = "toolStripContainer1";
            toolStripContainer1.TopToolStripPanel.Click += new EventHandler(toolStripContainer1_TopToolStripPanel_Click);
            // 
            // tspTSeries
            // 
            tspTSeries.Dock = DockStyle.None;
            tspTSeries.ImageScalingSize = new Size(20, 20);
            tspTSeries.Items.AddRange(new ToolStripItem[] { btnOpen, btnSave, btnSaveAll, toolStripSeparator1, btnPrint, btnGraphics, btnAnimation, toolStripSeparator2, btnData, btnImport, btnExport, toolStripSeparator3, btnComments, btnMarker, btnShowGrid, btnAxisFonts, btnSetting, btnApplyStyle, toolStripSeparator4, btnMoveLeft, btnMoveDown, btnMoveUp, btnMoveRight, toolStripSeparator5, btnZoomIn, btnZoomOut, btnZoomExtents, btnZoom, btnPan, btnSelectObj, toolStripSeparator6, btnPreviousSeries, btnNextSeries, btnContourSettings });
            tspTSeries.Location = new Point(93, 136);
            tspTSeries.Name = "tspTSeries";
            tspTSeries.Size = new Size(588, 27);
            tspTSeries.TabIndex = 0;
            // 
            // btnOpen
            // 
            btnOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnOpen.Image = (Image)resources.GetObject("btnOpen.Image");
            btnOpen.ImageTransparentColor = Color.Magenta;
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new Size(24, 24);
            btnOpen.Text = "Open Layout";
            btnOpen.Click += new EventHandler(btnOpen_Click);
            // 
            // btnSave
            // 
            btnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSave.Image = (Image)resources.GetObject("btnSave.Image");
            btnSave.ImageTransparentColor = Color.Magenta;
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(24, 24);
            btnSave.Text = "Save Layout";
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // btnSaveAll
            // 
            btnSaveAll.BackColor = SystemColors.Control;
            btnSaveAll.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSaveAll.Image = (Image)resources.GetObject("btnSaveAll.Image");
            btnSaveAll.ImageTransparentColor = Color.Magenta;
            btnSaveAll.Name = "btnSaveAll";
            btnSaveAll.Size = new Size(24, 24);
            btnSaveAll.Text = "Save All Station Layout";
            btnSaveAll.Visible = false;
            btnSaveAll.Click += new EventHandler(btnSaveAll_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 27);
            // 
            // btnPrint
            // 
            btnPrint.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPrint.Image = (Image)resources.GetObject("btnPrint.Image");
            btnPrint.ImageTransparentColor = Color.Magenta;
            btnPrint.Name = "btnPrint";
            btnPrint.Size = new Size(24, 24);
            btnPrint.Text = "Print";
            btnPrint.Visible = false;
            // 
            // btnGraphics
            // 
            btnGraphics.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnGraphics.Image = (Image)resources.GetObject("btnGraphics.Image");
            btnGraphics.ImageTransparentColor = Color.Magenta;
            btnGraphics.Name = "btnGraphics";
            btnGraphics.Size = new Size(24, 24);
            btnGraphics.Text = "Export Image";
            btnGraphics.Click += new EventHandler(btnGraphics_Click);
            // 
            // btnAnimation
            // 
            btnAnimation.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAnimation.Image = (Image)resources.GetObject("btnAnimation.Image");
            btnAnimation.ImageTransparentColor = Color.Magenta;
            btnAnimation.Name = "btnAnimation";
            btnAnimation.Size = new Size(24, 24);
            btnAnimation.Text = "Animation";
            btnAnimation.Click += new EventHandler(btnAnimation_Click);
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 27);
            // 
            // btnData
            // 
            btnData.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnData.Image = (Image)resources.GetObject("btnData.Image");
            btnData.ImageTransparentColor = Color.Magenta;
            btnData.Name = "btnData";
            btnData.Size = new Size(24, 24);
            btnData.Text = "Format Data Items";
            btnData.Click += new EventHandler(dataSeriesToolStripMenuItem_Click);
            // 
            // btnImport
            // 
            btnImport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnImport.Image = (Image)resources.GetObject("btnImport.Image");
            btnImport.ImageTransparentColor = Color.Magenta;
            btnImport.Name = "btnImport";
            btnImport.Size = new Size(24, 24);
            btnImport.Text = "Import Data Series";
            btnImport.Click += new EventHandler(importToolStripMenuItem_Click);
            // 
            // btnExport
            // 
            btnExport.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnExport.Image = (Image)resources.GetObject("btnExport.Image");
            btnExport.ImageTransparentColor = Color.Magenta;
            btnExport.Name = "btnExport";
            btnExport.Size = new Size(24, 24);
            btnExport.Text = "Export Data Series";
            btnExport.Click += new EventHandler(btnExport_Click);
            // 
            // toolStripSeparator3
            // 
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(6, 27);
            // 
            // btnComments
            // 
            btnComments.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnComments.Image = (Image)resources.GetObject("btnComments.Image");
            btnComments.ImageTransparentColor = Color.Magenta;
            btnComments.Name = "btnComments";
            btnComments.Size = new Size(24, 24);
            btnComments.Text = "Show Comments";
            btnComments.Click += new EventHandler(btnComments_Click);
            // 
            // btnMarker
            // 
            btnMarker.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMarker.Image = (Image)resources.GetObject("btnMarker.Image");
            btnMarker.ImageTransparentColor = Color.Magenta;
            btnMarker.Name = "btnMarker";
            btnMarker.Size = new Size(24, 24);
            btnMarker.Text = "Show Markers";
            btnMarker.Click += new EventHandler(btnMarker_Click);
            // 
            // btnShowGrid
            // 
            btnShowGrid.CheckOnClick = true;
            btnShowGrid.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnShowGrid.Image = (Image)resources.GetObject("btnShowGrid.Image");
            btnShowGrid.ImageTransparentColor = Color.Magenta;
            btnShowGrid.Name = "btnShowGrid";
            btnShowGrid.Size = new Size(24, 24);
            btnShowGrid.Text = "Show Grid Line";
            btnShowGrid.Click += new EventHandler(btnShowGrid_Click);
            // 
            // btnAxisFonts
            // 
            btnAxisFonts.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnAxisFonts.DropDownItems.AddRange(new ToolStripItem[] { btnUseLastEditAxisforAll, btnIncreaseAxisFonts, btndecreaseAxisFonts, btnincreaseLegendFonts, btndecreaseLegendFonts });
            btnAxisFonts.Image = (Image)resources.GetObject("btnAxisFonts.Image");
            btnAxisFonts.ImageTransparentColor = Color.Magenta;
            btnAxisFonts.Name = "btnAxisFonts";
            btnAxisFonts.Size = new Size(36, 24);
            btnAxisFonts.Tag = "29";
            btnAxisFonts.Text = "Use Last Edited Axis for All";
            btnAxisFonts.ToolTipText = "Use last edited axes format for all other axes";
            // 
            // btnUseLastEditAxisforAll
            // 
            btnUseLastEditAxisforAll.Name = "btnUseLastEditAxisforAll";
            btnUseLastEditAxisforAll.Size = new Size(213, 22);
            btnUseLastEditAxisforAll.Tag = "30";
            btnUseLastEditAxisforAll.Text = "Use Last Edited Axis for All";
            btnUseLastEditAxisforAll.Click += new EventHandler(btnAxisFonts_Click);
            // 
            // btnIncreaseAxisFonts
            // 
            btnIncreaseAxisFonts.Name = "btnIncreaseAxisFonts";
            btnIncreaseAxisFonts.Size = new Size(213, 22);
            btnIncreaseAxisFonts.Tag = "31";
            btnIncreaseAxisFonts.Text = "Increase Axis Fonts";
            btnIncreaseAxisFonts.Click += new EventHandler(btnIncreaseAxisFonts_Click);
            // 
            // btndecreaseAxisFonts
            // 
            btndecreaseAxisFonts.Name = "btndecreaseAxisFonts";
            btndecreaseAxisFonts.Size = new Size(213, 22);
            btndecreaseAxisFonts.Tag = "32";
            btndecreaseAxisFonts.Text = "Decrease Axis Fonts";
            btndecreaseAxisFonts.Click += new EventHandler(btndecreaseAxisFonts_Click);
            // 
            // btnincreaseLegendFonts
            // 
            btnincreaseLegendFonts.Name = "btnincreaseLegendFonts";
            btnincreaseLegendFonts.Size = new Size(213, 22);
            btnincreaseLegendFonts.Tag = "33";
            btnincreaseLegendFonts.Text = "Increase Legend Fonts";
            btnincreaseLegendFonts.Click += new EventHandler(btnincreaseLegendFonts_Click);
            // 
            // btndecreaseLegendFonts
            // 
            btndecreaseLegendFonts.Name = "btndecreaseLegendFonts";
            btndecreaseLegendFonts.Size = new Size(213, 22);
            btndecreaseLegendFonts.Tag = "34";
            btndecreaseLegendFonts.Text = "Decrease Legend Fonts";
            btndecreaseLegendFonts.Click += new EventHandler(btndecreaseLegendFonts_Click);
            // 
            // btnSetting
            // 
            btnSetting.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSetting.Image = (Image)resources.GetObject("btnSetting.Image");
            btnSetting.ImageTransparentColor = Color.Magenta;
            btnSetting.Name = "btnSetting";
            btnSetting.Size = new Size(24, 24);
            btnSetting.Text = "Setting";
            btnSetting.Click += new EventHandler(btnSetting_Click);
            // 
            // btnApplyStyle
            // 
            btnApplyStyle.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnApplyStyle.Image = (Image)resources.GetObject("btnApplyStyle.Image");
            btnApplyStyle.ImageTransparentColor = Color.Magenta;
            btnApplyStyle.Name = "btnApplyStyle";
            btnApplyStyle.Size = new Size(24, 24);
            btnApplyStyle.Text = "Apply User Defined";
            btnApplyStyle.Visible = false;
            btnApplyStyle.Click += new EventHandler(btnApplyStyle_Click);
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 27);
            // 
            // btnMoveLeft
            // 
            btnMoveLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveLeft.Image = (Image)resources.GetObject("btnMoveLeft.Image");
            btnMoveLeft.ImageTransparentColor = Color.Magenta;
            btnMoveLeft.Name = "btnMoveLeft";
            btnMoveLeft.Size = new Size(24, 24);
            btnMoveLeft.Text = "Move Left";
            btnMoveLeft.Click += new EventHandler(btnMoveLeft_Click);
            // 
            // btnMoveDown
            // 
            btnMoveDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveDown.Image = (Image)resources.GetObject("btnMoveDown.Image");
            btnMoveDown.ImageTransparentColor = Color.Magenta;
            btnMoveDown.Name = "btnMoveDown";
            btnMoveDown.Size = new Size(24, 24);
            btnMoveDown.Text = "Move Down";
            btnMoveDown.Click += new EventHandler(btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            btnMoveUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveUp.Image = (Image)resources.GetObject("btnMoveUp.Image");
            btnMoveUp.ImageTransparentColor = Color.Magenta;
            btnMoveUp.Name = "btnMoveUp";
            btnMoveUp.Size = new Size(24, 24);
            btnMoveUp.Text = "Move Up";
            btnMoveUp.Click += new EventHandler(btnMoveUp_Click);
            // 
            // btnMoveRight
            // 
            btnMoveRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveRight.Image = (Image)resources.GetObject("btnMoveRight.Image");
            btnMoveRight.ImageTransparentColor = Color.Magenta;
            btnMoveRight.Name = "btnMoveRight";
            btnMoveRight.Size = new Size(24, 24);
            btnMoveRight.Text = "Move Right";
            btnMoveRight.Click += new EventHandler(btnMoveRight_Click);
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 27);
            // 
            // btnZoomIn
            // 
            btnZoomIn.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomIn.Image = (Image)resources.GetObject("btnZoomIn.Image");
            btnZoomIn.ImageTransparentColor = Color.Magenta;
            btnZoomIn.Name = "btnZoomIn";
            btnZoomIn.Size = new Size(24, 24);
            btnZoomIn.Text = "Zoom In";
            btnZoomIn.Click += new EventHandler(btnZoomIn_Click);
            // 
            // btnZoomOut
            // 
            btnZoomOut.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomOut.Image = (Image)resources.GetObject("btnZoomOut.Image");
            btnZoomOut.ImageTransparentColor = Color.Magenta;
            btnZoomOut.Name = "btnZoomOut";
            btnZoomOut.Size = new Size(24, 24);
            btnZoomOut.Text = "Zoom Out";
            btnZoomOut.Click += new EventHandler(btnZoomOut_Click);
            // 
            // btnZoomExtents
            // 
            btnZoomExtents.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoomExtents.Image = (Image)resources.GetObject("btnZoomExtents.Image");
            btnZoomExtents.ImageTransparentColor = Color.Magenta;
            btnZoomExtents.Name = "btnZoomExtents";
            btnZoomExtents.Size = new Size(24, 24);
            btnZoomExtents.Text = "Zoom Extents";
            btnZoomExtents.Click += new EventHandler(btnZoomExtents_Click);
            // 
            // btnZoom
            // 
            btnZoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnZoom.Image = (Image)resources.GetObject("btnZoom.Image");
            btnZoom.ImageTransparentColor = Color.Magenta;
            btnZoom.Name = "btnZoom";
            btnZoom.Size = new Size(24, 24);
            btnZoom.Tag = "1";
            btnZoom.Text = "Zoom";
            btnZoom.ToolTipText = "Zoom";
            btnZoom.Click += new EventHandler(btnSelectObj_Click);
            // 
            // btnPan
            // 
            btnPan.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPan.Image = (Image)resources.GetObject("btnPan.Image");
            btnPan.ImageTransparentColor = Color.Magenta;
            btnPan.Name = "btnPan";
            btnPan.Size = new Size(24, 24);
            btnPan.Tag = "2";
            btnPan.Text = "Pan";
            btnPan.Click += new EventHandler(btnSelectObj_Click);
            // 
            // btnSelectObj
            // 
            btnSelectObj.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnSelectObj.Image = (Image)resources.GetObject("btnSelectObj.Image");
            btnSelectObj.ImageTransparentColor = Color.Magenta;
            btnSelectObj.Name = "btnSelectObj";
            btnSelectObj.Size = new Size(24, 24);
            btnSelectObj.Tag = "3";
            btnSelectObj.Text = "Select Object";
            btnSelectObj.Click += new EventHandler(btnSelectObj_Click);
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(6, 27);
            // 
            // btnPreviousSeries
            // 
            btnPreviousSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPreviousSeries.Image = (Image)resources.GetObject("btnPreviousSeries.Image");
            btnPreviousSeries.ImageTransparentColor = Color.Magenta;
            btnPreviousSeries.Name = "btnPreviousSeries";
            btnPreviousSeries.Size = new Size(24, 24);
            btnPreviousSeries.Text = "Previous Calibration Plotting";
            btnPreviousSeries.Visible = false;
            btnPreviousSeries.Click += new EventHandler(btnPreviousSeries_Click);
            // 
            // btnNextSeries
            // 
            btnNextSeries.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnNextSeries.Image = (Image)resources.GetObject("btnNextSeries.Image");
            btnNextSeries.ImageTransparentColor = Color.Magenta;
            btnNextSeries.Name = "btnNextSeries";
            btnNextSeries.Size = new Size(24, 24);
            btnNextSeries.Text = "Next Calibration Plotting";
            btnNextSeries.Visible = false;
            btnNextSeries.Click += new EventHandler(btnNextSeries_Click);
            // 
            // btnContourSettings
            // 
            btnContourSettings.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnContourSettings.DropDownItems.AddRange(new ToolStripItem[] { showContourToolStripMenuItem, contourSettingsToolStripMenuItem });
            btnContourSettings.Image = (Image)resources.GetObject("btnContourSettings.Image");
            btnContourSettings.ImageTransparentColor = Color.Magenta;
            btnContourSettings.Name = "btnContourSettings";
            btnContourSettings.Size = new Size(33, 24);
            btnContourSettings.Text = "toolStripButton1";
            btnContourSettings.Visible = false;
            btnContourSettings.Click += new EventHandler(btnContour_Click);
            // 
            // showContourToolStripMenuItem
            // 
            showContourToolStripMenuItem.Name = "showContourToolStripMenuItem";
            showContourToolStripMenuItem.Size = new Size(163, 22);
            showContourToolStripMenuItem.Text = "Show Contour";
            showContourToolStripMenuItem.Click += new EventHandler(showContourToolStripMenuItem_Click);
            // 
            // contourSettingsToolStripMenuItem
            // 
            contourSettingsToolStripMenuItem.Name = "contourSettingsToolStripMenuItem";
            contourSettingsToolStripMenuItem.Size = new Size(163, 22);
            contourSettingsToolStripMenuItem.Text = "Contour Settings";
            contourSettingsToolStripMenuItem.Click += new EventHandler(contourSettingsToolStripMenuItem_Click);
            // 
            // timeControl1
            // 
            timeControl1.BaseDate = new DateTime(0L);
            timeControl1.Dock = DockStyle.None;
            timeControl1.FileName = "";
            timeControl1.ImageScalingSize = new Size(20, 20);
            timeControl1.Index = 0;
            timeControl1.Label = "";
            timeControl1.Location = new Point(93, 96);
            timeControl1.Movable = false;
            timeControl1.Name = "timeControl1";
            timeControl1.Play = false;
            timeControl1.ShowGlobal = false;
            timeControl1.ShowReLoad = false;
            timeControl1.ShowSaveFile = false;
            timeControl1.Size = new Size(359, 28);
            timeControl1.TabIndex = 15;
            timeControl1.Times = null;
            timeControl1.ToFile = false;
            timeControl1.UseGlobal = true;
            // 
            // panel2
            // 
            panel2.Controls.Add(tspTSeries);
            panel2.Controls.Add(timeControl1);
            panel2.Controls.Add(evralixChart1);
            panel2.Controls.Add(statusStrip1);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new Point(0, 55);
            panel2.Name = "panel2";
            panel2.Size = new Size(1207, 511);
            panel2.TabIndex = 16;
            // 
            // evralixChart1
            // 
            evralixChart1.BackgroundColor = Color.White;
            evralixChart1.Bitmap = (Bitmap)resources.GetObject("evralixChart1.Bitmap");
            evralixChart1.cHeight = 400;
            evralixChart1.Controls.Add(lblCellInfo);
            evralixChart1.Controls.Add(picComment);
            evralixChart1.Controls.Add(picLegend);
            evralixChart1.cWidth = 800;
            evralixChart1.DateBase = new DateTime(0L);
            evralixChart1.Dock = DockStyle.Fill;
            evralixChart1.Location = new Point(0, 0);
            evralixChart1.Margin = new Padding(4);
            evralixChart1.Name = "evralixChart1";
            evralixChart1.PaddingBottom = 4f;
            evralixChart1.PaddingLeft = 4f;
            evralixChart1.PaddingRight = 4f;
            evralixChart1.PaddingTop = 4f;
            evralixChart1.Size = new Size(1207, 486);
            evralixChart1.TabIndex = 20;
            evralixChart1.TitleGap = 4f;
            evralixChart1.TitlePadding = 0f;
            evralixChart1.Load += new EventHandler(evralixChart1_Load);
            evralixChart1.Paint += new PaintEventHandler(evralixChart1_Paint);
            evralixChart1.KeyDown += new KeyEventHandler(evralixChart1_KeyDown);
            evralixChart1.KeyPress += new KeyPressEventHandler(evralixChart1_KeyPress);
            evralixChart1.MouseDown += new MouseEventHandler(evralixChart1_MouseDown);
            evralixChart1.MouseMove += new MouseEventHandler(evralixChart1_MouseMove);
            evralixChart1.MouseUp += new MouseEventHandler(evralixChart1_MouseUp);
            evralixChart1.PreviewKeyDown += new PreviewKeyDownEventHandler(evralixChart1_PreviewKeyDown);
            // 
            // lblCellInfo
            // 
            lblCellInfo.AutoSize = true;
            lblCellInfo.BackColor = Color.Yellow;
            lblCellInfo.ForeColor = SystemColors.ControlText;
            lblCellInfo.Location = new Point(379, 231);
            lblCellInfo.Name = "lblCellInfo";
            lblCellInfo.Size = new Size(52, 13);
            lblCellInfo.TabIndex = 23;
            lblCellInfo.Text = "lblCellInfo";
            // 
            // picComment
            // 
            picComment.BorderStyle = BorderStyle.FixedSingle;
            picComment.Location = new Point(603, 248);
            picComment.Name = "picComment";
            picComment.Size = new Size(149, 49);
            picComment.TabIndex = 22;
            picComment.TabStop = false;
            picComment.Visible = false;
            picComment.Paint += new PaintEventHandler(picComment_Paint);
            picComment.MouseClick += new MouseEventHandler(picComment_MouseClick);
            picComment.MouseDown += new MouseEventHandler(picComment_MouseDown);
            picComment.MouseMove += new MouseEventHandler(picComment_MouseMove);
            // 
            // picLegend
            // 
            picLegend.BorderStyle = BorderStyle.FixedSingle;
            picLegend.Location = new Point(371, 146);
            picLegend.Name = "picLegend";
            picLegend.Size = new Size(176, 62);
            picLegend.TabIndex = 21;
            picLegend.TabStop = false;
            picLegend.Paint += new PaintEventHandler(picLegend_Paint);
            picLegend.MouseClick += new MouseEventHandler(picLegend_MouseClick);
            picLegend.MouseDown += new MouseEventHandler(picLegend_MouseDown);
            picLegend.MouseMove += new MouseEventHandler(picLegend_MouseMove);
            picLegend.MouseUp += new MouseEventHandler(picLegend_MouseUp);
            // 
            // statusStrip1
            // 
            statusStrip1.AutoSize = false;
            statusStrip1.ImageScalingSize = new Size(20, 20);
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel1, toolStripStatusLabel2, toolStripProgressBar1 });
            statusStrip1.Location = new Point(0, 486);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new Size(1207, 25);
            statusStrip1.TabIndex = 19;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            toolStripStatusLabel1.Size = new Size(45, 20);
            toolStripStatusLabel1.Text = " Status:";
            // 
            // toolStripStatusLabel2
            // 
            toolStripStatusLabel2.AutoSize = false;
            toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            toolStripStatusLabel2.Size = new Size(235, 20);
            toolStripStatusLabel2.Text = "Loading data...";
            toolStripStatusLabel2.Visible = false;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(180, 19);
            toolStripProgressBar1.Visible = false;
            // 
            // frmPlotEvralixChart
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1207, 566);
            Controls.Add(panel2);
            Controls.Add(toolStripContainer1);
            Controls.Add(menuStrip1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MainMenuStrip = menuStrip1;
            Name = "frmPlotEvralixChart";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Time Series Plot";
            Activated += new EventHandler(frm_PlotTimeSeries_Activated);
            Load += new EventHandler(frm_PlotTimeSeries_Load);
            Shown += new EventHandler(frm_PlotTimeSeries_Shown);
            Paint += new PaintEventHandler(frm_PlotTimeSeries_Paint);
            KeyDown += new KeyEventHandler(frm_PlotTimeSeries_KeyDown);
            KeyPress += new KeyPressEventHandler(frm_PlotTimeSeries_KeyPress);
            PreviewKeyDown += new PreviewKeyDownEventHandler(frm_PlotTimeSeries_PreviewKeyDown);
            Resize += new EventHandler(frm_PlotTimeSeries_Resize);
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            toolStripContainer1.ResumeLayout(false);
            toolStripContainer1.PerformLayout();
            tspTSeries.ResumeLayout(false);
            tspTSeries.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            evralixChart1.ResumeLayout(false);
            evralixChart1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picComment).EndInit();
            ((System.ComponentModel.ISupportInitialize)picLegend).EndInit();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
