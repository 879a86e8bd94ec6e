namespace EVRALIX.Common.Geometry
{
    /// <summary>
    /// Kind of primitive found in an undirected graph: a closed minimal cycle or an open filament.
    /// </summary>
    public enum GraphPrimitiveType
    {
        MinimalCycle,
        Filament
    }
}
