using System.Drawing;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using PenStyle = EVRALIX.Visualization.Styles.PenStyle;
using System;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Bridges a pure-engine <see cref="MapLayer"/> into the legacy <see cref="Layer"/> update/draw path.
    /// The engine layer centralizes names, visibility flags, legend, and queryable capabilities; this
    /// adapter keeps HUD/label compatibility until lab layers migrate to <see cref="IPointLayer"/> directly.
    /// </summary>
    public class MapLayerAdapter : Layer
    {
        public MapLayerAdapter(MapLayer mapLayer, int id) : base(id)
        {
            MapLayer = mapLayer ?? throw new ArgumentNullException(nameof(mapLayer));
        }

        /// <summary>
        /// For subclasses. It uses the base Layer's parameterless constructor, so no id is passed.
        /// </summary>
        protected MapLayerAdapter(MapLayer mapLayer)
        {
            MapLayer = mapLayer ?? throw new ArgumentNullException(nameof(mapLayer));
        }

        public MapLayer MapLayer { get; }

        public override LegendContent GetLegend() => MapLayer.GetLegend();

        public override void Draw(Viewer viewer)
        {
            // Draws at most once until IsReDrawn is cleared again. Hidden layers leave the flag
            // unchanged.
            if (!m_visible || IsReDrawn)
                return;
            // Stored before the viewport check, so the viewer is kept even when nothing draws.
            m_viewer = viewer;
            // Bridge renders through the orthographic 2D camera (world=host). A native renderer binds no viewport
            // and draws nothing here -- the lab drives the current viewer through the composed engine path.
            var view = viewer.Camera2DForBridge();
            // Marked drawn even without a viewport, so later calls skip until the flag is cleared.
            if (view == null) { IsReDrawn = true; return; }
            // The hook runs only when a viewport exists, right before the bridge render.
            OnBeforeRender(viewer, view);
            MapLayerBridge.Render(viewer, view, MapLayer);
            IsReDrawn = true;
        }

        protected virtual void OnBeforeRender(Viewer viewer, IViewport view)
        {
            // Subclasses may publish legacy HUD labels or other GL-context hints before drawing.
        }

        protected static ImageBuffer ToImageBuffer(Bitmap bitmap) => MapLayerBridge.ToImageBuffer(bitmap);

        protected static PenStyle ToPenStyle(Pen pen) => MapLayerBridge.ToPenStyle(pen);

        protected static TextStyle ToTextStyle(LabelStyle style) => MapLayerBridge.ToTextStyle(style);
    }
}
