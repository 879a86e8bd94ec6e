/*
 * Defines time units in seconds (scale 1) under UnitCategory.Time, each with offset 0.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Time Dimensions
    public abstract class UnitTime : Units
    {
        public UnitTime()
            : base()
        {
            m_Name = "Time";
        }

        public UnitTime(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Time, id, name, abbr, scale, offset)
        {
        }

    }
    public class UnitTimeSecond : UnitTime
    {
        public UnitTimeSecond() : base(1400, "seconds", "sec", 1, 0) { }
    }
    public class UnitTimeMinute : UnitTime
    {
        public UnitTimeMinute() : base(1401, "minutes", "min", 60, 0) { }
    }
    public class UnitTimeHour : UnitTime
    {
        public UnitTimeHour() : base(1402, "hours", "hours", 60 * 60, 0) { }
    }
    public class UnitTimeDay : UnitTime
    {
        public UnitTimeDay() : base(1403, "days", "days", 24 * 60 * 60, 0) { }
    }
    public class UnitTimeWeek : UnitTime
    {
        /// <summary>
        /// 7 × 86400 = 604,800 s.
        /// </summary>
        public UnitTimeWeek() : base(1406, "weeks", "weeks", 7 * 24 * 60 * 60, 0) { }
    }
    public class UnitTimeMonth : UnitTime
    {
        /// <summary>
        /// A month is taken as 30.5 days: 30.5 × 86400 = 2,635,200 s.
        /// </summary>
        public UnitTimeMonth() : base(1405, "months", "months", 30.5 * 24 * 60 * 60, 0) { }
    }
    public class UnitTimeYear : UnitTime
    {
        /// <summary>
        /// A year is 365 × 86400 = 31,536,000 s with no leap day; this integer product fits in an
        /// int.
        /// </summary>
        public UnitTimeYear() : base(1404, "years", "years", 365 * 24 * 60 * 60, 0) { }
    }
    #endregion
}
