/*
 * Codes how a hydraulic structure derives its flow, from rating tables (-2 to 4), structure
 * equations (5 to 8) or special structures (9 to 11), with None as 12.
 */
using System.ComponentModel;
using System.Linq;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum FlowControlType
    {
        /// <summary>
        /// Codes -1 through 11 carry the same methods as StructureType's codes, so a cast between
        /// the two keeps the meaning there; -2 and None have no StructureType counterpart.
        /// </summary>
        [Description("Flow derived from Upstream Elevation Whole Channel Rating Curve")]
        FlowderivedfromUSEleWholeChannelRC = -2,
        [Description("Flow derived from Upstream Depth")]
        FlowderivedfromUpstreamDepth = -1,
        [Description("Flow derived from  Upstream and Downstream Elevation Difference")]
        FlowderivedfromElevationDifference = 0,
        [Description("Flow derived from Elevation Difference with Flow Accelerations")]
        FlowderivedfromElevDifferencewithFlowAcceleration = 1,
        [Description("Flow derived from Upstream and Downstream Elevation Rating Curves")]
        FlowderivedfromUSandDSElevations = 2,
        [Description("Flow derived from Upstream Depth with Low Chord")]
        FlowderivedfromUpstreamDepthwithLowChord = 3,
        [Description("Flow derived from Elevation Difference with Low Chord")]
        FlowderivedfromElevationDifferencewithLowChord = 4,
        [Description("Flow derived from Equation: Culvert")]
        Culvert = 5,
        [Description("Flow derived from Equation: Sluice Gate")]
        SluiceGate = 6,
        [Description("Flow derived from Equation: Weir")]
        Weir = 7,
        [Description("Flow derived from Equation: Orifice")]
        Orifice = 8,
        [Description("Navigation Lock")]
        Lock = 9,
        [Description("Floating Skimmer Wall")]
        Floating = 10,
        [Description("Submerged Weir")]
        Sill = 11,
        /// <summary>
        /// None is 12 rather than 0, so the default value 0 of an unset field is
        /// FlowderivedfromElevationDifference.
        /// </summary>
        [Description("None")]
        None = 12
    }
}
