/*
 * Codes hydraulic structure kinds: rating tables from -1 to 4, equation structures 5 to 8, and
 * lock, skimmer wall and submerged weir 9 to 11.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum StructureType
    {
        /// <summary>
        /// TableUS is -1, so the default value 0 of an unset field is TableDH, not the first member
        /// declared.
        /// </summary>
        [Description("Flow as Function of Upstream Depth")]
        TableUS = -1,
        [Description("Flow as Function of Head Differcence")]
        TableDH = 0,
        [Description("Flow as Function of Head Differcence with Acceleration")]
        TableDHA = 1,
        [Description("Flow as Function of Upstream and Downstream Elevations")]
        TableUSDS = 2,
        [Description("Lower Chord using Upstream Depth")]
        LoChordUS = 3,
        [Description("Lower Chord using Elevation Difference")]
        LoChordUSDS = 4,
        [Description("Culvert")]
        Culvert = 5,
        [Description("Sluice Gate")]
        Sluice = 6,
        [Description("Weir")]
        Weir = 7,
        [Description("Orifice")]
        Orifice = 8,
        [Description("Navigation Lock")]
        Lock = 9,
        [Description("Floating Skimmer Wall")]
        Floating = 10,
        [Description("Submerged Weir")]
        Sill = 11,
    }
}
