/*
 * Draws an EFDC model data series on its parent chart and keeps the settings that go with it: cell
 * and layer index, calibration role, station name, and the X/Y parameters whose unit system and
 * units are pushed onto the series' axes. Draw picks one of several renderings from the series
 * flags: a min/max box-whisker pass (DrawBWSeries), a precomputed box plot (DrawBoxWhskr), bars,
 * symbols only, or a line clipped to the axis ranges. When Interval is set, CheckInterval first
 * inserts break markers into a copy of the points, and the line code turns each one into a
 * DrawSeriesLine flush, so gaps split the line. DrawContour turns the contour cells' data corners
 * into screen coordinates before handing them to the contour to draw. The ini read/write pairs use
 * the same keys on both sides, so a written layout reads back into the same fields.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.EFDC;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Parameter;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX.EE
{
    [Serializable()]

    public class EFDCSeries : ChartSeries
    {
        /// <summary>
        /// Model cell index. -1 is both the initial value and the default when the key is missing
        /// in ReadIniFile or ReadIniFile11; Set_Properties copies it only when isOpt is true.
        /// </summary>
        public int CellIdx = -1;
        /// <summary>
        /// Owning chart, set by the chart constructor or by Parent. Draw does nothing while it is
        /// null, but DrawContour uses it without checking, so a series built with the parameterless
        /// constructor needs Parent set before it is drawn.
        /// </summary>
        private EFDCChart m_parent;
        /// <summary>
        /// Layer index, with the same -1 default and isOpt-only copy as CellIdx; written and read
        /// only by the "11" ini pair.
        /// </summary>
        public int LayerIdx = -1;
        /// <summary>What the series is on a calibration plot, and its station: kept in the layout,
        /// where they match the saved series to the plotted ones (CalibrationSeries.Match).</summary>
        public CalibrationSeriesRole Role = CalibrationSeriesRole.None;
        /// <summary>
        /// Written by WriteIniFile11 as an empty value when the parent chart has WriteStationNames
        /// turned off, so after a round trip it can come back empty.
        /// </summary>
        public string StationName;
        /// <summary>
        /// Held as a plain object. Draw only looks at it when it is an EFDC_Layer, to spot the
        /// two-point WQ_D01 / HIS_WQ_D01 case on a chart of type 1.
        /// </summary>
        private object m_layer;
        /// <summary>
        /// Set through XQuantity. Set_Properties writes this field directly, which skips the
        /// setter's axis unit update.
        /// </summary>
        private EVRALIX.EFDC.Parameter.Parameter xQuantity;
        /// <summary>
        /// Set through YQuantity. Set_Properties writes this field directly, which skips the
        /// setter's axis unit update.
        /// </summary>
        private EVRALIX.EFDC.Parameter.Parameter yQuantity;
        /// <summary>
        /// Read only by DrawContour; while it is null, or its RetValues is null, DrawContour draws
        /// nothing.
        /// </summary>
        protected EE_TSContour m_contour;
        // for contour interval plot
        public bool IsShowContour = false;
        // 20110929: Box Whisker plot
        public double[] BoxPos;
        /// <summary>
        /// Full width of each box in axis units, indexed like BoxPos. The box spans ±BoxWid/2 and
        /// the whisker caps span ±BoxWid/5.
        /// </summary>
        public double[] BoxWid;
        /// <summary>
        /// Five values per box, [i,0] to [i,4]. DrawBoxWhskr uses 0–1 and 3–4 as the two whiskers,
        /// 1–3 as the box and 2 as the middle line.
        /// </summary>
        public double[,] BoxRes;
        /// <summary>
        /// In DrawBoxWhskr, 0 draws each whisker as a stem with an end cap. Any other value draws
        /// the whisker as a rectangle 2/5 of BoxWid wide instead.
        /// </summary>
        public int whiskerOpt = 0;  // 0 = end of whiskers are straight left-right lines; 1 = V shaped ends
        /// <summary>
        /// When true, DrawBoxWhskr puts the values on X and BoxPos on Y for the whiskers and the
        /// middle line.
        /// </summary>
        public bool BoxWhisker_Horizontal = false;
        /// <summary>
        /// Copied by Set_Properties only when isOpt is true; nothing else in this class reads it.
        /// </summary>
        public bool isBcTSData = false;
        /// <summary>
        /// Gap limit in hours for CheckInterval, compared against X steps multiplied by 24. 0 turns
        /// the check off.
        /// </summary>
        public double Interval = 0;

        /// <summary>
        /// Untyped layer handle; see m_layer for how Draw uses it.
        /// </summary>
        public object layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        /// <summary>
        /// Setting this replaces only the reference. It does not rebuild the axes or re-register
        /// the series with the new chart.
        /// </summary>
        public EFDCChart Parent
        {
            get { return this.m_parent; }
            set { this.m_parent = value; }
        }



        // for Contour
        public EE_TSContour Contour
        {
            get { return this.m_contour; }
            set { this.m_contour = value; }
        }

        /// <summary>
        /// XQuantity - the EFDC parameter of the X axis quantities.
        /// </summary>
        public EVRALIX.EFDC.Parameter.Parameter XQuantity
        {
            get { return xQuantity; }
            // The field is stored before the axis check, so a quantity set while XAxis is null is
            // kept but never reaches the axis. Assign axes first when the unit setup matters.
            set
            {
                // UnitSystem is always copied from the quantity. The two unit slots (0 and 1) are
                // copied only for quantities that IsParamUnit accepts, and an empty axis slot is
                // first filled with a UnitDimensionless so GetUnits has an object to load into.
                xQuantity = value;
                if (xQuantity != null && XAxis != null)
                {
                    XAxis.UnitSystem = xQuantity.UnitSystem;
                    if (IsParamUnit(value) && XAxis.Units != null && xQuantity.Units!=null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            if (XAxis.Units[i] == null) XAxis.Units[i] = new UnitDimensionless();
                            if (xQuantity.Units[i] != null)
                                XAxis.Units[i].GetUnits(xQuantity.Units[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New axes are built only when the source has both an axis and a Parent. After that the
        /// style is copied, then the axis settings, then the points, then the title, layer and
        /// Interval. Role and StationName are not carried over by this method.
        /// </summary>
        public static EFDCSeries CloneSeries(EFDCSeries inseries)
        {
            EFDCSeries retSeries = new EFDCSeries();
            if (inseries.XAxis != null && inseries.Parent != null)
                retSeries.XAxis = new ChartAxis((EVRALIXChart)inseries.Parent, inseries.XAxis.Type, inseries.XAxis.Visible, inseries.XAxis.Title.Text, inseries.XAxis.Units);
            if (inseries.YAxis != null && inseries.Parent != null)
                retSeries.YAxis = new ChartAxis((EVRALIXChart)inseries.Parent, inseries.YAxis.Type, inseries.YAxis.Visible, inseries.YAxis.Title.Text, inseries.YAxis.Units);
            retSeries.Parent = inseries.Parent;
            // Uses the defaults isOpt=true and updateText=false, so CellIdx, LayerIdx and
            // isBcTSData come across here and the title is set separately below.
            retSeries.Set_Properties(inseries);
            if (retSeries.XAxis != null && inseries.XAxis != null) retSeries.XAxis.SetValues(inseries.XAxis);
            if (retSeries.YAxis != null && inseries.YAxis != null) retSeries.YAxis.SetValues(inseries.YAxis);
            // Clears first so the clone ends up holding exactly the source's points, then
            // recomputes its min/max from them.
            retSeries.Points.Clear();
            retSeries.Points.AddRange(new List<DataPoint>(inseries.Points));
            retSeries.UpdateMinMax();
            retSeries.Title = inseries.Title;
            retSeries.layer = inseries.layer;
            retSeries.Interval = inseries.Interval;
            return retSeries;
        }
        /// <summary>
        /// Clones every series in list order, each through CloneSeries; an empty input gives an
        /// empty list.
        /// </summary>
        public static List<EFDCSeries> CopySeries(List<EFDCSeries> listseries)
        {
            List<EFDCSeries> retSeries = new List<EFDCSeries>();
            foreach (EFDCSeries s in listseries)
            {
                retSeries.Add(CloneSeries(s));
            }
            return retSeries;
        }
        /// <summary>
        /// Returns false only for the four wind X-velocity IDs listed, which makes the
        /// XQuantity/YQuantity setters skip the unit slot copy for them; every other ID returns
        /// true.
        /// </summary>
        private bool IsParamUnit(EFDC.Parameter.Parameter par)
        {
            switch (par.ID)
            {
                case Parameters.WIND_VEL_X:
                case Parameters.HIS_WIND_VEL_X:
                case Parameters.H2O_WIND_VEL_X:
                case Parameters.WQ_WIND_VEL_X:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// YQuantity - the EFDC parameter of the Y axis quantities.
        /// </summary>
        public EVRALIX.EFDC.Parameter.Parameter YQuantity
        {
            get { return yQuantity; }
            // Same flow as XQuantity: the field is always stored, UnitSystem is copied when YAxis
            // exists, and the two unit slots are copied only when IsParamUnit accepts the
            // quantity.
            set
            {
                yQuantity = value;
                if (yQuantity != null && YAxis != null)
                {
                    YAxis.UnitSystem = yQuantity.UnitSystem;
                    if (IsParamUnit(value) && YAxis.Units != null && yQuantity.Units != null)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            if (YAxis.Units[i] == null) YAxis.Units[i] = new UnitDimensionless();
                            if (yQuantity.Units[i] != null)
                                YAxis.Units[i].GetUnits(yQuantity.Units[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaves m_parent null, so Draw skips drawing until Parent is assigned.
        /// </summary>
        public EFDCSeries() {}

        /// <summary>
        /// Passes the chart to the base series and also keeps it typed as EFDCChart for
        /// ScreenCoords and the axis lookups.
        /// </summary>
        public EFDCSeries(EFDCChart parent) :base(parent)
        {
            m_parent = parent;
        }

        //20121102: added for color contour plot
        public void Set_Properties(EFDCSeries tseries, bool isOpt = true, bool updateText=false)
        {
            // The title is taken only when updateText is true, which is why CloneSeries sets Title
            // itself.
            if(updateText)
                this.m_title = tseries.Title;
            this.m_showline = tseries.ShowLine;
            this.m_line = (Pen)tseries.LineStyle.Clone();   // not Pen.Brush: Mono's getter wraps the pen's own brush, which its finalizer then frees

            // A fresh SymbolObject is created and its style, fill, outline and size are copied in,
            // so this series does not share a symbol object with tseries.
            this.m_symbol = new SymbolObject(SymbolStyle.XCross, Color.Yellow);
            this.m_symbol.Style = tseries.Symbol.Style;
            this.m_symbol.FillColor = tseries.Symbol.FillColor;
            this.m_symbol.Outline = tseries.Symbol.Outline;
            this.m_symbol.Size = tseries.Symbol.Size;

            this.m_showsymbol = tseries.ShowSymbol;
            this.m_isskipsymb = tseries.IsSkipSymb;
            this.m_nSkipPoints = tseries.SkipPoints;

            m_xtype = tseries.XDockType;
            m_ytype = tseries.YDockType;
            m_visible = tseries.Visible;
            m_isupdatetoaxis = tseries.IsUpdatetoAxis;
            whiskerOpt = tseries.whiskerOpt;
            BoxWhisker_Horizontal = tseries.BoxWhisker_Horizontal;
            m_showBar = tseries.ShowBar;

            // With isOpt false only the look is copied, and this series keeps its own cell, layer
            // and boundary-condition flag.
            if (isOpt)
            {
                this.CellIdx = tseries.CellIdx;
                this.LayerIdx = tseries.LayerIdx;
                this.isBcTSData = tseries.isBcTSData;
            }
            // The box-plot, transform and correlation flags chosen by Draw, and the file path and
            // legend flag, are copied whatever isOpt is.
            this.isBoxW2 = tseries.isBoxW2;
            this.isBoxW = tseries.isBoxW;
            this.m_invalidflag = tseries.InvalidFlag;
            this.bTranform = tseries.bTranform;
            this.isCorrelation = tseries.isCorrelation;
            this.FilePath = tseries.FilePath;
            this.m_showlegend = tseries.m_showlegend;
            // Assigns the backing fields directly, so the axes' units are not touched here.
            this.xQuantity = tseries.XQuantity;
            this.yQuantity = tseries.YQuantity;
        }

        // for Pass 2
        private void AddPoint(DataPoint p, Graphics g, ChartAxis xaxis, ChartAxis yaxis, ref List<PointF> pts)
        {
            // A point is kept unless both X and Y equal InvalidFlag or either is NaN. A
            // (InvalidFlag, InvalidFlag) break marker from CheckInterval therefore goes to the
            // else branch, which draws and empties the pending run.
            if (((p.Y != InvalidFlag) || (p.X != InvalidFlag)) && (!Double.IsNaN(p.X) && !Double.IsNaN(p.Y)))
            {
                double px = (p.X);
                double py = (p.Y);
                pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(px, py)));
            }
            else
                DrawSeriesLine(ref pts, g);
        }
        // for Pass 2
        private void DrawSeriesLine(ref List<PointF> pts, Graphics g)
        {
            // Joins consecutive screen points into a polyline. A run of one point draws no line,
            // but it can still get a symbol below.
            if (ShowLine && pts.Count > 1)
            {
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    g.DrawLine(LineStyle, pts[i].X, pts[i].Y, pts[i + 1].X, pts[i + 1].Y);
                }
            }

            if (ShowSymbol && pts.Count > 0)
            {   
                DrawSymb(pts, g);
            }
            // The caller's list is replaced through ref, so the next run starts empty and the
            // points already drawn are not drawn again.
            pts = new List<PointF>();
        }
        /// <summary>
        /// Draws symbols at every candidate index, thinned by SkipPoints and by screen spacing.
        /// With SkipPoints 2 the candidates are 0, 3, 6, 9 and so on.
        /// </summary>
        private void DrawSymb(List<PointF> pts, Graphics g)
        {
            // del1/del2 are distances from the last symbol actually drawn (prevx/prevy), not from
            // the previous candidate.
            float del1 = 0, del2 = 0;
            float prevx = 0, prevy = 0;
            if (ShowSymbol)
            {
                int idx = 0, pdx = 0;
                for (int i = 0; i < pts.Count; i++)
                {
                    // idx is the next candidate index. Once idx reaches the last index, every
                    // later i passes this test as well.
                    if ((i == idx && idx < pts.Count) || (idx == pts.Count - 1))
                    {
                        if (i > 0)
                        {
                            //must only plot dots when the distances between two points are more than markersize
                            del1 = Math.Abs(pts[i].X - prevx);
                            del2 = Math.Abs(pts[i].Y - prevy);
                        }
                        // The first and last points are always marked. Any other candidate is
                        // marked only if it lies at least half the symbol size from the last drawn
                        // one in X or in Y; with Size 8 that is 4 pixels.
                        if (i == 0 || i == pts.Count - 1 || del1 >= Symbol.Size / 2f || del2 >= Symbol.Size / 2f)
                        {
                            Symbol.DrawGDI(g, pts[i].X, pts[i].Y);
                            pdx++;
                            prevx = pts[i].X;
                            prevy = pts[i].Y;
                        }
                        // SkipPoints counts against the series' Points, not against pts. When
                        // skipping is on and in range, the next candidate is i+1+SkipPoints;
                        // otherwise it is i+1.
                        if (IsSkipSymb && SkipPoints > 0 && SkipPoints <= Points.Count)
                            idx = (i + 1) + SkipPoints;
                        else
                            idx = i + 1;
                    }
                }
            }
        }
        // Pass 1 for Box and Whisker
        public void DrawBWSeries(Graphics g, ChartAxis xaxis, ChartAxis yaxis, bool bHorizontal = false)
        {
            // Returns at once for an empty series. Only the 3-value and 5-value point layouts draw
            // anything; other layouts leave the method without drawing.
            PointF[] px = new PointF[2];
            DataPoint dpc;
            List<PointF> pts = new List<PointF>();
            int npts = m_points.Count;
            List<PointF> pm = new List<PointF>();
            // 3-value layout: Values[1] to Values[2] is drawn as a vertical bar at X, and
            // Values[0] is marked with a symbol.
            if (npts > 0 && m_points[0].Values.Length == 3)// box-wiskers and skip the outliers
            {
                for (int i = 0; i < npts; i++)
                {
                    // A point is drawn only when its own X and Y fall inside both axis ranges;
                    // there is no partial clipping here.
                    if (Utilities.IsBetween(m_points[i].X, xaxis.MinVal, xaxis.MaxVal) &&
                        Utilities.IsBetween(m_points[i].Y, yaxis.MinVal, yaxis.MaxVal))
                    {
                        //min value
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[1]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        //max value
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[2]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                        //midvalue
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[0]);
                        pm.Add(m_parent.ScreenCoords(xaxis, yaxis, dpc));
                    }
                }
                // ShowSymbol is forced on so DrawSymb marks the middle values. The flag stays true
                // on the series after this call.
                m_showsymbol = true;
                DrawSymb(pm, g);
                return;
            }
            // 5-value layout, by index use: stems from Values[1] to [3] and from [4] to [2], caps
            // at [1] and [2], a box from [3] to [4], and a full-width line at [0].
            if (npts > 0 && m_points[0].Values.Length == 5)// box-wiskers and skip the outliers
            {
                // range is half the X step between the first two points, so this layout reads
                // m_points[1]. With X 0 and 10, range is 5, the caps span ±1 and the box spans
                // ±2.5.
                float range = (float)((m_points[1].X - m_points[0].X) / 2);
                RectangleF wr;//wave boxes                
                List<RectangleF> wrs = new List<RectangleF>();//wave boxes    
                for (int i = 0; i < npts; i++)
                {
                    if (Utilities.IsBetween(m_points[i].X, xaxis.MinVal, xaxis.MaxVal) &&
                        Utilities.IsBetween(m_points[i].Y, yaxis.MinVal, yaxis.MaxVal))
                    {
                        //Draw a vertical line cross the wbox                        
                        //X: position, Values: min, bottom, middle, top, max 
                        //min to bottom
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[1]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[3]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                        //max to top
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[4]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X, m_points[i].Values[2]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                        //lower end
                        dpc = new DataPoint(m_points[i].X - range / 5, m_points[i].Values[1]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X + range / 5, m_points[i].Values[1]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                        //upper end
                        dpc = new DataPoint(m_points[i].X - range / 5, m_points[i].Values[2]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X + range / 5, m_points[i].Values[2]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                        //figure out the end position from the mid-pt
                        dpc = new DataPoint(m_points[i].X - range / 2, m_points[i].Values[4]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X + range / 2, m_points[i].Values[3]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        // The box corner is the Values[4] point on the left edge, taken as the
                        // top-left corner. Width and height are truncated to whole pixels.
                        wr = new RectangleF(px[0], new Size((int)Math.Abs(px[1].X - px[0].X), (int)Math.Abs(px[1].Y - px[0].Y)));
                        wrs.Add(wr);
                        // Line across the full box width at Values[0].
                        dpc = new DataPoint(m_points[i].X - range / 2, m_points[i].Values[0]);
                        px[0] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(m_points[i].X + range / 2, m_points[i].Values[0]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        g.DrawLine(LineStyle, px[0].X, px[0].Y, px[1].X, px[1].Y);
                    }
                }
                // All boxes go out in one DrawRectangles call after the loop; the lines were
                // already drawn per point inside it.
                if (wrs.Count > 0)
                    g.DrawRectangles(LineStyle, wrs.ToArray());                
            }
        }

        // Pass 2 for Box and Whisker's boxes
        public void DrawBoxWhskr(Graphics g, RectangleF r, ChartAxis xaxis, ChartAxis yaxis, bool bHorizontal = false)
        {
            StringWriter sw = new StringWriter();
            List<RectangleF> wrs = new List<RectangleF>();
            wrs.Clear();
            RectangleF wr = new RectangleF();
            PointF[] px = new PointF[4];
            DataPoint dpc;
            List<PointF> pts = new List<PointF>();
            int npts = 0;
            int i = 0, j = 0;
            double del = 0;
            float dh = 0;
            // Returns when BoxPos is null. BoxWid and BoxRes must then have at least BoxPos.Length
            // rows.
            if (BoxPos == null) return;
            npts = BoxPos.Length;

            for (i = 0; i < npts; i++)
            {
                // A box is drawn only when its position lies in the X range and at least one of
                // its ends ([i,0] or [i,4]) lies in the Y range.
                if ((BoxPos[i] >= xaxis.MinVal) && (BoxPos[i] <= xaxis.MaxVal))
                {
                    // Each j pairs BoxRes[i,j] with BoxRes[i,j+1]. Only j=0 (lower whisker) and
                    // j=3 (upper whisker) draw anything in this loop.
                    if ((Utilities.IsBetween(BoxRes[i, 0], yaxis.MinVal, yaxis.MaxVal)) || (Utilities.IsBetween(BoxRes[i, 4], yaxis.MinVal, yaxis.MaxVal)))
                    {
                        for (j = 0; j < 4; j++)
                        {
                            if ((BoxRes[i, j] != InvalidFlag) && (!Double.IsNaN(BoxPos[i]) && !Double.IsNaN(BoxRes[i, j])))
                            {
                                // Whisker half-width is 0 for the stem in mode 0 and BoxWid/5
                                // otherwise. The middle pairs use BoxWid/2.
                                if (j == 0 || j == 3)
                                {
                                    del = whiskerOpt == 0 ? 0 : BoxWid[i] / 5;
                                }
                                else
                                {
                                    del = BoxWid[i] / 2;
                                }
                                // In horizontal mode the values go on X and the box position on Y,
                                // for both ends of the pair.
                                if (BoxWhisker_Horizontal)
                                {
                                    dpc = new DataPoint(BoxRes[i, j], BoxPos[i] - del);
                                    px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                    dpc = new DataPoint(BoxRes[i, j + 1], BoxPos[i] + del);
                                    px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                }
                                else
                                {
                                    dpc = new DataPoint(BoxPos[i] - del, BoxRes[i, j]);
                                    px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                    dpc = new DataPoint(BoxPos[i] + del, BoxRes[i, j + 1]);
                                    px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                }
                                // Mode 0 draws the stem between the two whisker values, then
                                // recomputes the corners at ±BoxWid/5 to draw the cap.
                                if (whiskerOpt == 0)
                                {
                                    if (j == 0 || j == 3)
                                    {
                                        g.DrawLine(LineStyle, px[1].X, px[1].Y, px[3].X, px[3].Y);
                                        if (!BoxWhisker_Horizontal)
                                        {
                                            dpc = new DataPoint(BoxPos[i] - BoxWid[i] / 5, BoxRes[i, j]);
                                            px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                            dpc = new DataPoint(BoxPos[i] + BoxWid[i] / 5, BoxRes[i, j + 1]);
                                            px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);

                                        }
                                        else
                                        {
                                            dpc = new DataPoint(BoxRes[i, j], BoxPos[i] - BoxWid[i] / 5);
                                            px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                            dpc = new DataPoint(BoxRes[i, j + 1], BoxPos[i] + BoxWid[i] / 5);
                                            px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                        }
                                        // j=0 draws its cap at the y of BoxRes[i,0] and j=3 at the
                                        // y of BoxRes[i,4], so each cap sits on the outer end of
                                        // its whisker.
                                        if (j == 0) g.DrawLine(LineStyle, px[1].X, px[1].Y, px[3].X, px[1].Y);
                                        if (j == 3) g.DrawLine(LineStyle, px[1].X, px[3].Y, px[3].X, px[3].Y);
                                        continue;//only draw end lines
                                    }
                                }


                                //X,Y:minVx,minVy,Width,Height 
                                if (j == 0 || j == 3)
                                {
                                    // Screen Y grows downward, so the lower value has the larger
                                    // Y. Moving px[1] up by the height gives the top-left corner:
                                    // values at Y 300 and 200 give dh 100 and a top of 200.
                                    dh = (float)Math.Abs(px[3].Y - px[1].Y);
                                    px[1].Y = px[1].Y - dh;//upward
                                    wr = new RectangleF(px[1], new Size((int)Math.Abs(px[3].X - px[1].X), (int)dh));
                                    wrs.Add(wr);
                                }
                            }
                        }

                        // The box from BoxRes[i,1] to BoxRes[i,3] is always built from the
                        // vertical layout, with the same move-up-by-height step as the whiskers.
                        dpc = new DataPoint(BoxPos[i] - BoxWid[i] / 2, BoxRes[i, 1]);
                        px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dpc = new DataPoint(BoxPos[i] + BoxWid[i] / 2, BoxRes[i, 3]);
                        px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                        dh = (float)Math.Abs(px[3].Y - px[1].Y);
                        px[1].Y = px[1].Y - dh;//upward
                        wr = new RectangleF(px[1], new Size((int)Math.Abs(px[3].X - px[1].X), (int)dh));
                        wrs.Add(wr);

                        // The middle line at BoxRes[i,2] spans the full box width and is skipped
                        // when that value is InvalidFlag or NaN.
                        if (BoxRes[i, 2] != InvalidFlag && (!Double.IsNaN(BoxPos[i]) && !Double.IsNaN(BoxRes[i, 2])))// draw the mid pt
                        {
                            del = BoxWid[i] / 2;
                            if (BoxWhisker_Horizontal)
                            {
                                dpc = new DataPoint(BoxRes[i, 2], BoxPos[i] - del);
                                px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                dpc = new DataPoint(BoxRes[i, 2], BoxPos[i] + del);
                                px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                g.DrawLine(LineStyle, px[1].X, px[1].Y, px[3].X, px[3].Y);
                            }
                            else
                            {
                                dpc = new DataPoint(BoxPos[i] - del, BoxRes[i, 2]);
                                px[1] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                dpc = new DataPoint(BoxPos[i] + del, BoxRes[i, 2]);
                                px[3] = m_parent.ScreenCoords(xaxis, yaxis, dpc);
                                g.DrawLine(LineStyle, px[1].X, px[1].Y, px[3].X, px[3].Y);
                            }
                        }
                    }
                }
            }
            // Box and whisker rectangles for all boxes go out in one call at the end.
            if (wrs.Count > 0) g.DrawRectangles(LineStyle, wrs.ToArray());
        }

        /// <summary>
        /// When Interval (hours) is nonzero, each gap wider than Interval is followed by an
        /// (InvalidFlag, InvalidFlag) break marker, e.g. X 0,1,5 (days) with Interval 48 gives
        /// [P0, P1, break, P2].
        /// </summary>
        private List<DataPoint> CheckInterval()
        {
            // With Interval 0 no copy is made and no markers are added.
            if (Interval != 0)
            {
                List<DataPoint> chkInterval = new List<DataPoint>();
                int i = 0;
                int j = i + 1;
                while (i < Points.Count - 1)
                {
                    // The step in hours, rounded to 3 decimals as the dialog's gap list shows it,
                    // so float noise in X steps does not make equal steps look wider than Interval.
                    double Int = System.Math.Round((Points[j].X - Points[i].X) * 24, 3);
                    // Each point is added before its gap test, so a break marker always sits
                    // between the two points it separates.
                    chkInterval.Add(Points[i]);
                    // A marker is added only when the step is strictly greater than Interval. With
                    // Interval 24, a one-day step (24 h) gives no break and a 1.5-day step (36 h)
                    // gives one.
                    if (Interval - Int < 0)
                    {
                        chkInterval.Add(new DataPoint(InvalidFlag, InvalidFlag));
                    }
                    i += 1; j += 1;
                }
                // The loop stops one short, so the last point is appended here. One point gives a
                // one-item list and no points give an empty list.
                if (Points.Count > 0) chkInterval.Add(Points[Points.Count - 1]);
                return chkInterval;
            }
            else
            {
                // Returns the series' own Points list, so writing into the result in Draw writes
                // into the series.
                return Points;
            }
        }

        /// <summary>
        /// Any exception thrown while drawing is caught at the end and shown as a message box, so
        /// one failing series does not stop the rest of the chart painting.
        /// </summary>
        public override void Draw(Graphics g, RectangleF r)
        {
            try
            {
                // Null when the layer is not an EFDC_Layer, which turns off the WQ_D01 special
                // case below.
                EFDC_Layer lay = m_layer is EFDC_Layer ? (EFDC_Layer)m_layer : null;

                List<DataPoint> chkIntPts = CheckInterval();
                // Nothing is drawn for an empty series or one with no parent chart.
                if (chkIntPts.Count > 0 && m_parent != null)
                {
                    ChartAxis xaxis;
                    ChartAxis yaxis;
                    #region DefXAxis
                    if (XDockType == DockStyle.Bottom)
                    {
                        xaxis = m_parent.BottomAxis;
                    }
                    else
                    {
                        xaxis = m_parent.TopAxis;
                    }
                    #endregion

                    #region DefYAxis
                    if (YDockType == DockStyle.Left)
                    {
                        yaxis = m_parent.LeftAxis;
                    }
                    else
                    {
                        yaxis = m_parent.RightAxis;
                    }
                    #endregion
                    // Hands the plot area less each axis's size to the base series before any
                    // screen conversion.
                    SetBounds(r.Left - m_parent.LeftAxis.Width, r.Bottom - m_parent.BottomAxis.Height, r.Right - m_parent.RightAxis.Width, r.Top - m_parent.TopAxis.Height);
                    List<PointF> pts = new List<PointF>();
                    List<DataPoint> insects;
                    int i = 0, j = 0, k = 0, l = 0;
                    double x1 = 0, y1 = 0;
                    double[] segX = null, segY = null;
                    #region Plot Data
                    List<DataPoint> wholeIntPts = new List<DataPoint>();
                    // isBoxW2 uses the raw points' Values layout and needs more than a rank-2
                    // first point. isBoxW uses the BoxPos/BoxRes arrays. Only when both are off
                    // does the bar, line or symbol code run.
                    if (chkIntPts[0].Rank > 2 && isBoxW2)
                    {
                        DrawBWSeries(g, xaxis, yaxis);
                    }
                    else if (isBoxW)
                    {
                        DrawBoxWhskr(g, r, xaxis, yaxis);
                    }
                    else
                    {
                        #region ShowBar
                        // Without ShowBar the series is a line (with optional symbols) or symbols
                        // only; with ShowBar it draws filled bars.
                        if (!ShowBar)
                        {
                            #region ShowLine
                            if (ShowLine)
                            {
                                // A correlation series draws the line from the axes' (min, min)
                                // corner to their (max, max) corner in place of its first two
                                // points.
                                if (isCorrelation)
                                {
                                    chkIntPts[0] = new DataPoint(xaxis.MinVal, yaxis.MinVal);
                                    chkIntPts[1] = new DataPoint(xaxis.MaxVal, yaxis.MaxVal);
                                }
                                // isnoClip selects the general clipping loop below. The one-point
                                // and two-valid-point cases switch it off and fill pts themselves.
                                // oldlimit records whether the previous point was inside the plot
                                // box.
                                bool isnoClip = true, oldlimit = true;
                                //20130628
                                if (chkIntPts.Count == 1)// when only one more point left or existed. Coz X may equal A and B is defaultvalue = 0;
                                {
                                    // A lone point is added only when it is inside both ranges. It
                                    // stays as the single item in pts, and the final drawing step
                                    // needs at least two.
                                    k = 0;
                                    if (Utilities.IsBetween(chkIntPts[k].X, xaxis.MinVal, xaxis.MaxVal) &&
                                        Utilities.IsBetween(chkIntPts[k].Y, yaxis.MinVal, yaxis.MaxVal))
                                    {
                                        pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(chkIntPts[k].X, chkIntPts[k].Y)));
                                    }
                                    isnoClip = false;
                                }
                                else if (chkIntPts.Count == 2)
                                {
                                    // Counts the points whose Y is not InvalidFlag. Only the case
                                    // where both are valid draws a clipped segment.
                                    int cntNanPt = 0;
                                    k = 0;
                                    for (int n = 0; n < chkIntPts.Count; n++)//when selected a points and near the edge
                                    {
                                        if (chkIntPts[n].Y != InvalidFlag) { cntNanPt++; k = 1; }
                                    }
                                    if (cntNanPt == 2)
                                    {
                                        isnoClip = false;
                                        // Water quality D01 on a chart of type 1 draws a
                                        // horizontal line at the first point's Y across the whole
                                        // X range instead of the stored segment.
                                        bool chkTrbChart = lay != null && lay.Parameter != null &&
                                                                                     (lay.Parameter.ID == Parameters.WQ_D01 || lay.Parameter.ID == Parameters.HIS_WQ_D01)
                                                                                     && m_parent != null && m_parent.ChartType == 1;
                                        if (chkTrbChart)
                                        {
                                            insects = new List<DataPoint>();
                                            insects.Add(new DataPoint(xaxis.MinVal, chkIntPts[0].Y));
                                            insects.Add(new DataPoint(xaxis.MaxVal, chkIntPts[0].Y));
                                        }
                                        else
                                        {
                                            insects = m_points;
                                        }
                                        // ClipLineSegment trims segment 0–1 to the axis box and
                                        // returns its ends in segX/segY. If it fails, the two
                                        // unclipped endpoints are used as they are.
                                        if (Geometry.ClipLineSegment(insects.ToArray(), 0, 1,
                                            xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                            ref segX, ref segY))
                                        {
                                            if ((segY[0] != InvalidFlag || segY[1] != InvalidFlag) && (!Double.IsNaN(segY[0]) && !Double.IsNaN(segY[1])))
                                            {
                                                // When clipping gives both ends the same coordinate
                                                // below the axis minimum, the second end is moved to
                                                // the axis maximum so the line still has length.
                                                segX[1] = (segX[1] == segX[0] && segX[0] < xaxis.MinVal) ? xaxis.MaxVal : segX[1];// fix the ChkLine cannot draw line
                                                segY[1] = (segY[1] == segY[0] && segY[0] < yaxis.MinVal) ? yaxis.MaxVal : segY[1];
                                                pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(segX[0], segY[0])));
                                                pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(segX[1], segY[1])));
                                            }
                                        }
                                        else
                                        {
                                            pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(insects[0].X, insects[0].Y)));
                                            pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(insects[1].X, insects[1].Y)));
                                        }
                                    }
                                    else if (cntNanPt == 1)
                                    {
                                        if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(chkIntPts[k].X, chkIntPts[k].Y))); }
                                    }
                                }
                                // General case: walks the points in order and starts a new run at
                                // each break marker or each exit from the box. On each crossing it
                                // adds the boundary point from Geometry.ClipLine on the segment
                                // formed by the previous and current indices.
                                if (isnoClip)
                                {
                                    oldlimit = true;
                                    for (l = 0; l < chkIntPts.Count; l++)
                                    {
                                        // A break marker flushes the current run, so the line is
                                        // not drawn across the gap.
                                        if (chkIntPts[l].X == InvalidFlag || chkIntPts[l].Y == InvalidFlag)
                                        {
                                            DrawSeriesLine(ref pts, g);
                                        }
                                        else if (chkIntPts[l].X >= xaxis.MinVal && chkIntPts[l].X <= xaxis.MaxVal)
                                        {
                                            if (chkIntPts[l].Y >= yaxis.MinVal && chkIntPts[l].Y <= yaxis.MaxVal)//range betw min and max
                                            {
                                                // Re-entering the box: the boundary crossing is
                                                // added before the point itself, so the line starts
                                                // at the edge rather than at the first point inside.
                                                if (!oldlimit && l > 0)//chk cutoff when prev point outside
                                                {
                                                    j = l - 1;//previous point index
                                                    i = l;//current point index
                                                    if (chkIntPts[j].Y != InvalidFlag && chkIntPts[l].Y != InvalidFlag)
                                                    {
                                                        if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                        xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                        ref x1, ref y1, false))
                                                        {
                                                            if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }
                                                        }
                                                    }
                                                }
                                                // The in-range point goes through AddPoint, which
                                                // still flushes on NaN values.
                                                oldlimit = true;
                                                AddPoint(chkIntPts[l], g, xaxis, yaxis, ref pts);
                                            }
                                            else if (chkIntPts.Count > 1)// limits y
                                            {
                                                // Leaving through the top or bottom: the exit
                                                // crossing is added only if the previous point was
                                                // inside, then the run is drawn and closed.
                                                if (oldlimit)
                                                {
                                                    j = l - 1;//previous point index
                                                    i = l;//current point index
                                                    if (j < 0) { j = 0; i = 1; }
                                                    if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                        xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                        ref x1, ref y1, false))
                                                    {
                                                        if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }
                                                    }
                                                }
                                                DrawSeriesLine(ref pts, g);
                                                oldlimit = false;
                                            }
                                        }
                                        else//line cutoff x axis
                                        {
                                            // Leaving through the left or right: the crossing is
                                            // added only on the first point outside. For the very
                                            // first point (j<0) the segment 0–1 is used.
                                            if (oldlimit)
                                            {
                                                j = l - 1;//previous point index
                                                i = l;//current point index
                                                if (j < 0)
                                                {
                                                    j = 0; i = 1;
                                                }//clip first point 
                                                if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                        xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                        ref x1, ref y1, false))
                                                {
                                                    // When clipping the first segment returns the first
                                                    // point's X, the second point's X is used instead.
                                                    if (i == 1 && x1 == m_points[j].X) x1 = m_points[i].X;
                                                    if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }
                                                }
                                            }
                                            else if (chkIntPts.Count == 2)
                                            {
                                                if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                    xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                    ref x1, ref y1, false))
                                                {
                                                    if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }
                                                    DrawSeriesLine(ref pts, g);
                                                }
                                            }
                                            else if (chkIntPts[l].X > xaxis.MaxVal)
                                            {
                                                // The first point past the right edge adds its
                                                // crossing, draws the run and stops the walk, so no
                                                // later points are drawn.
                                                j = l - 1;//previous point index
                                                i = l;//current point index
                                                if (j < 0) { j = 0; i = 1; }
                                                if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                        xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                        ref x1, ref y1, false))
                                                {
                                                    if (i == 1 && x1 == m_points[j].X) x1 = m_points[i].X;
                                                    if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }

                                                    //close the graph begining at xmax; when should be xmin
                                                    if (Math.Abs(x1 - xaxis.MinVal) < Math.Abs(x1 - xaxis.MaxVal))
                                                    {
                                                        // When that crossing lies nearer the left edge than
                                                        // the right, the segment is clipped once more and
                                                        // that point is appended too.
                                                        if (Geometry.ClipLine(m_points.ToArray(), i, j,
                                                            xaxis.MinVal, yaxis.MinVal, xaxis.MaxVal, yaxis.MaxVal,
                                                            ref x1, ref y1, false))
                                                        {
                                                            if (y1 != InvalidFlag || y1 != InvalidFlag) { if (!Double.IsNaN(x1) && !Double.IsNaN(y1)) pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(x1, y1))); }
                                                        }
                                                    }
                                                }
                                                DrawSeriesLine(ref pts, g);
                                                break;// out of list
                                            }
                                            // Marks the previous point as outside for the re-entry
                                            // test of the next in-range point.
                                            oldlimit = false;
                                        }
                                    }
                                }
                                // Draws whatever run is left after the walk. One leftover point is
                                // not drawn here.
                                if (pts.Count > 1)
                                {
                                    //line
                                    for (int m = 0; m < (pts.Count - 1); m++)
                                    {
                                        g.DrawLine(LineStyle, pts[m].X, pts[m].Y, pts[m + 1].X, pts[m + 1].Y);
                                    }
                                    if (ShowSymbol)
                                    {
                                        DrawSymb(pts, g);
                                    }
                                }
                            }
                            #endregion ShowLine
                            else
                            {
                                #region ShowSymbol
                                // Symbols only: every in-range point that is not InvalidFlag or
                                // NaN is collected into one list, and DrawSymb then thins it by
                                // skip and spacing.
                                if (ShowSymbol)
                                {
                                    l = 0;
                                    k = 0;
                                    for (i = 0; i < chkIntPts.Count; i++)
                                    {
                                        if (chkIntPts[i].X >= xaxis.MinVal && chkIntPts[i].X <= xaxis.MaxVal &&//in xrange
                                            chkIntPts[i].Y >= yaxis.MinVal && chkIntPts[i].Y <= yaxis.MaxVal &&//in yrange
                                            chkIntPts[i].Y != InvalidFlag && (!Double.IsNaN(chkIntPts[i].X) && !Double.IsNaN(chkIntPts[i].Y)))
                                        {
                                            pts.Add(m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(chkIntPts[i].X, chkIntPts[i].Y)));
                                        }
                                    }
                                    DrawSymb(pts, g);                                
                                } // ShowSymbol
                                #endregion
                            }
                        }
                        #endregion //ShowBar
                        else
                        {
                            #region ShowBar
                            // Bars: one rectangle per kept point, from its Y down to the axis
                            // minimum, filled with the line colour.
                            List<RectangleF> wrs = new List<RectangleF>();
                            RectangleF wr;
                            PointF px1, px2;
                            wrs.Clear();
                            l = 0;
                            k = 0;
                            // dpc.Rank must > 0 when ShowBar. for AC3D output ex. wqtox
                            // use chkIntPts when select layer data contour
                            for (i = 0; i < chkIntPts.Count; i++)
                            {
                                // Uses the same in-range and validity test as the symbol branch; l
                                // counts only the points that pass it.
                                if (chkIntPts[i].X >= xaxis.MinVal && chkIntPts[i].X <= xaxis.MaxVal &&//in xrange
                                    chkIntPts[i].Y >= yaxis.MinVal && chkIntPts[i].Y <= yaxis.MaxVal &&//in yrange
                                    chkIntPts[i].Y != InvalidFlag && (!Double.IsNaN(chkIntPts[i].X) && !Double.IsNaN(chkIntPts[i].Y)))
                                {
                                    // k is the next l to keep, which applies the skip setting to
                                    // in-range points. SkipPoints 2 keeps the 0th, 3rd, 6th and so
                                    // on.
                                    if (l == k && l < chkIntPts.Count)
                                    {
                                        wholeIntPts.Add(chkIntPts[i]);
                                        if (IsSkipSymb && SkipPoints > 0 && SkipPoints <= chkIntPts.Count)
                                            k = (l + 1) + SkipPoints;
                                        else
                                            k = l + 1;
                                    }
                                    l++;
                                }
                            }
                            // Starting width is the kept span divided by the count. X 0, 1, 2, 3
                            // gives 3/4 = 0.75, and with adjacent gaps of 1 the width stays 0.75.
                            double wdSum = (wholeIntPts[wholeIntPts.Count - 1].X - wholeIntPts[0].X) / wholeIntPts.Count;
                            double wd = wdSum;
                            // The width becomes the smallest adjacent X gap if that is smaller, so
                            // neighbouring bars do not overlap.
                            for (i = 0; i < wholeIntPts.Count; i++)
                            {
                                if (i < wholeIntPts.Count - 1)
                                {
                                    wd = Math.Min((wholeIntPts[i + 1].X - wholeIntPts[i].X), wd);// use the closest distance, may not be the equal interval
                                }
                            }
                            for (i = 0; i < wholeIntPts.Count; i++)// Histo only
                            {
                                // Each bar spans ±wd/3 around its X; with wd 0.75 that is 0.5
                                // wide. Its top-left corner is the value point and its height
                                // reaches down to the axis minimum.
                                px1 = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(wholeIntPts[i].X - wd / 3, wholeIntPts[i].Y));
                                px2 = m_parent.ScreenCoords(xaxis, yaxis, new DataPoint(wholeIntPts[i].X + wd / 3, yaxis.MinVal));
                                wr = new RectangleF(px1, new SizeF(px2.X - px1.X, Math.Abs(px1.Y - px2.Y)));
                                wrs.Add(wr);
                            }
                            if (wrs.Count > 0)
                            {
                                // The outlines are drawn first and then filled with a solid brush
                                // in the line colour.
                                g.DrawRectangles(LineStyle, wrs.ToArray());//draw graph sheet
                                g.FillRectangles(new SolidBrush(LineStyle.Color), wrs.ToArray());
                            }
                            #endregion ShowBar
                        }
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Shows only the exception message, titled with the product name, and then carries
                // on.
                DialogService.Show(ex.Message, Application.ProductName);
            }
        }
        /// <summary>
        /// Screen coordinates for the contour cells have to be refreshed here, against the current
        /// axes, before m_contour.Draw reads them.
        /// </summary>
        public void DrawContour(Graphics g, RectangleF r)
        {
            // Needs a contour with RetValues; m_parent is used without a null check.
            if (m_contour != null && m_contour.RetValues != null)
            {
                ChartAxis xaxis;
                ChartAxis yaxis;
                #region DefXAxis
                if (XDockType == DockStyle.Bottom)
                {
                    xaxis = m_parent.BottomAxis;
                }
                else
                {
                    xaxis = m_parent.TopAxis;
                }
                #endregion

                #region DefYAxis
                if (YDockType == DockStyle.Left)
                {
                    yaxis = m_parent.LeftAxis;
                }
                else
                {
                    yaxis = m_parent.RightAxis;
                }
                #endregion
                // Same plot bounds as Draw, so the contour and the series line up.
                SetBounds(r.Left - m_parent.LeftAxis.Width, r.Bottom - m_parent.BottomAxis.Height, r.Right - m_parent.RightAxis.Width, r.Top - m_parent.TopAxis.Height);

                // For each cell, pMin/pMax go to dMin/dMax and the four data corners go to dPts,
                // overwriting the results of the last draw.
                for (int k = 0; k < m_contour.RetValues.Count; k++)
                {
                    m_contour.RetValues[k].dMin = m_parent.ScreenCoords(xaxis, yaxis, m_contour.RetValues[k].pMin);
                    m_contour.RetValues[k].dMax = m_parent.ScreenCoords(xaxis, yaxis, m_contour.RetValues[k].pMax);
                    for( int n=0;n<4;n++)
                        m_contour.RetValues[k].dPts[n] = m_parent.ScreenCoords(xaxis, yaxis, m_contour.RetValues[k].pts[n]);
                }
                // Draws only after every cell has its screen coordinates filled in.
                m_contour.Draw(g);
            }
        }

        /// <summary>
        /// CellIdx is read only when LoadData is true, under the key Prefix.CellIdx in the given
        /// section; the base series then reads its own keys.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string Section, string Prefix, bool LoadData = false)
        {
            if (LoadData)
            {
                this.CellIdx = fi.ReadInteger(Section, Prefix + ".CellIdx", -1);
            }
            base.ReadIniFile(fi, Section, Prefix, LoadData);
        }

        /// <summary>
        /// Writes the Prefix.CellIdx line before the base series lines, so it matches what
        /// ReadIniFile looks up.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string Prefix)
        {
            fo.WriteLine(Prefix + ".CellIdx={0}", this.CellIdx);
            base.WriteIniFile(fo, Prefix);
        }
        /// <summary>
        /// 20141231, use ChartSeries.ReadIniFile11(fi, Section, pfx);
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        /// <param name="Prefix"></param>
        /// <param name="ignoreYaxes"></param>
        public void ReadIniFile11(IniFile fi, string Section, string Prefix, bool LoadTitle = false, bool ignoreYaxes = false)
        {
            // The "11" format uses its own section, Section.Prefix, with plain key names; missing
            // keys give -1, -1, role 0 and an empty station name.
            this.CellIdx = fi.ReadInteger(Section + "." + Prefix, "CellIdx", -1);
            this.LayerIdx = fi.ReadInteger(Section + "." + Prefix, "LayerIdx", -1);
            // Role is stored as an integer and cast back without a range check.
            this.Role = (CalibrationSeriesRole)fi.ReadInteger(Section + "." + Prefix, "Role", 0);
            this.StationName = fi.ReadString(Section + "." + Prefix, "StationName", "");
            // The base reads its settings after this class's own keys.
            base.ReadIniFile11(fi, Section, Prefix, LoadTitle, ignoreYaxes);
        }
        /// <summary>
        /// The four key names written here match those ReadIniFile11 reads, with Role written as
        /// its integer value.
        /// </summary>
        public override void WriteIniFile11(StreamWriter fo)
        {
            fo.WriteLine("CellIdx={0}", this.CellIdx);
            fo.WriteLine("LayerIdx={0}", this.LayerIdx);
            fo.WriteLine("Role={0}", (int)this.Role);
            // With a parent that has WriteStationNames off, the key is still written, but with an
            // empty value.
            fo.WriteLine("StationName={0}", m_parent != null && !m_parent.WriteStationNames ? "" : this.StationName);
            base.WriteIniFile11(fo);
        }
    }
}
