using System;
using System.Collections.Generic;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Draws or bakes a single vector glyph (an arrow) that follows a (vx,vy) vector. A filled arrow
    /// is a closed triangle; an unfilled arrow is a bare two-barb head. <c>Draw</c> pushes the arrow
    /// onto a live <c>IRenderContext</c>; <c>Bake</c> appends the equivalent <c>Fill</c>/<c>Stroke</c>
    /// shapes to a <c>ShapeSetLayer</c> shape list.
    /// </summary>
    public static class VectorGlyphBridge
    {
        /// <summary>
        /// Draw the arrow onto <paramref name="ctx"/>. <paramref name="basePosition"/> sets how far back
        /// along the vector from (<paramref name="x"/>,<paramref name="y"/>) the arrow's base sits.
        /// <para>
        /// <paramref name="fill"/>==<see langword="true"/>: a filled triangle; otherwise an unfilled
        /// head (two barbs).
        /// </para>
        /// <para>
        /// <paramref name="drawLine"/> adds an outline for a filled arrow and the shaft from the base
        /// to the tip for a barbed arrow.
        /// </para>
        /// <para>
        /// <paramref name="toView"/> (optional) transforms each vertex; <paramref name="z"/> is the z
        /// given to every vertex.
        /// </para>
        /// </summary>
        public static unsafe void Draw(IRenderContext ctx, double x, double y, double vx, double vy, double basePosition,
            double headLength, double headWidth, bool fill, bool drawLine, PenStyle pen, ICoordinateTransform2D toView, double z = 0)
        {
            // 5 verts: [0] base, [1] head mid-base (midpoint of the head base), [2] left corner,
            // [3] tip, [4] right corner.
            Span<Vector3d> p = stackalloc Vector3d[5];
            if (!ComputePoints(p, x, y, vx, vy, basePosition, headLength, headWidth, toView, z))
            {
                return;
            }

            if (fill)
            {
                // Filled triangle. drawLine adds a single outline polyline through the whole
                // footprint: base + head mid-base + left corner + tip + right corner + head mid-base.
                Span<Vector3d> tri = stackalloc Vector3d[] { p[2], p[3], p[4] };
                var fillStyle = new FillStyle(pen.Color);
                // The fill takes the pen colour so the fill and outline match. The outline is
                // issued after the fill.
                ctx.FillPolygon(tri, ref fillStyle);
                if (drawLine)
                {
                    // Runs from the base to the mid-base, around the three corners, and back to
                    // the mid-base. This closes the head base without a separate call.
                    Span<Vector3d> full = stackalloc Vector3d[] { p[0], p[1], p[2], p[3], p[4], p[1] };
                    ctx.DrawPolyline(full, ref pen);
                }
            }
            else
            {
                // Bare two-barb head. drawLine adds the shaft from the base to the tip.
                if (drawLine)
                {
                    Span<Vector3d> reference = stackalloc Vector3d[] { p[0], p[3] };
                    ctx.DrawPolyline(reference, ref pen);
                }

                Span<Vector3d> barb = stackalloc Vector3d[] { p[2], p[3], p[4] };
                ctx.DrawPolyline(barb, ref pen);
            }
        }

        /// <summary>
        /// Append the arrow for one seed to <paramref name="shapes"/> — the same vertices
        /// <see cref="Draw"/> would push onto a live context, baked as <c>Fill</c>/<c>Stroke</c> shapes.
        /// </summary>
        public static void Bake(List<ShapeSetLayer.Shape> shapes, double x, double y, double vx, double vy, double basePosition,
            double headLength, double headWidth, bool fill, bool drawLine, PenStyle pen, ICoordinateTransform2D toView, double z = 0)
        {
            Span<Vector3d> p = stackalloc Vector3d[5];
            if (!ComputePoints(p, x, y, vx, vy, basePosition, headLength, headWidth, toView, z))
            {
                return;
            }

            if (fill)
            {
                // Heap arrays are needed here because the shapes outlive this call, and
                // stack-allocated spans cannot be stored in them. The vertex order matches Draw.
                shapes.Add(new ShapeSetLayer.Fill(new Vector3d[] { p[2], p[3], p[4] }, new FillStyle(pen.Color)));
                if (drawLine)
                {
                    shapes.Add(new ShapeSetLayer.Stroke(new Vector3d[] { p[0], p[1], p[2], p[3], p[4], p[1] }, pen, null));
                }
            }
            else
            {
                // Mirrors Draw: the shaft is added before the barbs.
                if (drawLine)
                {
                    shapes.Add(new ShapeSetLayer.Stroke(new Vector3d[] { p[0], p[3] }, pen, null));
                }

                shapes.Add(new ShapeSetLayer.Stroke(new Vector3d[] { p[2], p[3], p[4] }, pen, null));
            }
        }

        /// <summary>
        /// The arrow's five vertices, computed from (<paramref name="x"/>,<paramref name="y"/>) and the
        /// vector (<paramref name="vx"/>,<paramref name="vy"/>). Each vertex is passed through
        /// <paramref name="toView"/> when given and placed at <paramref name="z"/>. Writes
        /// [0] base, [1] head mid-base (midpoint of the head base), [2] left corner, [3] tip, [4] right
        /// corner. Returns <see langword="false"/> for a NaN vector — the caller skips.
        /// </summary>
        public static bool ComputePoints(Span<Vector3d> p, double x, double y, double vx, double vy,
            double basePosition, double headLength, double headWidth, ICoordinateTransform2D toView, double z = 0)
        {
            // NaN in either component skips the arrow. A zero vector still passes and puts all
            // five vertices on (x,y).
            if (double.IsNaN(vx) || double.IsNaN(vy))
            {
                return false;
            }

            // Offset of the head corners, perpendicular to the vector and scaled by the head width.
            var ox = headWidth * vy;
            var oy = headWidth * vx;
            // Lengths scale with the vector. Example: with (x,y)=(10,0), v=(4,0), basePosition
            // 0.5, headLength 0.25 and headWidth 0.1, the base is (8,0), the tip is (12,0) and the
            // mid-base is (11,0). The corners are (11,-0.4) and (11,0.4). A basePosition of 0.5
            // centres the arrow on the point.
            var px = x - basePosition * vx; // base = point − basePosition·vector
            var py = y - basePosition * vy;
            var hx = px + vx;               // tip = base + vector
            var hy = py + vy;
            var bx = hx - headLength * vx;  // head mid-base = tip − headLength·vector
            var by = hy - headLength * vy;

            // Vertices are built in source coordinates and only then transformed, so head
            // proportions follow the source axes. p must hold at least five elements; a shorter
            // span throws on these writes.
            p[0] = ToVec(px, py, z, toView);
            p[1] = ToVec(bx, by, z, toView);
            p[2] = ToVec(bx + ox, by - oy, z, toView);
            p[3] = ToVec(hx, hy, z, toView);
            p[4] = ToVec(bx - ox, by + oy, z, toView);
            return true;
        }

        private static Vector3d ToVec(double x, double y, double z, ICoordinateTransform2D? toView)
        {
            if (toView is not null)
            {
                // Coordinates are replaced through the out parameters. Without toView they pass
                // through unchanged.
                toView.Transform(x, y, out x, out y);
            }

            return new Vector3d(x, y, z);
        }
    }
}
