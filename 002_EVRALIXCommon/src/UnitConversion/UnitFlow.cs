/*
 * Defines volumetric flow units scaled to cubic meters per second, and flow-per-width units scaled
 * to square meters per second. Both bases pass UnitCategory.Flow, and all offsets are 0.
 * Time-based scales divide by the seconds in the period: 3600 for an hour, 86400 for a day, 365
 * days for a year. The US units rest on the 0.0254 m inch and a 231 in³ gallon.
 */
using System;


namespace EVRALIX.Common.UnitConversion
{
    #region Flow Dimensions
    public abstract class UnitFlow : Units
    {
        public UnitFlow()
            : base()
        {
            m_Name = "Flow";
        }

        public UnitFlow(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flow, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitFlowCubicMeterPerSecond : UnitFlow
    {
        public UnitFlowCubicMeterPerSecond() : base(1800, "cubic meter per second", "m³/s", 1, 0) { }
    }
    public class UnitFlowCubicMeterPerHour : UnitFlow
    {
        /// <summary>
        /// 1 m³/h = 1 / 3600 ≈ 2.78e-4 m³/s.
        /// </summary>
        public UnitFlowCubicMeterPerHour() : base(1821, "cubic meter per hour", "m³/h", 1.0 / (60.0 * 60.0), 0) { }
    }
    public class UnitFlowCubicMeterPerDay : UnitFlow
    {
        public UnitFlowCubicMeterPerDay() : base(1810, "cubic meter per day", "m³/d", 1.0 / (24.0 * 60.0 * 60.0), 0) { }
    }
    public class UnitFlowCubicMeterPerYear : UnitFlow
    {
        /// <summary>
        /// A year is taken as 365 × 86400 = 31,536,000 s, with no leap day. The million-cubic-meter
        /// unit multiplies this by 1e6 and reuses id 1805.
        /// </summary>
        public UnitFlowCubicMeterPerYear() : base(1805, "cubic meter per year", "m³/yr", 1.0 / (365.0 * 24.0 * 60.0 * 60.0), 0) { }
    }
    public class UnitFlowMillionCubicMeterPerYear : UnitFlow
    {
        public UnitFlowMillionCubicMeterPerYear() : base(1805, "million cubic meter per year", "10⁶m³/yr", 1e6 / (365.0 * 24.0 * 60.0 * 60.0), 0) { }
    }
    public class UnitFlowGallonPerMinute : UnitFlow
    {
        /// <summary>
        /// 231 in³ × 0.0254³ ≈ 3.785e-3 m³ per gallon; divided by 60 s, that gives about 6.31e-5
        /// m³/s.
        /// </summary>
        public UnitFlowGallonPerMinute() : base(1803, "gallons per minute", "gal/min", 231 * Math.Pow(0.0254, 3) / 60, 0) { }
    }
    public class UnitFlowMegagallonPerDay : UnitFlow
    {
        /// <summary>
        /// 231E6 is 231 in³ per gallon times a million gallons; over 86400 s, that is about 0.0438
        /// m³/s.
        /// </summary>
        public UnitFlowMegagallonPerDay() : base(1803, "million gallons per day", "mgd", 231E6 * Math.Pow(0.0254, 3) / 86400, 0) { }
    }
    public class UnitFlowCubicFootPerSecond : UnitFlow
    {
        /// <summary>
        /// Scale 0.3048³ ≈ 0.0283 m³, one cubic foot per second.
        /// </summary>
        public UnitFlowCubicFootPerSecond() : base(1801, "cubic foot per second", "cfs", Math.Pow((0.0254 * 12), 3), 0) { }
    }
    public class UnitFlowLiterPerSecond : UnitFlow
    {
        public UnitFlowLiterPerSecond() : base(1819, "liter per second", "L/s", 1.0 / 1000.0, 0) { }
    }
    public class UnitFlowDaySecondFoot : UnitFlow
    {
        /// <summary>
        /// One cubic foot per second held for a day: 86400 × 0.0283 m³ gives a scale of about 2447.
        /// </summary>
        public UnitFlowDaySecondFoot() : base(0, "day-second-foot", "dsf", (24 * 60 * 60) * Math.Pow((0.0254 * 12), 3), 0) { }
    }
    #endregion

    #region Flow Per Unit Dimensions
    /// <summary>
    /// Used for flow per unit width. m³/s/m and m²/s have the same dimension, so both take scale 1.
    /// </summary>
    public abstract class UnitFlowRate : Units
    {
        public UnitFlowRate()
            : base()
        {
            m_Name = "Flow";
        }

        public UnitFlowRate(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flow, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitCubicMeterPerSecondPerMeter : UnitFlowRate
    {
        public UnitCubicMeterPerSecondPerMeter() : base(4700, "cubic meter per second per meter", "m³/s/m", 1, 0) { }
    }
    public class UnitSquareMeterPerSecond : UnitFlowRate
    {
        public UnitSquareMeterPerSecond() : base(4702, "square meter per second", "m²/s", 1, 0) { }
    }
    public class UnitCubicFootPerSecondPerFoot : UnitFlowRate
    {
        /// <summary>
        /// ft³/s per ft reduces to ft²/s, so both units use 0.3048² ≈ 0.0929 m².
        /// </summary>
        public UnitCubicFootPerSecondPerFoot() : base(4718, "cubic foot per second per foot", "ft³/s/ft", Math.Pow((0.0254 * 12), 2), 0) { }
    }
    public class UnitSquareFootPerSecond : UnitFlowRate
    {
        public UnitSquareFootPerSecond() : base(4704, "square foot per second", "ft²/s", Math.Pow((0.0254 * 12), 2), 0) { }
    }
    #endregion
}
