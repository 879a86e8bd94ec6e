// Stand-in for Triangle.NET's TriangleNet.Geometry (Triangle.NET is not served). Only the members
// that 002 Geometry/Triangulation.cs, TriangleMesh.cs, VertList.cs, SplineCollection.cs and
// ViewLayers/SplineLayer.cs call: vertices, segments and the polygon (points plus segments) that
// is triangulated; the triangulation itself is in Mesh.cs.
using TriangleNet.Meshing;

namespace TriangleNet.Geometry
{
    /// <summary>A point of a triangulation: coordinates, an id and an integer label.</summary>
    public class Vertex
    {
        public Vertex()
        {
        }

        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vertex(double x, double y, int label) : this(x, y)
        {
            Label = label;
        }

        public Vertex(double x, double y, double z) : this(x, y)
        {
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int ID { get; set; }
        public int Label { get; set; }
    }

    /// <summary>A constraint between two vertices, with an integer label.</summary>
    public class Segment
    {
        readonly Vertex v0, v1;

        public Segment(Vertex v0, Vertex v1, int label = 0)
        {
            this.v0 = v0;
            this.v1 = v1;
            Label = label;
        }

        public int Label { get; set; }

        public Vertex GetVertex(int index)
        {
            return index == 0 ? v0 : index == 1 ? v1 : throw new IndexOutOfRangeException();
        }
    }

    /// <summary>Points and constraint segments to triangulate.</summary>
    public class Polygon
    {
        public Polygon()
        {
            Points = new List<Vertex>();
        }

        public Polygon(int capacity)
        {
            Points = new List<Vertex>(capacity);
        }

        public List<Vertex> Points { get; }
        public List<Segment> Segments { get; } = new List<Segment>();

        /// <summary>Number of points.</summary>
        public int Count => Points.Count;

        public void Add(Vertex vertex)
        {
            Points.Add(vertex);
        }

        /// <summary>Adds a segment; with insert, its end points are added to the points too.</summary>
        public void Add(Segment segment, bool insert)
        {
            Segments.Add(segment);
            if (insert)
            {
                Points.Add(segment.GetVertex(0));
                Points.Add(segment.GetVertex(1));
            }
        }

        /// <summary>
        /// The Delaunay triangulation of the points in which every segment is made of mesh edges.
        /// With segments, the triangles outside the region they enclose are removed; without, the
        /// convex hull is covered.
        /// </summary>
        public IMesh Triangulate(ConstraintOptions options, QualityOptions quality)
        {
            return Mesh.Build(this);
        }
    }
}

namespace TriangleNet.Meshing
{
    /// <summary>Constraint options (the callers use the defaults only).</summary>
    public class ConstraintOptions
    {
    }

    /// <summary>Quality options (the callers use the defaults only).</summary>
    public class QualityOptions
    {
    }
}
