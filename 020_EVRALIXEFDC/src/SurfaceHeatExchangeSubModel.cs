/*
 * Selects the surface heat exchange method, from no atmospheric linkage (0) through a full heat
 * balance (1) to three equilibrium-temperature forms (2 to 4).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum SurfaceHeatExchangeSubModel
    {
        [Description("No Atmospheric Linkage")]
        NoAtmosphericLinkage,
        [Description("Full Heat Balance  (Legacy)")]
        FullHeatBalanceLegacy,
        [Description("External Equilibrium Temperature")]
        ExternalEquilibriumTemperature,
        [Description("Constant Equilibrium Temp Coefficient")]
        ConstantEquilibriumTempCoeff,
        [Description("Equilibrium Temp (CE-QUAL-W2 Method)")]
        EquilibriumTempCEQUALW2Method
    }
}
