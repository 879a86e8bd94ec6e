namespace EVRALIX.Common
{
    /// <summary>
    /// Which DPI of a monitor ScreenExtensions.GetDpi reads (the MONITOR_DPI_TYPE values of
    /// GetDpiForMonitor). Default is the effective DPI.
    /// </summary>
    public enum DpiType
    {
        Effective = 0,
        Angular = 1,
        Raw = 2,
        Default = Effective
    }
}
