using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Visualization.Styles.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Bakes selection highlights (marks, outlines, box markers) as ShapeSetLayer shapes, in the
    /// frame a ToScene delegate gives: Flat for the map view, Elevated for the 3D view. The
    /// helpers only append to the caller's list, as CursorShapeBridge does.
    /// </summary>
    public static class SelectionShapeBridge
    {
        /// <summary>Places a native position (x, y, z) in the scene.</summary>
        public delegate Vector3d ToScene(double x, double y, double z);

        /// <summary>Through the transform (none: unchanged), on the Z = 0 plane.</summary>
        public static ToScene Flat(ICoordinateTransformation trans)
        {
            return (x, y, z) =>
            {
                var (vx, vy) = Cartography.Transform(trans, x, y);
                return new Vector3d(vx, vy, 0.0);
            };
        }

        /// <summary>Through the transform (none: unchanged), keeping the point's Z.</summary>
        public static ToScene Elevated(ICoordinateTransformation trans)
        {
            return (x, y, z) =>
            {
                var (vx, vy) = Cartography.Transform(trans, x, y);
                return new Vector3d(vx, vy, z);
            };
        }

        /// <summary>One round mark of sizePx pixels at each point; no points, nothing added.</summary>
        public static void BakeMarks(List<ShapeSetLayer.Shape> shapes, IEnumerable<Vector3d> points, Color color, float sizePx)
        {
            if (shapes == null || points == null) return;
            var pts = new List<Vector3d>(points);
            if (pts.Count == 0) return;
            shapes.Add(new ShapeSetLayer.Marks(pts.ToArray(), new SymbolStyle(color, sizePx, SymbolShape.Circle)));
        }

        /// <summary>
        /// The polyline's outline in pen (closed back to the first point when the polyline is
        /// closed), then, when markSizePx is above 0, a mark of markColor on each vertex.
        /// </summary>
        public static void BakeOutline(List<ShapeSetLayer.Shape> shapes, Polyline3D line, ToScene toScene,
            PenStyle pen, Color markColor, float markSizePx)
        {
            if (shapes == null || line?.Points == null || toScene == null) return;
            var pts = new List<Vector3d>(line.Points.Count + 1);
            foreach (Point3D p in line.Points)
            {
                if (p != null) pts.Add(toScene(p.X, p.Y, p.Z));
            }
            if (pts.Count >= 2)
            {
                var stroke = new List<Vector3d>(pts);
                if (line.IsClosed) stroke.Add(pts[0]);
                shapes.Add(new ShapeSetLayer.Stroke(stroke.ToArray(), pen));
            }
            if (markSizePx > 0f) BakeMarks(shapes, pts, markColor, markSizePx);
        }

        /// <summary>
        /// A square of half-size halfSize (map units) around (x, y): filled in fill, outlined in pen.
        /// </summary>
        public static void BakeBoxMarker(List<ShapeSetLayer.Shape> shapes, double x, double y, double halfSize,
            ToScene toScene, Color fill, PenStyle outline)
        {
            if (shapes == null || toScene == null) return;
            Vector3d[] box =
            {
                toScene(x - halfSize, y - halfSize, 0.0), toScene(x + halfSize, y - halfSize, 0.0),
                toScene(x + halfSize, y + halfSize, 0.0), toScene(x - halfSize, y + halfSize, 0.0),
            };
            shapes.Add(new ShapeSetLayer.Fill(box, new FillStyle(fill)));
            shapes.Add(new ShapeSetLayer.Stroke(new[] { box[0], box[1], box[2], box[3], box[0] }, outline));
        }
    }
}
