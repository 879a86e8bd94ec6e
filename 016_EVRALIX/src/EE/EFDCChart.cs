/*
 * A WinForms chart control that draws one of three kinds of plot, chosen by ChartType: line or
 * contour series on four docked axes, two-pass vertical profiles of model view layers, or a cruise
 * contour with a colour bar. OnPaint renders into a cached bitmap through Draw, which calls
 * DrawAxis first, because DrawAxis computes the plot rectangle m_rect and sets the clip that all
 * later drawing uses. The Add overloads attach series or profiles and widen the axes to include
 * their data. Set_Properties and its variants copy settings from another chart. ReadIniFile,
 * WriteIniFile10, WriteIniFile and UpdateIniFile move the same layout through ini sections.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EEChart;
using EVRALIX.Visualization.Contouring;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LoadLayoutOptions = EVRALIX.Common.Enums.LoadLayoutOptions;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EE
{

    /// <summary>
    /// Serializable chart that keeps series in m_efdc_series and vertical-view profiles in
    /// m_profiles; which list is drawn depends on ChartType, and m_rect, written by DrawAxis, is
    /// the plot area shared by every drawing step.
    /// </summary>
    [Serializable]
    public class EFDCChart : EVRALIXChart
    {
        /// <summary>
        /// Paints in two layers: the chart is rendered into the off-screen m_bitmap and copied to
        /// the screen, then any mouse rectangles are drawn straight onto the screen graphics.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The bitmap is rebuilt only when the width or height changes and both sides are
            // positive.
            if (m_bitmap == null || ((m_bitmap.Width != this.Size.Width || m_bitmap.Height != this.Size.Height) && this.Size.Width > 0 && this.Size.Height > 0))
            {
                // A new bitmap is created only when none exists yet or the size has really
                // changed, so repeated paints at a steady size reuse one bitmap.
                m_bitmap = new Bitmap(this.Size.Width, this.Size.Height);
            }

            // Every paint clears the bitmap to BackgroundColor and redraws the whole chart, so
            // nothing from the previous frame remains in it.
            using (Graphics g = Graphics.FromImage(m_bitmap))
            {
                g.Clear(this.BackgroundColor);
                // Draw is given the full control area starting at the origin; margins, titles and
                // axes are subtracted from it later inside DrawAxis.
                RectangleF r = new RectangleF(0, 0, this.Size.Width, this.Size.Height);
                Draw(g, r);
            }

            // Copied at the control's top-left corner without scaling, which is why the bitmap is
            // kept at the control's exact size.
            e.Graphics.DrawImage(m_bitmap, 0, 0);

            // In MouseRec mode the previous and latest drag rectangles are drawn after the copy,
            // so they sit on top of the chart and are never stored in m_bitmap.
            if (this.DrawMode == Common.Enums.DrawMode.MouseRec)
            {
                e.Graphics.DrawRectangle(new Pen(Color.White), Rectangle.Round(this.PrevRec));
                e.Graphics.DrawRectangle(new Pen(Color.Black), Rectangle.Round(this.LastRec));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

        }

        /// <summary>
        /// Backing list for the Series property; Draw reads it directly and Add(EFDCSeries) appends
        /// to it.
        /// </summary>
        List<EFDCSeries> m_efdc_series = new List<EFDCSeries>();
        /// <summary>
        /// Profiles drawn only when ChartType is View2DV; Add(ChartProfile) appends here after
        /// wiring the profile to the primary axes and to ReDraw.
        /// </summary>
        protected List<ChartProfile> m_profiles = new List<ChartProfile>();

        /// <summary>
        /// Hides the base Profiles member. The setter swaps in the given list as it is, without
        /// setting Parent, axes or the Redraw handler on its items the way Add(ChartProfile) does.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new List<ChartProfile> Profiles
        {
            get { return m_profiles; }
            set { this.m_profiles = value; }
        }

        /// <summary>The profiles whose view layer is shown.</summary>
        public List<ChartProfile> ValidProfiles
        {
            // Builds a new list on every read, so changing the returned list does not change
            // m_profiles. Profiles whose ViewLayer is not an EFDC_Layer are excluded.
            get { return m_profiles.Where(p => p.ViewLayer is EFDC_Layer layer && layer.IsVisible).ToList(); }
        }

        /// <summary>
        /// Property view of the public field m_IsChanged; Set_Properties copies it from the source
        /// chart.
        /// </summary>
        public bool IsChanged
        {
            get { return m_IsChanged; }
            set { m_IsChanged = value; }
        }

        #region Added for Flux EE
        /// <summary>
        /// Default data file name; FileExport returns it sanitized with '_'.
        /// </summary>
        public string FileName = "TS_Data.dat";
        /// <summary>
        /// Data file paths kept parallel to SeriesIdx by index. ReadIniFile refills both from
        /// FilePath_n and SeriesIdx n keys, and the writers drop duplicate paths before saving.
        /// </summary>
        public List<String> FilePaths = new List<string>();
        #endregion


        public string FileExport
        {
            get
            {
                // Computed on each read from FileName, so changing FileName changes the export
                // name as well.
                return Common.Utilities.SanitizeFileName(this.FileName, '_');

            }
        }


        /// <summary>
        /// Hidden from the designer. Assigning a list also rebuilds the base ChartSeries from it;
        /// ChartSeries is refreshed only here, so series added to the list later, as
        /// Add(EFDCSeries) does, are not copied into ChartSeries.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<EFDCSeries> Series
        {
            get { return this.m_efdc_series; }
            set
            {
                this.m_efdc_series = value;
                // Assigning null re-enters this setter with an empty list, so afterwards both
                // m_efdc_series and ChartSeries are empty lists rather than null.
                if (this.Series == null)
                    this.Series = new List<EFDCSeries>();

                // ChartSeries is cleared before it is refilled, so it ends up holding exactly the
                // series in the assigned list, in the same order.
                this.ChartSeries.Clear();
                if (this.m_efdc_series != null)
                {
                    foreach (EFDCSeries series in this.m_efdc_series)
                    {
                        this.ChartSeries.Add(series);
                    }
                }

            }
        }

        /// <summary>
        /// Only stores the two values; it does not redraw or change any profile.
        /// </summary>
        public void UpdateProfile(int ijIn, int lpOpt)
        {
            this.IJin = ijIn;
            this.LPOpt = lpOpt;
        }

        /// <summary>
        /// Time-series contour exposed through Contour; it is only stored and returned here.
        /// </summary>
        protected EE_TSContour m_contour;
        /// <summary>
        /// Cruise contour, created on the first DrawCruise call and updated on later calls;
        /// DrawAxis and Draw check it for null before reading its label format.
        /// </summary>
        protected EE_Contour m_cruise;
        /// <summary>
        /// Colour ramp used both to fill the cruise contour and to draw its colour bar, so the bar
        /// and the plot share one scale.
        /// </summary>
        protected ColorRamp m_cruiseRamp = new ColorRamp();
        public EE_Contour Cruise
        {
            get { return m_cruise; }
        }

        public EE_TSContour Contour
        {
            get { return m_contour; }
            set { m_contour = value; }
        }


        /// <summary>
        /// Setting a quantity copies its unit system and both unit slots, index 0 and 1, into
        /// TopAxis. An empty axis slot is first filled with a dimensionless unit so GetUnits has an
        /// object to write into. Setting null only clears the field and leaves the axis units as
        /// they were.
        /// </summary>
        Parameter topAxisQuantity;
        public Parameter TopAxisQuantity
        {
            set
            {
                this.topAxisQuantity = value;

                if (topAxisQuantity != null)
                {
                    this.TopAxis.UnitSystem = this.topAxisQuantity.UnitSystem;
                    if (this.TopAxis.Units != null && this.topAxisQuantity.Units != null)
                    {
                        // Visits exactly two unit slots; a slot whose quantity unit is null keeps
                        // the axis's existing unit.
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.TopAxis.Units[ix] == null)
                                this.TopAxis.Units[ix] = new UnitDimensionless();
                            if (this.topAxisQuantity.Units[ix] != null)
                                this.TopAxis.Units[ix].GetUnits(this.topAxisQuantity.Units[ix]);
                        }
                    }
                }
            }
            get
            {
                return topAxisQuantity;
            }
        }

        Parameter leftAxisQuantity;
        /// <summary>
        /// The same unit copy as TopAxisQuantity, applied to LeftAxis.
        /// </summary>
        public Parameter LeftAxisQuantity
        {
            set
            {
                this.leftAxisQuantity = value;

                if (this.leftAxisQuantity != null)
                {
                    this.LeftAxis.UnitSystem = this.leftAxisQuantity.UnitSystem;
                    if (this.LeftAxis.Units != null && this.leftAxisQuantity.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.LeftAxis.Units[ix] == null)
                                this.LeftAxis.Units[ix] = new UnitDimensionless();
                            if (this.leftAxisQuantity.Units[ix] != null)
                                this.LeftAxis.Units[ix].GetUnits(this.leftAxisQuantity.Units[ix]);
                        }
                    }
                }

            }
            get { return this.leftAxisQuantity; }
        }

        Parameter rightAxisQuantity;
        /// <summary>
        /// The same unit copy as TopAxisQuantity, applied to RightAxis.
        /// </summary>
        public Parameter RightAxisQuantity
        {
            set
            {
                this.rightAxisQuantity = value;

                if (this.rightAxisQuantity != null)
                {
                    this.RightAxis.UnitSystem = this.rightAxisQuantity.UnitSystem;
                    if (this.RightAxis.Units != null && this.rightAxisQuantity.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.RightAxis.Units[ix] == null)
                                this.RightAxis.Units[ix] = new UnitDimensionless();
                            if (this.rightAxisQuantity.Units[ix] != null)
                                this.RightAxis.Units[ix].GetUnits(this.rightAxisQuantity.Units[ix]);
                        }
                    }
                }
            }
            get { return this.rightAxisQuantity; }
        }

        Parameter bottomAxisQuantity;
        /// <summary>
        /// The same unit copy as TopAxisQuantity, applied to BottomAxis.
        /// </summary>
        public Parameter BottomAxisQuantity
        {
            set
            {
                this.bottomAxisQuantity = value;

                if (this.bottomAxisQuantity != null)
                {
                    this.BottomAxis.UnitSystem = this.bottomAxisQuantity.UnitSystem;
                    if (this.BottomAxis.Units != null && this.bottomAxisQuantity.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.BottomAxis.Units[ix] == null)
                                this.BottomAxis.Units[ix] = new UnitDimensionless();
                            if (this.bottomAxisQuantity.Units[ix] != null)
                                this.BottomAxis.Units[ix].GetUnits(this.bottomAxisQuantity.Units[ix]);
                        }
                    }
                }
            }
            get { return this.bottomAxisQuantity; }
        }

        /// <summary>
        /// When not Point.Empty, Draw paints an 8-unit symbol at these pixel coordinates on top of
        /// the chart.
        /// </summary>
        public Point PointLocation;
  
        public int iProfile;
        public bool m_IsChanged = false;
        public bool IsShowContour=false;
        public Parameter Parameter; //save soution Parameter
        public ChartLegend Legend;
        public int LPOpt = 1;//1, 2, 3
        public int IJin = 1;//1...m_cols*m_rows - 1
        /// <summary>
        /// Cruise cells in data coordinates. DrawCruise reads this list on every draw of a
        /// CruiseProfile chart and converts the nodes of each cell to screen coordinates.
        /// </summary>
        public List<Cell> cruiseCells;
        /// <summary>
        /// When true, ReadIniFile discards the current series and creates one fresh series for each
        /// series counted in the file.
        /// </summary>
        public bool isClearData = false;
        public bool isFluxTool = false;
        public string DrapeFile = "";
        /// <summary>
        /// When false, both Set_Properties variants keep this chart's own size instead of taking
        /// the source chart's size.
        /// </summary>
        public bool UpdateSize = true;
        /// <summary>The data and model times of a calibration profile chart; MultiChart.ShowProfileTimes shows
        /// them as the chart's subtitle.</summary>
        public ProfileTimeLabel ProfileTime { get; set; }
        /// <summary>Off while a layout that every station shares is written: the series' station names are
        /// then left out of it.</summary>
        public bool WriteStationNames { get; set; } = true;
        /// <summary>
        /// Series index strings paired by position with FilePaths; the writers look up each entry
        /// by the first position of its path.
        /// </summary>
        public List<string> SeriesIdx = new List<string>();
        #region constructor
        /// <summary>
        /// The base constructor runs first, so the legend is anchored at half of the base cWidth
        /// and cHeight, and every existing comment is placed just below the legend's bottom edge.
        /// </summary>
        public EFDCChart() : base()
        {
            this.Legend = new ChartLegend(this, new PointF(cWidth / 2, cHeight / 2), DockStyle.None);
            foreach (Comments comment in this.Comments)
            {
                comment.Location = new PointF(this.Legend.Left, this.Legend.Top + this.Legend.Height);
            }
        }

        /// <summary>
        /// this() runs before this body, so the legend made there is replaced by one anchored at
        /// the new size; the comments keep the positions from the first legend. With the defaults
        /// 1324 and 600, the new legend anchor is (662, 300).
        /// </summary>
        public EFDCChart(int cwidth = 1324, int height = 600) : this()
        {
            this.cWidth = cwidth;
            this.cHeight = height;

            this.Legend = new ChartLegend(this, new PointF(cWidth / 2, cHeight / 2), DockStyle.None);

        }
        #endregion

        /// <summary>
        /// Handler that Add(ChartProfile) attaches to each profile's Redraw event; a sender of any
        /// other type is ignored, so only profile events repaint the chart.
        /// </summary>
        public void ReDraw(object sender, System.EventArgs e)
        {
            if (sender is ChartProfile)
            {
                Invalidate();
            }

        }
        /// <summary>
        /// Full clone: Set_Properties runs in clone mode, and then each axis's values are copied
        /// with SetValues, which runs last, so whatever SetValues copies is the final state of that
        /// axis.
        /// </summary>
        public void CloneChart(EFDCChart chart)
        {
            this.Set_Properties(chart, true, false, true);
            this.BottomAxis.SetValues(chart.BottomAxis);
            this.LeftAxis.SetValues(chart.LeftAxis);
            this.RightAxis.SetValues(chart.RightAxis);
            this.TopAxis.SetValues(chart.TopAxis);

        }

        /// <summary>
        /// Copies another chart's layout into this one: size (only when UpdateSize is set), grid
        /// and box, titles, legend, axes, and the series, markers and comments paired by position.
        /// isIgnoreYaxes keeps this chart's left and right axes, and isapplyseries false leaves its
        /// series unchanged. A null chart does nothing. Any exception goes to the shared error
        /// handler, leaving the chart with the properties copied before the failure.
        /// </summary>
        public void Set_Properties(EFDCChart chart, bool isOpt = true, bool isCP = false, bool isclone=false, bool isIgnoreYaxes=false, bool isapplyseries=true)
        {
            try
            {
                if (chart == null)
                    return;

                if(this.UpdateSize)
                {
                    cHeight=chart.cHeight;
                    cWidth = chart.cWidth;

                    // Takes the source chart's outer Size as this chart's client size.
                    this.ClientSize = new Size(chart.Size.Width, chart.Size.Height);
                }
               
                ShowGrid = chart.ShowGrid;

                ShowBox = chart.ShowBox; ;
                // Takes the source chart's box pen object itself.
                this.m_box = chart.BoxLines;

                this.IsChanged = chart.IsChanged;
                FilePaths = DeepCopyByExpressionTrees.DeepClone<List<string>>(chart.FilePaths);
                this.MainTitle.SetProperties(chart.MainTitle, isOpt, isclone);
                this.SubTitle.SetProperties(chart.SubTitle, isOpt, isclone);

                this.Legend.SetProperties(chart.Legend, isOpt, isclone);

                this.BottomAxis.SetProperties(chart.BottomAxis, isOpt, isCP, isclone);
                this.TopAxis.SetProperties(chart.TopAxis, isOpt, isCP, isclone);

                if (!isIgnoreYaxes)
                {
                    this.LeftAxis.SetProperties(chart.LeftAxis, isOpt, isCP, isclone);
                    this.RightAxis.SetProperties(chart.RightAxis, isOpt, isCP, isclone);
                }

                if(isapplyseries)
                {
                    // Pairs by position up to the shorter count and never adds or removes items.
                    // With 3 series here and 5 in the source, only the first 3 get settings and
                    // the source's last 2 are ignored.
                    int count = (chart.Series.Count < this.Series.Count) ? chart.Series.Count : this.Series.Count;

                    for (int i = 0; i < count; i++)
                    {
                        if (i < this.Series.Count && i < chart.Series.Count)
                        {
                            this.Series[i].Set_Properties(chart.Series[i], isOpt, isclone);
                        }
                    }
                }

                {
                    // Markers are paired by position in the same way, regardless of isapplyseries.
                    int count = (chart.Markers.Count < this.Markers.Count) ? chart.Markers.Count : this.Markers.Count;

                    for (int i = 0; i < count; i++)
                    {
                        this.Markers[i].SetProperties(chart.Markers[i]);
                    }
                }
                {
                    // Comments are paired by position in the same way.
                    int count = (chart.Comments.Count < this.Comments.Count) ? chart.Comments.Count : this.Comments.Count;

                    for (int i = 0; i < count; i++)
                    {
                        this.Comments[i].SetProperties(chart.Comments[i]);
                    }
                }

            }
            catch(Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }
            

        }

        /// <summary>
        /// Applies a layout to this chart: the chart's settings as Set_Properties copies them, and to each
        /// series the settings of its counterpart in the layout, paired by role and station
        /// (CalibrationSeries.Match) instead of by position. doTitles false keeps this chart's titles,
        /// doStation false the series' station names, doDerived false the derived lines (one-to-one,
        /// regression) as they are.
        /// </summary>
        public void ApplyLayoutByRole(EFDCChart layout, bool copyInActiveState, bool isCP = false, bool doTitles = true, bool doStation = true, bool doDerived = true)
        {
            if (layout == null) return;
            // The titles are saved before Set_Properties runs, because Set_Properties overwrites
            // them; when doTitles is false they are put back afterwards.
            string main = MainTitle.Text, sub = SubTitle.Text;
            // Called with isapplyseries false so that series are not paired by position; the
            // role-based pairing below handles them instead.
            Set_Properties(layout, copyInActiveState, isCP, false, false, false);
            if (!doTitles) { MainTitle.Text = main; SubTitle.Text = sub; }
            // The result is indexed like this chart's Series; a null entry means the layout has no
            // counterpart, and that series is left untouched.
            EFDCSeries[] matched = CalibrationSeries.Match(Series, layout.Series);
            for (int i = 0; i < Series.Count; i++)
            {
                if (matched[i] == null) continue;
                // One-to-one and regression lines are skipped before their station name is even
                // saved, so with doDerived false they keep all of their current settings.
                if (!doDerived && (Series[i].Role == CalibrationSeriesRole.OneToOne || Series[i].Role == CalibrationSeriesRole.Regression)) continue;
                // The station name is saved because the series-level Set_Properties may replace
                // it; it is restored when doStation is false.
                string station = Series[i].StationName;
                Series[i].Set_Properties(matched[i], copyInActiveState);
                if (!doStation) Series[i].StationName = station;
            }
        }

        /// <summary>
        /// Same steps as Set_Properties, for calibration vertical-profile charts. The isCharttitle
        /// flag goes to the titles, legend, axes and series in the position where Set_Properties
        /// passes isclone; there is no clone flag of its own.
        /// </summary>
        public void Set_Properties_CalVP(EFDCChart chart, bool isOpt = true, bool isCP = false, bool isIgnoreYaxes = false, bool isapplyseries = true, bool isCharttitle=false)
        {
            try
            {
                if (chart == null)
                    return;

                if (this.UpdateSize)
                {
                    cHeight = chart.cHeight;
                    cWidth = chart.cWidth;

                    this.ClientSize = new Size(chart.Size.Width, chart.Size.Height);
                }

                ShowGrid = chart.ShowGrid;

                ShowBox = chart.ShowBox; ;
                this.m_box = chart.BoxLines;

                this.IsChanged = chart.IsChanged;
                FilePaths = DeepCopyByExpressionTrees.DeepClone<List<string>>(chart.FilePaths);
                this.MainTitle.SetProperties(chart.MainTitle, isOpt, isCharttitle);
                this.SubTitle.SetProperties(chart.SubTitle, isOpt, isCharttitle);

                this.Legend.SetProperties(chart.Legend, isOpt, isCharttitle);

                this.BottomAxis.SetProperties(chart.BottomAxis, isOpt, isCP, isCharttitle);
                this.TopAxis.SetProperties(chart.TopAxis, isOpt, isCP, isCharttitle);

                if (!isIgnoreYaxes)
                {
                    this.LeftAxis.SetProperties(chart.LeftAxis, isOpt, isCP, isCharttitle);
                    this.RightAxis.SetProperties(chart.RightAxis, isOpt, isCP, isCharttitle);
                }

                // One counter is reused for series, markers and comments; each is set to that
                // list's shorter count just before its loop.
                int count = 0;

                if (isapplyseries)
                {
                    count = (chart.Series.Count < this.Series.Count) ? chart.Series.Count : this.Series.Count;

                    for (int i = 0; i < count; i++)
                    {
                        if (i < this.Series.Count && i < chart.Series.Count)
                        {
                            this.Series[i].Set_Properties(chart.Series[i], isOpt, isCharttitle);
                        }
                    }
                }

                // Markers and comments are always copied here, even when isapplyseries is false.
                count = (chart.Markers.Count < this.Markers.Count) ? chart.Markers.Count : this.Markers.Count;

                for (int i = 0; i < count; i++)
                {
                    this.Markers[i].SetProperties(chart.Markers[i]);
                }

                count = (chart.Comments.Count < this.Comments.Count) ? chart.Comments.Count : this.Comments.Count;

                for (int i = 0; i < count; i++)
                {
                    this.Comments[i].SetProperties(chart.Comments[i]);
                }

            }
            catch (Exception ex)
            {
                ErrorHelpers.Instance.GenericErrorHandler(ex);
            }


        }

        /// <summary>
        /// Rebuilds the cruise contour from cruiseCells on every draw, so axis zoom or rescaling is
        /// reflected in it. Each node is converted from data to screen coordinates through the
        /// primary axes; the Zn values are copied unchanged. The first call creates m_cruise and
        /// later calls update it. The contour is painted filled, without contour lines, using
        /// m_cruiseRamp.
        /// </summary>
        public void DrawCruise(Graphics g, RectangleF r)
        {
            List<Cell> newCruiseCells = new List<Cell>();
            int index = 0;
            for (int i = 0; i < this.cruiseCells.Count; i++)
            {
                // New cells get sequential ids from 0 in list order and keep the source column and
                // row; the grid is null because only nodes and Zn values are used for painting.
                Cell a = new Cell(grid: null, id: index, i: this.cruiseCells[i].Col, j: this.cruiseCells[i].Row, type: 0);
                for (int j = 0; j < this.cruiseCells[i].Nodes.Length; j++)
                {
                    DataPoint p = new DataPoint();
                    // Item1 is the x value and Item2 the y value, both narrowed to float for the
                    // DataPoint.
                    p.X = ((float)(float)this.cruiseCells[i].Nodes[j].Item1);
                    p.Y = (float)this.cruiseCells[i].Nodes[j].Item2;

                    // ScreenCoords maps through the primary X and Y axes, so the cruise plot
                    // follows those axes even if a series docks on the secondary ones.
                    PointF pp = this.ScreenCoords(PrimaryXAxis(), PrimaryYAxis(), p);
                    a.Nodes[j] = new ValueTuple<double, double>(pp.X, pp.Y);
                    a.Zn[j] = this.cruiseCells[i].Zn[j];
                }
                newCruiseCells.Add(a);
                index++;
            }
            if (m_cruise == null)
            {
                // The true/false argument differs between creating and updating the contour;
                // otherwise both paths are given the same converted cells.
                m_cruise = new EE_Contour(ContourCells.FromCells(newCruiseCells), true);
            }
            else
            {
                m_cruise.UpdateCruiseCells(ContourCells.FromCells(newCruiseCells), false);
            }

            m_cruise.FillColor = true;
            m_cruise.ShowLines = false;
            new ContourGdiPainter(m_cruise, m_cruiseRamp, null).Draw(g);
        }

        /// <summary>
        /// Draws the vertical colour bar for the cruise plot: a gradient across rect, with a tick
        /// and label at every MajorInc starting from the ramp minimum at the top and moving down.
        /// If the last tick falls short of the maximum, one more label for the maximum is drawn at
        /// the bottom edge.
        /// </summary>
        void DrawCruiseLegend(Graphics g, Rectangle rect)
        {
            ColorRamp cr = this.m_cruiseRamp;
            if (cr == null)
                cr = new ColorRamp();

            float mInc = m_cruise.MajorInc;
            Pen blackPen = new Pen(Color.Black, 1);
            // Number of regular ticks, truncated toward zero. With Min 0, Max 10 and MajorInc 3,
            // (10 / 3) + 1 = 4.33, which gives 4 ticks: 0, 3, 6 and 9.
            int count = (int)((cr.MaxValue - cr.MinValue) / mInc + 1);
            PointF top = new PointF(rect.Left, rect.Top);
            PointF bot = new PointF(rect.Left + rect.Width, rect.Top + rect.Height);

            // The gradient runs from the rectangle's top-left to its bottom-right, matching the
            // min-at-top order of the labels.
            Brush Lbrush = cr.LinearBrush(top, bot);
            g.FillRectangle(Lbrush, rect);

            float sHeight = 10;
            float sWidth = 4;

            // Pixels per increment. In the example, 10 / 3 = 3.33 increments, so on a 300-pixel
            // bar the ticks fall at 0, 90, 180 and 270 pixels below the top.
            float value = (rect.Height) / ((cr.MaxValue - cr.MinValue) / mInc);

            float yPos = 0;
            for (int i = 0; i < count; i++)
            {
                string valueString = (cr.MinValue + (i * mInc)).ToString(this.m_cruise.LabelFormat);
                yPos = rect.Top + (i * value);
                // Tick marks are 4 pixels long, from 10 to 14 past the bar's left edge; each label
                // starts 4 pixels after the tick and is centred vertically on it.
                g.DrawLine(blackPen, rect.Left + 10, yPos, rect.Left + 14, yPos);
                SizeF size = Utilities.GetTextSize(valueString, this.Font);
                g.DrawString(valueString, this.Font, Brushes.Black, rect.Left + 10 + sWidth + 4, yPos - size.Height / 2);
            }
            // In the example, 0 + 3 × 3 = 9 is less than 10, so an extra label for 10 is drawn at
            // the bottom of the bar.
            if (cr.MinValue + (count - 1) * mInc < cr.MaxValue)
            {
                string valueString = cr.MaxValue.ToString(this.m_cruise.LabelFormat);
                yPos = rect.Top + rect.Height;
                g.DrawLine(blackPen, rect.Left + 10, yPos, rect.Left + 14, yPos);
                SizeF size = Utilities.GetTextSize(valueString, this.Font);
                g.DrawString(valueString, this.Font, Brushes.Black, rect.Left + 10 + sWidth + 4, yPos - size.Height / 2);
            }

        }

        /// <summary>
        /// Attaches a profile to the primary axes. When the X or Y axis autoscales, or when this is
        /// the first profile, the axis is widened to cover the profile's extents. It also hooks the
        /// profile's Redraw event to ReDraw and appends it to m_profiles.
        /// </summary>
        public void Add(ChartProfile profile)
        {
            ChartAxis xAxis = this.PrimaryXAxis();
            ChartAxis yAxis = this.PrimaryYAxis();

            profile.Parent = (EVRALIXChart)this;

            // A zero-width axis is first opened by 0.5 on each side, so an axis at 0..0 becomes
            // −0.5..0.5 before it is compared with the profile.
            if (xAxis.MaxVal == xAxis.MinVal)
            {
                xAxis.MinVal = xAxis.MinVal - 0.5;
                xAxis.MaxVal = xAxis.MaxVal + 0.5;
            }
            if (yAxis.MaxVal == yAxis.MinVal)
            {
                yAxis.MinVal = yAxis.MinVal - 0.5;
                yAxis.MaxVal = yAxis.MaxVal + 0.5;
            }

            if (xAxis.AutoScale || this.m_profiles.Count == 0)
            {
                // The first profile replaces the range outright; later ones only widen it. With an
                // axis of 0..10 and a profile spanning 2..15, the result is 0..15.
                if (this.m_profiles.Count == 0 || xAxis.MinVal > profile.Xmin)
                    xAxis.MinVal = profile.Xmin;
                if (this.m_profiles.Count == 0 || xAxis.MaxVal < profile.Xmax)
                    xAxis.MaxVal = profile.Xmax;
                // A profile with a single x value, such as 5..5, leaves a flat range, which is
                // opened to 4.5..5.5.
                if (xAxis.MaxVal == xAxis.MinVal)
                {
                    xAxis.MinVal -= 0.5;
                    xAxis.MaxVal += 0.5;
                }

                // Ticks and the visible range are refreshed only when the maximum is a finite
                // number; otherwise the new min and max are stored without updating the view.
                if (!double.IsInfinity(xAxis.MaxVal) && !double.IsNegativeInfinity(xAxis.MaxVal) && !double.IsNaN(xAxis.MaxVal))
                {
                    xAxis.UpdateTicks();
                    xAxis.MaxView = xAxis.MaxVal;
                    xAxis.MinView = xAxis.MinVal;
                }

            }
            if (yAxis.AutoScale || this.m_profiles.Count == 0)
            {
                // Unlike the X axis, a NaN bound on the Y axis is always replaced by the profile's
                // value.
                if (this.m_profiles.Count == 0 || yAxis.MinVal > profile.Ymin || double.IsNaN(yAxis.MinVal))
                    yAxis.MinVal = profile.Ymin;
                if (this.m_profiles.Count == 0 || yAxis.MaxVal < profile.Ymax || double.IsNaN(yAxis.MaxVal))
                    yAxis.MaxVal = profile.Ymax;
                if (yAxis.MaxVal == yAxis.MinVal)
                {
                    yAxis.MinVal -= 0.5;
                    yAxis.MaxVal += 0.5;
                }

                if (!double.IsInfinity(yAxis.MaxVal) && !double.IsNegativeInfinity(yAxis.MaxVal) && !double.IsNaN(yAxis.MaxVal))
                {
                    yAxis.UpdateTicks();
                    yAxis.MaxView = yAxis.MaxVal;
                    yAxis.MinView = yAxis.MinVal;
                }
            }

            profile.XAxis = xAxis;
            profile.YAxis = yAxis;
            // Subscribing here means each added profile repaints the chart when it raises Redraw;
            // adding the same profile twice subscribes it twice.
            profile.Redraw += new System.EventHandler(this.ReDraw);

            this.m_profiles.Add(profile);
        }

        /// <summary>
        /// Add a chart series and update X and Y axis accordingly
        /// </summary>
        /// <param name="series"></param>
        public void Add(EFDCSeries series)
        {
            ChartAxis xAxis = series.XDockType == DockStyle.Bottom ? this.BottomAxis : this.TopAxis;
            ChartAxis yAxis = series.YDockType == DockStyle.Left ? this.LeftAxis : this.RightAxis;

            int lastIndex = this.m_colors.IDx;

            // Every added series gets the next palette colour, replacing whatever line colour it
            // arrived with.
            series.LineStyle.Color = this.m_colors.NextColor();

            if (series.XAxis != null)
            {
                // Units are copied only when both unit slots of the series' X axis are set.
                if (series.XAxis.Units != null && series.XAxis.Units[0] != null && series.XAxis.Units[1] != null)
                {
                    xAxis.UnitSystem = series.XAxis.UnitSystem;
                    if (xAxis.Units != null && series.XAxis.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            // An axis slot takes the series' unit only while the chart has no
                            // series, or while the slot is empty or of category NONE. So the first
                            // series sets the units, and later series only fill gaps: a second
                            // series in metres leaves an axis already in feet unchanged.
                            if (this.Series.Count <= 0 || (xAxis.Units[ix] == null || xAxis.Units[ix].Category == UnitCategory.NONE))
                            {
                                if (xAxis.Units[ix] == null)
                                {
                                    xAxis.Units[ix] = new UnitDimensionless();
                                }
                                if (series.XAxis.Units[ix] != null)
                                    xAxis.Units[ix].GetUnits(series.XAxis.Units[ix]);
                            }

                        }
                    }
                }

                // Repeats the copy but takes the unit system from XQuantity. Because it runs after
                // the axis block, XQuantity's unit system wins when both are present; the units
                // themselves still come from series.XAxis.
                if (series.XQuantity != null)
                {
                    xAxis.UnitSystem = series.XQuantity.UnitSystem;
                    if (xAxis.Units != null && series.XAxis.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.Series.Count <= 0 || (xAxis.Units[ix] == null || xAxis.Units[ix].Category == UnitCategory.NONE))
                            {
                                if (xAxis.Units[ix] == null)
                                {
                                    xAxis.Units[ix] = new UnitDimensionless();
                                }
                                if (series.XAxis.Units[ix] != null)
                                    xAxis.Units[ix].GetUnits(series.XAxis.Units[ix]);
                            }

                        }
                    }
                }
            }
            if (series.YAxis != null)
            {
                // The Y units follow the same rules as the X units above.
                if (series.YAxis.Units != null && series.YAxis.Units[0] != null && series.YAxis.Units[1] != null)
                {
                    yAxis.UnitSystem = series.YAxis.UnitSystem;
                    if (yAxis.Units != null && series.YAxis.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.Series.Count <= 0 || (yAxis.Units[ix] == null || yAxis.Units[ix].Category == UnitCategory.NONE))
                            {
                                if (yAxis.Units[ix] == null)
                                {
                                    yAxis.Units[ix] = new UnitDimensionless();
                                }
                                if (series.YAxis.Units[ix] != null)
                                    yAxis.Units[ix].GetUnits(series.YAxis.Units[ix]);
                            }

                        }
                    }
                }

                if (series.YQuantity != null)
                {
                    yAxis.UnitSystem = series.YQuantity.UnitSystem;
                    if (yAxis.Units != null && series.YAxis.Units != null)
                    {
                        for (int ix = 0; ix < 2; ix++)
                        {
                            if (this.Series.Count <= 0 || (yAxis.Units[ix] == null || yAxis.Units[ix].Category == UnitCategory.NONE))
                            {
                                if (yAxis.Units[ix] == null)
                                {
                                    yAxis.Units[ix] = new UnitDimensionless();
                                }
                                if (series.YAxis.Units[ix] != null)
                                    yAxis.Units[ix].GetUnits(series.YAxis.Units[ix]);
                            }

                        }
                    }
                }
            }
            // A flat X range is opened by 0.5 on each side before the autoscale test, as in
            // Add(ChartProfile).
            if (xAxis.MaxVal == xAxis.MinVal)
            {
                xAxis.MinVal -= 0.5;
                xAxis.MaxVal += 0.5;
            }


            if (this.Series == null)
                this.Series = new List<EFDCSeries>();

            // The X axis is rescaled when it autoscales and the series is not a correlation
            // series, or whenever either bound is NaN. An empty chart or a NaN bound takes the
            // series' value directly; otherwise the range only grows.
            if ((xAxis.AutoScale && !series.isCorrelation) || (double.IsNaN(xAxis.MaxVal) || double.IsNaN(xAxis.MinVal)))
            {
                if (this.Series.Count == 0 || double.IsNaN(xAxis.MinVal) || xAxis.MinVal > series.Xmin)
                    xAxis.MinVal = series.Xmin;
                if (this.Series.Count == 0 || double.IsNaN(xAxis.MaxVal) || xAxis.MaxVal < series.Xmax)
                    xAxis.MaxVal = series.Xmax;
                if (xAxis.MaxVal == xAxis.MinVal)
                {
                    xAxis.MinVal -= 0.5;
                    xAxis.MaxVal += 0.5;
                }

                if (!double.IsInfinity(xAxis.MaxVal) && !double.IsNegativeInfinity(xAxis.MaxVal) && !double.IsNaN(xAxis.MaxVal))
                {
                    xAxis.UpdateTicks();
                    xAxis.MaxView = xAxis.MaxVal;
                    xAxis.MinView = xAxis.MinVal;
                }
            }
            // The Y rule differs from X: the first series rescales Y even when autoscale is off,
            // unless it is a correlation series. A NaN bound always forces a rescale.
            if (((yAxis.AutoScale || this.Series.Count == 0) && !series.isCorrelation)
                || (double.IsNaN(yAxis.MaxVal) || double.IsNaN(yAxis.MinVal)))
            {
                if (this.Series.Count == 0 || yAxis.MinVal > series.Ymin || double.IsNaN(yAxis.MinVal))
                    yAxis.MinVal = series.Ymin;
                if (this.Series.Count == 0 || yAxis.MaxVal < series.Ymax || double.IsNaN(yAxis.MaxVal))
                    yAxis.MaxVal = series.Ymax;
                if (yAxis.MaxVal == yAxis.MinVal)
                {
                    yAxis.MinVal -= 0.5;
                    yAxis.MaxVal += 0.5;
                }

                if (!double.IsInfinity(yAxis.MaxVal) && !double.IsNegativeInfinity(yAxis.MaxVal) && !double.IsNaN(yAxis.MaxVal))
                {
                    yAxis.UpdateTicks();
                    yAxis.MaxView = yAxis.MaxVal;
                    yAxis.MinView = yAxis.MinVal;
                }
            }

            // The scaling above always adjusts the chart axes chosen by dock; a series that
            // arrives with its own axes keeps them.
            if (series.XAxis == null)
                series.XAxis = xAxis;
            if (series.YAxis == null)
                series.YAxis = yAxis;

            series.Parent = this;

            this.Series.Add(series);
            m_colors.IDx--;
            m_colors.IDx++;


        }
        #region IniFile
        /// <summary>
        /// Loads the chart layout from an ini section, controlled by layoutOpts. With null options
        /// only IsLayoutOpen is set. A missing or empty section changes nothing. Titles, legend and
        /// axes use the 1.1 readers for any Format other than "1", while markers, comments and
        /// series use them only when the Format is exactly "1.1".
        /// </summary>
        public override void ReadIniFile(IniFile fi, String section, bool[] layoutOpts = null)
        {
            if (layoutOpts == null)
            {
                layoutOpts = new bool[Enum.GetValues(typeof(LoadLayoutOptions)).Length];
                layoutOpts[(int)LoadLayoutOptions.IsLayoutOpen] = true;
                layoutOpts[(int)LoadLayoutOptions.IsSameMap] = false;
                layoutOpts[(int)LoadLayoutOptions.IsNewMap] = false;
            }

            this.LoadLayoutOpts = layoutOpts;
            bool isOpen = layoutOpts[(int)LoadLayoutOptions.IsLayoutOpen];
            bool isdata = layoutOpts[(int)LoadLayoutOptions.IsGraphData];

            bool isNewMap = layoutOpts[(int)LoadLayoutOptions.IsNewMap];
            bool isSameMap = layoutOpts[(int)LoadLayoutOptions.IsSameMap];
            Dictionary<string, string> ss = new Dictionary<string, string>();

            ss = fi.ReadSection(section);

            if (ss != null && ss.Count > 0)
            {
                // IgnoreChart skips only size, colour, flags and padding; legend, titles, axes,
                // markers, comments and series are still read.
                bool isIgnoreChart = fi.ReadBoolean(section, "IgnoreChart", false);
                this.iniFormat = fi.ReadString(section, "Format", "1");
                if (!isIgnoreChart)

                {
                    int cW = fi.ReadInteger(section, "Width", 800);
                    int cH = fi.ReadInteger(section, "Height", 400);

                    // Size is applied both to the logical chart size and to the control's client
                    // area, so a layout saved at 800×400 reopens at that size.
                    this.cWidth = cW;
                    this.cHeight = cH;

                    this.ClientSize = new Size(cW, cH);
                    this.BackgroundColor = fi.ReadColor(section, "BgColor", "ffffff");

                    this.ShowMarker = fi.ReadBoolean(section, "ShowMarker", false);
                    this.ShowGrid = fi.ReadBoolean(section, "ShowGrid", false);
                    this.ShowBox = fi.ReadBoolean(section, "ShowBox", true);
                    this.m_box = fi.ReadPen(section, "Box");
                    this.m_pad_top = (float)fi.ReadDouble(section, "Padding.Top", 4.0);
                    this.m_pad_left = (float)fi.ReadDouble(section, "Padding.Left", 4.0);
                    this.m_pad_right = (float)fi.ReadDouble(section, "Padding.Right", 4.0);
                    this.m_pad_bottom = (float)fi.ReadDouble(section, "Padding.Bottom", 4.0);
                    this.m_title_pad = (float)fi.ReadDouble(section, "Title.Padding", 0.0);
                    this.m_title_gap = (float)fi.ReadDouble(section, "Title.Gap", 4.0);
                }

                if (this.iniFormat == "1")
                {
                    // In format 1, titles are read only for the same map, and the left and right
                    // axes only for a new map.
                    this.Legend.ReadIniFile(fi, section, "Legend", isdata);
                    if (isSameMap)
                    {
                        this.MainTitle.ReadIniFile(fi, section, "MainTitle", isSameMap);
                        this.SubTitle.ReadIniFile(fi, section, "SubTitle", isSameMap);
                    }

                    this.BottomAxis.ReadIniFile(fi, section, "BottomAxis", isSameMap, isSameMap);
                    this.TopAxis.ReadIniFile(fi, section, "TopAxis", isSameMap, isSameMap);
                    if (isNewMap)
                    {
                        this.LeftAxis.ReadIniFile(fi, section, "LeftAxis", isSameMap, isSameMap);
                        this.RightAxis.ReadIniFile(fi, section, "RightAxis", isSameMap, isSameMap);
                    }
                }
                else
                {
                    this.Legend.ReadIniFile11(fi, section, "Legend", isOpen);
                    // In format 1.1, the titles are always read, but their text is restored
                    // afterwards unless the layout belongs to the same map, so other title
                    // settings still apply.
                    string title = this.MainTitle.Text;
                    this.MainTitle.ReadIniFile11(fi, section, "MainTitle", isSameMap);
                    string subtitle = this.SubTitle.Text;
                    this.SubTitle.ReadIniFile11(fi, section, "SubTitle", isSameMap);
                    if (!isSameMap)
                    {
                        MainTitle.Text = title;
                        SubTitle.Text = subtitle;
                    }

                    this.BottomAxis.ReadIniFile11(fi, section, "BottomAxis", isOpen, true);
                    this.TopAxis.ReadIniFile11(fi, section, "TopAxis", isOpen, true);
                    // In format 1.1 the left and right axes are read unless the layout is for a
                    // new map, the opposite of the format 1 rule.
                    if (!isNewMap)
                    {
                        this.LeftAxis.ReadIniFile11(fi, section, "LeftAxis", isOpen, true);
                        this.RightAxis.ReadIniFile11(fi, section, "RightAxis", isOpen, true);
                    }
                }

                int pIndx = 0;
                // Data paths are replaced only when graph data is requested and the file counts at
                // least one path; keys are 1-based, and a missing key reads as an empty string.
                if (isdata)
                {
                    int sourceCount = fi.ReadInteger(section, "nFileDataPaths", 0);

                    if (sourceCount > 0)
                    {
                        String filePath = "";
                        this.FilePaths = new List<String>();
                        this.SeriesIdx = new List<String>();
                        for (pIndx = 0; pIndx < sourceCount; pIndx++)
                        {
                            filePath = fi.ReadString(section, string.Format("FilePath_{0}", pIndx + 1), "");

                            this.FilePaths.Add(filePath);

                            filePath = fi.ReadString(section, string.Format("SeriesIdx{0}", pIndx + 1), "");

                            this.SeriesIdx.Add(filePath);
                        }
                    }
                }

                int markerCount = fi.ReadInteger(section, "Markers", 0);

                int cCount = this.Markers.Count;
                // Markers are appended until there are as many as the file counts, so each saved
                // marker has an object to read into; existing extras are kept.
                if (markerCount > cCount)
                {
                    for (pIndx = 0; pIndx < (markerCount - cCount); pIndx++)
                    {
                        this.Markers.Add(new ChartMarker(this));

                        this.Markers[pIndx].Visible = false;
                    }
                }

                pIndx = 0;
                // Every marker present reads from Marker_n with n starting at 1, including markers
                // beyond the file's count.
                foreach (ChartMarker m in this.Markers)
                {
                    pIndx++;
                    if (iniFormat == "1.1")
                    {
                        m.ReadIniFile11(fi, section, "Marker_" + pIndx.ToString());
                    }
                    else
                    {
                        m.ReadIniFile(fi, section, "Marker_" + pIndx.ToString());
                    }
                }

                int comCount = fi.ReadInteger(section, "Comments", 0);

                cCount = this.Comments.Count;
                // Comments are padded to the file's count in the same way as markers.
                if (comCount > this.Comments.Count)
                {
                    for (pIndx = 0; pIndx < (comCount - cCount); pIndx++)
                    {
                        this.Comments.Add(new Comments(this));
                    }
                }

                pIndx = 0;
                foreach (Comments c in this.Comments)
                {
                    pIndx++;
                    if (iniFormat == "1.1")
                    {
                        c.ReadIniFile11(fi, section, "Comments_" + pIndx.ToString());
                    }
                    else
                    {
                        c.ReadIniFile(fi, section, "Comments_" + pIndx.ToString());
                    }
                }

                pIndx = 0;
                // View2DV charts have no series section, so series are neither created nor read
                // for them.
                if (this.ChartType != (int)EVRALIX.ChartType.View2DV)
                {
                    int nSeries = fi.ReadInteger(section, "nSeries", 0);
                    if (isClearData)
                    {
                        this.Series.Clear();
                        for (pIndx = 0; pIndx < nSeries; pIndx++)
                        {
                            this.Series.Add(new EFDCSeries(this));
                        }
                    }

                    // When opening a layout, series are added only until there are nSeries;
                    // surplus existing series are kept.
                    if (isOpen)
                    {
                        for (pIndx = 0; pIndx < nSeries; pIndx++)
                        {
                            if (Series.Count <= pIndx)
                            {
                                this.Series.Add(new EFDCSeries(this));
                            }
                        }
                    }

                    pIndx = 0;
                    // Reads at most the smaller of nSeries and the current series count. With
                    // nSeries 4, only 2 series, and neither flag set, only Series_1 and Series_2
                    // are read.
                    for (pIndx = 0; pIndx < nSeries; pIndx++)
                    {
                        if (pIndx < this.Series.Count)
                        {
                            if (iniFormat == "1.1")
                            {
                                this.Series[pIndx].ReadIniFile11(fi, section, "Series_" + (pIndx + 1).ToString(), isSameMap, isNewMap);
                            }
                            else
                            {
                                this.Series[pIndx].ReadIniFile(fi, section, "Series_" + (pIndx + 1).ToString(), isSameMap);
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the older single-section layout. It writes no Format key, so ReadIniFile treats
        /// the result as format "1" by default.
        /// </summary>
        public void WriteIniFile10(StreamWriter fo, String Section, bool isSection = true)
        {
            if (isSection)
                fo.WriteLine("[{0}]", Section);

            fo.WriteLine("Width={0}", this.ClientSize.Width);
            fo.WriteLine("Height={0}", this.ClientSize.Height);

            IniFile.WriteColor(fo, "BgColor={0}", this.BackgroundColor);
            fo.WriteLine("ShowMarker={0}", ShowMarker);
            fo.WriteLine("ShowGrid={0}", ShowGrid);
            fo.WriteLine("ShowBox={0}", ShowBox);
            IniFile.WritePen(fo, "Box", m_box);
            fo.WriteLine("Padding.Top={0}", m_pad_top);
            fo.WriteLine("Padding.Left={0}", m_pad_left);
            fo.WriteLine("Padding.Right={0}", m_pad_right);
            fo.WriteLine("Padding.Bottom={0}", m_pad_bottom);

            fo.WriteLine("Title.Padding={0}", m_title_pad);
            fo.WriteLine("Title.Gap={0}", m_title_gap);

            this.Legend.WriteIniFile(fo, "Legend");
            //EFDC getplotmiscdata always have chart label
            fo.WriteLine("ShowMainTitle={0}", this.MainTitle.Visible);
            fo.WriteLine("ShowSubTitle={0}", this.SubTitle.Visible);
            this.MainTitle.WriteIniFile(fo, "MainTitle");
            this.SubTitle.WriteIniFile(fo, "SubTitle");

            // Only visible axes are written, so a hidden axis keeps its current settings when this
            // layout is read back.
            if (this.BottomAxis.Visible)
                this.BottomAxis.WriteIniFile(fo, "BottomAxis");
            if (this.LeftAxis.Visible)
                this.LeftAxis.WriteIniFile(fo, "LeftAxis");
            if (this.RightAxis.Visible)
                this.RightAxis.WriteIniFile(fo, "RightAxis");
            if (this.TopAxis.Visible)
                this.TopAxis.WriteIniFile(fo, "TopAxis");

            int cIndx = 0;

            cIndx = 0;
            // The marker count is always written, but the marker sections themselves are written
            // only when ShowMarker is on.
            fo.WriteLine("Markers={0}", this.Markers.Count);
            if (this.ShowMarker)
            {
                foreach (ChartMarker m in this.Markers)
                {
                    // The counter advances for every item, visible or not, so hidden items leave
                    // gaps: if Marker_2 is hidden, the third marker is still written as Marker_3.
                    cIndx++;
                    if (m.Visible)
                    {
                        m.WriteIniFile(fo, "Marker_" + cIndx.ToString());
                    }

                }
            }

            cIndx = 0;
            fo.WriteLine("Comments={0}", this.Comments.Count);
            foreach (Comments c in this.Comments)
            {
                cIndx++;
                if (c.Visible)
                {
                    c.WriteIniFile(fo, "Comments_" + cIndx.ToString());
                }
            }

            cIndx = 0;
            if (this.ChartType != (int)EVRALIX.ChartType.View2DV)
            {
                // Only visible series are written, but nSeries counts all of them.
                fo.WriteLine("nSeries={0}", this.Series.Count);
                foreach (EFDCSeries s in this.Series)
                {
                    cIndx++;
                    if (s.Visible)
                    {
                        s.WriteIniFile(fo, "Series_" + cIndx.ToString());
                    }
                }
            }

        }
        /// <summary>
        /// Writes the 1.1 layout: main keys and counts under the section, then titles, legend,
        /// axes, markers, comments and series each under their own "section.Name" subsection.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, String section, bool isSection = true)
        {

            int cIndx = 0;
            if (isSection)
                fo.WriteLine("[{0}]", section);

            fo.WriteLine("Width={0}", this.ClientSize.Width);
            fo.WriteLine("Height={0}", this.ClientSize.Height);

            IniFile.WriteColor(fo, "BgColor={0}", this.BackgroundColor);
            fo.WriteLine("ShowMarker={0}", ShowMarker);
            fo.WriteLine("ShowGrid={0}", ShowGrid);
            fo.WriteLine("ShowBox={0}", ShowBox);
            // IsInit is written here but not in the older format.
            fo.WriteLine("IsInit={0}", IsInit);
            IniFile.WritePen(fo, "Box", m_box);
            fo.WriteLine("Padding.Top={0}", m_pad_top);
            fo.WriteLine("Padding.Left={0}", m_pad_left);
            fo.WriteLine("Padding.Right={0}", m_pad_right);
            fo.WriteLine("Padding.Bottom={0}", m_pad_bottom);

            fo.WriteLine("Title.Padding={0}", m_title_pad);
            fo.WriteLine("Title.Gap={0}", m_title_gap);

            //EFDC getplotmiscdata always have chart label
            fo.WriteLine("ShowMainTitle={0}", this.MainTitle.Visible);
            fo.WriteLine("ShowSubTitle={0}", this.SubTitle.Visible);
            //Format of the graph ini start from 1.1
            fo.WriteLine("Format={0}", "1.1");
            // Duplicate paths are removed before writing, and each SeriesIdx entry is taken from
            // the first position of its path in FilePaths.
            List<string> list = FilePaths.Distinct<string>().ToList();

            if (list != null)
            {
                fo.WriteLine("nFileDataPaths={0}", list.Count);
                for (cIndx = 0; cIndx < list.Count; cIndx++)
                {
                    // With FilePaths [a, b, a] and SeriesIdx [s1, s2, s3], this writes
                    // FilePath_1=a with SeriesIdx1=s1 and FilePath_2=b with SeriesIdx2=s2; s3 is
                    // not written.
                    fo.WriteLine("FilePath_{0}={1}", cIndx + 1, list[cIndx]);
                    // A SeriesIdx entry is written only when the path's first position has a
                    // matching SeriesIdx entry, so a shorter SeriesIdx list drops the missing
                    // keys.
                    if (SeriesIdx != null && FilePaths.IndexOf(list[cIndx]) < SeriesIdx.Count)
                    {
                        fo.WriteLine("SeriesIdx{0}={1}", cIndx + 1, SeriesIdx[FilePaths.IndexOf(list[cIndx])]);
                    }
                }
            }

            fo.WriteLine("Markers={0}", this.Markers.Count);
            fo.WriteLine("Comments={0}", this.Comments.Count);
            if (ChartType != (int)EVRALIX.ChartType.View2DV)
            {
                fo.WriteLine("nSeries={0}", this.Series.Count);
            }

            // Both titles get subsections even when hidden; the legend and axes are written only
            // when visible.
            fo.WriteLine("[{0}]", section + ".MainTitle");
            this.MainTitle.WriteIniFile11(fo);
            fo.WriteLine("[{0}]", section + ".SubTitle");
            this.SubTitle.WriteIniFile11(fo);

            if (this.Legend.Visible)
            {
                fo.WriteLine("[{0}]", section + ".Legend");
                this.Legend.WriteIniFile11(fo);
            }

            if (this.BottomAxis.Visible)
            {
                fo.WriteLine("[{0}]", section + ".BottomAxis");
                this.BottomAxis.WriteIniFile11(fo);
            }
            if (this.LeftAxis.Visible)
            {
                fo.WriteLine("[{0}]", section + ".LeftAxis");
                this.LeftAxis.WriteIniFile11(fo);
            }
            if (this.RightAxis.Visible)
            {
                fo.WriteLine("[{0}]", section + ".RightAxis");
                this.RightAxis.WriteIniFile11(fo);
            }
            if (this.TopAxis.Visible)
            {
                fo.WriteLine("[{0}]", section + ".TopAxis");
                this.TopAxis.WriteIniFile11(fo);
            }

            cIndx = 0;

            if (ShowMarker)
            {
                foreach (ChartMarker m in this.Markers)
                {
                    cIndx++;
                    if (m.Visible)
                    {
                        fo.WriteLine("[{0}]", section + ".Marker_" + cIndx.ToString());
                        m.WriteIniFile11(fo);
                    }
                }
            }

            cIndx = 0;
            foreach (Comments c in this.Comments)
            {
                cIndx++;
                if (c.Visible)
                {
                    fo.WriteLine("[{0}]", section + ".Comments_" + cIndx.ToString());
                    c.WriteIniFile11(fo);
                }
            }


            cIndx = 0;
            if (ChartType != (int)EVRALIX.ChartType.View2DV)
            {
                fo.WriteLine("nSeries={0}", this.Series.Count);
                // Unlike the older format, every series gets a subsection whether or not it is
                // visible.
                foreach (EFDCSeries s in this.Series)
                {
                    cIndx++;
                    fo.WriteLine("[{0}]", section + ".Series_" + cIndx.ToString());
                    s.WriteIniFile11(fo);
                }

            }
        }

        /// <summary>
        /// Writes the same 1.1 keys as WriteIniFile through CommonLib.SaveSettingSession, one key
        /// at a time. Here the titles are written only when visible. A failure is printed to the
        /// console, and keys saved before it stay saved.
        /// </summary>
        public override void UpdateIniFile(String section, bool isSection = true)
        {
            try
            {

                int cIndx = 0;
                CommonLib.SaveSettingSession(section, "Width", this.ClientSize.Width.ToString());

                CommonLib.SaveSettingSession(section, "Height", this.ClientSize.Height.ToString());

                IniFile.UpdateColor(section, "BgColor", this.BackgroundColor);
                CommonLib.SaveSettingSession(section, "ShowMarker", ShowMarker.ToString());
                CommonLib.SaveSettingSession(section, "ShowGrid", ShowGrid.ToString());
                CommonLib.SaveSettingSession(section, "ShowBox", ShowBox.ToString());
                CommonLib.SaveSettingSession(section, "IsInit", IsInit.ToString());
                IniFile.UpdatePen(section, "Box", m_box);
                CommonLib.SaveSettingSession(section, "Padding.Top", m_pad_top.ToString());
                CommonLib.SaveSettingSession(section, "Padding.Left", m_pad_left.ToString());
                CommonLib.SaveSettingSession(section, "Padding.Right", m_pad_right.ToString());
                CommonLib.SaveSettingSession(section, "Padding.Bottom", m_pad_bottom.ToString());

                CommonLib.SaveSettingSession(section, "Title.Padding", m_title_pad.ToString());
                CommonLib.SaveSettingSession(section, "Title.Gap", m_title_gap.ToString());


                //EFDC getplotmiscdata always have chart label
                CommonLib.SaveSettingSession(section, "ShowMainTitle", this.MainTitle.Visible.ToString());
                CommonLib.SaveSettingSession(section, "ShowSubTitle", this.SubTitle.Visible.ToString());
                //Format of the graph ini start from 1.1
                CommonLib.SaveSettingSession(section, "Format", "1.1".ToString());
                // Same de-duplication as WriteIniFile; SeriesIdx entries are taken from the first
                // position of each path in the original FilePaths.
                List<String> list = FilePaths.Distinct<String>().ToList();
                if (list != null)
                {
                    CommonLib.SaveSettingSession(section, "nFileDataPaths", list.Count.ToString());
                    for (cIndx = 0; cIndx < list.Count; cIndx++)
                    {
                        CommonLib.SaveSettingSession(section, String.Format("FilePath_{0}", cIndx + 1), (list[cIndx].ToString()));
                        // Same first-position SeriesIdx lookup as WriteIniFile.
                        if (SeriesIdx != null && FilePaths.IndexOf(list[cIndx]) < SeriesIdx.Count)
                        {
                            CommonLib.SaveSettingSession(section, String.Format("SeriesIdx{0}", cIndx + 1), (SeriesIdx[FilePaths.IndexOf(list[cIndx])].ToString()));
                        }
                    }
                }
                CommonLib.SaveSettingSession(section, "Markers", this.Markers.Count.ToString());
                CommonLib.SaveSettingSession(section, "Comments", this.Comments.Count.ToString());
                if (ChartType != (int)EVRALIX.ChartType.View2DV)
                {
                    CommonLib.SaveSettingSession(section, "nSeries", this.Series.Count.ToString());

                }

                if (this.Legend.Visible)
                {
                    this.Legend.UpdateIniFile11(section + ".Legend");
                }

                if (this.MainTitle.Visible)
                {
                    this.MainTitle.UpdateIniFile11(section + ".MainTitle");
                }
                if (this.SubTitle.Visible)
                {
                    this.SubTitle.UpdateIniFile11(section + ".SubTitle");
                }
                if (this.BottomAxis.Visible)
                {
                    this.BottomAxis.UpdateIniFile11(section + ".BottomAxis");
                }
                if (this.LeftAxis.Visible)
                {
                    this.LeftAxis.UpdateIniFile11(section + ".LeftAxis");
                }
                if (this.RightAxis.Visible)
                {
                    this.RightAxis.UpdateIniFile11(section + ".RightAxis");
                }
                if (this.TopAxis.Visible)
                {
                    this.TopAxis.UpdateIniFile11(section + ".TopAxis");
                }

                cIndx = 0;

                if (ShowMarker)
                {
                    foreach (ChartMarker m in this.Markers)
                    {
                        cIndx++;
                        if (m.Visible)
                        {
                            m.UpdateIniFile11(section + ".Marker_" + cIndx.ToString());
                        }
                    }
                }

                cIndx = 0;
                foreach (Comments c in this.Comments)
                {
                    cIndx++;
                    if (c.Visible)
                    {
                        c.UpdateIniFile11(section + ".Comments_" + cIndx.ToString());
                    }
                }


                cIndx = 0;
                if (ChartType != (int)EVRALIX.ChartType.View2DV)
                {
                    CommonLib.SaveSettingSession(section, "nSeries", this.Series.Count.ToString());
                    foreach (EFDCSeries s in this.Series)
                    {
                        cIndx++;
                        if (s.Visible)
                        {
                            s.UpdateIniFile11(section + ".Series_" + cIndx.ToString());
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to update ini file of EFDC Chart. {0}", ex.Message);
            }
        }
        #endregion

        #region Draw Chart

        /// <summary>
        /// Works out the plot rectangle m_rect inside rect, then draws the titles, the visible axes
        /// and the box, and finally clips the graphics to the plot. m_rect is recomputed only while
        /// the legend is not being moved; otherwise the previous plot rectangle is kept. With
        /// isDraw false, as called from Draw, the legend size is zeroed here and recomputed by
        /// Draw.
        /// </summary>
        public void DrawAxis(Graphics g, RectangleF rect, bool isDraw=true)
        {
            bool isReturn = false;
            try
            {
                if (!this.IsMoveLegend)
                {
                    float rectRight = rect.Width + rect.X;
                    float rectBottom = rect.Height + rect.Y;
                    // Left edge: padding plus the left axis width, or 8 pixels when that axis is
                    // hidden. With pad 4 and a 50-pixel left axis in an 800×400 rect at the
                    // origin, x is 54.
                    float x = this.m_pad_left + rect.X + (this.LeftAxis.Visible ? this.LeftAxis.Width : 8);
                    float y = this.m_pad_top + rect.Y;
                    // The top edge stacks the padding, the main title with an extra padding, the
                    // subtitle and title gap, the title pad, and the top axis height or one more
                    // padding. With a 20-pixel main title, no subtitle, gap 4, title pad 0 and no
                    // top axis: 4 + 24 + 4 + 4 = 36.
                    y += (this.MainTitle.Visible ? this.MainTitle.TextHeight + this.m_pad_top : this.m_pad_top);
                    y += (this.SubTitle.Visible ? this.SubTitle.TextHeight : 0) + this.m_title_gap;
                    y += this.m_title_pad + (this.TopAxis.Visible ? this.TopAxis.Height : this.m_pad_top);
                    float xMove = 0;
                    SizeF extraLabel = new System.Drawing.SizeF(1, 1);

                    if (this.BottomAxis.Visible && this.BottomAxis.TickLabels != null)
                    {
                        // Half the width of the last tick label is reserved on the right so that
                        // label is not cut off at the right edge; the wider of the bottom and top
                        // axis labels wins.
                        extraLabel = g.MeasureString(this.BottomAxis.TickLabels[this.BottomAxis.TickLabels.Length - 1], this.BottomAxis.Font);
                        xMove = extraLabel.Width / 2;
                    }
                    if (this.TopAxis.Visible && this.TopAxis.TickLabels != null)
                    {
                        extraLabel = g.MeasureString(this.TopAxis.TickLabels[this.TopAxis.TickLabels.Length - 1], this.TopAxis.Font);
                        xMove = Math.Max(extraLabel.Width / 2, xMove);
                    }

                    // Continuing the example with a 30-pixel last label and no right axis, the
                    // right edge is 800 − 4 − 15 = 781; a 40-pixel bottom axis puts the bottom at
                    // 400 − 4 − 40 = 356, so m_rect is (54, 36, 727, 320).
                    float width = rectRight - this.m_pad_right - (this.RightAxis.Visible ? this.RightAxis.Width : xMove);
                    float height = rectBottom - this.m_pad_bottom - (this.BottomAxis.Visible ? this.BottomAxis.Height : this.m_pad_top);
                    this.m_rect = new RectangleF(x, y, width - x, height - y);
                    RectangleF r = this.m_rect;
                    // Cruise plots shrink the plot width to leave room for the colour bar: 10 + 4
                    // + the wider of the min and max labels + both paddings, measured from the
                    // right edge.
                    if (this.ChartType == (int)EVRALIX.ChartType.CruiseProfile && this.m_cruise != null)
                    {
                        String min = m_cruiseRamp.MinValue.ToString(m_cruise.LabelFormat);
                        String max = this.m_cruiseRamp.MaxValue.ToString(m_cruise.LabelFormat);

                        SizeF minSize = Utilities.GetTextSize(min, this.Font);
                        SizeF maxSize = Utilities.GetTextSize(max, this.Font);
                        float maxLabel = Math.Max(maxSize.Width, minSize.Width);
                        float sWidth = 10;
                        float sHeight = 4;
                        float colorwidth = sWidth + sHeight + maxLabel + this.m_pad_left + this.m_pad_right;
                        width = rectRight - colorwidth - this.m_pad_right - (this.RightAxis.Visible ? this.RightAxis.Width : 0);
                        r = new RectangleF(this.m_rect.Left, this.m_rect.Top, width - x, this.m_rect.Height);
                        this.m_rect = r;
                    }
                    /*
                    * This bit of calculation was split from the drawChart()
                    * method so that the same rectangle could be passed to the
                    * axis plotting methods.
                    */
                    // Padding before and after title area.
                    g.ResetClip();




                    // Titles are drawn from the plot's left edge and span the plot's width,
                    // starting at the top padding.
                    float tx = this.m_rect.X;
                    float ty = this.m_pad_top + rect.Y;

                    if (this.MainTitle.Visible)
                    {
                        this.MainTitle.Draw(g, tx, ty, this.m_rect.Width, this.MainTitle.TextHeight);
                        ty += this.MainTitle.TextHeight;
                    }

                    if (this.SubTitle.Visible)
                    {
                        this.SubTitle.Draw(g, tx, ty, this.m_rect.Width, this.SubTitle.TextHeight);
                        ty += this.m_title_gap + this.SubTitle.TextHeight;
                    }

                    if (this.MainTitle.ShowFrame && !this.MainTitle.Visible)
                        ty += this.MainTitle.TextHeight;
                    if (this.SubTitle.ShowFrame && !this.SubTitle.Visible)
                        ty += this.SubTitle.TextHeight;

                    ty += this.m_title_pad;

                    // All axes are drawn against the same m_rect, so they line up with the box and
                    // with the series drawn later.
                    if (this.TopAxis.Visible)
                        this.TopAxis.Draw(g, this.m_rect);
                    if (this.BottomAxis.Visible)
                        this.BottomAxis.Draw(g, this.m_rect);
                    if (this.LeftAxis.Visible)
                        this.LeftAxis.Draw(g, this.m_rect);
                    if (this.RightAxis.Visible)
                        this.RightAxis.Draw(g, this.m_rect);

                    if (this.ShowBox)
                        g.DrawRectangle(this.m_box, r.Left, r.Top, r.Width, r.Height);


                    // Clips all later drawing to the plot area; anything drawn outside it, such as
                    // the cruise colour bar, needs ResetClip first.
                    System.Drawing.Region rg = new System.Drawing.Region(r);
                    g.Clip = rg;


                }
                // Uses the base class's Legend, not the Legend field declared in this class.
                if (base.Legend.Visible && isDraw)
                {
                    if (!isReturn)
                        base.Legend.UpdateSize();
                }
                else
                {
                    base.Legend.Size = new Size(0, 0);
                }
            }
            catch(Exception ex)
            {
                // A failure is shown in a dialog; m_rect then keeps whatever value it had reached.
                DialogService.Show(ex.Message);
            }
            
        }
        #region DrawChart
        /// <summary>
        /// Renders the whole chart: PreDraw, then DrawAxis to fix m_rect and the clip, then the
        /// content for the chart type, then markers, legend sizing and the point symbol, and
        /// finally PostDraw. Drawing any series as a contour switches the legend to contour sizing.
        /// </summary>
        public override void Draw(Graphics g, RectangleF rect, bool isComment = true, bool isBitmap = false)
        {
            bool isReturn = false;
            this.PreDraw(g, rect);
            this.DrawAxis(g, rect, false);
          
            bool isBottom = false;
            EFDC_Layer layer = null;
            // Series are drawn in list order, so later series paint over earlier ones; hidden
            // series are skipped.
            if (this.ChartType < (int)EVRALIX.ChartType.View2DV && m_efdc_series != null)
            {
                if (m_efdc_series.Count > 0)
                {
                    for (int i = 0; i < m_efdc_series.Count; i++)
                    {
                        if (m_efdc_series[i].Visible)
                        {
                            if (m_efdc_series[i].IsShowContour)
                            {
                                m_efdc_series[i].DrawContour(g, this.m_rect);
                                isReturn = true;
                            }
                            else
                            {
                                m_efdc_series[i].Draw(g, this.m_rect);
                            }

                        }
                    }
                }
                else if (isComment)
                {
                    // The placeholder is built fresh on every draw and is never added to Comments,
                    // so it is neither saved nor edited.
                    Comments comment = new Comments(parent: this);

                    comment.Text = "This is a blank Time Series plot.\nUse the Import Data button or menu item to add data.";
                    comment.Visible = true;
                    comment.BgColor = System.Drawing.Color.LightYellow;
                    comment.FillBG = true;
                    comment.TextColor = System.Drawing.Color.Red;
                    SizeF size = comment.GetSize(g);
                    // Centring uses the plot's width and height but not its offset. For a 700×300
                    // plot and a 200×40 text, p is (250, 170), and the text box spans from y 130
                    // to 170.
                    PointF p = new PointF((this.m_rect.Width - size.Width) / 2, (this.m_rect.Height - size.Height) / 2 + size.Height);
                    comment.Location = p;

                    RectangleF r = new RectangleF(p.X, p.Y - size.Height, size.Width, size.Height);
                    comment.Draw(g, r);
                }

            }
            else if (this.ChartType == (int)EVRALIX.ChartType.View2DV)
            {

                for (int i = 0; i < this.m_profiles.Count; i++)
                {
                    layer = (this.m_profiles[i].ViewLayer is EFDC_Layer) ? (EFDC_Layer)this.m_profiles[i].ViewLayer : null;
                    // Profiles are drawn in two passes: this first pass draws every visible layer
                    // whose parameter is not a depth or bed quantity or the Model Grid, and the
                    // second pass draws those so they paint over the others.
                    isBottom = layer != null && layer.IsVisible && layer.Parameter != null &&
                        !(layer.Parameter.ID == Parameters.Grid || layer.Parameter.ID == Parameters.WDEPTHSW ||
                        layer.Parameter.ID == Parameters.WATERDEPTH_L ||
                        layer.Parameter.ID == Parameters.HLL ||
                        layer.Parameter.ID == Parameters.HWW ||
                        layer.Parameter.ID == Parameters.BED_0);
                    if (isBottom)
                    {
                        // The bitmap flag is passed to each profile before it draws.
                        this.m_profiles[i].isBitmap = isBitmap;
                        if (m_profiles[i].IsShowContour)
                        {
                            m_profiles[i].DrawContour(g, this.m_rect);
                        }
                        else
                        {
                            m_profiles[i].Draw(g, this.m_rect);
                        }

                       
                    }

                }

                //Draw Bottom profiles
                for (int i = 0; i < this.m_profiles.Count; i++)
                {

                    // As in the first pass, profiles whose ViewLayer is not an EFDC_Layer are
                    // skipped.
                    layer = (this.m_profiles[i].ViewLayer is EFDC_Layer) ? (EFDC_Layer)this.m_profiles[i].ViewLayer : null;
                    // The second pass selects exactly the visible layers the first pass excluded,
                    // so each visible EFDC layer with a parameter is drawn once.
                    isBottom = layer != null && layer.IsVisible && layer.Parameter != null &&
                        (layer.Parameter.ID == Parameters.Grid || layer.Parameter.ID == Parameters.WDEPTHSW ||
                        layer.Parameter.ID == Parameters.WATERDEPTH_L ||
                        layer.Parameter.ID == Parameters.HLL ||
                        layer.Parameter.ID == Parameters.HWW ||
                        layer.Parameter.ID == Parameters.BED_0);
                    if (isBottom)
                    {
                        this.m_profiles[i].isBitmap = isBitmap;
                        if (m_profiles[i].IsShowContour)
                        {
                            m_profiles[i].DrawContour(g, this.m_rect);
                        }
                        else
                        {
                            m_profiles[i].Draw(g, this.m_rect);
                        }

                       
                    }
                }
            }
            else if (this.ChartType == (int)EVRALIX.ChartType.CruiseProfile)
            {
                // The cruise plot uses the rectangle already narrowed in DrawAxis; DrawCruise
                // reads cruiseCells, so a CruiseProfile chart needs that list set before it is
                // drawn.
                RectangleF r = this.m_rect;
                r = this.m_rect;

                this.DrawCruise(g, r);

                // The clip is removed so the colour bar, which sits right of the plot, is not cut
                // off.
                g.ResetClip();
                if (this.m_cruise != null)
                {
                    String min = m_cruiseRamp.MinValue.ToString(m_cruise.LabelFormat);
                    String max = this.m_cruiseRamp.MaxValue.ToString(m_cruise.LabelFormat);

                    SizeF minSize = Utilities.GetTextSize(min, this.Font);
                    SizeF maxSize = Utilities.GetTextSize(max, this.Font);
                    float maxLabel = Math.Max(maxSize.Width, minSize.Width);
                    // The bar starts one left padding past the plot's right edge, plus the right
                    // axis width when that axis is shown; it is 10 pixels wide and as tall as the
                    // plot.
                    int legendLeft = (int)(r.Left + r.Width + this.m_pad_left);
                    int legendTop = (int)(r.Top);
                    legendLeft += (this.RightAxis.Visible ? (int)this.RightAxis.Width : 0);
                    Rectangle colorRect = new Rectangle(legendLeft, legendTop, 10, (int)r.Height);
                    this.DrawCruiseLegend(g, colorRect);
                }
            }
            if (this.ShowMarker)
            {
                // Markers are drawn from last to first, so the first marker in the list ends up on
                // top.
                for (int i = this.Markers.Count - 1; i >= 0; i--)
                {

                    if (this.Markers[i].Visible)
                    {
                        this.Markers[i].Draw(g, this.m_rect);
                    }
                }

            }

            if (this.Legend.Visible)
            {
                // Contour series use the contour legend sizing; otherwise the normal sizing is
                // used. A hidden legend is given zero size so it takes no room.
                if (!isReturn)
                {
                    this.Legend.UpdateSize();
                }

                else
                {
                    this.Legend.TSContour_UpdateSize();
                }
            }
            else
            {
                this.Legend.Size = new Size(0, 0);
            }

            // The point symbol is drawn after everything except PostDraw, so it sits above the
            // series, markers and legend.
            if (this.PointLocation != Point.Empty)
            {
                SymbolObject sy = new Common.Geometry.SymbolObject();
                sy.Size = 8;
                sy.Style = SymbolStyle.Death;
                sy.DrawGDI(g, (float)this.PointLocation.X, (float)this.PointLocation.Y);

            }


            // PostDraw runs last with the original full rectangle, matching the PreDraw call at
            // the start.
            this.PostDraw(g, rect);
        }
        #endregion
        #endregion
    }
}
