/*
 * Holds a view's display settings, meaning the two title lines plus background and axes options,
 * and saves or restores them as key=value lines. TitleSettings caches the text style and measured
 * height derived from its font, colors and text, and its setters clear those caches so readers
 * never see stale values. WriteIni writes viewer scale, exaggerations, angle, viewport and the
 * title and background fields. ReadIni reads scale, angle and exaggerations from one section into
 * the viewer, and the title and background fields into this object.
 */
using EVRALIX.Common.SystemHelpers;
using OpenTK.Mathematics;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;

namespace EVRALIX.Common
{
    /// <summary>
    /// One of the two title lines. A title with no text is not drawn.
    /// </summary>
    public sealed class TitleSettings
    {
        private string m_text = string.Empty;
        private Font m_font = Control.DefaultFont;
        private Color m_color = Control.DefaultForeColor;
        private Color m_backgroundColor = Color.Transparent;

        // Cached values, cleared whenever a value they depend on changes.
        private System.Nullable<EVRALIX.Visualization.Styles.TextStyle> m_style;
        /// <summary>
        /// Height is max(23, ceil(measured h) + 1): a measured 17.2 gives 19 and so 23, while a
        /// measured 30.4 gives 32.
        /// </summary>
        private System.Nullable<int> m_height;

        /// <summary>
        /// The least height a title line takes; a taller font grows it.
        /// </summary>
        public const int LegacyLabelHeight = 23;

        // Added below the measured glyph height when stacking the two titles.
        private const int StackGapPx = 1;

        public string Text
        {
            get => m_text;
            set
            {
                // Null becomes an empty string, so Text is never null. Clearing m_height makes the
                // next Height read measure the new text.
                m_text = value ?? string.Empty;
                m_height = null;
            }
        }

        public bool Visible { get; set; } = true;

        public Font Font
        {
            get => m_font;
            set
            {
                // Null falls back to the control default font. Style and height both derive from
                // the font, so both caches are cleared.
                m_font = value ?? Control.DefaultFont;
                m_style = null;
                m_height = null;
            }
        }

        public Color Color
        {
            get => m_color;
            set
            {
                m_color = value;
                m_style = null;
            }
        }

        public Color BackgroundColor
        {
            get => m_backgroundColor;
            set
            {
                m_backgroundColor = value;
                m_style = null;
            }
        }

        /// <summary>
        /// The style the overlay rasterizes this title with. Computed once per value change,
        /// never per frame.
        /// </summary>
        public EVRALIX.Visualization.Styles.TextStyle Style =>
            m_style ?? (m_style = MapLayerBridge
                .ToTextStyle(m_font, m_color) with { BackgroundColor = m_backgroundColor })
                .Value;

        /// <summary>
        /// The height this line takes, for the stacking of the two titles.
        /// </summary>
        /// <remarks>
        /// Measured once per value change like <see cref="Style"/>, and never less than
        /// <see cref="LegacyLabelHeight"/>. A title with no text is measured as "Ag".
        /// </remarks>
        public int Height => m_height ??= Math.Max(
            LegacyLabelHeight,
            (int)Math.Ceiling(MapLayerBridge.TextRasterizer.Measure(
                string.IsNullOrEmpty(m_text) ? "Ag" : m_text, Style).h) + StackGapPx);
    }

    /// <summary>
    /// Plain settings holder. Scale, angle, exaggerations and viewport live on the Viewer passed to
    /// WriteIni and ReadIni, not here.
    /// </summary>
    public sealed class ViewSettings
    {
        /// <summary>
        /// Created once and never replaced, so anyone holding this reference sees later changes,
        /// including those ReadIni makes.
        /// </summary>
        public TitleSettings MainTitle { get; } = new();
        public TitleSettings SubTitle { get; } = new();
        public bool IsDrawAxes { get; set; } = true;
        public float AxesScale { get; set; } = 25;
        public float AxesOffsetX { get; set; } = 100;
        public float AxesOffsetY { get; set; } = 50;
        /// <summary>
        /// When false, ReadIni leaves both title texts as they are.
        /// </summary>
        public bool LoadTitle { get; set; }
        public bool IsAnimate { get; set; }
        public Color BackgroundColor { get; set; } = Color.White;

