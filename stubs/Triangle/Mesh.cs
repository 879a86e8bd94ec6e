// Stand-in for Triangle.NET's TriangleNet.Mesh (Triangle.NET is not served): the triangulation of
// a Polygon, handed on to NetTopologySuite's Delaunay builders. Points alone give the Delaunay
// triangulation of their convex hull. Segments are noded where they cross and passed to the
// conforming Delaunay builder as constraints; the points it adds on them are appended to the
// vertices, and the triangles reachable from the hull without crossing a segment are removed.
using NetTopologySuite.Algorithm;
using NetTopologySuite.Geometries;
using NetTopologySuite.Noding;
using NetTopologySuite.Triangulate;
using TriangleNet.Geometry;
using TriangleNet.Topology;
using Polygon = TriangleNet.Geometry.Polygon;
using Segment = TriangleNet.Geometry.Segment;
using Triangle = TriangleNet.Topology.Triangle;

namespace TriangleNet
{
    /// <summary>A triangle mesh.</summary>
    public interface IMesh
    {
        ICollection<Vertex> Vertices { get; }
        ICollection<Triangle> Triangles { get; }
        IEnumerable<SubSegment> Segments { get; }
    }

    /// <summary>
    /// The mesh of a Polygon. Vertices are the polygon's points in their order, then the points
    /// added on segments; each vertex's ID is its index.
    /// </summary>
    public class Mesh : IMesh
    {
        readonly List<Vertex> vertices = new List<Vertex>();
        readonly List<Triangle> triangles = new List<Triangle>();
        readonly List<SubSegment> segments = new List<SubSegment>();

        Mesh()
        {
        }

        public ICollection<Vertex> Vertices => vertices;
        public ICollection<Triangle> Triangles => triangles;
        public IEnumerable<SubSegment> Segments => segments;

        /// <summary>A constraint piece after noding: end coordinates, label, the vertices on it.</summary>
        class Piece
        {
            public Coordinate A, B;
            public Segment Segment;
            public List<int> On = new List<int>();
        }

