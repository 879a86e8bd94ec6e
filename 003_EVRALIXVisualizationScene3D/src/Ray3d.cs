using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// Pick ray in double-precision world space.
/// </summary>
public readonly record struct Ray3d
{
    /// <summary>
    /// Normalizes <paramref name="direction"/> (unless it is zero, where normalization would produce NaN) so <see cref="PointAt"/> uses a unit direction.
    /// </summary>
    public Ray3d(Vector3d origin, Vector3d direction)
    {
        Origin = origin;
        // Normalizing a zero vector would divide by zero. A zero direction stays zero, so PointAt
        // returns Origin for every t.
        Direction = direction.LengthSquared > 0 ? Vector3d.Normalize(direction) : direction;
    }

    /// <summary>Start point of the ray.</summary>
    public Vector3d Origin { get; }

    /// <summary>Unit direction of the ray (zero if constructed with a zero direction).</summary>
    public Vector3d Direction { get; }

    /// <summary>
    /// Point along the ray, <c>Origin + Direction * t</c>.
    /// </summary>
    public Vector3d PointAt(double t) => Origin + (Direction * t);
}
