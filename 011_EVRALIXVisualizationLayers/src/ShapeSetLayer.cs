/*
 * Keeps a replaceable list of shape records and draws them in list order whenever Render runs.
 * Each shape is matched by its record type and sent to the matching draw call on the render
 * context. Shapes with too few points or empty text draw nothing. A Label can carry a callback
 * that receives the result of placing its text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Visualization.Layers;

public sealed class ShapeSetLayer : MapLayer
{
    private readonly List<Shape> _shapes = new();
    public IReadOnlyList<Shape> Shapes => _shapes;

    /// <summary>
    /// The list is cleared first, so this call replaces the shapes rather than adding to them.
    /// </summary>
    public void SetShapes(IEnumerable<Shape> shapes)
    {
        _shapes.Clear(); 
        _shapes.AddRange(shapes); 
        Invalidate();
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        foreach (var s in _shapes)
        {
            switch (s)
            {
                // A line needs at least two points; a null or one-point stroke falls through the
                // switch and draws nothing.
                case Stroke st when st.Points is { Length: >= 2 }:
                    var vc = st.VertexColors;
                    if (vc is not null) ctx.DrawPolyline(st.Points, vc, st.Pen);
                    else ctx.DrawPolyline(st.Points, st.Pen);
                    break;

                case Marks mk when mk.Points is { Length: > 0 }:
                    var mkc = mk.VertexColors;
                    if (mkc is not null) ctx.DrawPoints(mk.Points, mkc, mk.Style);
                    else ctx.DrawPoints(mk.Points, mk.Style);
                    break;

                case Sprites spr when spr.Points is { Length: > 0 }:
                    ctx.DrawPointSprites(spr.Points, spr.Colors, spr.SizePx);
                    break;

                // A polygon needs three vertices, so a two-point Fill is skipped.
                case Fill fillShp when fillShp.Points is { Length: >= 3 }:
                    ctx.FillPolygon(fillShp.Points, fillShp.Style);
                    break;

                case Label lbl when !string.IsNullOrEmpty(lbl.Text):
                    // With a callback, the drawing call that returns a placement is used, and its
                    // result, which may be null, goes to the callback.
                    if (lbl.Placed is { } cb) cb(ctx.DrawTextPlaced(lbl.Text, lbl.Anchor, lbl.Style));
                    else ctx.DrawText(lbl.Text, lbl.Anchor, lbl.Style);
                    break;
            }
        }
    }

    public abstract record Shape;

    public sealed record Stroke(
        Vector3d[] Points,
        PenStyle Pen,
        Color[]? VertexColors = null) : Shape;

    public sealed record Marks(
        Vector3d[] Points,
        SymbolStyle Style,
        Color[]? VertexColors = null) : Shape;

    public sealed record Sprites(
        Vector3d[] Points,
        Color[] Colors,
        float SizePx) : Shape;

    public sealed record Fill(
        Vector3d[] Points,
        FillStyle Style) : Shape;

    public sealed record Label(
        Vector3d Anchor,
        string Text,
        TextStyle Style,
        Action<TextQuad?>? Placed = null) : Shape;

}
