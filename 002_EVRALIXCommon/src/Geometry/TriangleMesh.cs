/*
 * Builds a 2D Delaunay-style triangulation with TriangleNet from the XY positions of 3D points and
 * polylines, keeping each source point's Z so that heights can be read back off the surface.
 * BuildMesh deduplicates the input into m_points, triangulates it into a flat triangle index
 * array, then derives an edge table recording which triangles lie on each side of every edge. That
 * edge table drives the outline extraction, the long-edge pruning and the profile sampling, while
 * point location and planar interpolation read the triangle array directly. The mesh can be
 * reprojected in place and stored either as a BSON document or as a compact binary block, and both
 * readers validate the indices after loading.
 */
using EVRALIX.Common.ViewLayers;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using System.IO;
using OpenTK.Mathematics;
using System.Reflection.Metadata;
using System.Data;


namespace EVRALIX.Common.Geometry
{
    public class TriangleMesh
    {
        /// <summary>
        /// Coordinate system the stored coordinates are currently in; ChangeCoordSys and GetProfile
        /// use it as the source side of their transformations.
        /// </summary>
        protected CoordinateSystem _coordSys = null!;
        /// <summary>
        /// Vertices returned by the TriangleNet mesh; RemoveEdges indexes this list by vertex ID to
        /// measure edge lengths.
        /// </summary>
        protected List<Vertex> m_vertices = null!;
        /// <summary>
        /// Source points in first-seen order; triangle and edge indices are used as positions in
        /// this list through getPoint.
        /// </summary>
        protected List<Point3D> m_points = null!;
        /// <summary>
        /// Flat triangle array with three vertex indices per triangle, so triangle i occupies slots
        /// 3i to 3i+2.
        /// </summary>
        protected int[] m_triangles = null!;
        /// <summary>
        /// Flat edge array with two vertex indices per unique edge, in the order BuildEdges first
        /// met them.
        /// </summary>
        protected int[] m_edges = null!;
        /// <summary>
        /// Maps each edge, keyed by the direction it was first walked, to two triangle slots: slot
        /// 0 for the triangle walking it that way, slot 1 for one walking it in reverse; -1 means
        /// no triangle on that side.
        /// </summary>
        protected Dictionary<Tuple<int, int>, int[]> m_dict = null!;
        protected int m_nvertices;
        protected int m_ntriangles;
        /// <summary>
        /// After BuildEdges this equals the number of m_dict entries, since a count is added only
        /// when a new key is added.
        /// </summary>
        protected int m_nedges;

        /// <summary>
        /// Extent of the input points; it is reset and refilled by GetVertices and reprojected by
        /// ChangeCoordSys.
        /// </summary>
        protected Bounds m_bounds = new Bounds();
        public Bounds Bounds => m_bounds;

        public CoordinateSystem CoordSys
        {
            get => _coordSys;
            set => _coordSys = value;
        }

        public int NumVertices => m_nvertices;
        public int NumTri => m_ntriangles;
        public int NumEdges => m_nedges;
        public List<Vertex> Vertices => m_vertices;
        public List<Point3D> Points => m_points;
        public int[] Triangles => m_triangles;
        public int[] Edges => m_edges;

        /// <summary>
        /// The tolerance is an absolute XY distance under which two input points count as one. With
        /// fewer than three distinct points, the triangle and edge data from any earlier build stay
        /// as they were, although m_points and the bounds have already been replaced.
        /// </summary>
        public void BuildMesh(object? data = null, double tol = 1e-6)
        {
            TriangleNet.Geometry.Polygon polygon = GetVertices(data, tol);
            if (polygon.Count < 3) 
                return;

            BuildTriangles(polygon);
            BuildEdges();
        }

