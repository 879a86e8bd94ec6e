/*
 * Each test builds a grid of 3 x 2 cells of 100 m and a model bound to it, writes one layer's
 * settings into an ini section with IniFile, then reads that section into a second layer of the
 * same model. The writing IniFile is disposed before the reading one opens the same path, and the
 * file is deleted in finally whatever the asserts do.
 */
using System;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // A map layer's settings saved to a layout through the IniFile writer and read back into a
    // new layer of the same model, as reloading a saved project does.
    [TestFixture]
    public class LayerIniFileTests
    {
        [Test]
        public void LayerSettingsSurviveTheIniFileWriter()
        {
            // 3 x 2 cells of 100 m.
            int n = 4, m = 3;
            // Node arrays of 4 x 3 corners make 3 x 2 cells; each node has z -5 and code 5.
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var model = new Model(DateTime.Today);
            // Model and grid refer to each other, and the parameters are added before any layer
            // asks GetParameter for BottomElevation.
            model.Grid = grid;
            grid.Model = model;
            grid.IsReady = true;
            model.Parameters.AddParameters();

            // The read layer is built without a parameter, so a BottomElevation parameter on it
            // can only come from the saved section.
            var saved = new EFDC_Layer(1, model, model.GetParameter(Parameters.BottomElevation)) { Format = "F1", FixedTime = true };
            var read = new EFDC_Layer(2, model);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                using (var fi = new IniFile(path))
                    saved.WriteIniFile(fi, "Layer_01");
                using (var fi = new IniFile(path))
                    read.ReadIniFile(fi, "Layer_01");
            }
            finally { File.Delete(path); }

            // The null-conditional keeps a missing parameter from throwing, so it fails as an
            // assert instead.
            Assert.That(read.Parameter?.ID, Is.EqualTo(Parameters.BottomElevation));
            Assert.That(read.Format, Is.EqualTo("F1"));
            Assert.That(read.FixedTime, Is.True);
        }

        [Test]
        public void OilBackdropAndOutlineSurviveTheIniFileWriter()
        {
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

            var par = model.GetParameter(Parameters.BottomElevation);
            // The values are all zero and one per cell; only the backdrop colour and the outline
            // pen are checked.
            var saved = new EE_Surface_Oil(1, model, par, new float[grid.Cells.Count], false)
            { BGColor = System.Drawing.Color.Red, DomainOutLine = new System.Drawing.Pen(System.Drawing.Color.Blue, 3) };
            var read = new EE_Surface_Oil(2, model, par, new float[grid.Cells.Count], false);
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            try
            {
                using (var fi = new IniFile(path))
                    saved.WriteIniFile(fi, "Layer_01");
                using (var fi = new IniFile(path))
                    read.ReadIniFile(fi, "Layer_01");
            }
            finally { File.Delete(path); }

            // Colours are compared as ARGB because Color equality also compares how the colour was
            // made, not only its channels.
            Assert.That(read.BGColor.ToArgb(), Is.EqualTo(System.Drawing.Color.Red.ToArgb()));
            // The outline's colour and width are checked together, blue at 3.
            Assert.That((read.DomainOutLine.Color.ToArgb(), read.DomainOutLine.Width), Is.EqualTo((System.Drawing.Color.Blue.ToArgb(), 3f)));
        }
    }
}
