using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using EVRALIX.Common.Graphics;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Conversion between a <see cref="ColorRamp"/>'s ColorBlend and explicit
    /// gradient stops, plus a brush built from such stops.
    /// </summary>
    public static class ColorRampConverter
    {
        /// <summary>
        /// Explicit gradient stops for a vertical bar, in legend order
        /// (value 0 at the bottom → value 1 at the top).
        /// <c>IsReverse</c> without <c>IsReverseLegend</c> is baked into
        /// the stop positions.
        /// </summary>
        public static IReadOnlyList<GradientStop> ToStops(ColorRamp ramp) {
            if (ramp == null) return Array.Empty<GradientStop>();

            // Single-colour ramps ignore the blend and both reverse flags.
            if (ramp.Type == ColorFillStyle.SingleColor) {
                return new[] { new GradientStop(0f, ramp.SingleColor) };
            }

            ColorBlend blend = ramp.ColorBlend;
            if (blend == null || blend.Colors == null || blend.Colors.Length == 0) {
                return Array.Empty<GradientStop>();
            }

            int n = blend.Colors.Length;
            // With both flags set, the flip is left to the legend. Only IsReverse on its own is
            // baked into the stops.
            bool naturalFlip = !ramp.IsReverseLegend && ramp.IsReverse;
            GradientStop[] stops = new GradientStop[n];
            for (int i = 0; i < n; i++) {
                // Missing positions are spread evenly: three colours give 0, 0.5 and 1. A short
                // Positions array leaves only the trailing stops evenly spaced.
                float pos = blend.Positions != null && i < blend.Positions.Length
                    ? blend.Positions[i]
                    : (n == 1 ? 0f : (float)i / (n - 1));
                Color color = blend.Colors[i];
                // Positions 0, 0.3, 1 become 1, 0.7, 0, and the reverse below restores them to 0,
                // 0.7, 1 in ascending order.
                stops[i] = naturalFlip
                    ? new GradientStop(1f - pos, color)
                    : new GradientStop(pos, color);
            }

            if (naturalFlip) {
                // Restore ascending-position order after the bake.
                Array.Reverse(stops);
            }

            return stops;
        }

        /// <summary>
        /// Explicit gradient stops for a horizontal swatch / label-band fill,
        /// left → right.  Applies <see cref="ColorRamp.IsReverse"/> directly.
        /// </summary>
        public static IReadOnlyList<GradientStop> ToRectStops(ColorRamp ramp) {
            if (ramp == null) return Array.Empty<GradientStop>();

            ColorBlend blend = ramp.ColorBlend;
            if (blend == null || blend.Colors == null || blend.Colors.Length == 0) {
                return Array.Empty<GradientStop>();
            }

            int n = blend.Colors.Length;
            // Unlike ToStops, this does not check the ramp type, so only the blend decides the
            // output.
            if (n == 1) {
                return new[] { new GradientStop(0f, blend.Colors[0]) };
            }

            // IsReverse applies here whatever IsReverseLegend says.
            bool reverse = ramp.IsReverse;
            GradientStop[] stops = new GradientStop[n];
            for (int i = 0; i < n; i++) {
                float pos = blend.Positions != null && i < blend.Positions.Length
                    ? blend.Positions[i]
                    : (float)i / (n - 1);
                Color color = blend.Colors[i];
                stops[i] = reverse
                    ? new GradientStop(1f - pos, color)
                    : new GradientStop(pos, color);
            }

            if (reverse) {
                Array.Reverse(stops);
            }

            return stops;
        }

        /// <summary>
        /// Scratch brush for a stop list spanning from <paramref name="p0"/>
        /// (position 0) to <paramref name="p1"/> (position 1).  A single-stop list
        /// returns a <see cref="SolidBrush"/>.  Two or more stops get an explicit
        /// <see cref="ColorBlend"/>.
        /// Caller owns disposal.  Returns <c>null</c> for an empty list.
        /// </summary>
        public static Brush CreateStopBrush(IReadOnlyList<GradientStop> stops,
                                            PointF p0, PointF p1) {
            if (stops == null || stops.Count == 0) {
                return null;
            }

            // A SolidBrush ignores p0 and p1.
            if (stops.Count == 1) {
                return new SolidBrush(stops[0].Color);
            }

            // Both colours are replaced by InterpolationColors. GDI+ rejects a blend whose
            // positions do not start at 0 and end at 1.
            LinearGradientBrush brush = new LinearGradientBrush(p0, p1, Color.Black, Color.White);
            ColorBlend cb = new ColorBlend(stops.Count);
            for (int i = 0; i < stops.Count; i++) {
                cb.Colors[i] = stops[i].Color;
                cb.Positions[i] = stops[i].Position;
            }

            brush.InterpolationColors = cb;
            return brush;
        }
    }
}
