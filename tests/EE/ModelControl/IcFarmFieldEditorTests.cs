/*
 * A small model with water quality and the shellfish farm switched on is saved to a temporary
 * folder, and a frmModelControl built on it opens each editor through ShowEditForm. A WinForms
 * Timer polls for the editor's modal dialog, runs the test's code on it and presses its OK button.
 * Results are checked on the live model, or on a separate Model loaded from the folder by
 * SaveAndReopen. DialogService.Impl is swapped for a recording answerer for each test and restored
 * in teardown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The water-quality IC, shellfish farm and time-varying field editors, each opened from its
    // model-control tree node (ShowEditForm, as Enter on the node runs it), values typed in, OK; the
    // model saved by its own writer (Model > Save) and read back (Model > Open): the values come back.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class IcFarmFieldEditorTests
    {
        // Answers Yes to a question and OK to the rest, and keeps the texts.
        private sealed class Answers : IDialogService
        {
            /// <summary>
            /// Kept so a test can assert that an edit raised no message at all.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Shown.Add(text);
                // YesNo questions get Yes so confirmations go ahead; every other button set gets
                // Ok.
                return buttons == MsgButtons.YesNo ? MsgResult.Yes : MsgResult.Ok;
            }
        }

        private IDialogService m_saved;
        private Answers m_messages;
        private string m_folder;
        private Model m_model;
        private frmModelControl m_control;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            // The same instance goes into DialogService.Impl and m_messages, so texts shown
            // through the service can be read from the test.
            DialogService.Impl = m_messages = new Answers();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-icfarm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_model = ModuleSwitchTests.SmallModel();
            m_model.WorkPath = m_folder;
            m_model.WQModule.Enabled = true;
            m_model.SFLModule.FarmEnabled = true;
            // The model is saved once with both modules enabled before the control form is built
            // from it.
            m_model.SaveASCII(m_folder, null, null);
            m_control = ControlOf(m_model);
        }

        [TearDown]
        public void CloseModel()
        {
            m_control.Dispose();
            Directory.Delete(m_folder, true);
            // Restoring the saved service keeps this fixture's answerer from leaking into other
            // fixtures.
            DialogService.Impl = m_saved;
        }

        // Runs drive on the dialog of type T once its modal loop has shown it, then presses its OK.
        private static Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The Visible filter skips forms of type T that are open but not yet shown.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Stopped before drive runs, because drive can open a nested modal dialog (as in
                // AssignedFarmCellsAreKept), whose message loop would otherwise fire this tick
                // again.
                timer.Stop();
                drive(form);
                ((Button)form.AcceptButton ?? (Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                // If the OK handler left the dialog open, setting DialogResult ends its modal loop
                // so the test cannot hang.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            // Returned so the caller can dispose it in a using block, which also stops it if the
            // dialog never appeared.
            return timer;
        }

        private static void Edit<T>(frmModelControl control, MainMenuItems item, Action<T> drive) where T : Form
        {
            // ShowEditForm blocks in the editor's modal loop, during which the timer ticks; the
            // timer is disposed once it returns.
            using (WhenShown(drive))
                control.ShowEditForm(item, Point.Empty);
        }

        /// <summary>
        /// Searches all nested controls and takes the first match; a name that is missing throws.
        /// </summary>
        private static T Ctl<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// Looks up the non-public handler on the form's runtime type and invokes it with the form
        /// as sender.
        /// </summary>
        private static object Call(Form form, string handler, EventArgs e) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, e });

        // Types the text into the box and presses Enter on it.
        private static void Enter(Form form, string box, string text)
        {
            Ctl<TextBox>(form, box).Text = text;
            // The handler name is built from the box name, so "txtNZones" calls txtNZones_KeyDown
            // directly, with no real keystroke.
            Call(form, box + "_KeyDown", new KeyEventArgs(Keys.Enter));
        }

        private static string[] Rows(DataGridView grid) =>
            grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();

        // Types the value into the field editor's row of that setting.
        private static void SetField(frmDataField form, string setting, string value)
        {
            // dgvFields is declared on frmFieldEditor, so it is looked up there, because
            // reflection with NonPublic on the derived type does not return a base class's private
            // fields.
            var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // Column 1 holds the setting name and column 2 its value; First throws if no row has
            // that setting.
            grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == setting).Cells[2].Value = value;
        }

        private Model SaveAndReopen()
        {
            m_model.SaveASCII(m_folder, null, null);
            // A fresh Model is loaded, so assertions on it see only what the saved files hold, not
            // the in-memory m_model.
            var loaded = new Model(DateTime.Today) { WorkPath = m_folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(m_folder, null, null, true);
            return loaded;
        }

        private static frmModelControl ControlOf(Model model)
        {
            EVRALIX.Common.IODiagnostic diag = null;
            // The constructor takes the diagnostic by ref, so a local variable is needed even
            // though it starts as null.
            return new frmModelControl(null, model, ref diag);
        }

        // Model Settings: two species, Oyster and Mussel, with their initial weights.
        private void TwoSpecies() =>
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmModelSetting, f =>
            {
                // Entering 2 sets the species count; the grid then holds one species per column (1
                // and 2), names in row 0 and initial weights in row 1.
                Enter(f, "txtNC", "2");
                var grid = Ctl<DataGridView>(f, "dgvClass");
                grid.Rows[0].Cells[1].Value = "Oyster"; grid.Rows[0].Cells[2].Value = "Mussel";
                grid.Rows[1].Cells[1].Value = "0.8"; grid.Rows[1].Cells[2].Value = "1.2";
            });

        [Test]
        public void WaterQualityConstantsAreInTheGridAndComeBack()
        {
            int rows = 0;
            Edit<frmIC_WQ>(m_control, MainMenuItems.WaterQualityIC, f =>
            {
                Ctl<ComboBox>(f, "cboInitialConditions").SelectedIndex = 0;
                var grid = Ctl<DataGridView>(f, "dgvWQ");
                // Read inside drive because the grid is gone once OK closes the editor.
                rows = grid.RowCount;
                grid.Rows[0].Cells[1].Value = "1.5";
                grid.Rows[1].Cells[1].Value = "2.75";
            });
            Assert.That(m_messages.Shown, Is.Empty);
            Assert.That(rows, Is.EqualTo(19 + m_model.WQModule.SubModules.Phyto.Classes.Count));
            // Three classes are taken so the untouched third one shows it stayed at 0.
            Assert.That(m_model.WQModule.Classes.Take(3).Select(c => c.InitialConditions.IcConstant), Is.EqualTo(new[] { 1.5f, 2.75f, 0f }));
            Model loaded = SaveAndReopen();
            Assert.That(loaded.WQModule.Classes.Take(3).Select(c => c.InitialConditions.IcConstant), Is.EqualTo(new[] { 1.5f, 2.75f, 0f }));
        }

        [Test]
        public void TheSpatiallyVaryingOptionIsKeptAndWritesTheICFile()
        {
            bool assignEnabled = false;
            Edit<frmIC_WQ>(m_control, MainMenuItems.WaterQualityIC, f =>
            {
                Ctl<ComboBox>(f, "cboInitialConditions").SelectedIndex = 1;
                // The button's state is read while the editor is still open, right after the
                // option is chosen.
                assignEnabled = Ctl<Button>(f, "btnSpatiallyVarying").Enabled;
            });
            Assert.That(assignEnabled, Is.True);
            Assert.That(SaveAndReopen().WQModule.IWQICI, Is.EqualTo(1));
            Assert.That(File.Exists(Path.Combine(m_folder, "wqici.inp")), Is.True);
        }

        [Test]
        public void SpeciesWeightsComeBack()
        {
            TwoSpecies();
            Model loaded = SaveAndReopen();
            Assert.That(loaded.SFLModule.Classes.Select(c => c.InitialConditions.IcConstant), Is.EqualTo(new[] { 0.8f, 1.2f }));
        }

        // A species' density ratio (a column of an older sfl.inp; no editor shows it) is kept by
        // save and reopen.
        [Test]
        public void ASpeciesDensityRatioComesBack()
        {
            TwoSpecies();
            // Set directly on the model; the first species keeps 1, as the assertion expects.
            m_model.SFLModule.Classes[1].density_ratio = 1.5f;
            Model loaded = SaveAndReopen();
            Assert.That(loaded.SFLModule.Classes.Select(c => c.density_ratio), Is.EqualTo(new[] { 1f, 1.5f }));
        }

        [Test]
        public void TwoZonesHoldADeathRateForEachSpecies()
        {
            TwoSpecies();
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmSettings, f =>
            {
                Enter(f, "txtNZones", "2");
                var grid = Ctl<DataGridView>(f, "dgvZones");
                // Row 0 is zone 1 and column 4 its second species, so zone 1 reads "0.0034,0.02"
                // after reopen; row 1, column 3 gives zone 2 "0.03,0.0034".
                grid.Rows[0].Cells[4].Value = "0.02";
                grid.Rows[1].Cells[3].Value = "0.03";
            });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.SFLModule.Zones.Select(z => string.Join(",", z.death_rate)), Is.EqualTo(new[] { "0.0034,0.02", "0.03,0.0034" }));
        }

        // Two zones, the second row deleted in the zone grid (no farm cells yet), OK: one zone is
        // left.
        [Test]
        public void AZoneRowDeletedInTheGridIsDropped()
        {
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmSettings, f =>
            {
                Enter(f, "txtNZones", "2");
                // The row is removed in the grid itself before OK, not through the zone count box.
                Ctl<DataGridView>(f, "dgvZones").Rows.RemoveAt(1);
            });
            Assert.That(m_model.SFLModule.Zones.Count, Is.EqualTo(1));
        }

        [Test]
        public void HarvestTimesShowAsEnteredAfterReopen()
        {
            TwoSpecies();
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmHarvesting, f =>
            {
                Enter(f, "txtNHarvest", "2");
                var grid = Ctl<DataGridView>(f, "dgvHarvTimes");
                // Each harvest row gets three cells, e.g. row 0 gets 100, 5 and 6.
                foreach (var (row, values) in new[] { (0, new[] { "100", "5", "6" }), (1, new[] { "200", "7", "8" }) })
                    for (int c = 0; c < 3; c++) grid.Rows[row].Cells[c].Value = values[c];
            });
            string[] shown = null;
            // A second control form on the reopened model opens the same editor, and its grid is
            // read while the editor is open.
            using (frmModelControl control = ControlOf(SaveAndReopen()))
                Edit<frmShellfishFarm>(control, MainMenuItems.ShellfishFarmHarvesting, f => shown = Rows(Ctl<DataGridView>(f, "dgvHarvTimes")));
            Assert.That(shown, Is.EqualTo(new[] { "100,5,6", "200,7,8" }));
        }

        [Test]
        public void AssignedFarmCellsAreKept()
        {
            TwoSpecies();
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmSettings, f => Enter(f, "txtNZones", "2"));
            Edit<frmShellfishFarm>(m_control, MainMenuItems.ShellfishFarmInitialCondition, f =>
            {
                // btnAssign_Click opens frmAssignCells modally inside the outer editor; this
                // nested waiter sets its only NumericUpDown to 2 and presses OK there, and the
                // outer waiter then closes the farm editor.
                using (WhenShown<frmAssignCells>(a => a.Controls.OfType<NumericUpDown>().Single().Value = 2))
                    Call(f, "btnAssign_Click", EventArgs.Empty);
            });
            // Cell assignment here covers every grid cell, so the farm cell count equals LC.
            Assert.That(m_model.SFLModule.NSFCELLS, Is.EqualTo(m_model.Grid.LC));
            Model loaded = SaveAndReopen();
            // After reopen, every farm cell belongs to zone 2, the value set in the assign dialog.
            Assert.That(loaded.SFLModule.Cells.Select(c => c.zone).Distinct(), Is.EqualTo(new[] { 2 }));
            Assert.That(loaded.SFLModule.NSFCELLS, Is.EqualTo(m_model.Grid.LC));
            Assert.That(loaded.SFLModule.Classes.Select(c => c.InitialConditions.IcConstant), Is.EqualTo(new[] { 0.8f, 1.2f }));
        }

        // A roughness field file in the model folder (as EFDC+ reads it): the scale typed in the
        // field's editor is the file's scale after save and reopen.
        [Test]
        public void AFieldsScaleComesBackFromItsFile()
        {
            int lc = m_model.Grid.LC;
            // One time at 0, holding one single-value array of 0.02 for each of the LC cells.
            var file = new EfdcField(m_model, FieldDataType.Roughness, FieldFileType.Binary)
            {
                NT = 1, Times = new[] { 0d },
                Data = new[] { new FieldData(0, 0, 0) { NL = lc, Values = new[] { Enumerable.Range(0, lc).Select(l => new[] { 0.02f }).ToArray() } } }
            };
            // Wait blocks until the asynchronous write has finished, so the file exists before the
            // editor opens.
            file.WriteToFile().Wait();
            Edit<frmDataField>(m_control, MainMenuItems.RoughnessField, f =>
            {
                // The enabled flag is set on the form directly, not through a control.
                f.isFieldEnabled = true;
                SetField(f, "FileFlag", "2");
                SetField(f, "VScale", "2.5");
            });
            EfdcField back = SaveAndReopen().Roughness;
            Assert.That((back.FileFlag, back.VScale), Is.EqualTo((2, 2.5f)));
        }

        // A roughness field file of a single time (a field that does not vary), reopened with the
        // model: asked at that time, the field gives its values.
        [Test]
        public void AFieldOfOneTimeGivesItsValuesAtThatTime()
        {
            int lc = m_model.Grid.LC;
            m_model.Roughness = new EfdcField(m_model, FieldDataType.Roughness, FieldFileType.Binary)
            {
                NT = 1, Times = new[] { 0d },
                Data = new[] { new FieldData(0, 0, 0) { NL = lc, Values = new[] { Enumerable.Range(0, lc).Select(l => new[] { 0.02f }).ToArray() } } }
            };
            m_model.Roughness.WriteToFile().Wait();
            // This flag is set in the model's JSON input rather than through the editor.
            m_model.JsonInputData.boundary_conditions.TwoDBoundaries.TimeVaryingFields.BottomRoughness = 2;
            EfdcField back = SaveAndReopen().Roughness;
            // The null-conditional makes the assertion fail, not throw, if GetData returns null.
            Assert.That(back.GetData(0)?[0][0][0], Is.EqualTo(0.02f));
        }

        // A shading field switched on with no field file yet (and no atmospheric series): after
        // reopen the model holds the field with the flag it was saved with.
        [Test]
        public void AFieldWithNoFileKeepsItsFlag()
        {
            Edit<frmDataField>(m_control, MainMenuItems.ShadingField, f =>
            {
                f.isFieldEnabled = true;
                SetField(f, "FileFlag", "2");
            });
            EfdcField back = SaveAndReopen().AtmShading;
            // back is null if the reopened model holds no shading field, which fails the
            // assertion.
            Assert.That(back?.FileFlag, Is.EqualTo(2));
        }
    }
}
