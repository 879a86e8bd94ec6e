namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Where text sits relative to its anchor point, on a 3 x 3 grid: column = value % 3 (left,
    /// center, right) and row = value / 3 (top, middle, bottom), as GLTextWriter.DrawString reads
    /// it. MiddleCenter (4) centres the text on the point.
    /// </summary>
    public enum TextAlign
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
