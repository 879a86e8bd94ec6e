/*
 * Settings for a vector layer. It extends the arrow style with a name, visibility, legend, scale
 * and an optional color ramp over a read-only Min–Max range. It also holds a number format, skip
 * steps in I, J and K, and a hook for drawing one arrow between two points.
 */
using EVRALIX.Common.Graphics;
using System.Drawing;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC.FieldData
{
    public interface IVectorSettings : IVectorArrowStyle
    {
        string Name { get; set; }

        bool IsVisible { get; set; }

        bool IsLegendOn { get; set; }

        Parameter.Parameter Parameter { get; }

        float Scale { get; set; }

        bool isFixedLegth { get; set; }

        ColorRamp ColorRamp { get; set; }

        bool UseRamp { get; set; }

        float Min { get; }

        float Max { get; }

        /// <summary>
        /// SetAutoColorRange returns nothing, while GetAutoColorRange hands back the computed range
        /// through out parameters.
        /// </summary>
        void SetAutoColorRange();

        void GetAutoColorRange(out float min, out float max);

        string Format { get; set; }

        int SkipI { get; set; }

        int SkipJ { get; set; }

        int SkipK { get; set; }

        string SkipLabelI { get; }

        string SkipLabelJ { get; }

        bool IsView3D { get; }

        void DrawArrow(Graphics g, PointF pt1, PointF pt2);

        void ApplySettings();
    }
}
