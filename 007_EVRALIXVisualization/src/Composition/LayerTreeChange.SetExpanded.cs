/*
 * Immutable change record pairing a node id with the expanded flag to set.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetExpanded(LayerNodeId Id, bool Value) : LayerTreeChange;
}
