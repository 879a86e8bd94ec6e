using System;
using System.Runtime.InteropServices;

namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// Error of the netCDF library. GetError gives the library's own message for a status code.
    /// </summary>
    public class NetCdfErrorException : Exception
    {
        [DllImport(NetCDFWrapper.NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr nc_strerror(int ncerr);

        public NetCdfErrorException(int status) : base(GetError(status)) { }

        public static string GetError(int status)
        {
            return Marshal.PtrToStringAnsi(nc_strerror(status));
        }
    }
}
