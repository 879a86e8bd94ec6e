namespace EVRALIX.Common.FileFormats
{
    /// <summary>
    /// Draws a picture into a rectangle of a Graphics; ImageLib calls it to export a control's
    /// drawing as a bitmap or metafile.
    /// </summary>
    public delegate void DrawFunction(System.Drawing.Graphics g, System.Drawing.Rectangle rect);
}
