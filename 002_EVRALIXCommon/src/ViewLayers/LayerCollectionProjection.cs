using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.OpenGL;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering.OpenGL;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Mirror of a legacy LayerManager stack as a pure-engine LayerCollection, in order, so it can be
    /// composited by EVRALIX.Visualization.Composition.MapComposer in place of the lab's Layer.Draw loop.
    /// Each base Layer gets one LegacyLayerMapAdapter (cached by reference); native layers (WMS/WFS)
    /// also expose their native children right after their adapter.
    ///
    /// Ownership: the lab still updates/draws/queries legacy Layers; this just projects them. Geometry
    /// hit-testing from the composer goes through the adapter until per-layer engine layers own geometry.
    /// </summary>
    public sealed class LayerCollectionProjection : IDisposable
    {
        private readonly LayerManager _manager;
        private readonly Action<LegacyLayerMapAdapter> _configureAdapter;
        private readonly LayerCollection _collection = new LayerCollection();
        /// <summary>
        /// Keyed by identity, so Equals or GetHashCode overrides on Layer cannot merge or lose
        /// adapters.
        /// </summary>
        private readonly Dictionary<Layer, LegacyLayerMapAdapter> _adapters = new(ReferenceEqualityComparer.Instance);
        private readonly List<Layer> _native = new();
        private readonly bool _reverseOrder;
        private bool _disposed;

        public LayerCollectionProjection(LayerManager manager, Action<LegacyLayerMapAdapter> configureAdapter = null, bool reverseOrder = false)
        {
            _manager = manager ?? throw new ArgumentNullException(nameof(manager));
            _configureAdapter = configureAdapter;
            _reverseOrder = reverseOrder;
            Rebuild();
            _manager.OnLayerListChanged += OnLayerListChanged;
        }

        /// <summary>The composed stack in LayerManager order (bottom -> topmost).</summary>
        public LayerCollection Collection => _collection;

        /// <summary>The adapter for a legacy layer (so the lab can map composer hits back to it), or null.</summary>
        public LegacyLayerMapAdapter AdapterFor(Layer legacy) => legacy != null && _adapters.TryGetValue(legacy, out var a) ? a : null;

        /// <summary>
        /// Alignment hook: call before <see cref="MapComposer.Draw"/> on native 3D viewers so each WMS/WFS
        /// layer hands its legacy viewer to its native rendering before drawing.
        /// No-op for non-native layers.
        /// </summary>
        public void SyncNative()
        {
            for (int i = 0; i < _native.Count; i++)
            {
                var layer = _native[i];
                ((ILayerNativeRender)layer).SyncNative(layer.Viewer);
            }
        }

        /// <summary>
        /// Draw the projected stack in order, replacing the lab's inner Layer.Draw loop for slice 3. Base
        /// (legacy) layers go through their adapter under a host-space pass; native-engine layers draw
        /// directly through a pixel-space render pass, which is closed again before the next adapter draws.
        /// </summary>
        public void RenderStack(Viewer viewer)
        {
            if (viewer == null) return;
            var view = viewer.Camera2DForBridge();
            if (view == null)
            {
                // No engine viewport: only the legacy adapters draw, without a host context.
                foreach (var layer in _collection)
                    if (layer.Visible && layer is LegacyLayerMapAdapter) layer.Render(null, null);
                return;
            }
            // The try/finally below ends inside this scope, so the pixel pass is always disposed
            // before the host pass.
            using var host = MapLayerBridge.RendererFor(viewer).BeginHostSpacePass(view);
            GLRenderPass? pxPass = null;
            try
            {
                foreach (var layer in _collection)
                {
                    if (!layer.Visible) continue;
                    if (layer is LegacyLayerMapAdapter)
                    {
                        // Closing the pixel pass here keeps legacy drawing under the host pass
                        // alone. Consecutive native children still share one pass, so adapter,
                        // child, child, adapter opens exactly one pixel pass.
                        pxPass?.Dispose();
                        pxPass = null;
                        layer.Render(host.Context, view);
                    }
                    else
                    {
                        // Opened lazily, so a stack without native children never begins a pixel
                        // pass.
                        pxPass ??= MapLayerBridge.RendererFor(viewer).BeginPixelSpacePass(view);
                        layer.Render(pxPass.Value.Context, view);
                    }
                }
            }
            finally
            {
                pxPass?.Dispose();
            }
        }

        private void OnLayerListChanged(object sender, EventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Items are removed from the end, so each index stays valid as items go.
            for (int i = _collection.Count - 1; i >= 0; i--)
                _collection.Remove(_collection[i]);
            _native.Clear();
            var ordered = new List<Layer>();
            // Only Layer items are projected; anything else in the manager is skipped.
            foreach (var item in _manager)
                if (item is Layer l) ordered.Add(l);
            if (_reverseOrder) ordered.Reverse();
            var live = new HashSet<Layer>(ReferenceEqualityComparer.Instance);
            foreach (var legacy in ordered)
            {
                // Adapters are reused by reference, so the configure callback runs once per layer
                // and settings made on an adapter survive rebuilds.
                if (!_adapters.TryGetValue(legacy, out var adapter))
                {
                    adapter = LegacyLayerMapAdapter.Create(legacy);
                    _configureAdapter?.Invoke(adapter);
                    _adapters[legacy] = adapter;
                }
                _collection.Add(adapter);
                if (legacy is ILayerNativeRender native)
                {
                    // Engine child draws the content through an engine pass; suppress the parent's legacy Draw.
                    adapter.RenderEnabled = false;
                    _native.Add(legacy);
                    // Native children go straight after their adapter, so they sit at the parent's
                    // place in the stack.
                    foreach (var child in native.NativeLayers) _collection.Add(child);
                }
                live.Add(legacy);
            }
            // After the loop every live layer has an adapter, so equal counts mean nothing is
            // stale and the scan is skipped.
            if (_adapters.Count != live.Count)
                foreach (var gone in _adapters.Keys.Where(k => !live.Contains(k)).ToList()) _adapters.Remove(gone);
        }

        public void Dispose()
        {
            // Repeat calls do nothing. The collection and cached adapters are kept; only the
            // manager subscription is dropped.
            if (_disposed) return;
            _disposed = true;
            _manager.OnLayerListChanged -= OnLayerListChanged;
        }
    }
}
