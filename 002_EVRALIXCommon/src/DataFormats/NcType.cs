namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// netCDF external data types, with the numbers the netCDF C library uses for nc_type.
    /// </summary>
    public enum NcType
    {
        NC_BYTE = 1,
        NC_CHAR = 2,
        NC_SHORT = 3,
        NC_INT = 4,
        NC_FLOAT = 5,
        NC_DOUBLE = 6,
        NC_UBYTE = 7,
        NC_USHORT = 8,
        NC_UINT = 9,
        NC_INT64 = 10,
        NC_UINT64 = 11,
        NC_STRING = 12
    }
}
