using System.Drawing;

namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Pen descriptor — describes a line stroke by color, width and dash style.
    /// </summary>
    public class PenStyle
    {
        /// <summary>
        /// Defaults are black, width 1 and DashStyle 0.
        /// </summary>
        public Color Color { get; set; } = Color.Black;
        public float Width { get; set; } = 1f;
        public int DashStyle { get; set; }
    }
}
