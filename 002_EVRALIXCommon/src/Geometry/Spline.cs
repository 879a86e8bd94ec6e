using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using MongoDB.Bson.Serialization.Attributes;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrimitiveType = OpenTK.Graphics.OpenGL.PrimitiveType;

namespace EVRALIX.Common.Geometry;

[Serializable]
[BsonSerializer(typeof(Serializers.SplineSerializer))]
public class Spline : ICloneable, IEqualityComparer<Spline>, IComparer<Spline>, IComparable<Spline>
{
    public readonly int ID;
    private List<Point3D> m_controls = new List<Point3D>();
    private double[][] m_derivatives = new double[2][];
    private object m_parent;
    protected Bounds m_bounds = new Bounds();
    private double[] m_distance = null;
    private bool m_ready;
    private int m_selected = -1;

    //
    // Identification
    //
    public static int Samples = 20; // also includes the control nodes
    public static int Index = 0;

    //
    // Exteranlly used
    //
    public GridFactor Factors = new GridFactor();

    public object Left;
    public object Right;

    public SplineDirection Direction;

    public object Parent
    {
        get => m_parent;
        set => m_parent = value;
    }

    public int Count
    {
        get
        {
            if (m_controls == null)
                return 0;
            return m_controls.Count;
        }
    }

    public List<Point3D> Controls
    {
        get => m_controls;
        set => m_controls = value;
    }

    public Point3D Begin
    {
        get
        {
            if (m_controls.Count > 0)
                return m_controls[0];

            return null;
        }
        set
        {
            if (m_controls.Count > 0)
                m_controls[0] = value;
        }
    }

    public Point3D End
    {
        get
        {
            if (m_controls.Count > 1)
                return m_controls[m_controls.Count - 1];

            return null;
        }
        set
        {
            if (m_controls.Count > 1)
                m_controls[m_controls.Count - 1] = value;
        }
    }

    public double Length
    {
        // The returned value is a closely approximated length of the spline since
        // there is no closed form of the spline that can be used for this request.
        get
        {
            // The cached distances are rebuilt on every read, so moved or removed points are
            // reflected.
            GetControlPointDistances();

            if (m_controls.Count <= 1)
                return 0.0;
            else
                return m_distance[m_controls.Count - 1];
        }
    }

    public double[] Distance
    {
        get
        {
            GetControlPointDistances();

            return m_distance;
        }
    }

    public int SelectedIndex
    {
        get => m_selected;
        set => m_selected = value;
    }

    public Bounds Bounds => m_bounds;

    public Spline()
    {
        // Index is static and not synchronised, so IDs are unique only when splines are created on
        // a single thread.
        ID = Index += 1;
    }

    public Spline(Spline s, ICoordinateTransformation trans = null)
        : this()
    {
        Copy(s, trans);
    }

    public void ConvertCoordSys(ICoordinateTransformation trans)
    {
        if (trans == null)
            return;
        foreach (Point3D pt in m_controls)
            pt.ConvertCoordSys(trans);
        // The bounds are transformed as a box, so they may be looser than the bounds of the
        // transformed points.
        m_bounds = m_bounds.Transform(trans);
        m_ready = false;
    }

    public void Copy(Spline s, ICoordinateTransformation trans = null)
    {
        double x, y;
        foreach (Point3D pt in s.Controls)
        {
            x = pt.X;
            y = pt.Y;
            if (trans != null)
                trans.MathTransform.Transform(ref x, ref y);

            Point3D pnt = new Point3D(x, y, pt.Z);
            pnt.Tag = this;
            Add(pnt);
        }

        Parent = s.Parent;
        // The GridFactor is shared by reference with the source spline, not copied.
        Factors = s.Factors;

        Left = s.Left;
        Right = s.Right;

        Direction = s.Direction;
    }

    public void Add(Point3D pt)
    {
        pt.Tag = this;
        m_controls.Add(pt);
        m_ready = false;
        int count = m_controls.Count;
        if (count == 1)
            m_bounds.Assign(pt, pt);
        else
            m_bounds.Check(pt);
        pt.Changed += PointChanged;
    }

    public void Insert(int idx, Point3D pt)
    {
        pt.Tag = this;
        m_controls.Insert(idx, pt);
        m_ready = false;
        int count = m_controls.Count;
        if (count == 1)
            m_bounds.Assign(pt, pt);
        else
            m_bounds.Check(pt);
        pt.Changed += PointChanged;
    }

    public void Remove(Point3D pt)
    {
        // The bounds are not shrunk and the Changed handler stays attached after removal.
        int i = m_controls.IndexOf(pt);
        if (i >= 0)
        {
            m_controls.RemoveAt(i);
            m_ready = false;
        }
    }

