/*
 * Chooses whether shear and forced entrainment combine by maximum (0) or by sum (1).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum EntrainmentOption
    {
        [Description("Use Max of Shear or Forced")]
        UseMaxOfShearOrForced,
        [Description("Use Sum of Shear & Forced")]
        UseSumOfShearOrForced
    }

}
