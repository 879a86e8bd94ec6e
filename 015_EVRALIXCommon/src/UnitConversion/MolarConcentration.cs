/*
 * Defines molar concentration units under UnitCategory.MolarConc, scaled against mole per cubic
 * meter (1). Mole per liter and molar both carry 1000, because a liter is 1/1000 m³, so 1 mol/L is
 * 1000 mol/m³. All three units pass id 0.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitMolarConcentration : Units
    {
        public UnitMolarConcentration()
        {
            m_Name = "Molar Concentration";
        }
        public UnitMolarConcentration(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.MolarConc, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitMolePerCubicMeter : UnitMolarConcentration
    {
        public UnitMolePerCubicMeter() : base(0, "mole/cubic meter", "mol/m³", 1, 0) { }
    }
    public class UnitMolePerLitter : UnitMolarConcentration
    {
        public UnitMolePerLitter() : base(0, "mole/litter", "mole/L", 1000, 0) { }
    }
    public class UnitMolar : UnitMolarConcentration
    {
        public UnitMolar() : base(0, "molar", "molar", 1000, 0) { }
    }
}
