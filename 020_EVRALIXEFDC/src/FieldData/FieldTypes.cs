using EVRALIX.Common.UnitConversion;

namespace EVRALIX.EFDC.FieldData
{
    #region Request

    /// <summary>
    /// Cell index window; All spans every index.
    /// </summary>
    public readonly record struct IndexWindow(int First, int Last)
    {
        /// <summary>
        /// Indices start at 1, so All begins there.
        /// </summary>
        public static IndexWindow All => new IndexWindow(1, int.MaxValue);

        /// <summary>
        /// Any first index at or below 1 with an unbounded last counts as all.
        /// </summary>
        public bool IsAll => First <= 1 && Last == int.MaxValue;
    }

    /// <summary>
    /// Value range [Lower, Upper]; None leaves every value in.
    /// </summary>
    public readonly record struct ValueClip(float Lower, float Upper)
    {
        public static ValueClip None => new ValueClip(float.MinValue, float.MaxValue);

        /// <summary>
        /// Only float.MinValue and float.MaxValue bounds count as no clip.
        /// </summary>
        public bool IsNone => Lower <= float.MinValue && Upper >= float.MaxValue;
    }

    #endregion
}
