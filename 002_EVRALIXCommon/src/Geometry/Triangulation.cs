using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;
using OpenTK.Graphics.OpenGL;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Delaunay triangulation generation and topology
    /// </summary>
    public class Triangulation
    {
        protected int m_npoints;
        protected int m_ntriangles;
        protected int m_nedges;
        protected Vertex[] m_vertices; 
        protected int[][] m_triangles;
        protected int[][] m_edges;
        protected int[][] m_point_triangles;
        protected int[] m_n_point_triangles;

        public Triangulation() { }

        /// <summary>
        /// Vertex array 
        /// </summary>
        public Vertex[] Vertices
        {
            get
            {
                return m_vertices;
            }
        }

        /// <summary>
        /// Triangulation triangle to points connectivity:
        /// n - the number of triangles
        /// 0..n-1 - the array of point IDs in triangles in CCW order,
        /// n..n+2 - the array of edge indexes in the edge array
        /// </summary>
        public int[][] Triangles
        {
            get 
            {
                return m_triangles;
            }
        }

        /// <summary>
        /// The edge connectivity:
        /// 0 - the first point ID
        /// 1 - the second point ID
        /// 2 - the ID of the triangle to the Left of the edge
        /// 3 - the ID of the triangle to the Right of the edge
        /// </summary>
        public int[][] Edges
        {
            get 
            {
                return m_edges;
            }
        }

        /// <summary>
        /// Point to Triangle connectivity
        /// PointTriangles[i] - an array of triangles containing point number i
        /// </summary>
        public int[][] PointTriangles
        {
            get
            {
                return m_point_triangles;
            }
        }

        /// <summary>
        /// Point to Triangle connectivity
        /// PointTriangleCount[i] - a number of triangles, containing point number i
        /// </summary>
        public int[] PointTriangleCount
        {
            get
            {
                return m_n_point_triangles;
            }
        }

        /// <summary>
        /// Number of points
        /// </summary>
        public int PointCount
        {
            get
            {
                return m_npoints;
            }
        }

        /// <summary>
        /// Number of triangles
        /// </summary>
        public int TriangleCount
        {
            get
            {
                return m_ntriangles;
            }
        }

        /// <summary>
        /// Number of edges
        /// </summary>
        public int EdgeCount
        {
            get
            {
                return m_nedges;
            }
        }

        /// <summary>
        /// Triangulate list of specified points 
        /// </summary>
        /// <param name="points">List of points</param>
        /// <param name="boundaryType">0 - no boundary, 
        /// 1 - open polyline, 2 - closed polyline</param>
        public void Triangulate(List<Vertex> points, int boundaryType)
        {
            // Callers need at least one point here, since an empty list makes points[n - 1] throw
            // before any check runs.
            int n = points.Count;
            TriangleNet.Geometry.Polygon plg = new TriangleNet.Geometry.Polygon(n);
            // v1 starts at the last point so that, for a closed polyline, the first segment joins
            // the last point back to the first.
            Vertex v1 = points[n - 1];

            int ID = 0;
            for (int i = 0; i < n; i++)
            {
                Vertex v = points[i];
                v.ID = ID++;
                plg.Add(v);
                //connect saequent points in "points" array into line segment
                if (boundaryType > 0)
                {
                    // An open polyline skips i == 0, so n points give n - 1 segments, while a
                    // closed one gets n segments.
                    if ((boundaryType > 1) || (i > 0))
                    {
                        plg.Add(new Segment(v1, v), false);
                    }
                }
                v1 = v;
            }
            // With fewer than three points the mesh is left as it was, so the arrays may still
            // hold an earlier triangulation.
            if (plg.Count < 3) return;

            ConstraintOptions constr = new ConstraintOptions();
            QualityOptions qual = new QualityOptions();

            TriangleNet.Mesh mesh = (TriangleNet.Mesh)plg.Triangulate(constr, qual);

            CreateMeshTopology(mesh);
        }

        /// <summary>
        /// Triangulate specified splines
        /// </summary>
        public void Triangulate(List<Spline> splines)
        {
            int ID = 0;
            int n;
            Dictionary<int, Vertex> vertDict = new Dictionary<int,Vertex>();
            
            Vertex v1;
            Vertex v;

            TriangleNet.Geometry.Polygon plg = new TriangleNet.Geometry.Polygon();
            foreach (Spline s in splines)
            {
                n = s.ID;
                v1 = null;
                foreach (Point3D p in s.Controls)
                {
                    // The control point Z carries an integer key, and points sharing a key become
                    // one vertex, which is how splines join at common ends.
                    ID = (int)p.Z;
                    //unmerged 
                    if (vertDict.ContainsKey(ID))
                    {
                        v = vertDict[ID];
                    }
                    else
                    {
                        // The spline ID is stored as the vertex label, and edges later take that
                        // label only when both ends share it.
                        v = new Vertex(p.X, p.Y, n);
                        v.ID = ID;
                        vertDict.Add(ID, v);
                        plg.Add(v);
                    }
                    if (v1 != null)
                    {
                        // Segments carry the spline ID as their label, and a non-zero label is
                        // what GetArea treats as a region boundary.
                        plg.Add(new Segment(v1, v, n), false);
                    }
                    v1 = v;
                }
            }
            if (plg.Count < 3) return;

            // IDs are renumbered 0..count-1 in polygon order, because CreateMeshTopology indexes
            // the vertex array by vertex ID.
            ID = 0;
            foreach (Vertex v2 in plg.Points){
                v2.ID = ID++;
            }

            ConstraintOptions constr = new ConstraintOptions();
            QualityOptions qual = new QualityOptions();

            TriangleNet.Mesh mesh = (TriangleNet.Mesh)plg.Triangulate(constr, qual);

            CreateMeshTopology(mesh);
        }

        /// <summary>
        /// Creates mesh tpology
        /// </summary>
        private void CreateMeshTopology(TriangleNet.Mesh mesh)
        {
            //Extract topology

            //Vertex array
            m_vertices = mesh.Vertices.ToArray();
            m_npoints = m_vertices.Length;

            //List of triangles containing certain point
            List<int>[] pointTriangles = new List<int>[m_npoints];
            for (int i = 0; i < m_npoints; i++)
            {
                pointTriangles[i] = new List<int>();
            }
            //Triangle connectivity
            List<Triangle> tris = mesh.Triangles.ToList<Triangle>();
            m_ntriangles = tris.Count;
            m_triangles = new int[m_ntriangles][];

            //Line segment array [node1, node2, tri1, tri2, label]
            int t;
            Vertex v1, v2;
            int tr1, tr2;
            int lbl;
            List<int[]> segList = new List<int[]>();
            m_nedges = 0;
            for (int i = 0; i < m_ntriangles; i++)
            {
                Triangle t1 = tris[i];
                m_triangles[i] = new int[6];
                for (int j = 0; j < 3; j++)
                {
                    t = t1.GetVertexID(j);
                    int t2 = t1.GetVertexID((j + 1) % 3);
                    m_triangles[i][j] = t;
                    //accumulate triangles to point mapping
                    pointTriangles[t].Add(i);
                    
                    //Find if a segment is connecting (t,t2) or connecting (t2,t)
                    //both cases should be considered as the same segment in those cases.
                    bool c1, c2;
                    bool exist = false;
                    // Finding shared edges is a linear scan over all edges so far, so the whole
                    // build grows with the square of the edge count.
                    for (int k = 0; k < m_nedges; k++)
                    {
                        c1 = segList[k][0] == t && segList[k][1] == t2;
                        c2 = segList[k][0] == t2 && segList[k][1] == t;
                        if (c1 | c2)
                        {
                            m_triangles[i][3 + j] = k;
                            // Triangles share an edge in opposite directions, so the first
                            // triangle fills slot 2 and its neighbour fills slot 3; -1 in slot 3
                            // marks a hull edge.
                            if (c1)
                            {
                                segList[k][2] = i;
                            }
                            else
                            {
                                segList[k][3] = i;
                            }
                            exist = true;
                            break;
                        }
                    }
                    if (!exist) //we need to add this new segment to segList
                    {
                        v1 = m_vertices[t];
                        v2 = m_vertices[t2];
                        // The label is only provisional; the loop over mesh.Segments below
                        // overwrites it for every constrained segment.
                        lbl = (v1.Label == v2.Label) ? v1.Label : 0;
                        tr1 = i;
                        tr2 = -1;
                        
                        segList.Add(new int[] { t, t2, tr1, tr2, lbl });
                        m_triangles[i][3 + j] = m_nedges;
                        m_nedges++;
                    }

                }
            }

            //Fill edges array
            m_edges = segList.ToArray();
            
            //mapping from points to triangles
            m_n_point_triangles = new int[m_npoints];
            m_point_triangles = new int[m_npoints][];
            for (int i = 0; i < m_npoints; i++)
            {
                m_n_point_triangles[i] = pointTriangles[i].Count;
                m_point_triangles[i] = pointTriangles[i].ToArray();
            }

            //Store labels for the edges
            foreach (SubSegment segment in mesh.Segments)
            {
                v1 = segment.GetVertex(0);
                v2 = segment.GetVertex(1);

                // Matching ignores direction, and every segment scans all edges.
                for (int i = 0; i < m_nedges; i++)
                {
                    if ((m_edges[i][0] == v1.ID && m_edges[i][1] == v2.ID)
                        || (m_edges[i][0] == v2.ID && m_edges[i][1] == v1.ID))
                    {
                        m_edges[i][4] = segment.Label; //update label
                    }
                }
            }

        }

        /// <summary>
        /// Draw triangulated points with the specified color and size into OpenGL context
        /// </summary>
        public void DrawPoints(Viewer viewer, ICoordinateTransformation trans, Color color, int size = 4)
        {
            if (m_vertices == null || m_edges == null || m_npoints < 1) return;
            GL.PointSize(size);
            GL.Color3(color);
            GL.Begin(PrimitiveType.Points);
            for (int i = 0; i < m_npoints; i++)
            {
                Vertex v = m_vertices[i];
                viewer.Vertex(v.X, v.Y,v.Z, trans);
            }
            GL.End();
        }

        /// <summary>
        /// Draw triangulated mesh edges with specified color into OpenGL context
        /// </summary>
        public void DrawEdges(Viewer viewer, ICoordinateTransformation trans, Color color)
        {
            if (m_vertices == null || m_edges == null || m_nedges < 1) return;
            
            GL.Color3(color);
            GL.Begin(PrimitiveType.Lines);
            for (int i = 0; i < m_nedges; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    int p = m_edges[i][j];
                    Vertex v = m_vertices[p];
                    viewer.Vertex(v.X, v.Y, v.Z, trans);
                }
            }
            GL.End();
        }

        /// <summary>
        /// Draw triangulation with specified color into OpenGL context
        /// </summary>
        public void DrawTriangles(Viewer viewer, ICoordinateTransformation trans, Color color)
        {
            if (m_vertices == null || m_triangles == null || m_ntriangles < 1) return;
            
            GL.Color3(color);
            GL.Begin(PrimitiveType.Triangles);
            for (int i = 0; i < m_ntriangles; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int p = m_triangles[i][j];
                    Vertex v = m_vertices[p];
                    viewer.Vertex(v.X, v.Y, v.Z, trans);
                }
            }
            GL.End();
        }

        /// <summary>
        /// Compute triangle area by the provided three points
        /// </summary>
        /// <returns>Positive area of the triangle if points are listed in CCW order</returns>
        public double TriangleArea(Vertex p1, Vertex p2, Vertex p3)
        {
            // Signed area via the cross product, for example (0,0),(1,0),(0,1) gives 0.5 and
            // swapping two points gives -0.5.
            return 0.5 * ((p1.X - p3.X) * (p2.Y - p3.Y) - (p2.X - p3.X) * (p1.Y - p3.Y));
        }

        /// <summary>
        /// Checks if specified point is within the triangle
        /// </summary>
        public bool PointInTriangle(Vertex pt, Vertex v1, Vertex v2, Vertex v3)
        {
            double d1 = TriangleArea(pt, v1, v2);
            double d2 = TriangleArea(pt, v2, v3);
            double d3 = TriangleArea(pt, v3, v1);

            // A point on an edge or corner gives a zero area and still counts as inside; only
            // mixed signs reject it, so the result holds for either winding.
            bool has_neg = (d1 < 0) || (d2 < 0) || (d3 < 0);
            bool has_pos = (d1 > 0) || (d2 > 0) || (d3 > 0);

            return !(has_neg && has_pos);
        }

        /// <summary>
        /// Compute and returns an convex polygon containing specified point
        /// </summary>
        /// <param name="x">Specified point X coordinate</param>
        /// <param name="y">Specified point Y coordinate</param>
        public List<Vertex> GetArea(double x, double y)
        {
            int t, label;
            int segID = -1;
            int tID = -1;
            Vertex[] vrt = new Vertex[3];
            Vertex pt = new Vertex(x, y, 0.0);

            //find the triangle containing specified point
            int t1;
            // This is a linear search, and the first triangle that matches wins when the point
            // lies on a shared edge.
            for (int i = 0; i < m_ntriangles; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    t1 = m_triangles[i][j];
                    vrt[j] = m_vertices[t1];
                }
                if (PointInTriangle(pt, vrt[0], vrt[1], vrt[2]))
                {
                    tID = i;
                    break;
                }
            }
            //global domain will be checked outside this function
            if (tID < 0) return null;

            //Select surrounding triangles unless they are connected
            //by line segment with non-zero label
            #region triangle selection

            List<int> boundSegments = new List<int>();
            List<int> visitedSegments = new List<int>();
            List<int> selTri = new List<int>();
            Stack<int> stk = new Stack<int>();
            stk.Push(tID);
            // Flood fill across edges whose label is not positive; edges with a positive label
            // stop the fill and are collected as the region outline.
            while (stk.Count > 0)
            {
                tID = stk.Pop();
                selTri.Add(tID);
                // edge IDs
                for (int i = 0; i < 3; i++)
                {
                    segID = m_triangles[tID][i + 3];
                    //not visited
                    if (!visitedSegments.Contains(segID))
                    {
                        //segment label
                        label = m_edges[segID][4];
                        //label >0 - segment is a boundary to the contour
                        if (label > 0)
                        {
                            boundSegments.Add(segID);
                        }
                        else
                        {
                            //add the neighbor triangle to the stack
                            t = m_edges[segID][2] == tID ? m_edges[segID][3] : m_edges[segID][2];
                            if (t >= 0)
                            {
                                stk.Push(t);
                            }
                        }
                        visitedSegments.Add(segID);
                    }
                }
            }

            #endregion

            int n = boundSegments.Count;
            if (n == 0) return null;

            //construct polygon from the triangles
            List<Vertex> poly = new List<Vertex>();
            // Boundary edges are chained end to end from the first edge's start point; edges are
            // unordered and undirected, so each step searches the rest.
            segID = boundSegments[0];
            int v1 = m_edges[segID][0];
            poly.Add(m_vertices[v1]);
            int v2 = -1;
            while (n > 0)
            {
                v2 = -1;
                for (int i = 0; i < n; i++)
                {
                    segID = boundSegments[i];
                    if (m_edges[segID][0] == v1)
                    {
                        v2 = m_edges[segID][1];
                        break;
                    }
                    else if (m_edges[segID][1] == v1)
                    {
                        v2 = m_edges[segID][0];
                        break;
                    }
                }
                // The chain stops when no remaining edge touches the current end, so a region with
                // holes or several loops returns only one loop.
                if (v2 < 0) break;

                poly.Add(m_vertices[v2]);
                boundSegments.Remove(segID);
                n--;
                v1 = v2;
            }

            return poly;
        }

        static public double hypot(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        static public double point_point_distance(Vertex p1, Vertex p2)
        {
            return hypot(p1.X - p2.X, p1.Y - p2.Y);
        }

        // distance between a point and a line
        static public double point_edge_distance(Vertex p, Vertex p1, Vertex p2)
        {
            double px = p.X - p1.X;
            double py = p.Y - p1.Y;
            double pdx = p.X - p2.X;
            double pdy = p.Y - p2.Y;

            double dx = p2.X - p1.X;
            double dy = p2.Y - p1.Y;

            // Projections before p1 or past p2 use the endpoint distance; otherwise the
            // perpendicular distance is |cross| / length.
            if (px * dx + py * dy < 0)
            {
                return hypot(px, py);
            }
            else if (pdx * dx + pdy * dy > 0)
            {
                return hypot(pdx, pdy);
            }
            return Math.Abs(px * dy - dx * py) / hypot(dx, dy);
        }

        /// <summary>
        /// Returns 1 when the point is inside or on the boundary and 0 otherwise, using
        /// half-crossings counted as ±1 and full crossings as 2.
        /// </summary>
        static public int in_poly(Vertex pt, List<Vertex> polygon, double eps = 1e-12)
        {
            double x = pt.X;
            double y = pt.Y;

            int n = polygon.Count;
            //The Winding Number Algorithm
            int wn = 0;

            for (int p1 = 0; p1 < n; ++p1)
            {
                int p2 = (p1 + 1) % n;
                double dx_p1 = polygon[p1].X - x;
                double dy_p1 = polygon[p1].Y - y;

                double dx_p2 = polygon[p2].X - x;
                double dy_p2 = polygon[p2].Y - y;
                if (dy_p1 == 0 && dy_p2 == 0)
                { // parallel edges on the same line y
                    // A horizontal edge on the point's line counts as a hit only if the point lies
                    // between its ends, where dx_p1 * dx_p2 <= 0.
                    if (dx_p1 * dx_p2 <= 0) return 1; // point is on the line
                    else continue;
                }
                else if (dy_p1 == 0)
                { // first point on the line y
                    if (dx_p1 == 0) return 1; // point is on the polygon vertex
                    if (dx_p1 > 0)
                    { // point is on the right side of the first point
                        // An edge ending on the point's line adds a half crossing, so two edges
                        // meeting at a vertex on that line sum to one full crossing of 2.
                        if (dy_p2 > 0) wn += 1;
                        else wn -= 1;
                    }
                }
                else if (dy_p2 == 0)
                { // second point on the line y
                    if (dx_p2 == 0) return 1; // point is on the polygon vertex
                    if (dx_p2 > 0)
                    { // point is on the right side of the second point
                        if (dy_p1 < 0) wn += 1;
                        else wn -= 1;
                    }
                }
                else if (dy_p1 * dy_p2 < 0)
                { // intersects
                    if (dx_p1 > 0 && dx_p2 > 0) wn += 2;
                    else if (dx_p1 * dx_p2 <= 0)
                    { // intersect at point x
                        // The x where the edge crosses the horizontal line through the point,
                        // relative to the point; 0 means the point is on the edge.
                        double x_i = dx_p1 - ((dx_p2 - dx_p1) * dy_p1) / (dy_p2 - dy_p1);
                        if (x_i == 0) return 1; // point is on the line 
                        if (x_i > 0) wn += 2;
                    }
                }
            }

            // wn is in half crossings, so wn / 2 is the crossing count and an odd count means
            // inside, as in an even-odd test.
            if ((wn / 2) % 2 != 0) return 1; // inside the polygon
            // The fallback checks edges within eps to catch boundary points that the exact zero
            // comparisons missed.
            for (int j = 0; j < n; ++j)
            {
                Vertex p1 = polygon[j];
                Vertex p2 = polygon[(j + 1) % n];
                if (point_edge_distance(pt, p1, p2) < eps)
                {
                    return 1; // on the polygon edge
                }
            }
            return 0; // outside of the polygon
        }
    }
}
