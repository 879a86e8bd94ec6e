namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// A mass of living biological organisms present in a given area or volume
    /// </summary>
    public abstract class UnitBiomass : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitBiomass() { m_Name = "Biomass"; }
        /// <summary>
        /// Standard Biomass constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
        public UnitBiomass(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Biomass, id, name, abbr, scale, offset) { }
    }
    /// <summary>
    /// kilogram of carbon per meter squared
    /// </summary>
    public class KilogramCarbonPerSquareMeter : UnitBiomass
    {
        /// <summary>
        /// Biomass, unit kg C/m²
        /// </summary>
        public KilogramCarbonPerSquareMeter()
            : base(4402, "kilogram carbon per square meter", "kg C/m²", 1, 0) { }
    }
    /// <summary>
    /// gram of carbon per meter squared
    /// </summary>
    public class GramCarbonPerSquareMeter : UnitBiomass
    {
        /// <summary>
        /// Biomass, unit g C/m²
        /// </summary>
        public GramCarbonPerSquareMeter()
            : base(4400, "gram carbon per square meter", "g C/m²", 1e-3, 0) { }
    }
    /// <summary>
    /// milligram of carbon per meter squared
    /// </summary>
    public class MilligramCarbonPerSquareMeter : UnitBiomass
    {
        /// <summary>
        /// Biomass, unit mg C/m²
        /// </summary>
        public MilligramCarbonPerSquareMeter()
            : base(4404, "milligram carbon per square meter", "mg C/m²", 1e-6, 0) { }
    }
    /// <summary>
    /// gram of biomass per meter squared
    /// </summary>
    public class GramBiomassPerSquareMeter : UnitBiomass
    {
        /// <summary>
        /// Biomass, unit g biomass/m²
        /// </summary>
        public GramBiomassPerSquareMeter()
            : base(4405, "gram Biomass per square meter", "g Biomass/m²", 1, 0) { }
    }
}
