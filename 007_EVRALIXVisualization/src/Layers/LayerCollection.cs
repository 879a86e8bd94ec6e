using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Query;

namespace EVRALIX.Visualization.Layers;

/// <summary>Ordered stack of map layers -- first to last, bottom to top.
/// CollectionChanged covers structural changes only; content changes flow through a layer's own Invalidated, forwarded as LayerInvalidated.</summary>
public sealed class LayerCollection : IEnumerable<MapLayer>
{
    readonly List<MapLayer> _layers = [];

    public event EventHandler? LayerInvalidated;
    public event EventHandler? CollectionChanged;

    public int Count => _layers.Count;
    public MapLayer this[int index] => _layers[index];

    public void Add(MapLayer layer)
    {
        _layers.Add(layer);
        // One subscription per Add, so a layer added twice is listed and subscribed twice. Each
        // Remove drops one of each.
        layer.Invalidated += OnLayerInvalidated;
        CollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool Remove(MapLayer layer)
    {
        if (!_layers.Remove(layer))
            return false;
        // Unsubscribing only after a successful removal keeps subscriptions matched to entries
        // held.
        layer.Invalidated -= OnLayerInvalidated;
        CollectionChanged?.Invoke(this, EventArgs.Empty);
        return true;

    }

    public void Move(int fromIndex, int toIndex)
    {
        // toIndex counts positions after the layer is taken out: moving 0 to 2 in [A,B,C] gives
        // [B,C,A].
        var layer = _layers[fromIndex];
        _layers.RemoveAt(fromIndex);
        _layers.Insert(toIndex, layer);
        CollectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Draws each visible layer in order. When contextFor is given, layers with IsScreenSpace = true are drawn in a screen-space viewport with the context it supplies; other layers use the given ctx/view.</summary>
    public void Render(IRenderContext ctx, IViewport view, Func<IViewport, IRenderContext>? contextFor = null)
    {
        ScreenViewport? screen = null;
        foreach (var layer in _layers)
        {
            if (!layer.Visible)
                continue;
            if (contextFor is not null && layer.IsScreenSpace)
            {
                // Made at most once per pass and shared by every screen-space layer, sized to the
                // current view.
                screen ??= new ScreenViewport(view.WidthPx, view.HeightPx);
                layer.Render(contextFor(screen), screen);
                // After any screen-space layer, later world layers draw with contextFor(view) and
                // no longer with the ctx passed in.
                ctx = contextFor(view);

            }
            else
                layer.Render(ctx, view);
        }


    }

    /// <summary>Hits from every visible selectable layer that can answer a spatial query, in reverse draw order: the layer drawn last (on top) answers first. Layers that can't are skipped.</summary>
    public IEnumerable<FeatureHit> Query(SpatialFilter filter, IViewport view)
    {
        for (var i = _layers.Count - 1; i >= 0; --i)
        {
            var layer = _layers[i];
            if (!layer.Visible || !layer.IsSelectable)
                continue;
            if (layer is ISpatialQueryable queryable)
                foreach (var hit in queryable.Query(filter, view))
                    yield return hit;
        }
    }
    /// <summary>
    /// The sender stays the layer, not this collection, so handlers can tell which layer changed.
    /// </summary>
    private void OnLayerInvalidated(object? sender, EventArgs e) =>
        LayerInvalidated?.Invoke(sender, e);

    public IEnumerator<MapLayer> GetEnumerator() => _layers.GetEnumerator();
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}
