using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The model control form of a saved small model, and its modules dialog as the form's tree opens
    // it (Modules > Modules): salinity ticked, OK pressed (the dialog then refreshes the control
    // form's tree), the model saved by its own writer (Model.SaveASCII, as File > Save) and read back
    // (Model.LoadASCII, as File > Open): the input files hold the salinity module switched on.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ModuleSwitchTests
    {
        internal static Model SmallModel()
        {
            // 3 x 2 quad cells of 100 m, bottom at -5 m, as New Model builds them.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            return model;
        }

        [Test]
        public void SalinitySwitchedOnInTheModulesDialogIsInTheSavedInputFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SmallModel();
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                Assert.That(model.IsSalinityOn, Is.False);

                IODiagnostic diag = null;
                using (new frmModelControl(null, model, ref diag))
                using (var frm = new frmModules(model))
                {
                    ((CheckBox)frm.Controls.Find("chkSalinity", true)[0]).Checked = true;
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                model.SaveASCII(folder, null, null);

                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                Assert.That(loaded.IsSalinityOn, Is.True);
            }
            finally { Directory.Delete(folder, true); }
        }

        [Test]
        public void ToxicsSwitchedOnWithSedimentsAreInTheSavedInputFiles()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-modules-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SmallModel();
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);

                IODiagnostic diag = null;
                using (new frmModelControl(null, model, ref diag))
                using (var frm = new frmModules(model))
                {
                    // Toxics need the sediments (the dialog enables them only with sediments on).
                    ((CheckBox)frm.Controls.Find("chkSediment", true)[0]).Checked = true;
                    ((CheckBox)frm.Controls.Find("chkToxics", true)[0]).Checked = true;
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                model.SaveASCII(folder, null, null);

                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                Assert.That(loaded.ChemFate.Enabled, Is.True);
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
