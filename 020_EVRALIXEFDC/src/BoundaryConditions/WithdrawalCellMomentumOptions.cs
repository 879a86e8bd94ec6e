/*
 * Selects the face for a withdrawal cell's momentum flux: 0 ignores it, 1 to 4 pick west, south,
 * east or north, and -1 to -4 repeat those faces under the condition noted below.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum WithdrawalCellMomentumOptions
    {
        [Description("Withdrawal Momentum Flux Ignored")]
        WithdrawalMomentumFluxIgnored = 0,
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace = 1,
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace = 2,
        [Description("Momentum Flux On East U Face")]
        MomentumFluxEastUFace = 3,
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace = 4,
        // QWR > 0, TYPEQSR<>TYPEQSRO
        [Description("Momentum Flux On West U Face")]
        MomentumFluxOnWestUFace2 = -1,
        /// <summary>
        /// A negative code shares its label with the positive code of the same face, e.g. -3 and 3
        /// both read East U Face, so only the sign tells them apart.
        /// </summary>
        [Description("Momentum Flux On South V Face")]
        MomentumFluxOnSouthVFace2 = -2,
        [Description("Momentum Flux On East U Face")]
        MomentumFluxEastUFace2 = -3,
        [Description("Momentum Flux On North V Face")]
        MomentumFluxOnNorthVFace2 = -4,
    }
}
