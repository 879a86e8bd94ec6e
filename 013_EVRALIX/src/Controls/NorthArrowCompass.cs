using System;
using System.Drawing;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.Controls
{
    /// <summary>
    /// Renders the classic NorthArrow compass body to an off-screen bitmap,
    /// using the same drawing code as the <c>NorthArrow</c> control.
    /// </summary>
    public static class NorthArrowCompass
    {
        /// <summary>
        /// Rasterizes the compass for <paramref name="key"/> to a fresh 32-bit
        /// ARGB bitmap with a transparent background. The caller owns (and disposes)
        /// the returned bitmap.
        /// </summary>
        public static Bitmap Render(in NorthArrowRasterKey key)
        {
            // Bitmap rejects zero or negative sizes, so each side is at least 1 pixel.
            int width = Math.Max(1, key.Width);
            int height = Math.Max(1, key.Height);

            // A new 32-bit ARGB bitmap starts fully transparent, so only the compass pixels are
            // drawn.
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.Black))
            using (SolidBrush brush = new SolidBrush(Color.Black))
            using (Font font = new Font(EVRALIX.Common.SystemHelpers.StringConstants.FontName, 10))
            {
                // The pen, brush and font are disposed when this block ends. The bitmap is
                // returned and not disposed here.
                NorthArrow.DrawCompass(g, new Rectangle(0, 0, width, height), pen, brush, font, key.Style, key.Angle);
            }
            return bitmap;
        }
    }
}
