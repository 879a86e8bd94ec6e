using System;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Draws a layer's text labels into the 3-D scene: each label's native position is
    /// projected to the screen by the host's <see cref="Projector"/> and drawn there.
    /// </summary>
    public static class SceneLabelBridge
    {
        /// <summary>
        /// Projects a native point (x and y through <c>toViewer</c>, z as it is) to screen
        /// coordinates; null when the point cannot be seen, so its text is skipped.
        /// </summary>
        public delegate Vector2d? Projector(double x, double y, double z, ICoordinateTransformation toViewer);

        /// <summary>Draws one text at the projected position of (x, y, z).</summary>
        public static void DrawText(IRenderContext ctx, Projector project, ICoordinateTransformation toViewer,
            string text, double x, double y, double z, ref TextStyle style)
        {
            if (ctx == null || project == null || string.IsNullOrEmpty(text)) return;
            Vector2d? p = project(x, y, z, toViewer);
            if (p == null) return;
            ctx.DrawText(text, new Vector3d(p.Value.X, p.Value.Y, 0.0), in style);
        }

        /// <summary>
        /// Draws every label of the list at its position plus offset, in the label's own style
        /// (the list's style when the label has none).
        /// </summary>
        public static void DrawLabels(IRenderContext ctx, Projector project, ICoordinateTransformation toViewer, LabelList labels)
        {
            if (labels == null || labels.Labels == null) return;
            foreach (TextLabel label in labels.Labels)
            {
                if (label?.Position == null) continue;
                TextStyle style = MapLayerBridge.ToTextStyle(label.Style ?? labels.Style);
                DrawText(ctx, project, toViewer, label.Text,
                    label.Position.X + label.Offset.X, label.Position.Y + label.Offset.Y, label.Position.Z, ref style);
            }
        }
    }
}
