namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Values follow declaration order, so inserting a member renumbers every later one and changes
    /// any stored integer.
    /// </summary>
    public enum ViewLayerKind
    {
        Base,               // BaseLayer (GridCanvas)
        Surface,            // SurfaceLayer (SurfaceCanvas)
        SurfaceOil,         // SurfaceOilLayer (SurfaceCanvas)
        Vector2D,           // Vector2dLayer
        Vector3D,           // Vector3dLayer
        Volume,             // VolumeLayer
        Drifters,           // GLDrifterLayer
        ShipTrack,          // ShipTrackLayer
        PropWashMesh,       // PropWashMeshLayer
        CycloneTracks,      // GLCycloneTracksLayer
        Grid,               // EFDCGridLayer
        GridMask,           // EFDCGridMaskLayer
        GridConnections,    // EFDCGridConnectionsLayer
        ChannelModifiers,   // ChannelModifiersLayer
        CellIndices,        // CellIndicesLayer
        Boundaries,         // BoundaryConditonsLayer
        Stations,           // StationsLayer
        Mhk,                // MHK turbine layers
        Calibration,        // CalibrationLayer
        /// <summary>
        /// Last member; adding new kinds after it keeps existing numbers unchanged.
        /// </summary>
        SubDomainBoundaries, // SubDomainBoundaryLayer
        // The legacy layer-option codes (FieldRequest.LegacyLayerOption) that the velocity parameters test for
        Sigma = -2,               // at a depth below the surface
        Layer = -3,               // at an elevation, read against the bottom elevation
        Withdrawal = -4,          // the withdrawal value of the boundary group's cells
        VerticalIntegration = -5  // every layer
    }
}
