/*
 * Defines salinity units under UnitCategory.Salinity. Parts per thousand, practical salinity unit
 * and grams per kilogram all use scale 1 and offset 0, so they carry the same factor and differ
 * only in their ids (99002, 6200, 99006) and labels.
 */
namespace EVRALIX.Common.UnitConversion
{
    public abstract class UnitSalinity : Units
    {
        public UnitSalinity()
        {
            m_Name = "Salinity";
        }
        public UnitSalinity(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Salinity, id, name, abbr, scale, offset)
        {
        }
    }
    public class UnitSalinityPPT : UnitSalinity
    {
        public UnitSalinityPPT() : base(99002, "parts per thousand", "ppt", 1, 0) { }
    }
    public class UnitSalinityPSU : UnitSalinity
    {
        public UnitSalinityPSU() : base(6200, "practical salinity unit", "psu", 1, 0) { }
    }
    public class UnitSalinityGramPerKilogram : UnitSalinity
    {
        public UnitSalinityGramPerKilogram() : base(99006, "grams per kilogram", "g/kg", 1, 0) { }
    }
}
