namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// A unit as the data models hold it (tracer units, unit groups): its name and abbreviation.
    /// </summary>
    public interface IUnits
    {
        string Name { get; }
        string Abbr { get; }
    }
}
