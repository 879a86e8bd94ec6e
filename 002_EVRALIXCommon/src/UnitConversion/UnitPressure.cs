/*
 * Defines pressure units in pascals (scale 1) under UnitCategory.Pressure, each a plain multiple
 * with offset 0. Imperial units build on 6894.75728 Pa per psi: per square foot divides by 144
 * in², and the ton and kip forms multiply by 2000, 2240 or 1000 pounds. Gravitational units use
 * 9.80665, and CGS units use 0.1 Pa per dyn/cm². Some quantities appear twice as separate classes
 * with the same scale and abbreviation, such as technical atmosphere and barye/barad.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Pressure Dimensions

    public abstract class UnitPressure : Units
    {
        public UnitPressure()
            : base()
        {
            m_Name = "Pressure";
        }

        public UnitPressure(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Pressure, id, name, abbr, scale, offset)
        {
        }
    }

    public class UnitPressurePascal : UnitPressure
    {
        public UnitPressurePascal() : base(6100, "pascal", "Pa", 1, 0) { }
    }
    public class UnitPressureNewtonPerSqMeter : UnitPressure
    {
        /// <summary>
        /// Has the same scale as Pa, but id 5400 instead of pascal's 6100.
        /// </summary>
        public UnitPressureNewtonPerSqMeter() : base(5400, "newton/square meter", "N/m²", 1, 0) { }
    }
    public class UnitPressureHectoPascal : UnitPressure
    {
        public UnitPressureHectoPascal() : base(6101, "hectopascal", "hPa", 1e2, 0) { }
    }
    public class UnitPressureMillibar : UnitPressure
    {
        /// <summary>
        /// A millibar equals a hectopascal, 100 Pa, though the two carry different ids.
        /// </summary>
        public UnitPressureMillibar() : base(6108, "millibar", "mb", 1e2, 0) { }
    }
    public class UnitPressureBar : UnitPressure
    {
        public UnitPressureBar() : base(6107, "bar", "bar", 1e5, 0) { }
    }
    public class UnitPressureAtmosphereStandard : UnitPressure
    {
        /// <summary>
        /// 1.0132501e5 Pa is about 1.01325 bar. The technical atmosphere is 1 kgf/cm² = 9.80665 N /
        /// 1e-4 m² = 98066.5 Pa.
        /// </summary>
        public UnitPressureAtmosphereStandard() : base(0, "atmosphere [standard]", "atm", 1.0132501e+5, 0) { }
    }
    public class UnitPressureAtmosphereTechnical : UnitPressure
    {
        public UnitPressureAtmosphereTechnical() : base(0, "atmosphere [technical]", "at", 0.980665e+5, 0) { }
    }
    public class UnitPressureTechnicalAtmosphere : UnitPressure
    {
        public UnitPressureTechnicalAtmosphere() : base(0, "technical atmosphere", "at", 0.980665e+5, 0) { }
    }
        public class UnitPressureKiloNewtonPerSqMeter : UnitPressure
    {
        public UnitPressureKiloNewtonPerSqMeter() : base(5401, "kilonewton/square meter", "kN/m²", 1e3, 0) { }
    }
    public class UnitPressureKgfPerSqMeter : UnitPressure
    {
        public UnitPressureKgfPerSqMeter() : base(0, "kilogram-force/square meter", "kgf/m²", 9.80665, 0) { }
    }
    public class UnitPressureKilopondPerSqMeter : UnitPressure
    {
        public UnitPressureKilopondPerSqMeter() : base(0, "kilopond/square meter", "kp/m²", 9.80665, 0) { }
    }
    public class UnitPressureTonnePerSqMeter : UnitPressure
    {
        /// <summary>
        /// The scale is tonne-force per square meter: 1000 × 9.80665 = 9806.65 Pa.
        /// </summary>
        public UnitPressureTonnePerSqMeter() : base(2210, "tonne/square meter", "tf/m²", 9806.65, 0) { }
    }
    public class UnitPressureSthenePerSqMeter : UnitPressure
    {
        public UnitPressureSthenePerSqMeter() : base(0, "sthene/square meter", "sn/m²", 1e3, 0) { }
    }
    public class UnitPressureGramForcePerSqCm : UnitPressure
    {
        /// <summary>
        /// 1 gf/cm² = 9.80665e-3 N / 1e-4 m² = 98.0665 Pa.
        /// </summary>
        public UnitPressureGramForcePerSqCm() : base(0, "gram-force/square centimeter", "gf/cm²", 0.980665e2, 0) { }
    }
    public class UnitPressureShortTonPerSqFt : UnitPressure
    {
        /// <summary>
        /// 2000 × 6894.75728 Pa per short ton per square inch, divided by 144 in² per ft², gives
        /// about 95,760 Pa.
        /// </summary>
        public UnitPressureShortTonPerSqFt() : base(0, "ton/square foot [short]", "ton/ft²", 2000 * 6894.75728 / 144, 0) { }
    }
    public class UnitPressureLongTonPerSqFt : UnitPressure
    {
        public UnitPressureLongTonPerSqFt() : base(0, "ton/square foot [long]", "ton/ft²", 2240 * 6894.75728 / 144, 0) { }
    }
    public class UnitPressureShortTonPerSqIn : UnitPressure
    {
        /// <summary>
        /// No division by 144 here, since the area is a square inch: 2000 × 6894.75728 ≈ 1.379e7
        /// Pa.
        /// </summary>
        public UnitPressureShortTonPerSqIn() : base(0, "ton/square inch [short]", "ton/in²", 2000 * 6894.75728, 0) { }
    }
    public class UnitPressureLongTonPerSqIn : UnitPressure
    {
        public UnitPressureLongTonPerSqIn() : base(0, "ton/square inch [long]", "ton/in²", 2240 * 6894.75728, 0) { }
    }
    public class UnitPressurePoundalPerSqFt : UnitPressure
    {
        /// <summary>
        /// A poundal over a square foot: 0.13825495 / 0.09290304 ≈ 1.48816 Pa.
        /// </summary>
        public UnitPressurePoundalPerSqFt() : base(0, "poundal/square foot", "pdl/ft²", 1.4881639, 0) { }
    }
    public class UnitPressurePoundPerSqFt : UnitPressure
    {
        /// <summary>
        /// 6894.75728 / 144 ≈ 47.88 Pa per lbf/ft².
        /// </summary>
        public UnitPressurePoundPerSqFt() : base(2209, "pound/square foot", "lbf/ft²", 6894.75728 / 144, 0) { }
    }
    public class UnitPressurePoundPerSqIn : UnitPressure
    {
        public UnitPressurePoundPerSqIn() : base(6103, "pound/square inch", "psi", 6894.75728, 0) { }
    }
    public class UnitPressureOuncePerSqIn : UnitPressure
    {
        /// <summary>
        /// One sixteenth of a psi: 6894.75728 / 16 ≈ 430.92 Pa.
        /// </summary>
        public UnitPressureOuncePerSqIn() : base(0, "ounce/square inch", "ozf/in²", 430.92233, 0) { }
    }
    
    public class UnitPressureDynPerSqCm : UnitPressure
    {
        /// <summary>
        /// 1 dyn/cm² = 1e-5 N / 1e-4 m² = 0.1 Pa, the same scale as barye and barad.
        /// </summary>
        public UnitPressureDynPerSqCm() : base(0, "dyne/square centimeter", "dyn/cm²", 0.1, 0) { }
    }
    public class UnitPressureKipPerSqFt : UnitPressure
    {
        /// <summary>
        /// A kip is 1000 lbf, so 1000 × 47.88 ≈ 47,880 Pa per kip/ft².
        /// </summary>
        public UnitPressureKipPerSqFt() : base(0, "kip/square foot", "kip/ft²", 1000 * 6894.75728 / 144, 0) { }
    }
    public class UnitPressureKipPerSqIn : UnitPressure
    {
        public UnitPressureKipPerSqIn() : base(0, "kip/square inch", "kip/in²", 1000 * 6894.75728, 0) { }
    }
    public class UnitPressureBarye : UnitPressure
    {
        public UnitPressureBarye() : base(0, "barye", "Ba", 0.1, 0) { }
    }
    public class UnitPressureBarad : UnitPressure
    {
        public UnitPressureBarad() : base(0, "barad", "Ba", 0.1, 0) { }
    }
    public class UnitPressurePieze : UnitPressure
    {
        /// <summary>
        /// One sthène per square meter is 1000 Pa.
        /// </summary>
        public UnitPressurePieze() : base(0, "pieze", "pieze", 1e3, 0) { }
    }
    public class UnitPressureTorr : UnitPressure
    {
        /// <summary>
        /// Torr and the two mmHg classes carry close but separate scales: 133.32237 and 133.32239
        /// Pa.
        /// </summary>
        public UnitPressureTorr() : base(0, "torr", "Torr", 133.32237, 0) { }
    }
    public class UnitPressureMilliHg : UnitPressure
    {
        public UnitPressureMilliHg() : base(0, "millihg", "mmHg", 133.32239, 0) { }
    }
    public class UnitPressureMilliMercury : UnitPressure
    {
        public UnitPressureMilliMercury() : base(0, "millimeter of mercury [0 °C]", "mmHg", 133.322390, 0) { }
    }
    public class UnitPressureInchHg : UnitPressure
    {
        /// <summary>
        /// 25.4 mm per inch times 133.32239 Pa per mmHg gives about 3386.39 Pa.
        /// </summary>
        public UnitPressureInchHg() : base(0, "inch of mercury [0 °C]", "inHg", 3386.3886666666663, 0) { }
    }


    #endregion
}
