using System;
using System.Drawing;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Layers.Overlays;

/// <summary>
/// A <see cref="TextOverlay"/> variant that:
///   • anchors by its left edge instead of centered-x; its
///     <see cref="Overlay.Placement"/> corners map directly to the text's bounding box;
///   • records the last measured rect (<see cref="MeasuredSize"/>) so callers can
///     size background fills or interactive frames without re-measuring.
/// </summary>
public sealed class TextBoxOverlay : Overlay
{
    private string _text = "";
    private TextStyle _style =  new(Color.Black);

    public string Text
    {
        get => _text;
        // Null is stored as an empty string, so Text is never null.
        set { if (SetField(ref _text, value ?? "")) Invalidate(); }
    }

    public TextStyle Style
    {
        get => _style;
        set { if (SetField(ref _style, value)) Invalidate(); }
    }

    /// <summary>
    /// Bounding box of the most recent draw. Updated every <see cref="Render"/>.
    /// Zero when the overlay has not yet been rendered or has empty text.
    /// </summary>
    public Vector2d MeasuredSize { get; private set; }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        if (string.IsNullOrWhiteSpace(Text))
        {
            // Blank text resets the size, so placement reserves no space for earlier text.
            MeasuredSize = default;
            return;
        }

        // Resolves with the size from the previous draw, which is zero on the first draw. The
        // measured size is fed back below.
        var origin = Placement.Resolve(view, MeasuredSize);        // top-left
        var quad = ctx.DrawTextPlaced(Text,
            new Vector3d(origin.X, origin.Y, 0), Style with { Align = TextAlign.TopLeft });
        // With no quad returned, the previous size is kept.
        if (quad is { } q)
        {
            // Axis-aligned bounds of the four corners, so a rotated quad still yields a box.
            var minX = Math.Min(Math.Min(q.P0.X, q.P1.X), Math.Min(q.P2.X, q.P3.X));
            var maxX = Math.Max(Math.Max(q.P0.X, q.P1.X), Math.Max(q.P2.X, q.P3.X));
            var minY = Math.Min(Math.Min(q.P0.Y, q.P1.Y), Math.Min(q.P2.Y, q.P3.Y));
            var maxY = Math.Max(Math.Max(q.P0.Y, q.P1.Y), Math.Max(q.P2.Y, q.P3.Y));
            var size = new Vector2d(maxX - minX, maxY - minY);
            // Invalidates only on a change, so the next draw re-places with the new size, and the
            // loop stops once the size settles.
            if (size != MeasuredSize)
            {
                MeasuredSize = size;
                Invalidate();
            }
        }
    }

    protected override Vector2d MeasureContent(IViewport view) => MeasuredSize;
}
