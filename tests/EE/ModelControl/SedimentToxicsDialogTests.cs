/*
 * Covers the sediment and contaminant dialogs: SEDZLJ settings, bed layer count, contaminant
 * initial conditions and list, and the bed IC polygon list. Each test runs on a model from
 * ModelWith, which ticks module boxes and picks the sediment model in the Modules dialog. SetUp
 * swaps the dialog service for one that answers Ok and makes a fresh temporary folder, and
 * TearDown undoes both. Private handlers are called by name through Invoke. Dialogs that a handler
 * opens modally are worked by WhenUp from inside that modal loop. Results are read from the forms'
 * controls or from what SaveASCII writes and LoadASCII reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    // The sediment and contaminant dialogs as the model control opens them on a small model whose
    // modules were switched on in its Modules dialog.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SedimentToxicsDialogTests
    {
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        /// <summary>
        /// Includes both public and non-public instance members, so private handlers and fields can
        /// be found by name.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Holds the service replaced in Begin until End restores it.
        /// </summary>
        IDialogService m_saved;
        string m_dir;

        [SetUp]
        public void Begin()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_dir = Path.Combine(Path.GetTempPath(), "ee-sedtox-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        [TearDown]
        public void End()
        {
            DialogService.Impl = m_saved;
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Calls the handler with the form as sender and EventArgs.Empty. A misspelt name gives
        /// GetMethod a null result and fails the test with an exception.
        /// </summary>
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });

        /// <summary>
        /// Searches nested containers too and takes the first match. An absent name throws
        /// IndexOutOfRangeException, because Find returns an empty array.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        // Modules > Modules with these boxes ticked (and the sediment model picked), OK.
        private static Model ModelWith(int sedimentModel, params string[] modules)
        {
            Model model = ModuleSwitchTests.SmallModel();
            EVRALIX.Common.IODiagnostic diag = null;
            // The control form stays open while the Modules dialog's OK runs.
            using (new frmModelControl(null, model, ref diag))
            using (var frm = new frmModules(model))
            {
                foreach (var m in modules) Find<CheckBox>(frm, m).Checked = true;
                // Index 1 gives SEDZLJ, as the first test asserts. The other tests use index 0.
                Find<ComboBox>(frm, "cbxSediment").SelectedIndex = sedimentModel;
                Invoke(frm, "btnOK_Click");
            }
            return model;
        }

        // The next visible form of type T is worked by act (in its own modal loop).
        private static Timer WhenUp<T>(Action<T> act, string name = null) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The optional name matches the runtime type name, so a wait typed as Form can
                // pick out one class, such as "DialogForm".
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (name == null || x.GetType().Name == name));
                if (f == null) return;
                // Stopped before act runs, because act may click buttons that pump messages, and
                // another tick must not start on the same form.
                timer.Stop();
                act(f);
            };
            timer.Start();
            // Returned so the caller disposes it once the handler that opened the dialog has
            // returned.
            return timer;
        }

        [Test]
        public void TheSedzljSettingsOpenWithTheirDepositedClasses()
        {
            Model model = ModelWith(1, "chkSediment");
            Assert.That(model.SedimentModule.IsSedZLJ, Is.True);
            using (var frm = new frmSEDZLJInput(null, model))
            {
                var rows = Find<DataGridView>(frm, "dgvSed1").Rows;
                var classes = model.SedimentModule.SedZLJ.ControlData.ActiveDeposited.Classes;
                Assert.That(rows.Count, Is.GreaterThan(0));
                // The grid shows the diameter as text formatted "g7", so it is compared as a
                // string.
                Assert.That(rows[0].Cells[1].Value, Is.EqualTo(classes[0].EffectiveDiameter.ToString("g7")));
            }
        }

        // A contaminant class made while the bed had no layers (toxics switched on before the
        // sediment settings set KB to 3): its spatially varying bed IC, 7 in every cell, is written
        // to toxb.inp and read back.
        [Test]
        public void ABedICOfAClassMadeBeforeTheBedLayersReachesToxb()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            using (var sed = new frmSedORGInput(model, null))
            {
                Find<TextBox>(sed, "txtKB").Text = "3";
                // The Leave handler applies the typed 3 before OK.
                Invoke(sed, "txtKB_Leave");
                Invoke(sed, "btnOK_Click");
            }
            Assert.That(model.KB, Is.EqualTo(3));
            using (var tox = new frmToxicInput(null, null, model))
            {
                Find<CheckBox>(tox, "chkConstantBed").Checked = false;
                foreach (RadioButton r in Find<GroupBox>(tox, "grbBedSpec").Controls.OfType<RadioButton>())
                    r.Checked = "2".Equals(r.Tag);
                using (WhenUp<frmInterpClass<string>>(f =>
                {
                    // Picks one class, whole mesh, a constant value, all layers and replace. The
                    // value 7 is then interpolated and saved.
                    foreach (var n in new[] { "rdbOneClass", "rdbMesh", "rdbConst", "rdbAllLayer", "rdbReplace" }) Find<RadioButton>(f, n).Checked = true;
                    Find<TextBox>(f, "txtLevel").Text = "7";
                    Find<Button>(f, "btnInterp").PerformClick();
                    Find<Button>(f, "btnSave").PerformClick();
                }))
                    Invoke(tox, "btnAssignBedIC_Click");
                Invoke(tox, "btnOK_Click");
            }
            model.WorkPath = m_dir;
            model.SaveASCII(m_dir, null, null);
            // The first line that is neither a "C" comment nor marked with "!" is the first cell's
            // line.
            string cell = File.ReadLines(Path.Combine(m_dir, "toxb.inp")).First(l => !l.StartsWith("C") && !l.Contains("!"));
            // Fields after the first three are the per-layer values: three layers of 7.
            Assert.That(cell.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(3).Select(float.Parse), Is.EqualTo(new[] { 7f, 7f, 7f }));

            var loaded = new Model(DateTime.Today) { WorkPath = m_dir };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(m_dir, null, null, true);
            // ICBed is indexed by class, then cell. Class 0 is the model's only contaminant.
            Assert.That(loaded.ChemFate.ICBed[0][loaded.Grid.LC - 1], Is.EqualTo(new[] { 7f, 7f, 7f }));
        }

        // Chemical Fate: the model's only contaminant deleted: the list is left empty, the count 0.
        [Test]
        public void DeletingTheOnlyContaminantLeavesAnEmptyList()
        {
            Model model = ModelWith(0, "chkSediment", "chkToxics");
            using (var tox = new frmToxicInput(null, null, model))
            {
                // Ticking toxics leaves the model with one contaminant.
                Assert.That(Find<ComboBox>(tox, "cbxToxic").Items.Count, Is.EqualTo(1));
                Invoke(tox, "btnToxDelete_Click");
                Assert.That(Find<ComboBox>(tox, "cbxToxic").Items.Count, Is.EqualTo(0));
                Assert.That(Find<TextBox>(tox, "tbxnToxics").Text, Is.EqualTo("0"));
            }
        }

        // Bed Initial Conditions: a polygon file added, selected and removed leaves an empty list.
        [Test]
        public void RemovingTheLastPolygonFileLeavesAnEmptyList()
        {
            Model model = ModelWith(0, "chkSediment");
            string poly = Path.Combine(m_dir, "box.bln");
            // A closed BLN polygon: a header of 5 points, then a 100 m square from 1100 to 1200 by
            // 2100 to 2200, inside the grid's 1000 to 1300 by 2000 to 2200 nodes.
            File.WriteAllText(poly, "5,1\n1100,2100\n1200,2100\n1200,2200\n1100,2200\n1100,2100\n");
            using (var frm = new frmIC_SedBed(model, model.KB, model.NSED, model.NSND, model.SedimentModule.ClassMax, null))
            {
                frm.Show();
                using (WhenUp<Form>(f =>
                {
                    // The file dialog shows as a form of type DialogForm. Its private "owner"
                    // field holds the FileDialog, whose private name box and open button are set
                    // and clicked by reflection.
                    var dlg = (FileDialog)f.GetType().GetField("owner", Any).GetValue(f);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = poly;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                }, "DialogForm"))
                    Invoke(frm, "btnAddFile_Click");
                var list = Find<ListBox>(frm, "lstLine");
                Assert.That(list.Items.Count, Is.EqualTo(1));
                // The file must be selected before Remove takes it off the list.
                list.SelectedIndex = 0;
                Invoke(frm, "btnRemoveFile_Click");
                Assert.That(list.Items.Count, Is.EqualTo(0));
            }
        }
    }
}
