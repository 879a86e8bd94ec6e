namespace EVRALIX.EFDC
{
    /// <summary>
    /// Different plot types that are possible.
    /// </summary>
    public enum SavedPlotType {
        /// <summary>
        /// Timeseries plot type.
        /// </summary>
        TimeSeries = 1,
        /// <summary>
        /// Vertical plot type
        /// </summary>
        VerticalProfile = 2,
        /// <summary>
        /// Longitudinal plot type 
        /// </summary>
        LongitudinalProfile = 3,
        /// <summary>
        /// 2DH plot type
        /// </summary>
        View2DH = 4,
        /// <summary>
        /// 3D plot type
        /// </summary>
        View3D = 5,
        /// <summary>
        /// 2DV plot type
        /// </summary>
        View2DV = 6
    }
}
