/*
 * Sizes and paints a chart legend box. UpdateSize measures the title, the subtitle for chart types
 * 1 and 3, and the title of each series that is both visible and shown in the legend. From these
 * it derives the row count, the pixel size, m_rect and the control's Size. Draw calls UpdateSize,
 * fills and borders m_rect, draws the title and passes grid placement of the series to DrawSeries.
 * The Width and Height getters, the Rect setter and most layout setters also call UpdateSize, so
 * size reads stay current. Settings are copied from another legend, written as key=value lines or
 * session settings, and read back by two readers that differ in key naming and in how many fonts
 * they load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    using EVRALIX.Common;
    using EVRALIX.Common.Geometry;
    using EVRALIX.Common.SystemHelpers;
    using EVRALIX.Common.SystemHelpers.Controls;
    using EVRALIX.Controls;

    /// <summary>
    /// Legend box for an EVRALIXChart chart. It lays out the visible series in a grid of columns under a
    /// title, and under a time subtitle for chart types 1 and 3.
    /// </summary>
    [Serializable]
    public class ChartLegend : EvralixControl
    {
        private Color m_textcolor = Color.Black;
        private Pen m_border = new Pen(Color.Black, 1);
        private Color m_bgcolor = Color.White;
        private DataPoint m_Pos = new DataPoint(100.0, 100);
        private Font m_fontHeader = new Font(StringConstants.FontName, 10.0f);
        private Font m_fontTime = new Font(StringConstants.FontName, 10.0f);
        protected Font m_fontText = new Font(StringConstants.FontName, 10.0f);
        /// <summary>
        /// UpdateSize reads Parent.ChartType and Parent.ChartSeries without a null check, so this
        /// must be set before any Width, Height, Rect or font setter is used; Draw returns early
        /// when it is null.
        /// </summary>
        public EVRALIXChart Parent;
        public Font m_font = new Font(StringConstants.FontName, 10.0f, FontStyle.Regular);
        private DockStyle m_type;
        /// <summary>
        /// Column count of the series grid. UpdateSize raises it to 1 before using it as a divisor.
        /// </summary>
        public int m_colcnt = 1;
        /// <summary>
        /// Recomputed by each visible UpdateSize as ceiling(series count / columns), which can be 0
        /// when no series qualify. DrawSeries divides by it, so Draw raises it to 1 first.
        /// </summary>
        public int m_rowcnt = 1;
        private int m_prfcnt;
        /// <summary>
        /// Pixel layout values: the width of the sample line slot before each title, the spacing
        /// between items, and the outer margin. The margin is also the spacing between columns.
        /// </summary>
        public float m_line_length = 50;
        public float m_gap = 2;
        public float m_padding = 8;
        public float m_width;
        public float m_height;
        /// <summary>
        /// Tallest series title and widest text (titles included) found by the last UpdateSize;
        /// every grid cell uses these, so all cells share one size.
        /// </summary>
        public float m_textheight;
        public float m_textwidth;
        protected ChartTitle m_title;
        protected ChartTitle m_subtitle;
        protected bool m_visible;
        /// <summary>
        /// Drawing bounds of the legend. UpdateSize overwrites only Width and Height; Left and Top
        /// come from the Rect setter alone.
        /// </summary>
        protected RectangleF m_rect;
        protected int m_seriescnt;

        public RectangleF Rect
        {
            get
            {
                return m_rect;
            }
            set
            {
                 m_rect = value;
                 UpdateSize();
            }
        }
        public ChartTitle SubTitle
        {
          get
          { 
             // Reading SubTitle sets the subtitle visible as a side effect, so any caller that
             // only reads this property, SetProperties among them, turns it on.
             m_subtitle.Visible = true;
             return m_subtitle; 
          }
          set 
          { 
             m_subtitle = value;
             UpdateSize();
          }
        }
        public ChartTitle Title
        { 
            get 
            { 
               return m_title; 
            }
            set 
            { 
               m_title = value; 
               UpdateSize();
            } 
        }
        public DockStyle Type
        {
            get { return m_type; }
            set { m_type = value; }
        }
        public Color TextColor
        {
            get { return m_textcolor; }
            set { m_textcolor = value; }
        }
        public Color BgColor
        {
            get { return m_bgcolor; }
            set { m_bgcolor = value; }
        }
        /// <summary>
        /// Hides the base Font. Series titles are measured in UpdateSize and drawn in DrawSeries
        /// with this font.
        /// </summary>
        public new Font Font
        {
            get { return m_font; }
            set
            {
                m_font = value;
                UpdateSize();
            }
        }

        public Pen Border
        {
            get { return m_border; }
            set { m_border = value; }
        }

        public float LineLength
        {
            get { return m_line_length; }
            set { m_line_length = value; UpdateSize(); }
        }
        public int ColumnCount
        {
            get { return m_colcnt; }
            set { m_colcnt = value; UpdateSize(); }
        }
        /// <summary>
        /// Read-only and only as current as the last UpdateSize or ini read.
        /// </summary>
        public int RowCount
        {
          get { return m_rowcnt; }
        }
        
        /// <summary>
        /// A hidden legend reports 0 without recomputing. Otherwise each read reruns the full
        /// measurement.
        /// </summary>
        public virtual float Width
        {
            get {
                if (!m_visible)
                    return 0;
                UpdateSize();
                return m_width;
            }
        }
        public float Height
        {
            get {
                if (!m_visible)
                    return 0;
                UpdateSize();
                return m_height; 
            }
        }
        /// <summary>
        /// Changing visibility does not resize; the next Width or Height read or Draw does.
        /// </summary>
        public bool Visible
        {
             get {
                    return m_visible;
                 }
             set
                {  
                  m_visible = value; 
                }
        }
        public Font HeaderFont
        {
            get { return m_fontHeader; }
            set
            {
                m_fontHeader = value;
                UpdateSize();
                Invalidate();
            }
        }
           
        public Font TimeFont
        {
            get { return m_fontTime; }
            set
            {
                m_fontTime = value;
                UpdateSize();
                Invalidate();
            }
        }
        
        public Font TextFont
        {
            get { return m_fontText; }
            set
            {
                m_fontText = value;
                UpdateSize();
                Invalidate();
            }
        }
        /// <summary>
        /// Title and subtitle start as "Legend" in 12pt bold and "Time" in 10pt bold, with the
        /// legend's own dock style. The location is truncated to whole pixels.
        /// </summary>
        public ChartLegend(EVRALIXChart parent, PointF location, DockStyle dock)
            : base()
        {
            Parent = parent;
            m_top_anchor = false;
            m_left_anchor = false;
            m_title = new ChartTitle(parent, dock, true, "Legend");
            m_title.Font = new Font(StringConstants.FontName, 12, FontStyle.Bold, GraphicsUnit.Point);
            m_subtitle = new ChartTitle(parent, dock, true, "Time");
            m_subtitle.Font = new Font(StringConstants.FontName, 10, FontStyle.Bold, GraphicsUnit.Point);
            Left = (int)location.X;
            Top = (int)location.Y;
            m_visible = true;
            DoubleBuffered = true; 
            m_type = dock;
        }

        /// <summary>
        /// A hidden legend returns at once and keeps its previous size fields. Example with 5
        /// series, 2 columns, widest text 60 and tallest 14: rows = (5 + 1) / 2 = 3; the series
        /// part of the height is 3 * (14 + 2) + 8 = 56 on top of the title heights; width = 2 * (60
        /// + 50 + 2) + 1 * 8 + 8 = 240.
        /// </summary>
        public virtual void UpdateSize()
        {
            if (!Visible)
            {
                return;
            }

            m_textwidth = 0;
            m_textheight = 0;
            m_seriescnt = 0;
            m_height = 0;
            m_width = 0;

            // Prevents a division by zero in the row computation below.
            if (m_colcnt < 1)
                m_colcnt = 1;

            // internal titles
            if (Parent.ChartType != 2)
            {
                SizeF s = ChartResources.Measure(m_title.Text, m_title.Font);
                if (m_textwidth < s.Width)
                    m_textwidth = s.Width;
        
                // The title adds its height plus a gap; the subtitle below adds only its height,
                // although DrawSeries also leaves a gap after it.
                m_height += (m_title.TextHeight + m_gap);

                if (Parent.ChartType == 3 || Parent.ChartType == 1)
                {
                    s = ChartResources.Measure(m_subtitle.Text, m_subtitle.Font);
                    if (m_textwidth < s.Width)
                        m_textwidth = s.Width;
                    m_height += (m_subtitle.TextHeight);
                }
                  
                foreach (ChartSeries cs in Parent.ChartSeries)
                {
                    // This filter must match the one in DrawSeries, or the measured row count and
                    // the drawn grid disagree.
                    if (cs.Visible && cs.ShowLegend)
                    {
                        // number of series that will be drawn
                        s = ChartResources.Measure(cs.Title, m_font);
                        if (m_textheight < s.Height)
                            m_textheight = s.Height;
                        if (m_textwidth < s.Width)
                            m_textwidth = s.Width;
                        m_seriescnt++;
                    }
                }
            }
            // Integer ceiling division, e.g. 7 series in 3 columns gives (7 + 2) / 3 = 3 rows.
            m_rowcnt = (m_seriescnt + (m_colcnt - 1)) / m_colcnt;
            m_height += (m_rowcnt * (m_textheight + m_gap) + m_padding);
            m_width = (m_colcnt * (m_textwidth + m_line_length + m_gap) + (m_colcnt - 1) * m_padding + m_padding);
            m_rect.Height = m_height;
            m_rect.Width = m_width;
            // The control size is truncated from the float size, so fractional pixels are dropped.
            Size = new Size((int)(m_width), (int)(m_height));
        }
        public bool IsInside(Point point)
        {
            // Edges count as inside on all four sides. The test uses m_rect, not the control's
            // bounds.
            if (point.X >= m_rect.Left && point.X <= m_rect.Right &&
                point.Y >= m_rect.Top && point.Y <= m_rect.Bottom)
                return true;
            return false;
        }
        /*
         * Draw
         * Paint background rectangle
         */
        public void Draw(Graphics g, bool reverse)
        {
            // Brush for the series titles: the text color normally, white in reverse mode.
            Brush brush;
            if (!Visible)
            {
                return;
            }

            if ((Parent == null) || (!m_visible))
            {
                return;
            }

            UpdateSize();
            // Only normal mode fills the background; reverse mode leaves what is already on the
            // Graphics.
            if (!reverse)
            {
                brush = ChartResources.GetBrush(m_textcolor);
                g.FillRectangle(ChartResources.GetBrush(m_bgcolor), m_rect);
            }
            else
            {
                // Reverse mode stores white into m_bgcolor and into the border pen, so both stay
                // white for later normal draws. The pen is the object passed to Border or copied
                // by SetProperties, so the color change reaches wherever that Pen is used.
                m_bgcolor = Color.White;
                brush = ChartResources.GetBrush(m_bgcolor);
            }
            if (reverse)
            {
                m_border.Color = Color.White;
            }
            // A zero-width pen turns the border off.
            if (m_border.Width != 0)
            {
                g.DrawRectangle(m_border, m_rect.Left, m_rect.Top, m_rect.Width, m_rect.Height);
            }

            // The title row is inset a quarter of the padding from the top-left corner and is one
            // title TextHeight tall.
            m_title.SetBounds(m_rect.Left + m_padding / 4,
                              m_rect.Top + m_padding / 4,
                              m_rect.Right + m_padding / 4,
                              m_rect.Top + m_padding / 4 + m_title.TextHeight);
            // UpdateSize leaves 0 rows when no series qualify; DrawSeries divides by this value
            // and takes its remainder.
            if (m_rowcnt < 1)
                m_rowcnt = 1;
            // For chart type 2 only the background and border are painted.
            if (Parent.ChartType != 2)
            {
                m_title.Draw(g, reverse);
                DrawSeries(g, reverse, brush);
            }
        }


        /// <summary>
        /// Series fill the grid column first: the item at index i goes to column i / rows and row i
        /// % rows. With 3 rows, index 4 lands in column 1, row 1.
        /// </summary>
        private void DrawSeries(Graphics g, bool reverse, Brush brush)
        {
            int col, row, seriesindex = 0;
            // Width of one grid cell; columns step by this plus the padding.
            float w = m_textwidth + m_gap + m_line_length;
            float h = m_textheight;
            float r, y = 0;
            float x1 = m_rect.Left + m_padding;
            float x2;
            // Vertical position of the first row, below the padding, the title and a gap.
            float xo = m_rect.Top + m_padding + m_title.TextHeight + m_gap;
            float xm = x1 + m_line_length + m_gap;
            float[] ys = new float[3];
            SizeF s;
            float gap = 2; //ล็อค gap offset 2 

            x1 = m_rect.Left + m_padding;
            xo = m_rect.Top + m_padding + m_title.TextHeight + m_gap;
            
            // The subtitle sits directly under the title, and the first row moves down by its
            // height plus a gap.
            if (Parent.ChartType == 3 || Parent.ChartType == 1)
            {
                m_subtitle.SetBounds(m_rect.Left + m_padding,
                                     xo,
                                     m_rect.Right + m_padding / 4,
                                     xo + m_subtitle.TextHeight);
                m_subtitle.Draw(g, reverse);
                xo += m_subtitle.TextHeight + m_gap;
            }
            
            foreach (ChartSeries cs in Parent.ChartSeries)
            {
                if (cs.Visible && cs.ShowLegend)
                {
                    col = (seriesindex / m_rowcnt);
                    row = (seriesindex % m_rowcnt);
                    // Left edge of this item's column.
                    x2 = m_rect.Left + m_padding + col * (w + m_padding);
                    s = g.MeasureString(cs.Title, m_font);
                    // The first row of each column restarts at the top, less half the padding.
                    // Later rows step by the tallest text height plus the gap, so rows line up
                    // across columns.
                    if (row == 0)
                        y = xo - m_padding / 2;
                    else
                        y += (h + m_gap);
                    // The sample slot begins one gap left of the column edge and ends at xm. The
                    // title is drawn r pixels right of xm.
                    x1 = x2 - m_gap;
                    xm = x1 + m_line_length + m_gap;
                    r = gap; // legend text
                    g.DrawString(cs.Title,
                                 m_font,
                                 brush,
                                 xm + r,
                                 y);

                    // With a symbol, the line is pulled in half a symbol at each end. Example with
                    // column edge 108, gap 2, symbol size 8: x1 goes from 106 to 110 and xm from
                    // 158 to 154. The line runs from 110 to 152, symbols are drawn at 108 and 156,
                    // and the text starts at 160.
                    if (cs.ShowSymbol)
                        x1 += cs.Symbol.Size / 2;
                    if (cs.ShowSymbol)
                        xm -= cs.Symbol.Size / 2;
                    // The line and the symbols are centred on this item's own measured text
                    // height, not the shared row height.
                    if (cs.ShowLine)
                        g.DrawLine(cs.LineStyle,
                                x1,      //offset
                                y + s.Height / 2,
                                xm - m_gap,
                                y + s.Height / 2);
                    if (cs.ShowSymbol)
                    {
                        cs.Symbol.DrawGDI(g, x1 - m_gap, y + s.Height / 2);
                        cs.Symbol.DrawGDI(g, xm + m_gap, y + s.Height / 2);
                    }
                    seriesindex++;
                }
            }
        }
        /// <summary>
        /// Draws in normal, non-reversed colors.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (!Visible)
            {
                return;
            }
            Draw(g, false);
        }

        /// <summary>
        /// Copies layout and style from another legend. Fonts and the border pen are shared by
        /// reference, not cloned. Reading legend.Height and Width reruns the source's UpdateSize
        /// when it is visible. islayout and updateText are passed on to both titles.
        /// </summary>
        public void SetProperties(ChartLegend legend, bool islayout = true, bool updateText = false)
        {
            m_height = legend.Height;
            m_width = legend.Width;
            m_border = legend.Border;
            m_colcnt = legend.ColumnCount;
            m_line_length = legend.LineLength;
            m_bgcolor = legend.BgColor;
            m_textcolor = legend.TextColor;
            m_font = legend.Font;
            m_fontHeader = legend.HeaderFont;
            m_fontTime = legend.TimeFont;
            m_fontText = legend.TextFont;

            m_visible = legend.Visible;
            m_gap = legend.m_gap;

            Location = legend.Location;
            // Reading legend.SubTitle also makes the source's subtitle visible.
            m_title.SetProperties(legend.Title, islayout, updateText);
            m_subtitle.SetProperties(legend.SubTitle, islayout, updateText);
        }
        /// <summary>
        /// Keys are prefix plus a dotted name, matching what ReadIniFile looks up. Only the title,
        /// not the subtitle, and only the main font are written.
        /// </summary>
        public void WriteIniFile(System.IO.StreamWriter fo, String prefix)
        {
            fo.WriteLine(prefix + ".Height={0}", m_height);
            fo.WriteLine(prefix + ".Width={0}", m_width);
            m_title.WriteIniFile(fo, prefix + ".Title");
            fo.WritePen(prefix + ".Border", m_border);
            fo.WriteLine(prefix + ".ColCount={0}", m_colcnt);
            fo.WriteLine(prefix + ".LineLength={0}", m_line_length);
            fo.WriteColor(prefix + ".BGColor={0}", m_bgcolor);
            fo.WriteColor(prefix + ".TextColor={0}", m_textcolor);
            fo.WriteFont(prefix + ".Font", m_font);
            fo.WriteLine(prefix + ".Visible={0}", m_visible);
            fo.WriteLine(prefix + ".Gap={0}", m_gap);
            fo.WriteLine(prefix + ".LocationX={0}", Location.X);
            fo.WriteLine(prefix + ".LocationY={0}", Location.Y);
        }
        
        /// <summary>
        /// Uses bare key names; ReadIniFile11 finds them in a section named section + "." + prefix.
        /// Unlike WriteIniFile, it also writes the subtitle and all four fonts.
        /// </summary>
        public void WriteIniFile11(System.IO.StreamWriter fo)
        {
            fo.WriteLine("Height={0}", m_height);
            fo.WriteLine("Width={0}", m_width);
            m_title.WriteIniFile(fo, "Title");
            m_subtitle.WriteIniFile(fo, "SubTitle");
            fo.WritePen("Border", m_border);
            fo.WriteLine("ColCount={0}", m_colcnt);
            fo.WriteLine("LineLength={0}", m_line_length);
            fo.WriteColor("BGColor={0}", m_bgcolor);
            fo.WriteColor("TextColor={0}", m_textcolor);
            fo.WriteFont("Font", m_font);
            fo.WriteFont("FontHeader", m_fontHeader);
            fo.WriteFont("FontTime", m_fontTime);
            fo.WriteFont("FontText", m_fontText);
            fo.WriteLine("Visible={0}", m_visible);
            fo.WriteLine("Gap={0}", m_gap);
            fo.WriteLine("LocationX={0}", Location.X);
            fo.WriteLine("LocationY={0}", Location.Y);
        }

        /// <summary>
        /// Stores the same key set as WriteIniFile11, but through session settings under the given
        /// section instead of a stream.
        /// </summary>
        public void UpdateIniFile11(string section)
        {
            CommonLib.SaveSettingSession(section, "Height", m_height.ToString().ToString());
            CommonLib.SaveSettingSession(section, "Width", m_width.ToString());
            m_title.UpdateIniFile(section, "Title".ToString());
            m_subtitle.UpdateIniFile(section, "SubTitle".ToString());
            IniFileExtensions.UpdatePen(section, "Border", m_border);
            CommonLib.SaveSettingSession(section, "ColCount", m_colcnt.ToString());
            CommonLib.SaveSettingSession(section, "LineLength", m_line_length.ToString());
            IniFileExtensions.UpdateColor(section, "BGColor", m_bgcolor);
            IniFileExtensions.UpdateColor(section, "TextColor", m_textcolor);
            IniFileExtensions.UpdateFont(section, "Font", m_font);
            IniFileExtensions.UpdateFont(section, "FontHeader", m_fontHeader);
            IniFileExtensions.UpdateFont(section, "FontTime", m_fontTime);
            IniFileExtensions.UpdateFont(section, "FontText", m_fontText);
            CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
            CommonLib.SaveSettingSession(section, "Gap", m_gap.ToString());
            CommonLib.SaveSettingSession(section, "LocationX", Location.X.ToString());
            CommonLib.SaveSettingSession(section, "LocationY", Location.Y.ToString());
        }

        /// <summary>
        /// Tries the Border key first, then Boder, and gives a black 1-pixel pen when neither key is present.
        /// </summary>
        private static Pen ReadBorder(IniFile fi, string section, String prefix)
        {
            // The Boder read runs first and becomes the default of the Border read, so a Border
            // key wins over a Boder key when both exist.
            return fi.ReadPen(section, prefix + "Border", fi.ReadPen(section, prefix + "Boder", null));
        }

        /// <summary>
        /// Reads the keys written by WriteIniFile, with defaults for each missing key. The size and
        /// row fields keep the stored values until the next UpdateSize recomputes them.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, String prefix, bool LoadData = false)
        {
            m_visible = fi.ReadBoolean(section, prefix + ".Visible", true);
            
            m_title.ReadIniFile(fi, section, prefix + ".Title", LoadData);
            // The trailing dot is added here because ReadBorder appends the key name directly.
            m_border = ReadBorder(fi, section ,prefix + ".");
            m_colcnt = fi.ReadInteger(section, prefix + ".ColCount", 1);
            m_height = (float)fi.ReadDouble(section, prefix + ".Height", 20.0);
            m_line_length = (float)fi.ReadDouble(section, prefix + ".LineLength", 50.0);
            // RowCnt defaults to 2. Any visible size read or Draw replaces it with the computed
            // row count.
            m_rowcnt = fi.ReadInteger(section, prefix + ".RowCnt", 2);
            m_width = (float)fi.ReadDouble(section, prefix + ".Width", 20.0);
            int x = fi.ReadInteger(section, prefix + ".LocationX", 20);
            int y = fi.ReadInteger(section, prefix + ".LocationY", 20);
            // Setting Location moves the control but leaves m_rect alone.
            Location = new Point(x, y);
            m_bgcolor = fi.ReadColor(section, prefix + ".BGColor", "ffffffff");
            m_textcolor = fi.ReadColor(section, prefix + ".TextColor", "ff000000");
            m_font = fi.ReadFont(section, prefix + ".Font");
            m_gap = (float)fi.ReadDouble(section, prefix + ".Gap", 2.0);
        }

        /// <summary>
        /// The whole section is read first only to test whether it exists. An empty or missing
        /// section leaves every setting untouched except visibility, which becomes true.
        /// </summary>
        public void ReadIniFile11(IniFile fi, string section, String prefix, bool LoadData = false)
        {
            string ss = section + "." + prefix;
            Dictionary<string, string> dico = new Dictionary<string, string>();
            dico = fi.ReadSection(ss);
            if (dico.Count > 0)
            {
            m_visible = fi.ReadBoolean(ss, "Visible", true);

            m_title.ReadIniFile(fi, ss, "Title", LoadData);
            m_subtitle.ReadIniFile(fi, ss, "SubTitle", LoadData); 
            // Bare key names here, so the prefix passed to ReadBorder is empty.
            m_border = ReadBorder(fi, ss, "");
            m_colcnt = fi.ReadInteger(ss, "ColCount", 1);
            m_height = (float)fi.ReadDouble(ss, "Height", 20.0);
            m_line_length = (float)fi.ReadDouble(ss, "LineLength", 50.0);
            m_rowcnt = fi.ReadInteger(ss, "RowCnt", 2);
            m_width = (float)fi.ReadDouble(ss, "Width", 20.0);
            int x = fi.ReadInteger(ss, "LocationX", 20);
            int y = fi.ReadInteger(ss, "LocationY", 20);
            Location = new Point(x, y);
            m_bgcolor = fi.ReadColor(ss, "BGColor", "ffffffff");
            m_textcolor = fi.ReadColor(ss, "TextColor", "ff000000");
            m_font = fi.ReadFont(ss, "Font");
            m_fontHeader = fi.ReadFont(ss, "FontHeader");
            m_fontTime = fi.ReadFont(ss, "FontTime");
            m_fontText = fi.ReadFont(ss, "FontText");
            m_gap = (float)fi.ReadDouble(ss, "Gap", 2.0);
            }
            else
                m_visible = true;
        }

        /// <summary>
        /// Shows the legend by its title text wherever the object is turned into a string.
        /// </summary>
        public override string ToString()
        {
            return Title.Text;
        }

        /// <summary>
        /// Reports the legend to accessibility clients as a grouping of items.
        /// </summary>
        protected override AccessibleRole DefaultAccessibleRole
        {
            get { return AccessibleRole.Grouping; }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            // Supplies the nested accessible object, which builds its name and description from
            // the legend.
            return new ChartLegendAccessibleObject(this);
        }

        public class ChartLegendAccessibleObject : EvralixControlAccessibleObject
        {
            /// <summary>
            /// The owning legend, read on every Name and Description query so the values follow
            /// later title and subtitle changes.
            /// </summary>
            private readonly ChartLegend _legend;

            public ChartLegendAccessibleObject(ChartLegend owner)
                : base(owner)
            {
                _legend = owner;
            }

            /// <summary>
            /// Precedence: an explicit AccessibleName, then "Legend: " plus the title text, then
            /// plain "Legend".
            /// </summary>
            public override string Name
            {
                get
                {
                    if (!string.IsNullOrEmpty(_legend.AccessibleName))
                    {
                        return _legend.AccessibleName;
                    }

                    if (_legend.Title != null && !string.IsNullOrEmpty(_legend.Title.Text))
                    {
                        return $"Legend: {_legend.Title.Text}";
                    }

                    return "Legend";
                }
                set { base.Name = value; }
            }

            /// <summary>
            /// Precedence: an explicit AccessibleDescription, then the subtitle text when the
            /// subtitle is visible, then the base description.
            /// </summary>
            public override string Description
            {
                get
                {
                    if (!string.IsNullOrEmpty(_legend.AccessibleDescription))
                    {
                        return _legend.AccessibleDescription;
                    }

                    // This reads m_subtitle directly, not through SubTitle, so the check does not
                    // force the subtitle visible.
                    if (_legend.m_subtitle != null && _legend.m_subtitle.Visible && !string.IsNullOrEmpty(_legend.m_subtitle.Text))
                    {
                        return _legend.m_subtitle.Text;
                    }

                    return base.Description;
                }
            }
        }
    }
}
