/*
 * Holds one chart title's text, font, colors, docking and visibility. It measures the title, draws
 * it centered in a bounding box, and saves or loads its settings. Draw centers the text using the
 * size cached in m_text_size, and only TextWidth and TextHeight refresh that cache. So one of them
 * has to be read after Text or Font changes and before drawing. Settings are stored either as
 * prefixed keys in a shared section or as bare keys in a section of their own. They are written
 * through a StreamWriter or CommonLib.SaveSettingSession and read back through IniFile.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace EVRALIX
{
    /// <summary>
    /// A chart title owned by an EVRALIXChart. When docked Left or Right it is drawn rotated, so its
    /// width and height swap roles.
    /// </summary>
    [Serializable]
    public class ChartTitle
    {
        /// <summary>
        /// Draw does nothing while this is null; only the constructor assigns it.
        /// </summary>
        private EVRALIXChart m_parent = null;
        string m_text;
        /// <summary>
        /// Unrotated text size cached by TextWidth and TextHeight and reused by Draw for centering;
        /// it stays zero until one of them is read.
        /// </summary>
        SizeF m_text_size = new SizeF();
        /// <summary>
        /// Area the title is centered in, set through SetBounds or BoundingBox; IsInside tests
        /// against it.
        /// </summary>
        RectangleF m_rect = new RectangleF();

        private System.Windows.Forms.DockStyle m_dock;
        private bool m_visible;
        private Font m_font;
        /// <summary>
        /// When true, Draw fills the whole bounding box with BgColor before drawing the text.
        /// </summary>
        public bool IsFillBgColor = false;
        public Color Color { get; set; }
        public Color BgColor { get; set; }
        public string Text { get { return m_text; } set { m_text = value; } }
        public Font Font { get { return m_font; } set { m_font = value; } }
        public System.Windows.Forms.DockStyle Dock { get { return m_dock; } set { m_dock = value; } }
        /// <summary>
        /// Space the title takes across the layout. For Left or Right docking the text runs
        /// vertically, so the measured height is returned. Returns 0 only when the title is hidden
        /// and ShowFrame is off; either flag alone makes it measure.
        /// </summary>
        public float TextWidth
        {
            get
            {
                if (!ShowFrame && !m_visible) return 0;
                // Refreshing the cache here is what keeps Draw's centering in step with the
                // current text and font.
                m_text_size = Utilities.GetTextSize(m_text, m_font);
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right) return m_text_size.Height;
                else return m_text_size.Width;
            }
        }
        /// <summary>
        /// Mirrors TextWidth on the other axis; e.g. a text measured 80 by 14 docked Left gives
        /// TextWidth 14 and TextHeight 80, while docked Top it gives 80 and 14.
        /// </summary>
        public float TextHeight
        {
            get
            {
                if (!ShowFrame && !m_visible) return 0;

                m_text_size = Utilities.GetTextSize(m_text, m_font);
                if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
                    return m_text_size.Width;
                else
                    return m_text_size.Height;
            }
        }
        public RectangleF BoundingBox { get { return m_rect; } set { m_rect = value; } }
        public bool Visible { get { return m_visible; } set { m_visible = value; } }
        /// <summary>
        /// Starts with a 10-point bold font in StringConstants.FontName, black text and a
        /// transparent background; ShowFrame and IsFillBgColor keep their false initializers.
        /// </summary>
        public ChartTitle(EVRALIXChart parent, System.Windows.Forms.DockStyle dock, bool isVisible, string text)
        {
            m_parent = parent;
            m_dock = dock;
            m_font = new Font(StringConstants.FontName, 10, FontStyle.Bold, GraphicsUnit.Point);
            Color = Color.Black;
            BgColor = Color.Transparent;
            m_visible = isVisible;
            Text = text;
        }

        /// <summary>
        /// Copies another title's dock, font, colors, visibility and text, building a new Font so
        /// the two titles don't share one; ShowFrame, IsFillBgColor and the bounding box keep their
        /// current values.
        /// </summary>
        public void GetTitle(ChartTitle title)
        {
            m_dock = title.Dock;
            m_font = new Font(title.Font.Name, title.Font.Size, title.Font.Style, GraphicsUnit.Point);
            Color = title.Color;
            BgColor = title.BgColor;
            m_visible = title.Visible;
            Text = title.Text;
        }
        /// <summary>
        /// Takes two corner points rather than a position and size.
        /// </summary>
        public void SetBounds(float x1, float y1, float x2, float y2)
        {
            m_rect = Utilities.RectangleF(x1, y1, x2, y2);
        }
        /// <summary>
        /// Edges count as inside, so a point exactly on the boundary hits the title.
        /// </summary>
        public bool IsInside(Point point)
        {
            if (!(point.X >= m_rect.Left &&
                point.Y >= m_rect.Top &&
                point.X <= m_rect.Right &&
                point.Y <= m_rect.Bottom))
                return false;
            return true;
        }
        public void Draw(Graphics g, bool reverse)
        {
            // A hidden title draws nothing, not even its background, although TextWidth and
            // TextHeight still report a size when ShowFrame is set.
            if (m_parent == null || !m_visible)
                return;
            // Saving the state lets Restore undo the translate and rotate below, so they don't
            // carry over to later drawing on the same Graphics.
            System.Drawing.Drawing2D.GraphicsState gState = g.Save();
            if (IsFillBgColor)
                g.FillRectangle(new SolidBrush(BgColor), m_rect);
            if (m_dock == System.Windows.Forms.DockStyle.Left || m_dock == System.Windows.Forms.DockStyle.Right)
            {
                // Moves the origin to the box center and turns it 270 degrees so the text reads
                // upward; drawing at minus half the unrotated size then puts the text center on
                // the box center.
                g.TranslateTransform(m_rect.X + m_rect.Width / 2, m_rect.Y + m_rect.Height / 2);
                g.RotateTransform(270);
                // reverse draws the text in BgColor instead of Color.
                if (reverse)
                    g.DrawString(Text, Font, new SolidBrush(BgColor), -m_text_size.Width / 2, -m_text_size.Height / 2);
                else
                    g.DrawString(Text, Font, new SolidBrush(Color), -m_text_size.Width / 2, -m_text_size.Height / 2);
            }
            else
            {
                // Centers within the box: for X 10, width 100 and a text width of 40, the text
                // starts at 10 + (100 - 40) / 2 = 40.
                if (reverse)
                    g.DrawString(Text, Font, new SolidBrush(BgColor), m_rect.X + (m_rect.Width - m_text_size.Width) / 2, m_rect.Y + (m_rect.Height - m_text_size.Height) / 2);
                else
                    g.DrawString(Text, Font, new SolidBrush(Color), m_rect.X + (m_rect.Width - m_text_size.Width) / 2, m_rect.Y + (m_rect.Height - m_text_size.Height) / 2);
            }
            g.Restore(gState);
        }
        public void Draw(Graphics g)
        {
            Draw(g, false);
        }
        /// <summary>
        /// Converts position and size to corners, e.g. 5, 5, 200, 20 becomes (5, 5) and (205, 25).
        /// </summary>
        public void Draw(Graphics g, float x, float y, float w, float h)
        {
            SetBounds(x, y, x + w, y + h);
            Draw(g);
        }
        /// <summary>
        /// Writes one prefix.Key=value line per setting so several objects can share one section;
        /// the dock is stored as its integer DockStyle value, and IsFillBgColor is not written.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            fo.WriteLine(prefix + ".Text={0}", m_text);
            fo.WriteLine(prefix + ".Type={0}", (int)m_dock);
            fo.WriteLine(prefix + ".Visible={0}", m_visible);
            fo.WriteLine(prefix + ".ShowFrame={0}", ShowFrame);

            IniFile.WriteColor(fo, prefix + ".Color={0}", Color);
            IniFile.WriteColor(fo, prefix + ".BgColor={0}", BgColor);
            IniFile.WriteFont(fo, prefix + ".Font", m_font);
        }
        /// <summary>
        /// Same values with bare keys for a section of its own, the layout ReadIniFile11 reads from
        /// a section named section.prefix.
        /// </summary>
        public void WriteIniFile11(StreamWriter fo)
        {
            fo.WriteLine("Text={0}", m_text);
            fo.WriteLine("Type={0}", (int)m_dock);
            fo.WriteLine("Visible={0}", m_visible);
            fo.WriteLine("ShowFrame={0}", ShowFrame);
            IniFile.WriteColor(fo, "Color={0}", Color);
            IniFile.WriteColor(fo, "BgColor={0}", BgColor);
            IniFile.WriteFont(fo, "Font", m_font);
        }
        /// <summary>
        /// Saves the same prefixed keys as WriteIniFile through CommonLib.SaveSettingSession
        /// instead of a stream.
        /// </summary>
        public void UpdateIniFile(string section, string prefix)
        {
            CommonLib.SaveSettingSession(section, prefix + ".Text", m_text);
            CommonLib.SaveSettingSession(section, prefix + ".Type", ((int)m_dock).ToString());
            CommonLib.SaveSettingSession(section, prefix + ".Visible", m_visible.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".ShowFrame", ShowFrame.ToString());

            IniFile.UpdateColor(section, prefix + ".Color", Color);
            IniFile.UpdateColor(section, prefix + ".BgColor", BgColor);
            IniFile.UpdateFont(section, prefix + ".Font", m_font);
        }
        public void UpdateIniFile11(string section)
        {
            CommonLib.SaveSettingSession(section, "Text", m_text);
            CommonLib.SaveSettingSession(section, "Type", ((int)m_dock).ToString());
            CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
            CommonLib.SaveSettingSession(section, "ShowFrame", ShowFrame.ToString());

            IniFile.UpdateColor(section, "Color", Color);
            IniFile.UpdateColor(section, "BgColor", BgColor);
            IniFile.UpdateFont(section, "Font", m_font);
        }
        /// <summary>
        /// Copies style from another title; a null source changes nothing. Text is copied only with
        /// updateText, dock and visibility only with isOpt; ShowFrame, colors, a new copy of the
        /// font and IsFillBgColor are always copied.
        /// </summary>
        public void SetProperties(ChartTitle title, bool isOpt = true, bool updateText = false)
        {
            if (title == null) return;
            if (updateText) m_text = title.Text;
            if (isOpt)
            {
                m_dock = title.m_dock;
                m_visible = title.Visible;

            }
            ShowFrame = title.ShowFrame;
            Color = title.Color;
            BgColor = title.BgColor;
            m_font = new Font(title.Font.Name, title.Font.Size, title.Font.Style, GraphicsUnit.Point);
            IsFillBgColor = title.IsFillBgColor;
        }

        /// <summary>
        /// Saved and loaded with the other settings; it also makes TextWidth and TextHeight measure
        /// the text while the title is hidden.
        /// </summary>
        public bool ShowFrame = false;

        /// <summary>
        /// Loads nothing unless the section has entries and a non-empty prefix.Visible key, so a
        /// section without this title's keys leaves it unchanged. Text and dock are taken only with
        /// LoadAxisTitle. Missing Visible and ShowFrame keys keep the current values, while colors
        /// fall back to a fixed color string and the font is whatever ReadFont returns.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix, bool LoadAxisTitle = false)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret = fi.ReadSection(section);
            if(ret.Count > 0) 
            {
                string buff = fi.ReadString(section, prefix + ".Visible", "");
                if (buff != null && buff.Length > 0)
                {
                    if (LoadAxisTitle)
                    {
                        m_text = fi.ReadString(section, prefix + ".Text", "");
                        m_dock = (System.Windows.Forms.DockStyle)fi.ReadInteger(section, prefix + ".Type", (int)m_dock);
                    }
                    m_visible = fi.ReadBoolean(section, prefix + ".Visible", m_visible);
                    ShowFrame = fi.ReadBoolean(section, prefix + ".ShowFrame", ShowFrame);

                    Color = fi.ReadColor(section, prefix + ".Color", "ff000000");
                    BgColor = fi.ReadColor(section, prefix + ".BgColor", "ff000000");
                    m_font = fi.ReadFont(section, prefix + ".Font");
                }
            }
        }
        /// <summary>
        /// Reads the bare keys WriteIniFile11 writes, only when the section section.prefix has
        /// entries; a key missing there resets its field to 0, false or an empty string instead of
        /// keeping the current value.
        /// </summary>
        public void ReadIniFile11(IniFile fi, string section, string prefix, bool loadTitle=false)
        {
            string Section = section + "." + prefix;
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret = fi.ReadSection(Section);
            if(ret.Count> 0)
            {
                m_text = fi.ReadString(Section, "Text", "");
                m_dock = (System.Windows.Forms.DockStyle)fi.ReadInteger(Section, "Type", 0);
                m_visible = fi.ReadBoolean(Section, "Visible", false);
                ShowFrame = fi.ReadBoolean(Section, "ShowFrame", false);

                Color = fi.ReadColor(Section, "Color", "ff000000");
                BgColor = fi.ReadColor(Section, "BgColor", "ff000000");
                m_font = fi.ReadFont(Section, "Font");
            }
        }
    }
}
