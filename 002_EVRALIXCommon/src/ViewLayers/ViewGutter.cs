using System;
using System.Drawing;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Gutter reservation: grows an extent so that pixel margins around it are kept free
    /// within a viewport (see <see cref="Reserve"/>).
    /// </summary>
    public static class ViewGutter
    {
        /// <summary>
        /// Returns a grown <i>copy</i> of <paramref name="extent"/> (never mutates it) with room for
        /// <paramref name="leftPx"/>, <paramref name="bottomPx"/>, <paramref name="rightPx"/> and
        /// <paramref name="topPx"/> pixels on the respective sides. The scale is the larger of
        /// extent size / remaining viewport pixels over the two axes.
        /// <para>
        /// A zero or negative extent, or a viewport with no room left after the margins, comes back
        /// as an unchanged copy; a null extent gives null.
        /// </para>
        /// </summary>
        public static Bounds Reserve(Bounds extent, Rectangle viewport, double leftPx, double bottomPx, double rightPx = 0.0, double topPx = 0.0)
        {
            if (extent is null)
            {
                return null;
            }

            // Copied first, so every non-null return is a new object.
            var grown = new Bounds(extent);

            var marginPx = leftPx + rightPx;
            double marginPy = bottomPx + topPx;

            var visibleW = viewport.Width - marginPx;
            var visibleH = viewport.Height - marginPy;

            var viewportW = Math.Abs(extent.SizeX);
            var viewportH = Math.Abs(extent.SizeY);

            // Guards the divisions below. Margins that fill the viewport, or an empty extent,
            // leave the copy as it was.
            if (visibleW <= 0 || visibleH <= 0 || viewportW <= 0 || viewportH <= 0)
            {
                return grown;
            }

            // Same world size per pixel on both axes; the larger of the two.
            var scaleX = viewportW / visibleW;
            var scaleY = viewportH / visibleH;
            // The larger world-per-pixel factor keeps the extent within the remaining pixels on
            // both axes. Example: an extent of 100×100, a 300×300 viewport and 50 px left and
            // bottom give scale 100/250 = 0.4. Min then moves out by 20 on X and on Y.
            var scale = Math.Max(scaleX, scaleY);

            grown.SetLimX(extent.Min.X - leftPx * scale, extent.Max.X + rightPx * scale);
            grown.SetLimY(extent.Min.Y - bottomPx * scale, extent.Max.Y + topPx * scale);

            return grown;
        }
    }
}
