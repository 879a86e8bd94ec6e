namespace EVRALIX.EFDC.FieldData;

/// <summary>An optional display label attached to a product (e.g. min/max statistics markers).</summary>
public sealed record FieldLabel
{
    /// <summary>Label text, e.g. "Min: 3.45 C".</summary>
    public string Text { get; init; } = "";

    /// <summary>Model X coordinate of the label anchor.</summary>
    public double X { get; init; }

    /// <summary>Model Y coordinate of the label anchor.</summary>
    public double Y { get; init; }
}