    public void Clear()
    {
        m_controls.Clear();
        m_ready = false;
    }

    public void Reverse()
    {
        Controls.Reverse();
        m_ready = false;
        int count = m_controls.Count;
        // When the cached distances still match the node count they are reversed and reflected
        // instead of resampled. Example: {0, 3, 10} becomes {0, 7, 10}, measured from the new
        // begin.
        if (m_distance == null || m_distance.Length != count)
            GetControlPointDistances();
        else
        {
            double end = m_distance[count - 1];
            Array.Reverse(m_distance);
            for (int i = 0; i < count; i++)
                m_distance[i] = end - m_distance[i];
        }
    }

    /// <summary>
    /// Draws a spline in 2D.
    /// Intended from an Overlay FrameRenderer
    /// </summary>
    /// <param name="viewer">OpenGL view class</param>
    /// <param name="trans">Coordinate transform</param>
    /// <param name="lineThickness">pixel thickness</param>
    /// <param name="lineColor">line color</param>
    /// <param name="markerSize">point marker size in pixels or 0 for no markers</param>
    public void Draw(Viewer viewer, ICoordinateTransformation trans, Color lineColor, float lineThickness,
        float markerSize = 6.0f)
    {
        double x, y, dist;
        int ctrlpts = m_controls.Count;

        // The second derivatives must be rebuilt before any call to Interpolate, since every edit
        // clears m_ready.
        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        // Draw the spline
        if (ctrlpts > 1)
        {
            double dx, dy, d;
            // This local shadows the m_distance field, so drawing never changes the cached
            // distances.
            double m_distance = 0, xdist = m_controls[0].X, ydist = m_controls[0].Y;
            double[] distances = new double[ctrlpts];

            GL.LineWidth(lineThickness);
            GL.Color3(lineColor);
            GL.Begin(PrimitiveType.LineStrip);
            viewer.Vertex(m_controls[0].X, m_controls[0].Y, 0, trans);
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                distances[i] = m_distance;
                for (int j = 0; j < Samples; j++)
                {
                    dist = ((double) i) + ((double) (j + 1)) / Samples;
                    x = Interpolate(0, m_derivatives[0], dist);
                    y = Interpolate(1, m_derivatives[1], dist);
                    viewer.Vertex(x, y, 0, trans);
                    dx = x - xdist;
                    dy = y - ydist;
                    d = Math.Sqrt(dx * dx + dy * dy);
                    m_distance += d;
                    xdist = x;
                    ydist = y;
                }
            }

            GL.End(); // end the GL.Begin(v.LineStrip) phase

            // finalize the distances with the last distance, which is not interpolated
            // but is the end of the last segment (spline path segment based on two end nodes)
            distances[ctrlpts - 1] = m_distance; // this is distance along the path

            // now draw the grid factors
            if (Factors != null && Factors.Count > 0)
            {
                GL.Color3(lineColor);
                GL.PointSize(4);
                GL.Begin(PrimitiveType.Points);
                for (int j = 0; j < Factors.Count; j++)
                {
                    // Factors are fractions from 0 to 1, so they are scaled by the total drawn
                    // length and then placed by a linear search through the node distances.
                    dist = Factors[j] * m_distance;
                    for (int i = 0; i < ctrlpts - 1; i++)
                    {
                        if (dist >= distances[i] && dist <= distances[i + 1])
                        {
                            // This converts a distance back into the fractional node index that
                            // Interpolate expects.
                            y = i + (dist - distances[i]) / (distances[i + 1] - distances[i]);
                            x = Interpolate(0, m_derivatives[0], y);
                            y = Interpolate(1, m_derivatives[1], y);
                            viewer.Vertex(x, y, 0, trans);
                            break;
                        }
                    }
                }

                GL.End();
            }
        }

