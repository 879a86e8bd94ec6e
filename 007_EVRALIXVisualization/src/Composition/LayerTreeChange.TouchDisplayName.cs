/*
 * Immutable change record carrying only a node id, with no further data.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record TouchDisplayName(LayerNodeId Id) : LayerTreeChange;
}
