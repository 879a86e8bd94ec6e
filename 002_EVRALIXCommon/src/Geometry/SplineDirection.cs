namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// The way a spline runs, from its first point to its last or back.
    /// </summary>
    public enum SplineDirection
    {
        Forward,
        Backward
    }
}
