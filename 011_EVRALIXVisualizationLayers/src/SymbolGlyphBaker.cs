/*
 * Turns one symbol at a point into flat fill and stroke shapes in view space, either appending
 * them to a caller's list or drawing them at once. Bake moves the centre and a point one radius
 * along +x into view, asks SymbolGeometry for outline points sized by that view distance, can
 * stretch them, then emits shapes by symbol family. Draw bakes into a fresh list and replays each
 * Fill through FillPolygon and each Stroke through DrawPolyline, in list order.
 */
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers;

/// <summary>Tessellates a <see cref="Geometry.SymbolGeometry"/> shape as flat (constant world z) <see cref="ShapeSetLayer.Shape"/>s, view-transformed.</summary>
public static class SymbolGlyphBaker
{
    public enum PolygonFill
    {
        /// <summary>Center fan — right for one CONVEX polygon (a cell outline / contour).</summary>
        CenterFan,
        /// <summary>Single planar x,y face — right for one possibly-CONCAVE polygon (a glyph), which a center fan corrupts.</summary>
        SingleFace
    }

    public static void Bake(List<ShapeSetLayer.Shape> shapes, SymbolShape shape, double x, double y, double z,
        double radius, ICoordinateTransform2D? toView, PenStyle? pen, Color? fill, PolygonFill fillMode, bool includeStrips = true,
        double stretchX = 1.0, double stretchY = 1.0)
    {
        // The glyph size is the view-space x offset between the centre and a point one radius to
        // its right, so it follows the transform's horizontal scale; with no transform it is the
        // radius itself.
        var ax = x; var ay = y; var bx = x + radius; var by = y;
        toView?.Transform(ax, ay, out ax, out ay);
        toView?.Transform(bx, by, out bx, out by);
        var pts = SymbolGeometry.Shape(shape, (float)ax, (float)ay, (float)(bx - ax));
        // Too few points leaves the caller's list unchanged.
        if (pts == null || pts.Length < 2)
        {
            return;
        }

        // Stretch the view-space glyph about its centre, independently per axis.
        if (stretchX != 1.0 || stretchY != 1.0)
        {
            for (var i = 0; i < pts.Length; i++)
            {
                // Example: with ax = 10, a point at x = 14 and stretchX = 2, the new x is 10 + 4 *
                // 2 = 18.
                pts[i] = new PointF((float)(ax + ((pts[i].X - ax) * stretchX)), (float)(ay + ((pts[i].Y - ay) * stretchY)));
            }
        }

        var center = new Vector3d(ax, ay, z);
        switch (SymbolGeometry.FamilyOf(shape))
        {
            case SymbolFamily.Polygon:
                var poly = ToVectors(pts, z);
                if (fill.HasValue)
                {
                    var style = new FillStyle(fill.Value);
                    if (fillMode == PolygonFill.CenterFan)
                    {
                        // Each consecutive pair of outline points forms a triangle with the
                        // centre, so n points give n - 1 triangles; the last-to-first edge is
                        // covered only if the outline repeats its first point.
                        for (var i = 0; i + 1 < poly.Length; i++)
                        {
                            shapes.Add(new ShapeSetLayer.Fill(new[] { center, poly[i], poly[i + 1] }, style));
                        }
                    }
                    else
                    {
                        shapes.Add(new ShapeSetLayer.Fill(poly, style));
                    }
                }

                // The outline is added after the fill, so Draw paints it on top.
                if (pen.HasValue)
                {
                    shapes.Add(new ShapeSetLayer.Stroke(poly, pen.Value));
                }
                break;

            case SymbolFamily.Ray:
                if (pen.HasValue)
                {
                    // Each point becomes a separate spoke from the centre.
                    foreach (var p in pts)
                    {
                        shapes.Add(new ShapeSetLayer.Stroke(new[] { center, new Vector3d(p.X, p.Y, z) }, pen.Value));
                    }
                }
                break;

            case SymbolFamily.Strip:
                // With includeStrips false, strip-family symbols add nothing.
                if (includeStrips && pen.HasValue)
                {
                    shapes.Add(new ShapeSetLayer.Stroke(ToVectors(pts, z), pen.Value));
                }
                break;
        }
    }

    public static void Draw(IRenderContext ctx, SymbolShape shape, double x, double y, double z,
        double radius, ICoordinateTransform2D? toView, PenStyle? pen, Color? fill, PolygonFill fillMode, bool includeStrips = true)
    {
        var shapes = new List<ShapeSetLayer.Shape>();
        // No stretch factors are passed here, so Draw always uses the unstretched glyph.
        Bake(shapes, shape, x, y, z, radius, toView, pen, fill, fillMode, includeStrips);
        foreach (var s in shapes)
        {
            switch (s)
            {
                case ShapeSetLayer.Fill fill2:
                    ctx.FillPolygon(fill2.Points, fill2.Style);
                    break;
                case ShapeSetLayer.Stroke stroke:
                    ctx.DrawPolyline(stroke.Points, stroke.Pen);
                    break;
            }
        }
    }

    private static Vector3d[] ToVectors(PointF[] points, double z)
    {
        var v = new Vector3d[points.Length];
        for (var i = 0; i < points.Length; i++)
        {
            v[i] = new Vector3d(points[i].X, points[i].Y, z);
        }

        return v;
    }
}
