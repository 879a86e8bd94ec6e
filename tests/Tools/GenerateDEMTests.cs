using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Tools
{
    // DEM generation (frmGenerateDEM, opened from 017 frmMain, frmView2D and frmView3D): scatter files
    // are read by UpdateFiles, gridded by GenerateDEM (inverse distance weighting of the points in the
    // cells around each node) and written by WriteArcGIS, as btnAddPoint and btnInterp do.
    [TestFixture]
    public class GenerateDEMTests
    {
        class DemForm : frmGenerateDEM
        {
            public DemForm() : base(null) { }
            public void AddFile(string path) => m_files.Add(new FileItem(path));
        }

        [Test]
        public void ScatterPointsAreGriddedToAnArcGisFile()
        {
            string xyz = Path.Combine(Path.GetTempPath(), "dem-" + Guid.NewGuid() + ".xyz");
            string asc = Path.ChangeExtension(xyz, ".asc");
            try
            {
                // Points every 250 m over 1000 x 500 m with z = i + 10 j; the form's cell size is 250 m,
                // so the 4 x 2 nodes fall on points and take their values.
                using (var sw = new StreamWriter(xyz))
                {
                    sw.WriteLine("X Y Z");
                    for (int j = 0; j <= 2; j++)
                        for (int i = 0; i <= 4; i++)
                            sw.WriteLine("{0},{1},{2}", 5000 + 250 * i, 8000 + 250 * j, i + 10 * j);
                }
                using (var frm = new DemForm())
                {
                    frm.AddFile(xyz);
                    frm.UpdateFiles();
                    frm.GenerateDEM();
                    Assert.That(frm.WriteArcGIS(asc), Is.True);
                }

                var lines = File.ReadAllLines(asc);
                Assert.That(lines[0], Is.EqualTo("NCOLS 4"));
                Assert.That(lines[1], Is.EqualTo("NROWS 2"));
                Assert.That(lines[2], Is.EqualTo("XLLCORNER 4875"));
                Assert.That(lines[3], Is.EqualTo("YLLCORNER 7875"));
                Assert.That(lines[4], Is.EqualTo("CELLSIZE 250"));
                Assert.That(lines[5], Is.EqualTo("NODATA_VALUE -999"));
                Assert.That(lines[6].Trim(), Is.EqualTo("10 11 12 13"));
                Assert.That(lines[7].Trim(), Is.EqualTo("0 1 2 3"));
            }
            finally
            {
                File.Delete(xyz);
                File.Delete(asc);
            }
        }

        // btnAddPoint reads the files after each batch: a file added in an earlier batch must count
        // once, so adding a survey and then a spot height gives the DEM of adding both together.
        [Test]
        public void FilesAddedInTwoBatchesGiveTheDemOfOneBatch()
        {
            string survey = Path.Combine(Path.GetTempPath(), "dem-" + Guid.NewGuid() + ".xyz");
            string spot = Path.Combine(Path.GetTempPath(), "dem-" + Guid.NewGuid() + ".xyz");
            string once = Path.ChangeExtension(survey, ".asc"), twice = Path.ChangeExtension(spot, ".asc");
            try
            {
                using (var sw = new StreamWriter(survey))
                    for (int j = 0; j <= 2; j++)
                        for (int i = 0; i <= 3; i++)
                            sw.WriteLine("{0} {1} {2}", 5000 + 300 * i, 8000 + 300 * j, i + 10 * j);
                File.WriteAllText(spot, "5400 8150 100\n");

                using (var frm = new DemForm())
                {
                    frm.AddFile(survey);
                    frm.AddFile(spot);
                    frm.UpdateFiles();
                    frm.GenerateDEM();
                    Assert.That(frm.WriteArcGIS(once), Is.True);
                }
                using (var frm = new DemForm())
                {
                    frm.AddFile(survey);
                    frm.UpdateFiles();
                    frm.AddFile(spot);
                    frm.UpdateFiles();
                    frm.GenerateDEM();
                    Assert.That(frm.WriteArcGIS(twice), Is.True);
                }

                Assert.That(File.ReadAllLines(twice), Is.EqualTo(File.ReadAllLines(once)));
            }
            finally
            {
                foreach (var f in new[] { survey, spot, once, twice }) File.Delete(f);
            }
        }

        // An ArcGIS grid as WriteArcGIS writes it (top row first) interpolated onto model cells of
        // 100 m (Data > Interpolate, 017 frmInterp*): each cell takes the row whose centre it has.
        [Test]
        public void AnArcGisFileIsInterpolatedOntoTheModelCellsUnderItsRows()
        {
            string asc = Path.Combine(Path.GetTempPath(), "dem-" + Guid.NewGuid() + ".asc");
            try
            {
                File.WriteAllText(asc, "NCOLS 1\nNROWS 2\nXLLCORNER 1000\nYLLCORNER 2000\nCELLSIZE 100\nNODATA_VALUE -999\n-1\n-2\n");
                int n = 2, m = 3;
                var x = new double[n, m]; var y = new double[n, m]; var zn = new double[n, m]; var code = new byte[n, m];
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; zn[i, j] = -5; code[i, j] = 5; }
                var grid = new EVRALIX.EFDC.Grid(n + 4, m + 4, null);
                grid.SetGridNodes(x, y, zn, code);
                grid.CheckCellMap();
                var z = new float[grid.LC];
                global::Interpolations.Interpolate(grid, ref z, new System.Collections.Generic.List<FileItem> { new FileItem(asc) });

                var byY = new System.Collections.Generic.SortedDictionary<double, float>();
                for (int l = 0; l < grid.LC; l++) byY[grid.Cells[l].Yc] = z[l];
                Assert.That(byY.Keys, Is.EqualTo(new[] { 2050.0, 2150.0 }));
                Assert.That(byY.Values, Is.EqualTo(new[] { -2f, -1f }).Within(1e-3));
            }
            finally { File.Delete(asc); }
        }

        // Weights are d^-3: points at 1 and 2 with z 10 and 20 give (10 + 20 / 8) / (1 + 1 / 8) = 11.11;
        // a point carrying the missing code adds nothing.
        [Test]
        public void NodeValuesAreInverseDistanceCubedAverages()
        {
            using (var frm = new DemForm())
            {
                float z = frm.InterpolateZValue(new[] { 1.0, 0.0, 3.0 }, new[] { 0.0, 2.0, 0.0 }, new[] { 10f, 20f, -999f }, 3, 0, 0);
                Assert.That(z, Is.EqualTo(11.111f).Within(1e-3));
            }
        }
    }
}
