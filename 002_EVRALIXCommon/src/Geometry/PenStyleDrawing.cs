namespace EVRALIX.Common.Geometry
{
    using System.Drawing;
    using System.Drawing.Drawing2D;

    ///<summary>
    /// Builds drawing pens from serializable pen styles.
    /// </summary>
    public static class PenStyleDrawing
    {
        /// <summary>
        /// The caller owns the returned pen and must dispose it. A null style gives a solid black
        /// pen one unit wide.
        /// </summary>
        public static Pen ToPen(this PenStyle style)
        {
            if (style == null)
                return new Pen(Color.Black, 1.0f);

            // The cast relies on the style's dash values sharing DashStyle's numbering.
            return new Pen(style.Color, style.Width) { DashStyle = (DashStyle)style.DashStyle };
        }
    }
}
