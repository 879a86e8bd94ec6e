/*
 * Selects whether jet/plume calculations are bypassed (0) or which flows drive them (1 and 2).
 */
using System.ComponentModel;

namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum JetPlumeType
    {
        [Description("Bypass J/P Calculations")]
        BypassJPCalculation,
        [Description("Use J/P with QSER Flows")]
        UseJPWithQSERFlows,
        [Description("Use J/P with W/R Flows")]
        UseJPWithWRFlows
    }
}
