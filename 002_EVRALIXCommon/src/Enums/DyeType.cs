namespace EVRALIX.Common.Enums
{
    /// <summary>
    /// Tracer (dye) class type, stored as the ITYPE code of card C46E: 0 conservative, 1
    /// non-conservative with optional settling and/or decay, 2 age of water. The names are also
    /// the filter groups of the tracer view (Type.ToString()), so no code has two names.
    /// </summary>
    public enum DyeType
    {
        Conservative = 0,
        NonConservative = 1,
        AgeOfWater = 2,
        Benthic = 3,
        Particulate = 4,
        OilandGrease = 5,
    }
}
