using System;
using System.Drawing;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;

namespace EVRALIX.Visualization.Layers;

/// <summary>
/// A triangle surface plus optional wireframe edges and vertices, all in world space.
/// The mesh can be installed directly through <see cref="SetMesh"/> or baked from an
/// <see cref="IMeshSource"/> through a <see cref="ScalarMeshBaker"/> when <see cref="RefreshFromSource"/>
/// is called. Rendering only consumes whatever mesh is installed.
/// </summary>
public sealed class MeshLayer : MapLayer
{
    private MeshData? _mesh;
    private Vector3d[]? _edgeSegments;
    private Color[]? _edgeColors;
    private IGeometryCache? _cache;
    private Type? _cacheBackend;
    private IMeshSource? _source;
    private Func<float, Color>? _colorMap;
    private ScalarMeshBaker? _baker;

    // A mesh baked with colours (RefreshFromSource) is drawn in them; White is for a mesh without any.
    private MaterialStyle _material = new(System.Drawing.Color.White, UseVertexColors: true);
    private bool _showSurface = true;
    private bool _showEdges;
    private PenStyle _edgePen = new(System.Drawing.Color.Black);
    private bool _showVertices;
    private float _vertexSizePx = 3f;
    private SymbolShape _vertexShape = SymbolShape.Circle;

    public MaterialStyle Material { get => _material; set { if (SetField(ref _material, value)) Invalidate(); } }
    public bool ShowSurface { get => _showSurface; set { if (SetField(ref _showSurface, value)) Invalidate(); } }
    public bool ShowEdges { get => _showEdges; set { if (SetField(ref _showEdges, value)) Invalidate(); } }
    public PenStyle EdgePen { get => _edgePen; set { if (SetField(ref _edgePen, value)) Invalidate(); } }
    public bool ShowVertices { get => _showVertices; set { if (SetField(ref _showVertices, value)) Invalidate(); } }
    public float VertexSizePx { get => _vertexSizePx; set { if (SetField(ref _vertexSizePx, value)) Invalidate(); } }
    public SymbolShape VertexShape { get => _vertexShape; set { if (SetField(ref _vertexShape, value)) Invalidate(); } }

    /// <summary>The mesh to render (install one via <see cref="SetMesh"/> or <see cref="RefreshFromSource"/>).</summary>
    public MeshData? Mesh => _mesh;

    /// <summary>Install a ready mesh and drop the cached geometry of the previous one.</summary>
    public void SetMesh(MeshData? mesh)
    {
        _mesh = mesh;
        // The cache holds geometry built from the previous mesh, and Render only rebuilds it when
        // the backend changes, so without this drop the old mesh would keep being drawn.
        DropCache();
        Invalidate();
    }

    /// <summary>The installed bake source, if any.</summary>
    public IMeshSource? MeshSource => _source;

    /// <summary>
    /// Install a bake source and the scalar colour map. A different source gets a new baker; no
    /// mesh exists until <see cref="RefreshFromSource"/> is called.
    /// </summary>
    public void SetSource(IMeshSource? source, Func<float, Color>? colorMap)
    {
        // The baker is replaced only when a different source instance arrives, so re-installing
        // the same source keeps its cached structure. The colour map is always replaced, and
        // nothing is invalidated until the next refresh.
        if (!ReferenceEquals(source, _source))
            _baker = source is null ? null : new ScalarMeshBaker(source);
        _source = source;
        _colorMap = colorMap;
    }

    /// <summary>Force the next bake to rebuild the mesh structure.</summary>
    public void InvalidateSourceGeometry() => _baker?.InvalidateGeometry();

    /// <summary>True if the last <see cref="RefreshFromSource"/> rebuilt the mesh structure; false when no source is installed.</summary>
    public bool GeometryRebuiltOnLastBake => _baker?.GeometryRebuiltOnLastBake ?? false;

    /// <summary>
    /// Re-bake the installed source (colours from the map), install it as the current mesh and
    /// invalidate the layer. A no-op if no source is installed.
    /// </summary>
    public void RefreshFromSource(ICoordinateTransform2D toWorld)
    {
        if (_baker is null) return;
        // Every refresh goes through SetMesh, so the surface cache is rebuilt even when only
        // colours changed.
        SetMesh(_baker.Bake(toWorld, _colorMap));
    }

    /// <summary>
    /// Install per-segment edge endpoints (world-space pairs) and optional per-segment colors.
    /// Lengths must be even; <c>colors</c> is per-segment (pair).
    /// </summary>
    public void SetEdges(Vector3d[]? segmentPairs, Color[]? colors = null)
    {
        _edgeSegments = segmentPairs;
        _edgeColors = colors;
        Invalidate();
    }

    public override void Render(IRenderContext ctx, IViewport view)
    {
        // Read once so all three passes in this frame draw the same mesh.
        var mesh = _mesh;
        // Edges are stored apart from the mesh but are still skipped while no mesh is installed.
        if (mesh is null) return;
        if (ShowSurface && mesh.TriangleIndices.Length > 0)
        {
            // The cache is tied to the context's runtime type. Drawing through a different backend
            // disposes the old cache and builds a new one for this context.
            if (_cache is null || _cacheBackend != ctx.GetType())
            {
                DropCache();
                _cache = ctx.CreateCache(mesh);
                _cacheBackend = ctx.GetType();
            }
            ctx.DrawMesh(_cache, Material);
        }
        // Fewer than two points make no segment, so nothing is drawn.
        if (ShowEdges && _edgeSegments is { Length: >= 2 } segs)
        {
            if (_edgeColors is { } cs) ctx.DrawSegments(segs, cs, EdgePen);
            else ctx.DrawSegments(segs, EdgePen);
        }
        if (ShowVertices && mesh.Positions.Length > 0)
        {
            // Markers take the material colour unless the mesh carries per-vertex colours.
            var symbol = new SymbolStyle(Material.Color, VertexSizePx, VertexShape);
            if (mesh.VertexColors is { } colors) ctx.DrawPoints(mesh.Positions, colors, symbol);
            else ctx.DrawPoints(mesh.Positions, symbol);
        }
    }

    /// <summary>
    /// Only caches that implement IDisposable are disposed. Clearing the backend type too forces
    /// the next Render to rebuild.
    /// </summary>
    private void DropCache()
    {
        (_cache as IDisposable)?.Dispose();
        _cache = null;
        _cacheBackend = null;
    }
}
