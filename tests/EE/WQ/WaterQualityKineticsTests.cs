using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.BoundaryConditions.WaterQuality;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The water quality form (frmWQ, opened on its kinetics page as the model control's menu
    // does): the kinetic update time step changed and OK pressed, the model's water quality
    // module then holds it, and the WQ input file written (wq_3dwc.jnp) and read back holds it.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class WaterQualityKineticsTests
    {
        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        // 3 x 2 cells of 100 m, 3 layers.
        private static Model SmallModel()
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(DateTime.Today) { Grid = new Grid(n + 4, m + 4, null) };
            model.Grid.SetGridNodes(x, y, z, code);
            model.Grid.CheckCellMap();
            model.Grid.Model = model;
            model.Grid.IsReady = model.Grid.LC > 0;
            model.Grid.SetUniformDZC(3);
            return model;
        }

        [Test]
        public void AKineticValueChangedInTheFormIsWrittenToTheWQInputFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-wq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SmallModel();
                model.WorkPath = folder;
                using (var frm = new frmWQ(null, null, model, MainMenuItems.Kinetics))
                {
                    Find(frm, "txtKineticOption_TimeStep").Text = "37.5";
                    // OK acts only when it has the focus, as when the user clicks it.
                    frm.Show();
                    Find(frm, "btnOK").Focus();
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { Find(frm, "btnOK"), EventArgs.Empty });
                    Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.OK));
                }
                Assert.That(model.WQModule.WQKDPT, Is.EqualTo(37.5f));

                model.WQModule.WriteToFiles(model, folder, false);
                Model loaded = SmallModel();
                loaded.WorkPath = folder;
                loaded.WQModule.ReadFromFiles(loaded, folder);
                Assert.That(loaded.WQModule.WQKDPT, Is.EqualTo(37.5f));
            }
            finally { Directory.Delete(folder, true); }
        }

        // Two algal groups, the first switched off, and a dry deposition load on the second: the
        // WQ input written (wq_3dwc.jnp) gives ALG1, its one active alga, that load.
        [Test]
        public void AnActiveAlgaAfterAnInactiveOneIsWrittenWithItsOwnLoad()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-wq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SmallModel();
                model.WorkPath = folder;
                var phyto = model.WQModule.SubModules.Phyto;
                phyto.Classes.Clear();
                phyto.Classes.Add(new PhytoplanktonClass(1, 0) { IsActive = false });
                phyto.Classes.Add(new PhytoplanktonClass(2, 0) { IsActive = true });
                model.WQModule.XDSL = new float[21];
                model.WQModule.XDSL[20] = 7.5f;
                model.WQModule.WriteToFiles(model, folder, false);
                var json = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(folder, "wq_3dwc.jnp")));
                Assert.That((float)json["dry_atmospheric_deposition"]["ALG1"], Is.EqualTo(7.5f));
            }
            finally { Directory.Delete(folder, true); }
        }

        // Two WQ time series cells in the legacy wq3dwc.inp, the first one not in the grid, read
        // in: the model keeps the second cell, with its own output flags.
        [Test]
        public void ALegacyTimeSeriesCellOutsideTheGridLeavesTheNextCellWithItsFlags()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-wq-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Model model = SmallModel();
                model.WorkPath = folder;
                var wq = model.WQModule;
                var cells = model.Grid.Cells.Where(c => c != null).ToList();
                wq.IWQTS = 2;
                wq.NTSWQV = 13;
                wq.WQTS_Cells = new System.Collections.Generic.List<Cell> { cells[0], cells[1] };
                wq.WQTS_Ind = new int[2, 14];
                wq.WQTS_Ind[1, 0] = 1;
                string path = Path.Combine(folder, "wq3dwc.inp");
                InputWQ3DWC.WriteToFile(model, path);
                string text = File.ReadAllText(path);
                string first = string.Format(" {0,5:D} {1,5:D}", cells[0].Col, cells[0].Row);
                int at = text.IndexOf(first, text.IndexOf("C07"));
                File.WriteAllText(path, text.Substring(0, at) + string.Format(" {0,5:D} {1,5:D}", 90, 90) + text.Substring(at + first.Length));

                Model loaded = SmallModel();
                loaded.WorkPath = folder;
                loaded.WQModule.ReadFromFiles(loaded, folder);
                Assert.That(loaded.WQModule.WQTS_Cells.Select(c => new[] { c.Col, c.Row }), Is.EqualTo(new[] { new[] { cells[1].Col, cells[1].Row } }));
                Assert.That(loaded.WQModule.WQTS_Ind[0, 0], Is.EqualTo(1));
            }
            finally { Directory.Delete(folder, true); }
        }

        // Eutrophication > Kinetics opened and OK pressed twice on a model with one point source
        // that carries a constant load: the model still lists that one point source, load kept.
        [Test]
        public void KineticsOkKeepsTheOnePointSourceAndItsLoad()
        {
            Model model = SmallModel();
            Cell cell = model.Grid.Cells.First(c => c != null);
            var group = new PointSourceBcGroup(model, 1) { Name = "Outfall" };
            group.Cells.Add(new BcPtSrcCell(model, new PointSourceBoundaryCell(cell.Col, cell.Row), group));
            model.BoundaryConditionRepository.BcGroupPointSource.Add(group);
            var ps = new WQ_PointSource { IPS = cell.Col, JPS = cell.Row, ConWQ = new float[model.WQModule.NWQV] };
            ps.ConWQ[0] = 5;
            model.WQModule.psCells.Add(ps);
            for (int n = 0; n < 2; n++)
                using (var frm = new frmKinetics(model, null))
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { Find(frm, "btnOK"), EventArgs.Empty });
            Assert.That(model.WQModule.psCells.Select(p => p.ConWQ[0]), Is.EqualTo(new[] { 5f }));
        }

        // The algal group editor opened on the model's modules and OK pressed twice on a model
        // with one point source that carries a constant load: that one point source, load kept.
        [Test]
        public void AlgalGroupOkKeepsTheOnePointSourceAndItsLoad()
        {
            Model model = SmallModel();
            Cell cell = model.Grid.Cells.First(c => c != null);
            var group = new PointSourceBcGroup(model, 1) { Name = "Outfall" };
            group.Cells.Add(new BcPtSrcCell(model, new PointSourceBoundaryCell(cell.Col, cell.Row), group));
            model.BoundaryConditionRepository.BcGroupPointSource.Add(group);
            var ps = new WQ_PointSource { IPS = cell.Col, JPS = cell.Row, ConWQ = new float[model.WQModule.NWQV] };
            ps.ConWQ[0] = 5;
            model.WQModule.psCells.Add(ps);
            var sub = model.WQModule.SubModules;
            for (int n = 0; n < 2; n++)
                using (var frm = new frmAlgalGroup(model.WQModule, sub.Phyto, sub.Zoop))
                    frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { Find(frm, "btnOK"), EventArgs.Empty });
            Assert.That(model.WQModule.psCells.Select(p => p.ConWQ[0]), Is.EqualTo(new[] { 5f }));
        }

        // Eutrophication > General Options: the reaeration constant changed and OK pressed by its
        // mnemonic (Alt+O) while the box still has the focus: the model takes the new value.
        [Test]
        public void GeneralOptionsOkByItsMnemonicKeepsTheEdit()
        {
            Model model = SmallModel();
            using (var frm = new frmWQOptions(model, null))
            {
                frm.Show();
                Find(frm, "txtKRO").Text = "3.5";
                Find(frm, "txtKRO").Focus();
                frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { Find(frm, "btnOK"), EventArgs.Empty });
            }
            Assert.That(model.WQModule.KRO, Is.EqualTo(3.5f));
        }

        // Eutrophication > General Options opened on a model with time variable point source
        // loads (IWQPSL 1) and OK pressed: the model keeps its time variable loads.
        [Test]
        public void GeneralOptionsOkKeepsTheTimeVariablePointSourceLoads()
        {
            Model model = SmallModel();
            model.WQModule.IWQPSL = 1;
            using (var frm = new frmWQOptions(model, null))
            {
                frm.Show();
                frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { Find(frm, "btnOK"), EventArgs.Empty });
            }
            Assert.That(model.WQModule.IWQPSL, Is.EqualTo(1));
        }

        // The Chapra (1997) DO saturation of sea water (salinity 35) at 20 deg C, at sea level:
        // about 7.4 mg/L (fresh water 9.09 mg/L).
        [Test]
        public void ChapraSaturationOfSeaWaterIsAboutSevenPointFour()
        {
            double doSat = EVRALIX.EFDC.Parameter.DoSaturation.Compute(20f, 35f, 0f,
                EVRALIX.EFDC.Parameter.DoSaturation.Formulation.Chapra1997, EVRALIX.EFDC.Parameter.DoSaturation.ElevationAdjustment.None);

            Assert.That(doSat, Is.EqualTo(7.39).Within(0.05));
        }

        // The DO parameter the program shows (percent saturation) with the Chapra (1997)
        // formulation chosen in the WQ options: sea water (salinity 35) at 20 deg C, at sea level,
        // saturates at about 7.4 mg/L.
        [Test]
        public void DissolvedOxygenSaturationOfSeaWaterWithChapraIsAboutSevenPointFour()
        {
            Model model = SmallModel();
            model.WQModule.IDOSFRM = 1;
            model.WQModule.IDOSELE = 0;
            var dox = new EVRALIX.EFDC.Parameter.WaterQuality.DissolvedOxygen(model);

            Assert.That(dox.O2_Sat(20f, 35f, 0f), Is.EqualTo(7.39).Within(0.05));
        }
    }
}
