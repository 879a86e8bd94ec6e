using System;
using System.Collections.Generic;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using TextAlign = EVRALIX.Visualization.Styles.TextAlign;
using EVRALIX.Visualization.Text;

namespace EVRALIX.Common.ViewLayers;

/// <summary>Turns <see cref="TextLabel"/> content (text and/or symbol) into
/// <see cref="LabelSetLayer"/> labels or baked shapes, and writes the placed text quad back
/// into the label's <c>Bounds</c> through the viewer's screen-to-world conversion.</summary>
public sealed class LabelShapeBaker
{
    /// <summary>The viewer whose current state drives unit conversions and the screen
    /// conversion of placed text.</summary>
    public EVRALIX.Common.OpenGL.Viewer Viewer { get; init; }

    /// <summary>Transform from label coordinates to the viewer's coordinates.</summary>
    public ICoordinateTransformation ToViewer { get; init; }

    /// <summary>
    /// Passed to the viewer's distance conversion when PixelsToUnits is null.
    /// </summary>
    public ICoordinateTransformation FromViewer { get; init; }

    /// <summary>Pixels -> label units. null => the viewer's distance conversion.</summary>
    public Func<float, double> PixelsToUnits { get; init; }

    /// <summary>Meters -> label units at a point. null => the cartographic radius conversion.</summary>
    public Func<Point3D, float, bool, double> MetersToUnits { get; init; }

    /// <summary>Explicit X exaggeration; null => the viewer's current value.</summary>
    public double? ExaggerationX { get; init; }

    /// <summary>Explicit Y exaggeration; null => the viewer's current value.</summary>
    public double? ExaggerationY { get; init; }

    /// <summary>
    /// Without an explicit value or a viewer, the exaggeration is 1.
    /// </summary>
    double ExX => ExaggerationX ?? Viewer?.EastExaggeration ?? 1f;
    double ExY => ExaggerationY ?? Viewer?.NorthExaggeration ?? 1f;

    /// <summary>Pixels -> label units, corrected for unequal X/Y exaggeration along the
    /// viewer's rotation angle.</summary>
    double ScreenUnits(float px)
    {
        double f = ToUnits(px); double ex = ExX, ey = ExY;
        // Equal unit exaggerations need no correction, so the trigonometry is skipped.
        if (ex == 1f && ey == 1f) return f;
        double r = (Viewer?.Angle ?? 0f) * Math.PI / 180;
        double cx = Math.Cos(r) / ex, cy = Math.Sin(r) / ey;
        // Example: angle 0, ex = 2, ey = 1 gives cx = 0.5 and cy = 0, so the result is 2f. At 90
        // degrees the same values give f.
        return f / Math.Sqrt(cx * cx + cy * cy);
    }

    /// <summary>
    /// With no converter and no viewer, pixels pass through unchanged.
    /// </summary>
    double ToUnits(float px) => PixelsToUnits != null ? PixelsToUnits(px)
        : (Viewer != null ? Viewer.Distance(px, FromViewer) : px);

    /// <summary>
    /// With no converter and no viewer, meters pass through unchanged.
    /// </summary>
    double RadiusUnits(Point3D pt, float meters, bool geographic) => MetersToUnits != null
        ? MetersToUnits(pt, meters, geographic) : (Viewer != null ? Mapping.Cartography.Radius(pt, meters, geographic) : meters);

    /// <summary>Projection of label positions into the view, created on first use from
    /// <see cref="ToViewer"/>.</summary>
    public ProjNetTransform2D ToView => _toView ??= new ProjNetTransform2D(ToViewer);
    /// <summary>
    /// ToViewer is init-only, so the cached transform cannot go stale.
    /// </summary>
    private ProjNetTransform2D _toView;

    /// <summary>Collects the label's entries and bakes each into <paramref name="shapes"/>
    /// through <see cref="ToView"/>.</summary>
    public void Bake(List<ShapeSetLayer.Shape> shapes, TextLabel lbl)
    {
        // Collect can add two entries, the bold "A" label and the label itself.
        var labels = new List<LabelSetLayer.Label>(2);
        Collect(labels, lbl);
        foreach (LabelSetLayer.Label label in labels)
        {
            // A foreach variable cannot be passed by ref, so each entry is copied first.
            LabelSetLayer.Label entry = label;
            LabelSetLayer.Bake(shapes, ref entry, ToView);
        }
    }

