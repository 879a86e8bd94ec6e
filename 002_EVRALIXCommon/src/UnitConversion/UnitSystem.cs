namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// System of units of a model, parameter or axis. SI (0) and English (1) also index the
    /// per-system unit arrays of the parameters; None marks a parameter without units. The
    /// callers name the same systems in several ways, kept here as aliases.
    /// </summary>
    public enum UnitSystem
    {
        None = -1,
        SI = 0,
        English = 1,
        Custom = 2,
        Display = 3,

        NONE = None,
        None_Defined = None,
        Metric = SI,
        SI_Units = SI,
        International = SI,
        Std = SI,
        US = English
    }
}
