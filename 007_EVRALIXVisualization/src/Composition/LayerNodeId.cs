namespace EVRALIX.Visualization.Composition;

/// <summary>
/// A session-scoped identity for a <see cref="LayerTreeNode"/>, fixed for the node's lifetime.
/// </summary>
/// <remarks>
/// Backed by a 32-hex-character lowercase <see cref="Guid"/> (no dashes) and treated as opaque — never
/// parsed or reformatted, only compared.
/// </remarks>
/// <param name="Value">Zero-length when uninitialized; otherwise a 32-hex-character lowercase Guid.</param>
public readonly record struct LayerNodeId(string Value)
{
    /// <summary>Creates a new, unique id.</summary>
    public static LayerNodeId New()
    {
        // The "N" format gives 32 lowercase hex digits with no dashes.
        return new LayerNodeId(Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// Whether this id was never assigned (a <c>default(LayerNodeId)</c> value, not a <see cref="New"/> one).
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            // A default(LayerNodeId) holds a null Value, so the null check covers it as well as an
            // empty string.
            return string.IsNullOrEmpty(this.Value);
        }
    }

    /// <summary>
    /// <see cref="Value"/> if assigned, or <c>"(empty)"</c> for an uninitialized <c>default(LayerNodeId)</c> id.
    /// </summary>
    public override string ToString()
    {
        if (!this.IsEmpty)
        {
            return this.Value;
        }

        // A real id is always 32 hex digits, so it can never print as this placeholder.
        return "(empty)";
    }
}
