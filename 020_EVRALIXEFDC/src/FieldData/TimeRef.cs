using System;

namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// An ordinal time reference into the model output.
    /// </summary>
    /// <param name="Time">The calendar time.
    /// </param>
    /// <param name="Index">The zero-based output index.
    /// </param>
    /// <param name="IsInitialCondition">Whether this reference is the
    /// initial-condition state rather than a computed output step.
    /// </param>
    public readonly record struct TimeRef(double Time, int Index, bool IsInitialCondition = false)
    {
        /// <summary>A reference to a computed output step by its ordinal
        /// index.
        /// </summary>
        /// <param name="index">The zero-based output index.
        /// </param>
        /// <returns>The resulting value.</returns>
        public static TimeRef AtIndex(int index) => new(-1, index);

        /// <summary>A reference to the model's initial-condition state.
        /// </summary>
        /// <value>The initial condition.</value>
        public static TimeRef InitialCondition => new(-1, 0, true);
    }
}
