using System.Collections.ObjectModel;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Visualization.Composition;

/// <summary>
/// An immutable snapshot of the layers a map control should draw, in draw order.
/// </summary>
/// <remarks>
/// <para>
/// This is deliberately more than a flat list of <see cref="MapLayer"/> instances. Its
/// <see cref="Version"/> identifies when the structure has changed, and its entries carry the layers' <b>effective
/// opacity</b>, so a renderer can draw from the snapshot without re-deriving draw order from the tree.
/// </para>
/// </remarks>
public sealed class LayerDrawList
{
    /// <summary>
    /// Internal, so only this assembly can build a snapshot, and the version and entries always
    /// come in together.
    /// </summary>
    internal LayerDrawList(int version, List<Entry> entries)
    {
        this.Version = version;
        // ReadOnlyCollection wraps the list rather than copying it, so the snapshot stays
        // unchanged only if the caller never mutates the list it passed in.
        this.Entries = new ReadOnlyCollection<Entry>(entries);
    }

    /// <summary>
    /// The composition version this snapshot was taken at. Compare it with the composition's current version to
    /// discover when the snapshot has gone stale.
    /// </summary>
    public int Version { get; }

    /// <summary>
    /// The drawable layers in draw order (lowest to highest). Each entry carries its effective opacity.
    /// </summary>
    public IReadOnlyList<Entry> Entries { get; }

    /// <summary>
    /// One drawable layer in the snapshot.
    /// </summary>
    /// <param name="Layer">The underlying layer.</param>
    /// <param name="Node">The composition leaf it belongs to — the bridge back to the tree.</param>
    /// <param name="EffectiveOpacity">The layer's effective opacity.</param>
    public readonly record struct Entry(MapLayer Layer, LayerLeafNode Node, double EffectiveOpacity);
}
