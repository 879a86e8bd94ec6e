namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// The concentration series a boundary group points at. The value is the series type less
    /// one (type 1 salinity … type 8 eutrophication), the order of the series columns of the
    /// boundary cards. Each code has one name: a boundary group keys its series by every member.
    /// </summary>
    public enum SeriesKey
    {
        Salinity = 0,
        Temperature = 1,
        Tracer = 2,
        Shellfish = 3,
        Toxic = 4,
        Cohesive = 5,
        NonCohesive = 6,
        Eutrophication = 7,
    }
}