        internal static Mesh Build(Polygon polygon)
        {
            var mesh = new Mesh();
            var index = new Dictionary<Coordinate, int>();
            foreach (var v in polygon.Points)
            {
                var c = new Coordinate(v.X, v.Y);
                if (!index.ContainsKey(c))
                    index.Add(c, mesh.vertices.Count);
                mesh.vertices.Add(v);
            }

            // constraint segments, cut where they cross
            var strings = new List<ISegmentString>();
            foreach (var s in polygon.Segments)
            {
                var a = new Coordinate(s.GetVertex(0).X, s.GetVertex(0).Y);
                var b = new Coordinate(s.GetVertex(1).X, s.GetVertex(1).Y);
                if (!a.Equals2D(b))
                    strings.Add(new NodedSegmentString(new[] { a, b }, s));
            }
            var pieces = new List<Piece>();
            if (strings.Count > 0)
            {
                var noder = new MCIndexNoder(new IntersectionAdder(new RobustLineIntersector()));
                noder.ComputeNodes(strings);
                var seen = new HashSet<(Coordinate, Coordinate)>();
                foreach (var piece in noder.GetNodedSubstrings())
                {
                    var cs = piece.Coordinates;
                    for (int i = 0; i + 1 < cs.Length; i++)
                    {
                        if (cs[i].Equals2D(cs[i + 1]))
                            continue;
                        var key = cs[i].CompareTo(cs[i + 1]) < 0 ? (cs[i], cs[i + 1]) : (cs[i + 1], cs[i]);
                        if (seen.Add(key))
                            pieces.Add(new Piece { A = cs[i].Copy(), B = cs[i + 1].Copy(), Segment = (Segment)piece.Context });
                    }
                }
                foreach (var p in pieces)
                {
                    p.On.Add(mesh.VertexAt(p.A, pieces, index));
                    p.On.Add(mesh.VertexAt(p.B, pieces, index));
                }
            }

            var factory = new GeometryFactory();
            var sites = factory.CreateMultiPointFromCoords(index.Keys.ToArray());
            IList<Coordinate[]> found;
            if (pieces.Count == 0)
            {
                var builder = new DelaunayTriangulationBuilder();
                builder.SetSites(sites);
                found = builder.GetSubdivision().GetTriangleCoordinates(false);
            }
            else
            {
                var builder = new ConformingDelaunayTriangulationBuilder();
                builder.SetSites(sites);
                builder.Constraints = factory.CreateMultiLineString(pieces.Select(p => factory.CreateLineString(new[] { p.A, p.B })).ToArray());
                found = builder.GetSubdivision().GetTriangleCoordinates(false);
            }

            var tris = new List<int[]>();
            foreach (var t in found)
            {
                int a = mesh.VertexAt(t[0], pieces, index), b = mesh.VertexAt(t[1], pieces, index), c = mesh.VertexAt(t[2], pieces, index);
                if (a == b || b == c || a == c)
                    continue;
                tris.Add(NetTopologySuite.Algorithm.Orientation.Index(t[0], t[1], t[2]) == OrientationIndex.Clockwise ? new[] { a, c, b } : new[] { a, b, c });
            }

            // sub-segments: consecutive vertices along each piece
            var constrained = new HashSet<(int, int)>();
            foreach (var p in pieces)
            {
                var on = p.On.Distinct().OrderBy(i => Along(p, mesh.vertices[i])).ToList();
                for (int i = 0; i + 1 < on.Count; i++)
                {
                    mesh.segments.Add(new SubSegment(mesh.vertices[on[i]], mesh.vertices[on[i + 1]], p.Segment.Label));
                    constrained.Add(Key(on[i], on[i + 1]));
                }
            }

            // with segments, remove what lies outside them: spread from the hull, stopped by segments
            var removed = new bool[tris.Count];
            if (pieces.Count > 0)
            {
                var edgeTriangles = new Dictionary<(int, int), List<int>>();
                for (int t = 0; t < tris.Count; t++)
                    for (int j = 0; j < 3; j++)
                    {
                        var key = Key(tris[t][j], tris[t][(j + 1) % 3]);
                        if (!edgeTriangles.TryGetValue(key, out var list))
                            edgeTriangles[key] = list = new List<int>();
                        list.Add(t);
                    }
                var todo = new Stack<int>();
                foreach (var kvp in edgeTriangles)
                    if (kvp.Value.Count == 1 && !constrained.Contains(kvp.Key) && !removed[kvp.Value[0]])
                    {
                        removed[kvp.Value[0]] = true;
                        todo.Push(kvp.Value[0]);
                    }
                while (todo.Count > 0)
                {
                    int t = todo.Pop();
                    for (int j = 0; j < 3; j++)
                    {
                        var key = Key(tris[t][j], tris[t][(j + 1) % 3]);
                        if (constrained.Contains(key))
                            continue;
                        foreach (int next in edgeTriangles[key])
                            if (!removed[next])
                            {
                                removed[next] = true;
                                todo.Push(next);
                            }
                    }
                }
            }

            for (int i = 0; i < mesh.vertices.Count; i++)
                mesh.vertices[i].ID = i;
            for (int t = 0; t < tris.Count; t++)
                if (!removed[t])
                    mesh.triangles.Add(new Triangle(mesh.vertices[tris[t][0]], mesh.vertices[tris[t][1]], mesh.vertices[tris[t][2]]));
            return mesh;
        }

        /// <summary>
        /// The index of the vertex at c; a point the noder or the builder added becomes a new
        /// vertex on the piece nearest to it, with its segment's label and Z taken along it.
        /// </summary>
        int VertexAt(Coordinate c, List<Piece> pieces, Dictionary<Coordinate, int> index)
        {
            var key = new Coordinate(c.X, c.Y);
            if (index.TryGetValue(key, out int found))
                return found;
            Piece nearest = null;
            double best = double.MaxValue;
            foreach (var p in pieces)
            {
                double d = DistanceComputer.PointToSegment(key, p.A, p.B);
                if (d < best)
                {
                    best = d;
                    nearest = p;
                }
            }
            var v = new Vertex(c.X, c.Y);
            int id = vertices.Count;
            if (nearest != null)
            {
                var a = nearest.Segment.GetVertex(0);
                var b = nearest.Segment.GetVertex(1);
                double dx = b.X - a.X, dy = b.Y - a.Y;
                double t = ((v.X - a.X) * dx + (v.Y - a.Y) * dy) / (dx * dx + dy * dy);
                v.Label = nearest.Segment.Label;
                v.Z = a.Z + (b.Z - a.Z) * t;
                nearest.On.Add(id);
            }
            vertices.Add(v);
            index.Add(key, id);
            return id;
        }

        /// <summary>Where v sits along the piece: 0 at A, 1 at B.</summary>
        static double Along(Piece p, Vertex v)
        {
            double dx = p.B.X - p.A.X, dy = p.B.Y - p.A.Y;
            return ((v.X - p.A.X) * dx + (v.Y - p.A.Y) * dy) / (dx * dx + dy * dy);
        }

        static (int, int) Key(int a, int b) => a < b ? (a, b) : (b, a);
    }
}
