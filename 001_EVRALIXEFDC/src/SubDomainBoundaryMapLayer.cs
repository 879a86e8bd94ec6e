using OpenTK.Mathematics;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using VizLayers = EVRALIX.Visualization.Layers;

namespace EVRALIX.EFDC;

/// <summary>
/// Core <c>MapLayer</c> wrapping <see cref="SubDomainBoundaryLayer"/>'s derived faces, so
/// the renderer draws the internal MPI boundaries.
/// <para>
/// Geometry source: <c>Segments</c>, the faces the viewer layer derived from the loaded grid
/// through <see cref="SubDomainBoundaryFaces"/>. Two points per
/// line: <c>Segments</c> is consecutive pairs.
/// </para>
/// <para>
/// <see cref="IsSelectable"/> is false: boundaries cannot be picked.
/// </para>
/// </summary>
public sealed class SubDomainBoundaryMapLayer : VizLayers.MapLayer
{
    private readonly SubDomainBoundaryLayer m_layer;

    /// <summary>Two points per face, in the
    /// <see cref="SubDomainBoundaryFaces.Corners"/> ordering.
    /// Empty until the viewer layer bakes.</summary>
    public Vector3d[] Segments { get; set; } = System.Array.Empty<Vector3d>();

    /// <summary>
    /// Initializes an MPI-subdomain-boundary map layer wrapping the viewer's
    /// bake.
    /// </summary>
    public SubDomainBoundaryMapLayer(SubDomainBoundaryLayer layer)
    {
        // The layer's style is read on every render, so it must exist.
        m_layer = layer ?? throw new System.ArgumentNullException(nameof(layer));
        Name = "MPI Subdomain Boundaries";
        IsSelectable = false;
    }

    /// <inheritdoc />
    public override void Render(IRenderContext ctx, IViewport view)
    {
        // The array is read once, so the length check and the draw use the same array even if
        // Segments is reassigned.
        Vector3d[] segments = Segments;
        // Fewer than two points cannot form a segment.
        if (segments is not { Length: >= 2 })
        {
            return;
        }

        // The style is read from the viewer layer on each render, so a style edit shows without a
        // re-bake.
        PenStyle style = EVRALIX.Common.ViewLayers.MapLayerBridge.ToPenStyle(m_layer.LineStyle);
        ctx.DrawSegments(segments, ref style);
    }

}
