/*
 * Defines the mesh primitives: points with links to the lines and edges that touch them, directed
 * edges between two points, and polygonal cells bounded by edges. An edge recomputes its midpoint,
 * length and unit normal whenever an endpoint is assigned. A cell holds each edge with a direction
 * sign and walks them in order, taking each edge's leading point as it is traversed. From that
 * walk it gets area, a mean centroid and a radius, or, for triangles, a circumcircle that
 * inCircumcircle tests against. The signs also drive the point-in-cell test and the direction of
 * the selection ticks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;

namespace GridPlus
{
    /// <summary>
    /// Orders points by X and then Y, ignoring Z, so a Vertex instance can also act as the comparer
    /// for sorting lists of vertices.
    /// </summary>
    public class Vertex : Point3D, System.Collections.Generic.IComparer<Vertex>
    {
        public int ID;
        public int Flag;
        public List<Polyline2D> Lines = new List<Polyline2D>();
        public List<Edge> Edges = new List<Edge>();

        public Vertex() : base() { }

        public Vertex(double x, double y, double z = 0) : base(x, y, z) { }

        /// <summary>  Split nearby lines at intersected or nearby locations. </summary>
        public void SplitLines(MeshLayer layer)
        {
            // Hands each attached line to the layer's SplitAt with this vertex as the split
            // location; Count is re-read on every pass.
            for (int ii = 0; ii < this.Lines.Count; ii++)
            {
                layer.SplitAt(this.Lines[ii], this);
            }
        }

        #region IComparer<Vertex> Members

        /// <summary>
        /// Lexicographic on X, then Y: (1,5) against (1,3) returns 1. Points that differ only in Z
        /// compare as 0.
        /// </summary>
        public int CompareTo(Vertex other)
        {
            if (this.X > other.X) return 1;
            if (this.X < other.X) return -1;
            if (this.Y > other.Y) return 1;
            if (this.Y < other.Y) return -1;

            return 0;
        }

        public int Compare(Vertex v1, Vertex v2)
        {
            return v1.CompareTo(v2);
        }

        #endregion

        /// <summary>
        /// Returns twice the signed area of triangle p0,p1,p2. It is positive when p2 lies left of
        /// the directed line p0→p1, negative when right, and zero when collinear; e.g. p0=(0,0),
        /// p1=(1,0), p2=(0,1) gives 1·1−0·0=1.
        /// </summary>
        public static double isLeft(Vertex p0, Vertex p1, Vertex p2)
        {
            return ((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y));
        }

        /// <summary>
        /// ID is zero-padded to at least three digits, so ID 7 prints as N007.
        /// </summary>
        public override string ToString() { return string.Format("N{0:D3}", this.ID); }

    }




    public class Edge
    {
        public int ID;
        public double Length, Nx, Ny, Z;
        /// <summary> left and right surface and cells 
        /// we need this info perpendicular to the flow (these maybe used for grid generation or plotting</summary>
        public Cell Left, Right;
        public bool Flag;
        /// <summary>
        /// m_center is allocated once and then updated in place, so any object holding Middle sees
        /// later recomputations. m_begin and m_end start null.
        /// </summary>
        protected Vertex m_begin, m_end, m_center = new Vertex();

        public Vertex BeginNode
        {
            get { return m_begin; }
            // Until both endpoints are set, ComputeProperties does nothing and Length, Nx, Ny and
            // Z keep their previous values.
            set { m_begin = value; ComputeProperties(); }
        }

        public Vertex EndNode
        {
            get { return m_end; }
            set { m_end = value; ComputeProperties(); }
        }

        public Vertex Middle
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public int LeftID = -1;


        public Edge() { }

        public Edge(Vertex begin, Vertex end)
        {
            // Each endpoint setter already calls ComputeProperties; by the second assignment both
            // ends are present and all properties are filled.
            this.BeginNode = begin;
            this.EndNode = end;
            this.ComputeProperties();
        }

        /// <summary>
        /// The normal (dy,−dx)/Length is the edge direction turned clockwise, pointing to the right
        /// of begin→end. For (0,0)→(2,0): Length 2, normal (0,−1), middle (1,0). Coincident
        /// endpoints give Length 0 and NaN normal components.
        /// </summary>
        public void ComputeProperties()
        {
            if (m_begin != null && m_end != null)
            {
                double dx = m_end.X - m_begin.X;
                double dy = m_end.Y - m_begin.Y;
                m_center.X = 0.5 * (m_end.X + m_begin.X); m_center.Y = 0.5 * (m_end.Y + m_begin.Y);
                m_center.Z = 0.5 * (m_end.Z + m_begin.Z);
                this.Z = m_center.Z;
                this.Length = Math.Sqrt(dx * dx + dy * dy);
                this.Nx = dy / this.Length;
                this.Ny = -dx / this.Length;
            }
        }

        /// <summary>
        /// Positive area2 means pt is left of begin→end: begin (0,0), end (1,0), pt (0,1) gives
        /// 1·1−(−1)·0=1. An edge lacking an endpoint also returns −1, the same value as the
        /// clockwise case.
        /// </summary>
        public int CCW(Point3D pt)
        {
            if (m_begin == null || m_end == null) return -1;

            double x2 = pt.X, y2 = pt.Y;
            double x0 = m_begin.X, y0 = m_begin.Y, x1 = m_end.X, y1 = m_end.Y;
            double area2 = (x1 - x2) * (y2 - y0) - (y1 - y2) * (x2 - x0);

            if (area2 > 0)              // counter clockwise
                return 1;
            else if (area2 < 0)         // clockwise
                return -1;
            return 0;                   // collinear
        }

        /// <summary> reverse the direction of the current edge </summary>
        public Edge Inverse() { return new Edge(m_end, m_begin); }

        public bool IsLineIntersect(Point3D p, Point3D q)
        {
            Point3D p1 = this.m_begin, p2 = this.m_end;
            return (Geometry.LinesIntersect(p, q, p1, p2));
        }

        public void Draw(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            viewer.DrawLine(this.m_begin, this.m_end, trans);
        }
        /// <summary>
        /// Draws the edge at width 2 in black. It then draws a red tick of half the edge length
        /// from the midpoint along the normal, reversed when sign is −1. Line width goes back to 1,
        /// but the current colour is left red.
        /// </summary>
        public void DrawSelection(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, int sign = 1)
        {
            OpenTK.Graphics.OpenGL.GL.Color4(Color.Black);
            OpenTK.Graphics.OpenGL.GL.LineWidth(2.0f);
            viewer.DrawLine(this.m_begin, this.m_end, trans);
            OpenTK.Graphics.OpenGL.GL.LineWidth(1.0f);
            OpenTK.Graphics.OpenGL.GL.Color4(Color.Red);
            double dx = 0.5 * this.Length * sign * Nx;
            double dy = 0.5 * this.Length * sign * Ny;
            viewer.DrawLine(this.m_center, new Point3D(m_center.X + dx, m_center.Y + dy, 0), trans);
        }

        /// <summary>
        /// Compares endpoints in order, so an edge and its Inverse are not equal.
        /// </summary>
        public override bool Equals(object edge)
        {
            if (edge == null) return false;
            if (!(edge is Edge)) return false;

            return this.m_begin.Equals(((Edge)edge).BeginNode) && m_end.Equals(((Edge)edge).EndNode);
        }

        public override int GetHashCode()
        {
            // XOR is symmetric in the endpoints, so an edge and its reverse share a hash code even
            // though Equals tells them apart; equal edges still always hash alike.
            return this.m_begin.GetHashCode() ^ this.m_end.GetHashCode();
        }

        public override string ToString() { return string.Format("N{0:D3}", this.ID); }
    }




    /// <summary>
    /// A polygon of N edges. EdgeDirs[k] &gt; 0 means edge k is walked from BeginNode to EndNode,
    /// otherwise from EndNode to BeginNode. Neighbors[k] is the cell across edge k.
    /// </summary>
    public class Cell
    {
        public int ID;
        protected int m_count;
        public Edge[] Edges;               // Boundary edges. 
        public int[] EdgeDirs;               // Boundary direction of each edge. 
        public Cell[] Neighbors;           // relatives across each edge
        public int Row = -1, Col = -1;           // For gridded cells
        public Vertex Centroid;
        public double Area;
        public double Radii;
        public double Z;

        private double m_epsilon = 1.0e-6;

        public int N
        {
            get { return m_count; }
            set
            {
                // The arrays are replaced only when the count changes, which discards all edges,
                // directions and neighbours; assigning the current value keeps them.
                if (m_count != value)
                {
                    m_count = value;
                    Edges = new Edge[m_count];
                    EdgeDirs = new int[m_count];
                    Neighbors = new Cell[m_count];
                }
            }
        }

        /// <summary>
        /// The direction sign flips CCW for reversed edges. A point passes when it is on or to the
        /// left of every edge as traversed, which is the interior of a convex cell walked
        /// counterclockwise. Points on the boundary count as inside.
        /// </summary>
        public bool IsPointInside(Point3D pt)
        {
            for (int ii = 0; ii < m_count; ii++)
                if (EdgeDirs[ii] * Edges[ii].CCW(pt) < 0) return false;
            return true;
        }

        public bool IsLineIntersect(Point3D p, Point3D q)
        {
            for (int ii = 0; ii < m_count; ii++)
                if (Edges[ii].IsLineIntersect(p, q)) return true;
            return false;
        }
        /// <summary>
        /// Triangles divert to TriCircumcircle, which leaves Area unset. Other cells use the
        /// shoelace sum over traversed end points, so Area is positive for counterclockwise order.
        /// Centroid is the plain vertex mean, and Radii equals 4·Area/perimeter. Unit square walked
        /// counterclockwise: crossProd 2, Area 1, perimeter 4, Radii 1, Centroid (0.5,0.5).
        /// </summary>
        public void ComputeProperties()
        {
            if (m_count == 3)
            {
                TriCircumcircle();
                return;
            }
            int ii; double crossProd = 0.0, perimeter = 0.0;
            double aveX = 0.0, aveY = 0.0, aveZ = 0.0;
            for (int jj = 0; jj < m_count; jj++)
            {
                ii = (jj + 1) % m_count;
                Vertex v1 = (EdgeDirs[jj] > 0 ? Edges[jj].EndNode : Edges[jj].BeginNode);
                Vertex v2 = (EdgeDirs[ii] > 0 ? Edges[ii].EndNode : Edges[ii].BeginNode);
                perimeter += Edges[jj].Length;
                crossProd += (v1.X * v2.Y - v1.Y * v2.X);
                aveX += v1.X; aveY += v1.Y; aveZ += v1.Z;
            }
            Area = 0.5 * crossProd;
            Radii = 2.0 * crossProd / perimeter;
            Centroid = new Vertex(aveX / m_count, aveY / m_count, aveZ / m_count);
        }

        public void TriCircumcircle()
        {
            // Takes each edge's BeginNode regardless of EdgeDirs. The centre solves the two
            // perpendicular-bisector equations u0·x+v0·y=c0/2 and u1·x+v1c·y=c1/2 by Cramer's
            // rule, and den is twice their determinant.
            Vertex v1 = Edges[0].BeginNode, v2 = Edges[1].BeginNode, v3 = Edges[2].BeginNode;
            double u0 = v2.X - v1.X, v0 = v2.Y - v1.Y;
            double u1 = v3.X - v1.X, v1c = v3.Y - v1.Y;
            double c0 = u0 * (v1.X + v2.X) + v0 * (v1.Y + v2.Y);
            double c1 = u1 * (v1.X + v3.X) + v1c * (v1.Y + v3.Y);
            double den = 2.0 * (u0 * (v3.Y - v2.Y) - v0 * (v3.X - v2.X));
            // Two head-to-tail vectors are collinear; build circum circle from the bounding box
            double xDist, yDist;
            // When den is near zero the points are almost collinear. The circle is then centred on
            // their bounding box, with radius half its diagonal.
            if (Math.Abs(den) < m_epsilon)
            {
                double minX = Math.Min(v1.X, Math.Min(v2.X, v3.X));
                double minY = Math.Min(v1.Y, Math.Min(v2.Y, v3.Y));
                double maxX = Math.Max(v1.X, Math.Max(v2.X, v3.X));
                double maxY = Math.Max(v1.Y, Math.Max(v2.Y, v3.Y));
                Centroid = new Vertex((minX + maxX) / 2.0, (minY + maxY) / 2.0);
                xDist = Centroid.X - minX; yDist = Centroid.Y - minY;
            }
            else
            {
                // Example: v1 (0,0), v2 (2,0), v3 (0,2) give c0=4, c1=4 and den=8, so the centre
                // is (1,1) and the radius is √2. Centroid gets Z 0.
                double xcon = (v1c * c0 - v0 * c1) / den;    // Circum Center
                double ycon = (u0 * c1 - u1 * c0) / den;
                Centroid = new Vertex(xcon, ycon);
                xDist = Centroid.X - v1.X; yDist = Centroid.Y - v1.Y;
            }
            Radii = Math.Sqrt(xDist * xDist + yDist * yDist);
        }

        /// <summary>
        /// Needs Centroid and Radii from TriCircumcircle or ComputeProperties. It compares squared
        /// XY distances, and a point on the circle counts as inside.
        /// </summary>
        public bool inCircumcircle(Point3D v)
        {
            double dx = Centroid.X - v.X;
            double dy = Centroid.Y - v.Y;
            double dist2 = dx * dx + dy * dy;
            return (dist2 <= Radii * Radii);
        }

        public void Draw(Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans,
               EVRALIX.Common.Graphics.ColorRamp colorramp)
        {
            // A triangle fan over the traversed end points fills the cell correctly when it is
            // convex. Each vertex is coloured by its Z through the colour ramp.
            OpenTK.Graphics.OpenGL.GL.Begin(OpenTK.Graphics.OpenGL.PrimitiveType.TriangleFan);
            {
                Vertex pt; 
                System.Drawing.Color clr;
                for (int ii = 0; ii < m_count; ii++)
                {
                    pt = (this.EdgeDirs[ii] > 0 ? this.Edges[ii].EndNode : this.Edges[ii].BeginNode);
                    clr = colorramp.Interpolate((float)pt.Z, false);
                    OpenTK.Graphics.OpenGL.GL.Color3(clr);
                    viewer.Vertex(pt, trans);
                }
            }
            OpenTK.Graphics.OpenGL.GL.End();
        }

        public void DrawSelection(View2D viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            for (int ii = 0; ii < m_count; ii++)
            {
                // Passing the edge direction as the sign makes every tick point to the right of
                // the cell's traversal, which is outward for counterclockwise cells.
                if (EdgeDirs[ii] > 0)
                    Edges[ii].DrawSelection(viewer, trans, 1);
                else Edges[ii].DrawSelection(viewer, trans, -1);
            }
        }

        /// <summary>
        /// Identity is the ID alone, so two cells with the same ID are equal and hash alike
        /// whatever their geometry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (!(obj is Cell)) return false;
            else
            {
                Cell cell = obj as Cell;
                return this.ID.Equals(cell.ID);
            }
        }

        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        }

        public override string ToString() { return string.Format("N{0:D3}", this.ID); }

    }
}
