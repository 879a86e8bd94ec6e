/*
 * Checks that map layers come back intact after a save and reload through their binary
 * SaveData/LoadData form. It also checks that a layer list restores saved settings only onto
 * layers it still holds, and that DEM, Tecplot and world-file inputs give the expected colours,
 * cutoffs, zones and coordinates. RoundTrip writes a layer into a memory stream and rewinds it, so
 * each round-trip test reads back exactly the bytes just written. The fixture runs in a
 * single-threaded apartment because one test creates a form and an OpenGL control.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using NUnit.Framework;
using OpenTK.Mathematics;
using GLControl = OpenTK.WinForms.GLControl;

namespace EVRALIX.Tests.Common
{
    // Map layers saved into a project (SaveData/LoadData) and read from their data files.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ViewLayerDataTests
    {
        /// <summary>
        /// Writes with the same flag, true, that the tests then pass to LoadData, so writer and
        /// reader agree on the format; the writer is not disposed, leaving the stream open for the
        /// returned reader.
        /// </summary>
        static BinaryReader RoundTrip(Layer layer)
        {
            var ms = new MemoryStream();
            layer.SaveData(new BinaryWriter(ms), true);
            // Without rewinding, the reader would start at the end of what was written and find
            // nothing to load.
            ms.Position = 0;
            return new BinaryReader(ms);
        }

        [Test]
        public void OverlayWithALoosePointKeepsItsLineAndName()
        {
            var layer = new OverlayLayer { Name = "Boundary" };
            var line = new Polyline3D();
            line.Add(new Point3D(0, 0, 0));
            line.Add(new Point3D(10, 5, 1));
            layer.Add(line);
            // The loose point follows the line in Objects; the reload must still give exactly one
            // polyline, whose second point has X 10, and the saved name.
            layer.Objects.Add(new Point3D(3, 4, 0));

            var copy = new OverlayLayer();
            copy.LoadData(RoundTrip(layer), true);

            Assert.That(copy.Objects.OfType<Polyline3D>().Single().Points[1].X, Is.EqualTo(10));
            Assert.That(copy.Name, Is.EqualTo("Boundary"));
        }

        [Test]
        public void ScatterWithALineKeepsItsPointsAndName()
        {
            var layer = new ScatterLayer(null) { Name = "Soundings" };
            layer.AddPoint(1, 2, 3);
            // An empty polyline sits between the two points; only the points' Z values, 3 then 6
            // in that order, are expected back.
            layer.Objects.Add(new Polyline3D());
            layer.AddPoint(4, 5, 6);

            var copy = new ScatterLayer(null);
            copy.LoadData(RoundTrip(layer), true);

            Assert.That(copy.Objects.OfType<Point3D>().Select(p => p.Z), Is.EqualTo(new[] { 3.0, 6.0 }));
            Assert.That(copy.Name, Is.EqualTo("Soundings"));
        }

        [Test]
        public void LayerListSkipsTheRecordOfALayerNoLongerListed()
        {
            // The saved list holds records for Gone and Kept, but the loading list holds only
            // Kept, so reading must pass over Gone's record; had it been applied to Kept, Kept's
            // name would read "Gone".
            var viewer = new Viewer();
            var gone = new ScatterLayer(viewer) { Name = "Gone" };
            var kept = new ScatterLayer(viewer) { Name = "Kept" };
            var saved = new LayerManager(viewer);
            saved.AddLayer(gone, false);
            saved.AddLayer(kept, false);
            var ms = new MemoryStream();
            saved.SaveData(new BinaryWriter(ms));
            ms.Position = 0;

            var layers = new LayerManager(viewer);
            layers.AddLayer(kept, false);
            // Renaming after the save shows that the load, not the earlier state, sets the
            // expected name "Kept".
            kept.Name = "Renamed";
            layers.LoadData(new BinaryReader(ms), false);

            Assert.That(kept.Name, Is.EqualTo("Kept"));
        }

        [Test]
        public void SteppedDemTakesItsColoursFromTheSampledCells()
        {
            using (var form = new Form())
            using (var gl = new GLControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(gl);
                form.Show();
                // Draw runs with the control's GL context made current.
                gl.MakeCurrent();
                var viewer = new Viewer();
                var dem = new DemLayer(viewer);
                // A 4 x 4 grid of unit cells holds the values 0 to 15, one per cell.
                dem.SetData(4, 4, 1, 1, 0, 0, Enumerable.Range(0, 16).Select(v => (float)v).ToArray(), -999);
                // A step of 2 each way samples every other cell, giving a 2 x 2 vertex grid, so
                // index 3 of the colour array is vertex (1, 1) whichever way the rows run.
                dem.StepX = 2;
                dem.StepY = 2;
                dem.Draw(viewer);
                // m_colors is private to Layer, so it is read by reflection after Draw has filled
                // it.
                var colors = (Vector4[])typeof(Layer).GetField("m_colors", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dem);
                // Vertex (1, 1) of the 2 x 2 sample sits on cell (2, 2).
                Assert.That(colors[3], Is.EqualTo(Layer.Color2Vector4(dem.GetColor(dem.GetData(2, 2)))));
            }
        }

        [Test]
        public void UpperCutoffAppliesWithNoLowerCutoff()
        {
            var dem = new DemLayer(new Viewer());
            dem.SetData(2, 2, 1, 1, 0, 0, new float[] { 1, 2, 3, 4 }, -999);
            // NaN as the first bound and 3 as the second; the test expects exactly two of the four
            // values 1 to 4 to become NaN.
            dem.CutoffHeight(float.NaN, 3);
            Assert.That(Enumerable.Range(0, 4).Count(k => float.IsNaN(dem.GetData(k))), Is.EqualTo(2));
        }

        [Test]
        public void TecplotZonesAfterABlankLineAreLoaded()
        {
            string plt = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".plt");
            // Zone A has two points (I=2) and zone B one, with a blank line between; expecting two
            // deployments with 2 and 1 ensembles means the blank line must not end reading.
            File.WriteAllText(plt, "TITLE=\"ADCP\"\nVARIABLES=\"X\",\"Y\",\"E\",\"N\"\n" +
                                   "ZONE T=\"A\",I=2,J=1,F=POINT\n0 0 0.1 0.2\n1 1 0.1 0.2\n\n" +
                                   "ZONE T=\"B\",I=1,J=1,F=POINT\n2 2 0.3 0.4\n");
            // The finally block deletes the temporary file whether or not the assertions pass.
            try
            {
                var layer = new ADCPLayer(1);
                layer.LoadTecPlot(plt);
                Assert.That(layer.Objects.OfType<DeploymentData>().Select(d => d.Ensembles.Count), Is.EqualTo(new[] { 2, 1 }));
            }
            finally
            {
                File.Delete(plt);
            }
        }

        [Test]
        public void RotatedWorldFileMapsPixelsByItsTerms()
        {
            // World file lines are A, D, B, E, C, F: x = A*col + B*row + C, y = D*col + E*row + F.
            string jgw = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jgw");
            // With A=2, D=0.5, B=-0.25, E=-2, C=100, F=200: pixel (1, 0) gives x = 2 + 100 = 102
            // and y = 0.5 + 200 = 200.5; pixel (0, 1) gives x = -0.25 + 100 = 99.75 and y = -2 +
            // 200 = 198.
            File.WriteAllText(jgw, "2\n0.5\n-0.25\n-2\n100\n200\n");
            try
            {
                var layer = new RasterLayer(null);
                Assert.That(layer.LoadWorldFile(jgw), Is.True);
                layer.ImageToWorld(1, 0, out double x1, out double y1);
                layer.ImageToWorld(0, 1, out double x2, out double y2);
                Assert.That(new[] { x1, y1, x2, y2 }, Is.EqualTo(new[] { 102, 200.5, 99.75, 198 }));
            }
            finally
            {
                File.Delete(jgw);
            }
        }
    }
}
