namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Canonical vertical-reduction mode a carrier exposes from its GetValue(cell, layer) path.
    ///
    /// This enum describes a carrier's internal output shape and is deliberately separate
    /// from the user-facing ViewMode picker.
    /// </summary>
    public enum VerticalModeKind
    {
        /// <summary>
        /// Zero value, so a default or uninitialized field reads as Unspecified.
        /// </summary>
        Unspecified = 0,        // carrier has not declared its mode (transient)

        // ---- Water-column modes ----
        SpecificLayer = 1,      // layer = specified k; GetValue(cell, k) reads a single WC layer
        DepthAveraged = 2,      // vertical mean over WC
        FixedDepth = 3,         // i,j,z lookup at user-specified depth from water surface
        FixedElevation = 4,     // i,j,z lookup at user-specified elevation
        FlowWeighted = 5,       // vertical integral of speed*value ~ flow rate
        AllLayers = 6,          // layer ignored (=-1)
        /// <summary>
        /// Only layers 0, 1 and 2 have meaning here: min, average and max.
        /// </summary>
        MinAvgMax = 7,          // layer=0 min, 1 avg, 2 max (wave / ZLJPL)
        BottomLayer = 8,        // fixed layer = KB (bottom of water column / sediment top)

        // ---- Bed modes ---- (layer selects bed layer rather than WC layer)
        BedSpecificLayer = 20,   // layer = specified bed layer
        /// <summary>
        /// Bed modes occupy 20-28 and water-column modes 1-8; keep new members inside the matching
        /// range.
        /// </summary>
        BedLayerAveraged = 21,   // bed analog of DepthAveraged (masked bed average)
        BedTopLayer = 22,        // fixed layer = 2   (EFDC 1-based tbs index)
        BedAllLayers = 23,       // layer ignored
        BedBottomLayer = 24,     // fixed layer = LBED (underlying bed stratum)
        BedMinAvgMax = 25,       // layer = 0 min, 1 avg, 2 max (ZLJPL bed)
        BedFixedDepth = 26,      // elevation-indexed bed lookup (FieldBedDep)
        BedFractionThickness = 27,  // mass / bulk density / fraction (FSED*BDENB etc.)
        BedMassThickness = 28,   // direct bed mass / thickness quantities (BDENS, BELEVB)

        /// <summary>
        /// 99 sits outside both the 1-8 and 20-28 ranges.
        /// </summary>
        RawOption = 99           // escape hatch - legacy RawOption/Raw2nd/RawAccess carriers
    }
}
