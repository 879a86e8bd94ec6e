namespace EVRALIX.Common.UnitConversion
{

    /// <summary>
    /// Units of Chlorophyll
    /// </summary>
    public abstract class UnitChlorophyll : Units
    {
        /// <summary>
        /// Nothing...
        /// </summary>
        public UnitChlorophyll() { m_Name = "Chlorophyll"; }
        /// <summary>
        /// Standard Chlorophyll constructor
        /// </summary>
        /// <param name="id">Identifier, GIS export code</param>
        /// <param name="name">Name</param>
        /// <param name="abbr">Abbreviation</param>
        /// <param name="scale">Scale</param>
        /// <param name="offset">Offset</param>
         public UnitChlorophyll(int id, string name, string abbr, double scale, double offset) : base(UnitCategory.Chlorophyll, id, name, abbr, scale, offset) { }
    }
     /// <summary>
    /// milligram of chlorophyll-a per meter squared
    /// </summary>
    public class UnitMilligramChlaPerSquareMeter : UnitChlorophyll
    {
        /// <summary>
        /// ChlorophyllA, unit mg Chl-a/m²
        /// </summary>
        public UnitMilligramChlaPerSquareMeter()
            : base(2205, "milligram Chl-a per square meter", "mg Chl-a/m²", 1, 0) { }
    }
     /// <summary>
    /// microgram of chlorophyll-a per meter squared
    /// </summary>
    public class UnitMicrogramChlaPerSquareMeter : UnitChlorophyll
    {
        /// <summary>
        /// ChlorophyllA, unit μg Chl-a/m²
        /// </summary>
        public UnitMicrogramChlaPerSquareMeter()
            : base(2204, "microgram Chl-a per square meter", "μg Chl-a/m²", 0.001, 0) { }
    }
    /// <summary>
    /// microgram of chlorophyll-a per liter
    /// </summary>
    public class UnitMicrogramChlaPerLiter : UnitChlorophyll
    {
        /// <summary>
        /// ChlorophyllA, unit μg Chl-a/L
        /// </summary>
        public UnitMicrogramChlaPerLiter()
            : base(2206, "microgram Chl-a per liter", "μg Chl-a/L", 1, 0) { }
    }
}
