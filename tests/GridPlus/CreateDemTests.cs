/*
 * Drives the DEM dialog without showing it. Four scatter points at the corners of a 100 m square
 * go into a LayerManager. The dialog's private text boxes are filled by reflection, and its
 * private interpolate handler is invoked directly. The resulting DemLayer is checked at corner,
 * centre and edge nodes.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    [TestFixture]
    public class CreateDemTests
    {
        // Create DEM: the visible scatter points are gridded on the nodes typed in the dialog by
        // inverse-distance weighting (power 3), a node on a point taking its value.
        [Test]
        public void InterpolateGridsTheScatterPointsOnTheTypedNodes()
        {
            var viewer = new Viewer();
            var layers = new LayerManager(viewer);
            var scatter = new ScatterLayer(viewer);
            scatter.AddPoint(new Point3D(0, 0, 10));
            scatter.AddPoint(new Point3D(100, 0, 20));
            scatter.AddPoint(new Point3D(0, 100, 30));
            scatter.AddPoint(new Point3D(100, 100, 40));
            layers.AddLayer(scatter, true, true);

            using (var frm = new frmCreateDEM(viewer, layers))
            {
                // An extent of 0..100 with 50 m spacing gives the 3 x 3 nodes typed into NX and
                // NY.
                foreach (var (name, text) in new[] { ("txtX1", "0"), ("txtY1", "0"), ("txtX2", "100"), ("txtY2", "100"),
                    ("txtDX", "50"), ("txtDY", "50"), ("txtNX", "3"), ("txtNY", "3") })
                    Field<TextBox>(frm, name).Text = text;
                typeof(frmCreateDEM).GetMethod("btnInterp_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { null, EventArgs.Empty });

                DemLayer dem = frm.DEM;
                Assert.That(dem, Is.Not.Null);
                // GetData(row, column): rows run along Y.
                Assert.That(dem.GetData(0, 0), Is.EqualTo(10f));
                // (0, 2) is x = 100, y = 0, the point valued 20; (2, 0) is x = 0, y = 100, the
                // point valued 30.
                Assert.That(dem.GetData(0, 2), Is.EqualTo(20f));
                Assert.That(dem.GetData(2, 0), Is.EqualTo(30f));
                // The centre is the same distance from all four points, so equal weights give (10
                // + 20 + 30 + 40) / 4 = 25.
                Assert.That(dem.GetData(1, 1), Is.EqualTo(25f).Within(1e-4));
                // (50, 0): two points 50 m away, two 111.8 m away, weighed by distance^-3.
                double w1 = Math.Pow(50, -3), w2 = Math.Pow(Math.Sqrt(50 * 50 + 100 * 100), -3);
                Assert.That(dem.GetData(0, 1), Is.EqualTo((10 * w1 + 20 * w1 + 30 * w2 + 40 * w2) / (2 * w1 + 2 * w2)).Within(1e-3));
            }
        }

        /// <summary>
        /// Reads a non-public instance field by name; a missing field ends in an exception.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }
    }
}
