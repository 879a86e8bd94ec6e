/*
 * Defines energy units under UnitCategory.Energy, with joule at scale 1 and each other scale
 * giving the unit's size in joules. Metric prefixes step by powers of ten (kJ 1e3, MJ 1e6, GJ
 * 1e9). The hour-based units follow from 3600 seconds: Wh is 3600, and kWh is 1000 × 3600 = 3.6e6.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitEnergy : Units
    {
        public UnitEnergy()
        {
            m_Name = "Energy";
        }
        public UnitEnergy(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Energy, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitEnergyJoule : UnitEnergy
    {
        /// <summary>
        /// Joule, the prefixed joules and kWh carry ids from 5600 to 5605, and the remaining energy
        /// units pass 0.
        /// </summary>
        public UnitEnergyJoule() : base(5600, "joule", "J", 1, 0) { }
    }
    public class UnitEnergyKiloJoule : UnitEnergy
    {
        public UnitEnergyKiloJoule() : base(5601, "kilojoule", "kJ", 1e3, 0) { }
    }
    public class UnitEnergyMegaJoule : UnitEnergy
    {
        public UnitEnergyMegaJoule() : base(5602, "megajoule", "MJ", 1e6, 0) { }
    }
    public class UnitEnergyGigaJoule : UnitEnergy
    {
        public UnitEnergyGigaJoule() : base(5603, "gigajoule", "GJ", 1e9, 0) { }
    }
    public class UnitEnergyBTU : UnitEnergy
    {
        public UnitEnergyBTU() : base(0, "British thermal unit", "BTU", 1055.056, 0) { }
    }
    public class UnitEnergyCalorie : UnitEnergy
    {
        public UnitEnergyCalorie() : base(0, "calorie", "cal", 4.186046511627907, 0) { }
    }
    public class UnitEnergyKiloCalorie : UnitEnergy
    {
        /// <summary>
        /// The kilocalorie factor is 4186.8 J, matching the kilocalorie-per-second factor of 4186.8
        /// W in the power units.
        /// </summary>
        public UnitEnergyKiloCalorie() : base(0, "kilocalorie", "kcal", 4186.8, 0) { }
    }
    public class UnitEnergyWattHour : UnitEnergy
    {
        public UnitEnergyWattHour() : base(0, "watt hour", "Wh", 3600, 0) { }
    }
    public class UnitEnergyKilowattHour : UnitEnergy
    {
        public UnitEnergyKilowattHour() : base(5605, "kilowatt hour", "kWh", 3.6e6, 0) { }
    }
    public class UnitEnergyTonOfTNT : UnitEnergy
    {
        /// <summary>
        /// The scale gives one ton of TNT as 4.184e9 J, and the unit is labelled with the
        /// abbreviation "tn".
        /// </summary>
        public UnitEnergyTonOfTNT() : base(0, "ton of TNT", "tn", 4.184e9, 0) { }
    }
    public class UnitEnergyFootPound : UnitEnergy
    {
        public UnitEnergyFootPound() : base(0, "foot-pound", "ft.lbf", 1.355817948331, 0) { }
    }
}
