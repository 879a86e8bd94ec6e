/*
 * Draws a text block centered horizontally within the box that Placement resolves. That box is
 * sized from the bounds recorded by the previous Render. Each Render stores the drawn quad's
 * extent, and MeasureContent returns it. The first draw places text against a zero size, and any
 * size change takes effect on the next render.
 */
using System;
using System.Drawing;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>
/// Text block overlay, centered horizontally within its placed box.
/// Font and style set with <see cref="Style"/>
/// </summary>
public sealed class TextOverlay : Overlay
{
    private string _text = "";
    private TextStyle _style;
    private Vector2d _measuredSize = default;

    public string Text
    {
        get => _text;
        set { if (SetField(ref _text, value)) Invalidate(); }
    }

    public TextStyle Style
    {
        get => _style;
        set { if (SetField(ref _style, value)) Invalidate(); }
    }

   
    public override void Render(IRenderContext ctx, IViewport view)
    {
        // Blank text draws nothing and keeps the last recorded size.
        if (string.IsNullOrWhiteSpace(Text)) return;

        var measured = MeasureContent(view);
        var origin = Placement.Resolve(view, measured);
        // TopCenter alignment anchors the text's middle, so half the width is added: origin.X 100
        // with width 80 gives 140.
        var position = new Vector3d(origin.X + measured.X / 2, origin.Y, 0);

        var quad = ctx.DrawTextPlaced(Text,
            position, Style with { Align = TextAlign.TopCenter });

        // A null quad leaves the previous size in place.
        if (quad is { } q)
        {
            // This takes the axis-aligned bounds of all four quad corners, which holds even when
            // the quad is not axis-aligned.
            var minX = Math.Min(Math.Min(q.P0.X, q.P1.X), Math.Min(q.P2.X, q.P3.X));
            var maxX = Math.Max(Math.Max(q.P0.X, q.P1.X), Math.Max(q.P2.X, q.P3.X));
            var minY = Math.Min(Math.Min(q.P0.Y, q.P1.Y), Math.Min(q.P2.Y, q.P3.Y));
            var maxY = Math.Max(Math.Max(q.P0.Y, q.P1.Y), Math.Max(q.P2.Y, q.P3.Y));
            _measuredSize = new Vector2d(maxX - minX, maxY - minY);
        }
    }

    protected override Vector2d MeasureContent(IViewport view) => _measuredSize;
}
