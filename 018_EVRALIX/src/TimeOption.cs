namespace EVRALIX
{
    /// <summary>
    /// How an online data set or field is taken in time: None for fields without a time axis
    /// (OnlineDataSet reads and writes it as the integer "Type").
    /// </summary>
    public enum TimeOption
    {
        None,
        Single,
        Constant,
        Start,
        ParamStartTime,
        TimeSeries,
        Sliced
    }

    /// <summary>
    /// How the files of an online data set are split in time ("FileCycle" in the data set file).
    /// </summary>
    public enum DataCycle
    {
        None
    }
}
