/*
 * Enumerations for hydraulic-structure control, structure cross-section shape, simulation period
 * choice and layer composition, each member carrying a display label in a Description attribute.
 */
using System;
using System.ComponentModel;
using EVRALIX;


namespace EVRALIX.EFDC
{
    public enum ControlType
    {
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
        
        /// <summary>
        /// ControlParameter values are powers of two, so they can be OR-ed into one number and
        /// tested bit by bit: Height | Sill = 1 | 4 = 5, all six set gives 63, and 0 means no bit
        /// is set. No [Flags] attribute is applied, so ToString on a combined value such as 5
        /// yields "5" rather than joined names.
        /// </summary>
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



    public enum CrossSectionType
    {

        /// <summary>
        /// Shapes are numbered from 1, so default(CrossSectionType) is 0 and names no shape.
        /// </summary>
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

    public enum TimeType
    {
        [Description("Dynamic Simulation Period")]
        DynSimPeriod = 0,

        [Description("Waves Simulation Period")]
        WavesSimPeriod = 1,

        [Description("Custom Simulation Period")]
        CustomSimPeriod = 2,
    }

    public enum ComposeType
    {
        /// <summary>
        /// Going by the Descriptions, with base 6 and secondary 2: Addition gives 8, Minuend 4,
        /// Subtrahend -4, Multiplication 12, Dividend 3 and Divisor about 0.333, while Hypot on 3
        /// and 4 gives 5.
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

        [Description("√([Base Layer]² + [Secondary Layer]²)")]
        Hypot = 6
    }
}
