namespace EVRALIX.Common.Graphics.Controls
{
    /// <summary>
    /// Rasterizer-rebuild cache key — the four-field tuple that decides whether the arrow
    /// buffer needs re-rasterizing on the next paint.
    /// </summary>
    public readonly record struct NorthArrowRasterKey(
        int Style,
        int Width,
        int Height,
        float Angle);

    /// <summary>
    /// Resolved placement result — Left / Top / Width / Height / Visible.
    /// </summary>
    public readonly record struct NorthArrowPlacementResult(
        int Left,
        int Top,
        int Width,
        int Height,
        bool Visible);
}
