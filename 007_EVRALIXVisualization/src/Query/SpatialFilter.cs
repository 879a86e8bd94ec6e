/*
 * Each pick-area shape is a nested record deriving from the abstract SpatialFilter, holding only
 * its geometry. The static factories build these and return the base type, so a caller holds a
 * SpatialFilter and switches on its concrete record type to learn which shape, and which
 * coordinate space, it carries.
 */
using System.Collections.Generic;
using OpenTK.Mathematics;
using EVRALIX.Visualization.Geometry;

namespace EVRALIX.Visualization.Query;

/// <summary>
/// Spatial qualifier for a pick.
/// Coordinates: <see cref="PointFilter.ScreenPoint"/> is in screen pixels;
/// the rect/circle/polygon/polyline filters use world coordinates.
/// </summary>
public abstract record SpatialFilter
{
    public sealed record PointFilter(Vector2d ScreenPoint, double TolerancePx) : SpatialFilter;
    public sealed record RectangleFilter(Bounds2d WorldRect) : SpatialFilter;
    public sealed record CircleFilter(Vector3d WorldCenter, double WorldRadius) : SpatialFilter;
    /// <summary>
    /// Record equality compares the vertex lists by reference, so two filters built from separate
    /// but identical lists are not equal.
    /// </summary>
    public sealed record PolygonFilter(IReadOnlyList<Vector3d> WorldVertices) : SpatialFilter;
    public sealed record PolylineFilter(IReadOnlyList<Vector3d> WorldVertices) : SpatialFilter;

    /// <summary>
    /// The factories add no checks, so a negative tolerance or radius, or an empty vertex list, is
    /// stored as given.
    /// </summary>
    public static SpatialFilter Point(Vector2d screenPoint, double tolerancePx) => new PointFilter(screenPoint, tolerancePx);
    public static SpatialFilter Rectangle(Bounds2d worldRect) => new RectangleFilter(worldRect);
    public static SpatialFilter Circle(Vector3d worldCenter, double worldRadius) => new CircleFilter(worldCenter, worldRadius);
    public static SpatialFilter Polygon(IReadOnlyList<Vector3d> worldVertices) => new PolygonFilter(worldVertices);
    public static SpatialFilter Polyline(IReadOnlyList<Vector3d> worldVertices) => new PolylineFilter(worldVertices);
}
