namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// Mode flags passed to nc_create / nc_open, with the netCDF C library's values.
    /// CLOBBER (0) overwrites an existing file on create and opens read-only on open.
    /// </summary>
    public enum CreateMode
    {
        CLOBBER = 0x0000,
        NetCDF4 = 0x1000
    }
}
