/*
 * Defines speed units scaled to meters per second under UnitCategory.Speed, with offset 0.
 * Per-hour and per-day units divide by 3600 and 86400 s. Per-year units use a 365.2422-day year,
 * unlike the 365-day year in the flow and time units. Inch and foot rest on 0.0254 m per inch.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Speed Dimensions
    public abstract class UnitSpeed : Units
    {
        public UnitSpeed()
            : base()
        {
            m_Name = "Speed";
        }

        public UnitSpeed(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Speed, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitSpeedMeterPerSecond : UnitSpeed
    {
        public UnitSpeedMeterPerSecond() : base(2000, "meter per second", "m/s", 1, 0) { }
    }
    public class UnitSpeedCentimeterPerSecond : UnitSpeed
    {
        public UnitSpeedCentimeterPerSecond() : base(2000, "centimeter per second", "cm/s", 1.0 / 100.0, 0) { }
    }
    public class UnitSpeedMilimeterPerSecond : UnitSpeed
    {
        public UnitSpeedMilimeterPerSecond() : base(2000, "millimeter per second", "mm/s", 1.0 / (100.0 * 10.0), 0) { }
    }
    public class UnitSpeedKilometerPerHour : UnitSpeed
    {
        /// <summary>
        /// 1 km/h = 1000 m / 3600 s = 5/18 ≈ 0.2778 m/s.
        /// </summary>
        public UnitSpeedKilometerPerHour() : base(2021, "kilometer per hour", "km/h", 5.0 / 18.0, 0) { }
    }
    public class UnitSpeedMillimeterPerHour : UnitSpeed
    {
        /// <summary>
        /// 1 mm/h = 1e-3 m / 3600 s ≈ 2.78e-7 m/s. It shares id 2001 with the inch units.
        /// </summary>
        public UnitSpeedMillimeterPerHour() : base(2001, "millimeter per hour", "mm/h", 1.0 / (1000.0 * 3600.0), 0) { }
    }
    public class UnitSpeedMeterPerDay : UnitSpeed
    {
        public UnitSpeedMeterPerDay() : base(2006, "meter per day", "m/d", 1.0 / (24.0 * 3600.0), 0) { }
    }
    public class UnitSpeedCentimeterPerDay : UnitSpeed
    {
        public UnitSpeedCentimeterPerDay() : base(2005, "centimeter per day", "cm/d", 1.0 / (100.00 * 24.0 * 3600.0), 0) { }
    }
    public class UnitSpeedMillimeterPerDay : UnitSpeed
    {
        public UnitSpeedMillimeterPerDay() : base(2004, "millimeter per day", "mm/d", 1.0 / (1000.00 * 24.0 * 3600.0), 0) { }
    }
    public class UnitSpeedMillimeterPerYear : UnitSpeed
    {
        /// <summary>
        /// 365.2422 × 86400 ≈ 31,556,926 s per year, so 1 mm/yr ≈ 3.17e-11 m/s.
        /// </summary>
        public UnitSpeedMillimeterPerYear() : base(2003, "millimeter per year", "mm/yr", 1.0 / (1000.0 * 365.2422 * 24.0 * 3600.0), 0) { }
    }
    public class UnitSpeedMeterPerYear : UnitSpeed
    {
        public UnitSpeedMeterPerYear() : base(2007, "meter per year", "m/yr", 1.0 / (365.2422 * 24.0 * 3600.0), 0) { }
    }
    public class UnitSpeedMilePerHour : UnitSpeed
    {
        /// <summary>
        /// A mile is 1609.344 m, so 1 mi/h = 1609.344 / 3600 ≈ 0.44704 m/s.
        /// </summary>
        public UnitSpeedMilePerHour() : base(2020, "miles per hour", "mi/h", 1.6093440E3/3.6E3, 0) { }
    }
    public class UnitSpeedFootPerSecond : UnitSpeed
    {
        public UnitSpeedFootPerSecond() : base(2002, "foot per second", "ft/s", 1 * 12 * 0.0254, 0) { }
    }
    public class UnitSpeedInchPerSecond : UnitSpeed
    {
        public UnitSpeedInchPerSecond() : base(2001, "inch per second", "in/s", 0.0254, 0) { }
    }
    public class UnitSpeedInchPerDay : UnitSpeed
    {
        /// <summary>
        /// The scale is per day: 0.0254 / 86400 ≈ 2.94e-7 m/s.
        /// </summary>
        public UnitSpeedInchPerDay() : base(2001, "inch per second", "in/day", 0.0254 / (24.0 * 3600), 0) { }
    }
    public class UnitSpeedKnot : UnitSpeed
    {
        /// <summary>
        /// A nautical mile is 1852 m, so 1 kn ≈ 0.5144 m/s.
        /// </summary>
        public UnitSpeedKnot() : base(2019, "knot", "kn", 1852.0 / 3600.0, 0) { }
    }
    #endregion
}
