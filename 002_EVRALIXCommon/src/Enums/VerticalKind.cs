namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Where a parameter lies in the vertical: the water column, the surface (air-water), the bed
    /// (water-sediment) or a flux between them. A parameter that sets none is WaterColumn or Surface
    /// by the model's layer count.
    /// </summary>
    public enum VerticalKind
    {
        WaterColumn,
        Surface,
        Vertical,
        Depth,
        Layered,
        Multiply,
        Constant,
        Static,
        BedLayerNumber,
        OneSed,
        BC_Flux,
        WC_SBC,
        WC_SSC,
    }
}
