using EVRALIX.Visualization.Layers;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Query;

/// <summary>
/// One feature picked by a viewport tap: which <see cref="MapLayer"/> it came from, its
/// index within that layer, and how close on screen it was to the tap.
/// </summary>
/// <param name="Layer">The layer that produced the hit.</param>
/// <param name="FeatureIndex">The hit's index within that layer's own feature numbering.</param>
/// <param name="WorldPoint">Where the hit is, in world coordinates.</param>
/// <param name="ScreenDistance">
/// Screen-space distance, in pixels, from the tap/marquee center to this hit.
/// </param>
/// <param name="Feature">Attributes behind the hit, when the layer supplied them; otherwise
/// <see langword="null"/>.</param>
/// <param name="Info">Free-form layer-supplied text; <see langword="null"/> when there is
/// nothing extra to say.</param>
public sealed record FeatureHit(
    MapLayer Layer,
    int FeatureIndex,
    Vector3d WorldPoint,
    double ScreenDistance,
    object? Feature = null,
    string? Info = null);
