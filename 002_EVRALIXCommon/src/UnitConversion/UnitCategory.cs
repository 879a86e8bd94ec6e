namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// Kind of quantity a unit measures. Units convert only within one category. Values 1 to 15
    /// are the categories the unit conversion dialog offers, in its order; NONE marks no unit.
    /// The value is stored as a number in ini files (prefix.Category).
    /// </summary>
    public enum UnitCategory
    {
        NONE = 0,
        Length,
        Area,
        Volume,
        Time,
        Speed,
        Flow,
        Salinity,
        Temperature,
        Weight,
        Density,
        Force,
        Pressure,
        Power,
        Energy,
        Radiation,
        Angle,
        Flux,
        MassFlux,
        MolarConc,
        Chlorophyll,
        Biomass,
        Bacteria,
        OrganismCount,
        Coefficients,
        Dimensionless
    }
}
