/*
 * Exposes the native netCDF C library to .NET through P/Invoke declarations, with a layer of
 * static wrappers that open, create, define, query, close and write netCDF datasets. The integer
 * dataset id returned by Open or Create is the handle threaded through every later call until
 * Close. Open, Create, Close, EndDef, ReDef, Inq and the variable queries turn a native status
 * that is not NC_NOERR into text with NetCdfErrorException.GetError and store it in the shared
 * static ErrorMessage. putAtt and PutVar choose a native writer by the exact runtime type of a
 * boxed value and only return the status. Definitions are made in define mode, which Create starts
 * in, EndDef leaves and ReDef re-enters, while GetCLRType and GetNcType translate between NcType
 * codes and CLR types.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using EVRALIX.Common.DataFormats;

namespace EVRALIX.Common.DataFormats
{
    /// <summary>
    /// Holds only static members, so there is no per-instance state: the dataset id is the sole
    /// handle, and ErrorMessage is the one piece of state shared by all calls. The dataset wrappers
    /// report native status failures through their return value and ErrorMessage rather than by
    /// throwing.
    /// </summary>
    public class NetCDFWrapper
    {
        #region External functions

        /// <summary>
        /// Shared by all calls and threads and overwritten on each error; it is cleared only when
        /// Open is called, so elsewhere a stale message can remain from an earlier failed call.
        /// </summary>
        public static string ErrorMessage = "";
        /// <summary>
        /// A bare library file name; the platform loader resolves it when the first extern below is
        /// invoked, not when the class loads, so a missing library surfaces as an exception from
        /// that first call. Create catches such an exception into ErrorMessage; the other wrappers
        /// let it propagate to the caller.
        /// </summary>
        public const string NETCDF_DLL = "netcdf.dll";

        /// <summary>
        /// Passed as the length to nc_def_dim to declare the unlimited (record) dimension, which
        /// can grow as data is written along it.
        /// </summary>
        public const int NC_UNLIMITED = 0;

        /// <summary>
        /// Used in place of a variable id to address the dataset's global attributes, as in
        /// putAtt(ncid, NC_GLOBAL, name, value).
        /// </summary>
        public const int NC_GLOBAL = -1;

        /// <summary>
        /// Every import uses the C calling convention to match the library's exported C functions.
        /// String parameters are marshalled as ANSI null-terminated strings by the DllImport
        /// default. Parameters that are size_t in C are declared as IntPtr so their width follows
        /// the process: 4 bytes in a 32-bit process and 8 in a 64-bit one.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_libvers();

        /// <summary>
        /// The library writes the new dataset id into the out parameter; Open passes its CreateMode
        /// value here as a plain int.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_open(string path, int mode, out int ncidp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_create(string path, int mode, out int ncidp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_close(int ncidp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_sync(int ncid);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_enddef(int ncid);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_redef(int ncid);
        /// <summary>
        /// Returns all four summary values in one native round trip, where the nc_inq_ndims,
        /// nc_inq_nvars, nc_inq_natts and nc_inq_unlimdim imports below each return one of them;
        /// Inq wraps this call.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq(int ncid, out int ndims, out int nvars, out int ngatts, out int unlimdimid);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_ndims(int ncid, out int ndims);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_nvars(int ncid, out int nvars);
        /// <summary>
        /// The library writes into dimids without knowing its length, so the array needs at least
        /// one slot per variable dimension; InqVarDimId sizes it with InqVarDims first.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_vardimid(int ncid, int varid, int[] dimids);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_var_fill(int ncid, int varid, out int no_fill, out object fill_value);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_natts(int ncid, out int ngatts);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_unlimdim(int ncid, out int unlimdimid);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_format(int ncid, out int format);
        /// <summary>
        /// name is a caller-allocated buffer that the library fills, so the StringBuilder needs
        /// capacity for the longest name plus its terminating null. The same holds for
        /// nc_inq_varname, nc_inq_attname, nc_inq_dim and nc_inq_dimname.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_var(int ncid, int varid, System.Text.StringBuilder name, out NcType type, out int ndims, int[] dimids, out int natts);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_varids(int ncid, out int nvars, int[] varids);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_vartype(int ncid, int varid, out NcType xtypep);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_varnatts(int ncid, int varid, out int nattsp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_varid(int ncid, string name, out int varidp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_varname(int ncid, int varid, System.Text.StringBuilder name);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_varndims(int ncid, int varid, out int ndims);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_attname(int ncid, int varid, int attnum, System.Text.StringBuilder name);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_atttype(int ncid, int varid, string name, out NcType type);
        /// <summary>
        /// length returns the number of values in the attribute, which is the number of characters
        /// for a text attribute, as a size_t.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_att(int ncid, int varid, string name, out NcType type, out IntPtr length);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_text(int ncid, int varid, string name, IntPtr value);
        /// <summary>
        /// The library allocates each returned string and stores a pointer to it in ip; those
        /// strings are released afterwards with nc_free_string, passing the count and the same
        /// pointer array.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_string(int ncid, int varid, string name, IntPtr[] ip);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_schar(int ncid, int varid, string name, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_uchar(int ncid, int varid, string name, byte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_short(int ncid, int varid, string name, short[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_ushort(int ncid, int varid, string name, ushort[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_int(int ncid, int varid, string name, int[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_uint(int ncid, int varid, string name, uint[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_longlong(int ncid, int varid, string name, long[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_ulonglong(int ncid, int varid, string name, ulong[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_float(int ncid, int varid, string name, float[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_att_double(int ncid, int varid, string name, double[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_del_att(int ncid, int varid, string name);
        /// <summary>
        /// len is the number of characters to store, and tp points to unmanaged memory holding
        /// them; putAtt allocates that memory with Marshal.StringToHGlobalAnsi and frees it after
        /// the call.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_text(int ncid, int varid, string name, IntPtr len, IntPtr tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_string(int ncid, int varid, string name, IntPtr len, string[] op);
        /// <summary>
        /// The typed attribute writers take the external type to store as a separate NcType
        /// argument, followed by the value count and the source array. putAtt passes the NcType
        /// that matches the array element type, so it requests no numeric conversion.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_double(int ncid, int varid, string name, NcType type, IntPtr len, double[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_int(int ncid, int varid, string name, NcType type, IntPtr len, int[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_short(int ncid, int varid, string name, NcType type, IntPtr len, short[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_longlong(int ncid, int varid, string name, NcType type, IntPtr len, long[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_ushort(int ncid, int varid, string name, NcType type, IntPtr len, ushort[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_uint(int ncid, int varid, string name, NcType type, IntPtr len, uint[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_float(int ncid, int varid, string name, NcType type, IntPtr len, float[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_ulonglong(int ncid, int varid, string name, NcType type, IntPtr len, ulong[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_schar(int ncid, int varid, string name, NcType type, IntPtr len, sbyte[] tp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_att_ubyte(int ncid, int varid, string name, NcType type, IntPtr len, byte[] tp);
        /// <summary>
        /// nc_def_dim, nc_def_var, nc_def_var_deflate, nc_put_var_float and nc_put_vara_float are
        /// public, so callers can invoke them directly. Such direct calls bypass ErrorMessage, and
        /// the returned status is then the only error signal. nc_def_dim accepts NC_UNLIMITED as
        /// len.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern int nc_def_dim(int ncid, string name, IntPtr len, out int dimidp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_dim(int ncid, int dimid, System.Text.StringBuilder name, out IntPtr length);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_dimname(int ncid, int dimid, System.Text.StringBuilder name);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_dimid(int ncid, string name, out int dimid);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_inq_dimlen(int ncid, int dimid, out IntPtr length);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern int nc_def_var(int ncid, string name, NcType xtype, int ndims, int[] dimids, out int varidp);
        /// <summary>
        /// Sets compression for a variable in a netCDF-4 file while the dataset is in define mode:
        /// shuffle and deflate are 0 or 1 flags, and deflate_level selects a zlib level from 0 to
        /// 9.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern int nc_def_var_deflate(int ncid, int varid, int shuffle, int deflate, int deflate_level);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_def_var_chunking(int ncid, int varid, int contiguous, IntPtr[] chunksizes);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern int nc_put_var_float(int ncid, int varid, float[] fp);
        /// <summary>
        /// The vara writers take start and count arrays with one entry per variable dimension:
        /// start gives the corner index and count the extent along each dimension. The data array
        /// must hold the product of the counts, with the last dimension varying fastest; for
        /// example, start {2, 0} and count {1, 4} write four values into row 2.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_double(int ncid, int varid, IntPtr[] start, IntPtr[] count, double[] dp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vars_double(int ncid, int varid, [In, Out]int[] startp, [In, Out]int[] countp, [In, Out]int[] stridep, [In, Out]double[] op);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern int nc_put_vara_float(int ncid, int varid, IntPtr[] start, IntPtr[] count, float[] fp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vars_float(int ncid, int varid, [In, Out]int[] startp, [In, Out]int[] countp, [In, Out]int[] stridep, [In, Out]float[] op);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_short(int ncid, int varid, IntPtr[] start, IntPtr[] count, short[] sp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_ushort(int ncid, int varid, IntPtr[] start, IntPtr[] count, ushort[] sp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_int(int ncid, int varid, IntPtr[] start, IntPtr[] count, int[] ip);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vars_int(int ncid, int varid, [In, Out]int[] startp, [In, Out]int[] countp, [In, Out]int[] stridep, [In, Out]int[] op);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_uint(int ncid, int varid, IntPtr[] start, IntPtr[] count, uint[] ip);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_longlong(int ncid, int varid, IntPtr[] start, IntPtr[] count, long[] lp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_ulonglong(int ncid, int varid, IntPtr[] start, IntPtr[] count, ulong[] lp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_ubyte(int ncid, int varid, IntPtr[] start, IntPtr[] count, byte[] bp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_schar(int ncid, int varid, IntPtr[] start, IntPtr[] count, sbyte[] cp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vara_string(int ncid, int varid, IntPtr[] start, IntPtr[] count, string[] sp);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_put_vars_text(int ncid, int varid, [In, Out]int[] startp, [In, Out]int[] countp, [In, Out]int[] stridep, string op);
        /// <summary>
        /// The whole-variable readers fill the entire variable, so the destination array must
        /// already be sized to the product of all its dimension lengths.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_text(int ncid, int varid, byte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_schar(int ncid, int varid, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_short(int ncid, int varid, short[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_int(int ncid, int varid, int[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_long(int ncid, int varid, long[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_float(int ncid, int varid, float[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_var_double(int ncid, int varid, double[] data);
        /// <summary>
        /// Characters arrive in an sbyte buffer, which matches GetCLRType mapping NC_CHAR to SByte.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_text(int ncid, int varid, IntPtr[] start, IntPtr[] count, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_schar(int ncid, int varid, IntPtr[] start, IntPtr[] count, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_short(int ncid, int varid, IntPtr[] start, IntPtr[] count, short[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_ushort(int ncid, int varid, IntPtr[] start, IntPtr[] count, ushort[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_ubyte(int ncid, int varid, IntPtr[] start, IntPtr[] count, byte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_longlong(int ncid, int varid, IntPtr[] start, IntPtr[] count, long[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_ulonglong(int ncid, int varid, IntPtr[] start, IntPtr[] count, ulong[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_int(int ncid, int varid, IntPtr[] start, IntPtr[] count, int[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_uint(int ncid, int varid, IntPtr[] start, IntPtr[] count, uint[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_float(int ncid, int varid, IntPtr[] start, IntPtr[] count, float[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_double(int ncid, int varid, IntPtr[] start, IntPtr[] count, double[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vara_string(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] data);
        /// <summary>
        /// The vars readers add a stride per dimension: with start 1, count 3 and stride 2, indices
        /// 1, 3 and 5 are read, so count elements span 2*count-1 positions.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_text(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_schar(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, sbyte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_short(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, short[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_ushort(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, ushort[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_ubyte(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, byte[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_longlong(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, long[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_ulonglong(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, ulong[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_int(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, int[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_uint(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, uint[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_float(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, float[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_double(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, double[] data);
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_get_vars_string(int ncid, int varid, IntPtr[] start, IntPtr[] count, IntPtr[] stride, IntPtr[] data);
        /// <summary>
        /// Releases strings that the library allocated for nc_get_att_string, nc_get_vara_string or
        /// nc_get_vars_string; len is the number of pointers in data.
        /// </summary>
        [DllImport(NETCDF_DLL, CallingConvention = CallingConvention.Cdecl)]
        unsafe static extern int nc_free_string(IntPtr len, IntPtr[] data);
        #endregion

        #region Utility function
        /// <summary>
        /// Maps a netCDF external type code to the CLR type that holds one of its values, and
        /// throws ApplicationException for any code not listed. NC_CHAR and NC_BYTE both map to
        /// SByte, so a round trip through GetNcType turns NC_CHAR into NC_BYTE.
        /// </summary>
        public static Type GetCLRType(NcType ncType)
        {
            switch (ncType)
            {
                case NcType.NC_BYTE:
                    {
                        return typeof(SByte);
                    }
                case NcType.NC_UBYTE:
                    {
                        return typeof(Byte);
                    }
                // Characters are carried as signed bytes, the same element type that
                // nc_get_vara_text and nc_get_vars_text fill.
                case NcType.NC_CHAR:
                    {
                        return typeof(SByte);
                    }
                case NcType.NC_SHORT:
                    {
                        return typeof(Int16);
                    }
                case NcType.NC_USHORT:
                    {
                        return typeof(UInt16);
                    }
                case NcType.NC_INT:
                    {
                        return typeof(Int32);
                    }
                case NcType.NC_INT64:
                    {
                        return typeof(Int64);
                    }
                case NcType.NC_UINT:
                    {
                        return typeof(UInt32);
                    }
                case NcType.NC_UINT64:
                    {
                        return typeof(UInt64);
                    }
                case NcType.NC_FLOAT:
                    {
                        return typeof(Single);
                    }
                case NcType.NC_DOUBLE:
                    {
                        return typeof(Double);
                    }
                // NC_STRING values are whole variable-length strings, unlike NC_CHAR, which gives
                // one character per element.
                case NcType.NC_STRING:
                    {
                        return typeof(string);
                    }
                default:
                    {
                        throw new ApplicationException("Unknown nc type");
                    }
            }
        }

        /// <summary>
        /// Maps a CLR type to the netCDF type used to store it, dispatching on Type.GetTypeCode. An
        /// enum type is therefore treated as its underlying integral type. A null type gives
        /// TypeCode.Empty and falls into the default case, as do Char, Decimal and Object, all of
        /// which throw NotSupportedException.
        /// </summary>
        public static NcType GetNcType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Double:
                    {
                        return NcType.NC_DOUBLE;
                    }
                case TypeCode.Single:
                    {
                        return NcType.NC_FLOAT;
                    }
                case TypeCode.Int64:
                    {
                        return NcType.NC_INT64;
                    }
                case TypeCode.UInt64:
                    {
                        return NcType.NC_UINT64;
                    }
                case TypeCode.Int32:
                    {
                        return NcType.NC_INT;
                    }
                case TypeCode.UInt32:
                    {
                        return NcType.NC_UINT;
                    }
                case TypeCode.Int16:
                    {
                        return NcType.NC_SHORT;
                    }
                case TypeCode.UInt16:
                    {
                        return NcType.NC_USHORT;
                    }
                case TypeCode.Byte:
                    {
                        return NcType.NC_UBYTE;
                    }
                case TypeCode.SByte:
                    {
                        return NcType.NC_BYTE;
                    }
                case TypeCode.String:
                    {
                        return NcType.NC_STRING;
                    }
                // DateTime has no netCDF counterpart and is stored as NC_DOUBLE; this method only
                // picks the storage type and does not decide how a date becomes a number.
                // GetCLRType(NC_DOUBLE) then returns Double, not DateTime.
                case TypeCode.DateTime:
                    {
                        return NcType.NC_DOUBLE;
                    }
                // Booleans are stored as unsigned bytes, so reading the type back through
                // GetCLRType yields Byte, not Boolean.
                case TypeCode.Boolean:
                    {
                        return NcType.NC_UBYTE;
                    }
                default:
                    {
                        throw new NotSupportedException("Not supported type of data.");
                    }
            }
        }
        #endregion

        #region DataFile related function
        /// <summary>
        /// Opens an existing dataset and returns its id for later calls. The native status is not
        /// returned, so ErrorMessage is the only failure signal. Unlike Create, this method lets
        /// exceptions from the native call, such as a failure to load the library, propagate to the
        /// caller.
        /// </summary>
        public static int Open(string fileName, CreateMode mode)
        {
            int ncId;
            // Cleared before the native call so that after Open a non-empty message can only come
            // from this call.
            ErrorMessage = "";
            // The mode is cast to int and passed unchanged, so CreateMode values have to equal the
            // library's open-mode flags.
            int ret = nc_open(fileName, (int)mode, out ncId);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }
            return ncId;
        }

        /// <summary>
        /// Creates a new dataset, which the library leaves in define mode, and returns its id. ncId
        /// starts at -1, so if the native call throws before writing it, -1 is returned and a later
        /// Close(-1) does nothing. ErrorMessage is not cleared first, so a non-empty message after
        /// Create does not by itself show that this call failed.
        /// </summary>
        public static int Create(string fileName, CreateMode mode)
        {
            int ncId = -1;
            try
            {
                // The same CreateMode enum supplies the creation flags, cast to int without
                // translation.
                int ret = nc_create(fileName, (int)mode, out ncId);
                if (ret != (int)NcResult.NC_NOERR)
                {
                    ErrorMessage = NetCdfErrorException.GetError(ret);
                }
            }
            catch (System.Exception ex)
            {
                // Turns a load or marshalling failure into a message instead of an exception; when
                // the library cannot be loaded, the returned id stays at its initial -1.
                ErrorMessage = ex.Message;
            }

            return ncId;
        }

        /// <summary>
        /// Closes an open netCDF file.  
        /// </summary>
        /// <param name="ncid">
        /// NetCDF ID, from a previous call to <see cref="NetCDFWrapper.Open"/> or <see cref="NetCDFWrapper.Create"/>.
        /// </param>
        public static int Close(int ncid)
        {
            // A negative id, such as the -1 that Create returns after an exception, counts as
            // nothing to close: the method returns 0 without touching the library or ErrorMessage.
            if (ncid < 0)
            {
                return 0;
            }
            int ret = nc_close(ncid);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            // The raw status is returned so callers can test it directly, alongside the message
            // stored above.
            return ret;
        }

        /// <summary>
        /// Takes an open netCDF dataset out of define mode.  
        /// </summary>
        /// <returns>
        ///  If no errors occur, <see cref="NcResult.NC_NOERR"/> is returned; 
        ///  otherwise an error code is returned. 
        /// </returns>
        /// <param name="ncid">
        /// NetCDF ID, returned from a previous call to <see cref="NetCDFWrapper.Create"/>.
        /// </param>
        public static int EndDef(int ncid)
        {
            // Completes the definitions made in define mode through nc_def_dim, nc_def_var and
            // putAtt, and returns the dataset to data mode.
            int ret = nc_enddef(ncid);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return ret;
        }

        /// <summary>
        /// Puts open netCDF dataset into define mode.  
        /// </summary>
        /// <returns>
        ///  If no errors occur, <see cref="NcResult.NC_NOERR"/> is returned; 
        ///  otherwise an error code is returned. 
        /// </returns>
        /// <param name="ncid">
        /// NetCDF ID, returned from a previous call to <see cref="NetCDFWrapper.Create"/> or <see cref="NetCDFWrapper.Open"/>.
        /// </param>
        public static int ReDef(int ncid)
        {
            // Re-entering define mode is how a dataset obtained from Open can receive new
            // attributes, dimensions or variables; EndDef then returns it to data mode.
            int ret = nc_redef(ncid);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return ret;
        }


        /// <summary>
        /// Returns information about an open netCDF dataset.
        /// </summary> 
        /// <param name="ncid">
        /// NetCDF ID, from a previous call to <see cref="NetCDFWrapper.Open"/> or <see cref="NetCDFWrapper.Create"/>.
        /// </param>
        /// <param name="ndims">
        /// Number of dimensions return
        /// </param>
        /// <param name="nvars">
        /// Number of variables returned
        /// </param>
        /// <param name="ngatts">
        /// Number of global attributes returned
        /// </param>
        /// <param name="unlimdimid">
        /// Dimension ID of the unlimited dimension, if one is defined; otherwise -1.
        /// </param>
        /// <returns>
        /// 	If <b>no errors</b> occurs, <see cref="NcResult.NC_NOERR"/> is
        ///     returned.  Otherwise an error code is returned and <see cref="ErrorMessage"/> is set.
        /// </returns>
        public static int Inq(int ncid, out int ndims, out int nvars, out int ngatts, out int unlimdimid)
        {
            // The out parameters are always assigned because C# requires it, but their values come
            // from the library and are only meaningful when the result equals NC_NOERR.
            int ret = nc_inq(ncid, out ndims, out nvars, out ngatts, out unlimdimid);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return ret;
        }
        #endregion

        #region Variable functions
        /// <summary>
        /// Returns a variable's dimension ids in the order the library stores them. It first asks
        /// InqVarDims for the count and then fills an array of exactly that size. A scalar variable
        /// gives an empty array, and a 2-D variable gives a 2-element array. On failure the array
        /// is still returned, and ErrorMessage is set by whichever of the two calls failed.
        /// </summary>
        public static int[] InqVarDimId(int ncid, int varid)
        {
            // Math.Max clamps a negative count to 0, so the array allocation cannot throw on an
            // odd count.
            int[] dims = new int[Math.Max(0, InqVarDims(ncid, varid))];
            int ret = nc_inq_vardimid(ncid, varid, dims);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return dims;
        }

        /// <summary>
        /// Reads a variable's name into a 257-character buffer, which leaves room for a
        /// 256-character name (the library's maximum) plus the terminating null. On failure the
        /// buffer keeps whatever the library left in it, which may be nothing, so check
        /// ErrorMessage.
        /// </summary>
        public static string InqVarName(int ncid, int varid)
        {
            StringBuilder name = new StringBuilder(257);
            int ret = nc_inq_varname(ncid, varid, name);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return name.ToString();
        }


        /// <summary>
        /// Returns the number of dimensions of a variable, 0 for a scalar; InqVarDimId relies on
        /// this count to size its buffer.
        /// </summary>
        public static int InqVarDims(int ncid, int varid)
        {
            int ndim;
            int ret = nc_inq_varndims(ncid, varid, out ndim);
            if (ret != (int)NcResult.NC_NOERR)
            {
                ErrorMessage = NetCdfErrorException.GetError(ret);
            }

            return ndim;
        }
        #endregion

        #region Attribute functions
        /// <summary>
        /// Adds or changes an attribute value. 
        /// </summary>
        /// <param name="ncid">
        /// NetCDF ID, from a previous call to <see cref="NetCDFWrapper.Open"/> 
        /// or <see cref="NetCDFWrapper.Create"/>.
        /// </param>
        /// <param name="varid">
        /// Variable ID of the variable to which the attribute will be assigned
        /// or <see cref="NC_GLOBAL"/> for a global attribute.
        /// </param>
        /// <param name="name">
        /// Attribute name. 
        /// </param>
        /// <param name="value">
        /// The value of the attribute value.
        /// </param>
        /// <returns>
        /// If <b>no errors</b> occurs, <see cref="NcResult.NC_NOERR"/> is
        /// returned.  Otherwise an error code is returned, or -1 if the type of the value is not supported.
        /// </returns>
        /// <remarks>
        /// 
        /// If an attribute of the given name already exists for the variable, its value is
        /// replaced; otherwise, a new attribute is added.  If variable ID is
        /// <see cref="NC_GLOBAL"/>, the attribute is assigned to the netCDF
        /// global attributes for the specified open netCDF dataset.  To
        /// change or add an attribute, the dataset must either be newly created 
        /// via <see cref="NetCDFWrapper.Create"/>, which puts the dataset in define mode, 
        /// or the dataset must have been placed in define mode via
        /// <see cref="NetCDFWrapper.ReDef"/>.
        /// 
        /// </remarks>

        public static int putAtt(int ncid, int varid, string name, object value)
        {
            // -1 remains the result for any value whose exact runtime type is not one of the seven
            // handled below, for example a boxed short, long or List<int>; in that case no native
            // call is made.
            int ret = -1;
            // GetType on a null value throws NullReferenceException, so value must be non-null.
            // Type.Equals matches exact types only, so a boxed enum value does not match int.
            Type type = value.GetType();

            if (type.Equals(typeof(string)))
            {
                string d = (string)value;

                // The stored length is d.Length, so the attribute holds the characters of the
                // string but not the null terminator that StringToHGlobalAnsi appends; "units",
                // for instance, is stored with length 5.
                int len = d.Length;
                // The string is copied into unmanaged memory because nc_put_att_text takes a raw
                // pointer, and that memory is freed right after the call.
                IntPtr s = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(d);
                ret = nc_put_att_text(ncid, varid, name, (IntPtr)len, s);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(s);
            }
            else if (type.Equals(typeof(int)))
            {
                // A scalar is wrapped in a one-element array so that the same array-taking native
                // function serves both cases. For example, putAtt(id, NC_GLOBAL, "version", 3)
                // stores one NC_INT value, 3, with length 1.
                int[] d = { (int)value };
                ret = nc_put_att_int(ncid, varid, name, NcType.NC_INT, (IntPtr)d.Length, d);
            }
            else if (type.Equals(typeof(int[])))
            {
                // An array is stored as a multi-valued attribute of the same length; an empty
                // array gives a length of 0.
                int[] d = (int[])value;
                ret = nc_put_att_int(ncid, varid, name, NcType.NC_INT, (IntPtr)d.Length, d);
            }
            else if (type.Equals(typeof(float)))
            {
                // A float attribute is stored as NC_FLOAT and keeps single precision; a double
                // goes to NC_DOUBLE in the branches below.
                float[] d = { (float)value };
                ret = nc_put_att_float(ncid, varid, name, NcType.NC_FLOAT, (IntPtr)d.Length, d);
            }
            else if (type.Equals(typeof(float[])))
            {
                float[] d = (float[])value;
                ret = nc_put_att_float(ncid, varid, name, NcType.NC_FLOAT, (IntPtr)d.Length, d);
            }
            else if (type.Equals(typeof(double)))
            {
                double[] d = { (double)value };
                ret = nc_put_att_double(ncid, varid, name, NcType.NC_DOUBLE, (IntPtr)d.Length, d);
            }
            else if (type.Equals(typeof(double[])))
            {
                double[] d = (double[])value;
                ret = nc_put_att_double(ncid, varid, name, NcType.NC_DOUBLE, (IntPtr)d.Length, d);
            }

            // The native status is returned as it is. This method never writes ErrorMessage, so a
            // native failure shows only in the returned code.
            return ret;
        }

        #endregion

        #region Put/Get variable data
        /// <summary>
        /// Widens each int index into a pointer-sized IntPtr to match the size_t parameters of the
        /// vara functions; {0, 5} becomes two IntPtrs holding 0 and 5. A null array throws, and a
        /// negative entry is passed through as a negative IntPtr.
        /// </summary>
        public static IntPtr[] ConvertToIntPtr(int[] array)
        {
            IntPtr[] re = new IntPtr[array.Length];

            for (int i = 0; i < array.Length; i++)
            {
                re[i] = new IntPtr(array[i]);
            }

            return re;
        }

        /// <summary>
        /// Writes a hyperslab of a variable: start and count are converted to IntPtr arrays, and
        /// the native writer is chosen by the exact runtime type of data. Both arrays are converted
        /// before the type check, so a null start or count throws even when data's type is
        /// unsupported. For a 2-D variable, start {3, 0} and count {1, 10} write ten values into
        /// row 3, so data must then hold 10 elements.
        /// </summary>
        public static int PutVar(int ncid, int varid, int[] start, int[] count, object data)
        {
            int ret = -1;
            IntPtr[] ip_start = ConvertToIntPtr(start);
            IntPtr[] ip_count = ConvertToIntPtr(count);

            Type type = data.GetType();
            if (type.Equals(typeof(string)))
            {
                string d = (string)data;
                // A single string is sent as a one-element array, so count must describe exactly
                // one element, for example {1} for a 1-D NC_STRING variable.
                ret = nc_put_vara_string(ncid, varid, ip_start, ip_count, new string[] { d });
            }
            else if (type.Equals(typeof(int)))
            {
                // Scalars are wrapped in one-element arrays, so the counts must multiply to 1,
                // because the library reads as many elements as the counts describe.
                int[] d = { (int)data };
                ret = nc_put_vara_int(ncid, varid, ip_start, ip_count, d);
            }
            else if (type.Equals(typeof(int[])))
            {
                int[] d = (int[])data;
                ret = nc_put_vara_int(ncid, varid, ip_start, ip_count, d);
            }
            else if (type.Equals(typeof(float)))
            {
                float[] d = { (float)data };
                ret = nc_put_vara_float(ncid, varid, ip_start, ip_count, d);
            }
            else if (type.Equals(typeof(float[])))
            {
                float[] d = (float[])data;
                ret = nc_put_vara_float(ncid, varid, ip_start, ip_count, d);
            }
            else if (type.Equals(typeof(double)))
            {
                double[] d = { (double)data };
                ret = nc_put_vara_double(ncid, varid, ip_start, ip_count, d);
            }
            else if (type.Equals(typeof(double[])))
            {
                double[] d = (double[])data;
                ret = nc_put_vara_double(ncid, varid, ip_start, ip_count, d);
            }

            // Returns -1 without a native call when the type is unsupported, and the raw native
            // status otherwise; ErrorMessage is not set on either path.
            return ret;
        }

        public static int GetVar(int ncid, NcVar var)
        {
            int ret = -1;
            NcType type = var.Type;

            return ret;
        }
        #endregion
    }
}
