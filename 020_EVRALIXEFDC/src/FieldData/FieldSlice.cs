namespace EVRALIX.EFDC.FieldData;

/// <summary>
/// A full rectangular, time-shaped result: the population an
/// <see cref="ILayout"/> declares, expressed as arrays (one per series)
/// indexed by the <i>logical</i> position the layout maps out of, with
/// the absolute time it was computed for.
/// </summary>
public sealed record class FieldSlice : FieldProduct
{
    /// <summary>
    /// Per-series value arrays. <c>Values[series]</c> has one element
    /// per logical position the layout maps out of. May be null.
    /// </summary>
    public float[][] Values { get; init; }

    /// <summary>Series 0 shortcut for single-series consumers.</summary>
    public float[] Primary => this.Values == null || this.Values.Length == 0 ? null : this.Values[0];

    /// <inheritdoc/>
    public override bool HasValues => this.Values != null;

    /// <summary>Absolute time this slice is for.</summary>
    public TimeRef Time { get; init; }
}
