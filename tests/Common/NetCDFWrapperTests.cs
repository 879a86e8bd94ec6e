/*
 * Writes a netCDF-4 file with one dimension of length 3 and one float variable through
 * NetCDFWrapper. It then reopens the file and checks the counts, the variable's name and its
 * dimension id. A second test opens a path that does not exist and expects the library's text in
 * ErrorMessage. ErrorMessage is static, so it is cleared before each Create or Open and only the
 * current call's message is seen.
 */
using System;
using System.IO;
using EVRALIX.Common.DataFormats;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // Writes a small netCDF-4 file through NetCDFWrapper and reads its layout back (the native
    // library is Debian's libnetcdf.so.19, mapped by EVRALIX.Common.dll.config).
    [TestFixture]
    public class NetCDFWrapperTests
    {
        [Test]
        public void FileWrittenIsReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc");
            try
            {
                NetCDFWrapper.ErrorMessage = "";
                int id = NetCDFWrapper.Create(path, CreateMode.NetCDF4);
                Assert.That(NetCDFWrapper.ErrorMessage, Is.Empty);
                // These calls return 0 on success; each is asserted so a failure stops at the step
                // that caused it.
                Assert.That(NetCDFWrapper.nc_def_dim(id, "time", new IntPtr(3), out int dim), Is.EqualTo(0));
                Assert.That(NetCDFWrapper.nc_def_var(id, "depth", NcType.NC_FLOAT, 1, new[] { dim }, out int varid), Is.EqualTo(0));
                Assert.That(NetCDFWrapper.putAtt(id, varid, "units", "m"), Is.EqualTo(0));
                Assert.That(NetCDFWrapper.EndDef(id), Is.EqualTo(0));
                // Start 0 and count 3 cover the whole time dimension, so all three values are
                // written.
                Assert.That(NetCDFWrapper.PutVar(id, varid, new[] { 0 }, new[] { 3 }, new[] { 1.5f, 2.5f, 3.5f }), Is.EqualTo(0));
                Assert.That(NetCDFWrapper.Close(id), Is.EqualTo(0));

                id = NetCDFWrapper.Open(path, CreateMode.CLOBBER);
                Assert.That(NetCDFWrapper.ErrorMessage, Is.Empty);
                NetCDFWrapper.Inq(id, out int ndims, out int nvars, out int ngatts, out int unlimdimid);
                Assert.That((ndims, nvars), Is.EqualTo((1, 1)));
                Assert.That(NetCDFWrapper.InqVarName(id, 0), Is.EqualTo("depth"));
                // Variable id 0 is the only variable defined, so its dimension list must be the
                // single id returned by nc_def_dim.
                Assert.That(NetCDFWrapper.InqVarDimId(id, 0), Is.EqualTo(new[] { dim }));
                NetCDFWrapper.Close(id);
            }
            finally
            {
                if (File.Exists(path)) File.Delete(path);
            }
        }

        [Test]
        public void OpeningAMissingFileReportsTheLibraryMessage()
        {
            NetCDFWrapper.ErrorMessage = "";
            NetCDFWrapper.Open(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".nc"), CreateMode.CLOBBER);
            Assert.That(NetCDFWrapper.ErrorMessage, Does.Contain("No such file"));
        }
    }
}
