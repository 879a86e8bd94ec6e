/*
 * Draws several EFDCChart panels as one grid on a single control, under a shared main title and
 * subtitle, with a legend and movable markers. Draw lays out the titles, clips to the remaining
 * plot area and draws the charts row by row starting at ChartIdx, so nRows, nCols and ListCharts
 * together decide what appears. The mouse handlers select the legend, a title or a marker, and
 * mouse moves drag the selected marker. SetSetting, GetChartTitles and ApplyLayoutByRole copy
 * layout from another MultiChart. WriteIniFile and ReadIniFile save and load the page settings
 * plus the settings of the first chart only.
 */
using System;
using System.Runtime;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using LoadLayoutOptions = EVRALIX.Common.Enums.LoadLayoutOptions;

namespace EVRALIX.EE
{
    public class MultiChart : EFDCChart
    {
        #region Data Members
        /// <summary>
        /// Index into ListCharts of the chart drawn in the grid's first cell; Draw counts on from
        /// here row by row.
        /// </summary>
        private int m_ichart;
        private List<EFDCChart> m_ListCharts;
        /// <summary>
        /// Grid dimensions that Draw uses to split the plot area; the defaults give two rows of
        /// four cells.
        /// </summary>
        private int m_nrows = 2;
        private int m_ncols = 4;
        /// <summary>
        /// Per-chart subtitle texts that GetChartTitles applies when the source page's LayoutOpts
        /// is EachChart.
        /// </summary>
        private List<string> m_ChartTitles;
        public int charttype;
        #endregion
        #region Properties
        public int ChartIdx
        {
            get { return m_ichart; }
            set { m_ichart = value; }
        }
        public int nRows
        {
            get { return m_nrows; }
            set { m_nrows = value; }
        }
        public int nCols
        {
            get { return m_ncols; }
            set { m_ncols = value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EFDCChart> ListCharts
        {
            get { return m_ListCharts; }
            set { m_ListCharts = value; }
        }
        public List<string> ChartTitles
        {
            get { return m_ChartTitles; }
            set { m_ChartTitles = value; }
        }
        /// <summary>The rows of the page's legend (calibration profiles): a role and its caption.</summary>
        public List<EVRALIX.EE.PageLegendEntry> PageLegend { get; set; }

        /// <summary>Shows each chart's profile times (EFDCChart.ProfileTime) as its subtitle.</summary>
        public void ShowProfileTimes()
        {
            if (m_ListCharts == null) return;
            foreach (EFDCChart chart in m_ListCharts)
            {
                // A null chart, or one with no profile time, keeps its current subtitle.
                if (chart?.ProfileTime == null) continue;
                chart.SubTitle.Text = chart.ProfileTime.Title(EVRALIX.EFDC.ProfileTimeTitle.Automatic);
                // A chart whose profile time produces empty text has its subtitle hidden rather
                // than shown blank.
                chart.SubTitle.Visible = chart.SubTitle.Text.Length > 0;
            }
        }

        /// <summary>
        /// Applies a profile page's layout: its titles (doTitles), and to each chart the layout of the
        /// layout's chart at the same place (its last one past its count), series paired by role.
        /// </summary>
        public void ApplyLayoutByRole(MultiChart layout, bool copyInActiveState, bool doTitles = true, bool doStation = true)
        {
            if (layout == null) return;
            if (doTitles)
            {
                MainTitle.SetProperties(layout.MainTitle, copyInActiveState);
                SubTitle.SetProperties(layout.SubTitle, copyInActiveState);
            }
            // Titles are applied before this check, so a layout with no charts still passes its
            // titles on.
            if (m_ListCharts == null || layout.ListCharts == null || layout.ListCharts.Count == 0) return;
            // Each chart takes the layout chart at the same index, clamped to the layout's last
            // one. With 4 charts and a layout of 2, charts 2 and 3 both copy layout chart 1.
            for (int i = 0; i < m_ListCharts.Count; i++)
                m_ListCharts[i].ApplyLayoutByRole(layout.ListCharts[Math.Min(i, layout.ListCharts.Count - 1)], copyInActiveState, false, doTitles, doStation);
        }
        #endregion

        public MultiChart()
        {
            InitializeComponent();
            BackgroundColor = Color.White;
            MainTitle = new ChartTitle(this, DockStyle.Top, true, "Main Title");
            MainTitle.Font = new Font(StringConstants.FontName, 14, FontStyle.Bold);
            SubTitle = new ChartTitle(this, DockStyle.Top, true, "Sub Title");
            SubTitle.Font = new Font(StringConstants.FontName, 12, FontStyle.Bold);
            Legend = new ChartLegend(this, new PointF(0f, 0f), DockStyle.None);
            InitMarker();
            InitComments();
            // Starts with one default chart so that index 0 exists for WriteIniFile, ReadIniFile
            // and SetSetting.
            m_ListCharts = new List<EFDCChart>();
            m_ListCharts.Add(new EFDCChart());
        }
        public void Draw(Graphics g, RectangleF rect, bool isBitmap = false)
        {
            // While the legend is being dragged, only its size is refreshed and nothing is
            // redrawn.
            if (IsMoveLegend) { Legend.UpdateSize(); return; }
            float W = rect.Width;
            float H = rect.Height;
                        
            float L1 = m_pad_left;
            MainTitle.ShowFrame = MainTitle.Visible;
            SubTitle.ShowFrame = SubTitle.Visible;
            // The plot area's top sits below the top padding, the visible titles (plus the gap
            // before a visible subtitle) and the title padding. This matches how far the title
            // drawing below advances.
            float T1 = m_pad_top + (MainTitle.Visible ? MainTitle.TextHeight : 0f) + (SubTitle.Visible ? m_title_gap + SubTitle.TextHeight : 0f)
                + m_title_pad;
            float R1 = W - m_pad_right;
            float B1 = H - m_pad_bottom;

            // Only rect's width and height are used, so its location does not affect the layout.
            RectangleF rectangleF = new RectangleF(L1, T1, R1 - L1, B1 - T1);

            g.ResetClip();
            float left = 0;
            float top = m_pad_top;

            if (MainTitle.Visible)
            {
                MainTitle.Draw(g, left, top, W, MainTitle.TextHeight);
                top += MainTitle.TextHeight;
            }
            if (SubTitle.Visible)
            {
                SubTitle.Draw(g, left, top, W, SubTitle.TextHeight);
                top += m_title_gap + SubTitle.TextHeight;
            }
            top += m_title_pad;

            // Titles are drawn before this clip is set, while markers and charts are confined to
            // the plot area.
            Region saveRegion = new Region(rectangleF);
            g.Clip = saveRegion;
            if (ShowMarker)
            {
                // Iterating backwards draws marker 0 last, so it lands on top of the others.
                for (int i = (Markers.Count - 1); i >= 0; i--)
                {
                    if (Markers[i].Visible)
                    {
                        Markers[i].Draw(g, rectangleF);
                    }
                }
            }

            // Each cell is an equal share of the plot area minus one padding. With a plot width of
            // 1180, four columns and a left padding of 10, cells are 285 wide and start at x = 10,
            // 305, 600 and 895.
            RectangleF rect2 = new RectangleF(L1, T1, rectangleF.Width / nCols - m_pad_left, rectangleF.Height / nRows - m_pad_top);
            int n = ChartIdx;
            for (int i = 0; i < nRows; i++)
            {
                for (int j = 0; j < nCols; j++)
                {
                    if (ListCharts != null)
                    {
                        if (n >= 0 && n < ListCharts.Count)
                        {
                            // Each chart takes the page's major tick count before it is drawn.
                            ListCharts[n].nMajorTick = nMajorTick;
                            ListCharts[n].Draw(g, rect2, false, isBitmap);
                            L1 += m_pad_left + rect2.Width;
                            rect2 = new RectangleF(L1, T1, rectangleF.Width / nCols - m_pad_left, rectangleF.Height / nRows - m_pad_top);

                            n += 1;
                        }
                        else
                        {
                            // Positions beyond the end of ListCharts get a transparent outline
                            // instead of a chart.
                            g.DrawRectangle(new Pen(Color.Transparent, 0f), new Rectangle((int)rect2.Left, (int)rect2.Top, (int)rect2.Width, (int)rect2.Height));
                        }
                    }
                }
                // The next row starts one cell height plus the top padding lower, back at the left
                // padding.
                T1 += m_pad_top + rect2.Height;
                L1 = m_pad_left;

                rect2 = new RectangleF(L1, T1, rectangleF.Width / nCols - m_pad_left, rectangleF.Height / nRows - m_pad_top);
            }
            Legend.UpdateSize();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackgroundColor);

            // Bounds is in parent coordinates, but Draw reads only its size.
            Draw(e.Graphics, Bounds);
        }
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Each press clears the previous selection and drag state before hit-testing.
            Selection = null;
            IsMoveLegend = false;
            IsMoveMarker = false;

            // The order of these tests decides which item wins where they overlap: legend, then
            // main title, then subtitle, then markers.
            if (Legend.Visible && Legend.IsInside(e.Location))  
            {
                Selection = Legend;
                IsMoveLegend = true;
                m_xLegendOld = e.X;
                m_yLegendOld = e.Y;
                m_xLegendPosOld = Legend.Location.X;
                m_yLegendPosOld = Legend.Location.Y;
            }
            else if (MainTitle.Visible && MainTitle.IsInside(e.Location))
            {
                Selection = MainTitle;
            }
            else if (SubTitle.Visible && SubTitle.IsInside(e.Location))
            {
                Selection = SubTitle;
            }

            else if (ShowMarker && !IsMoveMarker)
            {
                // For each marker the symbol is tested before its title, and the first marker hit
                // wins. m_imarker remembers it for the move and release handlers.
                for (int i = 0; i < Markers.Count; i++)
                {
                    if (Markers[i].Visible && Markers[i].IsInsideSymbol(e.Location)) // enter symbol line
                    {
                        this.Selection = Markers[i].Symbol;
                        m_imarker = i;
                        break;
                    }
                    else if (Markers[i].Visible && Markers[i].IsInsideTitle(e.Location)) // enter title
                    {
                        this.Selection = Markers[i].Title;
                        m_imarker = i;
                        break;
                    }
                }
                // Only a left-button press on a marker starts a drag; other buttons just select
                // it.
                if (Selection != null && e.Button == MouseButtons.Left)
                {
                    IsMoveMarker = true;
                }
            }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                IsMoveLegend = false;
            }
            // Ending a marker drag draws that marker once at its final position and then queues a
            // full repaint.
            if (IsMoveMarker)
            {
                Graphics g = CreateGraphics();
                Markers[m_imarker].Draw(g, m_rect);
                Invalidate();

                IsMoveMarker = false;
            }
            base.OnMouseUp(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (IsMoveMarker)
            {
                // A horizontal marker follows the pointer's X, and any other marker follows Y.
                if (Markers[m_imarker].Horizontal)
                {
                    Markers[m_imarker].SymbolLoc = e.X;
                }
                else
                {
                    Markers[m_imarker].SymbolLoc = e.Y;
                }
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// Copies the page size, grid, padding and titles from inchart, grows ListCharts to at
        /// least inchart's chart count, then formats the first nCharts charts from inchart's first
        /// chart. nCharts must not exceed ListCharts.Count after growth, because ListCharts[k] is
        /// indexed directly.
        /// </summary>
        public void SetSetting(MultiChart inchart, int nCharts, bool isOpt = true
            , bool isCharttitle = false, bool isIgnoreYaxes = false, bool isapplyseries = true)
        {
            int nadd = 0;
            int n1 = 0;
            this.cHeight = inchart.Size.Height;
            this.cWidth = inchart.Size.Width;
            this.Size = new Size(inchart.cWidth, inchart.cHeight);
            this.Width = inchart.cWidth;
            this.Height = inchart.cHeight;
            this.ClientSize = new Size(cWidth, cHeight);
            this.BackgroundColor = inchart.BackgroundColor;
            this.m_ncols = inchart.nCols;
            this.m_nrows = inchart.nRows;

            this.m_pad_top= inchart.m_pad_top;
            this.m_pad_left = inchart.m_pad_left ;
            this.m_pad_right = inchart.m_pad_right;
            this.m_pad_bottom = inchart.m_pad_bottom;
            this.m_title_pad = inchart.m_title_pad;
            this.m_title_gap = inchart.m_title_gap;
            
            this.MainTitle.SetProperties(inchart.MainTitle, isOpt, isCharttitle);
            this.SubTitle.SetProperties(inchart.SubTitle, isOpt, isCharttitle);
            
            int k = 0;

            if (this.ListCharts==null) { ListCharts = new List<EFDCChart>(); }
            // The list only grows here. New charts take the source subtitle with isCharttitle,
            // existing charts have it copied with false, and surplus charts are kept.
            if (inchart.ListCharts != null && ListCharts.Count != inchart.ListCharts.Count)
            {
                for (k = 0; k < inchart.ListCharts.Count; k++)
                {
                    if (k >= ListCharts.Count)
                    {
                        EFDCChart mparam = new EFDCChart();
                        mparam.SubTitle.SetProperties(inchart.ListCharts[k].SubTitle, isOpt, isCharttitle);
                        ListCharts.Add(mparam);
                    }
                    else
                    {
                        ListCharts[k].SubTitle.SetProperties(inchart.ListCharts[k].SubTitle, isOpt, false);
                    }
                }
            }

            for (k = 0; k < nCharts; k++)
            {
                if (inchart.ListCharts != null && inchart.ListCharts.Count > 0)
                {
                    // Every chart is formatted from inchart's first chart, not from its
                    // counterpart at the same index.
                    EFDCChart fromchart = inchart.ListCharts[0];
                    n1 = ListCharts[k].Series.Count;
                    // Series counts are matched to the source. With 3 source series, a chart with
                    // 1 gains 2 empty EFDCSeries and a chart with 5 loses its last 2. A source
                    // with no series leaves extra series in place.
                    if (n1 < fromchart.Series.Count)
                    {
                        nadd = fromchart.Series.Count - n1;
                        for (int j = 0; j < nadd; j++)
                        {
                            ListCharts[k].Series.Add(new EFDCSeries());
                        }
                    }

                    n1 = ListCharts[k].Series.Count;
                    if (fromchart.Series.Count > 0 && n1 > fromchart.Series.Count)
                    {
                        nadd = n1 - fromchart.Series.Count;
                        ListCharts[k].Series.RemoveRange(fromchart.Series.Count, nadd);
                    }


                    ListCharts[k].Set_Properties_CalVP(fromchart, isOpt, false, isIgnoreYaxes,isapplyseries);
                }
            }
            
        }
        /// <summary>
        /// Sets each chart's subtitle text only when isCharttitle is true. The text comes from
        /// inchart.ChartTitles when its layout option is EachChart and that list is non-empty,
        /// otherwise from the subtitle of inchart's chart at the same index. Charts whose index
        /// falls outside the source list are left unchanged.
        /// </summary>
        public void GetChartTitles(MultiChart inchart, bool isCharttitle)
        {
            int k = 0;
            if (isCharttitle)
            {
                for (k = 0; k < ListCharts.Count; k++)
                {
                    if (inchart.LayoutOpts == ApplyLayoutOption.EachChart && inchart.ChartTitles != null && inchart.ChartTitles.Count > 0)
                    {
                        if (Utilities.IsBetween(k, 0, inchart.ChartTitles.Count - 1))
                        {
                            ListCharts[k].SubTitle.Text = inchart.ChartTitles[k];
                        }
                    }
                    else
                    {
                        if (Utilities.IsBetween(k, 0, inchart.ListCharts.Count - 1))
                        {
                            ListCharts[k].SubTitle.Text = inchart.ListCharts[k].SubTitle.Text;
                        }
                    }
                }
            }
        }
        #region public virtual functions
        /// <summary>
        /// Writes the page settings as Parent.* keys, then writes the first chart's settings into
        /// the same section without a second header. Nothing is written when ListCharts is null,
        /// and exceptions are reported to Sentry and not rethrown.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Section, bool isSection = true)
        {
            try
            {
                if (m_ListCharts != null)
                {
                    if (isSection)
                    {
                        fo.WriteLine("[{0}]", Section);
                    }
                    fo.WriteLine("Parent.Width={0}", ClientSize.Width);
                    fo.WriteLine("Parent.Height={0}", ClientSize.Height);
                    fo.WriteLine("Parent.Rows={0}", m_nrows);
                    fo.WriteLine("Parent.Cols={0}", m_ncols);
                    fo.WriteLine("Parent.ShowGrid={0}", ShowGrid);
                    fo.WriteLine("Parent.ShowBox={0}", ShowBox);
                    fo.WriteLine("Parent.Title_Padding={0}", m_title_pad);
                    fo.WriteLine("Parent.Title_Gap={0}", m_title_gap);
                    fo.WriteLine("Parent.ShowMainTitle={0}", MainTitle.Visible);
                    fo.WriteLine("Parent.ShowSubTitle={0}", SubTitle.Visible);
                    fo.WriteLine("Parent.Format={0}", "1.1");

                    // Title details are written only for visible titles; their visibility flags
                    // are always written above.
                    if (MainTitle.Visible)
                    {
                        MainTitle.WriteIniFile(fo, "Parent.MainTitle");
                    }
                    if (SubTitle.Visible)
                    {
                        SubTitle.WriteIniFile(fo, "Parent.SubTitle");
                    }
                    m_ListCharts[0].WriteIniFile(fo, Section, false);
                }
                return;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }
        public override void ReadIniFile(IniFile fi, string section, bool[] layoutOpts = null)
        {
            try
            {

                if (layoutOpts == null)
                {
                    // Without options, only the layout format is loaded, and titles and labels are
                    // left alone.
                    layoutOpts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                    layoutOpts[(int)LoadLayoutOptions.LayoutFormat] = true;
                    layoutOpts[(int)LoadLayoutOptions.Titles] = false;
                    layoutOpts[(int)LoadLayoutOptions.Labels] = false;
                }

                Dictionary<string, string> keyvalues = new Dictionary<string, string>();
                keyvalues = fi.ReadSection(section);

                bool isFormat = layoutOpts[(int)LoadLayoutOptions.LayoutFormat];
                bool isTitle = layoutOpts[(int)LoadLayoutOptions.Titles];
                bool isLabels = layoutOpts[(int)LoadLayoutOptions.Labels];


                // An empty or missing section leaves every setting unchanged.
                if (keyvalues != null && keyvalues.Count > 0)
                {
                    // Width and height fall back to fixed defaults, while rows, columns, grid and
                    // box fall back to their current values.
                    cWidth = fi.ReadInteger(section, "Parent.Width", 1200);
                    cHeight = fi.ReadInteger(section, "Parent.Height", 550);
                    ClientSize = new Size(cWidth, cHeight);
                    nRows = fi.ReadInteger(section, "Parent.Rows", m_nrows);
                    nCols = fi.ReadInteger(section, "Parent.Cols", m_ncols);
                    ShowGrid = fi.ReadBoolean(section, "Parent.ShowGrid", ShowGrid);
                    ShowBox = fi.ReadBoolean(section, "Parent.ShowBox", ShowBox);
                    MainTitle.Visible = fi.ReadBoolean(section, "Parent.ShowMainTitle", true);
                    SubTitle.Visible = fi.ReadBoolean(section, "Parent.ShowSubTitle", false);

                    MainTitle.ReadIniFile(fi, section, "Parent.MainTitle", isTitle);
                    SubTitle.ReadIniFile(fi, section, "Parent.SubTitle", isTitle);

                    if (m_ListCharts != null && m_ListCharts.Count > 0)
                    {
                        // isClearData is raised only while the first chart reads its settings and
                        // is reset afterwards.
                        m_ListCharts[0].isClearData = true;
                        m_ListCharts[0].ReadIniFile(fi, section, layoutOpts);
                        m_ListCharts[0].isClearData = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }
        #endregion
        #region component designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets the designer defaults for scaling, name and initial size.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // EvralixMultiChart
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "EvralixMultiChart";
            Size = new System.Drawing.Size(500, 284);
            ResumeLayout(false);
        }
        #endregion

    }
}
