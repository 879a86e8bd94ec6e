/*
 * Names four water quality zone kinds, kinetic, biota with or without a velocity limit, and
 * zooplankton, valued 0 to 3.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WQZones
    {
        [Description("Kinetic")]
        Kinetic,
        [Description("Bio without Vel Limit")]
        Bio_No_Vel_Limit,
        [Description("Bio with Vel Limit")]
        Bio_Vel_Limit,
        [Description("Zooplankton")]
        Zoo
    }
}
