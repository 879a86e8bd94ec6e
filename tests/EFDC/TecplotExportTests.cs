using System.IO;
using EFDC.Export.Strategies;
using EVRALIX.EFDC.Export;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The Tecplot ASCII export: one zone per timestep, the first with node coordinates, values and
    // the cells' node lists, the later ones with Z and values only, sharing zone 1's X, Y and cells.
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

        [Test]
        public void EachTimestepIsWrittenAsAZoneWithItsValues()
        {
            var writer = new TecplotAsciiWriter(new FeQuadrilateralFormatStrategy());
            writer.ExportTimestep(Timestep("T1", 0.5, new[] { 1.25f, 1.5f, 1.75f, 2f, 2.25f, 2.5f }), _path, true);
            writer.ExportTimestep(Timestep("T2", 1.0, new[] { 3f, 3.5f, 4f, 4.5f, 5f, 5.5f }), _path, false);

            var lines = File.ReadAllLines(_path);
            Assert.That(lines, Is.EqualTo(new[]
            {
                "TITLE = \"Bay\"",
                "VARIABLES = \"X\" \"Y\" \"Z\" \"Depth\"",
                "ZONE T=\"T1\"",
                "NODES=6, ELEMENTS=2, DATAPACKING=POINT, SOLUTIONTIME=0.500000",
                "ZONETYPE=FEQUADRILATERAL",
                "0.0000 0.0000 -2.0000 1.25",
                "10.0000 0.0000 -2.5000 1.5",
                "20.0000 0.0000 -3.0000 1.75",
                "0.0000 5.0000 -2.0000 2",
                "10.0000 5.0000 -2.5000 2.25",
                "20.0000 5.0000 -3.0000 2.5",
                "1 2 5 4",
                "2 3 6 5",
                "ZONE T=\"T2\"",
                "NODES=6, ELEMENTS=2, DATAPACKING=POINT, SOLUTIONTIME=1.000000",
                "ZONETYPE=FEQUADRILATERAL, CONNECTIVITYSHAREZONE=1, VARSHARELIST=([1,2]=1)",
                "-2.0000 3",
                "-2.5000 3.5",
                "-3.0000 4",
                "-2.0000 4.5",
                "-2.5000 5",
                "-3.0000 5.5",
            }));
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
