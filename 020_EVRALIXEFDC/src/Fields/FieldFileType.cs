/*
 * Source of a field's data: not used, an ASCII file, or a binary file.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.Fields
{
    public enum FieldFileType
    {
        [Description("Not Used")]
        NotUsed,

        [Description("ASCII File")]
        Ascii,

        [Description("Binary File")]
        Binary

    }
}