        if (markerSize > 0)
        {
            // draw the control points
            GL.PointSize(markerSize);
            GL.Begin(PrimitiveType.Points);
            for (int j = 0; j < ctrlpts; j++)
            {
                Color color = Color.Green;
                // End nodes are blue and only an end node can show red for the selection; interior
                // nodes stay green.
                if (j == 0 || j == (ctrlpts - 1))
                {
                    color = Color.Blue;
                    if (m_selected == j)
                        color = Color.Red;
                }

                GL.Color3(color);
                viewer.Vertex(m_controls[j].X, m_controls[j].Y, 0, trans);
            }

            GL.End();
        }
    }

    /// <summary>
    /// Draws a spline through the given points, with an optional extra point (such as the mouse position)
    /// appended as the last control point.
    /// </summary>
    /// <param name="viewer">OpenGL class.</param>
    /// <param name="trans">Coordinate transform</param>
    /// <param name="points">List of points</param>
    /// <param name="point">Optional mouse point</param>
    /// <param name="lineThickness">pixel thickness</param>
    /// <param name="lineColor">line color</param>
    /// <param name="markerSize">point marker size</param>
    public static void Draw(Viewer viewer, ICoordinateTransformation trans, List<Point3D> points, Point3D point,
        Color lineColor, float lineThickness, float markerSize = 6.0f)
    {
        double x, y, dist;
        int ctrlpts = points.Count;
        if (point != null)
            ctrlpts++;
        double[][] pts = new double[2][];
        double[][] y2 = new double[2][];

        pts[0] = new double[ctrlpts];
        pts[1] = new double[ctrlpts];
        for (int i = 0; i < points.Count; i++)
        {
            pts[0][i] = points[i].X;
            pts[1][i] = points[i].Y;
        }

        if (point != null)
        {
            pts[0][ctrlpts - 1] = point.X;
            pts[1][ctrlpts - 1] = point.Y;
        }

        // Draw the spline
        if (ctrlpts > 1)
        {
            // The second derivatives come from the points plus the optional mouse point, so the
            // preview bends as the mouse moves.
            y2[0] = spline(pts[0]);
            y2[1] = spline(pts[1]);
            GL.LineWidth(lineThickness);
            GL.Color3(lineColor);
            GL.Begin(PrimitiveType.LineStrip);
            viewer.Vertex(pts[0][0], pts[1][0], 0, trans);
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    dist = i + (j + 1) / ((double) Samples);
                    x = splint(pts[0], y2[0], dist);
                    y = splint(pts[1], y2[1], dist);
                    viewer.Vertex(x, y, 0, trans);
                }
            }

            GL.End(); // end the GL.Begin(v.LineStrip) phase
        }

        if (markerSize > 0)
        {
            // draw the control points
            GL.PointSize(markerSize);
            GL.Begin(PrimitiveType.Points);
            for (int i = 0; i < ctrlpts; i++)
            {
                Color color = Color.Green;
                if (i == 0 || i == (ctrlpts - 1))
                    color = Color.Blue;

                GL.Color3(color);
                viewer.Vertex(pts[0][i], pts[1][i], 0, trans);
            }

            GL.End();
        }
    }

    public Polyline3D GetControlPoints()
    {
        Polyline3D pts = null;

        int ctrlpts = m_controls.Count;
        if (ctrlpts > 1)
        {
            pts = new Polyline3D();
            for (int i = 0; i < ctrlpts; i++)
            {
                pts.Add(m_controls[i]);
            }
        }

        return pts;
    }

    public Polyline3D GetAllPoints()
    {
        Polyline3D pts = null;
        double x, y, dist;
        int ctrlpts = m_controls.Count;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            pts = new Polyline3D();
            pts.Add(m_controls[0]);
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    dist = i + ((double) (j + 1)) / Samples;
                    x = Interpolate(0, m_derivatives[0], dist);
                    y = Interpolate(1, m_derivatives[1], dist);
                    pts.Add(new Point3D(x, y, 0));
                }
            }
        }

        return pts;
    }

    private double Coord(int idx, int sub)
    {
        if (idx < 0 || idx >= m_controls.Count)
            return double.NaN;
        if (sub == 0)
            return m_controls[idx].X;
        return m_controls[idx].Y;
    }

    /// <summary>
    /// Create the first (or second based on idx) derivitives for the spline
    /// </summary>
    /// <param name="idx">0 based on X and 1 based on Y</param>
    /// <returns>First (or second) derivitives</returns>
    private double[] Derivative2nd(int idx)
    {
        double p;
        int n = m_controls.Count;
        if (n < 2)
            return null;
        double[] u = new double[n];
        double[] y2 = new double[n];

        u[0] = 0.0;
        y2[0] = 0.0;
        // Forward sweep: u holds the elimination factors and y2 holds the reduced right-hand
        // sides.
        for (int i = 1; i < n - 1; i++)
        {
            p = 0.5 * u[i - 1] + 2.0;
            u[i] = -0.5 / p;
            y2[i] = (6.0 * (Coord(i + 1, idx) - Coord(i, idx) - (Coord(i, idx) - Coord(i - 1, idx))) / 2.0 -
                     0.5 * y2[i - 1]) / p;
        }

        u[n - 1] = 0;
        // The back substitution is written into u, and u is the array returned.
        for (int k = n - 2; k >= 0; k--)
        {
            u[k] = u[k] * u[k + 1] + y2[k];
        }

        return u;
    }

    /// <summary>
    /// This function finds the distance along the line and an interpolated value of the second parameter (idx).
    /// So the double value is a value along the spline line.
    ///     e.g.: 0 to n for the x distance, where each control point in the list is an integer
    ///     (0.5 would be a value between the first control node and second control node).
    /// </summary>
    /// of the control node list
    /// <param name="idx">The index of the coordinate pair, 0, or 1</param>
    /// <param name="y2">Quadratic derivatives of the coordinates, 2nd and 3rd derivatives (1/6th)</param>
    /// <param name="x">The x or y if idx = 0 or 1 where 0.0 = the first point and n = the last point in the spline.</param>
    /// <returns>The x or y value</returns>
    private double Interpolate(int idx, double[] y2, double x)
    {
        double h, a, b;
        double y = double.NaN;
        double factor = 1d;
        double epsilon = 0.00001;

        // find out where in the distance table the x lies
        int inthigh,
            intlow,
            intx = (int) x;

        // A parameter within epsilon above an integer returns that control node exactly, which
        // also covers the last node, where intlow + 1 would fall outside the arrays.
        if ((x - intx) < epsilon)
        {
            y = Coord(intx, idx);
            return y;
        }

        intlow = intx;
        inthigh = intlow + 1;

        // h is just 0 ... 1 since a + b = distance.
        a = inthigh - x;
        b = x - intlow;

        y = a * Coord(intlow, idx) + b * Coord(inthigh, idx) +
            factor * ((a * a * a - a) * y2[intlow] + (b * b * b - b) * y2[inthigh]) / (6.0);
        return y;
    }

    public double[] Intersect(double x1, double y1, double x2, double y2)
    {
        double xc, yc, xi, yi, ui1, ui2, d;
        double segment = 1d / Samples;
        int ctrlpts = m_controls.Count;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            double x0 = m_controls[0].X, y0 = m_controls[0].Y;
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    d = i + (j + 1) * segment;
                    xc = Interpolate(0, m_derivatives[0], d);
                    yc = Interpolate(1, m_derivatives[1], d);
                    Geometry.Intersect(x1, y1, x2, y2, x0, y0, xc, yc, out xi, out yi, out ui1, out ui2);
                    // ui1 is the fraction along the given line and ui2 the fraction along the
                    // sampled chord; both must lie within 0..1 for a hit.
                    if (ui1 >= 0.0 && ui1 <= 1.0 && ui2 >= 0.0 && ui2 <= 1.0)
                        return new[] {xi, yi, i + (j + ui2) * segment, ui1};
                    x0 = xc;
                    y0 = yc;
                }
            }
        }

        return null;
    }

    public double[] Intersect(Spline spline)
    {
        double x, y, dist;
        double segment = 1d / Samples;
        int ctrlpts = m_controls.Count;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            double x0 = m_controls[0].X, y0 = m_controls[0].Y;
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    dist = i + (j + 1) * segment;
                    x = Interpolate(0, m_derivatives[0], dist);
                    y = Interpolate(1, m_derivatives[1], dist);
                    double[] pt = spline.Intersect(x0, y0, x, y);
                    if (pt != null)
                    {
                        // The result is the point, the index into the other spline, and the index
                        // into this spline.
                        return new[] {pt[0], pt[1], pt[2], (i + (j + pt[3]) * segment)};
                        // point, index into spline and index into segment (0.0 - n)
                    }

                    x0 = x;
                    y0 = y;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a copy of the Spline between begin and end.
    /// The idx variable will describe which part (index 0 or 1) of the double begin or end parts will use to break the line.
    /// If idx = 1 then the y values (begin.value and end.value (double array) 1 (second item) value will break the unbroken spline
    /// into two parts.  the y value supplied represents the y value or the x value described at as index > 0 of the double parameter.
    /// The double parameter will contain at least three values, The first two values (0, 1) are the intersection of the spline with another
    /// line and the third value (index 2) is the distance along the spline to the intersection with the line.
    /// Begin should be first intersection on an infinite line.  End should be second intersection on an infinite line.
    /// </summary>
    /// <param name="begin">The begin intersection</param>
    /// <param name="end">The end intersection</param>
    /// <param name="idx">The index to the value to break at, either 0 (the x value of a double array begin or end) or 1 (the y value of the double array begin or end</param>
    /// <returns>A new Spline class</returns>
    public Spline GetSplinePortion(double[] begin, double[] end, int idx)
    {
        Spline spline = new Spline();
        // Truncating the parameter gives the control node before each intersection.
        int bx = (int) begin[idx]; // since the distance is integers with factions of the distance between two points (distance)
        int ex = (int) end[idx];

        // add the begin if it is required to be added, center of an arc will be added later.
        if (bx <= begin[idx])
            spline.Add(new Point3D(begin[0], begin[1], begin[idx]));

        if (begin[idx] < end[idx])
        {
            // When running forward, interior nodes are copied from after bx up to and including
            // ex, with Z holding the node index.
            for (int i = bx + 1; i <= ex; i++)
                spline.Add(new Point3D(m_controls[i].X, m_controls[i].Y, i));
        }
        else if (begin[idx] > end[idx])
        {
            // When running backward, nodes are copied from bx down to just above ex.
            for (int i = bx; i > ex; i--)
                spline.Add(new Point3D(m_controls[i].X, m_controls[i].Y, i));
        }

        // add the end if it is required to be added, center of an arc will be added later.
        if (ex <= end[idx])
            spline.Add(new Point3D(end[0], end[1], end[idx]));

        return spline;
    }

    public void PointChanged(object sender, EventArgs e)
    {
        m_ready = false;
        if (Parent is Layer layer)
            layer.ReDraw();
    }

    public void FindNearest(double x, double y, out int index, out int interval, out double minDist)
    {
        index = -1;
        interval = 0;
        minDist = double.MaxValue;
        double dx, dy, dist, x0, y0;
        int cnt = m_controls.Count;
        for (int i = 0; i < cnt; i++)
        {
            dx = x - m_controls[i].X;
            dy = y - m_controls[i].Y;
            dist = Math.Sqrt(dx * dx + dy * dy);
            // Node hits set index but leave interval at 0; a sample nearer than every node
            // overrides both.
            if (minDist > dist)
            {
                minDist = dist;
                index = i;
            }
        }

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (cnt > 1)
        {
            for (int i = 0; i < cnt - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    dist = ((double) i) + ((double) (j + 1)) / Samples;
                    x0 = Interpolate(0, m_derivatives[0], dist);
                    y0 = Interpolate(1, m_derivatives[1], dist);
                    dx = x - x0;
                    dy = y - y0;
                    dist = Math.Sqrt(dx * dx + dy * dy);
                    if (minDist > dist)
                    {
                        minDist = dist;
                        index = i;
                        interval = j;
                    }
                }
            }
        }
    }

    public double GetObjectAt(Point3D point, float tolerance, bool endNodeOnly)
    {
        double x, y, gap;
        int ctrlpts = m_controls.Count;

        // do control nodes first
        if (endNodeOnly)
        {
            if (Geometry.IsClosed(m_controls[0], point, tolerance))
                return 0;
            if (Geometry.IsClosed(m_controls[ctrlpts - 1], point, tolerance))
                return ctrlpts - 1;

            return -1;
        }

        for (int i = 0; i < ctrlpts; i++)
        {
            if (Geometry.IsClosed(m_controls[i], point, tolerance))
                return i;
        }

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        // do segments second
        if (ctrlpts > 1)
        {
            double x0, y0, dx, dy, dist;
            double value = 0d;
            double m_distance = 0, x1 = m_controls[0].X, y1 = m_controls[0].Y;
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                // this used to be a loop with j < 2, 
                // even though it is entered into a loop which is nearest to the NEXT control point
                // since I was only calculating the x0, y0 once before the inner loop, and not calculating
                // different points for inner loop index of 0, 1. 
                // This short coming came up while I was calculating with VS2012 C# 4.0 and
                // the inner loop index only done twice.s
                m_distance = 0;
                for (int j = 0; j < Samples; j++)
                {
                    dist = ((double) i) + ((double) (j + 1)) / Samples;
                    x0 = Interpolate(0, m_derivatives[0], dist);
                    y0 = Interpolate(1, m_derivatives[1], dist);
                    dx = x0 - x1;
                    dy = y0 - y1;
                    dist = Math.Sqrt(dx * dx + dy * dy); // sample distance
                    // IsNearBy returns the fraction along the chord, or a negative value on a
                    // miss; the last hit in the segment wins.
                    x = Geometry.IsNearBy(point.X, point.Y, x1, y1, x0, y0, tolerance);
                    if (x >= 0)
                    {
                        value = m_distance + (x * dist);
                    }

                    m_distance += dist;
                    x1 = x0;
                    y1 = y0;
                }

                // A hit exactly at the very start of a segment gives value 0 and is not reported.
                if (value > 0)
                {
                    // The result is a fractional node index: the segment number plus the fraction
                    // of that segment's sampled length.
                    return i + (value / m_distance);
                }
            }
        }

        return -1.0; // all distances are zero or greater, so -1.0 or less would not overlap with anything found
    }

    /// <summary>
    /// Finds control nodes nearest a geographic point and marks it as the selected point.
    /// </summary>
    /// <param name="point">Point to search by</param>
    /// <param name="tolerance">Distance the point can be from a control point</param>
    /// <returns></returns>
    public int GetControlNodeAt(Point3D point, float tolerance)
    {
        m_selected = -1;
        for (int i = 0; i < m_controls.Count; i++)
        {
            Point3D p = m_controls[i];
            if (point.IsCloseTo(p, tolerance))
            {
                p.Tag = this;
                m_selected = i;
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns a point associated with the spline at the index specified.
    /// </summary>
    /// <param name="index">The index to the control node.</param>
    /// <returns>Point3D point at the index if the index is within range of the control nodes, otherwise null is returned</returns>
    public Point3D GetControlNode(int index)
    {
        if (index < 0 || index >= m_controls.Count)
            return null;
        return m_controls[index];
    }

    public Point3D GetEndNode(int index)
    {
        if (index != 0 && index != (m_controls.Count - 1))
            return null;
        return m_controls[index];
    }


    public int GetVertexAt(Point3D point, float tolerance)
    {
        // Nodes are caught at twice the tolerance, so a click near a node selects it before a
        // sample point is tested.
        int idx = GetControlNodeAt(point, tolerance * 2);
        if (idx >= 0)
            return idx;

        double x, y, dist;
        int ctrlpts = m_controls.Count;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                for (int j = 0; j < Samples; j++)
                {
                    dist = ((double) i) + ((double) (j + 1)) / Samples;
                    x = Interpolate(0, m_derivatives[0], dist);
                    y = Interpolate(1, m_derivatives[1], dist);
                    if (Math.Abs(x - point.X) <= tolerance && Math.Abs(y - point.Y) <= tolerance)
                    {
                        // A hit on a sample returns the segment's first node, so InsertNodeAt
                        // places the new node after it.
                        return i;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Requires SelectedTool is the SwapPoint class if the cursor is near the
    /// 3D line at any sample point.  The conditions only adds a point to the
    /// collection of points.  This function is used to insert a point into
    /// a spline and not to affect movement of the point or to select it.
    /// </summary>
    /// <param name="point"></param>
    /// <param name="tolerance"></param>
    /// <returns></returns>
    public int InsertNodeAt(Point3D point, float tolerance)
    {
        int order = GetVertexAt(point, tolerance);
        if (order >= 0)
        {
            // A hit on the last node appends the point, so the new node becomes the end of the
            // spline.
            if (order >= m_controls.Count - 1)
            {
                Add(point);
            }
            else
            {
                Insert(order + 1, point);
            }
        }

        return order;
    }

    /// <summary>
    /// Creates all points of a spline sampled along the control node list.
    /// The Z value of each point holds its distance along the spline.
    /// </summary>
    /// <param name="nsamples">Samples per segment; negative uses Samples, 0 uses the control nodes only</param>
    /// <returns>A list of Point3D objects</returns>
    public List<Point3D> GetVertices(int nsamples = -1)
    {
        if (nsamples < 0)
            nsamples = Samples;
        double x, y, dist, segdist, dx, dy;
        int ctrlpts = m_controls.Count;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            List<Point3D> newPts = new List<Point3D>();
            segdist = 0; // first in the list (position 0, or index 0) has no distance
            Point3D pt, prev = new Point3D(m_controls[0].X, m_controls[0].Y, segdist);
            newPts.Add(prev);
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                if (nsamples > 0)
                {
                    for (int j = 0; j < nsamples; j++)
                    {
                        dist = ((double) i) + ((double) (j + 1)) / nsamples;
                        x = Interpolate(0, m_derivatives[0], dist);
                        y = Interpolate(1, m_derivatives[1], dist);
                        dx = x - prev.X;
                        dy = y - prev.Y;
                        dist = Math.Sqrt(dx * dx + dy * dy);
                        segdist += dist;
                        pt = new Point3D(x, y, segdist);
                        newPts.Add(pt);
                        prev = pt;
                    }
                }
                else
                {
                    dx = m_controls[i + 1].X - prev.X;
                    dy = m_controls[i + 1].Y - prev.Y;
                    dist = Math.Sqrt(dx * dx + dy * dy);
                    segdist += dist;
                    pt = new Point3D(m_controls[i + 1].X, m_controls[i + 1].Y, segdist);
                    newPts.Add(pt);
                    prev = pt;
                }
            }

            return newPts;
        }

        return null;
    }

    public List<Point3D> GetVertices(out double length, bool reverse, int nsamples = -1)
    {
        List<Point3D> points = GetVertices(nsamples);
        // Throws when fewer than two nodes exist, since GetVertices then returns null.
        length = points[points.Count - 1].Z; // remember, z is position along line
        if (reverse)
        {
            points.Reverse();

            // now after it compares the horizontal and vertical components, we can
            // subtract the stationing from the total length along the line to get a curve sample
            // that describes a spline in the opposite direction
            for (int i = 0; i < points.Count; i++)
                points[i].Z = length - points[i].Z;
        }

        return points;
    }

    /// <summary>
    /// Uses an index (double) whose value contains 0 to n (inclusive) to
    /// get a point along the spline.  The index can be fractional and will
    /// then use the sampling to get either a fixed linear segment of the 
    /// spline or a spline value.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public Point3D GetVertexAtIndex(double index, int nsamples = -1)
    {
        double x, y, dist, segdist, dx, dy, value;
        int ctrlpts = m_controls.Count;

        // The index is a parameter from 0 to Count-1; values outside that range give null.
        if (index < 0 || index > ctrlpts - 1)
            return null;

        int idx = (int) index;
        double ratio = index - idx;
        if (idx == ctrlpts - 1 && idx > 0)
        {
            idx--;
            ratio = 1.0;
        }

        if (nsamples < 0)
            nsamples = Samples; // if the number of samples is negative use the whole iteration 

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        if (ctrlpts > 1)
        {
            segdist = 0; // first in the list (position 0, or index 0) has no distance
            List<Point3D> newPts = new List<Point3D>();
            Point3D pt, prev = new Point3D(m_controls[idx].X, m_controls[idx].Y, segdist);
            newPts.Add(prev);
            if (nsamples > 0)
            {
                double factor = 1.0 / nsamples;
                for (int i = 0; i < nsamples; i++)
                {
                    dist = ((double) idx) + ((double) (i + 1)) * factor;
                    x = Interpolate(0, m_derivatives[0], dist);
                    y = Interpolate(1, m_derivatives[1], dist);
                    dx = x - prev.X;
                    dy = y - prev.Y;
                    dist = Math.Sqrt(dx * dx + dy * dy);
                    segdist += dist;
                    pt = new Point3D(x, y, segdist);
                    newPts.Add(pt);
                    prev = pt;
                }
            }
            else
            {
                // idx is at most the second to last node here, so idx + 1 is in range.
                dx = m_controls[idx + 1].X - prev.X;
                dy = m_controls[idx + 1].Y - prev.Y;
                dist = Math.Sqrt(dx * dx + dy * dy);
                segdist += dist;
                pt = new Point3D(m_controls[idx + 1].X, m_controls[idx + 1].Y, segdist);
                newPts.Add(pt);
                prev = pt;
            }

            // so at this point we have a list of points built with a fixed 
            // spline segment based on the index and segment number
            value = ratio * segdist;
            ctrlpts = newPts.Count;
            for (int i = 0; i < ctrlpts - 1; i++)
            {
                if (value >= newPts[i].Z && value <= newPts[i + 1].Z)
                {
                    dx = newPts[i + 1].X - newPts[i].X;
                    dy = newPts[i + 1].Y - newPts[i].Y;
                    dist = newPts[i + 1].Z - newPts[i].Z;
                    // Coincident samples would divide by zero, so the midpoint is used instead.
                    if (Math.Abs(dist) > 1E-9)
                        ratio = (value - newPts[i].Z) / dist;
                    else
                        ratio = 0.5;
                    x = newPts[i].X + dx * ratio;
                    y = newPts[i].Y + dy * ratio;
                    return new Point3D(x, y, value);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// This function gets a point on a spline based on a distance, 
    /// and then get the Point at the index of that differs at the paramter position.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="nsamples"></param>
    /// <returns></returns>
    public Point3D GetVertexAtDistance(double position, int nsamples = -1)
    {
        int ctrlpts = m_controls.Count;
        if (ctrlpts < 2)
            return null;
        GetControlPointDistances();

        double index = double.NaN;
        for (int i = 0; i < ctrlpts - 1; i++)
        {
            if (position >= m_distance[i] && position <= m_distance[i + 1])
            {
                // A position outside 0..Length leaves index as NaN; GetVertexAtIndex then returns
                // null because NaN fails both range comparisons.
                index = i + (position - m_distance[i]) / (m_distance[i + 1] - m_distance[i]);
                break;
            }
        }

        return GetVertexAtIndex(index, nsamples);
    }

    /// <summary>
    /// Fills m_distance with the sampled arc length at each control node, using Samples chords per
    /// segment. Example: three nodes give {0, length of segment 0, total length}.
    /// </summary>
    private double GetControlPointDistances()
    {
        double x, y, dist, total;
        double d = 1.0 / Samples;
        int ctrlpts = m_controls.Count;

        if (ctrlpts < 2)
            return 0;

        if (!m_ready)
        {
            m_derivatives[0] = Derivative2nd(0);
            m_derivatives[1] = Derivative2nd(1);
            m_ready = true;
        }

        double x0 = m_controls[0].X, y0 = m_controls[0].Y;
        double dx, dy, dd;
        total = 0;

        // The array is rebuilt on every call, so a change in control count is picked up here.
        m_distance = new double[ctrlpts];
        for (int i = 0; i < ctrlpts - 1; i++)
        {
            m_distance[i] = total;
            for (int j = 0; j < Samples; j++)
            {
                dist = i + (j + 1) * d;
                x = Interpolate(0, m_derivatives[0], dist);
                y = Interpolate(1, m_derivatives[1], dist);
                dx = x - x0;
                dy = y - y0;
                dd = Math.Sqrt(dx * dx + dy * dy);
                total += dd;
                x0 = x;
                y0 = y;
            }
        }

        m_distance[ctrlpts - 1] = total;
        return total;
    }

    /// <summary>
    /// Initialization function for the second derivative
    /// </summary>
    /// <param name="y">data values</param>
    /// <returns>The array of doubles of the spline initialized</returns>
    public static double[] spline(double[] y)
    {
        int n = y.Length;
        double[] u = new double[n];
        double[] y2 = new double[n];

        u[0] = 0.0;
        y2[0] = 0.0;
        for (int i = 1; i < n - 1; ++i)
        {
            double p = 0.5 * u[i - 1] + 2.0;
            u[i] = -0.5 / p;
            y2[i] = (6.0 * (y[i + 1] - y[i] - (y[i] - y[i - 1])) / 2.0 - 0.5 * y2[i - 1]) / p;
        }

        u[n - 1] = 0;
        for (int i = n - 2; i >= 0; --i)
        {
            u[i] = u[i] * u[i + 1] + y2[i];
        }

        return u;
    }

    /// <summary>
    /// Spline spline value - this function is here for the 2D situation where the x and y dimensions are sampled for a spline curve.
    /// </summary>
    /// <param name="ya">double[n] array of y values for the line.  This describes the spline curve only 
    /// (no x values, but the x range is from 0.0 to n describing the index into the array)</param>
    /// <param name="y2a">The quadratic derivatives for the arraya.</param>
    /// <param name="x">The index 0 based from 0.0 to (double) n</param>
    /// <returns>The spline interpolated value.</returns>
    private static double splint(double[] ya, double[] y2a, double x)
    {
        double h, a, b;
        double y = double.NaN;
        double factor = 1.0;
        double epsilon = 0.00001;

        // find out where in the distance table the x lies
        int inthigh,
            intlow,
            intx = (int) x;

        if ((x - intx) < epsilon)
        {
            y = ya[intx];
            return y;
        }

        intlow = intx;
        inthigh = intlow + 1;

        // h is just 0 ... 1 since a + b = distance.
        a = inthigh - x;
        b = x - intlow;

        y = a * ya[intlow] + b * ya[inthigh] +
            factor * ((a * a * a - a) * y2a[intlow] + (b * b * b - b) * y2a[inthigh]) / (6.0);
        return y;
    }

    public object Clone()
    {
        Spline spline = new Spline();
        spline.Parent = m_parent;
        // Factors, Left, Right and Direction are not carried over, and the cloned points get no
        // Changed handler or Tag.
        spline.Controls = SystemHelpers.DeepCopyByExpressionTrees.DeepClone(m_controls);
        spline.Bounds.Assign(m_bounds);
        return spline;
    }

    public bool Equals(Spline x, Spline y)
    {
        return (Compare(x, y) == 0);
    }

    public int Compare(Spline x, Spline y)
    {
        return x.CompareTo(y);
    }

    /// <summary>
    /// Ordering and equality go only by ID, which comes from a static counter incremented in every
    /// constructor.
    /// </summary>
    public int CompareTo(Spline other)
    {
        if (ID > other.ID)
            return 1;
        if (ID < other.ID)
            return -1;
        return 0;
    }

    public int GetHashCode(Spline spline)
    {
        return spline.ID.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format("Spline{0:D3}", ID);
    }
}
