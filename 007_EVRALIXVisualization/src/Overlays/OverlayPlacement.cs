using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Overlays;

/// <summary>An overlay anchor point within the viewport.</summary>
public enum OverlayAnchor
{ TopLeft, TopCenter, TopRight, MiddleLeft, Center, MiddleRight, BottomLeft, BottomCenter, BottomRight }

/// <summary>Where an overlay should be positioned: an anchor plus an offset away from it.</summary>
public readonly record struct OverlayPlacement(OverlayAnchor Anchor, double OffsetX, double OffsetY)
{
    /// <summary>OverlayPlacement.At(anchor) only; offsets default to zero.</summary>
    public static OverlayPlacement At(OverlayAnchor anchor, double offsetX = 0, double offsetY = 0) =>
        new(anchor, offsetX, offsetY);

    /// <summary>Top-left pixel position, within the given view, of a content of size <c>contentSize</c>.</summary>
    public Vector2d Resolve(IViewport view, Vector2d contentSize) =>
        Resolve(view.WidthPx, view.HeightPx, contentSize);

    /// <summary>Top-left pixel position, for the given viewport dimensions, of a content of size <c>contentSize</c>.</summary>
    public Vector2d Resolve(double viewportWidth, double viewportHeight, Vector2d contentSize)
    {
        // Top anchors measure OffsetY down from the top edge, and middle anchors center the
        // content and then shift it down by OffsetY. Bottom anchors measure it up from the bottom
        // edge. Example: height 600, content 100, BottomLeft, OffsetY 20 gives y = 480.
        var y = Anchor switch
        {
            OverlayAnchor.TopLeft or OverlayAnchor.TopRight or OverlayAnchor.TopCenter => OffsetY,
            OverlayAnchor.Center or OverlayAnchor.MiddleLeft or OverlayAnchor.MiddleRight =>
                (viewportHeight - contentSize.Y) / 2 + OffsetY,
            _ => viewportHeight - contentSize.Y - OffsetY,
        };
        // Right anchors subtract OffsetX, so a positive offset moves content left, away from the
        // right edge.
        var x = Anchor switch
        {
            OverlayAnchor.TopLeft or OverlayAnchor.MiddleLeft or OverlayAnchor.BottomLeft => OffsetX,
            OverlayAnchor.TopCenter or OverlayAnchor.Center or OverlayAnchor.BottomCenter =>
                (viewportWidth - contentSize.X) / 2 + OffsetX,
            _ => viewportWidth - contentSize.X - OffsetX,
        };
        return new Vector2d(x, y);
    }

    /// <summary>
    /// Chooses a corner anchor and offset for a content of <c>size</c> placed at <c>origin</c> in a viewport of the given dimensions,
    /// such that the resolved position equals <c>origin</c> exactly, and the overlay is anchored to whichever
    /// viewport edges it's nearest.
    /// </summary>
    public static OverlayPlacement FromRect(double viewportWidth, double viewportHeight, Vector2d origin, Vector2d size)
    {
        var topOffset = origin.Y;
        var leftOffset = origin.X;
        var bottomOffset = viewportHeight - origin.Y - size.Y;
        var rightOffset = viewportWidth - origin.X - size.X;
        // Abs compares distances even when content sticks out past an edge and an offset goes
        // negative. Ties fall to bottom and right because the comparison is strict.
        var nearTop = Math.Abs(topOffset) < Math.Abs(bottomOffset);
        var nearLeft = Math.Abs(leftOffset) < Math.Abs(rightOffset);
        // Example: viewport 800x600, origin (700,50), size (80,40) gives top 50 against bottom 510
        // and left 700 against right 20. That is TopRight (20,50), and Resolve returns x =
        // 800-80-20 = 700.
        var y = nearTop ? topOffset : bottomOffset;
        var x = nearLeft ? leftOffset : rightOffset;
        // Only corner anchors come out of this; center and edge-middle anchors never do.
        var anchor = (nearTop, nearLeft) switch
        {
            (true, true) => OverlayAnchor.TopLeft,
            (true, false) => OverlayAnchor.TopRight,
            (false, true) => OverlayAnchor.BottomLeft,
            (false, false) => OverlayAnchor.BottomRight,
        };
        return new OverlayPlacement(anchor, x, y);
    }
}
