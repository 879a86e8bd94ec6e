using System;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Export;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // Tools > Export to Tecplot file (frmMain.mnuTecplot_Click builds frmTecplot on the active model):
    // its Z list offers the model's Water Depth, Water Elevation and Bottom Elevation, depth first.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class TecplotDialogTests
    {
        [Test]
        public void TheZListOffersTheModelsWaterDepth()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            model.Grid = new Grid(n + 4, m + 4, null);
            model.Grid.SetGridNodes(x, y, z, code);
            model.Grid.Model = model;
            model.Parameters.AddParameters();

            using (var f = new frmTecplot(null, model))
            {
                var cbxZ = (System.Windows.Forms.ComboBox)f.Controls.Find("cbxZ", true)[0];
                Assert.That(cbxZ.Items.Count, Is.EqualTo(3));
                Assert.That(cbxZ.Items[0], Is.SameAs(model.GetParameter(Parameters.WaterDepth)).And.Not.Null);
            }
        }
    }
}
