using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Scene3D;

/// <summary>
/// Axis-aligned world-space bounding box (min, max) used to frame the orbit camera and to
/// derive its near/far planes.
/// </summary>
public readonly record struct Bounds3d(Vector3d Min, Vector3d Max)
{
    /// <summary>Shorthand constructor from per-axis coordinates.</summary>
    public Bounds3d(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
        : this(new Vector3d(minX, minY, minZ), new Vector3d(maxX, maxY, maxZ))
    {
    }

    /// <summary>Box centre, <c>(Min + Max) / 2</c>.</summary>
    public Vector3d Center => (Min + Max) * 0.5;

    /// <summary>Length of the box diagonal <c>|Max − Min|</c> — the natural framing radius.</summary>
    public double DiagonalLength => (Max - Min).Length;

    /// <summary>Bounding-sphere radius, <c>DiagonalLength / 2</c>.</summary>
    public double Radius => DiagonalLength * 0.5;

    /// <summary>
    /// The i-th corner of the box, 0 ≤ i &lt; 8: bit 0 selects X (Min/Max), bit 1 Y, bit 2 Z.
    /// </summary>
    public Vector3d Corner(int i)
        => new((i & 1) == 0 ? Min.X : Max.X, (i & 2) == 0 ? Min.Y : Max.Y, (i & 4) == 0 ? Min.Z : Max.Z);

    /// <summary>All eight corners, in <see cref="Corner"/> indexing order.</summary>
    public Vector3d[] Corners()
    {
        // Corner(i) reads bit 0 for X, bit 1 for Y and bit 2 for Z. Index 5 (binary 101) is
        // therefore (Max.X, Min.Y, Max.Z), and the array keeps that same order.
        Vector3d[] corners = new Vector3d[8];
        for (int i = 0; i < 8; i++)
        {
            corners[i] = Corner(i);
        }
        return corners;
    }

    /// <summary>
    /// The bounds under the camera's per-axis exaggeration <c>E</c> (componentwise scale):
    /// <c>Min * E, Max * E</c>.
    /// </summary>
    public Bounds3d Scaled(Vector3d exaggeration) => new(Min * exaggeration, Max * exaggeration);
}