    /// <summary>Appends the label as a <see cref="LabelSetLayer.Label"/>: its symbol glyph (if
    /// shown) and its text with style, rotation and offset (if shown). Placed text is written
    /// back to the label.</summary>
    public void Collect(List<LabelSetLayer.Label> labels, TextLabel lbl)
    {
        if (lbl == null || !lbl.Visible || lbl.Position == null) return;

        LabelSetLayer.LabelGlyph? glyph = null;
        if (lbl.ShowSymbol && lbl.Symbol != null)
            glyph = Glyph(labels, lbl);

        string text = null;
        TextStyle style = default;
        Action<TextQuad?> onPlaced = null;
        if (lbl.ShowText)
        {
            // A null text still produces a text entry, placed with an empty string.
            text = lbl.Text ?? string.Empty;
            style = MapLayerBridge.ToTextStyle(lbl.Style);
            // This negated angle is what LabelDragGeometry.Anchor undoes with -labelAngle.
            style = style with { RotationDegrees = -lbl.Angle };
            style = style with { OffsetXPx = lbl.Offset.X };
            style = style with { OffsetYPx = lbl.Offset.Y };
            var captured = lbl;
            onPlaced = quad => WriteBounds(captured, quad);
        }

        // Any "A" label added by Glyph stays in the list even when this returns.
        if (!glyph.HasValue && !lbl.ShowText) return;
        labels.Add(new LabelSetLayer.Label(
            new OpenTK.Mathematics.Vector3d(lbl.Position.X, lbl.Position.Y, 0),
            text, style, glyph, onPlaced));
    }

    void WriteBounds(TextLabel lbl, TextQuad? quad)
    {
        // The pixel quad is always stored. Bounds keeps its previous value when there is no viewer
        // or no quad.
        lbl.PlacedQuadPx = quad;
        if (Viewer == null || quad == null) return;
        TextQuad q = quad.Value;
        // Corners are stored in P0..P3 order at height zero.
        lbl.Bounds = new List<Point3D>
        {
            Viewer.ScreenToWorld(new System.Drawing.PointF((float)q.P0.X, (float)q.P0.Y), ToViewer, 0),
            Viewer.ScreenToWorld(new System.Drawing.PointF((float)q.P1.X, (float)q.P1.Y), ToViewer, 0),
            Viewer.ScreenToWorld(new System.Drawing.PointF((float)q.P2.X, (float)q.P2.Y), ToViewer, 0),
            Viewer.ScreenToWorld(new System.Drawing.PointF((float)q.P3.X, (float)q.P3.Y), ToViewer, 0),
        };
    }

    LabelSetLayer.LabelGlyph? Glyph(List<LabelSetLayer.Label> labels, TextLabel lbl)
    {
        // A missing marker setting is created and stays on the label.
        lbl.MarkerSymbol ??= new MarkerSettings();
        SymbolObject s = lbl.Symbol;
        bool noStyle = lbl.MarkerSymbol.Symbol.NoStyle;
        bool pixelSized = noStyle || s.IsPixels;
        double scale;
        if (noStyle)
        {
            // Here the symbol's stored Scale is read, not overwritten.
            scale = ScreenUnits(s.Size * s.Scale);
        }
        else
        {
            bool geographic = (ToViewer?.SourceCS as ProjNet.CoordinateSystems.GeographicCoordinateSystem) != null;
            // This writes Scale back into the shared symbol on every call. Scale * Size is half
            // the converted size. Example: Size 10 with ScreenUnits(10) = 40 gives Scale 2 and
            // scale 20.
            s.Scale = s.IsPixels ? (float)(ScreenUnits(s.Size) / s.Size / 2d)
                : (float)(RadiusUnits(lbl.Position, s.Size, geographic) / s.Size / 2d);
            scale = s.Scale * s.Size;
        }
        // A zero Size yields NaN through 0 / 0, so the symbol gets no glyph.
        if (double.IsNaN(scale) || scale <= 0) return null;
        // The "A" is anchored at the label position with bottom-centre alignment and no placement
        // callback, so it never updates Bounds.
        if (noStyle && (int)s.Style >= 31 && (int)s.Style <= 34)
        {
            // Height-marker styles are drawn as a bold "A" text label instead of a glyph.
            var labels2 = labels;
            var anchor = new Vector3d(lbl.Position.X, lbl.Position.Y, 0);
            var text = "A";
            var style = new TextStyle(s.FillColor, SizePx: 10, Align: TextAlign.BottomCenter, RotationDegrees: 0,
                FontFamily: null, FontStyle: TextFontStyle.Regular) { FontStyle = TextFontStyle.Bold };
            labels2.Add(new LabelSetLayer.Label(anchor, text, style, Glyph: null, Placed: null));
            return null;
        }
        // Pixel-sized glyphs get the reciprocal of the current exaggeration, and map-sized glyphs
        // get 1.
        return new LabelSetLayer.LabelGlyph(SymbolStyleMap.ToLibrary(s.Style), scale,
            MapLayerBridge.ToPenStyle(s.Outline), s.FillColor, IncludeStrips: !noStyle,
            StretchX: pixelSized ? 1d / ExX : 1d,
            StretchY: pixelSized ? 1d / ExY : 1d);
    }
}