        /// <summary>
        /// Converts every stored coordinate from _coordSys to the given system and then adopts it,
        /// so _coordSys must describe the current data when this is called. The vertex list and the
        /// point list are converted separately, and only the XY of the vertices changes.
        /// </summary>
        public void ChangeCoordSys(CoordinateSystem coordSys)
        {
            double x, y;
            ICoordinateTransformation coordTrans = Cartography.GetCoordTrans(_coordSys, coordSys);
            if (m_vertices != null)
            {
                foreach (Vertex v in m_vertices)
                {
                    (x, y) = Cartography.Transform(coordTrans, v.X, v.Y);
                    v.X = x;
                    v.Y = y;
                }
            }
            if (m_points != null)
            {
                foreach (Point3D pt in m_points)
                {
                    pt.ConvertCoordSys(coordTrans);
                }
            }

            m_bounds = m_bounds.Transform(coordTrans);
            _coordSys = coordSys;
        }

        /// <summary>
        /// Collects distinct points into a TriangleNet polygon, records them in m_points and the
        /// bounds, and tags each kept point with its new vertex. Only a List&lt;object&gt; holding
        /// Polyline3D or Point3D items contributes points; any other input yields an empty polygon.
        /// </summary>
        private TriangleNet.Geometry.Polygon GetVertices(object? data = null, double tol = 1e-6)
        {
            TriangleNet.Geometry.Polygon polygon = new TriangleNet.Geometry.Polygon(); 
            m_bounds.Reset();

            m_points = new List<Point3D>();
            int count = 0;
            Action<Point3D> func = (pt) =>
            {
                bool foundPt = false;
                foreach (Point3D v in m_points)
                {
                    // Linear scan over the points already kept, so deduplication costs quadratic
                    // time. A point within tol of an earlier one in both X and Y is dropped even
                    // if its Z differs, and the first point's Z wins.
                    if (Math.Abs(pt.X - v.X) <= tol && Math.Abs(pt.Y - v.Y) <= tol)
                    {
                        foundPt = true;
                        break;
                    }
                }
                if (!foundPt)
                {
                    double x = pt.X;
                    double y = pt.Y;
                    // The vertex ID equals the point's position in m_points, which lets triangle
                    // indices be used directly as point indices later. The vertex is built at Z 0
                    // and the height is attached through the Z property.
                    Vertex v = new Vertex(x, y, 0) { ID = count++, Z = pt.Z };
                    polygon.Add(v);
                    m_points.Add(pt);

                    m_bounds.Add(pt.X, pt.Y, pt.Z);
                    pt.Tag = v;
                }
            };

            if (data is List<object>)
            {
                List<object> po = (List<object>)data;
                foreach (object o in po)
                {
                    if (o is Polyline3D)
                    {
                        Polyline3D pl = (Polyline3D)o;
                        foreach (Point3D pt in pl.Points)
                        {
                            func(pt);
                        }
                    }
                    else if (o is Point3D)
                    {
                        func((Point3D)o);
                    }
                }
                return polygon;
            }
            return polygon;
        }

        /// <summary>
        /// Triangulates with default constraint and quality options and flattens the result into
        /// m_triangles using each vertex's ID as its index.
        /// </summary>
        private void BuildTriangles(TriangleNet.Geometry.Polygon polygon)
        {
            ConstraintOptions constraintOptions = new ConstraintOptions();
            QualityOptions qualityOptions = new QualityOptions();

            TriangleNet.Mesh mesh = (TriangleNet.Mesh)polygon.Triangulate(constraintOptions, qualityOptions);
            List<Triangle> lTri = mesh.Triangles.ToList();
            m_ntriangles = lTri.Count;
            m_vertices = mesh.Vertices.ToList();
            m_nvertices = m_vertices.Count;

            m_triangles = new int[3 * m_ntriangles];
            for (int i = 0; i < m_ntriangles; i++)
            {
                var t = lTri[i];
                for (int j = 0; j < 3; j++)
                {
                    int vID = t.GetVertexID(j);
                    m_triangles[3 * i + j] = vID;
                }
            }
        }

