using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Defines the different 3D Options that are possible.
    /// </summary>
    public enum WCOption
    {
        /// <summary>
        /// Work with a specific layer.
        /// </summary>
        [Description("By Layer")]
        SpecificLayer = -1,
        /// <summary>
        /// Depth average for a vertical cells.
        /// </summary>
        [Description("Depth Average")]
        DepthAveraged = 0,
        /// <summary>
        /// Work with a fixed depth.
        /// </summary>
        [Description("Fixed Depth")]
        FixedDepth = -2,
        /// <summary>
        /// Work with a fixed elevation
        /// </summary>
        [Description("Fixed Elevation")]
        FixedElevation = -3,
        /// <summary>
        /// Withdrawal/Return
        /// </summary>
        [Description("Withdrawal/Return")]
        WithdrawalReturn = -4,
        /// <summary>
        /// Work with all layers.
        /// </summary>
        [Description("All Layers")]
        AllLayers = -5,
        /// <summary>
        /// Work with the Max/Min/Avg layers.
        /// </summary>
        [Description("Min-Avg-Max")]
        MinMaxAvg = -6,
        /// <summary>
        /// Work with the bottom layer
        /// </summary>
        [Description("Bottom Layer")]
        BotLay = -7,
        // The names the time series and calibration windows of 017 (frmExtractTS, frmCalibParams) give
        // these options (the same option, by the layer code they stand for).
        [Description("All Layers")] All = AllLayers,
        [Description("Depth Average")] Surface = DepthAveraged,
        [Description("Withdrawal/Return")] Bottom = WithdrawalReturn,
        [Description("Depth Average")] Average = DepthAveraged,
        [Description("Fixed Depth")] Fixed = FixedDepth,
        [Description("By Layer")] Specify = SpecificLayer,
        [Description("Fixed Depth")] SpecifyDepth = FixedDepth,
        [Description("Fixed Elevation")] SpecifyElevation = FixedElevation,
        [Description("Withdrawal/Return")] BoundaryConditions = WithdrawalReturn,
        [Description("Min-Avg-Max")] SurfaceAndBottom = MinMaxAvg,
        [Description("By Layer")] WC_LAYER = SpecificLayer,
        [Description("Fixed Depth")] WC_BOTTOM_DEPTH = FixedDepth,
        [Description("Fixed Elevation")] WC_TOP_DEPTH = FixedElevation,
        [Description("All Layers")] Total50cm = AllLayers,
        [Description("Min-Avg-Max")] Total1Meter = MinMaxAvg,
        [Description("Bottom Layer")] Total2Meters = BotLay,
        [Description("By Layer")] Water = SpecificLayer,
        [Description("Depth Average")] Markers = DepthAveraged,
        [Description("Bottom Layer")] ExtinctionCoefficient = BotLay,
    }
}
