using System;
using System.IO;
using System.Linq;
using EVRALIX.EFDC;
using EVRALIX.EFDC.ViewLayers;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The propeller wash mesh layer fed one mesh after another (UpdateData, as Push does for each
    // new set) and exported as x y value lines (ExportXYZ), with the domain check off.
    [TestFixture]
    public class PropWashMeshLayerTests
    {
        // A mesh of 2 axial by `radial` points at x = 10 i, y = j, value 100 i + j.
        static float[,,] Mesh(int radial)
        {
            var mesh = new float[3, 2, radial];
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < radial; j++) { mesh[0, i, j] = 10 * i; mesh[1, i, j] = j; mesh[2, i, j] = 100 * i + j; }
            return mesh;
        }

        [Test]
        public void AWiderMeshAfterANarrowOneIsExportedWhole()
        {
            var layer = new PropWashMeshLayer(1, new Model(DateTime.Today)) { CheckDM = false };
            layer.UpdateData(1, new[] { Mesh(1) }, new[] { 1000 }, new[] { 2000 });
            layer.UpdateData(1, new[] { Mesh(3) }, new[] { 1000 }, new[] { 2000 });

            string file = Path.Combine(Path.GetTempPath(), "propwash-" + Guid.NewGuid().ToString("N") + ".xyz");
            try
            {
                layer.ExportXYZ(file);
                var values = File.ReadAllLines(file).Where(l => !l.StartsWith("*")).Select(l => double.Parse(l.Split('\t')[2]));
                Assert.That(values, Is.EqualTo(new[] { 0.0, 1, 2, 100, 101, 102 }));
            }
            finally { File.Delete(file); }
        }

        [Test]
        public void TwoVesselsWithMeshesOfDifferentWidthsAreExportedWhole()
        {
            var layer = new PropWashMeshLayer(1, new Model(DateTime.Today)) { CheckDM = false };
            layer.UpdateData(2, new[] { Mesh(1), Mesh(3) }, new[] { 1000, 3000 }, new[] { 2000, 4000 });

            string file = Path.Combine(Path.GetTempPath(), "propwash-" + Guid.NewGuid().ToString("N") + ".xyz");
            try
            {
                layer.ExportXYZ(file);
                var values = File.ReadAllLines(file).Where(l => !l.StartsWith("*")).Select(l => double.Parse(l.Split('\t')[2]));
                Assert.That(values, Is.EqualTo(new[] { 0.0, 100, 0, 1, 2, 100, 101, 102 }));
            }
            finally { File.Delete(file); }
        }
    }
}
