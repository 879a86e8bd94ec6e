/*
 * Immutable change record pairing a node id with the labeled flag to set.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetLabeled(LayerNodeId Id, bool Value) : LayerTreeChange;
}
