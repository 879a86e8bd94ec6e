namespace EVRALIX.Common.Geometry
{
    using System.Drawing;

    using EVRALIX.Common.Graphics;

    ///<summary>
    /// Screen-space tests on a data <see cref="Point3D"/> rendered by a 2D
    /// viewer.
    /// </summary>
    public static class Point3DDrawing
    {
        /// <summary>
        /// Whether the point's rendered marker falls within
        /// <paramref name="tol"/> pixels of <paramref name="screenPoint"/>.
        /// </summary>
        public static bool IsClose(this Point3D point, PointF screenPoint, Graph2D viewer, int tol = 4)
        {
            PointF p = viewer.ToScreen(point);
            // The test is a square, not a circle, and inclusive: offsets of (4, 4) still count at
            // the default tolerance.
            return System.Math.Abs(p.X - screenPoint.X) <= tol
                && System.Math.Abs(p.Y - screenPoint.Y) <= tol;
        }
    }
}
