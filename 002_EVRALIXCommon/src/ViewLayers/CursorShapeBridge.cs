using System;
using System.Collections.Generic;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Builds the cursor's painted feedback as <c>ShapeSetLayer.Shape</c>
    /// strokes for the overlay pipeline.
    /// </summary>
    /// <remarks>
    /// Each helper transforms the native-world anchors to viewer coordinates
    /// and appends the resulting stroke to the caller's list; the helpers
    /// never deposit into a layer themselves.
    /// </remarks>
    public static class CursorShapeBridge
    {
        /// <summary>Straight segment between two anchors.</summary>
        public static void BakeSegment(List<ShapeSetLayer.Shape> shapes,
			Point3D pt1, Point3D pt2, ICoordinateTransformation trans, PenStyle pen) {
            // A null anchor adds nothing and leaves the list unchanged.
            if (pt1 == null || pt2 == null) return;
            Vector3d a = ToView(trans, pt1);
            Vector3d b = ToView(trans, pt2);
            shapes.Add(new ShapeSetLayer.Stroke(new[] { a, b }, pen));
        }

        /// <summary>Open polyline through the logical anchors.</summary>
        public static void BakePath(List<ShapeSetLayer.Shape> shapes,
			IReadOnlyList<Point3D> points, ICoordinateTransformation trans, PenStyle pen) {
            // No stroke is added when fewer than two anchors, or fewer than two non-null ones,
            // remain.
            if (points == null || points.Count < 2) return;
            var pts = new List<Vector3d>(points.Count);
            foreach (var p in points) {
                if (p != null) pts.Add(ToView(trans, p));
            }
            if (pts.Count < 2) return;
            shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), pen));
        }

        /// <summary>Rectangle outline through two opposite anchors.</summary>
        public static void BakeFrame(List<ShapeSetLayer.Shape> shapes,
			Point3D pt1, Point3D pt2, ICoordinateTransformation trans, PenStyle pen) {
            if (pt1 == null || pt2 == null) return;
            Vector3d a = ToView(trans, pt1);
            Vector3d b = ToView(trans, pt2);
            // The frame is built after transforming, so it stays axis-aligned in viewer space. The
            // points run a, (b.X,a.Y), b, (a.X,b.Y) and back to a.
            shapes.Add(new ShapeSetLayer.Stroke(new[] {
                new Vector3d(a.X, a.Y, 0), new Vector3d(b.X, a.Y, 0),
                new Vector3d(b.X, b.Y, 0), new Vector3d(a.X, b.Y, 0),
                new Vector3d(a.X, a.Y, 0),
            }, pen));
        }

        /// <summary>Outline from the anchor through the tracked vertices and
        /// back to the anchor.</summary>
        public static void BakeOutline(List<ShapeSetLayer.Shape> shapes,
			Polyline3D pline, Point3D point, ICoordinateTransformation trans, PenStyle pen) {
            // Null vertices are skipped. An empty polyline still yields a two-point stroke from
            // the anchor back to itself.
            if (pline?.Points == null || point == null) return;
            var pts = new List<Vector3d>(pline.Points.Count + 2);
            pts.Add(ToView(trans, point));
            foreach (var p in pline.Points) {
                if (p != null) pts.Add(ToView(trans, p));
            }
            pts.Add(ToView(trans, point));
            shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), pen));
        }

        /// <summary>Circle outline centered on one anchor with the radius given by
        /// the distance to a second anchor.</summary>
        public static void BakeCircle(List<ShapeSetLayer.Shape> shapes,
			Point3D center, Point3D edge, ICoordinateTransformation trans, PenStyle pen, int segments = 36) {
            if (center == null || edge == null || segments < 3) return;
            Vector3d c = ToView(trans, center);
            Vector3d e = ToView(trans, edge);
            double dx = e.X - c.X, dy = e.Y - c.Y;
            // The radius is measured after transforming, so the circle is round in viewer space
            // even where the projection stretches distances.
            double r = Math.Sqrt(dx * dx + dy * dy);
            double step = Math.PI * 2 / segments;
            // With the default 36 segments, the steps are 10° and there are 37 points. The last
            // point, at 2π, closes the ring.
            var pts = new Vector3d[segments + 1];
            for (int i = 0; i <= segments; ++i) {
                pts[i] = new Vector3d(c.X + r * Math.Cos(step * i),
                                      c.Y + r * Math.Sin(step * i), 0);
            }
            shapes.Add(new ShapeSetLayer.Stroke(pts, pen));
        }

        private static Vector3d ToView(ICoordinateTransformation trans, Point3D pt) {
            // Z is dropped, so every stroke lies in the Z = 0 plane.
            var (x, y) = Cartography.Transform(trans, pt.X, pt.Y);
            return new Vector3d(x, y, 0.0);
        }
    }
}
