/*
 * Choice between no interpolation and linear interpolation of field data.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.Fields
{
    public enum FieldInterpolationType
    {
        [Description("No Interpolation")]
        NoInterpolation,

        [Description("Linear Interpolation")]
        LinearInterpolation
    }
}
