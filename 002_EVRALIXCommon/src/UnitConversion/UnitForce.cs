/*
 * Defines force units in newtons under UnitCategory.Force, each a fixed multiple with offset 0.
 * Gravitational units build on 9.80665 m/s²: a kilogram-force is 9.80665 N and a tonne-force is
 * 1000 times that. Newton and joule per meter share id 7000 and scale 1, since J/m equals N. Most
 * other units pass id 0.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Force Dimensions

    public abstract class UnitForce : Units
    {
        public UnitForce()
            : base()
        {
            m_Name = "Force";
        }

        public UnitForce(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Force, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitForceNewton : UnitForce
    {
        public UnitForceNewton() : base(7000, "newton", "N", 1, 0) { }
    }
    public class UnitForceJoulePerMeter : UnitForce
    {
        public UnitForceJoulePerMeter() : base(7000, "joule/meter", "J/m", 1, 0) { }
    }
    public class UnitForceKiloNewton : UnitForce
    {
        public UnitForceKiloNewton() : base(0, "kilonewton", "kN", 1E3, 0) { }
    }
    public class UnitForceKilogramForce : UnitForce
    {
        /// <summary>
        /// Kilogram-force and kilopond carry the same scale, 1 kg × 9.80665 m/s².
        /// </summary>
        public UnitForceKilogramForce() : base(0, "kilogram-force", "kgf", 9.80665, 0) { }
    }
    public class UnitForceKilopond : UnitForce
    {
        public UnitForceKilopond() : base(0, "kilopond", "kp", 9.80665, 0) { }
    }
    public class UnitForcePond : UnitForce
    {
        /// <summary>
        /// A pond is one gram-force, so its scale is a thousandth of the kilopond's.
        /// </summary>
        public UnitForcePond() : base(0, "pond", "p", 9.80665E-3, 0) { }
    }
    public class UnitForceMetricTonForce : UnitForce
    {
        public UnitForceMetricTonForce() : base(0, "tonne-force [metric]", "tf", 9806.65, 0) { }
    }
    public class UnitForceShortTonForce : UnitForce
    {
        /// <summary>
        /// A short ton-force is 2000 lbf: 2000 × 4.4482216 = 8896.4432 N. The long ton uses 2240
        /// lbf, giving about 9964.016 N.
        /// </summary>
        public UnitForceShortTonForce() : base(0, "ton-force [short]", "short ton-force", 8896.4432, 0) { }
    }
    public class UnitForceLongTonForce : UnitForce
    {
        public UnitForceLongTonForce() : base(0, "ton-force [long]", "long ton-force", 9964.016384, 0) { }
    }

    public class UnitForcePoundForce : UnitForce
    {
        public UnitForcePoundForce() : base(0, "pound-force", "lbf", 4.4482216, 0) { }
    }
    public class UnitForceOunceForce : UnitForce
    {
        /// <summary>
        /// 16 ounces per pound, so 4.4482216 / 16 ≈ 0.278 N.
        /// </summary>
        public UnitForceOunceForce() : base(0, "ounce-force", "ozf", 4.4482216/16, 0) { }
    }
    public class UnitForcePoundal : UnitForce
    {
        /// <summary>
        /// A poundal moves one pound at one foot per second squared: 0.45359237 × 0.3048 ≈ 0.13825
        /// N.
        /// </summary>
        public UnitForcePoundal() : base(0, "poundal", "pdl", 0.13825495, 0) { }
    }
    public class UnitForceKip : UnitForce
    {
        /// <summary>
        /// A kip is 1000 lbf, so 1000 × 4.4482216 N.
        /// </summary>
        public UnitForceKip() : base(0, "kip", "kip", 4448.2216, 0) { }
    }
    public class UnitForceDyne : UnitForce
    {
        /// <summary>
        /// 1 g·cm/s² = 1e-3 kg × 1e-2 m/s² = 1e-5 N.
        /// </summary>
        public UnitForceDyne() : base(0, "dyne", "dyn", 1e-5, 0) { }
    }
    public class UnitForceSthene : UnitForce
    {
        /// <summary>
        /// 1000 kg × 1 m/s² = 1000 N.
        /// </summary>
        public UnitForceSthene() : base(0, "sthène", "sn", 1e3, 0) { }
    }
    #endregion
}
