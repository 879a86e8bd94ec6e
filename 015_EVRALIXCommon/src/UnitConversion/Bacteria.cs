/*
 * Declares the bacteria category base and its single unit, most probable number per 100 mL, at
 * scale 1, offset 0 and id 0. The parameterless base constructor only sets m_Name.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitBacteria : Units
    {
        public UnitBacteria()
        {
            m_Name = "Bacteria";
        }
        public UnitBacteria(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Bacteria, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitMPNPer100ml : UnitBacteria
    {
        public UnitMPNPer100ml() : base(0, "most probable number per 100 millilitres", "MPN/100 mL", 1, 0) { }
    }
}
