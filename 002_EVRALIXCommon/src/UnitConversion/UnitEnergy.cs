namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Units of energy
    /// </summary>
    public abstract class UnitEnergy : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitEnergy() { m_Name = "Energy"; }
        /// <summary>
        /// Standard Energy constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitEnergy(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Energy, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of energy, joule
    /// </summary>
    public class UnitEnergyJoule : UnitEnergy
    {
        /// <summary>
        /// Energy, unit J
        /// </summary>
        public UnitEnergyJoule()
            : base(5600, "joule", "J", 1, 0) { }
    }

    /// <summary>
    /// Unit of energy, kilojoule
    /// </summary>
    public class UnitEnergyKiloJoule : UnitEnergy
    {
        /// <summary>
        /// Energy, unit kJ
        /// </summary>
        public UnitEnergyKiloJoule()
            : base(5601, "kilojoule", "kJ", 1000, 0) { }
    }
    /// <summary>
    /// Unit of energy, megajoule
    /// </summary>
    public class UnitEnergyMegaJoule : UnitEnergy
    {
        /// <summary>
        /// Energy, unit MJ
        /// </summary>
        public UnitEnergyMegaJoule()
            : base(5602, "megajoule", "MJ", 1000000, 0) { }
    }
    /// <summary>
    /// Unit of energy, gigajoule
    /// </summary>
    public class UnitEnergyGigaJoule : UnitEnergy
    {
        /// <summary>
        /// Energy, unit GJ
        /// </summary>
        public UnitEnergyGigaJoule()
            : base(5603, "gigajoule", "GJ", 1000000000, 0) { }
    }
    /// <summary>
    ///  Unit of energy, British thermal unit
    /// </summary>
    public class UnitEnergyBTU : UnitEnergy
    {
        /// <summary>
        /// Energy, unit BTU
        /// </summary>
        public UnitEnergyBTU()
            : base(0, "British thermal unit", "BTU", 1055.056, 0) { }
    }
    /// <summary>
    /// Unit of energy, calorie
    /// </summary>
    public class UnitEnergyCalorie : UnitEnergy
    {
        /// <summary>
        /// Energy, unit cal
        /// </summary>
        public UnitEnergyCalorie()
            : base(0, "calorie", "cal", 4.186046511627907, 0) { }
    }
    /// <summary>
    /// Unit of energy, kilocalorie
    /// </summary>
    public class UnitEnergyKiloCalorie : UnitEnergy
    {
        /// <summary>
        /// Energy, unit kcal
        /// </summary>
        public UnitEnergyKiloCalorie()
            : base(0, "kilocalorie", "kcal", 4186.8, 0) { }
    }
    /// <summary>
    /// Unit of energy, watt hour
    /// </summary>
    public class UnitEnergyWattHour : UnitEnergy
    {
        /// <summary>
        /// Energy, unit Wh
        /// </summary>
        public UnitEnergyWattHour()
            : base(0, "watt hour", "Wh", 3600, 0) { }
    }
    /// <summary>
    /// Unit of energy, kilowatt hour
    /// </summary>
    public class UnitEnergyKilowattHour : UnitEnergy
    {
        /// <summary>
        /// Energy, unit kWh
        /// </summary>
        public UnitEnergyKilowattHour()
            : base(5605, "kilowatt hour", "kWh", 3.6e6, 0) { }
    }
    /// <summary>
    /// Unit of energy, ton of TNT
    /// </summary>
    public class UnitEnergyTonOfTNT : UnitEnergy
    {
        /// <summary>
        /// Energy, ton of TNT
        /// </summary>
        public UnitEnergyTonOfTNT()
            : base(0, "ton of TNT", "tn", 4.184e9, 0) { }
    }

    /// <summary>
    /// Unit of energy, foot-pound
    /// </summary>
    public class UnitEnergyFootPound : UnitEnergy
    {
        /// <summary>
        /// Energy, unit ft.lbf
        /// </summary>
        public UnitEnergyFootPound()
            : base(0, "foot-pound", "ft.lbf", 1.355817948331, 0) { }
    }
}
