/*
 * Selects the entrainment stop rule, valued 0 to 2: element count, centerline penetration or plume
 * edge penetration.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum EntrainmentStop
    {
        [Description("At specified number of elements")]
        AtSpecifiedNumberOfElements,
        [Description("Plume Centerline Penetrates")]
        CenterlinePenetrates,
        [Description("Plume Edge Penetrates")]
        BoundaryPenetrates
    }
}
