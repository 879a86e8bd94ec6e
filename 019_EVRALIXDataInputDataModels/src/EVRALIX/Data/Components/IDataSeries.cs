namespace EVRALIX.Data.Components
{
    /// <summary>
    /// A time series of boundary or forcing data (the EFDC DataSeries).
    /// </summary>
    public interface IDataSeries
    {
    }
}
