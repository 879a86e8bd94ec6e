namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// Time-series values at the monitoring cells over the loaded output
    /// steps.
    /// </summary>
    public sealed record TimeSeriesSet : FieldProduct
    {
        /// <summary>The series values, indexed by monitoring cell first.
        /// </summary>
        public float[][][] Values
        {
            get;

            // SeriesAt returns null only while this is null. An out-of-range cell throws
            // IndexOutOfRangeException.
            init;
        }

        /// <summary>The product's component arrangement.
        /// </summary>
        public FieldComponentAxis ComponentAxis
        {
            get;

            init;
        }

        /// <summary>Each output step's calendar time.
        /// </summary>
        public double[] Times
        {
            get;

            // SampleCount counts these times rather than Values, so it reads 0 while Times is null
            // even when values are loaded.
            init;
        }

        /// <summary>The number of steps.
        /// </summary>
        public int SampleCount => Times == null ? 0 : Times.Length;

        /// <summary>The series at a monitoring cell (null before the values
        /// have been loaded).
        /// </summary>
        /// <param name="cell">The zero-based monitoring cell.
        /// </param>
        /// <returns>The resulting value.</returns>
        public float[][] SeriesAt(int cell) => Values == null ? null : Values[cell];
        /// <inheritdoc />
        public override bool HasValues => Values != null;

        /// <summary>The first loaded output step.
        /// </summary>
        public int BeginIndex
        {
            get;

            // Nothing here ties BeginIndex or EndIndex to Times or SampleCount.
            init;
        }

        /// <summary>The last loaded output step.
        /// </summary>
        public int EndIndex
        {
            get;

            init;
        }
    }
}
