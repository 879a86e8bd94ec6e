/*
 * Defines the options for a field's data: what kind of data it holds, whether it is interpolated,
 * how its file is stored, and how its values merge with existing ones. Each member carries a
 * display label in a Description attribute.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace EVRALIX.EFDC.Fields
{
    public enum FieldDataType
    {
        [Description("Unknown")]
        Unknown = 0,
        [Description("Topography")]
        Topography = 1,
        [Description("Roughness")]
        Roughness = 2,
        [Description("Vegetation")]
        Vegetation = 3,
        [Description("Groundwater")]
        Groundwater = 4,
        [Description("Wind")]
        Wind = 5,
        [Description("Pressure")]
        Pressure = 6,
        [Description("Rainfall")]
        Rainfall = 7,
        [Description("Evaporation")]
        Evaporation = 8,
        [Description("WindShelter")]
        WindShelter = 9,
        [Description("Shading")]
        AtmShading = 10,
        /// <summary>
        /// No member has 11: AtmShading is 10 and Ice is 12, so a cast of 11 gives an undefined
        /// value.
        /// </summary>
        [Description("Ice")]
        Ice = 12,
        [Description("SedZLJ")]
        SedZLJ = 13
    }

    public enum FieldInterpolationType
    {
        [Description("No Interpolation")]
        NoInterpolation,
        [Description("Linear Interpolation")]
        LinearInterpolation
    }

    public enum FieldFileType
    {
        /// <summary>
        /// NotUsed is 0, so an unset field of this type reads as no file.
        /// </summary>
        [Description("Not Used")]
        NotUsed,
        [Description("ASCII File")]
        Ascii,
        [Description("Binary File")]
        Binary
    }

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
