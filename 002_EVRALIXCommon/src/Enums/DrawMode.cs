namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// What a mouse drag draws on a chart or map view: a rubber band (line, box, circle, polyline,
    /// polygon), a zoom box, or nothing. The chart control (EVRALIXChart.DrawMode) and the plot
    /// and map windows that drive it share this one type.
    /// </summary>
    public enum DrawMode
    {
        None,
        Line,
        SingleLine,
        Polyline,
        Polygon,
        Box,
        Square,
        LineSquare,
        Circle,
        R,
        Move,
        Zooming,
        ZoomBox,
        MouseRec,
        Selection,
        Infinite,
        InfiniteArc,
        TextEditer,
        CrimeScene,
        ShowVelocity,
        // The plan view's previews: a spline (smooth-line) polyline, and a cell connection
        // marked at both ends.
        Face,
        Connection,
    }
}
