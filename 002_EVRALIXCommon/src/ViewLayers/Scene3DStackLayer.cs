using System;
using System.Collections.Generic;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// One scene layer that draws the program's view layers into the 3D scene, in the order the
    /// Snapshot gives them, with the frame's scene state (State). A layer that throws is reported
    /// to OnFault and the others are still drawn; with no state for the frame nothing is drawn.
    /// </summary>
    public sealed class Scene3DStackLayer : MapLayer
    {
        public Scene3DStackLayer(string name) => Name = name;

        public Func<List<Layer>> Snapshot { get; set; }

        public Func<SceneState?> State { get; set; }

        public Action<Layer, Exception> OnFault { get; set; }

        public override void Render(IRenderContext ctx, IViewport view)
        {
            if (Snapshot == null || State?.Invoke() is not SceneState state) return;
            foreach (Layer layer in Snapshot())
            {
                try
                {
                    layer.DrawScene(ctx, in state, view);
                }
                catch (Exception ex)
                {
                    OnFault?.Invoke(layer, ex);
                }
            }
        }
    }
}
