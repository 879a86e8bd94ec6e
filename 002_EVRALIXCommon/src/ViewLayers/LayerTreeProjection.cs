using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.OpenGL;
using EVRALIX.Visualization.Composition;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering.OpenGL;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Hierarchy sibling of <see cref="LayerCollectionProjection"/>: mirrors a legacy LayerManager stack into
    /// a <see cref="LayerTree"/> (root -> topmost..bottom leaves, each a cached <see cref="LegacyLayerMapAdapter"/>),
    /// drawn from the tree's draw list instead of the lab's Layer.Draw loop. Adapters/native flavor/ordering
    /// and alignment are identical to the flat projection, but the tree also permits nested groups.
    /// The lab can flip to this and the flat projection remains.
    /// </summary>
    public sealed class LayerTreeProjection : IDisposable
    {
        private readonly LayerManager _manager;
        private readonly LayerTree _tree;
        private readonly Action<LegacyLayerMapAdapter> _configureAdapter;
        private readonly Dictionary<Layer, LegacyLayerMapAdapter> _adapters = new(ReferenceEqualityComparer.Instance);
        /// <summary>
        /// True only while SyncManagerOrder writes into the manager.
        /// </summary>
        private bool _syncing;
        private bool _disposed;

        public LayerTreeProjection(LayerManager manager, LayerTree tree, Action<LegacyLayerMapAdapter> configureAdapter = null)
        {
            _manager = manager ?? throw new ArgumentNullException(nameof(manager));
            _tree = tree ?? throw new ArgumentNullException(nameof(tree));
            _configureAdapter = configureAdapter;
            Reconcile();
            _manager.OnLayerListChanged += OnLayerListChanged;
        }

        /// <summary>The adapter for a legacy layer (so the lab can map hits back to it), or null.</summary>
        public LegacyLayerMapAdapter AdapterFor(Layer legacy) => legacy != null && _adapters.TryGetValue(legacy, out var a) ? a : null;

        /// <summary>The legacy layer owning a tree leaf (via its adapter), or null.</summary>
        public Layer LayerFor(MapLayer layer) => layer is LegacyLayerMapAdapter adapter ? adapter.LegacyLayer : null;

        /// <summary>
        /// Alignment hook: before composing on a native 3D viewer, hand each WMS/WFS layer's legacy viewer
        /// to its native rendering. No-op for non-native layers.
        /// </summary>
        public void SyncNative()
        {
            foreach (var leaf in _tree.Leaves(false))
                if (LayerFor(leaf.Layer) is ILayerNativeRender native) native.SyncNative(((Layer)native).Viewer);
        }

        /// <summary>
        /// Draw the projected tree in draw-list order, replacing the lab's inner Layer.Draw loop with the
        /// same interleaving as <see cref="LayerCollectionProjection.RenderStack"/>; a native layer's
        /// children draw in place of its adapter.
        /// </summary>
        public void RenderStack(Viewer viewer)
        {
            if (viewer == null) return;
            var drawList = _tree.GetDrawList();
            var view = viewer.Camera2DForBridge();
            if (view == null)
            {
                // No engine viewport: only non-native legacy adapters draw, without a host context.
                foreach (var entry in drawList.Entries)
                    if (entry.Node.EffectiveVisible && entry.Layer is LegacyLayerMapAdapter a && a.LegacyLayer is not ILayerNativeRender)
                        a.Render(null, null);
                return;
            }
            using var host = MapLayerBridge.RendererFor(viewer).BeginHostSpacePass(view);
            GLRenderPass? pxPass = null;
            try
            {
                foreach (var entry in drawList.Entries)
                {
                    if (!entry.Node.EffectiveVisible) continue;
                    if (entry.Layer is LegacyLayerMapAdapter adapter)
                    {
                        // A native layer's adapter is not drawn here. Its visible engine children
                        // draw in its place and share one pixel pass, which stays open across
                        // them.
                        if (adapter.LegacyLayer is ILayerNativeRender native)
                        {
                            foreach (var child in native.NativeLayers)
                            {
                                if (!child.Visible) continue;
                                pxPass ??= MapLayerBridge.RendererFor(viewer).BeginPixelSpacePass(view);
                                child.Render(pxPass.Value.Context, view);
                            }
                        }
                        else
                        {
                            // Same rule as the flat stack: close the pixel pass so the legacy draw
                            // runs under the host pass only.
                            pxPass?.Dispose(); pxPass = null;
                            adapter.Render(host.Context, view);
                        }
                    }
                    else
                    {
                        // Leaves holding plain engine layers draw in pixel space and reuse an open
                        // pixel pass.
                        pxPass ??= MapLayerBridge.RendererFor(viewer).BeginPixelSpacePass(view);
                        entry.Layer.Render(pxPass.Value.Context, view);
                    }
                }
            }
            finally
            {
                pxPass?.Dispose();
            }
        }

        /// <summary>
        /// Reorder the manager's layers to match the tree's leaves (topmost..bottom, as GetIndexedLayers
        /// reports). Needed because moving a group node via the manager (raise/lower) does not fire
        /// OnLayerListChanged, so the tree's internal order drifts while the manager's flips. Guarded so moving
        /// our reordered result back into the manager doesn't re-enter.
        /// </summary>
        public void SyncManagerOrder()
        {
            if (_disposed) return;
            var desired = new List<object>();
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (var leaf in _tree.Leaves(true))
            {
                var legacy = LayerFor(leaf.Layer);
                // A legacy layer reached through more than one leaf is placed once, at its first
                // leaf.
                if (legacy != null && seen.Add(legacy)) desired.Add(legacy);
            }
            // Append any manager items not yet in the tree.
            foreach (var item in _manager.Layers)
                if (!seen.Contains(item)) desired.Add(item);

            var current = _manager.Layers;
            // When the items already match in order by reference, nothing is written, so no
            // renumbering happens.
            if (current.Count == desired.Count)
            {
                bool same = true;
                for (int i = 0; i < current.Count; i++) if (!ReferenceEquals(current[i], desired[i])) { same = false; break; }
                if (same) return;
            }
            // Suppresses Reconcile if assigning or renumbering raises OnLayerListChanged. The
            // finally clears the flag even when either throws.
            _syncing = true;
            try { _manager.Layers = desired; _manager.RenumberLayers(); }
            finally { _syncing = false; }
        }

        private void OnLayerListChanged(object sender, EventArgs e)
        {
            if (_syncing) return;
            Reconcile();
        }

        // List-diff (not a clear+rebuild): removes leaves no longer in the manager, inserts new ones, and never
        // touches surviving leaves — so they keep their blend mode/opacity and caches.
        private void Reconcile()
        {
            var managerLayers = new List<Layer>();
            var liveSet = new HashSet<Layer>(ReferenceEqualityComparer.Instance);
            // A layer listed twice in the manager is kept once, at its first position.
            foreach (var item in _manager)
                if (item is Layer l && liveSet.Add(l)) managerLayers.Add(l);

            // Stale leaves are collected first so the tree is not changed while its leaves are
            // enumerated.
            var stale = new List<LayerLeafNode>();
            foreach (var leaf in _tree.Leaves(true))
            {
                var legacy = LayerFor(leaf.Layer);
                // Leaves not backed by a legacy adapter are left alone.
                if (legacy != null && !liveSet.Contains(legacy)) stale.Add(leaf);
            }
            foreach (var leaf in stale) _tree.Remove(leaf.Id);
            if (_adapters.Count > liveSet.Count)
            {
                var gone = new List<Layer>();
                foreach (var k in _adapters.Keys) if (!liveSet.Contains(k)) gone.Add(k);
                foreach (var k in gone) _adapters.Remove(k);
            }

            for (int i = 0; i < managerLayers.Count; i++)
            {
                var legacy = managerLayers[i];
                var adapter = EnsureAdapter(legacy);
                // Surviving leaves are never moved, even if their manager position changed;
                // SyncManagerOrder carries tree order back into the manager instead.
                if (_tree.FindLeaf(adapter) != null) continue;
                var (parent, index) = InsertionPoint(managerLayers, i);
                // The leaf id is the layer's GUID string, so the same layer gets the same id when
                // re-added.
                _tree.AddLayer(adapter, parent, index, legacy.GUID.ToString());
            }
        }

        private LegacyLayerMapAdapter EnsureAdapter(Layer legacy)
        {
            if (!_adapters.TryGetValue(legacy, out var adapter))
            {
                adapter = LegacyLayerMapAdapter.Create(legacy);
                _configureAdapter?.Invoke(adapter);
                _adapters[legacy] = adapter;
            }
            // Reasserted on every call, cached adapters included.
            if (legacy is ILayerNativeRender) adapter.RenderEnabled = false;   // engine child draws the content
            return adapter;
        }

        /// <summary>
        /// The new-leaf insertion point derived from the manager's ordering (manager order is bottom -> topmost):
        /// directly above the nearest existing sibling below, else directly below the nearest above, else append
        /// to the root. Keeps newly added layers/groups in their manager position instead of always topmost.
        /// </summary>
        private (LayerGroupNode parent, int index) InsertionPoint(List<Layer> managerLayers, int i)
        {
            // The last manager layer skips both searches and always goes to the end of the root.
            if (i < managerLayers.Count - 1)
            {
                // Layers are inserted in ascending manager order, so later ones may not have
                // leaves yet, and the search runs on to the first that does. For manager A, B, C
                // with only C placed at index 3 of its group, B goes to index 3 and pushes C to 4.
                for (int j = i + 1; j < managerLayers.Count; j++)
                    if (TryFindLeaf(managerLayers[j], out var belowLeaf))
                        return (belowLeaf.Parent, belowLeaf.Parent.Children.IndexOf(belowLeaf));
                // With only A placed at index 3, B goes to index 4, right after it.
                for (int j = i - 1; j >= 0; j--)
                    if (TryFindLeaf(managerLayers[j], out var aboveLeaf))
                        return (aboveLeaf.Parent, aboveLeaf.Parent.Children.IndexOf(aboveLeaf) + 1);
            }
            return (_tree.Root, _tree.Root.Children.Count);
        }

        private bool TryFindLeaf(Layer legacy, out LayerLeafNode leaf)
        {
            leaf = _adapters.TryGetValue(legacy, out var adapter) ? _tree.FindLeaf(adapter) : null;
            return leaf != null;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _manager.OnLayerListChanged -= OnLayerListChanged;
        }
    }
}
