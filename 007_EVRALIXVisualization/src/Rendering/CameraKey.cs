using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// A compact fingerprint of the exact view a frame was rendered from — view box, output
/// surface size, rotation and exaggeration. If a cached frame's <see cref="CameraKey"/>
/// equals the live viewport's, its pixels can be reused; as soon as anything differs, the
/// key differs.
/// </summary>
/// <param name="ViewBox">The world-space window the view is looking at.</param>
/// <param name="WidthPx">Output surface width the view was projected into, in pixels.</param>
/// <param name="HeightPx">Output surface height the view was projected into, in pixels.</param>
/// <param name="RotationDegrees">Screen rotation.</param>
/// <param name="ExaggerationX">Horizontal exaggeration factor.</param>
/// <param name="ExaggerationY">Vertical exaggeration factor.</param>
public readonly record struct CameraKey(
    Bounds2d ViewBox,
    int WidthPx,
    int HeightPx,
    double RotationDegrees,
    double ExaggerationX,
    double ExaggerationY)
{
    /// <summary>
    /// Build a key from a viewport. A <see cref="Camera2D"/> supplies its own key; any other
    /// <see cref="IViewport"/> falls back to its world bounds and size, with no rotation and an
    /// exaggeration of one.
    /// </summary>
    public static CameraKey For(IViewport view)
    {
        // Rejects null before the type test, so a null view never reaches the size fallback.
        if (view is null) throw new ArgumentNullException(nameof(view));

        // The fallback takes the view box from the world bounds, so two non-camera viewports of
        // the same pixel size give equal keys only when they show the same window.
        return view is Camera2D camera
            ? camera.Key()
            : new CameraKey(view.WorldBounds, view.WidthPx, view.HeightPx, 0d, 1d, 1d);
    }
}
