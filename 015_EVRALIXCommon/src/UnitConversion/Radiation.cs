/*
 * Defines radiant flux density units under UnitCategory.Radiation, with W/m² at scale 1. Each
 * per-day factor is the per-hour factor divided by 24. For example, langley per hour at 11.630
 * gives langley per day at 11.630 / 24 ≈ 0.484583, and the BTU/ft²/day factor is written as the
 * hourly one divided by 24.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitRadiation : Units
    {
        public UnitRadiation()
        {
            m_Name = "Radiation";
        }
        public UnitRadiation(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Radiation, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitRadiationWattPerSqMetter : UnitRadiation
    {
        public UnitRadiationWattPerSqMetter() : base(6600, "watt/m²", "W/m²", 1, 0) { }
    }
    public class UnitRadiationLangleyPerHour : UnitRadiation
    {
        public UnitRadiationLangleyPerHour() : base(0, "langley/hour", "lang/hr", 11.630, 0) { }
    }
    public class UnitRadiationLangleyPerDay : UnitRadiation
    {
        public UnitRadiationLangleyPerDay() : base(0, "langley/day", "lang/day", 0.484583, 0) { }
    }
    public class UnitRadiationBtuPerSqFootPerHour : UnitRadiation
    {
        /// <summary>
        /// The factor 3.1545741324921135 is 1 / 0.317, so one BTU/ft²/hour counts as about 3.1546
        /// W/m².
        /// </summary>
        public UnitRadiationBtuPerSqFootPerHour() : base(0, "BTU/ft²/hour", "BTU/ft²/hr", 3.1545741324921135, 0) { }
    }
    public class UnitRadiationBtuPerSqFootPerDay : UnitRadiation
    {
        public UnitRadiationBtuPerSqFootPerDay() : base(0, "BTU/ft²/day", "BTU/ft²/day", 3.1545741324921135 / 24, 0) { }
    }
}
