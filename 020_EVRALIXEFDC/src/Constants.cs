using System.ComponentModel;

namespace EVRALIX.EFDC
{

    /// <summary>
    /// Modes use the values 0 to -8, not in declaration order. Code comparing against these numbers
    /// depends on the values, not on member order.
    /// </summary>
    public enum BedOption
    {
        [Description("By Layer")]
        SpecificLayer = -1,
        [Description("All layers")]
        AllLays  = -3,
        [Description("Top Layer")]
        TopLay = -2,
        [Description("Layer Averaged")]
        AvgLays  = 0,
        [Description("Bottom Layer")]
        BotLay   = -4,
        [Description("Min-Avg-Max")]
        MinMaxAvg=-5,
        [Description("Fixed Depth")]
        FixedDepth = -6,
        [Description("Specified Thickness from Top")]
        FractionThickness =-7,
        [Description("Specified Thickness from Top")]
        MassThickness = -8,
        // The names the time series and calibration windows of 017 (frmExtractTS, frmCalibParams) give
        // these options (the same option, by the layer code they stand for), and the options of their
        // own (-9 on).
        [Description("All layers")] AllLayers = AllLays,
        [Description("All layers")] EntireBed = AllLays,
        [Description("Layer Averaged")] Average = AvgLays,
        [Description("By Layer")] Specify = SpecificLayer,
        [Description("By Layer")] BED_LAYER = SpecificLayer,
        [Description("Layer Averaged")] Surface = AvgLays,
        [Description("Top Layer")] TopLayer = TopLay,
        [Description("Fixed Depth")] FixedLayer = FixedDepth,
        [Description("Fixed Depth")] BED_DEPTH = FixedDepth,
        [Description("Specified Thickness from Top")] FixedLayerZ = MassThickness,
        [Description("Specified Thickness from Top")] BED_TISS_1 = FractionThickness,
        [Description("Specified Thickness from Top")] FixedLayerN = FractionThickness,
        [Description("Specified Thickness from Top")] BED_TISS_PERC = MassThickness,
        [Description("Min-Avg-Max")] SegmentMinAvgMax = MinMaxAvg,
        [Description("Active Layer Min-Avg-Max")] ActiveLayerMinAvgMax = -9,
        [Description("Bottom Layer")] BelowActive = BotLay,
        [Description("Top Layer")] Burial = TopLay,
        [Description("Specified Thickness from Top")] Flux = FractionThickness,
        [Description("Specified Thickness from Top")] FluxCoefficient = MassThickness,
        [Description("Fixed Depth")] TotalFlux = FixedDepth,
        [Description("Layer 1 (NSDL)")] Layers1_NSDL = -15,
        [Description("Layer 1 (NSDM)")] Layers1_NSDM = -16,
        [Description("Layers 6 (KBT)")] Layers6_KBT = -17,
        [Description("All layers")] Markers = AllLays,
        [Description("None")] NONE = -19,
        [Description("Top Layer")] SAV = TopLay,
        [Description("Layer Averaged")] Sediment = AvgLays,
        [Description("By Layer")] Water = SpecificLayer,
    }
    /// <summary>
    /// Plain values, not flags: 3 is not a member.
    /// </summary>
    public enum CellIndices
    { 
        None=0,
        ShowIJ=1,
        ShowL=2
    }
    /// <summary>
    /// No member has the value 0, so default(CellMapAction) is not a named action.
    /// </summary>
    public enum CellMapAction
    {
        Add = 1,
        Remove = 2
    }
    public enum CheckSeverity
    {
        Info=0,
        Warning=1,
        Error=2
    }
    /// <summary>
    /// Numbering starts at 1, so the default value 0 is not a named comparison type.
    /// </summary>
    public enum ComparisonType
    {        
        [Description("Time Series Comparison")]
        TS = 1,
        [Description("Correlation Plot")]
        CP = 2,
        [Description("Vertical Profile Comparison")]
        VP = 3,
        [Description("High Frequency Comparison")]
        HF = 4,
        [Description("Flux Comparison")]
        FX = 5,
        [Description("Cruise Profile Plot")]
        CR = 6,

        [Description("Hydraulic Structures")]
        HydraulicStructures = 7,

        // The names the calibration time series window (016) gives: no comparison picked yet,
        // and the flow (flux) series.
        [Description("All")]
        All = 0,
        [Description("Flux Comparison")]
        Flow = FX
    }
    public enum CutSide
    {
        Low      = 0,
        High     = 1
    }
    public enum DataType
    {
        [Description("Bottom Elevation")]
        BottomElevation=0,
        [Description("Water Depth")]
        WaterDepth=1,
        [Description("Water Surface Elevation")]
        WaterSurfaceLevel=2,
        [Description("Velocity")]
        Velocity=3,
        [Description("Bed Shear Stress")]
        BedShearStress=4,
        [Description("Salinity")]
        Salinity=5,
        [Description("Temperature")]
        Temperature=6,
        /// <summary>
        /// Dye is shown to users as "Tracer".
        /// </summary>
        [Description("Tracer")]
        Dye=7,
        [Description("Shellfish Larvae")]
        ShellfishLarvae=8,
    }
    
    public enum DeckChangeKind
    {
        Changed,
        Added,
        Removed,
    }
    /// <summary>
    /// Opposite faces sum to 3, so 3 - d gives the opposite face: West 1 gives East 2, and South 0
    /// gives North 3.
    /// </summary>
    public enum FaceDirection
    {
        South     = 0,
        West      = 1,
        East      = 2,
        North     = 3
    }

    public static class EESection
    {
        public const string View3D="3DView";
        public const string View2DH = "2DHView";
        public const string View2D = "View2D";
        public const string View2DV = "2DVView";
        public const string CellMapView = "CellMapView";
        public const string ChartLayout = "ChartLayout";
        public const string TS = "TimeSeries";
        public const string VP = "VProfile";
        public const string LP = "LProfile";
        public const string FluxPlots = "FluxPlots";

    }

    public static class FileHF
    {
        public const string HYD = "HFRE_HYD_";            
        public const string WC = "HFRE_WC_";
        public const string WQ = "HFRE_WQ_";
    }

}
