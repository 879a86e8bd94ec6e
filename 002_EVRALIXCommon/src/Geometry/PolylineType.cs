namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// How a polyline is drawn between its points: straight segments or a smooth curve. The
    /// callers name each kind in several ways (Default, Polyline and Straight are straight lines;
    /// Smooth is the spline). Stored as a number.
    /// </summary>
    public enum PolylineType
    {
        Linear = 0,
        Spline = 1,
        Bezier = 2,
        Default = Linear,
        Polyline = Linear,
        Straight = Linear,
        Smooth = Spline
    }
}
