/*
 * Defines biomass-per-area units under UnitCategory.Biomass, each handing a fixed id, name,
 * symbol, scale and offset to the Units base. The carbon units scale against kilogram carbon per
 * square meter (1), so gram is 1e-3 and milligram is 1e-6.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitBiomass : Units
    {
        public UnitBiomass()
        {
            m_Name = "Biomass";
        }

        public UnitBiomass(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Biomass, id, name, abbr, scale, offset)
        {
        }
    }

    public class KilogramCarbonPerSquareMeter : UnitBiomass
    {
        public KilogramCarbonPerSquareMeter() : base(4402, "kilogram carbon per square meter", "kg C/m²", 1, 0) { }
    }
    public class GramCarbonPerSquareMeter : UnitBiomass
    {
        public GramCarbonPerSquareMeter() : base(4400, "gram carbon per square meter", "g C/m²", 1e-3, 0) { }
    }
    public class MilligramCarbonPerSquareMeter : UnitBiomass
    {
        public MilligramCarbonPerSquareMeter() : base(4404, "milligram carbon per square meter", "mg C/m²", 1e-6, 0) { }
    }
    public class GramBiomassPerSquareMeter : UnitBiomass
    {
        /// <summary>
        /// Scale 1 gives this unit the same factor as kilogram carbon per square meter, so the
        /// scale alone doesn't tell carbon from biomass.
        /// </summary>
        public GramBiomassPerSquareMeter() : base(4405, "gram Biomass per square meter", "g Biomass/m²", 1, 0) { }
    }
}
