/*
 * Defines chlorophyll-a units under UnitCategory.Chlorophyll. The areal units scale against
 * milligram Chl-a per square meter (1), so microgram per square meter is 0.001 (1 μg = 0.001 mg).
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitChlorophyll : Units
    {
        public UnitChlorophyll()
        {
            m_Name = "Chlorophyll";
        }
        public UnitChlorophyll(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Chlorophyll, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitMilligramChlaPerSquareMeter : UnitChlorophyll
    {
        public UnitMilligramChlaPerSquareMeter() : base(2205, "milligram Chl-a per square meter", "mg Chl-a/m²", 1, 0) { }
    }
    public class UnitMicrogramChlaPerSquareMeter : UnitChlorophyll
    {
        public UnitMicrogramChlaPerSquareMeter() : base(2204, "microgram Chl-a per square meter", "μg Chl-a/m²", 0.001, 0) { }
    }
    public class UnitMicrogramChlaPerLiter : UnitChlorophyll
    {
        /// <summary>
        /// Scale 1 matches the mg/m² unit's factor, although this unit is per volume rather than
        /// per area.
        /// </summary>
        public UnitMicrogramChlaPerLiter() : base(2206, "microgram Chl-a per liter", "μg Chl-a/L", 1, 0) { }
    }
}
