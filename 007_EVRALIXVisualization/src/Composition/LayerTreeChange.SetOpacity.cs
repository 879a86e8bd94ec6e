/*
 * Immutable change record pairing a node id with an opacity value held as a double.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record SetOpacity(LayerNodeId Id, double Value) : LayerTreeChange;
}
