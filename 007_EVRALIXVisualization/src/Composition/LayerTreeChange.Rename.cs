/*
 * Immutable change record pairing a node id with the name it should take.
 */
namespace EVRALIX.Visualization.Composition;

public abstract partial record LayerTreeChange
{
    public sealed record Rename(LayerNodeId Id, string Name) : LayerTreeChange;
}
