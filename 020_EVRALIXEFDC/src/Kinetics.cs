namespace EVRALIX.EFDC
{
    /// <summary>
    /// The rows of WaterQualityModule.KineticZones, one kinetic constant per row and one zone per
    /// column, in the order of the row defaults there and of the module's fields that fill them.
    /// </summary>
    public enum Kinetics
    {
        IWQKA = 0,
        KRO = 1,
        KTR = 2,
        ReaAdj = 3,
        KDC = 4,
        KCD = 5,
        KHCOD = 6,
        WSrp = 7,
        WSlp = 8,
        WSs = 9,
        GrazingLgtAdj = 10
    }
}
