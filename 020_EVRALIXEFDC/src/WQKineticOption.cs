/*
 * Selects the water quality kinetics module; implicit values 0 to 4 match the digit in each name,
 * so Module1 is 1.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum WQKineticOption
    {
        [Description("Module 0 (Only DOP,NHX,DO)")]
        Module0,
        [Description("Module 1 (Standard)")]
        Module1,
        [Description("Module 2")]
        Module2,
        [Description("Module 3 (GVC)")]
        Module3,
        [Description("Module 4")]
        Module4
    }
}
