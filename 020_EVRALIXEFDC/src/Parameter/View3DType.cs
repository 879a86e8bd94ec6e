namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Values follow declaration order, so inserting a member renumbers the later ones; add new
    /// types at the end.
    /// </summary>
    public enum View3DType
    {
        /// <summary>
        /// Zero value, so an unset view type is None.
        /// </summary>
        None,                   //  value = 0
        SurfaceGradient,        // 2d contour at top of water column - surface layer
        SurfaceShade,           // 2d raster image at top of water column - surface layer
        BottomGradient,         // 2d contour at bottom of column/sediment bed layer
        BottomShade,            // 2d raster image at bottom of column/sediment bed layer
        VolumeWC,               // 3d contour fill in z direction thru the water column
        VolumeBed,
        VolumeZLJ,              // 3d contour fill in z direction thru the sediment bed
        VectorSurface,          // 3d vector surface flow
        VectorWC,
        VectorBed,
        SurfaceTrack,            // 3d feature tracks on water surface
        BottomTrack,            // 3d feature tracks on water column bottom
        // names the 001 view layers use
        View2D, Layer3D, SurfaceLayer, Selection, Bottom, BottomLayer, BottomCell, BottomCenter, WaterColumn, WaterColumnCenter,
        Surface, Bed, TopBottom, Grid, SEDIMENT, WATERQUALITY
    }

}
