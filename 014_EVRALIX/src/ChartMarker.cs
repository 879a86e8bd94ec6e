/*
 * Draws one reference line on a chart at a data value, either across the plot at a y-axis value
 * (horizontal) or up it at an x-axis value (vertical), with an optional symbol and title, and
 * saves and loads its settings. Draw fetches the parent chart's primary axes on every call and
 * returns without drawing when Value lies outside the axis range. Otherwise it draws the line,
 * then the symbol, then the title, and records the symbol and title rectangles that IsInsideSymbol
 * and IsInsideTitle test against. Settings go through prefixed, sectioned, session and legacy
 * readers and writers. SetProperties copies display settings from another marker.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using System.Linq;

namespace EVRALIX
{
    #region ChartMarker
       
    /// <summary>
    /// A value marker drawn over an EVRALIXChart. The hit-test methods compare against rectangles
    /// that only Draw assigns, so their answers reflect the most recent successful Draw.
    /// </summary>
    [Serializable]
    public class ChartMarker
    {
        private System.Drawing.Font m_font = new(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 10f, System.Drawing.FontStyle.Regular);
        private EVRALIX.Common.Geometry.SymbolObject m_symbol = new SymbolObject(SymbolStyle.Circle, System.Drawing.Color.Red);
        /// <summary>
        /// Assigned by SetBounds during Draw: a strip left of the plot area, as wide as the chart's
        /// left axis.
        /// </summary>
        private RectangleF m_rect;
        private System.Drawing.Pen m_border = new(System.Drawing.Color.Black, 1f);
        private System.Drawing.Pen m_line = new(System.Drawing.Color.Black, 1f);
        private EVRALIXChart m_parent;
        private DataPoint m_begin;
        private DataPoint m_end;
        /// <summary>
        /// Rebuilt by SetLine on each Draw. Its Type is carried over from the previous instance.
        /// </summary>
        private Transformation m_trans = new Transformation();
        /// <summary>
        /// Value range handed to SetLine. It starts at 0..1 and is overwritten from an axis by the
        /// constructor and by Draw.
        /// </summary>
        private double m_pmin;
        private double m_pmax = 1.0;
        /// <summary>
        /// Title and symbol rectangles from the last Draw that got past the range check. An early
        /// return leaves the old values, so the hit tests keep matching the previous position.
        /// </summary>
        private System.Drawing.RectangleF m_rectTitle;
        private System.Drawing.RectangleF m_rectSymbol;
        private ChartAxis m_xaxis;
        private ChartAxis m_yaxis;
        protected bool m_visible = true;
        protected bool m_horizontal = true;
        protected bool m_showline = true;
        protected bool m_showsymbol = true;
        protected bool m_showtitle = true;
        public string Title = "Noname";
        public Pen MarkLine = new(System.Drawing.Color.Black, 2f);
        public Color Textcolor = System.Drawing.Color.Black;
        public Color Bgcolor = System.Drawing.Color.White;
        public bool useBGTitle;
        public object? Selection;
        /// <summary>
        /// Title placement. For a horizontal marker, 0 places the title above the line and 2 below
        /// it. For a vertical marker, 0 places it left of the line and 2 right of it. Any other
        /// value centres the title on the line.
        /// </summary>
        public int HAlign;

        /// <summary>
        /// Returns true if this Marker is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
            }
        }
        /// <summary>
        /// Data coordinate of the line: a y-axis value when Horizontal, an x-axis value otherwise.
        /// Draw skips the marker when this falls outside that axis's PlotMin..MaxVal.
        /// </summary>
        public double Value { get; set; }
        public bool Horizontal
        {
            get
            {
                return m_horizontal;
            }
            set
            {
                m_horizontal = value;
            }
        }
        public System.Drawing.Font Font
        {
            get
            {
                return m_font;
            }
            set
            {
                m_font = value;
            }
        }
        public System.Drawing.Pen LineStyle
        {
            get
            {
                return m_line;
            }
            set
            {
                m_line = value;
            }
        }
        public SymbolObject Symbol
        {
            get
            {
                return m_symbol;
            }
            set
            {
                m_symbol = value;
            }
        }
        /// <summary>
        /// Position of the symbol and title along the line, as a percentage of the other axis's
        /// span. With PlotMin 0, MaxVal 200 and SymbolLoc 25, Draw computes 0 + 25*200/100 = 50. A
        /// SymbolLoc of 150 gives 300, which is clamped to 200.
        /// </summary>
        public double SymbolLoc { get; set; }
        public bool ShowLine
        {
            get
            {
                return m_showline;
            }
            set
            {
                m_showline = value;
            }
        }

        public bool ShowSymbol
        {
            get
            {
                return m_showsymbol;
            }
            set
            {
                m_showsymbol = value;
            }
        }

        public bool ShowTitle
        {
            get
            {
                return m_showtitle;
            }
            set
            {
                m_showtitle = value;
            }
        }
        public double Min
        {
            get
            {
                return m_pmin;
            }
            set
            {
                m_pmin = value;
            }
        }

        public double Max
        {
            get
            {
                return m_pmax;
            }
            set
            {
                m_pmax = value;
            }
        }
        /// <summary>
        /// m_horizontal is still its initial true here. The y axis range is therefore taken
        /// whenever a y axis exists, and the x axis range only when the y axis is null. A null
        /// parent leaves the range at 0..1, but Draw then cannot run because it dereferences
        /// m_parent.
        /// </summary>
        public ChartMarker(EVRALIXChart parent)
        {
            m_parent = parent;
            if (m_parent != null)
            {
                m_xaxis = m_parent.PrimaryXAxis();
                m_yaxis = m_parent.PrimaryYAxis();
                if (Horizontal && m_yaxis != null)
                {
                    m_pmin = m_yaxis.PlotMin;
                    m_pmax = m_yaxis.MaxVal;
                }
                else
                {
                    if (m_xaxis != null)
                    {
                        m_pmin = m_xaxis.PlotMin;
                        m_pmax = m_xaxis.MaxVal;
                    }
                }
            }
        }
        /// <summary>
        /// Builds m_rect from two corner points through the geometry helper.
        /// </summary>
        public void SetBounds(float x1, float y1, float x2, float y2)
        {
            m_rect = GeometryHelpers.RectangleF(x1, y1, x2, y2);
        }

        /// <summary>
        /// Rebuilds m_trans from the m_pmin..m_pmax range and the line's screen extent. Equal Y
        /// values mean a horizontal segment, so its X ends are used; otherwise its Y ends are used.
        /// In both cases the end coordinate is passed before the begin coordinate.
        /// </summary>
        public void SetLine(DataPoint begin, DataPoint end)
        {
            m_begin = begin;
            m_end = end;
            // Reset transformation.
            if (m_begin.Y == m_end.Y)
            {
                //use point x
                m_trans = new Transformation(m_trans.Type, m_pmin, m_pmax, m_end.X, m_begin.X);
            }
            else
            {
                //use point y
                m_trans = new Transformation(m_trans.Type, m_pmin, m_pmax, m_end.Y, m_begin.Y);
            }
        }

        /// <summary>
        /// Precondition: m_parent and both primary axes must be non-null, because they are
        /// dereferenced without checks. j is the y-axis data value and k the x-axis data value of
        /// the symbol and title anchor.
        /// </summary>
        public void Draw(Graphics g, RectangleF r)
        {
            bool drawChart = false;
            if (Visible)
            {
                // Fetched again on each call, so axes replaced on the chart after construction are
                // used.
                m_xaxis = m_parent.PrimaryXAxis();
                m_yaxis = m_parent.PrimaryYAxis();

                double j, k;
                if (Horizontal)
                {
                    j = Value;
                    drawChart = (j >= m_yaxis.PlotMin && j <= m_yaxis.MaxVal);
                    // k runs along the x axis at SymbolLoc percent of its span, then is clamped
                    // into PlotMin..MaxVal.
                    k = m_xaxis.PlotMin + ((SymbolLoc * (m_xaxis.MaxVal - m_xaxis.PlotMin)) / 100);
                    if (!double.IsNaN(k))
                    {
                        k = Math.Max(k, m_xaxis.PlotMin);
                        k = Math.Min(k, m_xaxis.MaxVal);
                    }
                    else
                    {
                        // A NaN position (for example from a NaN SymbolLoc or axis bound) skips
                        // clamping and uses the fixed value 0.5.
                        k = 0.5;
                    }
                }
                else
                {
                    k = Value;
                    drawChart = (k >= m_xaxis.PlotMin && k <= m_xaxis.MaxVal);
                    j = m_yaxis.PlotMin + ((SymbolLoc * (m_yaxis.MaxVal - m_yaxis.PlotMin)) / 100);
                    if (!double.IsNaN(j))
                    {
                        j = Math.Max(j, m_yaxis.PlotMin);
                        j = Math.Min(j, m_yaxis.MaxVal);
                    }
                    else
                    {
                        j = 0.5;
                    }
                }
                if (!drawChart)
                    return;
                // The range comes from the axis the line runs along: the y axis for a vertical
                // marker, the x axis for a horizontal one.
                if (!Horizontal)
                {
                    m_pmin = m_yaxis.PlotMin;
                    m_pmax = m_yaxis.MaxVal;
                }
                else
                {
                    m_pmin = m_xaxis.PlotMin;
                    m_pmax = m_xaxis.MaxVal;
                }
                // The segment runs up the plot's left edge, so the Y values differ whenever r has
                // height, and SetLine takes its y branch with r.Top and r.Bottom as the screen
                // extent.
                SetLine(new DataPoint(r.Left, r.Bottom), new DataPoint(r.Left, r.Top));
                SetBounds(r.Left - m_parent.LeftAxis.Width, r.Bottom, r.Left, r.Top);
                float x = 0, y = 0;
                var points = new List<PointF>();
                if (ShowLine)
                {
                    // The line always spans the full plot rectangle. Only its crossing coordinate
                    // comes from the axis transformation of the data value.
                    if (Horizontal)
                    {
                        y = m_yaxis.Transformation.Forward(j);
                        points.Add(new PointF(r.Left, y));
                        points.Add(new PointF(r.Right, y));
                    }
                    else
                    {
                        x = m_xaxis.Transformation.Forward(k);
                        points.Add(new PointF(x, r.Top));
                        points.Add(new PointF(x, r.Bottom));
                    }
                    g.DrawLines(LineStyle, points.ToArray());
                }
                if (ShowSymbol)
                {
                    // The same list is cleared and reused for the symbol anchor and then the title
                    // anchor. points[0] is the anchor in each case.
                    points.Clear();
                    if (Horizontal)
                    {
                        points.Add(m_parent.ScreenCoords(m_xaxis, m_yaxis, new DataPoint(k, j)));
                    }
                    else
                    {
                        points.Add(m_parent.ScreenCoords(m_xaxis, m_yaxis, new DataPoint(k, j)));
                    }
                    // The hit rectangle has its top-left corner at the anchor point and the symbol
                    // size as both width and height.
                    m_rectSymbol = new RectangleF(points[0].X, points[0].Y, m_symbol.Size, m_symbol.Size);
                    // Pens and brushes come from the shared cache in ChartResources, so they are
                    // used here without being disposed.
                    SymbolShape.DrawShape(g, ChartResources.GetPen(m_symbol.Outline.Color), ChartResources.GetBrush(m_symbol.FillColor), (int)m_symbol.Style, points[0].X, points[0].Y, m_symbol.Size);
                }
                if (ShowTitle)
                {
                    SizeF TitleSize;
                    // Measured unrotated. For vertical titles, width and height are swapped when
                    // the rectangle is built, because the text is drawn rotated.
                    TitleSize = g.MeasureString(Title, m_font);
                    Brush aBrush = ChartResources.GetBrush(System.Drawing.Color.White);
                    points.Clear();
                    if (Horizontal)
                    {
                        points.Add(m_parent.ScreenCoords(m_xaxis, m_yaxis, new DataPoint(k, (float)j)));
                    }
                    else
                    {
                        points.Add(m_parent.ScreenCoords(m_xaxis, m_yaxis, new DataPoint(k, j)));
                    }

                    float TextX = points[0].X, TextY = points[0].Y;
                    PointF p = m_parent.ScreenCoords(m_xaxis, m_yaxis, new DataPoint(m_xaxis.MinVal, k));
                    if (!Horizontal)
                    {
                        // Vertical title: the text ends just above the symbol. With anchor Y 300,
                        // symbol size 10 and text width 60, TextY = 300 - 5 - 60 = 235, so the
                        // rotated text spans 235..295.
                        if (HAlign == 0)
                        {
                            TextX = points[0].X - TitleSize.Height;
                            TextY = points[0].Y - m_symbol.Size / 2 - TitleSize.Width;
                        }
                        else if (HAlign == 2)
                        {
                            TextX = points[0].X + m_line.Width;
                            TextY = points[0].Y - m_symbol.Size / 2 - TitleSize.Width;
                        }
                        else
                        {
                            TextX = points[0].X - TitleSize.Height / 2;
                            TextY = points[0].Y - m_symbol.Size / 2 - TitleSize.Width;
                        }
                        // Width and height are swapped to match the rotated text, so IsInsideTitle
                        // tests the area the text actually covers.
                        m_rectTitle = new RectangleF(TextX, TextY, TitleSize.Height, TitleSize.Width);
                    }
                    else
                    {
                        // Horizontal title: the text starts half a symbol width right of the
                        // anchor. The vertical offset follows HAlign, using the line pen's width
                        // as the gap below the line.
                        TextX = points[0].X + m_symbol.Size / 2;
                        if (HAlign == 0)
                        {
                            TextY = points[0].Y - TitleSize.Height;
                        }
                        else if (HAlign == 2)
                        {
                            TextY = points[0].Y + m_line.Width;
                        }
                        else
                        {
                            TextY = points[0].Y - TitleSize.Height / 2;
                        }
                        m_rectTitle = new RectangleF(TextX, TextY, TitleSize.Width, TitleSize.Height);
                    }
                    // The background fill uses the rectangle computed above. Without a background,
                    // the text is moved 2 pixels left and down.
                    if (useBGTitle)
                    {
                        aBrush = ChartResources.GetBrush(Bgcolor);
                        g.FillRectangle(aBrush, m_rectTitle);
                    }
                    else
                    {
                        // The horizontal branch below recomputes TextX and TextY, so this shift
                        // only affects the rotated vertical title.
                        TextX -= 2;
                        TextY += 2;
                    }
                    aBrush = ChartResources.GetBrush(Textcolor);
                    // The same position as computed for m_rectTitle is recomputed here, so the
                    // 2-pixel shift is dropped for horizontal titles.
                    if (Horizontal)
                    {
                        TextX = points[0].X + m_symbol.Size / 2;
                        if (HAlign == 0)
                        {
                            TextY = points[0].Y - TitleSize.Height;
                        }
                        else if (HAlign == 2)
                        {
                            TextY = points[0].Y + m_line.Width;
                        }
                        else
                        {
                            TextY = points[0].Y - TitleSize.Height / 2;
                        }
                        g.DrawString(Title, m_font, aBrush, TextX, TextY);
                    }
                    else
                    {
                        // The origin is moved to the bottom of the title's slot, then rotated 270
                        // degrees. The text therefore reads bottom to top and ends at TextY.
                        g.TranslateTransform(TextX, TextY + TitleSize.Width);
                        g.RotateTransform(270);
                        SizeF ts = g.MeasureString(Title, m_font);
                        g.DrawString(Title, m_font, aBrush, 0, 0);
                        // This returns g to the identity transform, which also discards any
                        // transform the caller had set on g before Draw.
                        g.ResetTransform();

                    }
                }

            }
        }
        /// <summary>
        /// Edges are inclusive. The rectangle is the one stored by the last Draw that drew a title.
        /// </summary>
        public bool IsInsideTitle(Point point)
        {
            return (point.X >= m_rectTitle.Left && point.X <= m_rectTitle.Right && point.Y >= m_rectTitle.Top && point.Y <= m_rectTitle.Bottom);
        }
        public bool IsInsideSymbol(Point point)
        {
            return (point.X >= m_rectSymbol.Left && point.X <= m_rectSymbol.Right && point.Y >= m_rectSymbol.Top && point.Y <= m_rectSymbol.Bottom);
        }

        #region ToString
        /// <summary>
        /// Returns the title so lists and pickers can show markers by name.
        /// </summary>
        public override string ToString()
        {
            return (Title);
        }
        #endregion

        #region WriteIniFile
        /// <summary>
        /// Writes one "prefix.Key=value" line per setting, using the writer's extension helpers for
        /// colours, fonts, symbols and pens. The HideTitle key carries m_showtitle, and ReadIniFile
        /// reads that key back into m_showtitle, so the value round-trips.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".Title={0}", Title);
            fo.WriteColor(prefix + ".Textcolor={0}", Textcolor);
            fo.WriteLine(prefix + ".Visible={0}", Visible);
            fo.WriteLine(prefix + ".ShowLine={0}", m_showline);
            fo.WriteLine(prefix + ".ShowSymbol={0}", m_showsymbol);
            fo.WriteLine(prefix + ".HideTitle={0}", m_showtitle);
            fo.WriteLine(prefix + ".Horizontal={0}", Horizontal);
            fo.WriteLine(prefix + ".HAlign={0}", HAlign);
            fo.WriteLine(prefix + ".Value={0}", Value);
            fo.WriteColor(prefix + ".Bgcolor={0}", Bgcolor);
            fo.WriteFont(prefix + ".Font", Font);
            fo.WriteLine(prefix + ".useBGTitle={0}", useBGTitle);
            fo.WriteSymbol(prefix + ".Symbol", m_symbol);
            fo.WriteLine(prefix + ".SymbolLoc={0}", SymbolLoc);
            fo.WritePen(prefix + ".LineStyle", m_line);

        }
        /// <summary>
        /// Writes the same keys, in the same order, without a prefix. It is for a section dedicated
        /// to one marker, which ReadIniFile11 reads back.
        /// </summary>
        public void WriteIniFile11(StreamWriter fo)
        {
            fo.WriteLine("Title={0}", Title);
            fo.WriteColor("Textcolor={0}", Textcolor);
            fo.WriteLine("Visible={0}", Visible);
            fo.WriteLine("ShowLine={0}", m_showline);
            fo.WriteLine("ShowSymbol={0}", m_showsymbol);
            fo.WriteLine("HideTitle={0}", m_showtitle);
            fo.WriteLine("Horizontal={0}", Horizontal);
            fo.WriteLine("HAlign={0}", HAlign);
            fo.WriteLine("Value={0}", Value);
            fo.WriteColor("Bgcolor={0}", Bgcolor);
            fo.WriteFont("Font", Font);
            fo.WriteLine("useBGTitle={0}", useBGTitle);
            fo.WriteSymbol("Symbol", m_symbol);
            fo.WriteLine("SymbolLoc={0}", SymbolLoc);
            fo.WritePen("LineStyle", m_line);

        }
        #endregion

        #region UpdateInFile
        /// <summary>
        /// Stores each setting in the CommonLib session under the given section. Booleans and
        /// numbers are stored through ToString, and colours, font, symbol and pen go through the
        /// string extension helpers.
        /// </summary>
        public void UpdateIniFile11(String section)
        {

            CommonLib.SaveSettingSession(section, "Title", Title);
            section.UpdateColor("Textcolor", Textcolor);
            CommonLib.SaveSettingSession(section, "Visible", Visible.ToString());
            CommonLib.SaveSettingSession(section, "ShowLine", m_showline.ToString());
            CommonLib.SaveSettingSession(section, "ShowSymbol", m_showsymbol.ToString());
            CommonLib.SaveSettingSession(section, "HideTitle", m_showtitle.ToString());
            CommonLib.SaveSettingSession(section, "Horizontal", Horizontal.ToString());
            CommonLib.SaveSettingSession(section, "HAlign", HAlign.ToString());
            CommonLib.SaveSettingSession(section, "Value", Value.ToString());
            section.UpdateColor("Bgcolor", Bgcolor);
            section.UpdateFont("Font", Font);
            CommonLib.SaveSettingSession(section, "useBGTitle", useBGTitle.ToString());
            section.UpdateSymbol("Symbol", m_symbol);
            CommonLib.SaveSettingSession(section, "SymbolLoc", SymbolLoc.ToString());
            section.UpdatePen("LineStyle", m_line);
        }
        #endregion

        #region ReadIniFile
        /// <summary>
        /// A missing flag key reads as false, so a marker with no saved entries comes back hidden
        /// with line, symbol and title off. Font, pen and symbol are replaced by whatever the
        /// reader returns for missing keys.
        /// </summary>
        public void ReadIniFile(IniFile fi, String section, String prefix)
        {
            Title = fi.ReadString(section, prefix + ".Title", "NoName");
            Visible = fi.ReadBoolean(section, prefix + ".Visible", false);
            m_showline = fi.ReadBoolean(section, prefix + ".ShowLine", false);
            m_showsymbol = fi.ReadBoolean(section, prefix + ".ShowSymbol", false);
            m_showtitle = fi.ReadBoolean(section, prefix + ".HideTitle", false);
            Horizontal = fi.ReadBoolean(section, prefix + ".Horizontal", false);
            HAlign = fi.ReadInteger(section, prefix + ".HAlign", 0);
            // The value is narrowed to float before being stored back as a double.
            Value = (float)fi.ReadDouble(section, prefix + ".Value", 0);
            Textcolor = fi.ReadColor(section, prefix + ".Textcolor", "ff000000");
            Bgcolor = fi.ReadColor(section, prefix + ".Bgcolor", "ff000000");
            Font = fi.ReadFont(section, prefix + ".Font");
            useBGTitle = fi.ReadBoolean(section, prefix + ".useBGTitle", false);
            // Defaults to the current SymbolLoc, so a missing key keeps the existing position.
            SymbolLoc = (float)fi.ReadDouble(section, prefix + ".SymbolLoc", SymbolLoc);
            m_line = fi.ReadPen(section, prefix + ".LineStyle");
            m_symbol = fi.ReadSymbol(section, prefix + ".Symbol");
        }
        /// <summary>
        /// Reads from the section named section + "." + prefix; for example, "Chart1" and "Marker2"
        /// give "Chart1.Marker2". If that section has no entries, only Visible is set to false and
        /// every other setting keeps its current value.
        /// </summary>
        public void ReadIniFile11(IniFile fi, String section, String prefix)
        {
            var s = section + "." + prefix;

            var pairs = new Dictionary<string, string>();
            pairs = fi.ReadSection(s);
            if (pairs.Count > 0)
            {
                Title = fi.ReadString(s, "Title", "NoName");
                Visible = fi.ReadBoolean(s, "Visible", false);
                m_showline = fi.ReadBoolean(s, "ShowLine", false);
                m_showsymbol = fi.ReadBoolean(s, "ShowSymbol", false);
                m_showtitle = fi.ReadBoolean(s, "HideTitle", false);
                Horizontal = fi.ReadBoolean(s, "Horizontal", false);
                HAlign = fi.ReadInteger(s, "HAlign", 0);
                Value = (float)fi.ReadDouble(s, "Value", 0);
                Textcolor = fi.ReadColor(s, "Textcolor", "ff000000");
                Bgcolor = fi.ReadColor(s, "Bgcolor", "ff000000");
                Font = fi.ReadFont(s, "Font");
                useBGTitle = fi.ReadBoolean(s, "useBGTitle", false);
                SymbolLoc = (float)fi.ReadDouble(s, "SymbolLoc", SymbolLoc);
                m_line = fi.ReadPen(s, "LineStyle");
                m_symbol = fi.ReadSymbol(s, "Symbol");
            }
            else { Visible = false; }
        }
        /// <summary>
        /// Maps an older key layout onto this marker. A single UseMarker flag drives visibility,
        /// the line and the symbol. The pen and the font are assembled from separate legend keys.
        /// </summary>
        public void ReadIniFile084(IniFile fi, String section)
        {
            Title = fi.ReadString(section, "Legend", "NoName");
            Visible = fi.ReadBoolean(section, "UseMarker", false);
            m_showline = Visible;
            m_showsymbol = Visible;
            m_showtitle = fi.ReadBoolean(section, "LegendLabelbShowLabel", false);
            Horizontal = fi.ReadBoolean(section, "Horizontal", false);
            Value = (float)fi.ReadDouble(section, "Value", 0);
            HAlign = fi.ReadInteger(section, "HAlign", 0);
            SymbolLoc = (float)fi.ReadDouble(section, "LegendLoc", SymbolLoc);
            // Mutates the existing pen in place. A pen shared with another marker through
            // SetProperties or the LineStyle setter changes for that marker too.
            m_line.Color = fi.ReadColor(section, "LegendLineLineColor", "ff000000");
            m_line.Width = (float)fi.ReadDouble(section, "LegendLineLineThickness", 0.02f);
            int LegendLineLineStyle = fi.ReadInteger(section, "LegendLineLineStyle", 0);
            // The stored integer is cast directly to the DashStyle enum.
            m_line.DashStyle = (DashStyle)LegendLineLineStyle;
            Textcolor = fi.ReadColor(section, "Textcolor", "ff000000");
            Bgcolor = fi.ReadColor(section, "LegendLabelTextBackColor", "ff000000");
            Bgcolor = fi.ReadColor(section, "LegendLabelTextBackColor", "ff000000");
            int LegendLabelTextAlignment = fi.ReadInteger(section, "LegendLabelTextAlignment", 0);
            string LegendLabelTextFont = fi.ReadString(section, "LegendLabelTextFont", "Arial");
            int LegendLabelTextSize = fi.ReadInteger(section, "LegendLabelTextSize", 8);
            // This later read overwrites the Textcolor read above, so LegendLabelTextColor wins.
            Textcolor = fi.ReadColor(section, "LegendLabelTextColor", "ff000000");
            string LegendLabelTextName = fi.ReadString(section, "LegendLabelTextFont", "Arial");
            bool LegendLabelTextBold = fi.ReadBoolean(section, "LegendLabelTextBold", true);
            bool LegendLabelTextItalic = fi.ReadBoolean(section, "LegendLabelTextItalic", false);
            var style = FontStyle.Regular;
            // Bold takes precedence: when both Bold and Italic are set, the font is Bold only.
            if (LegendLabelTextBold) { style = FontStyle.Bold; }
            else if (LegendLabelTextItalic) { style = FontStyle.Italic; }
            Font = new Font(LegendLabelTextFont, LegendLabelTextSize, style);

        }
        #endregion

        #region SetProperties
        /// <summary>
        /// Copies the display settings but not Title, Value, Min, Max, MarkLine or Selection. Font
        /// and LineStyle are copied by reference, so both markers then share the same Font and Pen
        /// objects.
        /// </summary>
        public void SetProperties(ChartMarker marker_in)
        {
            Visible = marker_in.Visible;
            m_showline = marker_in.ShowLine;
            m_showsymbol = marker_in.ShowSymbol;
            m_showtitle = marker_in.ShowTitle;
            Horizontal = marker_in.Horizontal;
            HAlign = marker_in.HAlign;
            Textcolor = marker_in.Textcolor;
            Bgcolor = marker_in.Bgcolor;
            Font = marker_in.Font;
            useBGTitle = marker_in.useBGTitle;
            SymbolLoc = (float)marker_in.SymbolLoc;
            m_line = marker_in.LineStyle;
            m_symbol = marker_in.Symbol;
        }
        #endregion
    }
    #endregion
}
