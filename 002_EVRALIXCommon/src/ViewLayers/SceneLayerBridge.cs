using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Draws a retained map layer (mesh, shapes, labels) into the 3-D scene, under the scene's
    /// per-frame constants.
    /// </summary>
    public static class SceneLayerBridge
    {
        /// <summary>
        /// Renders <paramref name="layer"/> into <paramref name="ctx"/> inside the scene scope of
        /// <paramref name="state"/>; a hidden or missing layer draws nothing.
        /// </summary>
        public static void Render(IRenderContext ctx, in SceneState state, MapLayer layer, IViewport view)
        {
            if (ctx == null || layer == null || !layer.Visible) return;
            using (ctx.BeginScene(in state))
            {
                layer.Render(ctx, view);
            }
        }
    }
}
