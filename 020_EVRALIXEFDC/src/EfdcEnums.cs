using System;
using System.ComponentModel;
using EVRALIX;


namespace EVRALIX.EFDC
{
    public enum ControlType
    {
        /// <summary>
        /// Stored as a plain number, so the values 0 to 4 must stay as they are for saved models to
        /// be read back; the two time-series modes are 1 and 4, not next to each other.
        /// </summary>
        [Description("Uncontrolled Structure")]
        Uncontrolled = 0,

        [Description("Controlled using Time-Series: Linear Interpolated")]
        TimeSeriesLinear = 1,

        [Description("Controlled based on Upstream Elevation")]
        Upstream = 2,

        [Description("Controlled based on Elevation Difference")]
        Difference = 3,

        [Description("Controlled using Time-Series: Block Interpolated")]
        TimeSeriesBlock = 4,

    }

    /// <summary>   
    /// The descriptions for various binary control flags
    /// </summary>
    public enum ControlParameter
    {
        
        [Description("Uncontroled Structure")]
        Uncontroled = 0,
        
        [Description("Opening Height")]
        Height = 1,
        
        [Description("Opening Width")]
        Width = 2,
        
        [Description("Sill Level Change")]
        Sill = 4,
        
        [Description("Number of Units")]
        Units = 8,

        [Description("Discharge")]
        Flow = 16,

        [Description("Lookup Table")]
        Curve = 32,


    }



    /// <summary>
    /// The value chooses which quantity is shown; Dye is captioned "Generic Constituent" on screen.
    /// </summary>
    public enum DataType
    {

        [Description("Bottom Elevation")]
        BottomElevation = 0,

        [Description("Water Depth")]
        WaterDepth = 1,

        [Description("Water Surface Elevation")]
        WaterSurfaceLevel = 2,
        
        [Description("Velocity")]
        Velocity = 3,

        [Description("Bed Shear Stress")]
        BedShearStress = 4,

        [Description("Salinity")]
        Salinity = 5,
       
        [Description("Temperature")]
        Temperature = 6,

        [Description("Generic Constituent")]
        Dye = 7,

        [Description("Shellfish Larvae")]
        ShellfishLarvae = 8,
       
       
       
    }

    public enum CrossSectionType
    {

        [Description("Circle")]
        Circle = 1,

        [Description("Semi-Circle")]
        SemiCircle = 2,

        [Description("Ellipse")]
        Ellipse = 3,

        [Description("Semi-Ellipse")]
        SemiEllipse = 4,

        [Description("Rectangle")]
        Rectangle = 5,

        [Description("V-Notch")]
        VNotch = 6,
        
        [Description("Trapezoid")]
        Trapezoid = 7,
        
        [Description("Parabola")]
        Parabola = 8,
        
    }

    public enum BedOption
    {
        /// <summary>
        /// Every option except AvgLays is a negative sentinel, so a non-negative number can still
        /// mean one real layer; AvgLays is 0.
        /// </summary>
        [Description("Specific Layer")]
        SpecificLayer = -1,

        [Description("All layers")]
        AllLays = -3,

        [Description("Top Layer")]
        TopLay = -2,

        [Description("Layer Averaged")]
        AvgLays = 0,

        [Description("Bottom Layer")]
        BotLay = -4,

        [Description("Min-Avg-Max")]
        MinMaxAvg = -5,

        [Description("Fixed Depth")]
        FixedDepth = -6,

        /// <summary>
        /// FractionThickness and MassThickness both carry this caption, so the two cannot be told
        /// apart by menu text.
        /// </summary>
        [Description("Specified Thickness from Top")]
        FractionThickness = -7,

        [Description("Specified Thickness from Top")]
        MassThickness = -8,
    }

    public enum TimeType
    {
        [Description("Dynamic Simulation Period")]
        DynSimPeriod = 0,

        [Description("Waves Simulation Period")]
        WavesSimPeriod = 1,

        [Description("Custom Simulation Period")]
        CustomSimPeriod = 2,
    }

    public enum ComparisonType
    {
        /// <summary>
        /// The short names appear in menus under the captions given here; HydraulicStructures, at
        /// 7, is spelled out.
        /// </summary>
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
        HydraulicStructures = 7
    }

    public enum ComposeType
    {
        /// <summary>
        /// Each value fixes which operand comes first: Minuend gives Base - Secondary, while
        /// Subtrahend gives Secondary - Base. With Base 5 and Secondary 2 they give 3 and -3.
        /// Dividend and Divisor are ordered the same way.
        /// </summary>
        [Description("[Base Layer] + [Secondary Layer]")]
        Addition = 0,

        [Description("[Base Layer] - [Secondary Layer]")]
        Minuend = 1,

        [Description("[Secondary Layer] - [Base Layer]")]
        Subtrahend = 2,

        [Description("[Base Layer] * [Secondary Layer]")]
        Multiplication = 3,

        [Description("[Base Layer] / [Secondary Layer]")]
        Dividend = 4,

        [Description("[Secondary Layer] / [Base Layer]")]
        Divisor = 5,

        /// <summary>
        /// Hypot combines two layers as a magnitude, for example 3 and 4 give 5.
        /// </summary>
        [Description("√([Base Layer]² + [Secondary Layer]²)")]
        Hypot = 6
    }

    public enum CellMapAction
    {
        Add = 1,
        Remove = 2
    }

    /// <summary>
    /// ShowIJ labels cells by their I,J indices and ShowL by their L index; None shows no label.
    /// </summary>
    public enum CellIndices
    {
        None = 0,
        ShowIJ = 1,
        ShowL = 2
    }
}
