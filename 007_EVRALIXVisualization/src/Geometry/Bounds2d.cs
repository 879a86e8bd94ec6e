/*
 * Stores an immutable axis-aligned box as min and max corners, from which its size and center are
 * derived.
 */
namespace EVRALIX.Visualization.Geometry;

/// <summary>Axis-aligned bounding box in world coordinates.</summary>
public readonly record struct Bounds2d(double MinX, double MinY, double MaxX, double MaxY)
{
    public double Width => MaxX - MinX;
    public double Height => MaxY - MinY;
    public double CenterX => (MinX + MaxX) * 0.5;
    public double CenterY => (MinY + MaxY) * 0.5;

    /// <summary>
    /// Edges count as inside, so a point exactly on MaxX or MaxY is contained.
    /// </summary>
    public bool Contains(double x, double y)
        => x >= MinX && x <= MaxX && y >= MinY && y <= MaxY;

    public Bounds2d Inflate(double dx, double dy) => new(MinX - dx, MinY - dy, MaxX + dx, MaxY + dy);
}
