/*
 * Immutable change record naming a node by id, with its new optional parent and index.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record MoveNode(LayerNodeId Id, LayerNodeId? NewParent, int NewIndex) : LayerTreeChange;
}
