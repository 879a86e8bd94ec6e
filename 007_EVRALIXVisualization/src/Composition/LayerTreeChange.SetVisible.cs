/*
 * Immutable change record pairing a node id with the visible flag to set.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetVisible(LayerNodeId Id, bool Value) : LayerTreeChange;
}
