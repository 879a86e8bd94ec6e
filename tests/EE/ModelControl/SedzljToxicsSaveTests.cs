using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    // The SEDZLJ and contaminant settings, the bed IC from cores and the zooplankton groups as the
    // model control opens them on a small model whose modules were switched on in its Modules
    // dialog, then Model > Save and Open (SaveASCII, LoadASCII).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SedzljToxicsSaveTests
    {
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => b == MsgButtons.YesNo ? MsgResult.Yes : MsgResult.Ok; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        IDialogService m_saved;
        string m_dir;

        [SetUp]
        public void Begin()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_dir = Path.Combine(Path.GetTempPath(), "ee-zljtox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        [TearDown]
        public void End()
        {
            DialogService.Impl = m_saved;
            Directory.Delete(m_dir, true);
        }

        private static void Invoke(object form, string handler, EventArgs e = null) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, e ?? EventArgs.Empty });

        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        // Modules > Modules with these boxes ticked (and the sediment model picked), OK.
        private static Model ModelWith(int sedimentModel, params string[] modules)
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var frm = new frmModules(model))
            {
                foreach (var m in modules) Find<CheckBox>(frm, m).Checked = true;
                Find<ComboBox>(frm, "cbxSediment").SelectedIndex = sedimentModel;
                Invoke(frm, "btnOK_Click");
            }
            return model;
        }

        // The next visible form of type T is worked by act (in its own modal loop).
        private static Timer WhenUp<T>(Action<T> act) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
            return timer;
        }

        private Model SaveAndOpen(Model model)
        {
            model.WorkPath = m_dir;
            model.SaveASCII(m_dir, null, null);
            var loaded = new Model(DateTime.Today) { WorkPath = m_dir };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(m_dir, null, null, true);
            return loaded;
        }

        // efdc.inp's C6 row of a constituent: its ISTRAN.
        private int Istran(string label) =>
            int.Parse(File.ReadLines(Path.Combine(m_dir, "efdc.inp")).First(l => l.Contains("! " + label)).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0]);

        // SEDZLJ picked in Modules, its settings OK: saved on (the sedzlj block, C6 ISTRAN(SED)) and
        // opened as SEDZLJ.
        [Test]
        public void SedzljPickedInModulesIsSavedOn()
        {
            Model model = ModelWith(1, "chkSediment");
            using (var frm = new frmSEDZLJInput(null, model))
                Invoke(frm, "btnOK_Click");
            Model loaded = SaveAndOpen(model);
            Assert.That(Istran("SED"), Is.EqualTo(1));
            Assert.That(loaded.SedimentModule.IsSedZLJ && loaded.SedimentModule.SedZLJ.Enabled, Is.True);
        }

        // Two classes typed in the SEDZLJ settings (Enter in the class count), their sizes 20 and
        // 200 um: saved and opened with them.
        [Test]
        public void TwoSedzljClassesAreSavedWithTheirSizes()
        {
            Model model = ModelWith(1, "chkSediment");
            using (var frm = new frmSEDZLJInput(null, model))
            {
                frm.Show();
                Find<TextBox>(frm, "txtNSXD").Text = "2";
                Invoke(frm, "txtNSXD_KeyDown", new KeyEventArgs(Keys.Enter));
                var grid = Find<DataGridView>(frm, "dgvSed");
                Assert.That(grid.Rows.Count, Is.EqualTo(2));
                grid.Rows[0].Cells[1].Value = "20";
                grid.Rows[1].Cells[1].Value = "200";
                Invoke(frm, "btnOK_Click");
            }
            Model loaded = SaveAndOpen(model);
            Assert.That(loaded.SedimentModule.Classes.Select(c => c.EffectiveDiameter), Is.EqualTo(new[] { 20f, 200f }));
        }

        // One core (Enter in the core count), its layer given a dry density of 1.325 g/cm3 (grains
        // 2.65, water 1) in the SEDZLJ settings, OK: the bed's wet density from the core holds the
        // pore water, 1.825 g/cm3.
        [Test]
        public void TheBedWetDensityFromACoreHoldsItsPoreWater()
        {
            Model model = ModelWith(1, "chkSediment");
            using (var frm = new frmSEDZLJInput(null, model))
            {
                frm.Show();
                Find<TextBox>(frm, "txtnSedCore").Text = "1";
                Invoke(frm, "txtnSedCore_KeyDown", new KeyEventArgs(Keys.Enter));
                foreach (DataGridViewRow row in Find<DataGridView>(frm, "dgvCore0").Rows) row.Cells[2].Value = "1.325";
                Invoke(frm, "btnOK_Click");
            }
            Assert.That(model.SedimentModule.WetDensityIC.SelectMany(c => c), Is.All.EqualTo(1825f).Within(0.01f));
        }

        // Chemical Fate > Add New, the new class's water IC 20 and bed IC 9 (per unit area)
        // assigned, OK: both are in toxw.inp / toxb.inp and come back.
        [Test]
        public void AContaminantAddedWithAddNewKeepsItsIC()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            using (var sed = new frmSedORGInput(model, null))
            {
                Find<TextBox>(sed, "txtKB").Text = "3";
                Invoke(sed, "txtKB_Leave");
                Invoke(sed, "btnOK_Click");
            }
            using (var tox = new frmToxicInput(null, null, model))
            {
                Invoke(tox, "btnToxAdd_Click");
                Find<CheckBox>(tox, "chkConstantWC").Checked = false;
                Find<CheckBox>(tox, "chkConstantBed").Checked = false;
                foreach (RadioButton r in Find<GroupBox>(tox, "grbBedSpec").Controls.OfType<RadioButton>())
                    r.Checked = "2".Equals(r.Tag);
                foreach (var (button, value) in new[] { ("btnAssignWCIC_Click", "20"), ("btnAssignBedIC_Click", "9") })
                    using (WhenUp<frmInterpClass<string>>(f =>
                    {
                        foreach (var n in new[] { "rdbOneClass", "rdbMesh", "rdbConst", "rdbAllLayer", "rdbReplace" }) Find<RadioButton>(f, n).Checked = true;
                        Find<TextBox>(f, "txtLevel").Text = value;
                        Find<Button>(f, "btnInterp").PerformClick();
                        Find<Button>(f, "btnSave").PerformClick();
                    }))
                        Invoke(tox, button);
                Invoke(tox, "btnOK_Click");
            }
            Model loaded = SaveAndOpen(model);
            int last = loaded.Grid.LC - 1;
            Assert.That(loaded.ChemFate.ICWater[1][last], Is.EqualTo(new[] { 20f }));
            Assert.That(loaded.ChemFate.ICBed[1][last], Is.EqualTo(new[] { 9f, 9f, 9f }));
        }

        // Chemical Fate > Copy of the model's contaminant (water IC 10): the copy keeps it after Save
        // and Open, and the program goes on (the copy made of the whole model crashed it when its
        // pens were finalized).
        [Test]
        public void AContaminantCopiedKeepsItsIC()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            model.ChemFate.SetWaterInitialConditions(new[] { Enumerable.Repeat(new[] { 10f }, model.Grid.LC).ToArray() });
            using (var tox = new frmToxicInput(null, null, model))
            {
                Invoke(tox, "btnToxCopy_Click");
                Invoke(tox, "btnOK_Click");
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Model loaded = SaveAndOpen(model);
            Assert.That(loaded.ChemFate.ICWater[1][loaded.Grid.LC - 1], Is.EqualTo(new[] { 10f }));
        }

        // Chemical Fate: the model's contaminant made spatially varying (Constant unticked for the
        // water and the bed, IC 10 / 7 per unit area), then Copy with nothing changed, OK: the copy is
        // saved and opened spatially varying with 10 / 7,7,7.
        [Test]
        public void AContaminantCopiedUnchangedKeepsItsICChoice()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            using (var sed = new frmSedORGInput(model, null))
            {
                Find<TextBox>(sed, "txtKB").Text = "3";
                Invoke(sed, "txtKB_Leave");
                Invoke(sed, "btnOK_Click");
            }
            model.ChemFate.SetWaterInitialConditions(new[] { Enumerable.Repeat(new[] { 10f }, model.Grid.LC).ToArray() });
            model.ChemFate.SetBedInitialConditions(new[] { Enumerable.Range(0, model.Grid.LC).Select(l => new[] { 7f, 7f, 7f }).ToArray() });
            using (var tox = new frmToxicInput(null, null, model))
            {
                Find<CheckBox>(tox, "chkConstantWC").Checked = false;
                Find<CheckBox>(tox, "chkConstantBed").Checked = false;
                foreach (RadioButton r in Find<GroupBox>(tox, "grbBedSpec").Controls.OfType<RadioButton>())
                    r.Checked = "2".Equals(r.Tag);
                Invoke(tox, "btnToxCopy_Click");
                Invoke(tox, "btnOK_Click");
            }
            Model loaded = SaveAndOpen(model);
            var copy = loaded.ChemFate.Classes[1];
            Assert.That((copy.InitialConditionsWater.Icflag, copy.InitialConditionsBed.Icflag), Is.EqualTo((1, 1)));
            Assert.That(loaded.ChemFate.ICWater[1][loaded.Grid.LC - 1], Is.EqualTo(new[] { 10f }));
            Assert.That(loaded.ChemFate.ICBed[1][loaded.Grid.LC - 1], Is.EqualTo(new[] { 7f, 7f, 7f }));
        }

        // Bed IC per unit volume (mg/m3) on a bed of 0.2/0.3/0.5 m: 7 on the model's contaminant and 9
        // on one made with Add New, applied in the Apply Cell Properties dialog: toxb.inp holds 7,7,7
        // and 9,9,9 (the values typed, in those units).
        [Test]
        public void ABedICPerVolumeIsWrittenAsTyped()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            using (var sed = new frmSedORGInput(model, null))
            {
                Find<TextBox>(sed, "txtKB").Text = "3";
                Invoke(sed, "txtKB_Leave");
                Invoke(sed, "btnOK_Click");
            }
            foreach (var cell in model.SedimentModule.ThicknessIC) { cell[0] = 0.2f; cell[1] = 0.3f; cell[2] = 0.5f; }
            using (var tox = new frmToxicInput(null, null, model))
            {
                Invoke(tox, "btnToxAdd_Click");
                foreach (int i in new[] { 0, 1 })
                {
                    Find<ComboBox>(tox, "cbxToxic").SelectedIndex = i;
                    Find<CheckBox>(tox, "chkConstantBed").Checked = false;
                }
                using (WhenUp<frmInterpClass<string>>(f =>
                {
                    foreach (var n in new[] { "rdbOneClass", "rdbMesh", "rdbConst", "rdbAllLayer", "rdbReplace", "rdbUnitVolume" }) Find<RadioButton>(f, n).Checked = true;
                    foreach (var (cls, value) in new[] { (0, "7"), (1, "9") })
                    {
                        Find<ComboBox>(f, "cbxClass").SelectedIndex = cls;
                        Find<TextBox>(f, "txtLevel").Text = value;
                        Find<Button>(f, "btnInterp").PerformClick();
                    }
                    Find<Button>(f, "btnSave").PerformClick();
                }))
                    Invoke(tox, "btnAssignBedIC_Click");
                Invoke(tox, "btnOK_Click");
            }
            model.WorkPath = m_dir;
            model.SaveASCII(m_dir, null, null);
            var lines = File.ReadLines(Path.Combine(m_dir, "toxb.inp")).Where(l => !l.StartsWith("C")).ToList();
            var firstCells = lines.Where((l, k) => k > 0 && lines[k - 1].Contains("!"))
                .Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(3).Select(float.Parse));
            Assert.That(firstCells, Is.EqualTo(new[] { new[] { 7f, 7f, 7f }, new[] { 9f, 9f, 9f } }));
        }

        // Dry deposition of two contaminants (Tox A "Both Constant and Varying" with a series
        // 1.5/2.5/3.5, Tox B 0.5): the series come back after Save and Open.
        [Test]
        public void DryDepositionOfTwoContaminantsComesBack()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            model.ChemFate.ClassCount = 2;
            model.ChemFate.ResizeArrays();
            model.ChemFate.Classes[0].AtmosphericDeposition.DryDepositionOption = 2;
            var dry = new ConcentrationDataSeries(DataSeriesType.ToxDry, 1, 2, 1) { Name = "Dry 1", RowCnt = 3 };
            for (int i = 0; i < 3; i++) { dry.Times[i] = i; dry.Values[0, i, 0] = 1.5f + i; dry.Values[1, i, 0] = 0.5f; }
            model.TXDRY.Add(dry);
            Model loaded = SaveAndOpen(model);
            var back = loaded.TXDRY.Single();
            Assert.That(Enumerable.Range(0, back.RowCnt).Select(i => back.Values[0, i, 0]), Is.EqualTo(new[] { 1.5f, 2.5f, 3.5f }));
            Assert.That(Enumerable.Range(0, back.RowCnt).Select(i => back.Values[1, i, 0]), Is.EqualTo(new[] { 0.5f, 0.5f, 0.5f }));
        }
        // Bed Initial Conditions from cores with 4 initial layers on a bed of 3 (KB): refused, and the
        // bed (0.25 m layers) is as it was.
        [Test]
        public void ARefusedLayerCountLeavesTheBed()
        {
            Model model = ModelWith(0, "chkSediment");
            using (var sed = new frmSedORGInput(model, null))
            {
                Find<TextBox>(sed, "txtKB").Text = "3";
                Invoke(sed, "txtKB_Leave");
                Invoke(sed, "btnOK_Click");
            }
            foreach (var cell in model.SedimentModule.ThicknessIC) for (int k = 0; k < cell.Length; k++) cell[k] = 0.25f;
            string cores = Path.Combine(m_dir, "cores.dat");
            string S(string th, string pass) => $"{th} 0.4 2.65 3\n10 100 1000\n{pass}\n";
            File.WriteAllText(cores, "Two cores\nCORES\nSET 2\n1150 2150 -1 2 CoreA\n" + S("0.2", "10 50 100") + S("0.3", "30 70 100")
                + "1350 2150 -1 2 CoreB\n" + S("0.2", "10 50 100") + S("0.3", "30 70 100") + "END\n");
            // The cores' report and projection prompts (shown when the cores are read) are closed.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (o, e) => { foreach (var f in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal).ToList()) f.Close(); };
            using (closer)
            using (var frm = new frmIC_SedBed(model, model.KB, model.NSED, model.NSND, model.SedimentModule.ClassMax, null))
            {
                frm.Show();
                Find<RadioButton>(frm, "optSedInit1").Checked = true;
                Find<TextBox>(frm, "txtDSM").Text = cores;
                var sizes = Find<DataGridView>(frm, "gridSizes");
                sizes.Rows[0].Cells[1].Value = "62.5";
                sizes.Rows[1].Cells[1].Value = "2000";
                Find<TextBox>(frm, "txtNumberOfInitialLayer").Text = "4";
                closer.Start();
                Invoke(frm, "cmdApply_DSM_Click");
            }
            Assert.That(model.SedimentModule.ThicknessIC.SelectMany(c => c), Is.All.EqualTo(0.25f));
        }

        // Two zooplankton groups; the first made a predator in the group dialog (reopened), OK: saved
        // and read back as a predator, and the dialog shows it so.
        [Test]
        public void AZooplanktonPredatorIsSavedAndShown()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.WorkPath = m_dir;
            var wq = model.WQModule;
            wq.Enabled = true;
            wq.SubModules.Zoop.Enabled = true;
            using (var frm = new frmZooplanktonGroup(wq, wq.SubModules.Zoop, wq.SubModules.Phyto.Classes.Count))
            {
                Invoke(frm, "btnAddNew_Click");
                Invoke(frm, "btnAddNew_Click");
                Invoke(frm, "btnOK_Click");
            }
            using (var frm = new frmZooplanktonGroup(wq, wq.SubModules.Zoop, wq.SubModules.Phyto.Classes.Count))
            {
                Find<RadioButton>(frm, "rdbPredatorFlag").Checked = true;
                Invoke(frm, "btnOK_Click");
            }
            wq.SubModules.Zoop.WriteToFiles(model, m_dir);
            Model loaded = ModuleSwitchTests.SmallModel();
            loaded.WorkPath = m_dir;
            var zoo = loaded.WQModule.SubModules.Zoop;
            zoo.ReadFromFiles(loaded, m_dir);
            Assert.That(zoo.Classes.Select(c => (c.predator_flag, c.prey_flag)), Is.EqualTo(new[] { (1, 0), (0, 0) }));
            using (var frm = new frmZooplanktonGroup(loaded.WQModule, zoo, loaded.WQModule.SubModules.Phyto.Classes.Count))
                Assert.That(Find<RadioButton>(frm, "rdbPredatorFlag").Checked && !Find<RadioButton>(frm, "rdbPreyFlag").Checked, Is.True);
        }
    }
}
