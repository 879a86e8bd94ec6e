using EVRALIX.Visualization.Geometry;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Read views of a camera: pixel size, world bounds, and world/screen
/// transforms for hit testing and cursor readout.
/// </summary>
public interface IViewport
{
    int WidthPx { get; }
    int HeightPx { get; }
    Bounds2d WorldBounds { get; }

    /// <summary>
    /// World units per pixel at the view's ground plane.
    /// </summary>
    double WorldPerPixel { get; }

    /// <summary>
    /// The vectors are passed by read-only reference, which avoids copying these double-precision
    /// structs per call.
    /// </summary>
    Vector2d WorldToScreen(in Vector3d world);
    Vector3d ScreenToWorld(in Vector2d screen);
}
