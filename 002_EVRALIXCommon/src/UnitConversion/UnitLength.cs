/*
 * Defines length units relative to the meter. Each subclass passes an ID, a name, an abbreviation
 * and a scale in meters per unit, with zero offset. Conversion goes through meters, so 1 km in
 * feet is 1000 / 0.3048 ≈ 3280.84. The imperial scales derive from the inch at exactly 0.0254 m.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitLength : Units
    {
        /// <summary>
        /// Sets only the display name, leaving category, ID and abbreviation at their defaults and
        /// the scale at 1.
        /// </summary>
        public UnitLength()
            : base()
        {
            m_Name = "Length";
        }

        public UnitLength(int id, string name, string abbr,
            double scale, double offset) :
            base(UnitCategory.Length, id, name, abbr,
                 scale, offset)
        { }
    }

    public class UnitLengthMeter : UnitLength
    {
        public UnitLengthMeter()
            : base(1000, "meter", "m", 1, 0)
        { }
    }

    public class UnitLengthKilometer : UnitLength
    {
        public UnitLengthKilometer()
            : base(1001, "kilometer", "km", 1000, 0)
        { }
    }

    public class UnitLengthCentimeter : UnitLength
    {
        public UnitLengthCentimeter()
            : base(1007, "centimeter", "cm", 0.01, 0)
        { }
    }

    public class UnitLengthMillimeter : UnitLength
    {
        public UnitLengthMillimeter()
            : base(1002, "millimeter", "mm", 0.001, 0)
        { }
    }

    public class UnitLengthMicrometer : UnitLength
    {
        public UnitLengthMicrometer()
            : base(1008, "micrometer", "μm", 0.000001, 0)
        { }
    }

    public class UnitLengthNauticalMile : UnitLength
    {
        /// <summary>
        /// Fixed at 1852 m instead of being built from the inch.
        /// </summary>
        public UnitLengthNauticalMile()
            : base(1009, "nautical mile", "nmi", 1852.0, 0)
        { }
    }

    public class UnitLengthMile : UnitLength
    {
        /// <summary>
        /// 5280 ft × 12 in × 0.0254 m = 1609.344 m.
        /// </summary>
        public UnitLengthMile()
            : base(1005, "mile", "mi", (5280 * 12 * 0.0254), 0)
        { }
    }

    public class UnitLengthYard : UnitLength
    {
        /// <summary>
        /// 36 in × 0.0254 m = 0.9144 m.
        /// </summary>
        public UnitLengthYard()
            : base(1006, "yard", "yd", (36 * 0.0254), 0)
        { }
    }

    public class UnitLengthFoot : UnitLength
    {
        public UnitLengthFoot()
            : base(1003, "foot", "ft", (12 * 0.0254), 0)
        { }
    }

    public class UnitLengthInch : UnitLength
    {
        /// <summary>
        /// The inch is the root of every imperial scale in these files.
        /// </summary>
        public UnitLengthInch()
            : base(1004, "inch", "in", (0.0254), 0)
        { }
    }

}
