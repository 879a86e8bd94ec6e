using EVRALIX.Common.Enums;
using EVRALIX.Data;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Defines that sediment type 
    /// </summary>
    public enum SedimentSubModuleType
    {
        /// <summary>
        /// No explicit values, so SedOrg is 0 and SedZLJ is 1. Inserting a member before them
        /// shifts both numbers.
        /// </summary>
        SedOrg,
        SedZLJ
    }

}
