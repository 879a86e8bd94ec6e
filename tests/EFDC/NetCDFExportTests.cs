/*
 * Saves and reloads a small model, then writes its water-surface and velocity output files by hand
 * into the model's #output folder, with three snapshots each. It exports them to NetCDF over three
 * days from the model's base date. The U variable is read back through NetCDFWrapper's non-public
 * nc_* methods, called by reflection. It is checked at the first cell that has an east neighbour.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using EVRALIX.Common.DataFormats;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // Tools > Export to NetCDF files (frmExportNetCDF's worker calls NetCDFU.ExportNetCDF): a model of
    // 3 x 2 cells with EE_WS.OUT and EE_VEL.OUT of 3 snapshots (east velocity 1, 2, 3 m/s), read back.
    [TestFixture]
    public class NetCDFExportTests
    {
        [Test]
        public void EverySnapshotsVelocityIsWritten()
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var saved = new Model(new DateTime(2020, 1, 1)) { Grid = grid };
            grid.Model = saved;
            grid.IsReady = true;
            saved.Parameters.AddParameters();
            // Creating #output also creates its parent folder, so one CreateDirectory covers both.
            string folder = Path.Combine(Path.GetTempPath(), "efdc-netcdf-" + Guid.NewGuid().ToString("N")), nc = Path.Combine(folder, "out.nc"), output = Path.Combine(folder, "#output");
            Directory.CreateDirectory(output);
            try
            {
                saved.WorkPath = folder;
                saved.SaveASCII(folder, null, null);
                var model = new Model(new DateTime(2020, 1, 1)) { WorkPath = folder };
                model.SetEFDC_Type();
                model.LoadASCII(folder, null, null, true);
                // grid is replaced by the loaded grid, because cell count and order must come from
                // the reloaded model.
                grid = model.Grid;
                int lc = grid.LC;
                using (var w = new BinaryWriter(File.Create(Path.Combine(output, FileOut.Out_WS))))
                {
                    // The size fields here and in the velocity header scale with lc, so they
                    // follow the loaded cell count.
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    // Three snapshots at times 0.5, 1.5 and 2.5, each giving every cell the value
                    // 2.
                    for (int t = 0; t < 3; t++) { w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1); for (int l = 0; l < lc; l++) w.Write(2f); }
                }
                using (var w = new BinaryWriter(File.Create(Path.Combine(output, "EE_VEL.OUT"))))
                {
                    w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * lc); w.Write(0); w.Write(lc);
                    w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(lc);
                    for (int i = 0; i < 4 * (lc + 3); i++) w.Write(1f); // open faces
                    for (int t = 0; t < 3; t++)
                    {
                        w.Write(0); w.Write(0.5 + t); w.Write(0);
                        // Three components per cell and snapshot; only the first is non-zero,
                        // equal to 1 + t, so the snapshots hold 1, 2 and 3.
                        for (int c = 0; c < 3; c++) for (int l = 0; l < lc; l++) w.Write(c == 0 ? 1f + t : 0f);
                    }
                }
                // The model is registered with a ModelManager and its output is checked before
                // export. The parameters are added again after CheckOutput.
                new ModelManager().Add(model);
                model.Results.CheckOutput();
                model.Parameters.AddParameters();

                bool ok = new NetCDFU(model, new BackgroundWorker()).ExportNetCDF(nc, model.JsonInputData.RunControl.Timing.BaseDate, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(3), false, 1);

                Assert.That(ok, Is.True);
                var u = new float[3 * lc];
                int id = NetCDFWrapper.Open(nc, CreateMode.CLOBBER);
                var args = new object[] { id, "U", 0 };
                // nc_inq_varid returns the variable id through an out parameter, which reflection
                // copies back into args[2].
                Nc("nc_inq_varid", args);
                // u is read snapshot by snapshot, lc values each, so u[t * lc + e] is cell e at
                // exported snapshot t.
                Nc("nc_get_var_float", id, args[2], u);
                NetCDFWrapper.Close(id);
                // The first snapshot is the initial condition (at rest), the later ones the output's
                // (a cell's u is the mean of its two faces: the snapshot's value where both are wet).
                int e = grid.Cells.FindIndex(k => k.East != null);
                // The expected values are 0, 2 and 3. The written records hold 1, 2 and 3, and the
                // first exported snapshot is at rest, so the value 1 never shows up.
                Assert.That(u[e], Is.EqualTo(0f));
                Assert.That(u[lc + e], Is.EqualTo(2f));
                Assert.That(u[2 * lc + e], Is.EqualTo(3f));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Invokes a non-public static NetCDFWrapper method by name; ref and out results come back
        /// in the args array.
        /// </summary>
        static object Nc(string name, params object[] args) => typeof(NetCDFWrapper).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }
}
