using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Values start at 1, so 0 is not a boundary type. The four open-boundary sides use 3 to 6.
    /// </summary>
    public enum BoundaryType
    {
        [Description("Flow Boundary")]
        Flow = 1,
        [Description("Hydraulic Structure/Rating Curves")]
        Struct = 2,
        [Description("South Open Boundary")]
        South = 3,
        [Description("East Open Boundary")]
        East = 4,
        [Description("West Open Boundary")]
        West = 5,
        [Description("North Open Boundary")]
        North = 6,
        [Description("Withdrawal/Return Structure")]
        WR = 7,
        [Description("Jet/Plume Boundary")]
        JetPlume = 8
    }
}
