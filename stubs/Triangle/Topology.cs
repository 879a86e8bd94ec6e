// Stand-in for Triangle.NET's TriangleNet.Topology (Triangle.NET is not served): the triangles and
// the sub-segments (pieces of constraint segments) of a mesh, as 002 Triangulation.cs and
// TriangleMesh.cs read them.
using TriangleNet.Geometry;

namespace TriangleNet.Topology
{
    /// <summary>A mesh triangle: three vertices, counterclockwise.</summary>
    public class Triangle
    {
        readonly Vertex[] vertices;

        internal Triangle(Vertex v0, Vertex v1, Vertex v2)
        {
            vertices = new[] { v0, v1, v2 };
        }

        public Vertex GetVertex(int index) => vertices[index];

        public int GetVertexID(int index) => vertices[index].ID;
    }

    /// <summary>A mesh edge that is (part of) a constraint segment, with the segment's label.</summary>
    public class SubSegment
    {
        readonly Vertex v0, v1;

        internal SubSegment(Vertex v0, Vertex v1, int label)
        {
            this.v0 = v0;
            this.v1 = v1;
            Label = label;
        }

        public int Label { get; }

        public Vertex GetVertex(int index)
        {
            return index == 0 ? v0 : index == 1 ? v1 : throw new IndexOutOfRangeException();
        }
    }
}
