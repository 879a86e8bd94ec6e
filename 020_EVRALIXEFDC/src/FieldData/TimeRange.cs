namespace EVRALIX.EFDC.FieldData
{
    /// <summary>
    /// The set of output steps a reader will load.
    /// </summary>
    public sealed record TimeRange
    {
        /// <summary>Create a range selecting output steps by their ordinal
        /// index interval.
        /// </summary>
        /// <param name="times">Every output step's calendar time.
        /// </param>
        /// <param name="beginIndex">The first output index.
        /// </param>
        /// <param name="endIndex">The last output index.
        /// </param>
        /// <returns>The resulting value.</returns>
        public static TimeRange ByIndex(double[] times, int beginIndex, int endIndex) => new()
        {
            Times = times,
            BeginIndex = beginIndex,
            EndIndex = endIndex,
            SelectsByIndex = true
        };

        /// <summary>Create a range selecting output steps by calendar time
        /// window.
        /// </summary>
        /// <param name="times">Every output step's calendar time.
        /// </param>
        /// <param name="beginTime">The start of the requested window.
        /// </param>
        /// <param name="endTime">The end of the requested window.
        /// </param>
        /// <param name="tolerance">The tolerance within which a time stamp
        /// matches a requested time.
        /// </param>
        /// <param name="length">The number of output steps to load.
        /// </param>
        /// <returns>The resulting value.</returns>
        public static TimeRange ByTime(
            double[] times,
            double beginTime,
            double endTime,
            float tolerance,
            int length
        ) => new()
        {
            Times = times,
            BeginTime = beginTime,
            EndTime = endTime,
            Tolerance = tolerance,
            Length = length,
            SelectsByIndex = false
        };

        /// <summary>Every output step's calendar time.
        /// </summary>
        public double[] Times { get; init; }

        /// <summary>The first output index.
        /// </summary>
        public int BeginIndex { get; init; }

        /// <summary>The last output index.
        /// </summary>
        public int EndIndex { get; init; }

        /// <summary>The start of the requested window.
        /// </summary>
        public double BeginTime { get; init; }

        /// <summary>The end of the requested window.
        /// </summary>
        public double EndTime { get; init; }

        /// <summary>The tolerance within which a time stamp matches a
        /// requested time.
        /// </summary>
        public float Tolerance { get; init; }

        /// <summary>The number of output steps to load.
        /// </summary>
        public int Length { get; init; }

        /// <summary>Whether this range selects by index instead of by time.
        /// </summary>
        public bool SelectsByIndex { get; init; }

        /// <summary>Whether this range selects by calendar time instead of by
        /// index.
        /// </summary>
        /// <value>Whether this range selects by calendar time instead of by
        /// index.</value>
        public bool SelectsByTime => !SelectsByIndex;
    }
}
