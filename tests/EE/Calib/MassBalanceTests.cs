using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Mass balance (frmMassBalance on MassBalance): the balance of a small model's domain computed
    // from its output, in the report the form's worker writes.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MassBalanceTests
    {
        private string folder;

        [SetUp]
        public void CreateFolder()
        {
            folder = Path.Combine(Path.GetTempPath(), "ee-massbalance-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
        }

        [TearDown]
        public void DeleteFolder() => Directory.Delete(folder, true);

        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        // Six cells of 100 m x 100 m, one layer; EE_WS.OUT with the depth of every cell at days 0.5
        // and 1.5, and EE_VEL.OUT with still water at the same times (the window lists its constituents
        // only when velocities were written too).
        private Model SmallModel(Func<int, int, float> depth, Action<BinaryWriter, Grid> writeWC = null)
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new DateTime(2020, 1, 1));
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;
            foreach (var c in grid.Cells) if (c != null) c.DZC = new float[] { 1f };

            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WS))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1);
                    for (int l = 0; l < lc; l++) w.Write(depth(t, l));
                }
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_VEL))))
            {
                w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * lc); w.Write(0); w.Write(lc);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(grid.KC); w.Write(lc);
                for (int i = 0; i < 4 * (lc + 3); i++) w.Write(0f);
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0); w.Write(0.5 + t); w.Write(0);
                    for (int i = 0; i < 3 * lc; i++) w.Write(0f);
                }
            }
            if (writeWC != null)
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WC))))
                    writeWC(w, grid);
            return model;
        }

        // The balance of the constituent listed at index item, from day 0.5 to 1.5, as frmMassBalance
        // prepares and computes it (stopped: with the form's Stop pressed before the worker's first step).
        private static string Balance(Model model, int item, string name, bool stopped = false)
        {
            new ModelManager().Add(model);
            model.CheckOutput();
            using (var frm = new frmMassBalance(null, model))
            {
                var cbx = (ComboBox)Find(frm, "cbxParam");
                cbx.SelectedIndex = item;
                Assert.That(cbx.Text, Is.EqualTo(name));
                Find(frm, "txtTimeBegin").Text = "0.5";
                Find(frm, "txtTimeEnd").Text = "1.5";
                ((CheckBox)Find(frm, "chkPlotTS")).Checked = false;

                var flags = BindingFlags.Instance | BindingFlags.NonPublic;
                object opt = typeof(frmMassBalance).GetMethod("PreComputeMassBalance", flags).Invoke(frm, null);
                var args = new DoWorkEventArgs(opt);
                var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                if (stopped) worker.CancelAsync();
                typeof(frmMassBalance).GetMethod("ComputeMassBalance", flags).Invoke(frm, new object[] { worker, args });
                return (string)args.Result;
            }
        }

        // The water volume held at the window's first and last snapshots of EE_WS.OUT and the change
        // between them: at day 0.5 two cells are dry and four 2 m deep (80,000 m³); at day 1.5 all
        // six are 3 m deep (180,000 m³).
        [Test]
        public void TheWaterBalanceOfTheDomainIsComputedFromTheOutput()
        {
            var model = SmallModel((t, l) => t == 0 ? (l < 2 ? 0f : 2f) : 3f);
            model.WorkPath = folder;

            string report = Balance(model, 0, "Water");

            Assert.That(report, Does.Contain("Water Mass Balance"));
            Assert.That(report, Does.Match(@"Initial Mass:.*0\.0800</b> 10⁶m³"));
            Assert.That(report, Does.Match(@"Final Mass:.*0\.1800</b> 10⁶m³"));
            Assert.That(report, Does.Match(@"Mass Change:.*0\.1000</b> 10⁶m³"));
        }

        // The water balance stopped before its first step: the report is the cancel message, and
        // EE_WS.OUT, which the balance opened, is closed again.
        [Test]
        public void AStoppedBalanceClosesTheOutputItOpened()
        {
            var model = SmallModel((t, l) => 2f);
            model.WorkPath = folder;

            string report = Balance(model, 0, "Water", stopped: true);

            Assert.That(report, Is.EqualTo("Computing Mass Balance has been cancelled"));
            Assert.That(model.Results.OutputWS.IsOpened, Is.False);
        }

        // Salinity is balanced under the quantity the model registers for it (its part name and its
        // psu-to-ton scale): the report is a salinity balance, not an unnamed one.
        [Test]
        public void TheSalinityBalanceIsComputedAsSalinity()
        {
            // The water-column output with salinity transported: its header and two snapshots.
            var model = SmallModel((t, l) => 2f, (w, grid) =>
            {
                int lc = grid.LC, kc = grid.KC;
                w.Write(8400); w.Write(112); w.Write(8 + 4 * lc + 4 * lc * kc); w.Write(0); w.Write(lc * kc);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(kc); w.Write(1); w.Write(lc);
                w.Write(1); for (int i = 0; i < 6; i++) w.Write(0);
                for (int i = 0; i < 7; i++) w.Write(0);
                w.Write(0f); w.Write(0); w.Write(0); w.Write(0);
                for (int t = 0; t < 2; t++) { w.Write(0.5 + t); for (int l = 0; l < lc; l++) w.Write(0f); for (int l = 0; l < lc * kc; l++) w.Write(10f); }
            });
            model.WorkPath = folder;
            model.SaltModule.Enabled = true;

            string report = Balance(model, 1, "Salinity");

            Assert.That(report, Does.Contain("<h1>Salinity Mass Balance</h1>"));
        }
    }
}
