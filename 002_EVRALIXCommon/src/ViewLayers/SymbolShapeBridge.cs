using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using SymbolStyle = EVRALIX.Common.Geometry.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// A layer's map symbol (<see cref="SymbolStyle"/>) sized in map units, as world geometry: the
    /// outline of <see cref="SymbolGeometry"/> scaled by the radius around (x, y), each point taken
    /// through the layer-to-view transform. Ring shapes are filled in the fill colour and outlined in
    /// the pen, ray shapes are spokes from the centre, the glyph strips an open line.
    /// </summary>
    public static class SymbolShapeBridge
    {
        /// <summary>Appends the symbol's shapes to the caller's list.</summary>
        public static void Bake(List<ShapeSetLayer.Shape> shapes, SymbolStyle style, double x, double y, double radius,
            ICoordinateTransform2D toView, PenStyle outline, Color fill, double z = 0.0)
        {
            if (shapes == null) return;
            shapes.AddRange(Build(style, x, y, radius, toView, outline, fill, z));
        }

        /// <summary>Draws the symbol straight into the render context.</summary>
        public static void Draw(IRenderContext ctx, SymbolStyle style, double x, double y, double radius,
            ICoordinateTransform2D toView, PenStyle outline, Color fill, double z = 0.0)
        {
            if (ctx == null) return;
            foreach (var shape in Build(style, x, y, radius, toView, outline, fill, z))
            {
                if (shape is ShapeSetLayer.Fill f) ctx.FillPolygon(f.Points, f.Style);
                else if (shape is ShapeSetLayer.Stroke s) ctx.DrawPolyline(s.Points, s.Pen);
            }
        }

        /// <summary>The symbol's shapes; none for <see cref="SymbolStyle.None"/>. A transparent fill adds no fill.</summary>
        internal static List<ShapeSetLayer.Shape> Build(SymbolStyle style, double x, double y, double radius,
            ICoordinateTransform2D toView, PenStyle outline, Color fill, double z)
        {
            var shapes = new List<ShapeSetLayer.Shape>();
            SymbolShape shape = style.ToLibrary();
            PointF[] ring = SymbolGeometry.UnitRing(shape);
            if (ring == null || ring.Length == 0) return shapes;

            Vector3d ToView(double ux, double uy)
            {
                double wx = x + ux * radius, wy = y + uy * radius;
                double vx = wx, vy = wy;
                toView?.Transform(wx, wy, out vx, out vy);
                return new Vector3d(vx, vy, z);
            }

            var pts = new Vector3d[ring.Length];
            for (int i = 0; i < ring.Length; i++) pts[i] = ToView(ring[i].X, ring[i].Y);

            switch (SymbolGeometry.FamilyOf(shape))
            {
                case SymbolFamily.Polygon:
                    if (fill.A > 0) shapes.Add(new ShapeSetLayer.Fill(pts, new FillStyle(fill)));
                    shapes.Add(new ShapeSetLayer.Stroke(pts, outline));
                    break;
                case SymbolFamily.Ray:
                    // One spoke from the centre to each end point.
                    Vector3d center = ToView(0.0, 0.0);
                    foreach (var p in pts) shapes.Add(new ShapeSetLayer.Stroke(new[] { center, p }, outline));
                    break;
                default:
                    shapes.Add(new ShapeSetLayer.Stroke(pts, outline));
                    break;
            }
            return shapes;
        }
    }
}
