using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Rendering;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input;

/// <summary>Moves a screen-anchored <see cref="Overlay"/> by dragging its body, and optionally resizes a
/// resizable overlay by dragging its right / bottom edge (or corner).
///
/// A move re-expresses the entry placement with shifted offsets. A resize re-anchors the overlay to the canvas
/// top-left via <see cref="OverlayPlacement.At"/> for the duration, so the content grows down/right from its
/// resolved top-left. At release the overlay gets a fresh placement from its final rect via
/// <see cref="OverlayPlacement.FromRect"/>. <see cref="Cancel"/> reverts to the entry placement including its
/// original size.</summary>
public sealed class OverlayDragPass
{
    /// <summary>
    /// A gesture is live exactly while this is non-null; the resize fields matter only when
    /// _resizeEdges is not None.
    /// </summary>
    private Overlay? _dragOverlay;
    private OverlayPlacement _dragEntryPlacement;
    private Vector2d _dragPressPoint;
    private OverlayResizeEdges _resizeEdges;
    private Vector2d _resizeEntrySize;
    private Vector2d _resizeOrigin;
    private bool _resizeStarted;

    /// <summary>How far inside (painted size) and outside (extra grab slack) each resize edge reaches.</summary>
    public const double ResizeBandInsidePx = 8;
    public const double ResizeBandOutsidePx = 6;

    public bool IsDragging => _dragOverlay != null;

    /// <summary>Draggable overlay whose hit-rect contains <paramref name="screenPt"/>, or null.</summary>
    public OverlayHit? HitTest(OverlayCollection overlays, Vector2d screenPt, int widthPx, int heightPx)
        => overlays.Count == 0 ? null
            : overlays.HitTestDraggable(screenPt, new ScreenViewport(widthPx, heightPx));

    /// <summary>Hit-test for a press: draggable overlays first, then, topmost first, visible draggable overlays
    /// whose resizable edge sits under the cursor even where the body paints nothing.</summary>
    public OverlayHit? PressHitTest(OverlayCollection overlays, Vector2d screenPt, int widthPx, int heightPx)
    {
        var bodyHit = HitTest(overlays, screenPt, widthPx, heightPx);
        if (bodyHit != null || overlays.Count == 0)
            return bodyHit;
        var view = new ScreenViewport(widthPx, heightPx);
        // Scans from the last overlay, topmost first, so the first edge match wins.
        for (var i = overlays.Count - 1; i >= 0; i--)
        {
            var overlay = overlays[i];
            if (!overlay.Visible || !overlay.Draggable) continue;
            var edges = overlay.EffectiveResizableEdges;
            if (edges == OverlayResizeEdges.None) continue;
            var size = overlay.MeasureContentInternal(view);
            // Zero-size content is skipped: with size 0 the inside band is 0px, so the outside
            // slack alone would grab an invisible overlay.
            if (size.X <= 0 || size.Y <= 0) continue;
            var local = screenPt - overlay.Placement.Resolve(view, size);
            if (EdgesAt(local, size, edges) != OverlayResizeEdges.None) return new OverlayHit(overlay, local);
        }
        return null;
    }

    /// <summary>The resize edges of the live drag, or else those under the cursor for a press at
    /// <paramref name="screenPt"/> (right, bottom, both, or none).</summary>
    public OverlayResizeEdges ResizeEdgesAt(OverlayCollection overlays, Vector2d screenPt, int widthPx, int heightPx)
        => _dragOverlay != null ? _resizeEdges
            : PressHitTest(overlays, screenPt, widthPx, heightPx) is { } hit
                ? EdgesUnder(hit, new ScreenViewport(widthPx, heightPx))
                : OverlayResizeEdges.None;

    public void Begin(OverlayHit hit, Vector2d screenPt, int widthPx, int heightPx)
    {
        _dragOverlay = hit.Overlay;
        _dragEntryPlacement = hit.Overlay.Placement;
        _dragPressPoint = screenPt;
        var view = new ScreenViewport(widthPx, heightPx);
        _resizeEdges = EdgesUnder(hit, view);
        // A plain move leaves the resize fields untouched; they are read only when edges are set.
        if (_resizeEdges == OverlayResizeEdges.None) return;
        _resizeEntrySize = hit.Overlay.MeasureContentInternal(view);
        // Resolved from the entry placement before it is replaced just below.
        _resizeOrigin = _dragEntryPlacement.Resolve(view, _resizeEntrySize);
        // Reset so that only the first RequestResize of this gesture is flagged as the start.
        _resizeStarted = false;
        // Pin the top-left in place for the resize so the content grows down/right.
        hit.Overlay.Placement = OverlayPlacement.At(OverlayAnchor.TopLeft, _resizeOrigin.X, _resizeOrigin.Y);
    }

    public void Update(Vector2d screenPt)
    {
        // Begin must come first; when idle this throws NullReferenceException.
        var o = _dragOverlay!;
        if (_resizeEdges != OverlayResizeEdges.None)
            RequestResize(o, ResizeTarget(screenPt));
        else
            o.Placement = DragPlacement(_dragEntryPlacement, screenPt.X - _dragPressPoint.X, screenPt.Y - _dragPressPoint.Y);
        o.RequestInvalidate();
    }

