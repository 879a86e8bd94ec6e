namespace EVRALIX.Visualization.Composition;

/// <summary>
/// Payload of <see cref="LayerTree.Changed"/>: the applied transaction, and
/// whether it changed the tree's structure.
/// </summary>
public sealed class LayerTreeChangedEventArgs : EventArgs
{
    /// <summary>
    /// LayerTreeSelection reconciles only when StructureChanged is true. An add, remove or move
    /// reported as false would leave a removed node selected.
    /// </summary>
    internal LayerTreeChangedEventArgs(LayerTreeTransaction transaction, bool structureChanged)
    {
        Transaction = transaction;
        StructureChanged = structureChanged;
    }

    /// <summary>The transaction that was applied.</summary>
    public LayerTreeTransaction Transaction { get; }

    /// <summary>True when nodes were added, removed or moved.</summary>
    public bool StructureChanged { get; }
}
