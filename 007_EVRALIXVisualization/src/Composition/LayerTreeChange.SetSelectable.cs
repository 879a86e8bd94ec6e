/*
 * Immutable change record pairing a node id with the selectable flag to set.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetSelectable(LayerNodeId Id, bool Value) : LayerTreeChange;
}
