namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Units of Mole Concentration
    /// </summary>
    public abstract class UnitMolarConcentration : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitMolarConcentration() { m_Name = "Molar Concentration"; }
        /// <summary>
        /// Standard Molar Concentration constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitMolarConcentration(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.MolarConc, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of Molar concentration, mole per cubic meter
    /// </summary>
    public class UnitMolePerCubicMeter : UnitMolarConcentration
    {
        /// <summary>
        /// Molar concentration, unit mole/m³.
        /// </summary>
        public UnitMolePerCubicMeter()
            : base(0, "mole/cubic meter", "mole/m³", 1, 0) { }
    }
    /// <summary>
    /// Unit of Molar concentration, mole per liter
    /// </summary>
    public class UnitMolePerLitter : UnitMolarConcentration
    {
        /// <summary>
        /// Molar concentration, unit mole/L.
        /// </summary>
        public UnitMolePerLitter()
            : base(0, "mole/litter", "mole/L", 1000, 0) { }
    }
    /// <summary>
    /// Unit of Molar concentration, molar (same as mole per liter)
    /// </summary>
    public class UnitMolar : UnitMolarConcentration
    {
        /// <summary>
        /// Molar concentration, unit molar.
        /// </summary>
        public UnitMolar()
            : base(0, "molar", "molar", 1000, 0) { }
    }
}
