/*
 * Selects the face for a return cell's momentum flux: 0 ignores it, 1 to 4 pick west, south, east
 * or north, and -1 to -4 the same faces in the second case noted below.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum ReturnCellMomentumOptions
    {
        // QWR < 0, TYPEWRO=TYPEWRC
        [Description("Return Momentum Flux Ignored")]
        ReturnMomentumFluxIgnored = 0,
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace = 1,
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace = 2,
        [Description("Momentum Flux On East U Face")]
        MomentumFluxOnEastUFace = 3,
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace = 4,
        // QWR > 0, TYPEQSR<>TYPEQSRO
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace2 = -1,
        /// <summary>
        /// Each negative code has the same label as its positive twin, so a Description lookup
        /// cannot tell -2 from 2.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace2 = -2,
        [Description("Momentum Flux On East U Face")]
        MomentumFluxOnEastUFace2 = -3,
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace2 = -4,
    }

}
