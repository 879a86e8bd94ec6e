/*
 * Selects where a flow cell's inflow/outflow momentum flux goes: 0 ignores it, 1 to 4 put it on
 * the west, south, east or north face, and 5 disables momentum on all faces.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum FlowCellMomentumOptions
    {
        [Description("Inflow/Outflow Momentum Flux Ignored")]
        FlowMomentumFluxIgnored = 0,
        [Description("Momentum Flux On West  U Face")]
        FlowMomentumFluxOnWestUFace = 1,
        [Description("Momentum Flux On South V Face")]
        FlowMomentumFluxOnSouthVFace = 2,
        [Description("Momentum Flux On East  U Face")]
        FlowMomentumFluxOnEastUFace = 3,
        [Description("Momentum Flux On North V Face")]
        FlowMomentumFluxOnNorthVFace = 4,
        [Description("Disable Momentum on all Faces")]
        FlowMomentumDisable = 5
    }
}
