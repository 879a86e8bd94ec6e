namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Types of 3D visualization layers available in EFDC
    /// </summary>
    public enum View3DType
    {
        /// <summary>
        /// No 3D layer active
        /// </summary>
        None,
        
        /// <summary>
        /// Surface water gradient (colored by surface values)
        /// </summary>
        SurfaceGradient,
        
        /// <summary>
        /// Surface water shading (3D shaded surface)
        /// </summary>
        SurfaceShade,
        
        /// <summary>
        /// Bottom gradient (colored by bottom values)
        /// </summary>
        BottomGradient,
        
        /// <summary>
        /// Bottom shading (3D shaded bottom)
        /// </summary>
        BottomShade,
        
        /// <summary>
        /// Volume WC (Water Column volume)
        /// </summary>
        VolumeWC,
        
        /// <summary>
        /// Volume Bed (Sediment bed volume)
        /// </summary>
        VolumeBed,
        
        /// <summary>
        /// Volume ZLJ (Section layer bed volume)
        /// </summary>
        VolumeZLJ,
        
        /// <summary>
        /// Surface velocity vectors
        /// </summary>
        VectorSurface,
        
        /// <summary>
        /// Water column velocity vectors
        /// </summary>
        VectorWC,
        
        /// <summary>
        /// Bed velocity vectors
        /// </summary>
        VectorBed,
        
        /// <summary>
        /// Surface flow tracking
        /// </summary>
        SurfaceTrack,
        
        /// <summary>
        /// Bottom flow tracking
        /// </summary>
        BottomTrack
    }
}
