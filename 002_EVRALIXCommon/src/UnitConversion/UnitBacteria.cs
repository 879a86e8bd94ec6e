namespace EVRALIX.Common.UnitConversion
{

    /// <summary>
    /// Bacteria units
    /// </summary>
    public abstract class UnitBacteria : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitBacteria() { m_Name = "Bacteria"; }
        /// <summary>
        /// Standard Bacteria constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitBacteria(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Bacteria, id, name, abbr, scale, offset) { }
    }

    /// <summary>
    /// Unit of Bacteria, most probable number per 100 milliliters
    /// </summary>
    public class UnitMPNPer100ml : UnitBacteria
    {
        /// <summary>
        /// Bacteria, unit MPN/100 mL
        /// </summary>
        public UnitMPNPer100ml()
            : base(0, "most probable number per 100 millilitres", "MPN/100 mL", 1, 0) { }
    }
}
