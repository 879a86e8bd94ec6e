namespace EVRALIX.Common.UnitConversion
{
    /// <summary>
    /// System of units of a model, parameter or axis. SI (0) and English (1) also index the
    /// per-system unit arrays of the parameters; None marks a parameter without units. On a chart
    /// axis or a parameter the value picks the slot of its two-slot unit array (0 model units, 1
    /// display units), so Custom and Display are the display slot. The callers name the same
    /// systems in several ways, kept here as aliases.
    /// </summary>
    public enum UnitSystem
    {
        None = -1,
        SI = 0,
        English = 1,
        Custom = English,
        Display = English,

        NONE = None,
        None_Defined = None,
        Metric = SI,
        SI_Units = SI,
        International = SI,
        Std = SI,
        US = English
    }
}
