/*
 * Draws a boxed block of free text over a chart's plot area and saves or loads its look and
 * position. Draw receives the plot rectangle and first fetches the primary axes from the owning
 * chart. It then sets a vertical line and Transformation along the plot's left edge and pulls
 * Location back inside the rectangle. Finally it paints the background, border and text. Min and
 * Max feed that Transformation through SetLine. Settings are stored as prefixed or bare keys, with
 * line breaks escaped so the text fits on one line, and the escapes become line breaks again when
 * read back.
 */
using System;
using EVRALIX.Common;
using System.Drawing;
using EVRALIX.Common.SystemHelpers;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EVRALIX
{
    [Serializable]
    public class Comments
    {
        /// <summary>
        /// Regular 10-point font until a read or SetProperties replaces it; SetProperties makes it
        /// the same Font object as the source's.
        /// </summary>
        private Font m_font = new Font(StringConstants.FontName, 10, FontStyle.Regular);
        private RectangleF m_rect = new RectangleF();
        private EVRALIXChart m_parent;
        /// <summary>
        /// Rebuilt by SetLine from its current type, the Min and Max range and the line's end
        /// coordinates.
        /// </summary>
        private Transformation m_trans = new Transformation();
        /// <summary>
        /// End points last passed to SetLine; Draw sets them to the bottom-left and top-left
        /// corners of the plot rectangle.
        /// </summary>
        private DataPoint m_begin;
        private DataPoint m_end;
        /// <summary>
        /// Range handed to the Transformation in SetLine, exposed as Min and Max; a change takes
        /// effect at the next SetLine.
        /// </summary>
        private float m_pmax = 1.0f, m_pmin = 0;
        private ChartAxis m_xaxis;
        private ChartAxis m_yaxis;

        public bool Visible { get; set; } = false;
        public Font Font { get { return m_font; } set { m_font = value; } }
        /// <summary>
        /// Returned by ToString, so the comment appears under this name wherever it is turned into
        /// a string; it is not saved with the other settings.
        /// </summary>
        public string Title = "Noname";
        public string Text = "None";
        public Color TextColor = Color.Black;
        public Color BgColor = Color.White;
        /// <summary>
        /// Top-left corner of the box; being a field lets Draw assign Location.X and Location.Y
        /// directly, which would not compile if it became a property.
        /// </summary>
        public PointF Location; //location of the comment bank
        /// <summary>
        /// Set by Draw from the measured text and used for the background and border; not saved.
        /// </summary>
        public SizeF Size;
        public bool FillBG = true;  // along with the bank
        public float Min { get { return m_pmin; } set { m_pmin = value; } }
        public float Max { get { return m_pmax; } set { m_pmax = value; } }

        /// <summary>
        /// Starts the box at the legend's top-left corner and caches the primary axes, which Draw
        /// looks up again on every call.
        /// </summary>
        public Comments(EVRALIXChart parent)
        {
            Location = new PointF(parent.Legend.Left, parent.Legend.Top);
            m_parent = parent;
            if (m_parent != null)
            {
                m_xaxis = m_parent.PrimaryXAxis();
                m_yaxis = m_parent.PrimaryYAxis();
            }
        }
        public SizeF GetSize(Graphics g)
        {
            string[] strs = Text.Split('\n');
            float width = 0;
            float height = 0;
            foreach(var p in strs)
            {
                SizeF sizeF = g.MeasureString(p, m_font);
                if (width < sizeF.Width) width = sizeF.Width;
                height += sizeF.Height + 4;
            }
            return new SizeF(width, height);
        }
        /// <summary>
        /// Takes two corners; Draw uses it for the strip left of the plot, as wide as the chart's
        /// left axis.
        /// </summary>
        public void SetBounds(float x1, float y1, float x2, float y2)
        {
            m_rect = Utilities.RectangleF(x1, y1, x2, y2);
        }
        /// <summary>
        /// Equal Y values mean a horizontal line, so its X coordinates go into the Transformation;
        /// otherwise its Y coordinates do. Draw passes points with equal X, so the Y branch runs
        /// with end.Y as the plot top and begin.Y as the plot bottom.
        /// </summary>
        public void SetLine(DataPoint begin, DataPoint end)
        {
            m_begin = begin;
            m_end = end;
            if (m_begin.Y == m_end.Y)
                m_trans = new Transformation(m_trans.Type, m_pmin, m_pmax, m_end.X, m_begin.X);
            else
                m_trans = new Transformation(m_trans.Type, m_pmin, m_pmax, m_end.Y, m_begin.Y);
        }
        public void Draw(Graphics g, RectangleF r)
        {
            if (Visible)
            {
                m_xaxis = m_parent.PrimaryXAxis();
                m_yaxis = m_parent.PrimaryYAxis();
                SetLine(new DataPoint(r.Left, r.Bottom), new DataPoint(r.Left, r.Top));
                
                SetBounds(r.Left - m_parent.LeftAxis.Width, r.Bottom, r.Left, r.Top);

                // Each coordinate is checked separately: an X outside Left..Right snaps to r.Left
                // and a Y outside Top..Bottom snaps to r.Top, e.g. X 10 with Left 50 and Right 400
                // becomes 50 while an in-range Y is kept.
                if(Location.X < r.Left || Location.X > r.Right) Location.X = r.Left;
                if(Location.Y < r.Top || Location.Y > r.Bottom) Location.Y = r.Top;

                // Measured on every draw so the box fits the current text and font; only the
                // top-left corner is held inside the plot, so long text can extend past its right
                // or bottom edge.
                Size = g.MeasureString(Text, m_font);
                Brush brush = new SolidBrush(Color.White);

                if (FillBG)
                {
                    {
                        RectangleF rect = new RectangleF(Location.X, Location.Y, Size.Width, Size.Height);
                        brush = new SolidBrush(BgColor);
                        g.FillRectangle(brush, rect);
                    }
                }

                // The border is drawn whether or not FillBG is set, using a thin black pen.
                g.DrawRectangle(new Pen(Color.Black, 0.01f), Location.X, Location.Y, Size.Width, Size.Height);

                brush = new SolidBrush(TextColor);
                // Text is inset 1 unit from the box corner so it clears the border.
                g.DrawString(Text, m_font, brush, Location.X + 1, Location.Y + 1);
            }
        }
        public override string ToString()
        {
            return Title;
        }
        /// <summary>
        /// Strips carriage returns and turns each line feed into a literal backslash-n so
        /// multi-line text fits on one line, e.g. A, CR, LF, B is saved as A\nB; a null Text is
        /// saved empty. FillBG is stored under useBGTitle.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string prefix)
        {
            IniFile.WriteColor(fo, prefix + ".Textcolor={0}", TextColor);
            fo.WriteLine(prefix + ".Visible={0}", Visible);
            fo.WriteLine(prefix + ".Text={0}", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            IniFile.WriteColor(fo, prefix + ".Bgcolor={0}", BgColor);
            IniFile.WriteFont(fo, prefix + ".Font", m_font);
            fo.WriteLine(prefix + ".useBGTitle={0}", FillBG);
            fo.WriteLine(prefix + ".CommentLocX={0}", Location.X);
            fo.WriteLine(prefix + ".CommentLocY={0}", Location.Y);
        }
        /// <summary>
        /// Saves the same prefixed keys and text escaping as WriteIniFile through
        /// CommonLib.SaveSettingSession.
        /// </summary>
        public void UpdateIniFile(string section, string prefix)
        {
            IniFile.UpdateColor(section, prefix + ".Textcolor", TextColor);
            CommonLib.SaveSettingSession(section, prefix + ".Visible", Visible.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".Text", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            IniFile.UpdateColor(section, prefix + ".Bgcolor", BgColor);
            IniFile.UpdateFont(section, prefix + ".Font", m_font);
            CommonLib.SaveSettingSession(section, prefix + ".useBGTitle", FillBG.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".CommentLocX", Location.X.ToString());
            CommonLib.SaveSettingSession(section, prefix + ".CommentLocY", Location.Y.ToString());
        }
        /// <summary>
        /// Overwrites every setting even when its key is missing, falling back to hidden, the text
        /// None, no background fill and a fixed color string; only Location falls back to its
        /// current value. Each escaped backslash-n becomes Environment.NewLine, reversing the write
        /// side.
        /// </summary>
        public void ReadIniFile(IniFile fi, string section, string prefix)
        {
            Visible = fi.ReadBoolean(section, prefix + ".Visible", false);
            Text = fi.ReadString(section, prefix + ".Text", "None").Replace("\\n", Environment.NewLine);
            TextColor = fi.ReadColor(section, prefix + ".Textcolor", "ff000000");
            BgColor = fi.ReadColor(section, prefix + ".Bgcolor", "ff000000");
            m_font = fi.ReadFont(section, prefix + ".Font");
            FillBG = fi.ReadBoolean(section, prefix + ".useBGTitle", false);
            Location = new PointF((float)fi.ReadDouble(section, prefix + ".CommentLocX", Location.X),
                                        (float)fi.ReadDouble(section, prefix + ".CommentLocY", Location.Y));
        }
        /// <summary>
        /// Bare-key form of UpdateIniFile for a section of its own.
        /// </summary>
        public void UpdateIniFile11(string section)
        {
            IniFile.UpdateColor(section, "Textcolor", TextColor);
            CommonLib.SaveSettingSession(section, "Visible", Visible.ToString());
            CommonLib.SaveSettingSession(section, "Text", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            IniFile.UpdateColor(section, "Bgcolor", BgColor);
            IniFile.UpdateFont(section, "Font", m_font);
            CommonLib.SaveSettingSession(section, "useBGTitle", FillBG.ToString());
            CommonLib.SaveSettingSession(section, "CommentLocX", Location.X.ToString());
            CommonLib.SaveSettingSession(section, "CommentLocY", Location.Y.ToString());
        }
        /// <summary>
        /// Bare-key form of WriteIniFile.
        /// </summary>
        public void WriteIniFile11(StreamWriter fo)
        {
            IniFile.WriteColor(fo, "Textcolor={0}", TextColor);
            fo.WriteLine("Visible={0}", Visible);
            fo.WriteLine("Text={0}", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
            IniFile.WriteColor(fo, "Bgcolor={0}", BgColor);
            IniFile.WriteFont(fo, "Font", m_font);
            fo.WriteLine("useBGTitle={0}", FillBG);
            fo.WriteLine("CommentLocX={0}", Location.X);
            fo.WriteLine("CommentLocY={0}", Location.Y);
        }

        /// <summary>
        /// Reads the bare keys from the section section.prefix and changes nothing when that
        /// section has no entries.
        /// </summary>
        public void ReadIniFile11(IniFile fi, string section, string prefix)
        {
            string Section = section + "." + prefix;
            Dictionary<string, string> ret = new Dictionary<string, string>();
            ret = fi.ReadSection(Section);
            if(ret.Count > 0)
            {
                Visible = fi.ReadBoolean(Section, "Visible", false);
                Text = fi.ReadString(Section, "Text", "None").Replace("\\n", Environment.NewLine);
                TextColor = fi.ReadColor(Section, "Textcolor", "ff000000");
                BgColor = fi.ReadColor(Section, "Bgcolor", "ff000000");
                m_font = fi.ReadFont(Section, "Font");
                FillBG = fi.ReadBoolean(Section, "useBGTitle", false);
                Location = new PointF((float)fi.ReadDouble(Section, "CommentLocX", Location.X),
                                            (float)fi.ReadDouble(Section, "CommentLocY", Location.Y));
            }
        }

        /// <summary>
        /// Copies look, visibility and position but not Text, Title or Size; the Font reference is
        /// shared rather than copied, so both comments then use one Font object.
        /// </summary>
        public void SetProperties(Comments comment)
        {
            Visible = comment.Visible;
            TextColor = comment.TextColor;
            BgColor = comment.BgColor;
            m_font = comment.Font;
            FillBG = comment.FillBG;
            Location = comment.Location;
        }
    }
}
