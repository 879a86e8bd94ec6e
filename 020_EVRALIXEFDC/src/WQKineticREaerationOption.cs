/*
 * Selects the reaeration rate method, from a constant (0) and constant plus wind (1) to the three
 * named formulas of the labels (2 to 4).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WQKineticREaerationOption
    {
        [Description("Constant (WQKRO)")]
        ConstantWQKRO,
        [Description("Constant + Wind Generated")]
        ConstantWindGenerated,
        [Description("O'Connor-Dobbins (1958)")]
        ConnorDobbins,
        [Description("Owens & Gibbs (1964)")]
        OwensGibbs1964,
        [Description("Owens & Gibbs (Modified)")]
        OwensGibbsModified
    }
}
