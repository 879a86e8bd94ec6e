/*
 * How field data combines with the existing value: replace it, add to it, or keep the minimum or
 * maximum.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.Fields
{
    public enum FieldUpdateType
    {
        [Description("Replace Existing Value with Data")]
        Replace,

        [Description("Add Data to Existing Value")]
        Add,

        [Description("Min. of Data and EFDC+ Value")]
        Min,

        [Description("Max. of Data and EFDC+ Value")]
        Max
    }
}
