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

        /// <summary>
        /// The scene light of the legacy light settings (OpenGL.Light): on or off, its position as
        /// the direction, and its percent intensities as grey levels (Ambient 50 gives RGB 128).
        /// </summary>
        public static LightSettings FromLegacyLight()
        {
            OpenTK.Mathematics.Vector3 p = EVRALIX.Common.OpenGL.Light.Position;
            return new LightSettings
            {
                Enabled = EVRALIX.Common.OpenGL.Light.LightOn,
                Direction = new OpenTK.Mathematics.Vector3d(p.X, p.Y, p.Z),
                Ambient = Grey(EVRALIX.Common.OpenGL.Light.Ambient),
                Diffuse = Grey(EVRALIX.Common.OpenGL.Light.Diffuse),
                Specular = Grey(EVRALIX.Common.OpenGL.Light.Specular),
                GlobalAmbient = EVRALIX.Common.OpenGL.Light.GlobalAmbient / 100f,
            };
        }

        private static System.Drawing.Color Grey(float percent)
        {
            int c = (int)System.Math.Round(System.Math.Min(System.Math.Max(percent, 0f), 100f) * 2.55f);
            return System.Drawing.Color.FromArgb(c, c, c);
        }
    }
}
