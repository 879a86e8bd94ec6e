using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Rendering;

/// <summary>
/// Opt-in interface for a heatmap slice providing its finished mesh for the textured mesh rendering path,
/// plus the scalar samples behind it.
/// </summary>
public interface IMeshSource
{
    /// <summary>Build the slice's finished mesh using <paramref name="toWorld"/> as the slice-to-world transform. A source must never build a degenerate mesh.</summary>
    MeshData BuildGeometry(ICoordinateTransform2D toWorld);

    /// <summary>One scalar value per rendered cell in slice order.</summary>
    float[] SampleScalar();

    /// <summary>
    /// Optional host color mapping: maps a scalar to a host-determined color. The default ignores the map;
    /// an implementation that honors it should report <see cref="GeometryDependsOnColor"/> so cached meshes
    /// are invalidated on color change.
    /// </summary>
    MeshData BuildGeometry(ICoordinateTransform2D toWorld, Func<float, System.Drawing.Color> colorMap) =>
        BuildGeometry(toWorld);

    /// <summary>True when BuildGeometry's output depends on the colorMap argument.</summary>
    bool GeometryDependsOnColor => false;

    /// <summary>Optional cache-invalidation version for implementations whose geometry is derived from mutable color state; ignored by fixed-geometry implementations.</summary>
    int GeometryVersion => 0;
}
