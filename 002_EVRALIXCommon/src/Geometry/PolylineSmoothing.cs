namespace EVRALIX.Common.Geometry
{
    using System;
    using System.Collections.Generic;

    using EVRALIX.Visualization.Geometry;

    ///<summary>
    /// Builds the render-ready (cubic B-spline smoothed) version of a
    /// <see cref="Polyline"/> and produces interpolation weights for the
    /// hover/selection test.
    /// </summary>
    /// <remarks>
    /// <para>An open curve passes through its endpoints by way of phantom
    /// controls reflected past each end. Runs of nearly coincident vertices
    /// (within the tolerance in x and y) are pinned so the curve passes
    /// exactly through them.</para>
    ///
    /// <para>A closed polyline whose last vertex repeats its first drops the
    /// repeat and is solved as a periodic ring: control <c>i</c> takes data
    /// point <c>i</c>, and the seam span is a normal four-control
    /// window.</para>
    /// </remarks>
    internal static class PolylineSmoothing
    {
        internal const int MaxWeights = 6;

        ///<summary>
        /// Curve parameter for a factor along a curve with the given number
        /// of controls, open or periodic.
        ///</summary>
        internal static double Parameter(double factor, int controlPoints, bool periodic)
        {
            return CubicBSpline.Parameter(factor, controlPoints, periodic);
        }

        ///<summary>
        /// Sparse B-spline weights at parameter <paramref name="u"/> over
        /// <paramref name="arrayLength"/> controls. Returns the number of
        /// weights written.
        ///</summary>
        internal static int SampleWeights(double u, int arrayLength, bool periodic,
                                          Span<int> indices, Span<double> weights)
        {
            return CubicBSpline.SampleWeights(u, arrayLength, periodic, indices, weights);
        }

        internal static Result BuildLinear(List<Point3D> points)
        {
            // A null list is treated as empty.
            int n = points?.Count ?? 0;

            // No phantom slots and no solve here, so the result is never Ready.
            float[] xp = new float[n], yp = new float[n], zp = new float[n];

            for (int i = 0; i < n; i++)
            {
                xp[i] = (float)points[i].X;
                yp[i] = (float)points[i].Y;
                zp[i] = (float)points[i].Z;
            }

            return new Result(xp, yp, zp, n, false, false);
        }

        ///<summary>
        /// Smooths a polyline, honoring its closure: an open polyline
        /// extends its phantom controls past each end, a closed one with at
        /// least three distinct vertices treats the data as a periodic ring.
        /// If the periodic solve fails the polyline is smoothed as open.
        ///</summary>
        internal static Result BuildSpline(List<Point3D> points, bool closed, double tolerance)
        {
            int n = points?.Count ?? 0;
            // Example: five closed points whose last matches the first within tolerance in x and y
            // give a ring of 4.
            int ring = closed && n > 1 && SamePoint(points[0], points[n - 1], tolerance) ? n - 1 : n;
            // Fewer than three ring points cannot form a periodic curve, so they are smoothed as
            // open.
            bool periodic = closed && ring >= 3;

            return periodic ? BuildPeriodic(points, ring, tolerance)
                            : BuildOpen(points, n, tolerance);
        }

        private static Result BuildOpen(List<Point3D> points, int n, double tolerance)
        {
            // Layout: data sits at 1..n and phantoms at 0 and n+1. ControlPoints counts only the n
            // data slots.
            float[] xp = new float[n + 2], yp = new float[n + 2], zp = new float[n + 2];

            for (int i = 0; i < n; i++)
            {
                xp[i + 1] = (float)points[i].X;
                yp[i + 1] = (float)points[i].Y;
                zp[i + 1] = (float)points[i].Z;
            }

            // Extend the ends so the curve passes through them instead
            // of only approaching them.
            ReflectPhantoms(xp, n);
            ReflectPhantoms(yp, n);
            ReflectPhantoms(zp, n);

            // With fewer than three points there is no solve; the raw vertices and their phantoms
            // are returned, not Ready.
            if (n < 3)
                return new Result(xp, yp, zp, n, false, false);

            double[] x = new double[n], y = new double[n];
            for (int i = 0; i < n; i++)
            {
                x[i] = points[i].X;
                y[i] = points[i].Y;
            }

            bool[] pin = OpenCorners(points, n, tolerance);
            double[] px = CubicBSpline.SolveOpen(x, pin), py = CubicBSpline.SolveOpen(y, pin);
            // A failed solve keeps the raw vertices already laid out, not Ready.
            if (px == null || py == null)
                return new Result(xp, yp, zp, n, false, false);

            // Only x and y are solved; z keeps the raw vertex values and their phantoms.
            for (int i = 1; i <= n; i++)
            {
                xp[i] = (float)px[i];
                yp[i] = (float)py[i];
            }

            // The phantoms are reflected again from the solved controls so the ends still pass
            // through them.
            ReflectPhantoms(xp, n);
            ReflectPhantoms(yp, n);

            return new Result(xp, yp, zp, n, false, true);
        }

        private static Result BuildPeriodic(List<Point3D> points, int ring, double tolerance)
        {
            double[] x = new double[ring], y = new double[ring];
            // Periodic arrays have no phantom slots: control i is data point i.
            float[] zp = new float[ring];

            for (int i = 0; i < ring; i++)
            {
                x[i] = points[i].X;
                y[i] = points[i].Y;
                zp[i] = (float)points[i].Z;
            }

            bool[] pin = RingCorners(points, ring, tolerance);
            double[] px = CubicBSpline.SolvePeriodic(x, pin), py = CubicBSpline.SolvePeriodic(y, pin);
            // The fallback uses the full count, not the ring, so a dropped repeat vertex returns
            // as the open curve's last point.
            if (px == null || py == null)
                return BuildOpen(points, points.Count, tolerance);

            float[] xp = new float[ring], yp = new float[ring];
            for (int i = 0; i < ring; i++)
            {
                xp[i] = (float)px[i];
                yp[i] = (float)py[i];
            }

            return new Result(xp, yp, zp, ring, true, true);
        }

        ///<summary>
        /// Identifies the data an overlay's buffers were built from: an
        /// FNV-style hash of the vertex count, the polyline type, the
        /// closure and every vertex's coordinates, so any change to the
        /// trace flips the stamp.
        ///</summary>
        internal static long Stamp(List<Point3D> points, PolylineType type, bool closed)
        {
            unchecked
            {
                // FNV-1a 64-bit offset basis. Mix applies the matching prime to whole 64-bit
                // values rather than bytes.
                const long offset = unchecked((long)0xcbf29ce484222325L);

                long hash = offset;
                // The count and flags are mixed first, so lists that differ only in length or
                // closure stamp differently.
                hash = Mix(hash, points?.Count ?? 0);
                hash = Mix(hash, (int)type);
                hash = Mix(hash, closed ? 1 : 0);

                if (points != null)
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        Point3D q = points[i];
                        if (q == null)
                        {
                            // A null vertex mixes a fixed marker, so its position in the list
                            // still affects the stamp.
                            hash = Mix(hash, 0x9e3779b9L);
                            continue;
                        }

                        // Raw bit patterns are hashed, so 0.0 and -0.0 stamp differently.
                        hash = Mix(hash, BitConverter.DoubleToInt64Bits(q.X));
                        hash = Mix(hash, BitConverter.DoubleToInt64Bits(q.Y));
                        hash = Mix(hash, BitConverter.DoubleToInt64Bits(q.Z));
                    }
                }

                return hash;
            }
        }

        private static long Mix(long hash, long value)
        {
            unchecked
            {
                hash ^= value;
                return hash * 0x100000001b3L;
            }
        }

        private static void ReflectPhantoms(float[] padded, int count)
        {
            // At least two points are needed. With one point the phantoms stay 0.
            if (count <= 1)
                return;

            // Example: values 2 then 5 give a phantom of -1, making the first point the midpoint
            // of phantom and neighbour.
            padded[0] = 2 * padded[1] - padded[2];
            padded[count + 1] = 2 * padded[count] - padded[count - 1];
        }

        private static bool[] OpenCorners(List<Point3D> points, int n, double tolerance)
        {
            bool[] corners = new bool[n];

            // Only interior triples are tested, since an open list does not wrap past its ends.
            for (int i = 1; i <= n - 2; i++)
                if (CloseTriple(points[i - 1], points[i], points[i + 1], tolerance))
                    for (int k = i - 1; k <= i + 1; k++)
                        if (k >= 0 && k < n)
                            corners[k] = true;

            return corners;
        }

        private static bool[] RingCorners(List<Point3D> points, int ring, double tolerance)
        {
            bool[] corners = new bool[ring];

            for (int i = 0; i < ring; i++)
            {
                // The indices wrap so the seam triples (last, 0, 1) and (last - 1, last, 0) are
                // tested too.
                int prev = (i - 1 + ring) % ring, next = (i + 1) % ring;

                if (CloseTriple(points[prev], points[i], points[next], tolerance))
                {
                    corners[prev] = true;
                    corners[i] = true;
                    corners[next] = true;
                }
            }

            return corners;
        }

        private static bool CloseTriple(Point3D previous, Point3D middle, Point3D next, double tolerance)
        {
            // Only x and y are compared, after narrowing to float; z never affects pinning.
            return Close((float)middle.X, (float)previous.X, tolerance) && Close((float)middle.X, (float)next.X, tolerance)
                && Close((float)middle.Y, (float)previous.Y, tolerance) && Close((float)middle.Y, (float)next.Y, tolerance);
        }

        private static bool Close(float a, float b, double tolerance)
        {
            // The comparison is strict, so a zero tolerance never matches.
            return Math.Abs(a - b) < tolerance;
        }

        private static bool SamePoint(Point3D a, Point3D b, double tolerance)
        {
            // A null end never matches, so such a list is not treated as closing on its first
            // vertex.
            return a != null && b != null && Math.Abs(a.X - b.X) < tolerance && Math.Abs(a.Y - b.Y) < tolerance;
        }

        ///<summary>
        /// The build's outputs: the control arrays, their count, whether
        /// they form a periodic ring, and whether the spline solve
        /// succeeded.
        ///</summary>
        internal readonly struct Result
        {
            internal Result(float[] x, float[] y, float[] z, int controlPoints, bool periodic, bool ready)
            {
                X = x;
                Y = y;
                Z = z;
                ControlPoints = controlPoints;
                Periodic = periodic;
                Ready = ready;
            }

            /// <summary>
            /// Open builds hold n + 2 entries with phantoms, periodic builds hold ring entries, and
            /// BuildLinear holds n entries.
            /// </summary>
            internal float[] X { get; }
            internal float[] Y { get; }
            internal float[] Z { get; }
            internal int ControlPoints { get; }
            internal bool Periodic { get; }

            ///<summary>
            /// True when the x/y controls were smoothed by the spline solve.
            ///</summary>
            internal bool Ready { get; }
        }
    }
}
