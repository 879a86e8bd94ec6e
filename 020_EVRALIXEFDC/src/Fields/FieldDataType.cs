/*
 * Kinds of field data, each tagged with a System.ComponentModel Description label.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.Fields
{
    public enum FieldDataType
    {
        [Description("Unknown")]
        Unknown,

        [Description("Topography")]
        Topography,

        [Description("Roughness")]
        Roughness,

        [Description("Vegetation")]
        Vegetation,

        [Description("Groundwater")]
        Groundwater,

        [Description("Wind")]
        Wind,

        [Description("Pressure")]
        Pressure,

        [Description("Rainfall")]
        Rainfall,

        [Description("Evaporation")]
        Evaporation,

        [Description("WindShelter")]
        WindShelter,

        /// <summary>
        /// The label here is "Shading", not the member name.
        /// </summary>
        [Description("Shading")]
        AtmShading,

        /// <summary>
        /// Ice is pinned to 12, while AtmShading takes 10 from the implicit sequence, so no member
        /// has 11. SedZLJ follows as 13.
        /// </summary>
        [Description("Ice")]
        Ice = 12,

        [Description("SedZLJ")]
        SedZLJ

    }

}
