using System.Collections.ObjectModel;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// One applied batch of <see cref="LayerTreeChange"/> values, with the changes
/// that undo it and the tree versions before and after.
/// </summary>
public sealed class LayerTreeTransaction
{
    /// <summary>
    /// Versions bracket the batch, and an empty batch may share its before and after version.
    /// </summary>
    internal LayerTreeTransaction(List<LayerTreeChange> applied, List<LayerTreeChange> inverse, int versionBefore, int versionAfter)
    {
        // ReadOnlyCollection wraps the given lists without copying them, so the creator must not
        // change them afterwards.
        Applied = new ReadOnlyCollection<LayerTreeChange>(applied);
        Inverse = new ReadOnlyCollection<LayerTreeChange>(inverse);
        VersionBefore = versionBefore;
        VersionAfter = versionAfter;
    }

    /// <summary>The changes that were applied, in order.</summary>
    public IReadOnlyList<LayerTreeChange> Applied { get; }

    /// <summary>The changes that reverse <see cref="Applied"/>.</summary>
    public IReadOnlyList<LayerTreeChange> Inverse { get; }

    /// <summary>The tree version before the batch.</summary>
    public int VersionBefore { get; }

    /// <summary>The tree version after the batch.</summary>
    public int VersionAfter { get; }

    /// <summary>True when the batch applied no change.</summary>
    public bool IsEmpty => Applied.Count == 0;
}
