namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Units of Radiation
    /// </summary>
    public abstract class UnitRadiation : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitRadiation() { m_Name = "Radiation"; }
        /// <summary>
        /// Standard Radiation constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitRadiation(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Radiation, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of radiation, Watt per square meter
    /// </summary>
    public class UnitRadiationWattPerSqMetter : UnitRadiation
    {
        /// <summary>
        /// W/m²
        /// </summary>
        public UnitRadiationWattPerSqMetter()
            : base(6600, "watt/m²", "W/m²", 1, 0) { }
    }

    /// <summary>
    /// Unit of radiation, langley/hour
    /// </summary>
    public class UnitRadiationLangleyPerHour: UnitRadiation
    {
        /// <summary>
        /// lang/hr
        /// </summary>
        public UnitRadiationLangleyPerHour()
            : base(0, "langley/hour", "lang/hr", 11.6300, 0) { }
    }

    /// <summary>
    /// Unit of radiation, langley/day
    /// </summary>
    public class UnitRadiationLangleyPerDay : UnitRadiation
    {
        /// <summary>
        /// lang/day
        /// </summary>
        public UnitRadiationLangleyPerDay()
            : base(0, "langley/day", "lang/day", 0.484583, 0) { }
    }
    /// <summary>
    /// Unit of radiation, British Thermal unit/square foot/hour
    /// </summary>
    public class UnitRadiationBtuPerSqFootPerHour : UnitRadiation
    {
        /// <summary>
        /// BTU/ft²/hr
        /// </summary>
        public UnitRadiationBtuPerSqFootPerHour()
            : base(0, "BTU/ft²/hour", "BTU/ft²/hr", 3.1545741324921135, 0) { }
    }

    /// <summary>
    /// Unit of radiation, British Thermal unit/square foot/day
    /// </summary>
    public class UnitRadiationBtuPerSqFootPerDay : UnitRadiation
    {
        /// <summary>
        /// BTU/ft²/day
        /// </summary>
        public UnitRadiationBtuPerSqFootPerDay()
            : base(0, "BTU/ft²/day", "BTU/ft²/day", 3.1545741324921135 / 24, 0) { }
    }
}
