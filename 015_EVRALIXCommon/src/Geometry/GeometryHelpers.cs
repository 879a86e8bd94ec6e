/*
 * Builds a rectangle from two opposite corners given in either order.
 */
using System.Drawing;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// System.Drawing geometry helpers.
    /// </summary>
    public static class GeometryHelpers
    {
        /// <summary>
        /// The smaller coordinate becomes the origin: (5,1,2,4) gives x=2, y=1, w=3, h=3.
        /// </summary>
        public static RectangleF RectangleF(float x1, float y1, float x2, float y2)
        {
            float x, y, w, h;
            if (x1 < x2) { x = x1; w = x2 - x1; } else { x = x2; w = x1 - x2; }
            if (y1 < y2) { y = y1; h = y2 - y1; } else { y = y2; h = y1 - y2; }
            return new RectangleF(x, y, w, h);
        }
    }
}
