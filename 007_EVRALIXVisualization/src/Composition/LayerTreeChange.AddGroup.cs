/*
 * Immutable change record carrying a group's name, id, optional parent and index.
 */
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record AddGroup(string Name, LayerNodeId Id, LayerNodeId? Parent, int Index) : LayerTreeChange;
}
