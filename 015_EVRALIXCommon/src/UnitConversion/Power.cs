/*
 * Defines power units under UnitCategory.Power, with watt at scale 1 and each other scale giving
 * the unit's size in watts. Several classes are aliases of one quantity and repeat both scale and
 * id: W, J/s and N·m/s share 4900, kW and kJ/s share 4901, MW and MJ/s share 4902, and GW and GJ/s
 * share 4903. The non-SI units pass id 0, and some pass an empty abbreviation, which leaves the
 * name as their only label.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitPower : Units
    {
        public UnitPower()
        {
            m_Name = "Power";
        }
        public UnitPower(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Power, id, name, abbr, scale, offset)
        { }
    }
    public class UnitPowerWatt : UnitPower
    {
        public UnitPowerWatt() : base(4900, "watt", "W", 1, 0) { }
    }
    public class UnitPowerJoulePerSec : UnitPower
    {
        public UnitPowerJoulePerSec() : base(4900, "joule/second", "J/s", 1, 0) { }
    }
    public class UnitPowerNewtonMeterPeSec : UnitPower
    {
        public UnitPowerNewtonMeterPeSec() : base(4900, "newton meter/second", "N.m/s", 1, 0) { }
    }
    public class UnitPowerGigaWatt : UnitPower
    {
        public UnitPowerGigaWatt() : base(4903, "gigawatt", "GW", 1e9, 0) { }
    }
    public class UnitPowerMegaWatt : UnitPower
    {
        public UnitPowerMegaWatt() : base(4902, "megawatt", "MW", 1e6, 0) { }
    }
    public class UnitPowerKiloWatt : UnitPower
    {
        public UnitPowerKiloWatt() : base(4901, "kilowatt", "kW", 1000, 0) { }
    }
    public class UnitPowerKiloJoulePerSec : UnitPower
    {
        public UnitPowerKiloJoulePerSec() : base(4901, "kilojoule/second", "kJ/s", 1000, 0) { }
    }
    public class UnitPowerMegaJoulePerSec : UnitPower
    {
        public UnitPowerMegaJoulePerSec() : base(4902, "megajoule/second", "MJ/s", 1e6, 0) { }
    }
    public class UnitPowerGigaJoulePerSec : UnitPower
    {
        public UnitPowerGigaJoulePerSec() : base(4903, "gigajoule/second", "GJ/s", 1e9, 0) { }
    }
    public class UnitPowerKgfMeterPerSec : UnitPower
    {
        /// <summary>
        /// One kilogram-force is 9.80665 N, so 1 kgf·m/s is 9.80665 W. The kilopond below is the
        /// same force under another name and uses the same factor.
        /// </summary>
        public UnitPowerKgfMeterPerSec() : base(0, "kilogram-force meter/second", "kgf.m/s", 9.806650, 0) { }
    }
    public class UnitPowerKilopondMeterPerSec : UnitPower
    {
        public UnitPowerKilopondMeterPerSec() : base(0, "kilopond meter/second", "kp.m/s", 9.806650, 0) { }
    }
    public class UnitPowerKilocaloriePerSec : UnitPower
    {
        /// <summary>
        /// The kilocalorie and calorie per second factors differ by exactly 1000 (4186.8 against
        /// 4.1868), and both pass an empty abbreviation.
        /// </summary>
        public UnitPowerKilocaloriePerSec() : base(0, "kilocalorie/second [I.T.]", "", 4186.8, 0) { }
    }
    public class UnitPowerCaloriePerSec : UnitPower
    {
        public UnitPowerCaloriePerSec() : base(0, "calorie/second [I.T.]", "", 4.1868, 0) { }
    }
    public class UnitPowerBtuPerHour : UnitPower
    {
        /// <summary>
        /// The Btu per hour factor is the Btu per second factor divided by 3600: 1055.055852 / 3600
        /// ≈ 0.29307107.
        /// </summary>
        public UnitPowerBtuPerHour() : base(0, "Btu/hour [I.T.]", "Btu/h", 0.29307107, 0) { }
    }
    public class UnitPowerBtuPerSec : UnitPower
    {
        public UnitPowerBtuPerSec() : base(0, "Btu/second [I.T.]", "Btu/s", 1055.055852, 0) { }
    }
    public class UnitPowerLbFt2PerSec : UnitPower
    {
        /// <summary>
        /// Pound square foot per cubic second and foot poundal per second are the same quantity,
        /// and both use 0.04214011.
        /// </summary>
        public UnitPowerLbFt2PerSec() : base(0, "pound square foot/cubic second", "lb.ft²/s", 0.04214011, 0) { }
    }
    public class UnitPowerDynCmPerSec : UnitPower
    {
        /// <summary>
        /// A dyne centimeter equals an erg, which is 1e-7 J, so both per-second units use 1e-7 W.
        /// </summary>
        public UnitPowerDynCmPerSec() : base(0, "dyne centimeter/second", "dyn.cm/s", 1e-7, 0) { }
    }
    public class UnitPowerErgPerSec : UnitPower
    {
        public UnitPowerErgPerSec() : base(0, "erg/second", "erg/s", 1e-7, 0) { }
    }
    public class UnitPowerFtLbfPerSec : UnitPower
    {
        public UnitPowerFtLbfPerSec() : base(0, "foot pound-force/second", "", 1.35581790, 0) { }
    }
    public class UnitPowerFtPdlPerSec : UnitPower
    {
        public UnitPowerFtPdlPerSec() : base(0, "foot poundal/second", "", 0.04214011, 0) { }
    }
    public class UnitPowerChevalVapeur : UnitPower
    {
        /// <summary>
        /// Cheval vapeur, metric horsepower and pferdestarke are each 735.49875 W. The four
        /// horsepower classes below all pass the abbreviation HP and differ only in name and scale.
        /// </summary>
        public UnitPowerChevalVapeur() : base(0, "cheval vapeur", "", 735.49875, 0) { }
    }
    public class UnitPowerClusec : UnitPower
    {
        public UnitPowerClusec() : base(0, "clusec", "", 1.3332237E-6, 0) { }
    }
    public class UnitPowerIntlHP : UnitPower
    {
        public UnitPowerIntlHP() : base(0, "horsepower [international]", "HP", 745.69987, 0) { }
    }
    public class UnitPowerElectricHP : UnitPower
    {
        public UnitPowerElectricHP() : base(0, "horsepower [electric]", "HP", 746, 0) { }
    }
    public class UnitPowerMetricHP : UnitPower
    {
        public UnitPowerMetricHP() : base(0, "horsepower [metric]", "HP", 735.49875, 0) { }
    }
    public class UnitPowerWaterHP : UnitPower
    {
        public UnitPowerWaterHP() : base(0, "horsepower [water]", "HP", 746.043, 0) { }
    }
    public class UnitPowerTonOfRefrigeration : UnitPower
    {
        /// <summary>
        /// One ton of refrigeration is 12000 Btu/h, and 12000 × 0.29307107 = 3516.85284 W.
        /// </summary>
        public UnitPowerTonOfRefrigeration() : base(0, "ton of refrigeration", "", 3516.85284, 0) { }
    }
    public class UnitPowerPoncelet : UnitPower
    {
        /// <summary>
        /// One poncelet is 100 kgf·m/s, and 100 × 9.80665 = 980.665 W.
        /// </summary>
        public UnitPowerPoncelet() : base(0, "poncelet", "", 980.665, 0) { }
    }
    public class UnitPowerPferdestarke : UnitPower
    {
        public UnitPowerPferdestarke() : base(0, "pferdestarke", "", 735.49875, 0) { }
    }
    public class UnitPowerInchOzfRevolutionPerMin : UnitPower
    {
        /// <summary>
        /// One inch ounce-force is about 0.00706155 N·m, and one revolution per minute is 2π/60
        /// rad/s. Their product, 0.00706155 × 2π/60, is about 0.000739484 W.
        /// </summary>
        public UnitPowerInchOzfRevolutionPerMin() : base(0, "inch ounce-force revolution/minute", "", 0.00073948398, 0) { }
    }
}
