using OpenTK.Mathematics;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Text;

/// <summary>
/// The four corners of a rotated text quad, in the order the fast textured pipeline
/// consumes — <c>P0</c> T-L, <c>P1</c> T-R, <c>P2</c> B-R, <c>P3</c> B-L (top-left pair
/// first), as world positions produced by <see cref="TextPlacement.Compute"/>.
/// </summary>
public readonly record struct TextQuad(Vector2d P0, Vector2d P1, Vector2d P2, Vector2d P3);

/// <summary>
/// Anchor-based rotated-text placement — the contract both atlas routes (Maki's
/// single-atlas MSDF and Izumi's per-font SAT/MSDF record atlas) consume so their outputs
/// are pixel-comparable. Pure math; no GL. All units are CSS pixels with y down, matching
/// the perspective-projected device-pixel space the consumers paint into.
/// </summary>
public static class TextPlacement
{
    // FIA — why: the content rect is anchored at its <see cref="TextAlign"/> corner/edge
    // and rotates by <paramref name="rotationDegrees"/> about the anchor (screen y down,
    // positive angle reads as counter-clockwise). Offsets are applied in the unrotated frame.
    /// <summary>
    /// Corners for a <paramref name="contentW"/> × <paramref name="contentH"/> text rect
    /// anchored at <paramref name="anchorPx"/>, with the <paramref name="align"/> corner or
    /// edge midpoint pinned at the anchor, <paramref name="offsetXPx"/> /
    /// <paramref name="offsetYPx"/> applied in the unrotated frame (offsetY is positive up),
    /// then the whole quad rotated by <paramref name="rotationDegrees"/> about the anchor.
    /// </summary>
    public static TextQuad Compute(Vector2d anchorPx, double contentW, double contentH,
        TextAlign align, double offsetXPx, double offsetYPx, double rotationDegrees)
    {
        // why: (−1..1) per axis — the content center's offset from the pinned point in
        // half-extents; ±1 puts the pin on that edge/corner, 0 centers it on that axis.
        var (hx, vy) = Signs(align);

        // Negated because y points down: a positive angle must read as counter-clockwise on
        // screen, and this matrix only does that for a negative theta.
        double theta = -rotationDegrees * Math.PI / 180.0;
        double cos = Math.Cos(theta), sin = Math.Sin(theta);

        double halfW = contentW / 2, halfH = contentH / 2;
        double cx = hx * halfW + offsetXPx;
        // Subtracted because offsetY is positive up while screen y grows down.
        double cy = vy * halfH - offsetYPx;
        // The pinned point stays at the anchor: the center is placed in the unrotated frame, then
        // rotated about the anchor. TopLeft, 100×20, no offset, 0° gives center anchor + (50, 10).
        var center = new Vector2d(anchorPx.X + cx * cos - cy * sin,
                                  anchorPx.Y + cx * sin + cy * cos);

        // Corners use the same rotation about the center, so the quad turns rigidly with it. The
        // example above yields anchor + (0,0), (100,0), (100,20), (0,20).
        Vector2d Corner(double x, double y) =>
            new(center.X + x * cos - y * sin, center.Y + x * sin + y * cos);

        return new TextQuad(
            Corner(-halfW, -halfH), Corner(halfW, -halfH),
            Corner(halfW, halfH), Corner(-halfW, halfH));
    }

    /// <summary>
    /// Snap a raster origin to whole pixels when <paramref name="rotationDegrees"/> is a
    /// multiple of 90°; any other angle leaves it unchanged and returns false.
    /// </summary>
    public static bool TrySnapRasterOrigin(Vector2d topLeft, double rotationDegrees, out Vector2d snapped)
    {
        // why: 90° quarter-turns of integer ink offsets stay integer; other angles bail
        // so fractional baselines do not snap to the wrong pixel.
        if (rotationDegrees % 90 != 0)
        {
            // Any remainder, even drift like 89.9999, leaves the origin as is. Negative multiples
            // give −0 and still snap.
            snapped = topLeft;
            return false;
        }

        // Math.Round defaults to round-half-to-even, so 2.5 snaps to 2 and 3.5 to 4.
        snapped = new Vector2d(Math.Round(topLeft.X), Math.Round(topLeft.Y));
        return true;
    }

    // Per-axis (horizontal, vertical) sign: −1 = content extends left/above the anchor,
    // 0 = centered on that axis, +1 = extends right/below.
    private static (int x, int y) Signs(TextAlign align) => align switch
    {
        TextAlign.MiddleLeft => (1, 0),
        TextAlign.MiddleRight => (-1, 0),
        TextAlign.TopCenter => (0, 1),
        TextAlign.BottomCenter => (0, -1),
        TextAlign.TopLeft => (1, 1),
        TextAlign.TopRight => (-1, 1),
        TextAlign.BottomLeft => (1, -1),
        TextAlign.BottomRight => (-1, -1),
        _ => (0, 0),
    };
}
