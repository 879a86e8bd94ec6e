using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // A cell map layer's options dialog (frmSurfaceOptions) on a 2D layer of a model with run
    // results offers "From Run..." to take the colour range from the run.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SurfaceOptionsDialogTests
    {
        [Test]
        public void FromRunIsOfferedForA2DLayerWithResults()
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
            model.Results = new EFDC_Results(model);
            float[] values = grid.Cells.Select(c => (float)c.Xc).ToArray();

            var layer = new EE_Surface(1, model, model.GetParameter(Parameters.BottomElevation), values, true, EVRALIX.EFDC.Parameter.View3DType.View2D);
            using (var f = new frmSurfaceOptions(layer))
            {
                f.Show();
                Application.DoEvents();
                var btn = (Button)f.Controls.Find("btnRangeFromRun", true)[0];
                Assert.That(btn.Visible && btn.Enabled, Is.True);
            }
        }
    }
}
