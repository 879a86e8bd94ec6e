/*
 * Holds one plotted series: its DataPoint list, a cached x/y range, its drawing style and
 * per-series axes copied from the parent chart. Add and AddPoint widen the range through
 * CheckValue as points arrive; SetRange clears it and UpdateMinMax rebuilds it. Draw maps valid
 * points to the screen through the parent chart and renders a line with optional symbols, symbols
 * alone, or bars. Interpolate_Array samples the series for ErrorStatistics, and the Write, Update
 * and Read methods store and restore the style under matching keys.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;


namespace EVRALIX.Controls
{
    [Serializable]
    public class ChartSeries
    {
        /// <summary>
        /// Marks missing data: a coordinate equal to this is kept out of the cached range, and a Y
        /// equal to it is kept out of drawing. The test is exact equality, so a value such as
        /// -999.0001 counts as real data.
        /// </summary>
        protected double m_invalidflag = -999.0;
        protected bool m_visible = true;
        protected bool m_showline = true;
        protected bool m_showlegend = true;
        protected bool m_tranform = true;
        /// <summary>
        /// Step between drawn symbols when m_isskipsymb is on; Draw ignores it unless it lies
        /// between 1 and the point count.
        /// </summary>
        protected int m_nSkipPoints = 1;
        protected Pen m_line = new Pen(Color.Black);
        protected SymbolObject m_symbol = new SymbolObject(SymbolStyle.Circle, Color.Yellow);
        protected List<DataPoint> m_points = new List<DataPoint>();
        /// <summary>
        /// NaN in a coordinate marks that bound as empty; CheckValue replaces a NaN bound with the
        /// first valid value it sees.
        /// </summary>
        protected DataPoint m_pmin = new DataPoint(Double.NaN, Single.NaN);
        protected DataPoint m_pmax = new DataPoint(Double.NaN, Single.NaN);
        /// <summary>
        /// Rebuilt by SetBounds on every Draw call.
        /// </summary>
        protected RectangleF m_rect;

        protected string m_title = "Noname";
        protected DockStyle m_xtype = DockStyle.Bottom, m_ytype = DockStyle.Left;
        /// <summary>
        /// Stored under the key ShowAxisTitle by the unprefixed settings methods.
        /// </summary>
        protected bool m_isupdatetoaxis = true;
        protected bool m_showsymbol = false;
        protected bool m_showBar = false;
        
        protected bool m_isskipsymb = false;
        /// <summary>
        /// Draw reads this chart's axes and calls its ScreenCoords, so it must be set before
        /// drawing; with it null the exception is caught in Draw and shown in a dialog.
        /// </summary>
        protected EVRALIXChart m_parent;
        /// <summary>
        /// Created by the parent-taking constructor and copied by Set_Properties; Draw itself maps
        /// points through the parent chart's shared axes instead.
        /// </summary>
        protected ChartAxis m_xaxis, m_yaxis;

        public string FilePath = "";

        #region Properties

        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        public DockStyle XDockType
        {
            get { return m_xtype; }
            set { m_xtype = value; }
        }
        public DockStyle YDockType
        {
            get { return m_ytype; }
            set { m_ytype = value; }
        }

        public int SkipPoints
        {
            get { return m_nSkipPoints; }
            set { m_nSkipPoints = value; }
        }

        public EVRALIXChart Parent
        {
            get { return m_parent; }
            set { m_parent = value; }
        }



        /// <summary>
        /// Get/Set the x axis.
        /// </summary>
        public ChartAxis XAxis
        {
            get { return m_xaxis; }
            set { m_xaxis = value; }
        }
        /// <summary>
        /// Get/Set the y axis.
        /// </summary>
        public ChartAxis YAxis
        {
            get { return m_yaxis; }
            set { m_yaxis = value; }
        }




        public bool IsSkipSymb
        {
            get { return m_isskipsymb; }
            set { m_isskipsymb = value; }
        }
        public bool Visible
        {
            get { return m_visible; }
            set { m_visible = value; }
        }

        public bool ShowLegend
        {
            get { return m_showlegend; }
            set { m_showlegend = value; }
        }

        public Pen LineStyle
        {
            get { return m_line; }
            set { m_line = value; }

        }
        public SymbolObject Symbol
        {
            get { return m_symbol; }
            set { m_symbol = value; }
        }

        public bool ShowLine
        {
            get { return m_showline; }
            set { m_showline = value; }
        }



        public bool ShowSymbol
        {
            get { return m_showsymbol; }
            set { m_showsymbol = value; }
        }



        /// <summary>
        /// Replacing the list leaves the cached range as it was until CheckValue, SetRange or
        /// UpdateMinMax runs again.
        /// </summary>
        public List<DataPoint> Points
        {
            get { return m_points; }
            set { m_points = value; }
        }

        /// <summary>
        /// Gets the temporal range of time
        /// </summary>
        public double TimeLength
        {

            get
            {
                // Takes last X minus first X, so points must be in X order; descending data gives
                // a negative length, and fewer than two points give 0.
                if (m_points.Count >= 2)
                {
                    return m_points[m_points.Count - 1].X - m_points[0].X;
                }
                else
                {
                    return 0;
                }
            }
        }

        public double Width
        {
            get
            {
                if (m_visible == false) return 0;
                return m_rect.Height;
            }
        }

        public double Height
        {
            get
            {
                if (m_visible == false) return 0;
                return m_rect.Height;
            }
        }



        public double InvalidFlag
        {
            get { return m_invalidflag; }
            set { m_invalidflag = value; }
        }


                
        public bool ShowBar
        {
            get { return m_showBar; }
            set { m_showBar = value; }
        }

        public bool bTranform
        {
            get
            {
                return m_tranform;
            }
            set
            {
                m_tranform = value;
            }

        }

        public bool IsUpdatetoAxis
        {
            get { return m_isupdatetoaxis; }
            set { m_isupdatetoaxis = value; }
        }

        /// <summary>
        /// These read the cached bounds rather than scanning the points; each is NaN until a valid
        /// value has been checked.
        /// </summary>
        public double Xmin { get { return m_pmin.X; } }

        public double Xmax { get { return m_pmax.X; } }

        public double Ymin { get { return m_pmin.Y; } }

        public double Ymax { get { return m_pmax.Y; } }

        public int Count
        {
            get
            {
                // The Points setter accepts null, so this reports zero instead of throwing.
                if (m_points == null) return 0;
                return m_points.Count;

            }
        }


        public double Mean { get; set; }
        public double StdEv { get; set; }
        public double Correl{get;set;}
        public double CRMSD {get;set;}
        public bool isCorrelation = false;
        public bool isBoxW = false;
        public bool isBoxW2 = false;
        #endregion




        #region Constractor


        /// <summary>
        /// Leaves the parent and both axes null; Parent must be assigned before Draw.
        /// </summary>
        public ChartSeries()
        {
        }

        public ChartSeries(EVRALIXChart parent)
        {
            m_parent = parent;
            // Field initializers have already run, so the dock types are still Left and Bottom and
            // only those two branches can run. Each axis is created on its dock side with the
            // parent axis's visibility, then takes that parent axis's properties and current
            // values.
            if (m_parent != null)
            {
                if (YDockType == DockStyle.Right)
                {
                    if (YAxis == null)
                    {
                        m_yaxis = new ChartAxis(m_parent, DockStyle.Right, m_parent.RightAxis.Visible);
                    }
                    this.YAxis.SetProperties(m_parent.RightAxis, true);
                    this.YAxis.SetValues(m_parent.RightAxis);
                }
                else if (YDockType == DockStyle.Left)
                {
                    if (YAxis == null)
                    {
                        YAxis = new ChartAxis(m_parent, DockStyle.Left, m_parent.LeftAxis.Visible);
                    }
                    this.YAxis.SetProperties(m_parent.LeftAxis, true);
                    this.YAxis.SetValues(m_parent.LeftAxis);
                }
                if (XDockType == DockStyle.Top)
                {
                    if (XAxis == null)
                    {
                        XAxis = new ChartAxis(m_parent, DockStyle.Top, m_parent.TopAxis.Visible);
                    }
                    this.XAxis.SetProperties(m_parent.TopAxis, true);
                    this.XAxis.SetValues(m_parent.TopAxis);
                }
                else if (XDockType == DockStyle.Bottom)
                {
                    if (XAxis == null)
                    {
                        XAxis = new ChartAxis(m_parent, DockStyle.Bottom, m_parent.BottomAxis.Visible);
                    }
                    this.XAxis.SetProperties(m_parent.BottomAxis, true);
                    this.XAxis.SetValues(m_parent.BottomAxis);
                }
            }
        }

        #endregion


        public void SetBounds(float x1, float y1, float x2, float y2)
        {
            // Draw passes the plot area with the parent's axis widths and heights taken off its
            // edges.
            m_rect = GeometryHelpers.RectangleF(x1, y1, x2, y2);
        }

        public bool IsInside(DataPoint point)
        {
            // Inclusive at both ends. While a bound is NaN every comparison is false, so no point
            // counts as inside.
            return (point.X >= m_pmin.X && point.X <= m_pmax.X && point.Y >= m_pmin.Y && point.Y <= m_pmax.Y);
        }

        public void SetRange()
        {
            // Returns the range to the empty NaN state; the next CheckValue, Add or UpdateMinMax
            // starts it afresh.
            m_pmin = new DataPoint(Double.NaN, Single.NaN);
            m_pmax = new DataPoint(Double.NaN, Single.NaN);

        }

        /// <summary>
        /// Check value and update/check min and max value of a layer
        /// </summary>
        /// <param name="x">x axis (time)</param>
        /// <param name="y">param value</param>
        public void CheckValue(double x, double y)
        {
            // X and Y are handled separately, so a point invalid in one coordinate still widens
            // the other. Example with the default flag after SetRange: CheckValue(5, 2) sets both
            // bounds to (5, 2); CheckValue(3, -999) then lowers Xmin to 3 and leaves the Y bounds
            // alone.
            if (x != InvalidFlag)
            {
                if (Double.IsNaN(m_pmin.X) || m_pmin.X > x)
                    m_pmin.X = x;
                if (Double.IsNaN(m_pmax.X) || m_pmax.X < x)
                    m_pmax.X = x;
            }

            if (y != InvalidFlag)
            {
                // Y bounds are stored as float, so the double y is narrowed when saved.
                if (Single.IsNaN(m_pmin.Y) || m_pmin.Y > y)
                    m_pmin.Y = (float)y;
                if (Single.IsNaN(m_pmax.Y) || m_pmax.Y < y)
                    m_pmax.Y = (float)y;
            }
        }

        public void UpdateMinMax()
        {
            // Works from each point's Values array rather than its Y. NaN entries are skipped;
            // every other entry widens the Y range, and the point's X widens the X range. A point
            // whose Values is null does not widen even the X range.
            m_pmin = new DataPoint(Double.NaN, Double.NaN);
            m_pmax = new DataPoint(Double.NaN, Double.NaN);

            double xValue;
            foreach (DataPoint p in Points)
            {
                xValue = p.X;
                int nNumValues = p.Values == null ? 0 : p.Values.Length;
                // The float copy only feeds the NaN test and CheckValue; the point itself is left
                // unchanged.
                float[] values = new float[nNumValues];
                //series loop
                for (int j = 0; j < nNumValues; j++)
                {
                    values[j] = (float)p.Values[j];
                    if (!float.IsNaN(values[j]))
                    {
                        CheckValue(xValue, values[j]);
                    }
                }
            }
        }

        public void Add(double x, double y)
        {
            // A NaN y is still stored, so gaps stay in the list, but it never reaches CheckValue.
            if (!double.IsNaN(y))
            {
                CheckValue(x, y);
            }
            m_points.Add(new DataPoint(x, y));
        }

        public void Add(DataPoint pt)
        {
            CheckValue(pt.X, pt.Y);
            {
                // Unlike Add(x, y), a point whose X equals InvalidFlag is not stored.
                if (pt.X != InvalidFlag && pt.X != InvalidFlag)
                {
                    m_points.Add(pt);
                }
            }
        }

        /// <summary>
        /// Adds a point holding the values for all layers
        /// </summary>
        /// <param name="time"></param>
        /// <param name="values">values for all layers</param>
        public void AddPoint(double time, float[] values)
        {
            // Null values give an empty array, so the point is stored with no values and the range
            // is left alone. The values go into a new array, so later changes to the caller's
            // array do not reach the stored point.
            int nNumValues = values == null ? 0 : values.Length;
            double xValue = time;
            float[] multipleValues = new float[nNumValues];
            //series loop
            for (int j = 0; j < nNumValues; j++)
            {
                multipleValues[j] = (float)values[j];
                if (!float.IsNaN(multipleValues[j]))
                {
                    CheckValue(time, multipleValues[j]);
                }
            }

            DataPoint pt = new DataPoint(xValue, multipleValues);
            m_points.Add(pt);
        }

        /// <summary>
        /// Returns at once for an empty list. Any X dock other than Bottom uses the parent's top
        /// axis, and any Y dock other than Left uses its right axis.
        /// </summary>
        public virtual void Draw(Graphics g, RectangleF r)
        {
            if (m_points == null || m_points.Count == 0)
                return;
            try
            {
                ChartAxis xaxis = XDockType == DockStyle.Bottom ? m_parent.BottomAxis : m_parent.TopAxis;
                ChartAxis yaxis = YDockType == DockStyle.Left ? m_parent.LeftAxis : m_parent.RightAxis;
                // Only m_rect is updated here; the mapping below goes through ScreenCoords, not
                // this rectangle.
                SetBounds(r.Left - m_parent.LeftAxis.Width, r.Bottom - m_parent.BottomAxis.Height, r.Right - m_parent.RightAxis.Width, r.Top - m_parent.TopAxis.Height);
                List<PointF> pts = new List<PointF>();
                double tx = 0, ty = 0;
                if (!ShowBar)
                {
                    if (ShowLine)
                    {
                        //draw line

                        int symidx = 0;
                        for (int i = 0; i < m_points.Count; i++)
                        {
                            // Points with a Y equal to InvalidFlag or a NaN coordinate are left
                            // out of the polyline, so the line joins across them instead of
                            // breaking.
                            if (m_points[i].Y != InvalidFlag)
                                if (!Double.IsNaN(m_points[i].X) && !Double.IsNaN(m_points[i].Y))
                            {

                                tx = m_points[i].X; ty = m_points[i].Y;
                                {
                                    pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(tx, ty)));
                                }
                                //draw symbol if there
                                if (ShowSymbol)
                                {
                                    // symidx is the next index allowed a symbol. Example with
                                    // IsSkipSymb on and SkipPoints 3 over ten valid points:
                                    // symbols at 0, 3, 6 and 9; if index 3 were invalid, the next
                                    // valid index, 4, would take its place. Symbols are drawn in
                                    // this loop, before the line, so the line is painted over
                                    // them.
                                    if (i >= symidx)
                                    {
                                        if (i < m_points.Count)
                                        {
                                            m_symbol.DrawGDI(g, pts[pts.Count - 1].X, pts[pts.Count - 1].Y);
                                            if (m_isskipsymb == true && SkipPoints > 0 && SkipPoints <= m_points.Count)
                                            {
                                                symidx = i + SkipPoints;
                                            }
                                            else
                                            {
                                                symidx = i + 1;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // GDI+ DrawLines needs at least two points, so a single valid point gets
                        // only its symbol.
                        if (pts.Count > 1) g.DrawLines(LineStyle, pts.ToArray());
                    }
                    else if (ShowSymbol)
                    {
                        //draw symbol
                        for (int i = 0; i < m_points.Count; i++)
                        {
                            if (m_points[i].Y != InvalidFlag)
                                if (!Double.IsNaN(m_points[i].X) && !Double.IsNaN(m_points[i].Y))
                            {
                                PointF pt = new PointF();
                                tx = m_points[i].X; ty = m_points[i].Y;
                                {
                                    pt = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(tx, ty));
                                }

                                {
                                    if (m_isskipsymb == true && SkipPoints > 0 && SkipPoints <= m_points.Count)
                                    {
                                        i = i + (SkipPoints);
                                    }

                                    if (i < m_points.Count)
                                    {
                                        if (m_points[i].Y != InvalidFlag)
                                        {
                                            m_symbol.DrawGDI(g, pt.X, pt.Y);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<RectangleF> recs = new List<RectangleF>();
                    RectangleF rec = new RectangleF();
                    PointF pf1 = new PointF();
                    PointF pf2 = new PointF();
                    PointF pmin = new PointF();
                    recs.Clear();

                    for (int i = 0; i < m_points.Count; i++)
                    {
                        // Bars appear only for valid points inside the cached range, so that range
                        // must have been filled by Add, AddPoint or UpdateMinMax, or no bars are
                        // drawn.
                        if (IsInside(m_points[i]))
                            if (m_points[i].Y != InvalidFlag)
                                if (!Double.IsNaN(m_points[i].X) && !Double.IsNaN(m_points[i].Y))
                                {
                                    tx = m_points[i].X; ty = m_points[i].Y;

                                    pf1 = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(tx, ty));
                                    if (i < m_points.Count - 1)
                                    {
                                        tx = m_points[i + 1].X; ty = m_points[i + 1].Y;
                                        pf2 = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(tx, ty));
                                    }

                                    tx = m_points[i].X;
                                    // Each bar runs from the point down to the screen position of
                                    // the y axis minimum. Its width is a fifth of the screen gap
                                    // to the next point: at screen X 100 and 150 the bar is 10
                                    // pixels wide.
                                    pmin = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(tx, (float)yaxis.MinVal));
                                    rec = new RectangleF(pf1, new SizeF((pf2.X - pf1.X) / 5, pmin.Y - pf1.Y));
                                    recs.Add(rec);
                                }
                    }

                    if (recs.Count > 0)
                    {
                        // Each bar is outlined and then filled in the line colour.
                        g.DrawRectangles(LineStyle, recs.ToArray());
                        g.FillRectangles(new SolidBrush(LineStyle.Color), recs.ToArray());
                    }
                }

            }
            catch (Exception ex)
            {
               // Any exception while drawing is shown to the user in a dialog instead of being
               // passed on, so one bad series does not end the paint pass.
               EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message);
            }
        }


        /// <summary>
        /// Interpolate data points
        /// </summary>
        public double Interpolate_Array(double XVal, ref int iTemp, bool bExtrapolate = false)
        {
            // iTemp is an in/out cursor. A negative value -n starts the ascending search at index
            // n-1, and any other value starts it at 0. On return iTemp holds the index where the
            // search stopped: 0 for an empty series, 1 or the point count when the result is
            // clamped to an end.
            int i = 0;
            int iLength;
            bool isAscending;
            double dCoef = 0.0; double dSlope = 0; double Y = 0.0;

            int nData = m_points.Count;
            // An empty series gives NaN. A single point is a constant, so its Y is returned and
            // iTemp is left unchanged.
            if (nData < 1)
            {
                iTemp = 0;
                return (Double.NaN);
            }
            else if (nData == 1)
            {
                return m_points[0].Y;
            }

            iLength = (iTemp < 0) ? Math.Abs(iTemp) - 1 : 0;
            // The direction comes from the first and last X only, so the points are taken to be
            // monotonic.
            isAscending = m_points[0].X < m_points[nData - 1].X;

            // A hint past the end of the data falls back to a search from the start.
            if (iLength > nData)
            {
                iLength = 0;
            }
            // Without extrapolation, XVal at or beyond either end returns that end's Y. Example
            // with X running from 0 to 10: XVal -3 returns the first Y with iTemp 1, and XVal 12
            // returns the last Y with iTemp equal to the count.
            if (bExtrapolate == false)
            {
                if (isAscending == true && XVal <= m_points[0].X || isAscending == false && XVal >= m_points[0].X)
                {
                    Y = m_points[0].Y;
                    iTemp = 1;
                    return (Y);
                }
                else if (isAscending == true && XVal >= m_points[nData - 1].X || isAscending == false && XVal <= m_points[nData - 1].X)
                {
                    Y = m_points[nData - 1].Y;
                    iTemp = nData;
                    return (Y);
                }

            }
            if (isAscending)
            {
                //Ascending order
                if (XVal < m_points[iLength].X) iLength = 0;
                // Takes the first segment whose right end reaches XVal, whose width is nonzero and
                // which has no NaN Y at either end. Example: points (0, 10) and (2, 20) with XVal
                // 1.5 give width 2, coefficient 0.75, Y 17.5 and i 0.
                for (i = iLength; i < nData - 1; i++)
                {
                    dSlope = m_points[i + 1].X - m_points[i].X;
                    if ((m_points[i + 1].X >= XVal) && ((dSlope) != 0.0) && !float.IsNaN(m_points[i + 1].Y) && !float.IsNaN(m_points[i].Y))
                    {
                        dCoef = (XVal - m_points[i].X) / dSlope;
                        Y = m_points[i].Y + (m_points[i + 1].Y - m_points[i].Y) * dCoef;
                        break;
                    }
                }
                // No segment matched. Past the last X, the last two points are passed to
                // Utilities.Interpolate_Linear.
                if (i >= nData - 1) //out of range
                {
                    if (XVal > m_points[nData - 1].X)   //extrapolate forward
                    {
                        Y = Utilities.Interpolate_Linear(XVal, m_points[nData - 2].X, m_points[nData - 2].Y, m_points[nData - 1].X, m_points[nData - 1].Y);
                    }
                    else if (XVal < m_points[nData - 1].X)    //extrapolate backward
                    {
                        i = nData - 1;
                        dSlope = m_points[nData - 2].X - m_points[nData - 1].X;
                        dCoef = (XVal - m_points[i].X) / dSlope;
                        Y = m_points[i].Y + (m_points[nData - 1].Y - m_points[i].Y) * dCoef;
                    }
                    else
                    {
                        Y = Utilities.Interpolate_Linear(XVal, m_points[1].X, m_points[1].Y, m_points[2].X, m_points[2].Y);
                        i = 1;
                    }
                }
            }
            //Descending order
            else
            {
                // Descending data ignores the hint and is scanned from the second point for the
                // first point whose X lies below XVal. If no point qualifies, the last two points
                // go to Utilities.Interpolate_Linear and i becomes the count.
                for (i = 1; i < nData; i++)
                {
                    dSlope = m_points[i].X - m_points[i - 1].X;
                    if ((XVal > m_points[i].X) && ((dSlope) != 0.0))
                    {
                        dCoef = (XVal - m_points[i].X) / dSlope;
                        Y = m_points[i].Y + (m_points[i].Y - m_points[i - 1].Y) * dCoef;
                        break;
                    }
                }
                if (i >= nData)//out of range
                {
                    Y = Utilities.Interpolate_Linear(XVal, m_points[nData - 1].X, m_points[nData - 1].Y, m_points[nData - 2].X, m_points[nData - 2].Y);
                    i = nData;
                }

            }
            iTemp = i;
            return (Y);
        }

        /// <summary>
        /// Compares this series with sr. Each point of sr with no NaN whose time lies within this
        /// series' first-to-last X (or any time, when optInterp is set) is paired with this series
        /// interpolated at that time and added to stats as (sr value, interpolated value, time,
        /// index, index). ComputeErrors then runs over this series' cached X range.
        /// </summary>
        public void ErrorStatistics(ChartSeries sr, out ErrorStat stats, bool optInterp = false)
        {
            stats = new EVRALIX.Common.TimeSeries.ErrorStat();
            // A null or empty sr leaves stats as a fresh ErrorStat, and ComputeErrors is not
            // called.
            if (sr == null) { return; }
            int pointCount = sr.Points.Count;
            if (pointCount < 1) { return; }
            double[] flowSim = new double[pointCount];

            double x, y, ysim, timeval, flowval;
            bool Missing;
            int k = -1;
            for (int i = 0; i < pointCount; i++)
            {
                flowval = sr.Points[i].Y;
                timeval = sr.Points[i].X;
                Missing = Double.IsNaN(flowval) || Double.IsNaN(timeval);
                if (!Missing)
                {
                    // With optInterp set, times outside this series' span still reach
                    // Interpolate_Array, which, called without extrapolation, returns the end
                    // value there.
                    if (optInterp || Utilities.IsBetween(timeval, Points[0].X, Points[Points.Count - 1].X))
                    {
                        x = timeval;
                        y = flowval;
                        ysim = Interpolate_Array(timeval, ref k, false);
                        // k starts at -1, so the first search begins at index 0. Each returned
                        // index is negated, so the next lookup starts one index before the last
                        // match; if the next time falls before that point, the search restarts
                        // from the start.
                        k = -k;
                        flowSim[i] = ysim;
                        stats.Add(y, ysim, x, i, i);
                    }
                }
            }
            stats.ComputeErrors(Xmin, Xmax);
        }

        /// <summary>
        /// Writes key=value lines, each key prefixed with Prefix, to an open writer. The range
        /// written is the cached one, so NaN is written if it was never filled. ReadIniFile reads
        /// back the same keys except the four range keys.
        /// </summary>
        public virtual void WriteIniFile(StreamWriter fo, string Prefix)
        {
            fo.WriteLine(Prefix + ".Title={0}", Title);
            fo.WriteLine(Prefix + ".Visible={0}", m_visible);
            IniFile.WritePen(fo, Prefix + ".LineStyle", m_line);
            fo.WriteLine(Prefix + ".ShowLine={0}", m_showline);
            fo.WriteLine(Prefix + ".ShowSymbol={0}", m_showsymbol);
            IniFile.WriteSymbol(fo, Prefix + ".Symbol", m_symbol);

            fo.WriteLine(Prefix + ".ShowLegend={0}", m_showlegend);

            fo.WriteLine(Prefix + ".XMin={0}", Xmin);
            fo.WriteLine(Prefix + ".XMax={0}", Xmax);
            fo.WriteLine(Prefix + ".YMin={0}", Ymin);
            fo.WriteLine(Prefix + ".YMax={0}", Ymax);
            fo.WriteLine(Prefix + ".IsSkipSymb={0}", m_isskipsymb);
            fo.WriteLine(Prefix + ".SkipPoints={0}", m_nSkipPoints);
            fo.WriteLine(Prefix + ".ShowBar={0}", m_showBar);
            fo.WriteLine(Prefix + ".XDockType={0}", (int)m_xtype);
            fo.WriteLine(Prefix + ".YDockType={0}", (int)m_ytype);
            fo.WriteLine(Prefix + ".InvalidFlag={0}", m_invalidflag);
        }


        public virtual void UpdateIniFile(string section, string Prefix)
        {
            // Uses the same keys as WriteIniFile, saved through CommonLib.SaveSettingSession under
            // section instead of to a stream.
            CommonLib.SaveSettingSession(section, Prefix + ".Title", Title);
            CommonLib.SaveSettingSession(section, Prefix + ".Visible", this.m_visible.ToString());
            IniFile.UpdatePen(section, Prefix + ".LineStyle", m_line);
            CommonLib.SaveSettingSession(section, Prefix + ".ShowLine", this.m_showline.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".ShowSymbol", this.m_showsymbol.ToString());
            IniFile.UpdateSymbol(section, Prefix + ".Symbol", m_symbol);
            CommonLib.SaveSettingSession(section, Prefix + ".ShowLegend", this.m_showlegend.ToString());

            CommonLib.SaveSettingSession(section, Prefix + ".XMin", this.Xmin.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".XMax", this.Xmax.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".YMin", this.Ymin.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".YMax", this.Ymax.ToString());

            CommonLib.SaveSettingSession(section, Prefix + ".IsSkipSymb", this.m_isskipsymb.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".SkipPoints", this.m_nSkipPoints.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".ShowBar", this.m_showBar.ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".XDockType", ((int)this.m_xtype).ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".YDockType", ((int)this.m_ytype).ToString());
            CommonLib.SaveSettingSession(section, Prefix + ".InvalidFlag", this.m_invalidflag.ToString());
        }


        public virtual void WriteIniFile11(StreamWriter fo)
        {
            // The unprefixed form assumes one section per series, and it adds ShowAxisTitle for
            // m_isupdatetoaxis; ReadIniFile11 reads these keys back.
            fo.WriteLine("Title={0}", Title);
            fo.WriteLine("Visible={0}", m_visible);
            IniFile.WritePen(fo, "LineStyle", m_line);
            fo.WriteLine("ShowLine={0}", m_showline);
            fo.WriteLine("ShowSymbol={0}", m_showsymbol);
            IniFile.WriteSymbol(fo, "Symbol", m_symbol);
            fo.WriteLine("ShowLegend={0}", m_showlegend);

            fo.WriteLine("XMin={0}", Xmin);
            fo.WriteLine("XMax={0}", Xmax);
            fo.WriteLine("YMin={0}", Ymin);
            fo.WriteLine("YMax={0}", Ymax);
            fo.WriteLine("IsSkipSymb={0}", m_isskipsymb);
            fo.WriteLine("SkipPoints={0}", m_nSkipPoints);
            fo.WriteLine("ShowBar={0}", m_showBar);
            fo.WriteLine("XDockType={0}", (int)m_xtype);
            fo.WriteLine("YDockType={0}", (int)m_ytype);
            fo.WriteLine("InvalidFlag={0}", m_invalidflag);
            fo.WriteLine("ShowAxisTitle={0}", m_isupdatetoaxis);
        }


        public virtual void UpdateIniFile11(string section)
        {
            // Same keys as WriteIniFile11, saved through CommonLib.SaveSettingSession under
            // section.
            CommonLib.SaveSettingSession(section, "Title", Title.ToString());
            CommonLib.SaveSettingSession(section, "Visible", this.m_visible.ToString());
            IniFile.UpdatePen(section, "LineStyle", m_line);
            CommonLib.SaveSettingSession(section, "ShowLine", this.m_showline.ToString());
            CommonLib.SaveSettingSession(section, "ShowSymbol", this.m_showsymbol.ToString());
            IniFile.UpdateSymbol(section, "Symbol", m_symbol);
            CommonLib.SaveSettingSession(section, "ShowLegend", this.m_showlegend.ToString());

            CommonLib.SaveSettingSession(section, "XMin", this.Xmin.ToString());
            CommonLib.SaveSettingSession(section, "XMax", this.Xmax.ToString());
            CommonLib.SaveSettingSession(section, "YMin", this.Ymin.ToString());
            CommonLib.SaveSettingSession(section, "YMax", this.Ymax.ToString());

            CommonLib.SaveSettingSession(section, "IsSkipSymb", this.m_isskipsymb.ToString());
            CommonLib.SaveSettingSession(section, "SkipPoints", this.m_nSkipPoints.ToString());
            CommonLib.SaveSettingSession(section, "ShowBar", this.m_showBar.ToString());
            CommonLib.SaveSettingSession(section, "XDockType", ((int)this.m_xtype).ToString());
            CommonLib.SaveSettingSession(section, "YDockType", ((int)this.m_ytype).ToString());            
            CommonLib.SaveSettingSession(section, "InvalidFlag", this.m_invalidflag.ToString());
            CommonLib.SaveSettingSession(section, "ShowAxisTitle", this.m_isupdatetoaxis.ToString());
        }

        public virtual void ReadIniFile(IniFile fi, string Section, string Prefix, bool LoadData = false)
        {
            // Title and Visible are restored only when LoadData is true. XMin to YMax are not
            // read, so the range comes from the data, and each missing key falls back to the
            // default given.
            if (LoadData == true)
            {
                m_title = fi.ReadString(Section, Prefix + ".Title", m_title);
                m_visible = fi.ReadBoolean(Section, Prefix + ".Visible", false);
            }
            m_line = fi.ReadPen(Section, Prefix + ".LineStyle", null);
            m_showline = fi.ReadBoolean(Section, Prefix + ".ShowLine", true);
            m_showsymbol = fi.ReadBoolean(Section, Prefix + ".ShowSymbol", false);
            m_symbol = fi.ReadSymbol(Section, Prefix + ".Symbol");
            m_showlegend = fi.ReadBoolean(Section, Prefix + ".ShowLegend", true);

            m_isskipsymb = fi.ReadBoolean(Section, Prefix + ".IsSkipSymb", false);
            m_nSkipPoints = fi.ReadInteger(Section, Prefix + ".SkipPoints", 1);
            m_showBar = fi.ReadBoolean(Section, Prefix + ".ShowBar", false);
            m_xtype = (DockStyle)fi.ReadInteger(Section, Prefix + ".XDockType", (int)DockStyle.Bottom);
            m_ytype = (DockStyle)fi.ReadInteger(Section, Prefix + ".YDockType", (int)DockStyle.Left);

            // InvalidFlag is read back as an integer, with -999 as the default.
            m_invalidflag = fi.ReadInteger(Section, Prefix + ".InvalidFlag", -999);
        }


        public virtual void ReadIniFile11(IniFile fi, string section, string prefix, bool loadTitle = false, bool ignoreYaxes = false)
        {
            // Settings come from the section named section.prefix; if that section is empty or
            // absent, the series is hidden.
            string preSec = section + "." + prefix;
            Dictionary<string,string> dic = new Dictionary<string, string>();
            dic = fi.ReadSection(preSec);
            if (dic.Count > 0)
            {
                if (loadTitle == true)
                {
                    m_title = fi.ReadString(preSec, "Title", m_title);
                }

                m_visible = fi.ReadBoolean(preSec, "Visible", false);
                m_line = fi.ReadPen(preSec, "LineStyle", null);
                m_showline = fi.ReadBoolean(preSec, "ShowLine", true);
                m_showsymbol = fi.ReadBoolean(preSec, "ShowSymbol", false);
                m_symbol = fi.ReadSymbol(preSec, "Symbol");
                // With ignoreYaxes set, only title, visibility, line and symbol are loaded.
                // Legend, skip, bar, dock sides, invalid flag and axis-title settings keep their
                // current values.
                if (!ignoreYaxes)
                {
                    m_showlegend = fi.ReadBoolean(preSec, "ShowLegend", true);
                    m_isskipsymb = fi.ReadBoolean(preSec, "IsSkipSymb", false);
                    m_nSkipPoints = fi.ReadInteger(preSec, "SkipPoints", 1);
                    m_showBar = fi.ReadBoolean(preSec, "ShowBar", false);
                    m_xtype = (DockStyle)fi.ReadInteger(preSec, "XDockType", (int)DockStyle.Bottom);
                    m_ytype = (DockStyle)fi.ReadInteger(preSec, "YDockType", (int)DockStyle.Left);
                    m_invalidflag = fi.ReadInteger(preSec, "InvalidFlag", -999);
                    m_isupdatetoaxis = fi.ReadBoolean(preSec, "ShowAxisTitle", true);
                }
            }
            else //this layer is no longer used
            {
                m_visible = false;
           }


        }


        /// <summary>
        /// Gives the series one colour: its line and its symbol fill.
        /// </summary>
        public void SetSeriesColor(Color color)
        {
            // Changes the current Pen and SymbolObject in place, so anything holding those same
            // objects through LineStyle or Symbol sees the new colour too.
            m_line.Color = color;
            m_symbol.FillColor = color;
        }

        // Copies all properties from a ChartSeries object
        public void Set_Properties(ChartSeries tseries, bool islayout = true)
        {
            
            // Copies style and flags, not data: title, points, ShowLegend and the statistics
            // properties keep their current values. A new Pen and SymbolObject are built, so a
            // later edit to one series' style does not alter the other's.
            m_showline = tseries.ShowLine;
            m_line = new Pen(tseries.LineStyle.Color, tseries.LineStyle.Width);
            m_line.DashStyle = tseries.LineStyle.DashStyle;
            m_line.Brush = tseries.LineStyle.Brush;
            m_symbol = new SymbolObject(SymbolStyle.Circle, Color.Yellow);
            m_symbol.Style = tseries.Symbol.Style;
            m_symbol.FillColor = tseries.Symbol.FillColor;
            m_symbol.Outline = tseries.Symbol.Outline;
            m_symbol.Size = tseries.Symbol.Size;
            m_showsymbol = tseries.ShowSymbol;
            m_isskipsymb = tseries.IsSkipSymb;
            m_nSkipPoints = tseries.SkipPoints;
            m_invalidflag = tseries.InvalidFlag;
            m_isupdatetoaxis = tseries.IsUpdatetoAxis;

            this.bTranform = tseries.bTranform;
            this.m_xtype = tseries.XDockType;
            this.m_ytype = tseries.YDockType;


            this.m_visible = tseries.Visible;
            m_showBar = tseries.ShowBar;

            this.isBoxW2 = tseries.isBoxW2;
            this.isBoxW = tseries.isBoxW;
            this.isCorrelation = tseries.isCorrelation;

            // Axis properties are copied only when both series have that axis; islayout is passed
            // on to ChartAxis.SetProperties.
            if (this.XAxis != null && tseries.XAxis != null)
                XAxis.SetProperties(tseries.XAxis, islayout);

            if (this.YAxis != null && tseries.YAxis != null)
                YAxis.SetProperties(tseries.YAxis, islayout);


        }
        public override string ToString()
        {
            // The title is the text shown wherever the series is listed by its string form.
            return Title;
        }

    }
}
