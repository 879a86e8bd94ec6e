using EVRALIX.Common.Geometry;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// A convex four-cornered region. Contains runs an axis-box early-out and then one
    /// cross-product sign test per edge.
    /// </summary>
    public sealed class ViewRegion
    {
        // Corner coordinates in the order given.
        private readonly double[] _x = new double[4];
        private readonly double[] _y = new double[4];

        /// <summary>
        /// The sign test expects consecutive corners to be neighbours around a convex outline, in
        /// either winding.
        /// </summary>
        public ViewRegion(Point3D[] corners)
        {
            if (corners is null || corners.Length != 4)
            {
                throw new System.ArgumentException("A view region is four viewport corners.", nameof(corners));
            }

            var box = new Bounds();
            for (var i = 0; i < 4; i++)
            {
                _x[i] = corners[i].X;
                _y[i] = corners[i].Y;
                box.Check(corners[i]);
            }

            Bounds = box;
        }

        /// <summary>
        /// Axis box covering the region's corners: the cheap early-out that
        /// <see cref="Contains"/> runs first.
        /// </summary>
        public EVRALIX.Bounds Bounds { get; }

        /// <summary>
        /// Axis-aligned rectangle region from a box.
        /// </summary>
        public static ViewRegion FromBounds(EVRALIX.Bounds box)
        {
            // Corners go once round the box, as the constructor expects. Contains ignores z.
            return new ViewRegion(new[]
            {
                new Point3D(box.Min.X, box.Min.Y, 0.0),
                new Point3D(box.Max.X, box.Min.Y, 0.0),
                new Point3D(box.Max.X, box.Max.Y, 0.0),
                new Point3D(box.Min.X, box.Max.Y, 0.0),
            });
        }

        /// <summary>
        /// Closed point-in-convex-polygon test, four edges. Points on an edge are inside.
        /// </summary>
        public bool Contains(double x, double y)
        {
            // Inclusive comparisons keep the box test consistent with edge points counting as
            // inside.
            if (x < Bounds.Min.X || x > Bounds.Max.X || y < Bounds.Min.Y || y > Bounds.Max.Y)
            {
                return false;
            }

            // The point is inside when the edge cross products never have both signs,
            // whichever way the corners wind.
            var positive = false;
            var negative = false;
            for (var i = 0; i < 4; i++)
            {
                // Wraps corner 3 back to corner 0.
                var j = (i + 1) & 3;
                // Cross product of edge i→j with corner i→point. Its sign gives the point's side
                // of the edge; zero means it lies on the edge's line.
                var cross = (_x[j] - _x[i]) * (y - _y[i]) - (_y[j] - _y[i]) * (x - _x[i]);

                // Zero sets neither flag, so points on an edge count as inside. Only a mix of
                // signs matters, so which flag a sign sets does not change the result.
                if (cross < 0)
                {
                    positive = true;
                }
                else if (cross > 0)
                {
                    negative = true;
                }

                if (positive && negative)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
