namespace EVRALIX.EFDC;

/// <summary>One categorical legend entry: a domain level, its label, and its cell count.</summary>
public sealed record DomainLegendEntry(int Id, string Label, int Count);
