/*
 * Sizes, draws and saves a chart legend: a title, an optional "Time" subtitle for line and XY
 * charts, and one line-and-symbol sample per visible series, laid out in columns. UpdateSize
 * measures all the text with a throwaway Graphics, then stores the resulting size both in m_rect
 * and in the control's Size. Draw calls UpdateSize first, so DrawSeries can use the current text
 * width, text height and row count for placement. Two settings formats are paired:
 * WriteIniFile/UpdateIniFile/ReadIniFile use dotted keys under a prefix, while the "11" methods
 * use bare keys in a "section.prefix" section and also carry the subtitle and the three extra
 * fonts.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.Controls;
using EVRALIX.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX
{
    [Serializable]
    public class ChartLegend : EvralixControl
    {
        public Color TextColor { get => m_textcolor; set => m_textcolor = value; }
        public Color BgColor { get => m_bgcolor; set => m_bgcolor = value; }
        /// <summary>
        /// Changing the series font changes every measured title, so the setter re-runs UpdateSize;
        /// the colour and border setters change nothing measured and skip it.
        /// </summary>
        public Font Font { get => m_font; set { m_font = value; UpdateSize(); } }
        public Pen Border { get => m_border; set => m_border = value; }
        private DockStyle m_type;
        public DockStyle Type { get => m_type; set => m_type = value; }
        public float LineLength { get { return m_line_length; } set { m_line_length = value; UpdateSize(); } }
        public int ColumnCount { get { return m_colcnt; } set { m_colcnt = value; UpdateSize(); } }
        public int RowCount { get { return m_rowcnt; } }
        /// <summary>
        /// Reading Width or Height is not passive: it re-runs UpdateSize, which also resets the
        /// control's Size. A hidden legend reports 0 and leaves the stored size untouched.
        /// </summary>
        public virtual float Width { get { if (!m_visible) return 0; UpdateSize(); return this.m_width; } }
        public float Height { get { if (!m_visible) return 0; UpdateSize(); return this.m_height; } }
        public bool Visible { get => m_visible; set { m_visible = value; } }

        /// <summary>
        /// UpdateSize overwrites m_rect.Width and m_rect.Height with the computed size, so on a
        /// visible legend only the X and Y of the assigned rectangle are kept.
        /// </summary>
        public RectangleF Rect { get => m_rect; set { m_rect = value; UpdateSize(); } }
        private int m_prfcnt;

        protected ChartTitle m_title;
        public ChartTitle Title { get { return m_title; } set { m_title = value; UpdateSize(); } }
        protected ChartTitle m_subtitle;
        /// <summary>
        /// The getter sets the subtitle's Visible to true on every read, including the read that
        /// SetProperties makes on another legend.
        /// </summary>
        public ChartTitle SubTitle { get { m_subtitle.Visible = true; return m_subtitle; } set { m_subtitle = value; UpdateSize(); } }
        protected bool m_visible;
        protected RectangleF m_rect = new RectangleF();
        protected int m_seriescnt;

        public EVRALIXChart? Parent;
        public float m_width;

        public float m_height;

        public float m_textheight;
        public float m_textwidth;

        private Color m_textcolor = Color.Black;
        private Pen m_border = new Pen(Color.Black, 1);

        private Color m_bgcolor = Color.White;

        /// <summary>
        /// Number of legend columns. UpdateSize raises values below 1 to 1 before dividing by it.
        /// </summary>
        public int m_colcnt = 1;
        /// <summary>
        /// Derived by UpdateSize as the ceiling of visible series count over m_colcnt. DrawSeries
        /// fills each column top to bottom before starting the next.
        /// </summary>
        public int m_rowcnt = 1;
        public float m_line_length = 50;
        /// <summary>
        /// m_gap is the spacing between rows and around the sample line. m_padding is the outer
        /// margin and the space between columns.
        /// </summary>
        public float m_gap = 2;
        public float m_padding = 8;

        private DataPoint m_Pos = new DataPoint(100, 100f);

        private Font m_fontHeader = new Font(StringConstants.FontName, 10);
        public Font HeaderFont { get { return m_fontHeader; } set { m_fontHeader = value; UpdateSize(); this.Invalidate(); } }
        private Font m_fontTime= new Font(StringConstants.FontName, 10);
        public Font TimeFont { get { return m_fontTime; } set { m_fontTime = value; UpdateSize(); this.Invalidate(); } }
        protected Font m_fontText = new Font(StringConstants.FontName, 10);
        public Font TextFont { get { return m_fontText; } set { m_fontText = value; UpdateSize(); this.Invalidate(); } }
        public Font m_font = new Font(StringConstants.FontName, 10, FontStyle.Regular);

        /// <summary>
        /// The location is truncated to whole pixels. The title defaults to "Legend" at 12pt bold
        /// and the subtitle to "Time" at 10pt bold. No size is computed here; that happens on the
        /// first UpdateSize, Width/Height read or Draw.
        /// </summary>
        public ChartLegend(EVRALIXChart parent, PointF location, DockStyle dock)
        {
            this.Parent = parent;
            this.m_top_anchor = false;
            this.m_left_anchor = false;
            m_title = new ChartTitle(parent, dock, true, "Legend");
            m_title.Font = new Font(StringConstants.FontName, 12, FontStyle.Bold, GraphicsUnit.Point);
            m_subtitle = new ChartTitle(parent, dock,true, "Time");
            m_subtitle.Font = new Font(StringConstants.FontName, 10, FontStyle.Bold, GraphicsUnit.Point);
            this.Left = (int)location.X;
            this.Top = (int)location.Y;
            this.m_visible = true;
            this.DoubleBuffered = true;
            this.m_type = dock;
        }

        /// <summary>
        /// Parent must be set, because ChartType and ChartSeries are read without a null check. All
        /// totals are zeroed first, so each call recomputes from scratch.
        /// </summary>
        public virtual void UpdateSize()
        {
            if (!this.Visible)
            {
                return;
            }

            using (Graphics g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                m_textwidth = 0;
                m_textheight = 0;
                m_seriescnt = 0;
                m_height = 0;
                m_width = 0;
                int pos_index = 0;

                if (m_colcnt < 1)
                {
                    m_colcnt = 1;
                }
                // For a TIMELINE chart nothing is measured, so m_seriescnt and m_rowcnt stay 0.
                // The height then reduces to m_padding, and each column's width to line length
                // plus gap.
                if (Parent.ChartType != EVRALIXChart.CHARTTYPE.TIMELINE)
                {
                    var stringSize = g.MeasureString(m_title.Text, m_title.Font);
                    if (m_textwidth < stringSize.Width)
                    {
                        m_textwidth = stringSize.Width;
                    }
                    // The title contributes its own TextHeight plus one gap. The subtitle below
                    // adds only its TextHeight, with no gap.
                    m_height += m_title.TextHeight+m_gap;

                    if (Parent.ChartType == EVRALIXChart.CHARTTYPE.LINE || Parent.ChartType == EVRALIXChart.CHARTTYPE.XY)
                    {
                        stringSize = g.MeasureString(m_subtitle.Text, m_subtitle.Font);
                        if (m_textwidth < stringSize.Width)
                        {
                            m_textwidth = stringSize.Width;
                        }
                        m_height += m_subtitle.TextHeight;

                    }

                    pos_index = 0;

                    // Only series that are both visible and marked ShowLegend are counted.
                    // m_textheight and m_textwidth end up as the largest title measured, so every
                    // cell is sized to the widest entry.
                    foreach (ChartSeries series in Parent.ChartSeries)
                    {
                        if (series.Visible && series.ShowLegend)
                        {
                            stringSize = g.MeasureString(series.Title, m_font);
                            if (m_textheight < stringSize.Height)
                            {
                                m_textheight = stringSize.Height;
                            }
                            if (m_textwidth < stringSize.Width)
                            {
                                m_textwidth = stringSize.Width;
                            }
                            m_seriescnt++;

                        }
                    }
                }
                // Ceiling division. For example, 5 series in 2 columns gives (5 + 1) / 2 = 3 rows,
                // and 4 series gives 5 / 2 = 2.
                m_rowcnt = (m_seriescnt + (m_colcnt - 1)) / m_colcnt;
                m_height += (m_rowcnt) * (m_textheight + m_gap) + m_padding;

                // For example, with 2 columns, text width 60, line length 50, gap 2 and padding 8:
                // 2 × (60 + 50 + 2) + 1 × 8 = 232, and the outer padding on the next line brings
                // it to 240.
                m_width = m_colcnt * (m_textwidth + m_line_length + m_gap) + (m_colcnt - 1) * m_padding;
                m_width += m_padding;
                m_rect.Height = m_height;
                m_rect.Width = m_width;
                base.Size = new System.Drawing.Size((int)m_width, (int)m_height);
            }
        }

        /// <summary>
        /// Edges count as inside. The test uses m_rect, not the control bounds, so it depends on
        /// SetBounds or Rect having been set.
        /// </summary>
        public bool IsInside(Point point)
        {
            return point.X >= this.m_rect.Left && point.X <= this.m_rect.Right && point.Y >= this.m_rect.Top && point.Y <= this.m_rect.Bottom;
        }

        /// <summary>
        /// Only m_rect changes here. Its size is replaced by the computed one at the next
        /// UpdateSize, which Draw triggers.
        /// </summary>
        public void SetBounds(float x1, float y1, float x2, float y2)
        {
            this.m_rect = Utilities.RectangleF(x1, y1, x2, y2);
        }

        /// <summary>
        /// With reverse set, the background is not filled and the text brush is white. m_bgcolor
        /// and the border pen's colour are overwritten with white, so these values persist into
        /// later normal draws and into anything saved afterwards.
        /// </summary>
        public void Draw(Graphics g, bool reverse)
        {
            if (!this.Visible)
            {
                return;
            }
            if (Parent == null || !m_visible)
            {
                return;
            }
            // Recomputes text metrics and m_rowcnt before DrawSeries, which relies on them for
            // cell placement.
            this.UpdateSize();

            Brush forecolor;
            if (reverse == false)
            {
                forecolor = new SolidBrush(this.m_textcolor);
                g.FillRectangle(new SolidBrush(this.m_bgcolor), this.m_rect);
            }
            else
            {
                m_bgcolor = Color.White;
                forecolor = new SolidBrush(m_bgcolor);
            }

            if (reverse)
            {
                m_border.Color = Color.White;
            }

            if (m_border.Width != 0)
            {
                g.DrawRectangle(this.m_border, this.m_rect.Left, this.m_rect.Top, this.m_rect.Width, this.m_rect.Height);
            }
            // The title is inset by a quarter of the padding from the top-left corner and is one
            // title-text-height tall.
            this.m_title.SetBounds(this.m_rect.Left + this.m_padding / 4f, this.m_rect.Top + this.m_padding / 4f, this.m_rect.Right + this.m_padding / 4f, this.m_rect.Top + this.m_padding / 4f + this.m_title.TextHeight);
            // With no visible series m_rowcnt is 0. Clamping it keeps the division and modulo by
            // m_rowcnt in DrawSeries off zero.
            if (m_rowcnt < 1)
            {
                m_rowcnt = 1;
            }
            if (Parent.ChartType != EVRALIXChart.CHARTTYPE.TIMELINE)
            {
                m_title.Draw(g, reverse);
                DrawSeries(g, reverse, forecolor);
            }

        }
        /// <summary>
        /// Places each legend entry by its running index i. For example, with 3 rows, entries 0 to
        /// 4 land in column, row pairs (0,0), (0,1), (0,2), (1,0), (1,1).
        /// </summary>
        private void DrawSeries(Graphics g, bool reverse, Brush brush)
        {
            int column;
            int row_index;
            int i = 0;
            float column_width = this.m_textwidth + this.m_gap + this.m_line_length;
            float row_height = this.m_textheight;
            float y = 0f;
            float x1 = this.m_rect.Left + this.m_padding;
            float x;
            float y1 = this.m_rect.Top + this.m_padding + this.m_title.TextHeight + this.m_gap;
            float x2 = x1 + this.m_line_length + this.m_gap;


            float[] pos_len = new float[] { 0, 0, 0 };
            float symbol_margin = 2;
            SizeF datalen;
            x1 = this.m_rect.Left + this.m_padding;
            y1 = this.m_rect.Top + this.m_padding + this.m_title.TextHeight + this.m_gap;
            if (this.Parent.ChartType == EVRALIXChart.CHARTTYPE.LINE || this.Parent.ChartType == EVRALIXChart.CHARTTYPE.XY)
            {
                // For line and XY charts the subtitle sits where the first row would start, and
                // the rows are pushed down by its height plus a gap.
                this.m_subtitle.SetBounds(this.m_rect.Left + this.m_padding, y1, this.m_rect.Right + this.m_padding / 4f, y1 + this.m_subtitle.TextHeight);
                this.m_subtitle.Draw(g, reverse);
                y1 += m_subtitle.TextHeight + this.m_gap;
            }
                foreach (ChartSeries series in Parent.ChartSeries)
            {
                if (series.Visible && series.ShowLegend) 
                {
                    column = i / m_rowcnt;
                    row_index = i % m_rowcnt;
                    // Each column advances by the cell width plus one padding, matching the
                    // inter-column padding term used in UpdateSize.
                    x = this.m_rect.Left + this.m_padding + column * (column_width + this.m_padding);

                    datalen = g.MeasureString(series.Title, m_font);
                    // The first row of each column restarts at y1 less half the padding. Later
                    // rows step down by text height plus gap, so y carries over between iterations
                    // within a column.
                    if (row_index == 0)
                    {
                        y = y1 - this.m_padding / 2;
                    }
                    else
                    {
                        y += row_height + this.m_gap;
                    }
                    // Works out to x2 = x + line length. For example, with x = 8, gap 2 and line
                    // length 50: x1 = 6, x2 = 58, and the title starts at 58 + 2 = 60.
                    x1 = x - this.m_gap;
                    x2 = x1 + this.m_line_length + this.m_gap;

                    symbol_margin = 2;

                    float tmp;
                    tmp = x2 + symbol_margin;
                    g.DrawString(series.Title, m_font, brush, tmp, y);

                    // With a symbol of size 6, the line ends pull in by 3 each side (x1 = 9, x2 =
                    // 55), the line runs from 9 to 53, and the symbols are centred at 7 and 57.
                    if (series.ShowSymbol)
                    {
                        x1 += series.Symbol.Size / 2;
                    }
                    if (series.ShowSymbol)
                    {
                        x2 -= series.Symbol.Size / 2;
                    }
                    if (series.ShowLine)
                    {
                        // The sample line is drawn at the vertical middle of this entry's own
                        // measured title height, not the shared row height.
                        g.DrawLine(series.LineStyle, x1, y + datalen.Height / 2, x2 - m_gap, y + datalen.Height / 2);
                    }
                    if (series.ShowSymbol)
                    {
                        series.Symbol.DrawGDI(g, x1 - m_gap, y + datalen.Height / 2);
                        series.Symbol.DrawGDI(g, x2 + m_gap, y + datalen.Height / 2);
                    }
                    i++;

                }
            }
        }
        /// <summary>
        /// A convenience overload that always draws in normal, non-reversed colours.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (!this.Visible)
            {
                return;
            }
            this.Draw(g, false);
        }

        /// <summary>
        /// Copies layout and style from another legend. Reading legend.Height and legend.Width runs
        /// UpdateSize on the source, and gives 0 if it is hidden. The border pen and fonts are
        /// shared as the same objects rather than cloned. Title and subtitle copy themselves
        /// through their own SetProperties.
        /// </summary>
        public void SetProperties(ChartLegend legend, bool islayout = true,  bool updateText = false)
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

            m_title.SetProperties(legend.Title, islayout, updateText);
            m_subtitle.SetProperties(legend.SubTitle, islayout, updateText);
        }
        /// <summary>
        /// Writes the stored size as last computed, not a fresh measurement. This format holds
        /// neither the subtitle nor the header, time and text fonts; ReadIniFile reads the same
        /// dotted keys back.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".Height={0}", m_height);
            fo.WriteLine(prefix + ".Width={0}", this.m_width);
            m_title.WriteIniFile(fo, prefix + ".Title");
            IniFile.WritePen(fo, prefix + ".Border", this.m_border);
            fo.WriteLine(prefix + ".ColCount={0}", this.m_colcnt);
            fo.WriteLine(prefix + ".LineLength={0}", this.m_line_length);
            IniFile.WriteColor(fo, prefix+".BGColor={0}", m_bgcolor);
            IniFile.WriteColor(fo, prefix+".TextColor={0}", m_textcolor);
            IniFile.WriteFont(fo, prefix + ".Font", this.m_font);
            fo.WriteLine(prefix+".Visible={0}", m_visible);
            fo.WriteLine(prefix + ".Gap={0}", m_gap);
            fo.WriteLine(prefix + ".LocationX={0}", Location.X);
            fo.WriteLine(prefix + ".LocationY={0}", Location.Y);
        }

        /// <summary>
        /// Bare-key counterpart of WriteIniFile that also writes the subtitle and all four fonts,
        /// matching what ReadIniFile11 expects.
        /// </summary>
        public void WriteIniFile11(StreamWriter fo)
        {
            fo.WriteLine("Height={0}", m_height);
            fo.WriteLine("Width={0}", this.m_width);
            m_title.WriteIniFile(fo, "Title");
            m_subtitle.WriteIniFile(fo, "SubTitle");
            IniFile.WritePen(fo, "Border", this.m_border);
            fo.WriteLine("ColCount={0}", this.m_colcnt);
            fo.WriteLine("LineLength={0}", this.m_line_length);
            IniFile.WriteColor(fo, "BGColor={0}", m_bgcolor);
            IniFile.WriteColor(fo, "TextColor={0}", m_textcolor);
            IniFile.WriteFont(fo, "Font", this.m_font);
            IniFile.WriteFont(fo, "FontHeader", this.m_fontHeader);
            IniFile.WriteFont(fo, "FontTime", this.m_fontTime);
            IniFile.WriteFont(fo, "FontText", this.m_fontText);

            fo.WriteLine("Visible={0}", m_visible);
            fo.WriteLine("Gap={0}", m_gap);
            fo.WriteLine("LocationX={0}", Location.X);
            fo.WriteLine("LocationY={0}", Location.Y);
        }
        /// <summary>
        /// Sends the same prefixed keys as WriteIniFile to CommonLib.SaveSettingSession under the
        /// given section, with numbers and booleans converted by ToString.
        /// </summary>
        public void UpdateIniFile(string section, string prefix)
        {
            CommonLib.SaveSettingSession(section, prefix + ".Height", m_height.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".Width", this.m_width.ToString());
            m_title.UpdateIniFile(section, prefix + ".Title".ToString());
            IniFile.UpdatePen(section, prefix + ".Border", this.m_border);
            CommonLib.SaveSettingSession(section, prefix + ".ColCount", this.m_colcnt.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".LineLength", this.m_line_length.ToString());
            IniFile.UpdateColor(section, prefix + ".BGColor", m_bgcolor);
            IniFile.UpdateColor(section, prefix + ".TextColor", m_textcolor);
            IniFile.UpdateFont(section, prefix + ".Font", this.m_font);
            CommonLib.SaveSettingSession(section, prefix + ".Visible", m_visible.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".Gap", m_gap.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".LocationX", Location.X.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".LocationY", Location.Y.ToString());
        }

        /// <summary>
        /// Session counterpart of WriteIniFile11, using bare keys and including the subtitle and
        /// extra fonts.
        /// </summary>
        public void UpdateIniFile11(string section)
        {
            CommonLib.SaveSettingSession(section, "Height", m_height.ToString().ToString());
            CommonLib.SaveSettingSession(section, "Width", this.m_width.ToString());
            m_title.UpdateIniFile(section, "Title".ToString());
            m_subtitle.UpdateIniFile(section, "SubTitle".ToString());
            IniFile.UpdatePen(section, "Border", this.m_border);
            CommonLib.SaveSettingSession(section, "ColCount", this.m_colcnt.ToString());
            CommonLib.SaveSettingSession(section, "LineLength", this.m_line_length.ToString());
            IniFile.UpdateColor(section, "BGColor", m_bgcolor);
            IniFile.UpdateColor(section, "TextColor", m_textcolor);
            IniFile.UpdateFont(section, "Font", this.m_font);
            IniFile.UpdateFont(section, "FontHeader", this.m_fontHeader);
            IniFile.UpdateFont(section, "FontTime", this.m_fontTime);
            IniFile.UpdateFont(section, "FontText", this.m_fontText);
            CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
            CommonLib.SaveSettingSession(section, "Gap", m_gap.ToString());
            CommonLib.SaveSettingSession(section, "LocationX", Location.X.ToString());
            CommonLib.SaveSettingSession(section, "LocationY", Location.Y.ToString());
        }
        /// <summary>
        /// A missing Visible key defaults to shown here. If no border pen is stored, the current
        /// pen is kept through the null-coalescing fallback. UpdateSize later replaces the Height,
        /// Width and RowCnt read here, recomputing them from the series.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix, bool LoadData = false)
        {
            m_visible = fi.ReadBoolean(section, prefix + ".Visible", true);
            m_title.ReadIniFile(fi, section, prefix + ".Title", LoadData);
            m_border = fi.ReadPen(section, prefix + ".Border", null) ?? m_border;
            m_colcnt = fi.ReadInteger(section, prefix + ".ColCount", 1);
            m_height = (float)fi.ReadDouble(section, prefix + ".Height", 20);
            m_line_length = (float)fi.ReadDouble(section, prefix + ".LineLength", 50);
            m_rowcnt = fi.ReadInteger(section, prefix + ".RowCnt", 2);
            m_width = (float)fi.ReadDouble(section, prefix + ".Width", 20);
            int x = fi.ReadInteger(section, prefix + ".LocationX", 20);
            int y = fi.ReadInteger(section, prefix + ".LocationY", 20);
            Location = new Point(x, y);
            m_bgcolor = fi.ReadColor(section, prefix + ".BGColor", "ffffffff");
            m_textcolor = fi.ReadColor(section, prefix + ".TextColor", "ff000000");
            m_font = fi.ReadFont(section, prefix + ".Font");
            m_gap= (float)fi.ReadDouble(section, prefix + ".Gap", 2);
        }
        public void ReadIniFile11(IniFile fi, string section, string prefix, bool LoadData = false)
        {
            
            // Settings live in a section named section + "." + prefix. If that section is empty or
            // absent, nothing is changed and the constructor defaults remain.
            string section1 = section + "." + prefix;
            Dictionary<string, string> tmp = new Dictionary<string, string>();
            tmp = fi.ReadSection(section1);
            if (tmp.Count > 0)
            {
                // Unlike ReadIniFile, a missing Visible key means hidden here. The border is taken
                // as read, with no fallback to the current pen.
                m_visible = fi.ReadBoolean(section1, "Visible", false);
                m_title.ReadIniFile(fi, section1, "Title", LoadData);
                m_subtitle.ReadIniFile(fi, section1, "SubTitle", LoadData);
                m_border = fi.ReadPen(section1, "Border", null);
                m_colcnt = fi.ReadInteger(section1, "ColCount", 1);
                m_height = (float)fi.ReadDouble(section1, "Height", 20);
                m_line_length = (float)fi.ReadDouble(section1, "LineLength", 50);
                m_rowcnt = fi.ReadInteger(section1, "RowCnt", 2);
                m_width = (float)fi.ReadDouble(section1, "Width", 20);
                int x = fi.ReadInteger(section1, "LocationX", 20);
                int y = fi.ReadInteger(section1, "LocationY", 20);
                Location = new Point(x, y);
                m_bgcolor = fi.ReadColor(section1, "BGColor", "ffffffff");
                m_textcolor = fi.ReadColor(section1, "TextColor", "ff000000");
                m_font = fi.ReadFont(section1, "Font");
                m_fontHeader = fi.ReadFont(section1, "FontHeader");
                m_fontTime = fi.ReadFont(section1, "FontTime");
                m_fontText = fi.ReadFont(section1, "FontText");
                m_gap = (float)fi.ReadDouble(section1, "Gap", 2);
            }
        }
        /// <summary>
        /// Returns the title text, which is "Legend" unless it has been changed or loaded.
        /// </summary>
        public override string ToString()
        {
            return Title.Text;
        }
    }
}
