using System;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// Data-only record. Owns a <see cref="MeshData"/>, a 3D local→world affine transform, and
/// a material; caches its per-backend geometry on first render and tears it down via
/// <see cref="DropCache"/>. The world AABB is recomputed whenever the transform is set.
/// </summary>
public sealed class SceneObject
{
    private IGeometryCache? _cache;
    private Type? _cacheBackend;
    private Matrix4d _transform;

    public bool Visible { get; set; } = true;

    public SceneObject(MeshData mesh, Matrix4d transform, MaterialStyle material)
    {
        Mesh = mesh ?? throw new ArgumentNullException(nameof(mesh));
        // Mesh must be assigned first, because the Transform setter reads it to compute the
        // bounds.
        Transform = transform;
        Material = material;
    }

    public MeshData Mesh { get; }
    public Matrix4d Transform
    {
        get => _transform;
        set
        {
            // Every assignment walks all vertices, so the cost grows with vertex count.
            _transform = value;
            (AabbMin, AabbMax) = ComputeWorldAabb(Mesh, value);
        }
    }

    public MaterialStyle Material { get; set; }
    public Vector3d AabbMin { get; private set; }
    public Vector3d AabbMax { get; private set; }

    /// <summary>
    /// Build an object transform from translate * rotate * scale in T*R*S order (column-vector
    /// convention: a vertex is scaled, then rotated, then translated). Rotation components are in
    /// degrees (X then Y then Z applied).
    /// </summary>
    public static Matrix4d BuildTransform(Vector3d position, Vector3d rotationDegrees, Vector3d scale)
    {
        // The product is scale, then X, Y and Z rotations, then translation. With OpenTK's
        // row-vector products a point is scaled first and translated last: with scale 2 and
        // position (1,0,0), the point (1,0,0) becomes (2,0,0), then (3,0,0).
        var m = Matrix4d.Scale(scale);
        // A zero angle is an identity rotation, so skipping it leaves the result unchanged.
        if (rotationDegrees.X != 0) m *= Matrix4d.CreateRotationX(rotationDegrees.X * (Math.PI / 180.0));
        if (rotationDegrees.Y != 0) m *= Matrix4d.CreateRotationY(rotationDegrees.Y * (Math.PI / 180.0));
        if (rotationDegrees.Z != 0) m *= Matrix4d.CreateRotationZ(rotationDegrees.Z * (Math.PI / 180.0));
        m *= Matrix4d.CreateTranslation(position);
        return m;
    }

    public void Render(IRenderContext ctx)
    {
        // A mesh with no triangles draws nothing and never gets a cache.
        if (!Visible || Mesh.TriangleIndices.Length == 0) return;
        if (_cache is null || _cacheBackend != ctx.GetType())
        {
            (_cache as IDisposable)?.Dispose();
            _cache = ctx.CreateCache(Mesh);
            _cacheBackend = ctx.GetType();
        }
        // Disposing the pushed transform keeps it from carrying over to later draws.
        using (ctx.PushTransform(Transform))
            ctx.DrawMesh(_cache, Material);
    }

    /// <summary>Drop the cached geometry now (next Render will re-create it).</summary>
    public void DropCache()
    {
        (_cache as IDisposable)?.Dispose();
        _cache = null;
        _cacheBackend = null;
    }

    private static (Vector3d min, Vector3d max) ComputeWorldAabb(MeshData mesh, Matrix4d transform)
    {
        // Extreme seeds let the first vertex replace both corners.
        var min = new Vector3d(double.MaxValue, double.MaxValue, double.MaxValue);
        var max = new Vector3d(double.MinValue, double.MinValue, double.MinValue);
        foreach (var p in mesh.Positions)
        {
            var w = Vector3d.TransformPosition(p, transform);
            min = Vector3d.ComponentMin(min, w);
            max = Vector3d.ComponentMax(max, w);
        }
        // An empty mesh would leave the seeds inverted, so it reports a zero box at the origin
        // instead.
        if (mesh.Positions.Length == 0)
            return (Vector3d.Zero, Vector3d.Zero);
        return (min, max);
    }
}
