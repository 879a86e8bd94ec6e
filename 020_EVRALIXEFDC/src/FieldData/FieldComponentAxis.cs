namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Component layout of field data.
    /// </summary>
    public enum FieldComponentAxis
    {
        /// <summary>
        /// Explicit values run from 0 to 3, and Scalar is the default value.
        /// </summary>
        Scalar = 0,
        AverageMinMax = 1,
        PerLayer = 2,
        Vector = 3
    }
}