        /// <summary>
        /// Walks the three directed edges of every triangle. A new edge is stored as (n1, n2) with
        /// the current triangle in slot 0; meeting it reversed later fills slot 1. Example:
        /// triangles (0,1,2) and (2,1,3) give five edges, and (1,2) ends as [0, 1] because the
        /// second triangle walks it as (2,1). Edges with -1 in a slot lie on the boundary.
        /// </summary>
        private void BuildEdges()
        {
            m_nedges = 0;
            List<int> lEdge = new List<int>();
            m_dict = new Dictionary<Tuple<int, int>, int[]>();
            for (int i = 0; i < m_ntriangles; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    int n1 = m_triangles[3 * i + j];
                    int n2 = m_triangles[3 * i + (j + 1) % 3];

                    var t1 = new Tuple<int, int>(n1, n2);
                    var t2 = new Tuple<int, int>(n2, n1);
                    if (m_dict.ContainsKey(t1))
                    {
                        m_dict[t1][0] = i;
                        continue;
                    }
                    if (m_dict.ContainsKey(t2))
                    {
                        m_dict[t2][1] = i;
                        continue;
                    }

                    m_dict.Add(t1, new int[] { i, -1 });
                    lEdge.Add(n1);
                    lEdge.Add(n2);
                    m_nedges++;
                }
            }
            m_edges = lEdge.ToArray();
        }

        private Point3D getPoint(int idx)
        {
            return m_points[idx];
        }

        /// <summary>
        /// Traces the mesh boundary into polylines, building the edge table first when it is
        /// missing, and returns null when there are fewer than three boundary edges.
        /// </summary>
        public OverlayLayer? BuildOutline() 
        {
            OverlayLayer layer = new OverlayLayer();
            if (m_nedges == 0 || m_edges == null) 
            {
                BuildEdges();
            }
            if (m_nedges == 0 || m_edges == null) 
            {
                return null;
            }
            
            List<Tuple<int, int>> lEdge = new List<Tuple<int, int>>();
            foreach (var  e in m_dict)
            {
                // An edge with a missing triangle on either side has only one neighbour, which
                // makes it part of the outline.
                if (e.Value[0] < 0 || e.Value[1] < 0)
                {
                    lEdge.Add(e.Key);
                }
            }
            if (lEdge.Count < 3) 
            {
                return null;
            }

            // Each pass starts a chain at the first unused boundary edge and only extends it
            // forward from its current end point, accepting a neighbouring edge in either stored
            // direction. A closed ring ends by adding its starting vertex again. Several loops,
            // such as holes left by RemoveEdges, become separate polylines.
            while(lEdge.Count> 0) 
            {
                Polyline3D ls = new Polyline3D();
                var t = lEdge[0];
                int n1 = t.Item1;
                int n2 = t.Item2;
                lEdge.Remove(t);

                ls.Add(getPoint(n1));
                ls.Add(getPoint(n2));

                while (lEdge.Count > 0) 
                {
                    Tuple<int, int>? t2 = null;
                    Tuple<int, int>? t1 = null;
                    foreach (var tt in lEdge)
                    {
                        if (tt.Item1 == n2) { t2 = tt; break; }
                        else if (tt.Item2 == n2) { t1 = tt; break; }
                    }

                    if (t2 != null)
                    {
                        n2 = t2.Item2;
                        lEdge.Remove(t2);
                        ls.Add(getPoint(n2));
                    }
                    else if (t1 != null)
                    {
                        n2 = t1.Item1;
                        lEdge.Remove(t1);
                        ls.Add(getPoint(n2));
                    }
                    else break;
                }
                // A chain always holds at least its first two points, so every traced chain is
                // added.
                if (ls.PointCount > 1)
                {
                    layer.Add(ls);
                }
            }
            return layer;
        }

