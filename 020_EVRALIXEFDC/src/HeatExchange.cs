/*
 * Lists five atmospheric heat-exchange options numbered 0 to 4, from no linkage through full heat
 * balance and COARE 3.6 to two equilibrium-temperature methods, with display text in Description
 * attributes.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum HeatExchange
    {
        [Description("No Atmospheric Linkage")]
        NoAtmosphericLinkage = 0,
        [Description("Full Heat Balance")]
        Full_heat_balance = 1,
        [Description("COARE 3.6")]
        Coare_36 = 2,
        [Description("Equilibrium Temp (CE-QUAL-W2 Method)")]
        W2_equilibrium_temp = 3,
        [Description("External Equilibrium Temperature")]
        ExternalEquilibriumTemperature = 4
    }
}
