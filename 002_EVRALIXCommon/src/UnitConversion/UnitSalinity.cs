namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Units of Salinity
    /// </summary>
    public abstract class UnitSalinity : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitSalinity() { m_Name = "Salinity"; }
        /// <summary>
        /// Standard Salinity constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitSalinity(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Salinity, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of Salinity, parts per thousand
    /// </summary>
    public class UnitSalinityPPT : UnitSalinity
    {
        /// <summary>
        /// Salinity, unit ppt.
        /// </summary>
        public UnitSalinityPPT()
            : base(99002, "parts per thousand", "ppt", 1, 0) { }
    }

    /// <summary>
    /// Unit of Salinity, practical salinity unit
    /// </summary>
    public class UnitSalinityPSU : UnitSalinity
    {
        /// <summary>
        /// Salinity, unit psu.
        /// </summary>
        public UnitSalinityPSU()
            : base(6200, "practical salinity unit", "psu", 1, 0) { }
    }

    /// <summary>
    /// Unit of Salinity, grams per kilogram
    /// </summary>
    public class UnitSalinityGramPerKilogram : UnitSalinity
    {
        /// <summary>
        /// Salinity, unit g/kg.
        /// </summary>
        public UnitSalinityGramPerKilogram()
            : base(99006, "grams per kilogram", "g/kg", 1, 0) { }
    }
}