        /// <summary>
        /// Drops every triangle touching an edge whose XY length is at least maxLength, then
        /// rebuilds the triangle array and the edge table. Vertices and points are kept, so indices
        /// stay valid. Example: with maxLength 10, an edge from (0,0) to (6,8) has length 10 and is
        /// removed.
        /// </summary>
        public void RemoveEdges(double maxLength)
        {
            if (m_nedges == 0 || m_edges == null)
            {
                return;
            }

            double length;
            List<Tuple<int, int>> longList = new List<Tuple<int, int>>();
            
            foreach (var kvp in m_dict)
            {
                var tuple = kvp.Key;
                int t1 = tuple.Item1;
                int t2 = tuple.Item2;
                var p1 = m_vertices[t1];
                var p2 = m_vertices[t2];

                double dX = p2.X - p1.X;
                double dY = p2.Y - p1.Y;
                length = Math.Sqrt(dX * dX + dY * dY);
                if (length >= maxLength) longList.Add(tuple);
            }

            // Clears a triangle from all three of its edges by setting the matching slot to -1:
            // slot 0 when the edge key has the same direction as the walk, slot 1 when it is
            // reversed.
            Action<int> removeFunc = (idx) => {
                for (int j = 0; j < 3; j++)
                {
                    int n1 = m_triangles[3 * idx + j];
                    int n2 = m_triangles[3 * idx + (j + 1) % 3];

                    var t1 = new Tuple<int, int>(n1, n2);
                    var t2 = new Tuple<int, int>(n2, n1);
                    if (m_dict.ContainsKey(t1))
                    {
                        m_dict[t1][0] = -1;
                        continue;
                    }
                    if (m_dict.ContainsKey(t2))
                    {
                        m_dict[t2][1] = -1;
                    }
                }
            };

            // Long edges are removed from the table only after their neighbouring triangles have
            // been cleared from the edges they share.
            foreach(var t in longList)
            {
                var nn = m_dict[t];
                if (nn[0] >= 0) removeFunc(nn[0]);
                if (nn[1] >= 0) removeFunc(nn[1]);
               
                m_dict.Remove(t);
            }

            // A triangle survives only if some remaining edge still names it in a slot. Triangles
            // cleared through removeFunc no longer appear in any slot.
            HashSet<int> ht = new HashSet<int>();
            foreach (var kvp in m_dict)
            {
                var tup = kvp.Key;
                var kv = kvp.Value;
                if (kv[0] >= 0) ht.Add(kv[0]);
                if (kv[1] >= 0) ht.Add(kv[1]);
            }
            int nt = 0;
            // Surviving triangles are copied in their original order, so their indices shift down
            // to fill the gaps before the edge table is rebuilt from the compacted array.
            int[] ntri = new int[3 * ht.Count];
            for (int i = 0; i < m_ntriangles; i++)
            {
                if (ht.Contains(i))
                {
                    for (int j = 0; j < 3; j++)
                    {
                        ntri[nt * 3 + j] = m_triangles[3 * i + j];
                    }
                    nt++;
                }
            }
            m_triangles = ntri;
            m_ntriangles = ht.Count;
            BuildEdges();
        }

