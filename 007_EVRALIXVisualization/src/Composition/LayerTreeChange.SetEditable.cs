/*
 * Immutable change record pairing a node id with the editable flag to set.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetEditable(LayerNodeId Id, bool Value) : LayerTreeChange;
}
