using System;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Interface for parameters that have time-dependent values
    /// Provides a clean abstraction for temporal data access
    /// </summary>
    public interface ITimeProvider
    {
        /// <summary>
        /// Gets the time values for this parameter
        /// </summary>
        /// <param name="forced">Whether to force recalculation</param>
        /// <returns>Array of time values</returns>
        double[] GetTimes(bool forced = false);
    }
}