    public void End(Vector2d screenPt, int widthPx, int heightPx)
    {
        var o = _dragOverlay!;
        var view = new ScreenViewport(widthPx, heightPx);
        Vector2d topLeft;
        if (_resizeEdges != OverlayResizeEdges.None)
        {
            RequestResize(o, ResizeTarget(screenPt));
            // Hold the entry resolved top-left.
            topLeft = _resizeOrigin;
        }
        else
        {
            // Recomputed from the entry placement, giving the same position as the last Update.
            var placement = DragPlacement(_dragEntryPlacement, screenPt.X - _dragPressPoint.X, screenPt.Y - _dragPressPoint.Y);
            topLeft = placement.Resolve(view, o.MeasureContentInternal(view));
        }
        // Re-anchor from the final rect.
        var final = o.MeasureContentInternal(view);
        o.Placement = OverlayPlacement.FromRect(widthPx, heightPx, topLeft, final);
        // Resize size and origin fields are left stale and are reset by the next Begin.
        _dragOverlay = null;
        _resizeEdges = OverlayResizeEdges.None;
        o.RequestInvalidate();
    }

    /// <summary>Revert the in-flight move/resize to the placement held on entry (incl. original size) without
    /// committing it. No-op when idle.</summary>
    public void Cancel()
    {
        if (_dragOverlay is not { } o) return;
        // The size is restored before the entry placement, which assumes that size.
        if (_resizeEdges != OverlayResizeEdges.None) RequestResize(o, _resizeEntrySize); // restore entry size
        o.Placement = _dragEntryPlacement;
        _dragOverlay = null;
        _resizeEdges = OverlayResizeEdges.None;
        o.RequestInvalidate();
    }

    /// <summary>Which drag edges the hit point is over. Non-resizable overlays (and points outside their
    /// resizable-edge reach) give <c>None</c>.</summary>
    private static OverlayResizeEdges EdgesUnder(OverlayHit hit, IViewport view)
    {
        var allowed = hit.Overlay.EffectiveResizableEdges;
        if (allowed == OverlayResizeEdges.None) return OverlayResizeEdges.None;
        return EdgesAt(hit.LocalPoint, hit.Overlay.MeasureContentInternal(view), allowed);
    }

    /// <summary>Resize edges for a point at content-local coordinates: the drag band runs along the painted
    /// edge inward and a little slack outside it, with the inward part clamped to a quarter of the size.</summary>
    private static OverlayResizeEdges EdgesAt(Vector2d local, Vector2d size, OverlayResizeEdges allowed)
    {
        var dragRight = (allowed & OverlayResizeEdges.Right) != 0;
        var dragBottom = (allowed & OverlayResizeEdges.Bottom) != 0;
        // Outside slack is added only on the axes that can be resized.
        var hitW = size.X + (dragRight ? ResizeBandOutsidePx : 0);
        var hitH = size.Y + (dragBottom ? ResizeBandOutsidePx : 0);
        if (local.X < 0 || local.Y < 0 || local.X >= hitW || local.Y >= hitH) return OverlayResizeEdges.None;
        var edges = OverlayResizeEdges.None;
        // Example: width 100 gives an inside band of min(8, 25) = 8, so x in [92, 106) is the
        // right edge. Width 20 gives min(8, 5) = 5, so x in [15, 26).
        if (dragRight && local.X >= size.X - System.Math.Min(ResizeBandInsidePx, size.X / 4))
            edges |= OverlayResizeEdges.Right;
        if (dragBottom && local.Y >= size.Y - System.Math.Min(ResizeBandInsidePx, size.Y / 4))
            edges |= OverlayResizeEdges.Bottom;
        return edges;
    }

    /// <summary>Forward the requested size to <paramref name="overlay"/>, flagging the first request of the
    /// gesture.</summary>
    private void RequestResize(Overlay overlay, Vector2d size)
    {
        overlay.RequestResize(size, _resizeEntrySize, !_resizeStarted);
        _resizeStarted = true;
    }

    /// <summary>Target content size of the live resize: entry size on the unconstrained axes, entry size plus
    /// the pointer's travel (floored at 1px) on the dragged ones.</summary>
    private Vector2d ResizeTarget(Vector2d screenPt)
    {
        var w = _resizeEntrySize.X;
        var h = _resizeEntrySize.Y;
        // Example: entry width 200 and pointer travel -50 gives 150. Travel -250 gives -50, which
        // is floored to 1.
        if ((_resizeEdges & OverlayResizeEdges.Right) != 0) w += screenPt.X - _dragPressPoint.X;
        if ((_resizeEdges & OverlayResizeEdges.Bottom) != 0) h += screenPt.Y - _dragPressPoint.Y;
        return new Vector2d(System.Math.Max(1, w), System.Math.Max(1, h));
    }

    /// <summary>Re-express <paramref name="entry"/>'s placement at a screen position displaced by a signed amount
    /// (screen px, y-down): offsets of right- and bottom-anchored placements are mirrored.</summary>
    public static OverlayPlacement DragPlacement(OverlayPlacement entry, double deltaX, double deltaY)
    {
        // Right- and bottom-anchored offsets run the other way. Example: a TopRight offset of 10
        // dragged 30px right becomes -20.
        var sx = entry.Anchor is OverlayAnchor.TopRight or OverlayAnchor.MiddleRight or OverlayAnchor.BottomRight ? -1.0 : 1.0;
        var sy = entry.Anchor is OverlayAnchor.BottomLeft or OverlayAnchor.BottomCenter or OverlayAnchor.BottomRight ? -1.0 : 1.0;
        // Centre and left/top anchors keep the sign on their axis.
        return entry with { OffsetX = entry.OffsetX + sx * deltaX, OffsetY = entry.OffsetY + sy * deltaY };
    }
}
