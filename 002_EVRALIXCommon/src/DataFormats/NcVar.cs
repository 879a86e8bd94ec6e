namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// A netCDF variable as NetCDFWrapper.GetVar takes it.
    /// </summary>
    public class NcVar
    {
        public NcType Type { get; set; }
    }
}
