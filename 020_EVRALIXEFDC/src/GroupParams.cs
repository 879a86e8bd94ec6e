/*
 * Names the parameter groups with explicit values from -999 to 900 and display text for each.
 */
using System;
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    [Flags]
    public enum GroupParams 
    {
        /// <summary>
        /// WaterDepth, not None, holds 0, so a field never assigned reads as WaterDepth; None is
        /// -999.
        /// </summary>
        [Description("Disabled")]
        None = -999,
        [Description("Water Surface Elevation")]
        WSEL = -1,
        [Description("Water Depth")]
        WaterDepth = 0,
        [Description("Salinity")]
        Salinity = 1,
        [Description("Temperature")]
        Temperature = 2,
        [Description("Dye")]
        Dye = 3,
        [Description("Chemical Fate and Transport")]
        Toxics = 5,
        [Description("Solids")]
        Solids = 6,
        [Description("Velocities")]
        Velocities = 10,
        [Description("Water Quality")]
        WaterQuality = 800,
        [Description("Other Parameters")]
        OtherParameters = 900,
    }
}
