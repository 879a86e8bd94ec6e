/*
 * Declares the organism-count category base and its one unit, cyst per 100 liters, at scale 1 and
 * id 0. OrganismCountUnitGroup reaches the parameterless constructor here, which only sets m_Name.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitOrganismCount : Units
    {
        public UnitOrganismCount()
        {
            m_Name = "Organism Count";
        }
        public UnitOrganismCount(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.OrganismCount, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitCystPer100Liter : UnitOrganismCount
    {
        public UnitCystPer100Liter() : base(0, "cyst/100 liter", "cyst/100L", 1, 0) { }
    }
}
