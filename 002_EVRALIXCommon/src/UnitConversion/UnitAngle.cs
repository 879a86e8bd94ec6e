namespace EVRALIX.Common.UnitConversion
{

    /// <summary>
    /// Units of Angle
    /// </summary>
    public abstract class UnitAngle : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitAngle() { m_Name = "Angle"; }
        /// <summary>
        /// Standard Angle constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitAngle(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Angle, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of angle, radians
    /// 360 degrees * 2 * pi radians /360 degrees = 2 pi radians in a circle
    /// </summary>
    public class UnitArcRadian : UnitAngle
    {
        /// <summary>
        /// Angle, unit radian
        /// </summary>
        public UnitArcRadian()
            : base(2400, "radian", "rad", 57.29577951308232, 0) { }
    }
     /// <summary>
    /// Unit of angle, nautical degree
    /// </summary>
    public class UnitNauticalDegree : UnitAngle
    {
        /// <summary>
        /// Angle, unit angular  degrees
        /// </summary>
        public UnitNauticalDegree() : base(0, "degree (nautical)", "°", -1, 90) { }
    }
    /// <summary>
    /// Unit of angle, degree
    /// </summary>
    public class UnitArcDegree : UnitAngle
    {
        /// <summary>
        /// Angle, unit arc degrees
        /// </summary>
        public UnitArcDegree() : base(2401, "degree", "°", 1, 0) { }
    }
    /// <summary>
    /// Unit of angle, arc minute
    /// </summary>
    public class UnitArcMinute : UnitAngle
    {
        /// <summary>
        /// Angle, unit arc minute
        /// </summary>
        public UnitArcMinute()
            : base(0, "minute", "′", 1.0 / 60.0, 0) { }
    }

    /// <summary>
    /// Unit of angle, arc second
    /// </summary>
    public class UnitArcSecond : UnitAngle
    {
        /// <summary>
        /// Angle, unit arc second
        /// </summary>
        public UnitArcSecond()
            : base(0, "second", "″", 1.0 / (60.0 * 60.0), 0) { }
    }
}
