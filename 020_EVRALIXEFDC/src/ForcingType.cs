/*
 * Lists three forcing variation kinds with explicit values 0 to 2, each with display text in a
 * Description attribute.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum ForcingType
    {
        [Description("No Variation")]
        NoVariation = 0,
        [Description("Linear Variation")]
        LinearVariation = 1,
        [Description("Quadratic Variation")]
        QuadraticVariation = 2
    }
}
