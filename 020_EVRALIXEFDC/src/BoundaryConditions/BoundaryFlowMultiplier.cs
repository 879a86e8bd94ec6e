/*
 * Lists the ways a boundary flow value is scaled into a discharge, each labelled with its formula
 * and units in a Description attribute.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum BoundaryFlowMultiplier
    {
        /// <summary>
        /// Stored values run one below the digit in each name: BoundaryFlowMultiplier1 is 0 and
        /// BoundaryFlowMultiplier7 is 6.
        /// </summary>
        [Description("Normal Inflow/Outflow (L^3/T)")]
        BoundaryFlowMultiplier1 = 0,
        [Description("Lateral In/Outflow, Q = q(h)*DY (L^2/T)")]
        BoundaryFlowMultiplier2 = 1,
        [Description("Lateral In/Outflow, Q = q(h)*DX (L^2/T)")]
        BoundaryFlowMultiplier3 = 2,
        [Description("Lateral In/Outflow, Q = q(h)*(DY+DX) (L^2/T)")]
        BoundaryFlowMultiplier4 = 3,
        [Description("Area In/Outflow, Q = q(h)*(DY*DX) (L/T)")]
        BoundaryFlowMultiplier5 = 4,
        [Description("Normal Inflow/Outflow (L^3/T) with dry cell redistribution")]
        BoundaryFlowMultiplier6 = 5,
        [Description("Normal Inflow/Outflow (L^3/T) with volume redistribution")]
        BoundaryFlowMultiplier7 = 6
    }
}
