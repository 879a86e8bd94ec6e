/*
 * Immutable change record that identifies its target node only by id.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record RemoveNode(LayerNodeId Id) : LayerTreeChange;
}
