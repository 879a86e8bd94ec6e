namespace EVRALIX.Common.Graphics
{
    /// <summary>
    /// Values for LabelStyle.Align, which is 3 * vertical alignment (Top 0, Center 1, Bottom 2)
    /// + horizontal alignment (Left 0, Right 1, Center 2); the views name them in two ways.
    /// </summary>
    public static class TextAlignment
    {
        public const int MiddleLeft = 3;
        public const int MiddleRight = 4;
        public const int middle_right = 4;
        public const int middle_center = 5;
    }
}
