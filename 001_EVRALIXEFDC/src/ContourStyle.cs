using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Styles;
using System.Drawing;
using TextAlign = EVRALIX.Common.Geometry.TextAlign;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// How a cell pane's contour lines and labels are drawn.
    /// Fills are not here - they come from the contour layer's color ramp.
    /// </summary>
    public sealed class ContourStyle
    {
        /// <summary>
        /// These pens and the alignment below stay in place whenever ReadIniFile finds no saved
        /// value for them, since it reads them with the current values as fallbacks.
        /// </summary>
        public Pen MajorLines { get; set; } = new Pen(Color.Black, 2.0f);
        public Pen MinorLines { get; set; } = new Pen(Color.Black, 0.5f);
        public Font LabelFont { get; set; } = new Font(StringConstants.FontName, 8f, FontStyle.Regular, GraphicsUnit.Point);
        public TextAlign LabelAlign { get; set; } = TextAlign.TopLeft;
    }
}