        /// <summary>
        /// Finds the first triangle containing (x, y) by a linear scan, or returns -1. A point
        /// lying on a shared edge or vertex counts as inside, so the lower-indexed triangle wins.
        /// </summary>
        public int GetTriangle(double x, double y)
        {
            Point3D pt = new Point3D(x, y, 0);
            for (int i = 0; i < m_ntriangles; i++)
            {
                bool ok = true;
                for (int j = 0; j < 3; j++)
                {
                    int n1 = m_triangles[3 * i + j];
                    int n2 = m_triangles[3 * i + (j + 1) % 3];
                    Point3D p1 = getPoint(n1);
                    Point3D p2 = getPoint(n2);

                    // A triangle is accepted when Geometry.CCW is non-negative for the query point
                    // against each of its directed edges, so the test depends on the triangle
                    // vertex order matching the sign convention of Geometry.CCW.
                    if (Geometry.CCW(pt, p1, p2) < 0)
                    {
                        ok = false;
                        break;
                    }

                }
                if (ok) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the height of the plane through the containing triangle's three points, or NaN
        /// outside the mesh.
        /// </summary>
        public float Interpolate(double x, double y)
        {
            float z = float.NaN;

            int itri = GetTriangle(x, y);
            if (itri < 0 || itri >= m_ntriangles) return z;

            Point3D[] pt = new Point3D[3];

            for (int i = 0; i < 3; i++)
            {
                int n = m_triangles[3 * itri + i];
                pt[i] = getPoint(n);
            }

            double e1x = pt[1].X - pt[0].X;
            double e1y = pt[1].Y - pt[0].Y;
            double e1z = pt[1].Z - pt[0].Z;
            double e2x = pt[2].X - pt[0].X;
            double e2y = pt[2].Y - pt[0].Y;
            double e2z = pt[2].Z - pt[0].Z;

            // Solves the plane's slopes dz/dx and dz/dy with Cramer's rule from the two edge
            // vectors. Example: points (0,0,0), (1,0,2) and (0,1,4) give den 1, ddx 2 and ddy 4,
            // so (0.5, 0.25) interpolates to 2.
            double den = 1.0 / (e1x * e2y - e2x * e1y);
            double ddx = (e1z * e2y - e2z * e1y) * den;
            double ddy = (e1x * e2z - e2x * e1z) * den;

            z = (float)(ddx * (x - pt[0].X) + ddy * (y - pt[0].Y) + pt[0].Z);

            return z;
        }

        /// <summary>
        /// Samples the surface along a polyline given in the mesh's coordinate system. Each vertex
        /// of the line gets an interpolated height, which is NaN off the mesh, and the crossings
        /// with mesh edges are inserted between them. Output XY is converted to coordSys. The line
        /// needs at least one point.
        /// </summary>
        public Polyline3D GetProfile(Polyline3D line, CoordinateSystem coordSys)
        {
            //get new coordinate transformation factory
            //it can be used to reproject data between different coordinate systems 
            ICoordinateTransformation? coordinateTransformation = null;
            // A transformation is made only for a different, non-null target system; otherwise a
            // null transformation is passed to Cartography.Transform.
            if (coordSys != null && coordSys != _coordSys)
            {
                coordinateTransformation = Cartography.GetCoordTrans(_coordSys, coordSys);
            }

            Polyline3D res = new Polyline3D();
            int nseg = line.PointCount;
            Point3D pt1 = line.Points[0];
            double z1 = Interpolate(pt1.X, pt1.Y);
            double xx, yy;

            (xx, yy) = Cartography.Transform(coordinateTransformation, pt1.X, pt1.Y);
            res.Add(new Point3D(xx, yy, z1));

            for (int i = 0; i < nseg - 1; i++)
            {
                Point3D pt2 = line.Points[i + 1];

                double dX = pt2.X - pt1.X;
                double dY = pt2.Y - pt1.Y;

                List<Point3D> pts = new List<Point3D>();
                for (int j = 0; j < m_nedges; j++)
                {
                    Point3D p1 = getPoint(m_edges[2 * j]);
                    Point3D p2 = getPoint(m_edges[2 * j + 1]);

                    double t1, t2;
                    Geometry.Intersect(p1, p2, pt1, pt2, out Point3D pnt, out t1, out t2);
                    // Both intersection parameters must lie in [0, 1], so the crossing has to fall
                    // within the mesh edge and within the segment. A segment passing exactly
                    // through a mesh vertex meets every edge at that vertex, and each meeting adds
                    // a point.
                    if (t1 >= 0 && t1 <= 1 && t2 >= 0 && t2 <= 1)
                    {
                        (xx, yy) = Cartography.Transform(coordinateTransformation, pnt.X, pnt.Y);
                        pts.Add(new Point3D(xx, yy, pnt.Z));
                    }
                }
                if (pts.Count > 0)
                {
                    // Crossings are ordered along the segment's dominant axis and direction, so
                    // they follow the walk from pt1 to pt2. The direction comes from the original
                    // coordinates, but the sort keys are the converted ones.
                    if (Math.Abs(dX) > Math.Abs(dY))
                    {
                        if (dX > 0)
                        {
                            pts = pts.OrderBy(p => p.X).ToList();
                        }
                        else
                        {
                            pts = pts.OrderByDescending(p => p.X).ToList();
                        }
                    }
                    else
                    {
                        if (dY > 0)
                        {
                            pts = pts.OrderBy(p => p.Y).ToList();
                        }
                        else
                        {
                            pts = pts.OrderByDescending(p => p.Y).ToList();
                        }
                    }

                    foreach (Point3D p in pts)
                        res.Add(p);
                }
                // The segment's end point becomes the start of the next segment, so each shared
                // line vertex is output once.
                double z2 = Interpolate(pt2.X, pt2.Y);

                (xx, yy) = Cartography.Transform(coordinateTransformation, pt2.X, pt2.Y);
                res.Add(new Point3D(xx, yy, z2));
                pt1 = pt2;
            }
            return res;
        }

        /// <summary>
        /// Writes the three counts first, then the nodes, the triangles and the edge table;
        /// ReadData reads the arrays only once their counts are known, so this order is needed. The
        /// nodes loop assumes m_points holds at least m_nvertices entries.
        /// </summary>
        public void WriteData(IBsonWriter writer)
        {
            writer.WriteInt32("npoints", m_nvertices);
            writer.WriteInt32("ntriangles", m_ntriangles);
            writer.WriteInt32("nedges", m_nedges);

            writer.WriteStartArray("nodes");
            for (int i = 0; i < m_nvertices; i++)
            {
                m_points[i].Write(writer, i.ToString());
            }
            writer.WriteEndArray();

            writer.WriteStartArray("triangles");
            for (int i = 0; i < m_ntriangles; i++)
            {
                writer.WriteStartArray();
                for (int j = 0; j < 3; j++)
                {
                    writer.WriteInt32(m_triangles[3 * i + j]);
                }
                writer.WriteEndArray();
            }
            writer.WriteEndArray();

            // Each edge entry is written as [v1, v2, slot0, slot1], keeping both the direction of
            // the key and its triangle adjacency.
            if (m_dict != null)
            {
                writer.WriteStartArray("edges");
                foreach (var pair in m_dict)
                {
                    writer.WriteStartArray();
                    writer.WriteInt32(pair.Key.Item1);
                    writer.WriteInt32(pair.Key.Item2);
                    writer.WriteInt32(pair.Value[0]);
                    writer.WriteInt32(pair.Value[1]);
                    writer.WriteEndArray();
                }
                writer.WriteEndArray();
            }
        }

        /// <summary>
        /// Reads fields in any order, but an array is loaded only after its count field has been
        /// read and is positive. Reading stops at each count, and the count is then lowered to the
        /// number of items actually read.
        /// </summary>
        public void ReadData(IBsonReader reader)
        {
            while (reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                string name = reader.ReadName();
                var t = reader.GetCurrentBsonType();

                if (t == BsonType.Array)
                {
                    // Both the vertex list and the point list must already exist, because they are
                    // cleared here rather than created.
                    if (name == "nodes" && m_nvertices > 0)
                    {
                        m_vertices.Clear();
                        m_points.Clear();
                        int id = 0;
                        reader.ReadStartArray();
                        while (id < m_nvertices && reader.ReadBsonType() != BsonType.EndOfDocument)
                        {
                            Point3D pt = BsonSerializer.Deserialize<Point3D>(reader); 
                            m_points.Add(pt);
                            double x = pt.X;
                            double y = pt.Y;
                            double z = pt.Z;
                            Vertex v = new Vertex(x, y, z) { ID = id };
                            m_vertices.Add(v);
                            id++;
                        }
                        reader.ReadEndArray();
                        m_nvertices = id;
                    }
                    else if (name == "triangles" && m_ntriangles > 0)
                    {
                        List<int> tri = new List<int>();
                        int id = 0;
                        reader.ReadStartArray();
                        while (id < m_ntriangles && reader.ReadBsonType() != BsonType.EndOfDocument)
                        {
                            reader.ReadStartArray();
                            int v1 = reader.ReadInt32();
                            int v2 = reader.ReadInt32();
                            int v3 = reader.ReadInt32();
                            reader.ReadEndArray();
                            tri.Add(v1);
                            tri.Add(v2);
                            tri.Add(v3);
                            id++;
                        }
                        reader.ReadEndArray();
                        m_triangles = tri.ToArray();
                        m_ntriangles = id;
                    }
                    else if (name == "edges" && m_nedges > 0)
                    {
                        m_dict = new Dictionary<Tuple<int, int>, int[]>();
                        List<int> edges = new List<int>();
                        int id = 0;
                        reader.ReadStartArray();
                        while (id < m_nedges && reader.ReadBsonType() != BsonType.EndOfDocument)
                        {
                            reader.ReadStartArray();
                            int v1 = reader.ReadInt32();
                            int v2 = reader.ReadInt32();
                            int i1 = reader.ReadInt32();
                            int i2 = reader.ReadInt32();
                            reader.ReadEndArray();
                            m_dict.Add(new Tuple<int, int>(v1, v2), new int[] { i1, i2 });

                            edges.Add(v1);
                            edges.Add(v2);
                            id++;
                        }
                        reader.ReadEndArray();
                        m_edges = edges.ToArray();
                        m_nedges = id;
                    }
                }
                else if (t == BsonType.Int32)
                {
                    if (name == "npoints")
                    {
                        m_nvertices = reader.ReadInt32();
                    }
                    else if (name == "ntriangles")
                    {
                        m_ntriangles = reader.ReadInt32();
                    }else if (name == "nedges")
                    {
                        m_nedges = reader.ReadInt32();
                    }
                }

                // Fields that were not consumed, such as unknown names or arrays skipped because
                // their count was zero, are skipped so that the next iteration starts at a fresh
                // element.
                if (reader.State == BsonReaderState.Name)
                {
                    reader.SkipName();
                }
                if (reader.State == BsonReaderState.Value)
                {
                    reader.SkipValue();
                }

            }

            // Rejects out-of-range indices after loading, since nothing above checks them.
            CheckIndices();
        }

        /// <summary>
        /// Reads count items of itemSize bytes as one block. The size is computed as a long so that
        /// overflow is caught: 1000 vertices of 24 bytes give 24000 bytes. A negative count, a size
        /// above int.MaxValue, or more bytes than remain in a seekable stream throws
        /// InvalidDataException, and a short read throws EndOfStreamException.
        /// </summary>
        private static byte[] ReadBlock(BinaryReader reader, int count, int itemSize)
        {
            long length = (long)count * itemSize;
            Stream stream = reader.BaseStream;
            if (count < 0 || length > int.MaxValue || (stream.CanSeek && length > stream.Length - stream.Position))
                throw new InvalidDataException("Mesh data has an invalid element count.");
            byte[] bytes = reader.ReadBytes((int)length);
            if (bytes.Length != length)
                throw new EndOfStreamException();
            return bytes;
        }

        /// <summary>
        /// Checks that the triangle and edge arrays are long enough for their counts and that every
        /// vertex index falls within m_points. Triangle slots in m_dict are only checked against
        /// the upper bound, so -1 stays valid as a missing neighbour.
        /// </summary>
        private void CheckIndices()
        {
            int npoints = m_points != null ? m_points.Count : 0;
            if (m_ntriangles > 0)
            {
                if (m_triangles == null || m_triangles.Length < 3L * m_ntriangles)
                    throw new InvalidDataException("Mesh triangle data is incomplete.");
                for (int i = 0; i < 3 * m_ntriangles; i++)
                {
                    // The unsigned cast also rejects negative indices, because -1 becomes
                    // 4294967295, which is never below npoints.
                    if ((uint)m_triangles[i] >= (uint)npoints)
                        throw new InvalidDataException("Mesh triangle refers to a missing vertex.");
                }
            }
            if (m_nedges > 0)
            {
                if (m_edges == null || m_edges.Length < 2L * m_nedges)
                    throw new InvalidDataException("Mesh edge data is incomplete.");
                for (int i = 0; i < 2 * m_nedges; i++)
                {
                    if ((uint)m_edges[i] >= (uint)npoints)
                        throw new InvalidDataException("Mesh edge refers to a missing vertex.");
                }
            }
            if (m_dict != null)
            {
                foreach (var pair in m_dict)
                {
                    if ((uint)pair.Key.Item1 >= (uint)npoints || (uint)pair.Key.Item2 >= (uint)npoints ||
                        pair.Value[0] >= m_ntriangles || pair.Value[1] >= m_ntriangles)
                        throw new InvalidDataException("Mesh edge refers to a missing vertex or triangle.");
                }
            }
        }

        /// <summary>
        /// Binary layout: int32 counts of vertices, triangles and edge entries, then XYZ doubles
        /// per vertex, three int32 per triangle and four int32 per edge entry, matching what
        /// LoadData reads.
        /// </summary>
        public void SaveData(BinaryWriter writer)
        {
            writer.Write(m_nvertices);
            writer.Write(m_ntriangles);
            writer.Write(m_dict != null ? m_dict.Count : 0);
            for (int i = 0; i < m_nvertices; i++)
            {
                Point3D v = m_points[i];
                writer.Write(v.X);
                writer.Write(v.Y);
                writer.Write(v.Z);
            }

            for (int i = 0; i < m_ntriangles; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    writer.Write(m_triangles[3 * i + j]);
                }
            }

            if (m_dict != null)
            {
                foreach (var pair in m_dict)
                {
                    writer.Write(pair.Key.Item1);
                    writer.Write(pair.Key.Item2);
                    writer.Write(pair.Value[0]);
                    writer.Write(pair.Value[1]);
                }
            }
        }

        /// <summary>
        /// Mirrors SaveData, reading each section with ReadBlock and decoding it with BitConverter.
        /// m_edges is rebuilt from the stored edge keys in their stored order.
        /// </summary>
        public void LoadData(BinaryReader reader)
        {
            m_nvertices = reader.ReadInt32();
            m_ntriangles = reader.ReadInt32();
            m_nedges = reader.ReadInt32();

            // Both lists must already exist, because they are cleared rather than created.
            m_vertices.Clear();
            m_points.Clear();
            double x, y, z;

            byte[] bytes = ReadBlock(reader, m_nvertices, 3 * sizeof(double));
            for (int i = 0; i < m_nvertices; i++)
            {
                x = (BitConverter.ToDouble(bytes, i * 3 * sizeof(double)));
                y = BitConverter.ToDouble(bytes, i * 3 * sizeof(double) + sizeof(double));
                z = BitConverter.ToDouble(bytes, i * 3 * sizeof(double) + sizeof(double) * 2);

                m_points.Add(new Point3D(x, y, z));
                Vertex v = new Vertex(x, y, z) { ID = i };
                m_vertices.Add(v);
            }

            bytes = ReadBlock(reader, m_ntriangles, 3 * sizeof(int));
            m_triangles = new int[m_ntriangles * 3];
            for (int i = 0; i < m_ntriangles; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    m_triangles[i * 3 + j] = BitConverter.ToInt32(bytes, i * 3 * sizeof(int) + j * sizeof(int));
                }
            }

            // When the stored edge count is zero, m_dict and m_edges keep whatever they held
            // before this call.
            if (m_nedges > 0) {
                bytes = ReadBlock(reader, m_nedges, 2 * 2 * sizeof(int));
                m_dict = new Dictionary<Tuple<int, int>, int[]>();
                m_edges = new int[2 * m_nedges];
                for (int i = 0; i < m_nedges; i++)
                {
                    int t1 = BitConverter.ToInt32(bytes, i * 4 * sizeof(int));
                    int t2 = BitConverter.ToInt32(bytes, i * 4 * sizeof(int) + sizeof(int));
                    int i1 = BitConverter.ToInt32(bytes, i * 4 * sizeof(int) + sizeof(int) * 2);
                    int i2 = BitConverter.ToInt32(bytes, i * 4 * sizeof(int) + sizeof(int) * 3);
                    m_dict.Add(new Tuple<int, int>(t1, t2), new int[] { i1, i2 });
                    m_edges[2 * i] = t1;
                    m_edges[2 * i + 1] = t2;
                }
            }

            // Validation runs after every section is read, so a bad file can leave the mesh partly
            // overwritten when the exception is thrown.
            CheckIndices();
        }

    }
}
