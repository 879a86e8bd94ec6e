/*
 * Draws point markers and text labels straight into the render context on each frame, with no
 * baked shape set. SetMarkers and SetLabels each replace their whole list and invalidate the
 * layer. The layer-wide settings invalidate only when SetField reports a change. Render walks the
 * markers in list order and groups neighbouring plain markers into batches for Flush. Flush sends
 * a batch as native points for circles, or as one glyph per point for other shapes. Image markers
 * are drawn one by one in their place in that order, and labels are drawn last, over the markers,
 * only while Labeled is true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

public sealed class MarkerLayer : MapLayer
{
    private readonly List<Marker> _markers = new();
    private readonly List<Label> _labels = new();

    /// <summary>
    /// Default size in pixels for any marker whose own SizePx is null, for plain and image markers
    /// alike.
    /// </summary>
    private float _sizePx = 3f;
    private SymbolShape _shape = SymbolShape.Circle;
    private float _outlineWidthPx = 1f;
    private bool _showMarkers = true;
    private bool _labeled = true;

    public float SizePx
    {
        get => _sizePx;
        set { if (SetField(ref _sizePx, value)) Invalidate(); }
    }

    public SymbolShape Shape
    {
        get => _shape;
        set { if (SetField(ref _shape, value)) Invalidate(); }
    }

    /// <summary>
    /// Outline width for outline-only glyphs (<see cref="SymbolShape.Cross"/>,
    /// <see cref="SymbolShape.Star"/>, or any shape rendered via the glyph fallback).
    /// </summary>
    public float OutlineWidthPx
    {
        get => _outlineWidthPx;
        set { if (SetField(ref _outlineWidthPx, value)) Invalidate(); }
    }

    public bool ShowMarkers
    {
        get => _showMarkers;
        set { if (SetField(ref _showMarkers, value)) Invalidate(); }
    }

    public bool Labeled
    {
        get => _labeled;
        set { if (SetField(ref _labeled, value)) Invalidate(); }
    }

    public IReadOnlyList<Marker> Markers => _markers;
    public IReadOnlyList<Label> Labels => _labels;

    public void SetMarkers(IEnumerable<Marker> markers)
    {
        _markers.Clear();
        _markers.AddRange(markers);
        Invalidate();
    }

    public void SetLabels(IEnumerable<Label> labels)
    {
        _labels.Clear();
        _labels.AddRange(labels);
        Invalidate();
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        if (ShowMarkers && _markers.Count > 0)
        {
            // Consecutive markers sharing a colour and size go out as one batch
            var batch = new List<OpenTK.Mathematics.Vector3d>();
            var batchColor = default(Color);
            var batchSize = 0f;

            foreach (var m in _markers)
            {
                if (m.Image is not null)
                {
                    // The pending batch is flushed before the image is drawn, so drawing order
                    // follows list order. Clearing the batch keeps those points from being drawn a
                    // second time.
                    Flush(ctx, view, batch, batchColor, batchSize);
                    batch.Clear();
                    DrawImageMarker(ctx, view, in m);
                    continue;
                }

                // The effective size is compared, so a null SizePx and an explicit value equal to
                // the layer's SizePx fall into the same batch.
                var size = m.SizePx ?? SizePx;
                // A batch breaks only when colour or size changes. Red 3, red 3, blue 3 gives two
                // draws: two red points, then one blue point.
                if (batch.Count > 0 && (m.Color != batchColor || size != batchSize))
                {
                    Flush(ctx, view, batch, batchColor, batchSize);
                    batch.Clear();
                }
                batchColor = m.Color;
                batchSize = size;
                batch.Add(m.Position);
            }
            // Sends the last batch. Flush returns early when the batch is empty.
            Flush(ctx, view, batch, batchColor, batchSize);
        }

        if (!Labeled) return;
        foreach (var l in _labels)
        {
            // DrawText takes the style by ref, so a local copy is passed and the stored label is
            // left as it is.
            var lTextOnlyStyle = l.Style;
            ctx.DrawText(l.Text, l.Anchor, ref lTextOnlyStyle);
        }
    }

    private void Flush(IRenderContext ctx, IViewport view, List<OpenTK.Mathematics.Vector3d> batch, Color color, float sizePx)
    {
        if (batch.Count == 0) return;

        // Only circles use the native point path. Every other shape goes through the glyph
        // fallback.
        if (Shape is SymbolShape.Circle)
        {
            // Native point or circle sprite.
            var symbolStyle = new SymbolStyle(color, sizePx, Shape);
            ctx.DrawPoints(batch.ToArray(), ref symbolStyle);
        }
        else
        {
            DrawOutlineGlyphs(ctx, view, batch, color, sizePx);
        }
    }

    /// <summary>
    /// Fallback for the remaining shapes: each point is drawn as a center-fan glyph, filled with
    /// the marker colour and outlined with <see cref="OutlineWidthPx"/>.
    /// </summary>
    private void DrawOutlineGlyphs(IRenderContext ctx, IViewport view, List<OpenTK.Mathematics.Vector3d> batch, Color color, float sizePx)
    {
        // With no view, one world unit per pixel is assumed.
        double wpp = view is { WorldPerPixel: var w } ? w : 1.0;
        // The radius is half the pixel size in world units. For example, 3 px at 0.5 world per
        // pixel gives 0.75.
        double radius = 0.5 * sizePx * wpp;
        if (radius <= 0) return;

        var stroke = new PenStyle(color, OutlineWidthPx);

        foreach (var p in batch)
        {
            // A null transform is passed, so positions are used as they are.
            SymbolGlyphBaker.Draw(ctx, Shape, p.X, p.Y, p.Z, radius, null, stroke, color, SymbolGlyphBaker.PolygonFill.CenterFan);
        }
    }

    private void DrawImageMarker(IRenderContext ctx, IViewport view, in Marker marker)
    {
        var image = marker.Image!;
        var sizePx = marker.SizePx ?? SizePx;
        double wpp = view is { WorldPerPixel: var w } ? w : 1.0;
        double biggest = Math.Max(image.Width, image.Height);
        // This guard prevents a division by zero and rules out empty or inverted bounds.
        if (sizePx <= 0 || wpp <= 0 || biggest <= 0) return;

        // The longest image side is scaled to span sizePx screen pixels. A 200x100 image at 20 px
        // and 2 world per pixel gives 0.2 per image pixel, so the bounds are 40 by 20 and start at
        // the marker position.
        double worldPerImagePixel = sizePx * wpp / biggest;
        var bounds = new Bounds2d(marker.Position.X, marker.Position.Y, marker.Position.X + image.Width * worldPerImagePixel, marker.Position.Y + image.Height * worldPerImagePixel);
        ctx.DrawImage(image, ref bounds);
    }

    public readonly record struct Marker(OpenTK.Mathematics.Vector3d Position, Color Color, float? SizePx = null, ImageBuffer? Image = null);
    public readonly record struct Label(OpenTK.Mathematics.Vector3d Anchor, string Text, TextStyle Style);
}
