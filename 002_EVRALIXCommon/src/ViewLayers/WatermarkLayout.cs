using System;
using System.Collections.Generic;
using OpenTK.Mathematics;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Default watermark box: centred on the overlap of the projected bounds and the viewport,
    /// or on the viewport centre when they do not overlap. Its width is a fifth of the viewport
    /// width and its height follows the image aspect.
    /// </summary>
    public static class WatermarkLayout
    {
        public static (Vector2d Position, Vector2d Dimensions)? Compute(
            IReadOnlyList<Vector2d> boundsCornersScreen,
            double viewportWidth,
            double viewportHeight,
            double imageAspectHeightOverWidth)
        {
            // No corners or an empty viewport gives no watermark.
            if (boundsCornersScreen is null || boundsCornersScreen.Count == 0)
            {
                return null;
            }

            if (viewportWidth <= 0d || viewportHeight <= 0d)
            {
                return null;
            }

            // Axis-aligned bounding box of the screen-space corners, clamped to the viewport.
            var minX = double.MaxValue;
            // The non-empty list guarantees the first corner replaces these sentinels.
            var maxX = double.MinValue;
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            foreach (var c in boundsCornersScreen)
            {
                if (c.X < minX) minX = c.X;
                if (c.X > maxX) maxX = c.X;
                if (c.Y < minY) minY = c.Y;
                if (c.Y > maxY) maxY = c.Y;
            }

            var clampedMinX = Math.Max(0d, minX);
            var clampedMaxX = Math.Min(viewportWidth, maxX);
            var clampedMinY = Math.Max(0d, minY);
            var clampedMaxY = Math.Min(viewportHeight, maxY);

            double anchorX;
            double anchorY;

            // Strict comparisons mean that bounds only touching the viewport edge, or a single
            // corner, give zero size. These fall back to the viewport centre.
            if (clampedMinX < clampedMaxX && clampedMinY < clampedMaxY)
            {
                // Centre of the overlap of the bounds and the viewport.
                anchorX = (clampedMinX + clampedMaxX) * 0.5;
                anchorY = (clampedMinY + clampedMaxY) * 0.5;
            }
            else
            {
                // No overlap: centre of the viewport.
                anchorX = viewportWidth * 0.5;
                anchorY = viewportHeight * 0.5;
            }

            // Position is the box centre. Example: a 1000×500 viewport with corners spanning x
            // −200..400 and y 100..700 clamps to 0..400 and 100..500, so the centre is (200,300).
            var position = new Vector2d(anchorX, anchorY);

            var dimW = viewportWidth * 0.2;
            // Size ignores the bounds. A 1000-wide viewport gives width 200, and aspect 0.5 makes
            // it 100 high.
            var dimH = dimW * imageAspectHeightOverWidth;
            var dimensions = new Vector2d(dimW, dimH);

            return (position, dimensions);
        }
    }
}
