using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// Per-model world-space anchor. Model points are kept relative to it in single precision,
/// while the anchor itself stays in double precision; <see cref="Camera3D.AnchorModelView"/>
/// maps the anchor-relative points to view space.
/// <para>
/// Ray3d/ScreenRay are absolute-world end to end, so a local consumer re-homes a ray by
/// <see cref="Origin"/> before intersecting.
/// </para>
/// </summary>
public readonly struct WorldAnchor
{
    /// <param name="origin">The model's world-space anchor — the centre
    /// <see cref="ToLocal"/> subtracts.</param>
    public WorldAnchor(Vector3d origin) => Origin = origin;

    /// <summary>The anchor itself, in world coordinates.</summary>
    public Vector3d Origin { get; }

    /// <summary>
    /// World point → anchor-local single-precision position: <c>world − Origin</c>, cast to
    /// float. Use with <see cref="Camera3D.AnchorModelView"/>.
    /// </summary>
    public Vector3 ToLocal(Vector3d world)
    {
        // The subtraction happens in double before narrowing, so float precision depends on the
        // distance from Origin rather than from the world origin. At 5,000,000 the float spacing
        // is 0.5, so 5000000.3 alone would round to 5000000.5. Relative to an origin of 5000000,
        // the local value 0.3 keeps about seven digits.
        Vector3d local = world - Origin;
        // Each axis is narrowed separately, so points far from Origin lose precision in proportion
        // to their offset.
        return new Vector3((float)local.X, (float)local.Y, (float)local.Z);
    }

    /// <summary>Anchor-local single-precision position → world point,
    /// <c>Origin + local</c>.</summary>
    public Vector3d ToWorld(Vector3 local) => Origin + new Vector3d(local.X, local.Y, local.Z);
}
