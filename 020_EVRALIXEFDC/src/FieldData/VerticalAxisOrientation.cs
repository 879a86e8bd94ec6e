namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Ordering of k-indices along a vertical profile curve of the mesh.
    /// WaterColumnBottomUp: k=1 at bed, k=KC at water surface (water column cells).
    /// BedTopDown: k=1 at sediment-water interface, k=KB at bottom (bed cells, top-down ordering).
    /// BedBottomUp: k=1 at bottom, k=KB at SWI (bed cells, bottom-up ordering).
    /// </summary>
    public enum VerticalAxisOrientation
    {
        WaterColumnBottomUp,
        /// <summary>
        /// The two bed orientations differ only in which end has k=1, so check this before reading
        /// bed layers by k.
        /// </summary>
        BedTopDown,
        BedBottomUp
    }
}
