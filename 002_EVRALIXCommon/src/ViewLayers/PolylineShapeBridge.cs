using System;
using System.Collections.Generic;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Visualization.Layers;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Bakes the project's polylines into strokes of a ShapeSetLayer, in viewer coordinates, as
    /// CursorShapeBridge does for the edit cursors.
    /// </summary>
    public static class PolylineShapeBridge
    {
        /// <summary>Projects one position through the viewer transform (none: unchanged); Z is 0.</summary>
        public static Vector3d ToView(ICoordinateTransformation toViewer, double x, double y)
        {
            var (vx, vy) = Cartography.Transform(toViewer, x, y);
            return new Vector3d(vx, vy, 0.0);
        }

        /// <summary>
        /// One stroke through the polyline's points in its own pen, closed back to the first point
        /// when the polyline is closed. Null points are skipped; fewer than two points add nothing.
        /// </summary>
        public static void Bake(List<ShapeSetLayer.Shape> shapes, Polyline3D poly, Func<double, double, Vector3d> toView)
        {
            if (poly?.Points == null) return;
            var pts = new List<Vector3d>(poly.Points.Count + 1);
            foreach (Point3D p in poly.Points)
            {
                if (p != null) pts.Add(toView(p.X, p.Y));
            }
            if (pts.Count < 2) return;
            if (poly.IsClosed) pts.Add(pts[0]);
            shapes.Add(new ShapeSetLayer.Stroke(pts.ToArray(), MapLayerBridge.ToPenStyle(poly.Style)));
        }

        /// <summary>
        /// A symbol with no style, drawn as two dots at the position: one of the outline colour
        /// and, on top of it, a smaller one of the fill colour (sizes in pixels).
        /// </summary>
        public static void BakeTwoDotMarker(List<ShapeSetLayer.Shape> shapes, SymbolObject symbol, Vector3d at)
        {
            if (shapes == null || symbol == null) return;
            float outline = symbol.Outline?.Width ?? 0f;
            SelectionShapeBridge.BakeMarks(shapes, new[] { at }, symbol.Outline?.Color ?? symbol.FillColor, symbol.Size + 2 * outline);
            SelectionShapeBridge.BakeMarks(shapes, new[] { at }, symbol.FillColor, symbol.Size);
        }
    }
}
