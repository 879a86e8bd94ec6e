/*
 * Cells of 100 m placed at (1000, 2000) are exported to a shapefile, either through
 * EE_Surface.ExportShapefile, through LayerShapefileExporter.WriteCells without a model, or
 * through EE_Vector2D.ExportShapefile, then read back with Shapefile.ReadAllFeatures. Feature k is
 * checked against grid.Cells[k], so the export keeps the cells' order, and there is one feature
 * for each cell. Each test works in its own temporary folder, which finally deletes with
 * everything written in it.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using NetTopologySuite.Geometries;
using NUnit.Framework;
using Shapefile = NetTopologySuite.IO.Esri.Shapefile;

namespace EVRALIX.Tests.EFDC
{
    // A cell map layer's "Export to shapefile" (EE_Surface's menu: ExportShapefile with the layer's
    // values, LayerShapefileExporter): one polygon per cell with its L, I, J and value, and the
    // layer's projection, read back by NetTopologySuite's shapefile reader.
    [TestFixture]
    public class LayerShapefileExportTests
    {
        [Test]
        public void ALayersCellsAndValuesReadBackFromItsShapefile()
        {
            // 3 x 2 cells of 100 m from (1000, 2000).
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            grid.Model = model;
            grid.IsReady = true;
            model.Parameters.AddParameters();
            foreach (Cell c in grid.Cells) c.Depth = 2;
            // Each cell gets its own value, 0.5 more than its ID (0.5, 1.5, 2.5, ...), so a wrong
            // attribute row cannot match by chance.
            float[] values = grid.Cells.Select(c => 0.5f + c.ID).ToArray();
            var layer = new EE_Surface(1, model, model.GetParameter(Parameters.BottomElevation), values, true, EVRALIX.EFDC.Parameter.View3DType.View2D);
            // Zone 17 should show up in the .prj as "UTM zone 17N".
            layer.UtmZone = 17;

            string folder = Path.Combine(Path.GetTempPath(), "efdc-t9-shp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "cells.shp");
                Assert.That(layer.ExportShapefile(file, values), Is.True);

                var features = Shapefile.ReadAllFeatures(file);
                // One feature for each cell, in the order of grid.Cells.
                Assert.That(features.Length, Is.EqualTo(grid.LC));
                for (int k = 0; k < grid.LC; k++)
                {
                    Cell cell = grid.Cells[k];
                    var attributes = features[k].Attributes;
                    Assert.That(Convert.ToInt32(attributes["L"]), Is.EqualTo(cell.ID + 1));
                    Assert.That(Convert.ToInt32(attributes["I"]), Is.EqualTo(cell.Col));
                    Assert.That(Convert.ToInt32(attributes["J"]), Is.EqualTo(cell.Row));
                    // With BottomElevation as the parameter the value column is named ZBOT.
                    Assert.That(Convert.ToDouble(attributes["ZBOT"]), Is.EqualTo(values[k]).Within(1e-6));
                    Envelope box = features[k].Geometry.EnvelopeInternal;
                    // Each polygon covers 100 x 100 m, and its envelope centre is the cell centre;
                    // the cell spanning 1000 to 1100 and 2000 to 2100 is centred at (1050, 2050).
                    Assert.That(features[k].Geometry.Area, Is.EqualTo(100 * 100).Within(1e-6));
                    Assert.That(box.Centre.X, Is.EqualTo(cell.Xc).Within(1e-6));
                    Assert.That(box.Centre.Y, Is.EqualTo(cell.Yc).Within(1e-6));
                }
                Assert.That(File.ReadAllText(Path.ChangeExtension(file, ".prj")), Does.Contain("UTM zone 17N"));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Test]
        public void ValuesWithoutAParameterNameAreWrittenUnderValue()
        {
            // A layer without a parameter passes no value name or abbreviation down.
            int n = 3, m = 2;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            float[] values = grid.Cells.Select(c => 0.5f + c.ID).ToArray();

            string folder = Path.Combine(Path.GetTempPath(), "efdc-t9-shp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "cells.shp");
                // A null name and a null abbreviation make the value column "Value".
                LayerShapefileExporter.WriteCells(file, grid, values, null, null);

                var features = Shapefile.ReadAllFeatures(file);
                Assert.That(features.Length, Is.EqualTo(grid.LC));
                for (int k = 0; k < grid.LC; k++)
                    Assert.That(Convert.ToDouble(features[k].Attributes["Value"]), Is.EqualTo(values[k]).Within(1e-6));
            }
            finally { Directory.Delete(folder, true); }
        }

        [Test]
        public void AVelocityLayersBearingsOfAHundredDegreesAndMoreReadBackFromItsShapefile()
        {
            // 3 x 2 cells of 100 m; every cell flows at u 0.4, v -0.1 m/s: speed 0.412, bearing 104.036.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            grid.Model = model;
            grid.IsReady = true;
            // Two arrays, u then v, with one entry per cell: u 0.4 and v -0.1 everywhere.
            float[][] velocity = { Enumerable.Repeat(0.4f, grid.LC).ToArray(), Enumerable.Repeat(-0.1f, grid.LC).ToArray() };
            var par = new EVRALIX.EFDC.Parameter.VelocityVector(model, Parameters.VelVec);
            var layer = new EE_Vector2D(1, model, par, velocity, EVRALIX.EFDC.Parameter.View3DType.View2D);

            string folder = Path.Combine(Path.GetTempPath(), "efdc-t9-shp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "vectors.shp");
                Assert.That(layer.ExportShapefile(file), Is.True);

                var features = Shapefile.ReadAllFeatures(file);
                Assert.That(features.Length, Is.EqualTo(grid.LC));
                foreach (var feature in features)
                {
                    // The speed is sqrt(0.4² + 0.1²) = sqrt(0.17) ≈ 0.4123.
                    Assert.That(Convert.ToDouble(feature.Attributes["Magnitude"]), Is.EqualTo(0.412).Within(1e-3));
                    // The bearing is atan2(0.4, -0.1) in degrees, 180 - 75.964 = 104.036. A value
                    // with three whole digits must read back intact.
                    Assert.That(Convert.ToDouble(feature.Attributes["Direction"]), Is.EqualTo(104.036).Within(1e-3));
                }
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
