using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Geometry;
using NUnit.Framework;
using TriangleNet.Geometry;

namespace EVRALIX.Tests.Common
{
    // Triangulation (002 Geometry) builds the Delaunay mesh of a point set and its topology:
    // vertices, triangles by vertex index, and edges with the triangles on each side.
    [TestFixture]
    public class TriangulationTests
    {
        [Test]
        public void SquareWithCentreGivesFourTrianglesAroundTheCentre()
        {
            var points = new List<Vertex>
            {
                new Vertex(0, 0), new Vertex(10, 0), new Vertex(10, 10), new Vertex(0, 10), new Vertex(5, 5)
            };
            var tri = new Triangulation();
            tri.Triangulate(points, 0);

            Assert.That(tri.PointCount, Is.EqualTo(5));
            Assert.That(tri.TriangleCount, Is.EqualTo(4));
            int centre = tri.Vertices.ToList().FindIndex(v => v.X == 5 && v.Y == 5);
            Assert.That(centre, Is.GreaterThanOrEqualTo(0));
            // Each triangle joins the centre to one side of the square, so each has area 25.
            for (int i = 0; i < tri.TriangleCount; i++)
            {
                int[] t = tri.Triangles[i];
                Assert.That(new[] { t[0], t[1], t[2] }, Does.Contain(centre));
                double area = System.Math.Abs(tri.TriangleArea(tri.Vertices[t[0]], tri.Vertices[t[1]], tri.Vertices[t[2]]));
                Assert.That(area, Is.EqualTo(25).Within(1e-9));
            }
            // 4 sides plus 4 spokes; the centre lies in all four triangles.
            Assert.That(tri.EdgeCount, Is.EqualTo(8));
            Assert.That(tri.PointTriangleCount[centre], Is.EqualTo(4));
        }

        // A profile segment across a rhombus whose Delaunay diagonal joins (5,3) and (5,-3) crosses
        // that one edge only, and the section keeps the crossing between its two ends.
        [Test]
        public void ProfileKeepsTheOnlyEdgeCrossingOfASegment()
        {
            var mesh = new TriangleMesh();
            mesh.BuildMesh(new List<object> { new Point3D(0, 0, 1), new Point3D(10, 0, 1), new Point3D(5, 3, 1), new Point3D(5, -3, 1) });
            var line = new Polyline3D();
            line.Add(new Point3D(4, 0));
            line.Add(new Point3D(6, 0));

            var profile = mesh.GetProfile(line, null);

            Assert.That(profile.PointCount, Is.EqualTo(3));
            Assert.That(profile.Points[1].X, Is.EqualTo(5).Within(1e-9));
        }
    }
}
