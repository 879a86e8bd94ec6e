namespace EVRALIX.Visualization.Overlays;

/// <summary>
/// Which edge(s) of a resizable overlay a resize may move, in screen space with
/// the view's Y axis pointing down — <see cref="Right"/> moves the overlay's right
/// edge, <see cref="Bottom"/> moves its bottom edge, <see cref="Both"/> moves both
/// at once.
/// </summary>
[Flags]
public enum OverlayResizeEdges
{
    None = 0,
    Right = 1 << 0,
    Bottom = 1 << 1,
    /// <summary>
    /// Both equals 3, so testing for Right or for Bottom alone also matches Both.
    /// </summary>
    Both = Right | Bottom,
}
