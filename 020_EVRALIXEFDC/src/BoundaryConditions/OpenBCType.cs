/*
 * Selects an open boundary's treatment as a pairing of elevation, incoming-wave or outgoing-wave
 * handling with zero or free tangential flow, valued 0 to 5.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum OpenBCType
    {
        [Description("Elevation Specified-Zero Tangential")]
        ElevationSpecified = 0,
        [Description("Incoming Wave Radiation Separation-Zero Tangential")]
        RadiationSeparationZeroTangential = 1,
        [Description("Incoming Wave Radiation Separation-Free Tangential")]
        RadiationSeparationFreeTangential = 2,
        /// <summary>
        /// Value order does not follow the pairing: the free-tangential form of ElevationSpecified
        /// is 3, not 1.
        /// </summary>
        [Description("Elevation Specified-Free Tangential")]
        ElevationSpecifiedFreeTangential = 3,
        [Description("Outgoing Wave (Anti-Reflection)-Zero Tangential")]
        OutgoingWaveZeroTangential = 4,
        [Description("Outgoing Wave (Anti-Reflection)-Free Tangential")]
        OutgoingWaveFreeTangential = 5,
    }
}
