namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// Status returned by the netCDF C functions; anything else is an error code.
    /// </summary>
    public enum NcResult
    {
        NC_NOERR = 0
    }
}
