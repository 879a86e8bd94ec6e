using System;
using System.Collections.Generic;
using OpenTK.Mathematics;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Plane geometry used by the layers, splines and grids: distances, hit tests, segment
    /// intersections, point in polygon and polygon areas.
    /// </summary>
    public static class Geometry
    {
        public static double Distance(double x1, double y1, double x2, double y2)
        {
            double dx = x2 - x1, dy = y2 - y1;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>True when the two points are within tolerance of each other (in X/Y).</summary>
        public static bool IsClosed(Point3D p1, Point3D p2, double tolerance)
        {
            return Distance(p1.X, p1.Y, p2.X, p2.Y) <= tolerance;
        }

        /// <summary>
        /// The fraction (0..1) along the segment (x1,y1)-(x2,y2) of the foot of the point
        /// (x,y) when the point lies within tolerance of the segment; -1 otherwise.
        /// </summary>
        public static double IsNearBy(double x, double y, double x1, double y1, double x2, double y2, double tolerance)
        {
            double dx = x2 - x1, dy = y2 - y1;
            double len2 = dx * dx + dy * dy;
            if (len2 == 0)
                return Distance(x, y, x1, y1) <= tolerance ? 0 : -1;
            double u = ((x - x1) * dx + (y - y1) * dy) / len2;
            if (u < 0 || u > 1) return -1;
            return Distance(x, y, x1 + u * dx, y1 + u * dy) <= tolerance ? u : -1;
        }

        /// <summary>
        /// Distance from (x,y) to the line through (x1,y1)-(x2,y2). With isSegment, a foot outside
        /// the segment gives NaN.
        /// </summary>
        public static double PointToLineDistance(double x, double y, double x1, double y1, double x2, double y2, bool isSegment)
        {
            double dx = x2 - x1, dy = y2 - y1;
            double len2 = dx * dx + dy * dy;
            if (len2 == 0) return Distance(x, y, x1, y1);
            double u = ((x - x1) * dx + (y - y1) * dy) / len2;
            if (isSegment && (u < 0 || u > 1)) return double.NaN;
            return Distance(x, y, x1 + u * dx, y1 + u * dy);
        }

        /// <summary>
        /// Intersection of the lines through (x1,y1)-(x2,y2) and (x3,y3)-(x4,y4): the point and the
        /// fractions u1, u2 along each. Returns false (outputs NaN) for parallel lines.
        /// </summary>
        public static bool Intersect(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4,
                                     out double xi, out double yi, out double u1, out double u2)
        {
            double d = (y4 - y3) * (x2 - x1) - (x4 - x3) * (y2 - y1);
            if (d == 0)
            {
                xi = yi = u1 = u2 = double.NaN;
                return false;
            }
            u1 = ((x4 - x3) * (y1 - y3) - (y4 - y3) * (x1 - x3)) / d;
            u2 = ((x2 - x1) * (y1 - y3) - (y2 - y1) * (x1 - x3)) / d;
            xi = x1 + u1 * (x2 - x1);
            yi = y1 + u1 * (y2 - y1);
            return true;
        }

        /// <summary>The same for points; pt gets the crossing point.</summary>
        public static bool Intersect(Point3D p1, Point3D p2, Point3D p3, Point3D p4, out Point3D pt, out double u1, out double u2)
        {
            bool ok = Intersect(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y, out double x, out double y, out u1, out u2);
            pt = new Point3D(x, y, ok ? p1.Z + u1 * (p2.Z - p1.Z) : 0);
            return ok;
        }

        /// <summary>
        /// Where the line p1-p3 meets the line p2-p4 over the same plan path (the grid layer's water
        /// surface wsel_a-wsel_b against its bed bed_a-bed_b along a cell side): the point of p1-p3
        /// at which the two Z profiles cross. Profiles that never cross (parallel) give p1.
        /// </summary>
        public static Vector3 IntersectLines_3D(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4)
        {
            float d1 = p1.Z - p2.Z, d3 = p3.Z - p4.Z;
            if (d1 == d3) return p1;
            return p1 + d1 / (d1 - d3) * (p3 - p1);
        }

        /// <summary>True when the segments p1-p2 and p3-p4 cross (ends included).</summary>
        public static bool LinesIntersect(Point3D p1, Point3D p2, Point3D p3, Point3D p4)
        {
            if (!Intersect(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y, p4.X, p4.Y, out _, out _, out double u1, out double u2))
                return false;
            return u1 >= 0 && u1 <= 1 && u2 >= 0 && u2 <= 1;
        }

        /// <summary>True when the polyline (x,y) crosses the polyline (xc,yc) anywhere.</summary>
        public static bool LinesIntersect(IList<double> x, IList<double> y, IList<double> xc, IList<double> yc)
        {
            for (int i = 0; i < x.Count - 1; i++)
                for (int j = 0; j < xc.Count - 1; j++)
                    if (Intersect(x[i], y[i], x[i + 1], y[i + 1], xc[j], yc[j], xc[j + 1], yc[j + 1],
                                  out _, out _, out double u1, out double u2)
                        && u1 >= 0 && u1 <= 1 && u2 >= 0 && u2 <= 1)
                        return true;
            return false;
        }

        /// <summary>Crossing number test of (x,y) against the first n+1 corners (xp, yp); the ring closes itself.</summary>
        public static bool InsidePolygon(double x, double y, IList<double> xp, IList<double> yp, int n)
        {
            int count = Math.Min(n + 1, Math.Min(xp.Count, yp.Count));
            bool inside = false;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                if (((yp[i] > y) != (yp[j] > y)) &&
                    (x < (xp[j] - xp[i]) * (y - yp[i]) / (yp[j] - yp[i]) + xp[i]))
                    inside = !inside;
            }
            return inside;
        }

        public static bool InsidePolygon(double x, double y, IList<Point3D> polygon)
        {
            if (polygon == null) return false;
            bool inside = false;
            int count = polygon.Count;
            for (int i = 0, j = count - 1; i < count; j = i++)
            {
                Point3D a = polygon[i], b = polygon[j];
                if (((a.Y > y) != (b.Y > y)) && (x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X))
                    inside = !inside;
            }
            return inside;
        }

        public static bool InsidePolygon(Point3D pt, IList<Point3D> polygon)
        {
            return InsidePolygon(pt.X, pt.Y, polygon);
        }

        public static bool InsidePolygon(double x, double y, Polyline3D polygon)
        {
            return polygon != null && InsidePolygon(x, y, polygon.Points);
        }

        /// <summary>Signed area (shoelace) of the ring (x, y); positive counter-clockwise.</summary>
        public static double PolyArea(IList<double> x, IList<double> y)
        {
            double a = 0;
            int n = Math.Min(x.Count, y.Count);
            for (int i = 0, j = n - 1; i < n; j = i++)
                a += (x[j] + x[i]) * (y[j] - y[i]);
            return -a / 2;
        }

        /// <summary>The same, from index start on.</summary>
        public static double PolyArea(IList<double> x, IList<double> y, int start)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            for (int i = start; i < Math.Min(x.Count, y.Count); i++) { xs.Add(x[i]); ys.Add(y[i]); }
            return PolyArea(xs, ys);
        }

        public static double PolyArea(IList<(double, double)> nodes, int start = 0)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            for (int i = start; i < nodes.Count; i++) { xs.Add(nodes[i].Item1); ys.Add(nodes[i].Item2); }
            return PolyArea(xs, ys);
        }

        /// <summary>Twice the signed area of a, b, c: positive when they turn counter-clockwise.</summary>
        public static double CCW(Point3D a, Point3D b, Point3D c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X);
        }

        /// <summary>Direction of p1→p2 in degrees, counter-clockwise from the X axis.</summary>
        public static double GetAngle(Point3D p1, Point3D p2)
        {
            return Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180.0 / Math.PI;
        }

        /// <summary>
        /// Compass bearing of p1→p2 in degrees (clockwise from +Y, as the polar grid measures its
        /// arcs), wrapped into [min, min + 360).
        /// </summary>
        public static double GetAngle(Point3D p1, Point3D p2, double min)
        {
            double a = Math.Atan2(p2.X - p1.X, p2.Y - p1.Y) * 180.0 / Math.PI;
            while (a < min) a += 360;
            while (a >= min + 360) a -= 360;
            return a;
        }

        /// <summary>Midpoint of p1 and p2.</summary>
        public static Point3D MidPoint(Point3D p1, Point3D p2)
        {
            return new Point3D(0.5 * (p1.X + p2.X), 0.5 * (p1.Y + p2.Y), 0.5 * (p1.Z + p2.Z));
        }

        /// <summary>The point typed in two text boxes; null when either does not parse.</summary>
        public static Point3D GetPoint(string x, string y)
        {
            if (double.TryParse(x, out double px) && double.TryParse(y, out double py))
                return new Point3D(px, py, 0);
            return null;
        }

        /// <summary>Unit normal of the triangle a, b, c ((b-a)×(c-a)).</summary>
        public static Vector3 NormalVector(Point3D a, Point3D b, Point3D c)
        {
            Vector3 u = new Vector3((float)(b.X - a.X), (float)(b.Y - a.Y), (float)(b.Z - a.Z));
            Vector3 v = new Vector3((float)(c.X - a.X), (float)(c.Y - a.Y), (float)(c.Z - a.Z));
            Vector3 n = Vector3.Cross(u, v);
            if (n.Length > 0) n.Normalize();
            return n;
        }

        public static float[] NormalVector(float[] a, float[] b, float[] c)
        {
            Vector3 n = NormalVector(new Point3D(a[0], a[1], a[2]), new Point3D(b[0], b[1], b[2]), new Point3D(c[0], c[1], c[2]));
            return new float[] { n.X, n.Y, n.Z };
        }

        /// <summary>(x, y) turned by the angle whose cosine and sine are given.</summary>
        public static void Rotate(double cosA, double sinA, double x, double y, ref double xr, ref double yr)
        {
            xr = x * cosA - y * sinA;
            yr = x * sinA + y * cosA;
        }

        /// <summary>(x, y) measured along axes turned by rotation degrees.</summary>
        public static void Rotate(double rotation, double x, double y, out double xr, out double yr)
        {
            double a = rotation * Math.PI / 180.0;
            xr = 0;
            yr = 0;
            Rotate(Math.Cos(a), -Math.Sin(a), x, y, ref xr, ref yr);
        }

        /// <summary>Sides of the box LL-UR measured along axes turned by rotation degrees.</summary>
        public static void Rotate(double rotation, Point3D LL, Point3D UR, out double sizeX, out double sizeY)
        {
            double a = rotation * Math.PI / 180.0;
            double xr = 0, yr = 0;
            Rotate(Math.Cos(a), -Math.Sin(a), UR.X - LL.X, UR.Y - LL.Y, ref xr, ref yr);
            sizeX = xr;
            sizeY = yr;
        }

        /// <summary>Longitude/latitude (degrees) to metres on a local plane at refLatitude.</summary>
        public static (double, double) LatLonToMeters(double lon, double lat, double refLatitude)
        {
            const double metersPerDegree = 6378137.0 * Math.PI / 180.0;
            return (lon * metersPerDegree * Math.Cos(refLatitude * Math.PI / 180.0), lat * metersPerDegree);
        }

        /// <summary>
        /// Projects (x, y) on the line through (x1, y1)-(x2, y2): (xp, yp) is the foot, fraction
        /// its place from the first point (0) to the second (1), dist the distance to it (by
        /// Cartography.dbdistance when isGeo is not 0). True when the foot lies on the segment.
        /// </summary>
        public static bool ProjectPointOnLine(double x, double y, double x1, double y1, double x2, double y2,
            ref double xp, ref double yp, ref double dist, ref double fraction, int isGeo)
        {
            double dx = x2 - x1, dy = y2 - y1;
            double len2 = dx * dx + dy * dy;
            fraction = len2 > 0 ? ((x - x1) * dx + (y - y1) * dy) / len2 : 0.0;
            xp = x1 + fraction * dx;
            yp = y1 + fraction * dy;
            dist = isGeo != 0 ? EVRALIX.Cartography.dbdistance(x, y, xp, yp, isGeo, 0)
                              : Math.Sqrt((x - xp) * (x - xp) + (y - yp) * (y - yp));
            return fraction >= 0.0 && fraction <= 1.0;
        }

        /// <summary>
        /// The smallest rectangle turned by angle degrees that holds every point of the polylines
        /// (or points) given, as its four corners in turn: lower left, lower right, upper right,
        /// upper left in the turned frame. Null when there is no point.
        /// </summary>
        public static Point3D[] ComputeRotatedBound(this IEnumerable<object> objects, double angle)
        {
            if (objects == null) return null;
            double a = angle * Math.PI / 180.0, c = Math.Cos(a), s = Math.Sin(a);
            double umin = double.MaxValue, vmin = double.MaxValue, umax = double.MinValue, vmax = double.MinValue;
            void Take(Point3D p)
            {
                if (p == null || double.IsNaN(p.X) || double.IsNaN(p.Y)) return;
                double u = p.X * c + p.Y * s, v = -p.X * s + p.Y * c;
                umin = Math.Min(umin, u); umax = Math.Max(umax, u);
                vmin = Math.Min(vmin, v); vmax = Math.Max(vmax, v);
            }
            foreach (object o in objects)
            {
                if (o is Polyline3D pl && pl.Points != null) foreach (Point3D p in pl.Points) Take(p);
                else if (o is Point3D pt) Take(pt);
            }
            if (umin > umax) return null;
            Point3D Back(double u, double v) => new Point3D(u * c - v * s, u * s + v * c, 0.0);
            return new[] { Back(umin, vmin), Back(umax, vmin), Back(umax, vmax), Back(umin, vmax) };
        }
        /// <summary>
        /// Clips the segment from pts[j] to pts[i] to the box (xmin, ymin)-(xmax, ymax) and gives in
        /// (x, y) where it crosses the box edge: where it enters the box going from pts[j], or, with
        /// pts[j] inside, where it leaves it (with exit set, always where it leaves). False when the
        /// segment misses the box or lies wholly inside it.
        /// </summary>
        public static bool ClipLine(global::EVRALIX.DataPoint[] pts, int i, int j, double xmin, double ymin, double xmax, double ymax,
            ref double x, ref double y, bool exit)
        {
            double x0 = pts[j].X, y0 = pts[j].Y, dx = pts[i].X - x0, dy = pts[i].Y - y0;
            if (!ClipParameters(x0, y0, dx, dy, xmin, ymin, xmax, ymax, out double t0, out double t1))
                return false;
            if (t0 <= 0 && t1 >= 1)
                return false;
            double t = !exit && t0 > 0 ? t0 : t1;
            x = x0 + t * dx;
            y = y0 + t * dy;
            return true;
        }

        /// <summary>
        /// The part of the segment from pts[i] to pts[j] inside the box, as its two ends in
        /// (segX[0], segY[0]) and (segX[1], segY[1]). False when the segment misses the box.
        /// </summary>
        public static bool ClipLineSegment(global::EVRALIX.DataPoint[] pts, int i, int j, double xmin, double ymin, double xmax, double ymax,
            ref double[] segX, ref double[] segY)
        {
            double x0 = pts[i].X, y0 = pts[i].Y, dx = pts[j].X - x0, dy = pts[j].Y - y0;
            if (!ClipParameters(x0, y0, dx, dy, xmin, ymin, xmax, ymax, out double t0, out double t1))
                return false;
            segX = new[] { x0 + t0 * dx, x0 + t1 * dx };
            segY = new[] { y0 + t0 * dy, y0 + t1 * dy };
            return true;
        }

        /// <summary>
        /// The point (x, y) at the distance dist along the polyline pts, measured in X/Y from its
        /// first point; a distance past either end gives that end.
        /// </summary>
        public static void PolySlider(IList<DataPoint> pts, double dist, ref double x, ref double y)
        {
            if (pts == null || pts.Count == 0) return;
            x = pts[0].X;
            y = pts[0].Y;
            for (int i = 1; i < pts.Count && dist > 0; i++)
            {
                double len = Distance(pts[i - 1].X, pts[i - 1].Y, pts[i].X, pts[i].Y);
                double t = len > 0 ? Math.Min(dist / len, 1.0) : 1.0;
                x = pts[i - 1].X + t * (pts[i].X - pts[i - 1].X);
                y = pts[i - 1].Y + t * (pts[i].Y - pts[i - 1].Y);
                dist -= len;
            }
        }

        /// <summary>
        /// Liang-Barsky: the parameters t0 &lt;= t1 in [0, 1] of the part of (x0 + t dx, y0 + t dy)
        /// inside the box; false when no part is.
        /// </summary>
        private static bool ClipParameters(double x0, double y0, double dx, double dy, double xmin, double ymin, double xmax, double ymax,
            out double t0, out double t1)
        {
            t0 = 0;
            t1 = 1;
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { x0 - xmin, xmax - x0, y0 - ymin, ymax - y0 };
            for (int k = 0; k < 4; k++)
            {
                if (p[k] == 0)
                {
                    if (q[k] < 0) return false;
                    continue;
                }
                double r = q[k] / p[k];
                if (p[k] < 0) { if (r > t1) return false; if (r > t0) t0 = r; }
                else { if (r < t0) return false; if (r < t1) t1 = r; }
            }
            return true;
        }

        /// <summary>
        /// Index i of the segment (pts[i], pts[i+1]) of a polyline nearest to (x,y), measured to
        /// the nearest point of each segment; -1 for fewer than two points.
        /// </summary>
        public static int PolyFindClosestSegment(IList<global::EVRALIX.DataPoint> pts, double x, double y)
        {
            int best = -1;
            double bestDist = double.MaxValue;
            for (int i = 0; pts != null && i < pts.Count - 1; i++)
            {
                double dx = pts[i + 1].X - pts[i].X, dy = pts[i + 1].Y - pts[i].Y;
                double len2 = dx * dx + dy * dy;
                double u = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((x - pts[i].X) * dx + (y - pts[i].Y) * dy) / len2));
                double d = Distance(x, y, pts[i].X + u * dx, pts[i].Y + u * dy);
                if (d < bestDist) { bestDist = d; best = i; }
            }
            return best;
        }

        /// <summary>
        /// Fills the derived fields of a segment from its ends: slope and intercepts (Vertical when
        /// x1 == x2), length, angle from the x axis and its cosine and sine, and the general form
        /// genA x + genB y + genC = 0.
        /// </summary>
        public static void LineStructureInitialize(ref LineStructure seg)
        {
            double dx = seg.x2 - seg.x1, dy = seg.y2 - seg.y1;
            seg.Vertical = dx == 0;
            seg.Slope = seg.Vertical ? double.NaN : dy / dx;
            seg.Intercept = seg.Vertical ? double.NaN : seg.y1 - seg.Slope * seg.x1;
            seg.InterceptX = dy == 0 ? double.NaN : seg.x1 - dx / dy * seg.y1;
            seg.Hypotenuse = Math.Sqrt(dx * dx + dy * dy);
            seg.Angle = Math.Atan2(dy, dx);
            seg.CosA = (float)Math.Cos(seg.Angle);
            seg.SinA = (float)Math.Sin(seg.Angle);
            seg.genA = (float)dy;
            seg.genB = (float)-dx;
            seg.genC = dx * seg.y1 - dy * seg.x1;
        }

        /// <summary>
        /// Projects the horizontal velocities (xs, ys) of n layers onto the direction of a segment
        /// set up by LineStructureInitialize: prjvel gets the signed component along the segment,
        /// positive from (x1,y1) toward (x2,y2), and prjdir the same component, the one the section
        /// view takes a vector's direction from.
        /// </summary>
        public static void VelocityProjection(LineStructure seg, float[] xs, float[] ys, int n, ref float[] prjvel, ref float[] prjdir)
        {
            if (prjvel == null || prjvel.Length < n) prjvel = new float[n];
            if (prjdir == null || prjdir.Length < n) prjdir = new float[n];
            for (int k = 0; k < n; k++)
            {
                prjvel[k] = xs[k] * seg.CosA + ys[k] * seg.SinA;
                prjdir[k] = prjvel[k];
            }
        }
    }
}
