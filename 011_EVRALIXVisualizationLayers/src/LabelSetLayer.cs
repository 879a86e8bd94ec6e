using System;
using System.Collections.Generic;
using System.Drawing;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// A label overlay.
///
/// <para>
/// Every label carries its own <b>world position</b>, and positions may be replaced at any
/// time: set a new list and the labels move there, on the next frame, by re-baking the whole
/// set into shapes.
/// </para>
/// </summary>
public sealed class LabelSetLayer : MapLayer
{
    /// <summary>A point marker drawn under a label.</summary>
    /// <remarks>
    /// <para>
    /// A label's glyph is part of the *label*, not of the layer: a single label may want a plus
    /// while its neighbours want circles, and both must survive a re-bake.
    /// </para>
    /// <para>
    /// The glyph is recorded in <b>source</b> coordinates and run through the layer's transform
    /// with the rest of the shape.
    /// </para>
    /// </remarks>
    public readonly record struct LabelGlyph(
        SymbolShape Shape,
        double Radius,
        PenStyle Pen,
        Color Fill,
        bool IncludeStrips = true,
        double StretchX = 1,
        double StretchY = 1);

    /// <summary>
    /// Holds the baked shapes. Rendering only ever draws these, so label and transform changes
    /// appear only after a re-bake.
    /// </summary>
    private readonly ShapeSetLayer _shapes = new();
    private ICoordinateTransform2D? _sourceToWorld;
    private Label[] _labels = [];

    public LabelSetLayer() => Name = "Labels";

    /// <summary>The atomic layout unit this layer renders.</summary>
    public IReadOnlyList<Label> Labels => _labels;

    /// <summary>
    /// The transform from <see cref="Label.Position"/>'s coordinate system into the host's
    /// common working frame.
    /// </summary>
    /// <remarks>
    /// Set this when the anchors are recorded in a coordinate system that is not the one the
    /// host scene is being drawn in. The anchors themselves are never rewritten: change the
    /// transform and the labels are re-baked in their new place. Null, the default, draws
    /// anchors as given.
    /// </remarks>
    public ICoordinateTransform2D? SourceToWorld
    {
        get => _sourceToWorld;
        set
        {
            // Re-bakes only when the stored transform actually changes, so assigning the same
            // transform again costs nothing.
            if (SetField(ref _sourceToWorld, value))
                Rebake();
        }
    }

    public void SetLabels(IEnumerable<Label> labels)
    {
        if (labels is null) throw new ArgumentNullException(nameof(labels));
        // Copies the sequence once into a new array, so later changes to the caller's collection
        // never move labels. A null argument throws before the old set is replaced.
        _labels = [.. labels];
        Rebake();
    }

    public override void Render(IRenderContext ctx, IViewport view) => _shapes.Render(ctx, view);

    /// <summary>
    /// Bakes one label into engine-agnostic <see cref="ShapeSetLayer.Shape"/>s. Exposed so an
    /// engine that wants to draw labels itself can reproduce exactly what this layer draws.
    /// </summary>
    /// <remarks>
    /// A marker is emitted first, under the text.
    /// </remarks>
    public static void Bake(List<ShapeSetLayer.Shape> shapes, in Label label, ICoordinateTransform2D? sourceToWorld)
    {
        if (shapes is null) throw new ArgumentNullException(nameof(shapes));

        var p = label.Position;
        // A null glyph, or a radius of zero or less, emits no marker. The text is still baked.
        if (label.Glyph is { } glyph && glyph.Radius > 0)
        {
            SymbolGlyphBaker.Bake(
                shapes,
                glyph.Shape,
                p.X, p.Y, p.Z,
                glyph.Radius,
                sourceToWorld,
                glyph.Pen,
                glyph.Fill,
                SymbolGlyphBaker.PolygonFill.CenterFan,
                glyph.IncludeStrips,
                glyph.StretchX, glyph.StretchY);
        }

        if (label.Text is not null)
        {
            // Starts from the source coordinates so a null transform passes them through
            // unchanged. Only X and Y are transformed; Z is kept as given.
            double x = p.X, y = p.Y;
            sourceToWorld?.Transform(p.X, p.Y, out x, out y);
            shapes.Add(new ShapeSetLayer.Label(new OpenTK.Mathematics.Vector3d(x, y, p.Z), label.Text, label.Style, label.Placed));
        }
    }

    private void Rebake()
    {
        // Always rebuilds the full shape list from every label, then invalidates so the next frame
        // draws the new set.
        var baked = new List<ShapeSetLayer.Shape>();
        foreach (var label in _labels) Bake(baked, label, _sourceToWorld);
        _shapes.SetShapes(baked);
        Invalidate();
    }

    /// <summary>
    /// A text label anchored at a world position.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="Placed"/> is the feedback path: when set, it is handed on with the baked text
    /// shape and receives the quad the text was placed in, or null.
    /// </para>
    /// </remarks>
    public readonly record struct Label(
        OpenTK.Mathematics.Vector3d Position,
        string Text,
        TextStyle Style,
        LabelGlyph? Glyph = null,
        System.Action<TextQuad?>? Placed = null);
}
