using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using EVRALIX.Visualization.Contouring;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // A cell map layer (EE_Surface) of a small model's cell values with its contours shown, as
    // frmSurfaceOptions' "show contour" does: ContourCells turns the model's cells and corner
    // values into quads, EE_Contour levels them and traces the lines.
    [TestFixture]
    public class ContourLayerTests
    {
        [Test]
        public void ContoursOfACellFieldFollowItsValues()
        {
            // 3 x 2 cells of 100 m; the value of each cell is its centre's X (50, 150, 250).
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            grid.Model = model;
            grid.IsReady = true;
            model.Parameters.AddParameters();
            foreach (Cell c in grid.Cells) c.Depth = 2;
            float[] values = grid.Cells.Select(c => (float)c.Xc).ToArray();

            var layer = new EE_Surface(1, model, model.GetParameter(Parameters.BottomElevation), values, true, EVRALIX.EFDC.Parameter.View3DType.View2D);
            layer.IsShowContour = true;
            layer.UpdateContours(false);

            // Levels: the values' range (50 to 250) in tenths.
            var contour = layer.Contour;
            Assert.That(contour.Levels, Is.EqualTo(new float[] { 50, 70, 90, 110, 130, 150, 170, 190, 210, 230, 250 }));

            // Level 150, the middle column's value, runs from the bottom edge to the top edge
            // through that column's centre line.
            var mid = Points(contour, 150);
            Assert.That(mid.First(), Is.EqualTo((150.0, 0.0)));
            Assert.That(mid.Last(), Is.EqualTo((150.0, 200.0)));
            Assert.That(mid, Does.Contain((150.0, 100.0)));
            Assert.That(mid.Select(p => p.x), Has.All.InRange(140.0, 160.0));

            // The values rise evenly from left to right, so the lines of 150 + d are those of
            // 150 - d turned half a turn about the centre of the model (150, 100).
            foreach (float d in new[] { 20f, 40f })
            {
                var below = Points(contour, 150 - d).Select(p => (Math.Round(300 - p.x, 2), Math.Round(200 - p.y, 2))).OrderBy(p => p);
                var above = Points(contour, 150 + d).Select(p => (Math.Round(p.x, 2), Math.Round(p.y, 2))).OrderBy(p => p);
                Assert.That(above, Is.Not.Empty);
                Assert.That(above, Is.EqualTo(below));
            }
        }

        [Test]
        public void SpikeSettingsSurviveTheIniFileWriter()
        {
            // A contour's spike removal settings saved through the IniFile writer come back
            // when the section is read again.
            var saved = new EE_Contour(new ContourCell[0], 0f, 1f)
            { RemoveContourSpikes = true, SpikeWindow = 40, SpikeRatio = 3f, SpikeChordMaxPx = 12f, SpikeMinPathPx = 6f };
            var read = new EE_Contour(new ContourCell[0], 0f, 1f);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                using (var fi = new EVRALIX.Common.SystemHelpers.IniFile(path))
                    ContourIniSerializer.WriteIniFile(fi, "Layer_Contour", saved, new ContourStyle());
                using (var fi = new EVRALIX.Common.SystemHelpers.IniFile(path))
                    ContourIniSerializer.ReadIniFile(fi, "Layer_Contour", read, new ContourStyle());
            }
            finally { File.Delete(path); }

            Assert.That((read.RemoveContourSpikes, read.SpikeWindow, read.SpikeRatio, read.SpikeChordMaxPx, read.SpikeMinPathPx),
                Is.EqualTo((true, 40, 3f, 12f, 6f)));
        }

        [Test]
        public void ContourRampSavedInAMapFileIsReadBack()
        {
            // EE_Surface writes its contour's ramp into the map's ini file through ContourRampSync
            // and reads it back from there when the map is opened.
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                var ramp = new ColorRamp();
                ramp.Name = "Estuary";
                ramp.SetColors(new[] { Color.Navy, Color.White, Color.DarkRed }, new[] { 0f, 0.25f, 1f });
                using (var fi = new IniFile(path))
                    ContourRampSync.WriteIniFile(fi, "Surface_Contour", ramp);

                ColorRamp back;
                using (var fi = new IniFile(path))
                    back = ContourRampSync.ReadIniFile(fi, "Surface_Contour", null);
                Assert.That(back, Is.Not.Null);
                Assert.That(back.Name, Is.EqualTo("Estuary"));
                Assert.That(back.ColorBlend.Positions, Is.EqualTo(new[] { 0f, 0.25f, 1f }));
            }
            finally { if (File.Exists(path)) File.Delete(path); }
        }

        static List<(double x, double y)> Points(EE_Contour contour, float level)
        {
            int k = Array.IndexOf(contour.Levels, level);
            return contour.Segments[k].SelectMany(line => line).Select(p => (Math.Round(p.X, 3), Math.Round(p.Y, 3))).ToList();
        }
    }
}
