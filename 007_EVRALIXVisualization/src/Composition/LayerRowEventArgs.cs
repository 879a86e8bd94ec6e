namespace EVRALIX.Visualization.Composition;

/// <summary>
/// Identifies which <see cref="LayerRow"/> a request raised from the layer UI is about.
/// </summary>
public sealed class LayerRowEventArgs : EventArgs
{
    internal LayerRowEventArgs(LayerRow row)
    {
        // Row is a struct copy, so its flags won't follow later changes, although Node still
        // refers to the live node.
        this.Row = row;
    }

    /// <summary>
    /// A snapshot (value type) of the row the request is about.
    /// </summary>
    public LayerRow Row { get; }
}
