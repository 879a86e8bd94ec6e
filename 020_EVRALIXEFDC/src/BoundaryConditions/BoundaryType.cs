/*
 * Codes the kind of a boundary condition as an int: labelled canonical kinds 1 through 9,
 * alternate names that reuse those codes, and kinds 10 through 14 of their own. Zero is None, so
 * an unset field of this type reads as None.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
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
        JetPlume = 8,
        [Description("Open Boundary")]
        OpenBC = 9,

        // Other names the callers give the types above; each carries its type's label.
        None = 0,
        /// <summary>
        /// An alias holds its target's value, so Enum.Parse of "PTSRC" yields a value equal to
        /// Flow; going the other way, ToString on a value shared by several names may return any of
        /// them, so it is not a reliable way to recover the canonical name.
        /// </summary>
        [Description("Flow Boundary")] PointSource = Flow,
        [Description("Flow Boundary")] point_source = Flow,
        [Description("Flow Boundary")] POINT_SOURCE = Flow,
        [Description("Flow Boundary")] PTSRC = Flow,
        [Description("Flow Boundary")] FlowBC = Flow,
        [Description("Flow Boundary")] Discharge = Flow,
        [Description("Flow Boundary")] FluxInOut = Flow,
        [Description("Hydraulic Structure/Rating Curves")] Structure = Struct,
        [Description("Hydraulic Structure/Rating Curves")] STRUCTURE = Struct,
        [Description("Hydraulic Structure/Rating Curves")] HydrStructure = Struct,
        [Description("Hydraulic Structure/Rating Curves")] CellPair = Struct,
        [Description("Withdrawal/Return Structure")] WithdrawalReturn = WR,
        [Description("Withdrawal/Return Structure")] BC_WITHDRAWAL_RETURN = WR,
        [Description("Withdrawal/Return Structure")] WITHDRAW_RETURN = WR,
        [Description("Withdrawal/Return Structure")] WithdrawalReturnBC = WR,
        [Description("Withdrawal/Return Structure")] W = WR,
        [Description("Withdrawal/Return Structure")] WithdrawlReturn = WR,
        [Description("Withdrawal/Return Structure")] WITHDRAWAL = WR,
        [Description("Withdrawal/Return Structure")] RETURN = WR,
        [Description("Jet/Plume Boundary")] JetPlumeBC = JetPlume,
        [Description("Jet/Plume Boundary")] JET_PLUME = JetPlume,
        [Description("Jet/Plume Boundary")] Jet = JetPlume,
        [Description("Open Boundary")] OpenBc = OpenBC,
        [Description("Open Boundary")] OpenBoundary = OpenBC,
        [Description("Open Boundary")] Open = OpenBC,
        [Description("Open Boundary")] LEV = OpenBC,
        [Description("Open Boundary")] WaterLevel = OpenBC,
        [Description("Open Boundary")] OTPS = OpenBC,
        [Description("Open Boundary")] Level = OpenBC,
        [Description("Open Boundary")] OPEN_BOUNDARY = OpenBC,

        // Types the callers name that have none above, each with a code of its own.
        Withdrawal = 10,
        /// <summary>
        /// Withdrawal is 10 while WITHDRAWAL is 7, an alias of WR, so with case-sensitive parsing
        /// the letter case of a name decides which code results.
        /// </summary>
        WithdrawalNoInflow = 11,
        /// <summary>
        /// None and the codes 10 through 14 have no Description attribute, so a label lookup on
        /// them finds none.
        /// </summary>
        atmospheric = 12,
        WaterQuality = 13,
        Sediment = 14,
    }
}
