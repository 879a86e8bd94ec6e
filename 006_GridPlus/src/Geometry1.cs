/*
 * Provides static 2D geometry helpers for points held either as Complex numbers (real part x,
 * imaginary part y) or as TriangleNet Vertex objects: orientation tests, point-in-triangle,
 * quadrilateral and polygon tests, segment intersection, signed polygon area and bounding boxes.
 * The Complex-based tests build on one another: in_quadrilateral splits into two in_triangle
 * calls, and in_triangle rests on the sign returned by on_left_side. The Vertex-based tests use
 * CCW and the parametric Intersection solver. It also draws an arrow with System.Drawing and reads
 * whitespace-separated point lists from a text file.
 */
namespace GridPlus
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Numerics;
    using TriangleNet.Geometry;
    using EVRALIX.Common;
    using EVRALIX.Common.Geometry;
    using System.Text.RegularExpressions;

    public class Geometry1
    {
        /// <summary>
        /// Returns 1 when z lies to the left of the directed line z0→z1, -1 when it lies to the
        /// right and 0 when it is within eps of the line. The imaginary part of (z1 - z)·conj(z0 -
        /// z) equals the cross product of z0 - z and z1 - z; for z = 0, z0 = 1, z1 = i it is 1, so
        /// the result is 1. eps is compared to this cross product, which scales with both edge
        /// lengths, so it is not a distance.
        /// </summary>
        public static int on_left_side(Complex z, Complex z0, Complex z1, double eps)
        {
            double d = ((z1 - z) * Complex.Conjugate(z0 - z)).Imaginary;
            if (d > eps) return 1;
            else if (d < -eps) return -1;
            else return 0;
        }

        public static bool in_triangle(Complex z, Complex z0, Complex z1, Complex z2, double eps)
        {
            int s01 = on_left_side(z, z0, z1, eps);
            int s12 = on_left_side(z, z1, z2, eps);
            int s20 = on_left_side(z, z2, z0, eps);
            // With all three signs equal (sum ±3), z is strictly inside whichever way the corners
            // are ordered.
            int s = s01 + s12 + s20;
            if (s == 3 || s == -3) return true;
            // From here on, a point is accepted only when no edge reports -1, which means the
            // corners are in counterclockwise order.
            if (s01 < 0 || s12 < 0 || s20 < 0) return false;
            // A mix of 1s and 0s means z lies on an edge or a corner.
            if (s > 0) return true;

            // All three signs are zero here, so the corners and z are collinear within eps; z
            // counts as inside only if it falls within the triangle's bounding box.
            double x = z.Real;
            double y = z.Imaginary;
            double x_min = double.MaxValue;
            double x_max = double.MinValue;
            double y_min = double.MaxValue;
            double y_max = double.MinValue;
            double[] xs = new double[3];
            double[] ys = new double[3];
            xs[0] = z0.Real;
            xs[1] = z1.Real;
            xs[2] = z2.Real;
            ys[0] = z0.Imaginary;
            ys[1] = z1.Imaginary;
            ys[2] = z2.Imaginary;
            for (int i = 0; i < 3; i++)
            {
                if (xs[i] < x_min) x_min = xs[i];
                if (xs[i] > x_max) x_max = xs[i];
                if (ys[i] < y_min) y_min = ys[i];
                if (ys[i] > y_max) y_max = ys[i];
            }
            if (x > x_max || x < x_min || y > y_max || y < y_min) return false;

            return true;
        }

        public static bool in_quadrilateral(Complex z, Complex[] zs, int[] vids, double eps)
        {
            // Splits the quadrilateral along the diagonal vids[0]–vids[2] into triangles (0,1,2)
            // and (2,3,0). vids holds indices into zs, so the four corners must be given in order
            // around the shape.
            return in_triangle(z, zs[vids[0]], zs[vids[1]], zs[vids[2]], eps) || in_triangle(z, zs[vids[2]], zs[vids[3]], zs[vids[0]], eps);
        }

        public static Vertex Complex2Vertex(Complex z)
        { return new Vertex(z.Real, z.Imaginary, 0.0); }

        /// <summary>
        /// Returns 1 when z is inside the closed polygon formed by the first n entries of zs, or on
        /// or within eps of its boundary, and 0 otherwise. A ray is cast from z toward +x. w counts
        /// crossings in half steps: an edge that starts or ends exactly on the ray adds ±1, and a
        /// full crossing adds 2. With n = 0 no edge is checked and the result is 0.
        /// </summary>
        public static int in_poly(Complex z, int n, Complex[] zs, double eps)
        {
            double x = z.Real;
            double y = z.Imaginary;
            int i, w = 0;
            for (i = 0; i < n; i++)
            {
                // (i + 1) % n closes the polygon by pairing the last vertex with the first.
                int k = (i + 1) % n;
                double rx1 = zs[i].Real - x;
                double ry1 = zs[i].Imaginary - y;
                double rx2 = zs[k].Real - x;
                double ry2 = zs[k].Imaginary - y;

                // The edge lies along the ray's line: if its endpoints lie on opposite sides of z
                // or touch it, z is on this edge.
                if (ry1 == 0 && ry2 == 0)
                {
                    if (rx1 * rx2 <= 0) { return 1; }
                    continue;
                }

                // The start vertex sits on the ray's line. If it is to the right of z, the edge
                // adds a half crossing signed by whether it heads up or down. An edge ending on
                // the same vertex adds the other half, so passing through sums to ±2 and touching
                // and turning back sums to 0.
                if (ry1 == 0)
                {
                    if (rx1 == 0) { return 1; }
                    if (rx1 > 0) w += ry2 > 0 ? 1 : -1;
                    continue;
                }

                if (ry2 == 0)
                {
                    if (rx2 == 0) { return 1; }
                    if (rx2 > 0) w += ry1 < 0 ? 1 : -1;
                    continue;
                }

                // The endpoints are on opposite sides of the ray. With both to the right the
                // crossing is certain; otherwise cx is where the edge meets y = 0, relative to z.
                // For rx1 = -1, ry1 = -1, rx2 = 1, ry2 = 1, cx = -1 - 2·(-1)/2 = 0, so z is on the
                // edge.
                if (ry1 * ry2 < 0)
                {
                    if (rx1 > 0 && rx2 > 0) w += 2;
                    else if (rx1 * rx2 <= 0)
                    {
                        double cx = rx1 - (rx2 - rx1) * ry1 / (ry2 - ry1);
                        if (cx == 0) { return 1; }
                        if (cx > 0) { w += 2; }
                    }
                }
            }
            // An odd number of full crossings means inside. The C# remainder keeps the sign, so a
            // count of -1 also gives a nonzero result.
            if ((w / 2) % 2 != 0) { return 1; }

            // The parity test has no tolerance, so this pass catches points that lie outside but
            // within eps of an edge.
            for (i = 0; i < n; i++)
            {
                Vertex pt = Complex2Vertex(z);
                Vertex v0 = Complex2Vertex(zs[i]);
                Vertex v1 = Complex2Vertex(zs[(i + 1) % n]);
                if (EVRALIX.Common.Geometry.Triangulation.point_edge_distance(pt, v0, v1) < eps) { return 1; }
            }
            return 0;
        }

        /// <summary>
        /// Twice the signed area of triangle a, b, c: positive when counterclockwise, negative when
        /// clockwise and zero when collinear. For (0,0), (1,0), (0,1) it is 1.
        /// </summary>
        public static double CCW(Vertex a, Vertex b, Vertex c)
        {
            return (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X); 
        }

        public static bool IsIntersect(Vertex a, Vertex b, Vertex c, Vertex d)
        {
            // Requires each segment's endpoints to lie strictly on opposite sides of the other
            // segment's line, so touching ends or collinear overlaps count as no intersection.
            if (CCW(a, b, c) * CCW(a, b, d) >= 0) return false;
            if (CCW(c, d, a) * CCW(c, d, b) >= 0) return false;
            return true;
        }

        public static Vertex Intersection(Vertex a, Vertex b, Vertex c, Vertex d)
        {
            Intersection(a.X, a.Y, b.X, b.Y, c.X, c.Y, d.X, d.Y, out double x, out double y, out double ua, out double ub);
            // Both parameters must fall within [0,1] for the point to lie on both segments.
            // Parallel lines give a zero denominator and infinite or NaN parameters, so every
            // comparison fails and a NaN vertex is returned.
            if (ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1)
                return new Vertex(x, y);
            return new Vertex(double.NaN, double.NaN);
        }

        /// <summary>
        /// Solves p1 + ua·(p2 - p1) = p3 + ub·(p4 - p3) for the two lines. For (0,0)–(2,0) and
        /// (1,-1)–(1,1), den = 4, ua = 0.5 and ub = 0.5, giving (1,0). The point lies on the
        /// infinite lines, and callers check ua and ub to keep it within the segments.
        /// </summary>
        public static void Intersection(double x1, double y1, 
                                            double x2, double y2, 
                                                double x3, double y3, 
                                                    double x4, double y4, out double xc, out double yc, out double ua, out double ub)
        {
            var dx12 = x2 - x1;
            var dy12 = y2 - y1;
            var dx34 = x4 - x3;
            var dy34 = y4 - y3;
            var dx31 = x1 - x3;
            var dy31 = y1 - y3;

            var den = dy34 * dx12 - dx34 * dy12;

            ua = (dx34 * dy31 - dy34 * dx31) / den;
            ub = (dx12 * dy31 - dy12 * dx31) / den;
            xc = x1 + ua * dx12;
            yc = y1 + ua * dy12;
        }


        /// <summary>
        /// Casts a ray from point toward +x and walks the edges from the last vertex to each vertex
        /// in turn. Without winding it toggles inside_flag on each crossing (even-odd rule). With
        /// winding it adds +1 for upward and -1 for downward crossings and reports inside for a
        /// nonzero total. polygon needs at least one vertex, because polygon[n - 1] is read first.
        /// </summary>
        public static bool CrossingsTest(Vertex point, List<Vertex> polygon, bool winding = false)
        {
            bool y2;
            double px = point.X, py = point.Y;  // crossings algorithm
            int n = polygon.Count;
            Vertex p = polygon[n - 1];
            // Treating y == py as above keeps a vertex on the ray's line from being counted by
            // both edges that meet there.
            bool y1 = p.Y >= py;
            int count = 0;
            bool inside_flag = false;
            for (int i = 0; i < n; i++)
            {
                Vertex v = polygon[i];
                y2 = v.Y >= py;
                if (y1 != y2)
                {
                    bool x2 = p.X >= px;
                    // Both ends are on the same side of px: only edges wholly to the right can
                    // cross the ray, and no division is needed.
                    if (x2 == (v.X >= px))
                    {
                        if (winding)
                        {
                            if (x2) count += y1 ? -1 : 1;
                        }
                        else
                        {
                            if (x2) inside_flag = !inside_flag;
                        }
                    }
                    else if ((v.X - (v.Y - py) * (p.X - v.X) / (p.Y - v.Y)) >= px)
                    {
                        // The test above compares with px the x at which the edge reaches height
                        // py. p.Y and v.Y lie on opposite sides of py there, so that division
                        // never divides by zero.
                        if (winding) count += y1 ? -1 : 1;
                        else inside_flag = !inside_flag;
                    }
                }
                y1 = y2;
                p = v;
            }
            if (winding) inside_flag = count != 0;
            return inside_flag;
        }

        /// <summary>
        /// Applies the shoelace formula, summing (x_i + x_{i-1})·(y_i - y_{i-1}) around the ring;
        /// the result is positive for counterclockwise order. For the square (0,0), (1,0), (1,1),
        /// (0,1), only the (1,0)→(1,1) edge contributes (2), so the area is 1.
        /// </summary>
        public static double PolygonArea(List<Vertex> points)
        {
            double sum = 0;
            Vertex p1, p2;
            p2 = points[points.Count - 1];
            for (int i = 0; i < points.Count; i++)
            {
                p1 = points[i];
                sum += (p1.X + p2.X) * (p1.Y - p2.Y);
                p2 = p1;
            }
            return 0.5 * sum;
        }

        /// <summary>
        /// An empty list leaves min at (MaxValue, MaxValue) and max at (MinValue, MinValue).
        /// </summary>
        public static void FindMinMax(List<Vertex> points, out Vertex min, out Vertex max)
        {
            double x1 = double.MaxValue;
            double x2 = double.MinValue;
            double y1 = double.MaxValue;
            double y2 = double.MinValue;
            for (int i = 0; i < points.Count; i++)
            {
                Vertex pnt = points[i];
                if (pnt.X < x1) x1 = pnt.X;
                if (pnt.X > x2) x2 = pnt.X;
                if (pnt.Y < y1) y1 = pnt.Y;
                if (pnt.Y > y2) y2 = pnt.Y;
            }
            min = new Vertex(x1, y1);
            max = new Vertex(x2, y2);
        }

        /// <summary>
        /// Draws an arrow for the vector (deltax, deltay) anchored at (Xc, Yc). position is the
        /// fraction of the vector placed behind the anchor: 0 starts the arrow there and 1 ends it
        /// there. head is the arrowhead's length and width its half-width, both as fractions of the
        /// vector length. For (0,0) and (10,0) with defaults, the tip is (10,0) and the head base
        /// (8.5,0), with barbs at (8.5,±0.5).
        /// </summary>
        public static void DrawVector(Graphics g, Pen pen, float Xc, float Yc, float deltax, float deltay,
                                    float position = 0, float head = .15f, float width = .05f, bool fill = false)
        {
            if (float.IsNaN(deltax) || float.IsNaN(deltay)) return;

            // (deltay, -deltax) is perpendicular to the vector, so these offsets place the barbs
            // on either side of the head base.
            float xoff = width * deltay;
            float yoff = width * deltax;

            PointF[] points = new PointF[6];
            points[0] = new PointF(Xc - position * deltax, Yc - position * deltay);
            points[3] = new PointF(points[0].X + deltax, points[0].Y + deltay);
            points[1] = new PointF(points[3].X - head * deltax, points[3].Y - head * deltay);
            points[2] = new PointF(points[1].X + xoff, points[1].Y - yoff);
            points[4] = new PointF(points[1].X - xoff, points[1].Y + yoff);
            // Repeating points[1] lets DrawLines trace the shaft, both barbs and the return to the
            // head base as one path.
            points[5] = points[1];
            if (fill)
            {
                g.FillPolygon(new SolidBrush(pen.Color), new PointF[] { points[2], points[3], points[4] });
                g.DrawLines(pen, points);
            }
            else
            {
                g.DrawLines(pen, new PointF[] { points[2], points[3], points[4] });
                g.DrawLine(pen, points[0], points[3]);
            }
        }

        /// <summary>
        /// Returns null when the file does not exist, otherwise one vertex per line that has at
        /// least two whitespace-separated values: x, y and an optional z whose trailing '*' is
        /// removed before parsing. Lines beginning with '#' are skipped, but the check is made
        /// before trimming, so an indented '#' line is parsed. A blank line splits into a single
        /// empty item and is skipped; items past the third are ignored.
        /// </summary>
        public static List<Vertex> ReadFromFile(string filename)
        {
            if (!File.Exists(filename)) return null;
            string data;
            string[] items;
            var points = new List<Vertex>();
            var rdr = new StreamReader(filename);
            while (!rdr.EndOfStream)
            {
                data = rdr.ReadLine();
                if (data.StartsWith("#")) continue;
                items = Regex.Split(data.Trim(), @"\s+");
                if (items.Length >= 2)
                {
                    var pnt = new Vertex();
                    pnt.X = Utilities.ParseDblSafe(items[0], pnt.X);
                    pnt.Y = Utilities.ParseDblSafe(items[1], pnt.Y);
                    pnt.Z = 0;

                    if (items.Length > 2)
                    {
                        if (items[2].EndsWith("*"))
                            items[2] = items[2].Substring(0, items[2].Length - 1);
                        pnt.Z = Utilities.ParseDblSafe(items[2], pnt.Z);
                    }
                    points.Add(pnt);
                }
            }
            rdr.Close();
            return points;
        }
    }

}