        public void WriteIni(StreamWriter fo, Viewer viewer)
        {
            Vector3d vs = viewer.Scale;
            fo.WriteLine("ViewerScaleX={0}", vs.X);
            fo.WriteLine("ViewerScaleY={0}", vs.Y);
            fo.WriteLine("ViewerScaleZ={0}", vs.Z);
            fo.WriteLine("VerticalExaggeration={0}", viewer.VerticalExaggeration);
            fo.WriteLine("EastExaggeration={0}", viewer.EastExaggeration);
            fo.WriteLine("NorthExaggeration={0}", viewer.NorthExaggeration);
            fo.WriteLine("ViewerAngle={0}", viewer.Angle);
            IniWriter.WriteFont(fo, "MainTitleFont", MainTitle.Font);
            IniWriter.WriteFont(fo, "SubTitleFont", SubTitle.Font);
            IniWriter.WriteColor(fo, "MainTitleColor", MainTitle.Color);
            IniWriter.WriteColor(fo, "SubTitleColor", SubTitle.Color);
            fo.WriteLine("MainTitleText={0}", MainTitle.Text);
            fo.WriteLine("SubTitleText={0}", SubTitle.Text);
            fo.WriteLine("MainTitleShow={0}", MainTitle.Visible);
            fo.WriteLine("SubTitleShow={0}", SubTitle.Visible);
            IniWriter.WriteRectangle(fo, "Viewport", viewer.Viewport);
            IniWriter.WriteColor(fo, "BackGroundColor", BackgroundColor);

            // Title background tints are written separately from the font.
            WriteTitleBackground(fo, "MainTitleBgColor", MainTitle);
            WriteTitleBackground(fo, "SubTitleBgColor", SubTitle);
        }

        // Written only when the tint is not fully transparent.
        private static void WriteTitleBackground(StreamWriter fo, string key, TitleSettings title)
        {
            // The default Color.Transparent has A = 0, so a title with no tint writes no key.
            if (title.BackgroundColor.A > 0)
            {
                IniWriter.WriteColor(fo, key, title.BackgroundColor);
            }
        }

        public void ReadIni(IniFile fi, string section, Viewer viewer)
        {
            // Vector3d is a struct, so the scale is read into a copy, changed, then assigned back
            // to the viewer.
            Vector3d vs = viewer.Scale;
            // A missing key gives a scale of 1 on each axis and, below, an angle of 0.
            vs.X = (float)fi.ReadDouble(section, "ViewerScaleX", 1);
            vs.Y = (float)fi.ReadDouble(section, "ViewerScaleY", 1);
            vs.Z = (float)fi.ReadDouble(section, "ViewerScaleZ", 1);

            viewer.Scale = vs;
            viewer.Angle = (float)fi.ReadDouble(section, "ViewerAngle", 0);

            // The viewer's current exaggeration is the default, so a missing key leaves it
            // unchanged.
            viewer.VerticalExaggeration = (float)fi.ReadDouble(section, "VerticalExaggeration", viewer.VerticalExaggeration);
            viewer.EastExaggeration = (float)fi.ReadDouble(section, "EastExaggeration", viewer.EastExaggeration);
            viewer.NorthExaggeration = (float)fi.ReadDouble(section, "NorthExaggeration", viewer.NorthExaggeration);

            if (LoadTitle)
            {
                MainTitle.Text = fi.ReadString(section, "MainTitleText", MainTitle.Text);
                SubTitle.Text = fi.ReadString(section, "SubTitleText", SubTitle.Text);
            }

            // Assigning a font clears both title caches and assigning a color clears the style
            // cache. The next TitleOverlaySync.Sync therefore restyles and restacks the titles.
            MainTitle.Font = fi.ReadFont(section, "MainTitleFont");
            SubTitle.Font = fi.ReadFont(section, "SubTitleFont");
            MainTitle.Color = fi.ReadColor(section, "MainTitleColor", "ff000000");
            SubTitle.Color = fi.ReadColor(section, "SubTitleColor", "ff000000");

            // The current visibility is the default, so a missing key keeps it.
            MainTitle.Visible = fi.ReadBoolean(section, "MainTitleShow", MainTitle.Visible);
            SubTitle.Visible = fi.ReadBoolean(section, "SubTitleShow", SubTitle.Visible);
            BackgroundColor = fi.ReadBgColor(section, "BackGroundColor");

            MainTitle.BackgroundColor = fi.ReadBgColor(section, "MainTitleBgColor");
            SubTitle.BackgroundColor = fi.ReadBgColor(section, "SubTitleBgColor");
        }
    }
}
