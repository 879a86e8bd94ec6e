using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EFDC.Export.Strategies;
using EVRALIX.EFDC.Export;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The Tecplot ASCII export: one zone per timestep, the first with node coordinates, values and
    // the cells' node lists, the later ones with Z and values only, sharing zone 1's X, Y and cells.
    // The model's export (frmTecplot's 2D export, TecPlot2DParameterExporter) writes through it.
    [TestFixture]
    public class TecplotExportTests
    {
        string _path;

        [SetUp]
        public void SetUp() => _path = Path.Combine(Path.GetTempPath(), "efdc-tecplot-" + TestContext.CurrentContext.Test.ID + ".dat");

        [TearDown]
        public void TearDown() => File.Delete(_path);

        // Two cells side by side: nodes 0-1-2 along the bottom, 3-4-5 along the top.
        static TecplotExportData Timestep(string zone, double time, float[] depth) => new TecplotExportData
        {
            Title = "Bay",
            VariablesString = "\"X\" \"Y\" \"Z\" \"Depth\"",
            VariableNames = new[] { "Depth" },
            ZoneName = zone,
            Time = time,
            Nodes = new TecplotNodeData(new double[] { 0, 10, 20, 0, 10, 20 }, new double[] { 0, 0, 0, 5, 5, 5 }, new double[] { -2, -2.5, -3, -2, -2.5, -3 }),
            Connectivity = new TecplotConnectivityData(new[] { new[] { 0, 1, 4, 3 }, new[] { 1, 2, 5, 4 } }, 4),
            NodeValues = new[] { depth },
        };

        // A small model (3 x 2 cells of 100 m, bottom at -5 m) with a water surface output of two
        // snapshots (depth 2 m, then 3 m everywhere), exported as frmTecplot's 2D export does it.
        [Test]
        public void EachTimestepOfAModelIsWrittenAsAZoneWithItsValues()
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new System.DateTime(2020, 1, 1));
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string folder = Path.Combine(Path.GetTempPath(), "efdc-t8-tecplot-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WS))))
                {
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    for (int t = 0; t < 2; t++)
                    {
                        w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1);
                        for (int l = 0; l < lc; l++) w.Write(2f + t);
                    }
                }
                model.WorkPath = folder;
                new ModelManager().Add(model);
                model.Results.CheckOutput();
                model.Parameters.AddParameters();
                var config = new ParameterExportConfiguration
                {
                    Parameters = new List<ParameterConfiguration> { new ParameterConfiguration { Parameter = model.GetParameter(Parameters.WSEL) } },
                    ZParameter = new ParameterConfiguration { Parameter = model.GetParameter(Parameters.BottomElevation) },
                    OutputPath = _path,
                    Format = TecplotFormat.Ascii,
                };

                ExportResult result = new TecPlot2DParameterExporter(model).Export(config);

                // Water elevation = bottom (-5) + depth: -3 at the first snapshot, -2 at the second,
                // on the 12 nodes of the 6 cells; the later zone shares the first's X, Y and cells.
                var lines = File.ReadAllLines(_path);
                Assert.That(result.Success, Is.True);
                Assert.That(lines[1], Is.EqualTo("VARIABLES = X Y Z Water_Elevation"));
                Assert.That(lines[3], Is.EqualTo("NODES=12, ELEMENTS=6, DATAPACKING=POINT, SOLUTIONTIME=0.500000"));
                Assert.That(lines.Skip(5).Take(12), Has.All.EndsWith(" -5.0000 -3"));
                Assert.That(lines[5], Is.EqualTo("0.0000 0.0000 -5.0000 -3"));
                Assert.That(lines[16], Is.EqualTo("300.0000 200.0000 -5.0000 -3"));
                Assert.That(lines.Skip(17).Take(6).Select(l => l.Split(' ').Length), Has.All.EqualTo(4));
                Assert.That(lines[24], Is.EqualTo("NODES=12, ELEMENTS=6, DATAPACKING=POINT, SOLUTIONTIME=1.500000"));
                Assert.That(lines.Skip(26), Is.EqualTo(Enumerable.Repeat("-5.0000 -2", 12)));
            }
            finally { Directory.Delete(folder, true); }
        }

        // On a machine whose culture writes decimal commas (German), the file still holds points:
        // Tecplot reads the columns by spaces and the numbers with a decimal point.
        [Test]
        public void ACommaCultureStillWritesDecimalPoints()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var writer = new TecplotAsciiWriter(new FeQuadrilateralFormatStrategy());
                writer.ExportTimestep(Timestep("T1", 0.5, new[] { 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f }), _path, true);
                writer.ExportTimestep(Timestep("T2", 1.5, new[] { 2.25f, 2.25f, 2.25f, 2.25f, 2.25f, 2.25f }), _path, false);
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }

            var lines = File.ReadAllLines(_path);
            Assert.That(lines[3], Is.EqualTo("NODES=6, ELEMENTS=2, DATAPACKING=POINT, SOLUTIONTIME=0.500000"));
            Assert.That(lines[6], Is.EqualTo("10.0000 0.0000 -2.5000 1.5"));
            Assert.That(lines[14], Is.EqualTo("NODES=6, ELEMENTS=2, DATAPACKING=POINT, SOLUTIONTIME=1.500000"));
            Assert.That(lines[17], Is.EqualTo("-2.5000 2.25"));
        }

        [Test]
        public void ALaterTimestepNeedsTheFirstOnDisk()
        {
            var writer = new TecplotAsciiWriter(new FeQuadrilateralFormatStrategy());

            Assert.Throws<FileNotFoundException>(() => writer.ExportTimestep(Timestep("T2", 1.0, new float[6]), _path, false));
        }

        [Test]
        public void ValuesMustCoverEveryNode()
        {
            var writer = new TecplotAsciiWriter(new FeQuadrilateralFormatStrategy());

            Assert.Throws<System.ArgumentException>(() => writer.ExportTimestep(Timestep("T1", 0, new float[5]), _path, true));
            Assert.That(File.Exists(_path), Is.False);
        }
    }
}
