/*
 * Defines angle units that each pass UnitCategory.Angle to the Units base with a fixed id, name,
 * symbol, scale and offset. Degree has scale 1, and the other scales are stated against it: minute
 * 1/60, second 1/3600, and radian 180/π ≈ 57.2958 degrees.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitAngle : Units
    {
        public UnitAngle()
        {
            m_Name = "Angle";
        }
        public UnitAngle(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Angle, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitArcRadian : UnitAngle
    {
        public UnitArcRadian() : base(2400, "radian", "rad", 180.0 / System.Math.PI, 0) { }
    }
    public class UnitNauticalDegree : UnitAngle
    {
        /// <summary>
        /// Its negative scale and its offset of 90 set it apart from the other angle units, all of
        /// which pass offset 0.
        /// </summary>
        public UnitNauticalDegree() : base(0, "degree (nautical)", "°", -1, 90) { }
    }
    public class UnitArcDegree : UnitAngle
    {
        public UnitArcDegree() : base(2401, "degree", "°", 1, 0) { }
    }
    public class UnitArcMinute : UnitAngle
    {
        public UnitArcMinute() : base(0, "minute", "′", 1.0 / 60.0, 0) { }
    }
    public class UnitArcSecond : UnitAngle
    {
        public UnitArcSecond() : base(0, "second", "″", 1.0 / 3600.0, 0) { }
    }
}
