/*
 * Identifies which quantity a boundary condition carries, each with a display label; WaterSurface
 * is -1 and the other constituents run from 0 upward.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum ConstituentType
    {
        /// <summary>
        /// The default value 0 is Turbulence, not WaterSurface, so an unset field reads as
        /// Turbulence.
        /// </summary>
        [Description("Water Surface")]
        WaterSurface = -1,
        [Description("Turbulence")]
        Turbulence = 0,
        [Description("Salinity")]
        Salinity = 1,
        [Description("Temperature")]
        Temperature = 2,
        [Description("Dye")]
        Dye = 3,
        [Description("Shellfish Larvae")]
        SFL = 4,
        [Description("Chemical Fate and Transport")]
        Toxic = 5,
        [Description("Cohesive Sediment")]
        Cohesive = 6,
        [Description("Non-cohesive Sediment")]
        NonCohesive = 7,
        [Description("Water Quality")]
        WQ = 8,
        [Description("Sediment Transport")]
        Sediment = 9,
        [Description("Zooplankton")]
        Zooplankton = 10
    }
}
