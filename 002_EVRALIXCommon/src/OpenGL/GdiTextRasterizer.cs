using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Common.OpenGL
{
    using Graphics = System.Drawing.Graphics;

    /// <summary>The host's GDI+ <see cref="ITextRasterizer"/>: it draws each
    /// string into its own tight premultiplied-RGBA <see cref="ImageBuffer"/>
    /// (anti-aliased text; optional solid axis-aligned background box +
    /// outline box; optional outlined text via <see cref="CustomDraw"/>) and
    /// hands it back so the batch can upload it as a texture. <c>Measure</c>
    /// returns the size of a string without rasterizing it. A
    /// <c>System.Drawing.Font</c> is never handed out.
    /// </summary>
    public sealed class GdiTextRasterizer : ITextRasterizer
    {
        // Dimension cap for one rasterized string.
        private const int MaxRasterPx = 8192;

        /// <summary>Rasterizes one string with one <c>Graphics.DrawString</c>
        /// using <c>StringFormat.GenericTypographic</c> and
        /// <see cref="TextRenderingHint.AntiAlias"/>. Origin <c>(0,0)</c>,
        /// ascent is the font's cell ascent.</summary>
        public RasterizedText Rasterize(string text, float sizePx, Color color)
        {
            using (Font font = CreateFont(sizePx))
            {
                (float ascentPx, float descentPx) = CellMetrics(font);
                // Zero-sized bitmaps are not allowed, so the size is at least 1; Clamp caps it at
                // MaxRasterPx, and text past the cap is cut off.
                int w = Clamp(Math.Max(1, (int)Math.Ceiling(MeasureWidth(text, font))));
                // Height is the cell ascent plus descent, not line spacing. For example, ascent
                // 14.5 and descent 3.4 give ceil(17.9) = 18.
                int h = Clamp(Math.Max(1, (int)Math.Ceiling(ascentPx + descentPx)));

                using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppPArgb))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        using (SolidBrush brush = new SolidBrush(color))
                            g.DrawString(text, font, brush, PointF.Empty, StringFormat.GenericTypographic);
                    }
                    // The text is drawn at the origin with no padding, so the ascent is passed
                    // unchanged.
                    return new RasterizedText(ToImageBuffer(bmp), ascentPx, 0f, 0f, -1f, -1f);
                }
            }
        }

        /// <summary>Rasterizes one string in a resolved style's layout: the
        /// optional axis-aligned <see cref="TextStyle.BackgroundColor">background box</see> / the
        /// axis-aligned <see cref="TextStyle.BoxPen">outline box</see>
        /// (<c>FillRectangle</c> + <c>DrawRectangle</c> around the measured
        /// size, both opt-in), then either the plain colored text or — with a
        /// non-transparent <see cref="TextStyle.OutlineColor">style outline</see> —
        /// <see cref="CustomDraw.DrawOutlinedText"/>, layered over the box.
        /// The bitmap is padded on every side when any box or outline is drawn;
        /// <c>AscentPx</c> is the baseline distance from the bitmap's top.
        /// </summary>
        public RasterizedText Rasterize(string text, in TextStyle style)
        {
            using (Font font = CreateFont(in style))
            {
                SizeF size;
                // The 1x1 probe only supplies a Graphics for measuring. The default StringFormat
                // used here includes GDI+'s extra padding, unlike the typographic width in the
                // other overload.
                using (Bitmap probe = new Bitmap(1, 1, PixelFormat.Format32bppPArgb))
                using (Graphics pg = Graphics.FromImage(probe))
                    size = pg.MeasureString(text, font);

                bool background = style.BackgroundColor.A > 0;
                bool box = style.BoxPen is PenStyle p && p.Width > 0f && p.Color.A > 0;
                bool outline = style.OutlineColor.A > 0;
                // h is the padding on every side: ceil(pen width, or 1 without a pen) + 2. A 1.5
                // px pen gives 4. It follows the pen width even when the box itself is skipped,
                // and is 0 with no decoration.
                int h = (background || box || outline)
                    ? (int)Math.Ceiling(style.BoxPen is PenStyle q ? q.Width : 1f) + 2
                    : 0;
                // For example, a measured width of 40.3 with h = 4 gives 41 + 8 = 49 px.
                int w = Clamp(Math.Max(1, (int)Math.Ceiling(size.Width) + 2 * h));
                int hh = Clamp(Math.Max(1, (int)Math.Ceiling(size.Height) + 2 * h));

                using (Bitmap bmp = new Bitmap(w, hh, PixelFormat.Format32bppPArgb))
                {
                    float dpiY;
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        dpiY = g.DpiY;
                        g.TextRenderingHint = TextRenderingHint.AntiAlias;
                        // The box starts 1 px above the text's top and is 1 px taller than the
                        // measured height.
                        RectangleF box2 = new RectangleF(h, h - 1, size.Width, size.Height + 1);

                        if (background)
                            using (SolidBrush fill = new SolidBrush(style.BackgroundColor))
                                g.FillRectangle(fill, box2);
                        if (box)
                            using (Pen pen = ToGdiPen(style.BoxPen.Value))
                                g.DrawRectangle(pen, box2.X, box2.Y, box2.Width, box2.Height);

                        // Outlined text is passed the center of the measured area, while plain
                        // text is drawn from its top-left corner at (h, h).
                        if (outline)
                            using (Pen fillPen = new Pen(style.Color))
                            using (Pen outlinePen = new Pen(style.OutlineColor))
                                CustomDraw.DrawOutlinedText(g, text, font, h + size.Width / 2f, h + size.Height / 2f, fillPen, outlinePen);
                        else
                            using (SolidBrush brush = new SolidBrush(style.Color))
                                g.DrawString(text, font, brush, h, h);
                    }

                    // The text starts h px down, so the baseline is h plus the cell ascent. The point-size
                    // ascent is turned into pixels at the resolution the text was drawn with.
                    float ascent = CellMetrics(font).ascentPx * dpiY / 72f;
                    return new RasterizedText(ToImageBuffer(bmp), h + ascent, h, h, size.Width, size.Height);
                }
            }
        }

        /// <summary>Typographic width of the string and the font's cell
        /// height (ascent + descent).</summary>
        public (float w, float h) Measure(string text, float sizePx)
        {
            using (Font font = CreateFont(sizePx))
            {
                (float ascentPx, float descentPx) = CellMetrics(font);
                return (MeasureWidth(text, font), ascentPx + descentPx);
            }
        }

        /// <summary>Style measure: the <c>MeasureString</c> size of the
        /// string in the style's font.</summary>
        public (float w, float h) Measure(string text, in TextStyle style)
        {
            // Same font and default-format MeasureString as the style Rasterize, but without its
            // padding.
            using (Font font = CreateFont(in style))
            using (Bitmap probe = new Bitmap(1, 1, PixelFormat.Format32bppPArgb))
            using (Graphics g = Graphics.FromImage(probe))
            {
                SizeF s = g.MeasureString(text, font);
                return (s.Width, s.Height);
            }
        }

        // =====================================================================
        //   Plumbing
        // =====================================================================

        private static int Clamp(int px) => Math.Min(px, MaxRasterPx);

        /// <summary>The font's cell ascent and descent, scaled from design
        /// units to the font's size.</summary>
        private static (float ascentPx, float descentPx) CellMetrics(Font font)
        {
            FontFamily family = font.FontFamily;
            // Metrics are in design units and are scaled by size / em. For example, with em 2048,
            // cell ascent 1854 and size 16, the ascent is 14.48 px.
            float em = family.GetEmHeight(font.Style);
            float ascentPx = font.Size * family.GetCellAscent(font.Style) / em;
            float descentPx = font.Size * family.GetCellDescent(font.Style) / em;
            return (ascentPx, descentPx);
        }

        /// <summary>The default font at <c>sizePx</c> em-height (pixel scale).</summary>
        private static Font CreateFont(float sizePx) =>
            new Font(StringConstants.FontName, Math.Max(1f, sizePx), FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>The <see cref="TextStyle"/> font: the style's family
        /// (default font when unset) at the style's size, converted from
        /// 96-dpi screen pixels to points.</summary>
        private static Font CreateFont(in TextStyle style) =>
            new Font(style.FontFamily ?? StringConstants.FontName, Math.Max(1f, style.SizePx) * 72f / 96f, (System.Drawing.FontStyle)style.FontStyle, GraphicsUnit.Point);

        /// <summary>A GDI+ pen with the <see cref="PenStyle"/>'s color, width
        /// and <see cref="PenStyle.Dash"/>.</summary>
        private static Pen ToGdiPen(PenStyle pen) =>
            new Pen(pen.Color, pen.Width) { DashStyle = (System.Drawing.Drawing2D.DashStyle)pen.Dash };

        /// <summary>Premultiplied ARGB <see cref="Bitmap"/> (the
        /// <see cref="PixelFormat.Format32bppPArgb"/> the pipeline draws into)
        /// → tight premultiplied R,G,B,A copy (no row padding; GDI's
        /// B,G,R,A memory order swizzled).</summary>
        private static ImageBuffer ToImageBuffer(Bitmap bmp)
        {
            int w = bmp.Width, h = bmp.Height;
            // Locking in the bitmap's own premultiplied format means GDI+ does not convert the
            // pixels.
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppPArgb);
            ImageBuffer buf = new ImageBuffer(w, h, null);
            try
            {
                byte[] pixels = buf.Pixels;
                byte[] row = new byte[w * 4];
                for (int y = 0; y < h; y++)
                {
                    // Rows are copied one at a time because Stride can be larger than w * 4.
                    System.Runtime.InteropServices.Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    int d = y * w * 4;
                    for (int x = 0; x < w * 4; x += 4)
                    {
                        // GDI+ stores pixels as B,G,R,A, so bytes 0 and 2 are swapped; alpha stays
                        // premultiplied.
                        pixels[d + x + 0] = row[x + 2]; // R ← B,G,R,A
                        pixels[d + x + 1] = row[x + 1];
                        pixels[d + x + 2] = row[x + 0];
                        pixels[d + x + 3] = row[x + 3]; // A
                    }
                }
            }
            finally
            {
                // Unlock even if the copy throws, so the bitmap is released in a usable state
                // before disposal.
                bmp.UnlockBits(data);
            }
            return buf;
        }

        /// <summary>Typographic <c>MeasureString(..).Width</c> of one string
        /// (0 for null or empty text).</summary>
        private static float MeasureWidth(string text, Font font)
        {
            // Null or empty text gives 0, which the Rasterize caller raises to a 1 px wide bitmap.
            if (string.IsNullOrEmpty(text))
                return 0f;
            using (Bitmap bmp = new Bitmap(1, 1, PixelFormat.Format32bppPArgb))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // GenericTypographic drops the default measuring padding, matching how
                // Rasterize(sizePx) draws.
                SizeF size = g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
                return size.Width;
            }
        }
    }
}
