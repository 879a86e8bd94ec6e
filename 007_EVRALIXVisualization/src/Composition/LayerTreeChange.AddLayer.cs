/*
 * Immutable change record carrying a MapLayer with its id, optional parent, index and optional
 * persistent key.
 */
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record AddLayer(MapLayer Layer, LayerNodeId Id, LayerNodeId? Parent, int Index, string? PersistentKey) : LayerTreeChange;
}
