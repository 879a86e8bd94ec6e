/*
 * Holds three chart parts and one event payload. ChartTitle is a dockable caption that tracks
 * whether its text was generated or typed, measures itself, and draws itself centred in a box,
 * rotated when docked left or right. Comments is a text box kept inside the plot rectangle and
 * drawn with an optional background and a frame. DateAxis stores date-tick settings and can derive
 * a tick unit, format and frequency from a span in days. Each part persists through a prefixed-key
 * layout in a shared section and an "11" layout that uses bare keys in a section named section +
 * "." + prefix.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EVRALIX;

/// <summary>
/// Draw uses the text size cached by the TextWidth or TextHeight getter, so a layout pass must read
/// one of them before Draw for the caption to be centred.
/// </summary>
[Serializable()]
public class ChartTitle
{
    public Color Color { get; set; }
    public Color BgColor { get; set; }
    /// <summary>
    /// Draw fills the background only when this is set, and it starts false, so BgColor alone
    /// paints nothing.
    /// </summary>
    public bool IsFillBgColor;
    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            m_text = value;
        }
    }
    public Font Font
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
    /// <summary>
    /// Returns true if user typped text, false if user changed indicator and we changed text,
    /// null if we haven't changed it. Used so title can be updated as algorithm changes.
    /// </summary>
    public bool? TextUserSet { get; set; }
    /// <summary>
    /// Last text passed to ShowGenerated; SetTypedText compares typed text against it to decide
    /// whether the user really changed anything.
    /// </summary>
    public string GeneratedText { get; set; }
    public DockStyle Dock
    {
        get
        {
            return m_dock;
        }
        set
        {
            m_dock = value;
        }
    }
    /// <summary>
    /// Along the layout axis: for a title docked left or right, width and height are swapped
    /// because Draw rotates the text. For example, text measuring 120 by 16 gives TextWidth 16 and
    /// TextHeight 120.
    /// </summary>
    public float TextWidth
    {
        get
        {
            // Returns 0 only when both the frame and the title are hidden; a hidden title with
            // ShowFrame set still reserves space.
            if (!this.ShowFrame && !m_visible)
                return 0;
            // Remeasures on every read and caches the result in m_text_size, which Draw later uses
            // to centre the text.
            m_text_size = Utilities.GetTextSize(m_text, m_font);
            if (m_dock == DockStyle.Left || m_dock == DockStyle.Right)
                return m_text_size.Height;
            else
                return m_text_size.Width;
        }
    }
    /// <summary>
    /// Mirrors TextWidth with the axes swapped, so a title docked left or right reports its
    /// measured width as its height.
    /// </summary>
    public float TextHeight
    {
        get
        {
            if (!this.ShowFrame && !m_visible)
                return 0;
            m_text_size = Utilities.GetTextSize(m_text, m_font);

            if (m_dock == DockStyle.Left || m_dock == DockStyle.Right)
                return m_text_size.Width;
            else
                return m_text_size.Height;
        }
    }
    public RectangleF BoundingBox
    {
        get
        {
            return m_rect;
        }
        set
        {
            m_rect = value;
        }
    }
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
    private EVRALIXChart m_parent;
    private string m_text;
    /// <summary>
    /// Unrotated text size, written only by the TextWidth and TextHeight getters and read by Draw.
    /// </summary>
    private SizeF m_text_size;
    private RectangleF m_rect;
    private DockStyle m_dock;
    private bool m_visible;
    private Font m_font;
    public bool ShowFrame;

    /// <summary>
    /// Creates ChartTitle object instance <see cref="ChartTitle(EVRALIXChart, DockStyle, bool, string)"/>
    /// </summary>
    public ChartTitle(EVRALIXChart parent, DockStyle dock, bool isVisible, string text)
    {
        m_parent = parent;
        m_dock = dock;
        // New titles start with a bold 10-point font in black on transparent, with the frame and
        // background fill off.
        m_font = new Font(StringConstants.FontName, 10, FontStyle.Bold, GraphicsUnit.Point);
        this.Color = System.Drawing.Color.Black;
        this.BgColor = System.Drawing.Color.Transparent;

        m_visible = isVisible;
        this.Text = text;
    }

    /// <summary>
    /// Displays the specified text, overwriting the existing text.
    /// </summary>
    public void ShowGenerated(string text)
    {
        // Marks the text as not typed, so later ShowGeneratedUnlessTyped calls may replace it
        // again.
        GeneratedText = text;
        m_text = text;
        this.TextUserSet = false;
    }

    /// <summary>
    /// Displays whatever was most recently generated UNLESS the user has typed
    /// his own string, in which case display his string.
    /// </summary>
    public void ShowGeneratedUnlessTyped()
    {
        bool? typed = this.TextUserSet;
        // Only a false flag allows regeneration: null (never set) and true (typed by the user)
        // both leave the current text alone.
        if (typed == false && this.GeneratedText != null)
        {
            ShowGenerated(GeneratedText);
        }
    }

    /// <summary>
    /// Displays text entered by the user.
    /// </summary>
    public void SetTypedText(string text)
    {
        // Re-entering the current text is a no-op, so the flag is not flipped by a redundant set.
        if (text == m_text)
            return;
        m_text = text;
        // Typing back exactly the generated string counts as not user-set (false), so the title
        // stays eligible for regeneration; any other text, or any text when nothing was generated,
        // sets true.
        this.TextUserSet = (GeneratedText == null || text != GeneratedText);
    }

    // Copy the properties from other but don't copy location or size.
    public void GetTitle(ChartTitle title)
    {
        // Copies from the argument into this instance. Bounds, ShowFrame, IsFillBgColor and
        // GeneratedText are not copied, and the font is rebuilt as a new point-sized instance
        // rather than shared.
        m_dock = title.Dock;
        m_font = new Font(title.Font.Name, title.Font.Size,
            title.Font.Style, GraphicsUnit.Point);
        this.Color = title.Color;
        this.BgColor = title.BgColor;
        m_visible = title.Visible;
        this.Text = title.Text;
        this.TextUserSet = title.TextUserSet;
    }

    /// <summary>
    /// Takes two corner coordinates, not a width and height; the five-argument Draw converts its
    /// width and height into the second corner.
    /// </summary>
    public void SetBounds(float x1, float y1, float x2, float y2)
    {
        m_rect = GeometryHelpers.RectangleF(x1, y1, x2, y2);
    }

    public bool IsInside(Point point)
    {
        // Edges are inclusive, so a point exactly on the border counts as inside.
        if (point.X >= m_rect.Left && point.X <= m_rect.Right &&
            point.Y >= m_rect.Top && point.Y <= m_rect.Bottom)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Draw(Graphics g, bool reverse)
    {
        // Without a parent, nothing is drawn even when the title is visible.
        if (m_parent == null || !m_visible)
        {
            return;
        }

        //Draw Rect for Background
        System.Drawing.Drawing2D.GraphicsState saveState = g.Save();

        // The background is painted before the transform, so it always covers the unrotated
        // bounding box.
        if (this.IsFillBgColor)
        {
            g.FillRectangle(ChartResources.GetBrush(this.BgColor), m_rect);
        }

        // Title on the left or right should be rotated 90 degrees.
        if (m_dock == DockStyle.Left || m_dock == DockStyle.Right)
        {
            // Moves the origin to the box centre so the rotation turns the text about its middle;
            // the text is then drawn offset by half its unrotated size to sit centred.
            g.TranslateTransform((m_rect.X + (m_rect.Width / 2)), (m_rect.Y + (m_rect.Height / 2)));
            // 270 degrees makes the text read from bottom to top; the cached unrotated size is
            // used for the offsets because they are applied in the rotated frame.
            g.RotateTransform(270.0F);
            // Reverse draws the text in the background colour instead of the text colour.
            if (reverse)
            {
                g.DrawString(Text, Font, ChartResources.GetBrush(this.BgColor),
                            -m_text_size.Width / 2, -m_text_size.Height / 2);
            }
            else
            {
                g.DrawString(Text, Font, ChartResources.GetBrush(this.Color),
                            -m_text_size.Width / 2, -m_text_size.Height / 2);
            }
        }
        else
        {
            // Centres horizontally and vertically. For example, a box at X 10 with width 200 and
            // text 80 wide puts the text at X = 10 + (200 - 80) / 2 = 70.
            if (reverse)
            {
                g.DrawString(Text, Font, ChartResources.GetBrush(this.BgColor),
                    m_rect.X + (m_rect.Width - m_text_size.Width) / 2,
                    m_rect.Y + (m_rect.Height - m_text_size.Height) / 2);
            }
            else
            {
                g.DrawString(Text, Font, ChartResources.GetBrush(this.Color),
                m_rect.X + (m_rect.Width - m_text_size.Width) / 2,
                m_rect.Y + (m_rect.Height - m_text_size.Height) / 2);
            }
        }
        // Undoes the translate and rotate so later drawing on the same Graphics is unaffected.
        g.Restore(saveState);
    }
    public void Draw(Graphics g)
    {
        Draw(g, false);
    }
    /// <summary>
    /// Width and height become the far corner (x + w, y + h) because SetBounds expects two corners.
    /// </summary>
    public void Draw(Graphics g, float x, float y, float w, float h)
    {
        SetBounds(x, y, x + w, y + h);
        Draw(g);
    }
    /// <summary>
    /// Writes keys as prefix + ".Key" lines for a section shared with other items; ReadIniFile
    /// reads these same key names.
    /// </summary>
    public void WriteIniFile(StreamWriter fo, string prefix)
    {
        fo.WriteLine(prefix + ".Text={0}", m_text);
        // Omitted when null; ReadTextUserSet turns a missing key back into null, so all three
        // states round-trip.
        if (this.TextUserSet != null)
            fo.WriteLine(prefix + ".TextUserSet={0}", this.TextUserSet.Value);
        fo.WriteLine(prefix + ".Type={0}", (int)m_dock);
        fo.WriteLine(prefix + ".Visible={0}", m_visible);
        fo.WriteLine(prefix + ".ShowFrame={0}", this.ShowFrame);
        fo.WriteColor(prefix + ".Color={0}", this.Color);
        fo.WriteColor(prefix + ".BgColor={0}", this.BgColor);
        fo.WriteFont(prefix + ".Font", m_font);
    }

    /// <summary>
    /// Writes the same values as WriteIniFile with bare keys, for a section of its own that
    /// ReadIniFile11 addresses as section + "." + prefix.
    /// </summary>
    public void WriteIniFile11(StreamWriter fo)
    {
        fo.WriteLine("Text={0}", m_text);
        if (this.TextUserSet != null)
            fo.WriteLine("TextUserSet={0}", this.TextUserSet.Value);
        fo.WriteLine("Type={0}", (int)m_dock);
        fo.WriteLine("Visible={0}", m_visible);
        fo.WriteLine("ShowFrame={0}", this.ShowFrame);

        fo.WriteColor("Color={0}", this.Color);
        fo.WriteColor("BgColor={0}", this.BgColor);

        fo.WriteFont("Font", m_font);
    }

    /// <summary>
    /// Saves through the settings session with prefixed keys; unlike WriteIniFile it does not store
    /// TextUserSet.
    /// </summary>
    public void UpdateIniFile(string section, string prefix)
    {
        CommonLib.SaveSettingSession(section, prefix + ".Text", m_text);
        CommonLib.SaveSettingSession(section, prefix + ".Type", ((int)m_dock).ToString());
        CommonLib.SaveSettingSession(section, prefix + ".Visible", m_visible.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".ShowFrame", this.ShowFrame.ToString());
        IniFileExtensions.UpdateColor(section, prefix + ".Color", this.Color);
        IniFileExtensions.UpdateColor(section, prefix + ".BgColor", this.BgColor);

        IniFileExtensions.UpdateFont(section, prefix + ".Font", m_font);
    }

    /// <summary>
    /// Bare-key counterpart of UpdateIniFile, for a section reserved for this title.
    /// </summary>
    public void UpdateIniFile11(string section)
    {
        CommonLib.SaveSettingSession(section, "Text", m_text);
        CommonLib.SaveSettingSession(section, "Type", ((int)m_dock).ToString());
        CommonLib.SaveSettingSession(section, "Visible", m_visible.ToString());
        CommonLib.SaveSettingSession(section, "ShowFrame", this.ShowFrame.ToString());
        IniFileExtensions.UpdateColor(section, "Color", this.Color);
        IniFileExtensions.UpdateColor(section, "BgColor", this.BgColor);

        IniFileExtensions.UpdateFont(section, "Font", m_font);
    }

    /// <summary>
    /// A null source leaves everything unchanged. isOpt controls whether dock and visibility are
    /// copied, and updateText controls the text and its typed flag; frame, colours, font and fill
    /// are always copied.
    /// </summary>
    public void SetProperties(ChartTitle title, bool isOpt = true, bool updateText = false)
    {
        if (title == null)
            return;
        if (updateText)
        {
            m_text = title.Text;
            this.TextUserSet = title.TextUserSet;
        }

        if (isOpt)
        {
            m_dock = title.m_dock;
            m_visible = title.Visible;
        }

        this.ShowFrame = title.ShowFrame;
        this.Color = title.Color;
        this.BgColor = title.BgColor;
        // Builds a new Font from the source's name, size and style, so later changes to the source
        // font object do not affect this one.
        m_font = new Font(title.Font.Name, title.Font.Size,
            title.Font.Style);
        this.IsFillBgColor = title.IsFillBgColor;
    }

    /// <summary>
    /// Nothing is read unless the section has entries and a non-empty prefix + ".Visible" key, so a
    /// section belonging to another item leaves this title untouched.
    /// </summary>
    public void ReadIniFile(IniFile fi, string section, string prefix, bool loadTitle = false)
    {
        Dictionary<string, string> stringLists = new Dictionary<string, string>();
        stringLists = fi.ReadSection(section);
        // The whole section is read only to check that it is not empty; values are then fetched
        // key by key.
        if (stringLists.Count > 0)
        {
            string _vis = fi.ReadString(section, prefix + ".Visible", "");
            if (_vis != null && _vis.Length > 0)
            {
                if (loadTitle)
                {
                    // Load the Text ONLY if we request to do so,
                    // we don't need the title for the Legend
                    m_text = fi.ReadString(section, prefix + ".Text", "");
                    this.TextUserSet = ReadTextUserSet(fi, section, prefix + ".TextUserSet");
                    // Dock is read only together with the text, and defaults to the current dock
                    // when the key is missing.
                    m_dock = (DockStyle)fi.ReadInteger(section, prefix + ".Type", (int)m_dock);
                }
                m_visible = fi.ReadBoolean(section, prefix + ".Visible", m_visible);
                ShowFrame = fi.ReadBoolean(section, prefix + ".ShowFrame", ShowFrame);
                Color = fi.ReadColor(section, prefix + ".Color", "ff000000");
                BgColor = fi.ReadColor(section, prefix + ".BgColor", "ff000000");

                // //////////////////////////
                // If incorrect section, this will call set via
                // ChartHelpers to system fonts
                // //////////////////////////
                m_font = fi.ReadFont(section, prefix + ".Font");
            }
        }
    }

    /// <summary>
    /// Reads from the dedicated section section + "." + prefix written by the "11" methods; an
    /// empty or missing section leaves the title unchanged.
    /// </summary>
    public void ReadIniFile11(IniFile fi, string section, string prefix, bool loadTitle = false)
    {
        string _section = section + "." + prefix;
        Dictionary<string, string> stringLists = new Dictionary<string, string>();
        stringLists = fi.ReadSection(_section);
        if (stringLists.Count > 0)
        {
            // Without loadTitle, text, typed flag, dock, visibility and frame keep their current
            // values; only colours and font are loaded.
            if (loadTitle)
            {
                m_text = fi.ReadString(_section, "Text", "");
                this.TextUserSet = ReadTextUserSet(fi, _section, "TextUserSet");
                // Unlike ReadIniFile, missing keys here fall back to fixed defaults (no dock,
                // hidden, no frame) rather than to the current values.
                m_dock = (DockStyle)fi.ReadInteger(_section, "Type", (int)DockStyle.None);
                m_visible = fi.ReadBoolean(_section, "Visible", false);
                ShowFrame = fi.ReadBoolean(_section, "ShowFrame", false);
            }
            Color = fi.ReadColor(_section, "Color", "ff000000");
            BgColor = fi.ReadColor(_section, "BgColor", "ff000000");

            // //////////////////////////
            // If incorrect section, this will call set via
            // ChartHelpers to system fonts
            // //////////////////////////
            m_font = fi.ReadFont(_section, "Font");
        }
    }

    /// <summary>
    /// Returns null when the key is missing or does not parse as a boolean; parsing ignores case,
    /// so the "True" and "False" written by the writers are accepted.
    /// </summary>
    static bool? ReadTextUserSet(IniFile fi, string section, string key)
    {
        string tmp = fi.ReadString(section, key, "");
        if (bool.TryParse(tmp, out bool result))
            return result;

        return null;
    }
}

/// <summary>
/// Immutable payload for a hover over one data point: the series, the point's index in it, its
/// value and its screen position, all fixed by the constructor.
/// </summary>
public class ChartPointHoverEventArgs : EventArgs
{
    public EVRALIX.Controls.ChartSeries Series { get; }
    public int Index { get; }
    public DataPoint Value { get; }
    public PointF Screen { get; }
    public ChartPointHoverEventArgs(EVRALIX.Controls.ChartSeries series, int index, DataPoint value, PointF screen)
    {
        Series = series;
        Index = index;
        Value = value;
        Screen = screen;
    }
}

/// <summary>
/// Free-positioned text box on a chart. Draw clamps its location into the plot rectangle on every
/// paint, and the persistence methods store the text on one line by escaping newlines.
/// </summary>
[Serializable()]
public class Comments
{
    public PointF Location;
    public SizeF Size;
    public bool Visible { get; set; }
    public Font Font
    {
        get { return m_font; }
        set { m_font = value; }
    }
    public float Min
    {
        get { return m_pmin; }
        set { m_pmin = value; }
    }
    public float Max
    {
        get { return m_pmax; }
        set { m_pmax = value; }
    }

    /// <summary>
    /// Default font, replaced by whatever ReadIniFile or ReadIniFile11 loads.
    /// </summary>
    private Font m_font = new Font(StringConstants.FontName, 10, FontStyle.Regular);
    private Transformation m_trans = new Transformation();
    private RectangleF m_rect;
    private EVRALIXChart m_parent;
    private DataPoint m_begin, m_end;
    /// <summary>
    /// Only m_pmax has an initialiser, so the range handed to the transformation starts as 0 to 1.
    /// </summary>
    private float m_pmin, m_pmax = 1;
    private ChartAxis m_xaxis, m_yaxis;
    public string Title = "Noname";
    public string Text = "None";
    public Color TextColor = Color.Black;
    public Color BgColor = Color.White;
    public bool FillBG = true;


    /// <summary>
    /// The starting location is the legend's top-left corner; the primary axes are cached here and
    /// fetched again on every Draw.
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
    /// <summary>
    /// Measures line by line, taking the widest line as the width and adding 4 to each line's
    /// height. For example, two lines each 15 high give a height of 38.
    /// </summary>
    public SizeF GetSize(Graphics g)
    {
        string[] lines = Text.Split('\n');
        float width = 0;
        float height = 0;
        foreach (string s in lines)
        {
            SizeF sz = g.MeasureString(s, m_font);
            if (width < sz.Width) width = sz.Width;
            height += sz.Height + 4;
        }
        return new SizeF(width, height);
    }
    public void SetBounds(float x1, float y1, float x2, float y2)
    {
        m_rect = GeometryHelpers.RectangleF(x1, y1, x2, y2);
    }
    /// <summary>
    /// A horizontal line (equal Y) builds the transformation from the X values, any other line from
    /// the Y values; end is passed before begin and the current transformation type is kept.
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
        if (!this.Visible)
            return;
        // Axes are fetched again on each paint so they follow any change of primary axis since
        // construction.
        m_xaxis = m_parent.PrimaryXAxis();
        m_yaxis = m_parent.PrimaryYAxis();
        // The line runs up the left edge of the plot, so SetLine takes the Y branch and maps
        // m_pmin to m_pmax over the plot's vertical extent.
        SetLine(new DataPoint(r.Left, r.Bottom), new DataPoint(r.Left, r.Top));
        // The bounds span the strip occupied by the left axis, from its outer edge to the plot's
        // left edge.
        SetBounds(r.Left - m_parent.LeftAxis.Width,
            r.Bottom, r.Left, r.Top);

        // Each coordinate is clamped on its own. With r at Left 50, Right 350 and Location (400,
        // 100), X resets to 50 and Y stays 100.
        if (Location.X < r.Left || Location.X > r.Right)
            Location.X = r.Left;
        if (Location.Y < r.Top || Location.Y > r.Bottom)
            Location.Y = r.Top;

        // Draw measures the whole text in one call and stores the result in Size, rather than
        // using GetSize.
        Size = g.MeasureString(this.Text, m_font);
        Brush brush = ChartResources.GetBrush(Color.White);
        // The background is optional, but the frame below is always drawn.
        if (FillBG)
        {
            RectangleF titleRect = new RectangleF(Location.X, Location.Y, Size.Width, Size.Height);
            brush = ChartResources.GetBrush(BgColor);
            g.FillRectangle(brush, titleRect);
        }
        g.DrawRectangle(ChartResources.GetPen(Color.Black, 0.01F), Location.X, Location.Y, Size.Width, Size.Height);
        brush = ChartResources.GetBrush(TextColor);
        // The 1-pixel offset keeps the text off the frame line.
        g.DrawString(Text, m_font, brush, Location.X + 1, Location.Y + 1); ;
    }
    public override string ToString()
    {
        return Title;
    }

    /// <summary>
    /// Writes the text on one line: carriage returns are removed and each newline becomes a literal
    /// backslash-n, so "A\r\nB" is stored as "A\nB" with a real backslash; a null text is stored as
    /// empty.
    /// </summary>
    public void WriteIniFile(StreamWriter fo, string prefix)
    {
        fo.WriteColor(prefix + ".Textcolor={0}", TextColor);
        fo.WriteLine(prefix + ".Visible={0}", Visible);
        fo.WriteLine(prefix + ".Text={0}", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        fo.WriteColor(prefix + ".Bgcolor={0}", BgColor);
        fo.WriteFont(prefix + ".Font", m_font);
        fo.WriteLine(prefix + ".useBGTitle={0}", FillBG);
        fo.WriteLine(prefix + ".CommentLocX={0}", Location.X);
        fo.WriteLine(prefix + ".CommentLocY={0}", Location.Y);
    }
    /// <summary>
    /// Reads unconditionally, so missing keys reset the comment to hidden, text "None" and no
    /// background fill, while the location falls back to its current value.
    /// </summary>
    public void ReadIniFile(IniFile fi, string section, string prefix)
    {
        Visible = fi.ReadBoolean(section, prefix + ".Visible", false);
        // Reverses the escaping done by the writers, turning each literal backslash-n back into
        // the platform newline.
        Text = fi.ReadString(section, prefix + ".Text", "None").Replace("\\n", Environment.NewLine);

        TextColor = fi.ReadColor(section, prefix + ".Textcolor", "ff000000");
        BgColor = fi.ReadColor(section, prefix + ".Bgcolor", "ff000000");

        // //////////////////////////
        // If incorrect section, this will call set via
        // ChartHelpers to system fonts
        // //////////////////////////
        m_font = fi.ReadFont(section, prefix + ".Font");


        FillBG = fi.ReadBoolean(section, prefix + ".useBGTitle", false);
        Location = new PointF((float)fi.ReadDouble(section, prefix + ".CommentLocX", Location.X),
            (float)fi.ReadDouble(section, prefix + ".CommentLocY", Location.Y));
    }
    /// <summary>
    /// Same values and escaping as WriteIniFile11, saved through the settings session under bare
    /// keys in the given section.
    /// </summary>
    public void UpdateIniFile11(string section)
    {
        IniFileExtensions.UpdateColor(section, "Textcolor", TextColor);
        CommonLib.SaveSettingSession(section, "Visible", Visible.ToString());
        CommonLib.SaveSettingSession(section, "Text", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        IniFileExtensions.UpdateColor(section, "Bgcolor", BgColor);
        IniFileExtensions.UpdateFont(section, "Font", m_font);
        CommonLib.SaveSettingSession(section, "useBGTitle", FillBG.ToString());
        CommonLib.SaveSettingSession(section, "CommentLocX", Location.X.ToString());
        CommonLib.SaveSettingSession(section, "CommentLocY", Location.Y.ToString());
    }
    /// <summary>
    /// Bare-key counterpart of WriteIniFile, for a section that ReadIniFile11 finds as section +
    /// "." + prefix.
    /// </summary>
    public void WriteIniFile11(StreamWriter fo)
    {
        fo.WriteColor("Textcolor={0}", TextColor);
        fo.WriteLine("Visible={0}", Visible);
        fo.WriteLine("Text={0}", (Text ?? "").Replace("\r", "").Replace("\n", "\\n"));
        fo.WriteColor("Bgcolor={0}", BgColor);
        fo.WriteFont("Font", m_font);
        fo.WriteLine("useBGTitle={0}", FillBG);
        fo.WriteLine("CommentLocX={0}", Location.X);
        fo.WriteLine("CommentLocY={0}", Location.Y);
    }
    public void ReadIniFile11(IniFile fi, string section, string prefix)
    {
        string _section = section + "." + prefix;

        Dictionary<string, string> stringLists = new Dictionary<string, string>();
        stringLists = fi.ReadSection(_section);
        // Unlike ReadIniFile, an empty or missing section leaves every value unchanged.
        if (stringLists.Count > 0)
        {
            Visible = fi.ReadBoolean(_section, "Visible", false);
            Text = fi.ReadString(_section, "Text", "None").Replace("\\n", Environment.NewLine);

            TextColor = fi.ReadColor(_section, "Textcolor", "ff000000");
            BgColor = fi.ReadColor(_section, "Bgcolor", "ff000000");

            // //////////////////////////
            // If incorrect section, this will call set via
            // ChartHelpers to system fonts
            // //////////////////////////
            m_font = fi.ReadFont(_section, "Font");


            FillBG = fi.ReadBoolean(_section, "useBGTitle", false);
            Location = new PointF((float)fi.ReadDouble(_section, "CommentLocX", Location.X),
                (float)fi.ReadDouble(_section, "CommentLocY", Location.Y));
        }
    }

    /// <summary>
    /// Copies appearance and position only; Text, Title and Size stay as they are.
    /// </summary>
    public void SetProperties(Comments comment)
    {
        this.Visible = comment.Visible;
        this.TextColor = comment.TextColor;
        this.BgColor = comment.BgColor;
        // Assigns the same Font object rather than a copy, so both comments share it.
        this.Font = comment.Font;
        this.FillBG = comment.FillBG;
        this.Location = comment.Location;
    }

}
/// <summary>
/// Date-axis tick settings. Per-unit tick flags, a major tick unit, a frequency and a format are
/// copied and persisted together, and GeoTicks can derive the unit, format and frequency from a
/// time span.
/// </summary>
[Serializable()]
public class DateAxis
{
    public bool YearlyTick;
    public bool MonthlyTick;
    public bool WeeklyTick;
    public bool DailyTick;
    public bool HourlyTick;
    public bool MinuteTick;
    public bool SecondTick;
    public bool ShowPosTickLabels;
    public DateTime[] TickValues;

    public string LabelFormat = "";
    public DateTickType TicksMajor = DateTickType.MonthTick;
    public int Frequency = 2;
    public string FormatDateTime
    {
        get
        {
            return m_FormatDateTime; ;
        }
        set
        {
            m_FormatDateTime = value;
        }
    }
    public string TextFormatDateTime
    {
        get
        {
            return m_TextFormatDateTime;
        }
        set
        {
            m_TextFormatDateTime = value;
        }
    }
    public bool AutoFormat
    {
        get
        {
            return m_auto_format;
        }
        set
        {
            m_auto_format = value;
        }
    }

    public float UserUnit = 1;
    public int LabelSide = -1;

    private string m_FormatDateTime = StringConstants.FormatDate;
    private string m_TextFormatDateTime = StringConstants.FormatDate;
    private bool m_auto_format = true;
    /// <summary>
    /// Frequency is chosen so roughly this many major labels fit across the span.
    /// </summary>
    private const double TargetLabels = 8;  // Target number of labes to display
    public DateAxis()
    {
        Frequency = 2;
        FormatDateTime = StringConstants.FormatDate;
    }
    /// <summary>
    /// Buckets the span in days into a tick unit and format, then sets frequency to the number of
    /// units per label, rounded and at least 1.
    /// </summary>
    public static void GeoTicks(double spanDays, out DateTickType major, out int frequency,
                                out string format)
    {
        double major_days;
        // The thresholds are checked in ascending order, so each span falls into the first bucket
        // it is below; spans of 3 years or more use yearly ticks.
        if (spanDays < 1.0 / 3.0)
        {
            major = DateTickType.MinTick;
            format = "HH:mm";
            major_days = (1.0 / 1440.0);  // minutes
        }
        else if (spanDays < 1.0)
        {
            major = DateTickType.HourTick;
            format = "HH:mm";
            major_days = (1.0 / 24.0);  // hours
        }
        else if (spanDays < 3.0)
        {
            major = DateTickType.HourTick;
            format = "d HH";
            major_days = (1.0 / 24.0);  // hours
        }
        else if (spanDays < 90.0)
        {
            major = DateTickType.DayTick;
            format = "d-MMM-yy";
            major_days = 1.0;
        }
        else if (spanDays < (366))
        {
            major = DateTickType.WeekTick;
            format = "d-MMM-yy";
            major_days = 7.0;
        }
        else if (spanDays < 3.0 * 365.25)
        {
            major = DateTickType.MonthTick;
            format = "MMM-yy";
            major_days = 30.4375;
        }
        else
        {
            major = DateTickType.YearTick;
            format = "yyyy";
            major_days = 365.25;
        }
        // For example, 30 days uses day ticks: 30 / 1 / 8 = 3.75, which rounds to 4. For 500 days,
        // month ticks give 500 / 30.4375 / 8 = about 2.05, which rounds to 2. Math.Round rounds
        // halves to even, so 2.5 becomes 2.
        frequency = (int)Math.Round((spanDays / major_days) / TargetLabels);
        // Short spans, or a zero or negative span, round to 0 and are raised to 1 so every unit is
        // labelled.
        if (frequency < 1)
            frequency = 1;
    }

    /// <summary>
    /// LabelFormat, UserUnit, LabelSide and TickValues are not copied.
    /// </summary>
    public void SetProperties(DateAxis axis)
    {
        m_FormatDateTime = axis.FormatDateTime;
        m_TextFormatDateTime = axis.TextFormatDateTime;
        this.Frequency = axis.Frequency;
        this.ShowPosTickLabels = axis.ShowPosTickLabels;
        this.SecondTick = axis.SecondTick;
        this.MinuteTick = axis.MinuteTick;
        this.HourlyTick = axis.HourlyTick;
        this.DailyTick = axis.DailyTick;
        this.WeeklyTick = axis.WeeklyTick;
        this.MonthlyTick = axis.MonthlyTick;
        this.YearlyTick = axis.YearlyTick;
        this.TicksMajor = axis.TicksMajor;
        m_auto_format = axis.AutoFormat;
    }

    /// <summary>
    /// Stores the enum as its integer value in invariant culture, so the saved text does not depend
    /// on locale.
    /// </summary>
    private string TicksMajorSetting => ((int)TicksMajor).ToString(System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Only FormatDateTime is persisted; TextFormatDateTime, LabelFormat, UserUnit and LabelSide
    /// are not written.
    /// </summary>
    public void WriteIniFile(StreamWriter fo, string prefix)
    {
        fo.WriteLine(prefix + ".FormatDateTime={0}", m_FormatDateTime);
        fo.WriteLine(prefix + ".Frequency={0}", Frequency);
        fo.WriteLine(prefix + ".PosTickLabels={0}", ShowPosTickLabels);
        fo.WriteLine(prefix + ".SecondTick={0}", SecondTick);
        fo.WriteLine(prefix + ".MinTick={0}", MinuteTick);
        fo.WriteLine(prefix + ".HourTick={0}", HourlyTick);
        fo.WriteLine(prefix + ".DayTick={0}", DailyTick);
        fo.WriteLine(prefix + ".MonthTick={0}", MonthlyTick);
        fo.WriteLine(prefix + ".YearTick={0}", YearlyTick);
        fo.WriteLine(prefix + ".WeekTick={0}", WeeklyTick);
        fo.WriteLine(prefix + ".TicksMajor={0}", TicksMajorSetting);
        fo.WriteLine(prefix + ".AutoFormat={0}", AutoFormat);
    }
    public void UpdateIniFile(string section, string prefix)
    {
        CommonLib.SaveSettingSession(section, prefix + ".FormatDateTime", m_FormatDateTime);
        CommonLib.SaveSettingSession(section, prefix + ".Frequency", Frequency.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".PosTickLabels", ShowPosTickLabels.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".SecondTick", SecondTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".MinTick", MinuteTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".HourTick", HourlyTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".DayTick", DailyTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".MonthTick", MonthlyTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".YearTick", YearlyTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".WeekTick", WeeklyTick.ToString());
        CommonLib.SaveSettingSession(section, prefix + ".TicksMajor", TicksMajorSetting);
        CommonLib.SaveSettingSession(section, prefix + ".AutoFormat", AutoFormat.ToString());
    }

    /// <summary>
    /// Reads unconditionally, so missing keys give fixed defaults: format "G", frequency 2, all
    /// tick flags off, TicksMajor set to the enum's 0 value.
    /// </summary>
    public void ReadIniFile(IniFile fi, string section, string prefix)
    {
        m_FormatDateTime = fi.ReadString(section, prefix + ".FormatDateTime", "G");
        Frequency = fi.ReadInteger(section, prefix + ".Frequency", 2);
        ShowPosTickLabels = fi.ReadBoolean(section, prefix + ".PosTickLabels", false);
        SecondTick = fi.ReadBoolean(section, prefix + ".SecondTick", false);
        MinuteTick = fi.ReadBoolean(section, prefix + ".MinTick", false);
        HourlyTick = fi.ReadBoolean(section, prefix + ".HourTick", false);
        DailyTick = fi.ReadBoolean(section, prefix + ".DayTick", false);
        WeeklyTick = fi.ReadBoolean(section, prefix + ".WeekTick", false);
        MonthlyTick = fi.ReadBoolean(section, prefix + ".MonthTick", false);
        YearlyTick = fi.ReadBoolean(section, prefix + ".YearTick", false);
        TicksMajor = (DateTickType)(fi.ReadInteger(section, prefix + ".TicksMajor", 0));
        // A missing key turns AutoFormat off, although a new instance starts with it on.
        m_auto_format = fi.ReadBoolean(section, prefix + ".AutoFormat", false);
    }

}
