/*
 * Holds a closed polygon as a ring of TriangleNet vertices, with a parallel list of protected
 * flags and an optional start index, m_first. Points are read from a whitespace-separated text
 * file, can be thinned, and are refined in two passes. ProcessPhase1 adds points beside corners
 * sharper than 45° and protects the corner. ProcessPhase2 triangulates the ring and splits
 * unprotected edges that another vertex lies close to. Each method that adds, removes, reverses or
 * rotates points does the same to m_protected, so index i of both lists refers to the same point,
 * and generated points carry NaN Z.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Numerics;
using TriangleNet.Geometry;

namespace EVRALIX.Common.Geometry;

public class VertList
{
    /// <summary>
    /// A nonzero value makes Triangulate print triangle and edge counts to the console.
    /// </summary>
    public static int gg_verbose = 0;

    public static double M_SQRT2 = Math.Sqrt(2.0);
    /// <summary>
    /// 3√2 ≈ 4.243; ProcessPhase2 splits an edge when its nearest neighbouring vertex is closer
    /// than the edge length divided by this value.
    /// </summary>
    public static double SQRT2x3 = M_SQRT2 * 3.0;

    protected List<Vertex> m_points;
    public List<Vertex> Points { get { return m_points; } }
    public int Count { get { return m_points.Count; } }
    /// <summary>
    /// A true entry marks a corner refined by ProcessPhase1, so ProcessPhase2 leaves the edges on
    /// both sides of it unsplit.
    /// </summary>
    protected List<bool> m_protected;
    /// <summary>
    /// This is the index of the ring's starting point, or −1 when none was set; First maps −1 to 0.
    /// </summary>
    protected int m_first = -1;

    public VertList()
    {
        m_points = new List<Vertex>();
        m_protected = new List<bool>();
    }

    public Vertex this[int idx]
    {
        get
        {
            // Out-of-range reads return null, and out-of-range writes are ignored instead of
            // throwing.
            if (idx >= 0 && idx < m_points.Count)
                return m_points[idx];
            else
                return null;
        }
        set
        {
            if (idx >= 0 && idx < m_points.Count)
                m_points[idx] = value;
        }
    }

    public void Add(Vertex p)
    {
        m_points.Add(p);
        m_protected.Add(false);
    }

    /// <summary>
    /// A point is added only if no existing point is within tol on both axes (strict), so
    /// near-duplicates are dropped silently; new points get Z 0.
    /// </summary>
    public void Add(double x, double y, double tol)
    {
        bool found = false;

        foreach (Vertex p in m_points)
        {
            if (Math.Abs(x - p.X) < tol && Math.Abs(y - p.Y) < tol)
            {
                found = true;
                break;
            }
        }
        if (!found)
            Add(new Vertex(x, y, 0.0));
    }

    public void RemoveAt(int idx)
    {
        m_points.RemoveAt(idx);
        m_protected.RemoveAt(idx);
    }

    public void InsertAfter(int idx, Vertex p)
    {
        // Inserting after the last index appends, which in the ring places p between the last
        // point and index 0 without shifting m_first.
        if (idx == m_points.Count - 1)
        {
            Add(p);
        }
        else
        {
            m_points.Insert(idx + 1, p);
            m_protected.Insert(idx + 1, false);
            // Adjust m_first if we inserted a point before it in a circular list
            if (m_first > idx)
            {
                m_first++;
            }
        }
    }

    public void Clear()
    {
        // m_protected is cleared with m_points so the two stay the same length.
        m_points.Clear();
        m_protected.Clear();
    }

    public void FindMinMax(out double xmin, out double xmax, out double ymin, out double ymax)
    {
        // An empty list leaves the minima at double.MaxValue and the maxima at double.MinValue.
        xmin = ymin = double.MaxValue;
        xmax = ymax = double.MinValue;

        for (int i = 0; i < m_points.Count; i++)
        {
            Vertex p = m_points[i];
            if (p.X < xmin) xmin = p.X;
            if (p.X > xmax) xmax = p.X;
            if (p.Y < ymin) ymin = p.Y;
            if (p.Y > ymax) ymax = p.Y;
        }
    }

    /// <summary>
    /// Removes each point that lies within dxmin/dymin of the point kept before it, keeping a
    /// nonzero Z. Comparisons are against the last point kept, p. Throws
    /// on an empty list.
    /// </summary>
    public void Thin(double dxmin, double dymin)
    {
        int i = 0;
        Vertex q, p;

        p = m_points[i++];
        while (i < m_points.Count)
        {
            q = m_points[i];
            // Example: with dxmin and dymin of 0.1, points (0,0,0), (0.05,0.02,3) and (1,1,0)
            // become (0,0,3) and (1,1,0).
            if (Math.Abs(p.X - q.X) < dxmin && Math.Abs(p.Y - q.Y) < dymin)
            {
                if (q.Z != 0) p.Z = q.Z;
                this.RemoveAt(i);
                // This keeps m_first on the same point when a removal happens before it.
                if (i < m_first) m_first--;
            }
            else
            {
                p = q;
                i++;
            }
        }
    }

    public void ReadFromFile(string filename)
    {
        string temp;
        string[] strs;
        Vertex pt;
        char[] sep = new char[] { ' ', ',', ';', '\t' };
        StreamReader infile = new StreamReader(filename);
        int idx = 0;

        while (!infile.EndOfStream)
        {
            temp = infile.ReadLine();
            // Only a # in the first character marks a comment; a line with whitespace before # is
            // split and parsed as data.
            if (temp.StartsWith("#"))
                continue;
            // Split on any whitespace
            strs = Regex.Split(temp.Trim(), @"\s+");

            // Lines with fewer than two fields, including blank ones, are skipped. A trailing * on
            // the third field, or a fourth field of *, marks the start point, and the last marked
            // line wins. For example, "1 2 5*" as the fourth data line gives Z 5 and start index
            // 3.
            if (strs.Length >= 2)
            {
                pt = new Vertex();
                pt.X = Utilities.ParseDblSafe(strs[0], pt.X);
                pt.Y = Utilities.ParseDblSafe(strs[1], pt.Y);
                pt.Z = 0;
                if (strs.Length > 2)
                {
                    if (strs[2].EndsWith("*"))
                    {
                        strs[2] = strs[2].Substring(0, strs[2].Length - 1);
                        idx = m_points.Count;
                    }
                    
                    pt.Z = Utilities.ParseDblSafe(strs[2], pt.Z);

                    if (strs.Length > 3 && strs[3] == "*")
                        idx = m_points.Count;
                }
                Add(pt);
            }
        }
        infile.Close();
        // The marked point is rotated to index 0; with no mark idx stays 0 and nothing moves.
        SetFirstNode(idx);
    }

    // See https://en.wikipedia.org/wiki/Shoelace_formula
    public double Area()
    {
        double area = 0;
        int n = m_points.Count;
        // The result is positive for counter-clockwise order with Y up. For example, the unit
        // square (0,0), (1,0), (1,1), (0,1) sums to 2 and returns 1.
        if (n < 3)
            return 0.0;

        Vertex p2, p1 = m_points[n - 1];

        for (int i = 0; i < n; i++)
        {
            p2 = m_points[i];
            area += (p1.X - p2.X) * (p2.Y + p1.Y);
            p1 = p2;
        }
        return area / 2;
    }

    public void Reverse()
    {
        m_points.Reverse();
        m_protected.Reverse();
        // After reversal, the old start lands at Count−1−m_first and is rotated back to index 0.
        // With m_first at −1 this index is Count, so nothing rotates.
        SetFirstNode(m_points.Count - 1 - m_first);
    }

    public Complex[] ToComplex()
    {
        int n = m_points.Count;
        Complex[] pts = new Complex[n];
        // Output begins at First and wraps with Next; an empty list gives an empty array.
        int idx = this.First;

        for (int k = 0; k < n; k++)
        {
            pts[k] = new Complex(m_points[idx].X, m_points[idx].Y);
            idx = this.Next(idx);
        }

        return pts;
    }

    public int First
    {
        get
        {
            if (m_first < 0) return 0;
            return m_first;
        }
    }

    public int Next(int idx)
    {
        // The last index and any larger one wrap to 0; Prev wraps 0 and below to Count−1.
        if (idx >= m_points.Count - 1)
            return 0;
        return idx + 1;
    }

    public int Prev(int idx)
    {
        if (idx <= 0)
            return m_points.Count - 1;
        return idx - 1;
    }

    /// <summary>
    /// Cosine of angle between [p0..p1], [p0..p2], where p0 = m_points[idx]
    /// </summary>
    public double AngleCos(int idx)
    {
        Vertex p0 = m_points[idx];
        Vertex p1 = m_points[this.Next(idx)];
        Vertex p2 = m_points[this.Prev(idx)];

        double dx1 = p1.X - p0.X;
        double dx2 = p2.X - p0.X;
        double dy1 = p1.Y - p0.Y;
        double dy2 = p2.Y - p0.Y;

        // A value of 1 means both neighbours lie in the same direction, and −1 means a straight
        // run. A neighbour equal to p0 gives 0/0, which is NaN.
        return (dx1 * dx2 + dy1 * dy2) / Math.Sqrt((dx1 * dx1 + dy1 * dy1) * (dx2 * dx2 + dy2 * dy2));
    }

    public void ProcessPhase1()
    {
        // This is cos 45° ≈ 0.7071, so corners with an angle under 45° are refined.
        double ang_max = (1.0 / Math.Sqrt(2));

        int start = this.First;
        int ccur = this.First;
        double w, w1, w2, dx1, dy1, dx2, dy2;
        Vertex t;
        Vertex p, p1, p2;
        int cnt = 0;

        do
        {
            if (this.AngleCos(ccur) > ang_max)
            {
                t = new Vertex();
                p = m_points[ccur];
                p2 = m_points[this.Next(ccur)];
                p1 = m_points[this.Prev(ccur)];

                dx1 = p2.X - p.X;
                dx2 = p1.X - p.X;
                dy1 = p2.Y - p.Y;
                dy2 = p1.Y - p.Y;

                double l1 = Triangulation.point_point_distance(p, p2);
                double l2 = Triangulation.point_point_distance(p, p1);
                // w is the shorter adjacent edge, and each new point goes w/2 from the corner
                // along its edge. Example: p (0,0), next (4,0), prev (2,1) give a cosine of 0.894
                // and w = √5 ≈ 2.236, so the new points are (1,0.5) and (≈1.118,0).
                w = Math.Min(l1, l2);

                w1 = w / l1 / 2.0;
                w2 = w / l2 / 2.0;

                t.X = p.X + dx2 * w2;
                t.Y = p.Y + dy2 * w2;
                t.Z = double.NaN;
                // The point on the Prev side is inserted before the corner, and ccur and start
                // follow any shift. NaN Z marks generated points.
                int prev = this.Prev(ccur);
                this.InsertAfter(prev, t);
                // When prev wraps to the last index, the insert appends, so no index up to ccur
                // shifts.
                if (prev < ccur)
                {
                    if (start >= ccur) start++;
                    ccur++;
                }

                t = new Vertex();
                t.X = p.X + dx1 * w1;
                t.Y = p.Y + dy1 * w1;
                t.Z = double.NaN;
                this.InsertAfter(ccur, t);

                // The corner is protected so ProcessPhase2 leaves its two new short edges unsplit.
                m_protected[ccur] = true;
                cnt++;
            }

            // The next visit is the point just inserted after the corner. New points lie on the
            // corner's edges, so their cosine is about −1 and they are not refined again.
            ccur = this.Next(ccur);
        }
        while (ccur != start);
    }

    public Triangulation Triangulate(ref int idx, int boundaryType)
    {
        Triangulation t = new Triangulation();
        int n = m_points.Count;

        // An empty ring returns null instead of a triangulation.
        if (n == 0)
            return null;

        if (gg_verbose != 0)
            Console.WriteLine("triangulating:");

        t.Triangulate(m_points, boundaryType);

        if (gg_verbose != 0)
        {
            Console.WriteLine("  {0} triangles", t.TriangleCount);
            Console.WriteLine("  {0} edges", t.EdgeCount);
        }

        return t;
    }
    
    /// <summary>
    /// The ring is triangulated, then ccur in the list and vcur in the triangulation advance
    /// together. For each edge with both ends unprotected, the vertices of the triangles touching
    /// its two end vertices, other than those two, are pushed once each. The nearest one's distance
    /// to the edge is the width. If the width is below len/(3√2), the edge gets NaN-Z points at its
    /// thirds and the pass restarts recursively. Example: edge (0,0)-(9,0) has a threshold of
    /// ≈2.121, so a neighbour 2 away splits it at (3,0) and (6,0).
    /// </summary>
    public void ProcessPhase2(ref int idx)
    {
        int repeat = 0;
        int start = 0;
        int ccur = this.First;

        Triangulation t = Triangulate(ref idx, 2);

        int n = m_points.Count;
        Vertex[] vert = t.Vertices;
        int vcur = 0;
        Stack stk = new Stack();

        repeat++;
        do
        {
            if (!m_protected[ccur] && !m_protected[this.Next(ccur)])
            {
                // Next "private" node
                int vnext = (vcur + 1) % n;

                Vertex p0 = m_points[ccur];
                Vertex p1 = m_points[this.Next(ccur)];
                double len = Triangulation.point_point_distance(p0, p1);
                double width = double.MaxValue;

                stk.Clear();

                // Search for neighbors in the overlap mesh
                int startIdx = vcur;
                // The loop reads triangles around vcur, then around the next vertex.
                for (int k = 0; k < 2; k++)
                {
                    for (int j = 0; j < t.PointTriangleCount[startIdx]; j++)
                    {
                        int i = t.PointTriangles[startIdx][j];
                        for (int p = 0; p < 3; p++)
                        {
                            int nbor = t.Triangles[i][p];
                            if (nbor != vcur && nbor != vnext && !stk.Contains(nbor))
                                stk.Push(nbor);
                        }
                    }
                    // This moves to the next triangulation vertex, wrapping at n, to gather the
                    // triangles around the edge's second end.
                    startIdx = (startIdx + 1) % n;
                }

                while (stk.Count > 0)
                {
                    int nbor = (int)stk.Pop();

                    // Check distance to the nbor polygon,
                    double dist = Triangulation.point_edge_distance(vert[nbor], p0, p1);
                    if (dist < width)
                        width = dist;
                }

                if (width < len / SQRT2x3)
                {
                    // p0 --> p1
                    double dx = p1.X - p0.X;
                    double dy = p1.Y - p0.Y;

                    Vertex v = new Vertex();
                    // These IDs are temporary; every ID is renumbered to its list index when the
                    // pass ends.
                    v.ID = n + 1;
                    v.X = p0.X + dx / 3.0;
                    v.Y = p0.Y + dy / 3.0;
                    v.Z = double.NaN;
                    this.InsertAfter(ccur, v);

                    v = new Vertex();
                    v.ID = n + 2;
                    v.X = p0.X + dx * 2 / 3.0;
                    v.Y = p0.Y + dy * 2 / 3.0;
                    v.Z = double.NaN;
                    this.InsertAfter(this.Next(ccur), v);

                    // Repeat this until no such swaps can be found.
                    // recursive
                    ProcessPhase2(ref idx);
                    // Once the recursive pass has handled the modified ring, this pass stops,
                    // because its vcur and n no longer match the list.
                    break;
                }
            }

            vcur++;
            ccur = Next(ccur);
        } while (ccur != start);

        vcur = 0;
        // IDs become 0 to Count−1 in list order.
        while (vcur < m_points.Count)
            m_points[vcur].ID = vcur++;

        repeat--;
        t = null;
        stk = null;
    }

    /// <summary>
    /// Rotates the list so index becomes position 0. Index 0 or out of range leaves the list as it
    /// is. m_protected is rotated with the points.
    /// </summary>
    public void SetFirstNode(int index)
    {
        if (index < 1 || index > m_points.Count - 1)
            return;

        var before = m_points.Take(index).ToList();
        m_points = m_points.Skip(index).ToList();
        m_points.AddRange(before);
        var beforeFlags = m_protected.Take(index).ToList();
        m_protected = m_protected.Skip(index).ToList();
        m_protected.AddRange(beforeFlags);
        // After rotating, First and index 0 name the same point.
        m_first = 0;
    }

    public PointF ToScreen(Vertex pt, double scale = 1, double xoff = 0, double yoff = 0)
    {
        float dx = (float)(scale * pt.X + xoff);
        // Y is negated for a screen whose Y grows downward; for example, scale 2, yoff 100 and Y
        // 10 give screen Y 80.
        float dy = (float)(-scale * pt.Y + yoff);
        return new PointF(dx, dy);
    }

    public void Draw(System.Drawing.Graphics g, Pen pen, double scale = 1, double xoff = 0, double yoff = 0)
    {
        int n = m_points.Count;
        if (n == 0)
            return;

        PointF p0, p1;

        // Starting from the last point draws the closing edge first, so the outline is closed.
        p0 = ToScreen(m_points[n - 1], scale, xoff, yoff);

        for (int i = 0; i < n; i++)
        {
            p1 = ToScreen(m_points[i], scale, xoff, yoff);
            g.DrawLine(pen, p0, p1);
            // The marker is red for Z above 0, blue below 0, and green otherwise. Green includes
            // the NaN-Z generated points, since NaN fails both comparisons.
            if (m_points[i].Z > 0)
                g.DrawRectangle(new Pen(Color.Red, 2), p1.X - 2, p1.Y - 2, 4, 4);
            else if (m_points[i].Z < 0)
                g.DrawRectangle(new Pen(Color.Blue, 2), p1.X - 2, p1.Y - 2, 4, 4);
            else
                g.DrawRectangle(new Pen(Color.Green, 2), p1.X - 2, p1.Y - 2, 4, 4);
            p0 = p1;
        }
    }
}
