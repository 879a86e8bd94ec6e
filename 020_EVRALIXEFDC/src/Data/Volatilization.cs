/*
 * Record of volatilization settings; TCOEFF defaults to 1.069 and Mult to 1.0, while the other
 * fields start at zero.
 */
using System.Collections.Generic;

namespace EVRALIX.EFDC.Data
{
    /// <summary>
    /// VOLATILIZATION 
    /// </summary>
    public record Volatilization
    {
        public int Activate;
        public int KL_Opt;
        public float AirCon;
        public float MW;
        public float HE;
        public float TCOEFF = 1.069f;
        public float Mult = 1.0f;

        /// <summary>
        /// Shared by all instances; maps each kinetic option's label to its code, 0 to 2.
        /// </summary>
        public static IReadOnlyDictionary<string, int> KineticOptions = new Dictionary<string, int>
        {
            {"Ignore Volatilization", 0 },
            {"O'Connor", 1 },
            {"MacKay and Yeun", 2 }
        };
    }
}
