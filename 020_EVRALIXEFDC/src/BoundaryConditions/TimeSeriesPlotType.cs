/*
 * Names three time series plot kinds, valued 0 to 2.
 */
namespace EVRALIX.EFDC.BoundaryConditions
{
    public enum TimeSeriesPlotType
    {
        ExtractResult = 0,
        BCTimeseriesData = 1,
        BlankTSPlot = 2
    }

}
