using System.Collections.Generic;
using EVRALIX.Visualization.Overlays;
using EVRALIX.Visualization.Query;
using OpenTK.Mathematics;

namespace EVRALIX.Visualization.Input;

/// <summary>Request the host show a context menu for a right-click at a map location.</summary>
public sealed record ContextRequest(
    Vector3d WorldPoint,
    Vector2d ScreenPoint,
    IReadOnlyList<FeatureHit> Hits);

/// <summary>Request the host show a context menu for a right-click on a draggable overlay
/// instead of the map.</summary>
public sealed record OverlayContextRequest(
    OverlayHit Hit,
    Vector2d ScreenPoint);
