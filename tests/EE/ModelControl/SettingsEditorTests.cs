/*
 * Each test opens one settings editor from the model control of a fresh small model. A timer finds
 * the dialog once its modal loop is up, types values into the private grid or the named lists by
 * reflection, and presses OK. The test then saves with the model's writer, loads into a new Model
 * and compares. SetUp saves the model once into a unique temp folder and swaps in QuietDialogs;
 * TearDown disposes the control, deletes the folder and puts the old service back. Any message
 * recorded between SetUp and the save fails the save check.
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
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The model control's settings editors, each opened from its tree node (ShowEditForm, as Enter on
    // the node runs it) or its context menu entry, values typed in its grid or lists, OK; the model
    // saved by its own writer (Model.SaveASCII, as Model > Save) and read back (Model.LoadASCII, as
    // Model > Open): the values come back.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SettingsEditorTests
    {
        // Answers every message with OK and keeps its text, so a save error is seen.
        private sealed class QuietDialogs : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return MsgResult.Ok; }
        }

        /// <summary>
        /// The service in place before the test, put back in TearDown so later fixtures get it
        /// again.
        /// </summary>
        private IDialogService m_saved;
        private QuietDialogs m_messages;
        private string m_folder;
        private Model m_model;
        private frmModelControl m_control;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = m_messages = new QuietDialogs();
            // A GUID-named folder under the temp path keeps parallel or repeated runs apart and is
            // removed whole in TearDown.
            m_folder = Path.Combine(Path.GetTempPath(), "ee-editors-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_model = ModuleSwitchTests.SmallModel();
            m_model.WorkPath = m_folder;
            // Saved once before the control is built, so the work folder already holds a saved
            // model before any editor runs.
            m_model.SaveASCII(m_folder, null, null);
            EVRALIX.Common.IODiagnostic diag = null;
            // diag starts null and is passed by ref; no test looks at it afterwards.
            m_control = new frmModelControl(null, m_model, ref diag);
        }

        [TearDown]
        public void CloseModel()
        {
            m_control.Dispose();
            Directory.Delete(m_folder, true);
            DialogService.Impl = m_saved;
        }

        // Runs drive on the dialog of type T once its modal loop has shown it, then presses its OK.
        private static Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            // Windows Forms timers tick on the UI thread's message loop, so these 100 ms ticks run
            // inside the dialog's own ShowDialog loop while the test's call is still blocked in
            // it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Visible skips forms that are built but not shown, and the exact type check skips
                // forms of types derived from T.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.GetType() == typeof(T));
                if (form == null) return;
                // Stopped before drive runs, so a slow drive can't let a later tick handle the
                // same dialog a second time.
                timer.Stop();
                // After drive, the form's AcceptButton is pressed, or failing that the first
                // control named btnOK anywhere in it; Find's empty result throws if neither
                // exists.
                drive(form);
                ((Button)form.AcceptButton ?? (Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
                // If OK's handler left DialogResult at None, setting Cancel still ends the modal
                // loop, so the test goes on to its asserts instead of waiting forever.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            // Returned so the caller's using disposes it once the call that opened the dialog
            // returns, and it can't act on a later dialog.
            return timer;
        }

        private void Edit<T>(MainMenuItems item, Action<T> drive) where T : Form
        {
            using (WhenShown(drive))
                m_control.ShowEditForm(item, Point.Empty);
        }

        // Types value into the grid row of that setting (of the part whose name starts with part).
        private static void Set(Form form, string setting, string value, string part = "")
        {
            // dgvFields is a private field of frmFieldEditor read by reflection, so the form
            // passed must be a frmFieldEditor or derive from it, or GetValue throws.
            var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // Column 0 holds the part name, 1 the setting name and 2 the value. The first row with
            // that setting whose part starts with part is set, and the default empty part matches
            // any part; e.g. Set(f, "Name", "Dye A", "[1]") sets Name only in the part beginning
            // "[1]". First throws when no row matches, which fails the test.
            grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == setting && ((string)r.Cells[0].Value).StartsWith(part)).Cells[2].Value = value;
        }

        /// <summary>
        /// Lists are found by name anywhere in the form: index 0 is dgvList0, 1 is dgvList1.
        /// </summary>
        private static DataGridView List(Form form, int index) => (DataGridView)form.Controls.Find("dgvList" + index, true)[0];

        private Model SaveAndReopen()
        {
            // Written again into the same folder, over the files SetUp saved.
            m_model.SaveASCII(m_folder, null, null);
            // The list holds every message since SetUp, so a message raised while an editor was
            // open fails here too.
            Assert.That(m_messages.Shown, Is.Empty);
            // A new Model rather than m_model, so only what was written to the folder can reach
            // the asserts; SetEFDC_Type runs before LoadASCII here as in every load in these
            // tests.
            var loaded = new Model(DateTime.Today) { WorkPath = m_folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(m_folder, null, null, true);
            return loaded;
        }

        [Test]
        public void DescriptionKeepsTheRunTitleAndProject()
        {
            // Both values go through the editor's grid rows; nothing is set on the model directly.
            Edit<frmDesc>(MainMenuItems.Description, f => { Set(f, "RunTitle", "Bay run 2"); Set(f, "ProjectTitle", "Bay"); });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.RunTitle, Is.EqualTo("Bay run 2"));
            Assert.That(loaded.ProjectTitle, Is.EqualTo("Bay"));
        }

        [Test]
        public void LayersEditedInTheLayerListAreTheModelsLayers()
        {
            // The first row's value column becomes 0.25 and a second row is added with 0.75, so
            // the list ends with two layers; the model's cells must hold both thicknesses on OK,
            // before any save.
            Edit<frmGrid>(MainMenuItems.Layers, f => { List(f, 0).Rows[0].Cells[1].Value = "0.25"; List(f, 0).Rows.Add("", "0.75"); });
            Assert.That(m_model.Grid.Cells[0].DZC, Is.EqualTo(new[] { 0.25f, 0.75f }));
            Model loaded = SaveAndReopen();
            // Two rows give KC 2 after the load, and the global thicknesses come back as typed.
            Assert.That(loaded.Grid.KC, Is.EqualTo(2));
            Assert.That(loaded.Grid.ControlData.GridVertical.GlobalDzc, Is.EqualTo(new[] { 0.25f, 0.75f }));
        }

        [Test]
        public void RoughnessKeepsTheBottomDrag()
        {
            // With SpatiallyVary off, the constant 0.03 must also come back as the first cell's
            // roughness.
            Edit<frmHydroRoughness>(MainMenuItems.Roughness, f => { Set(f, "SpatiallyVary", "False"); Set(f, "Constant", "0.03"); });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.HydroModule.ControlData.BottomDrag.SpatiallyVary, Is.False);
            Assert.That(loaded.HydroModule.ControlData.BottomDrag.Constant, Is.EqualTo(0.03f));
            Assert.That(loaded.Grid.Cells[0].Rough, Is.EqualTo(0.03f));
        }

        [Test]
        public void TracerClassesAddedInTheDyeSettingsAreSavedWithTheirSettings()
        {
            m_model.TracerModule.Enabled = true;
            // Module settings open through the private menu handler, found by reflection and
            // called with a menu item whose Tag names the module, as a click on that entry would.
            var settings = m_control.GetType().GetMethod("EditModuleSettingsClick", BindingFlags.Instance | BindingFlags.NonPublic);
            var menuItem = new ToolStripMenuItem { Tag = MainMenuItems.DyeModule };
            // The first opening only raises the class count to 2 and OKs; the second opening then
            // has rows for both classes.
            using (WhenShown<frmDyeSettings>(f => Set(f, "ClassCount", "2")))
                settings.Invoke(m_control, new object[] { menuItem, EventArgs.Empty });
            // The name goes to the part beginning "[1]" and the decay rate to the part beginning
            // "[2]"; the asserts read them from Classes[0] and Classes[1], so the part labels
            // count from one.
            using (WhenShown<frmDyeSettings>(f => { Set(f, "Name", "Dye A", "[1]"); Set(f, "FirstOrderDecayRate", "0.5", "[2]"); }))
                settings.Invoke(m_control, new object[] { menuItem, EventArgs.Empty });
            Model loaded = SaveAndReopen();
            Assert.That(File.Exists(Path.Combine(m_folder, "efdc.inp")), Is.True);
            Assert.That(loaded.TracerModule.ClassCount, Is.EqualTo(2));
            Assert.That(loaded.TracerModule.Classes[0].Name, Is.EqualTo("Dye A"));
            Assert.That(loaded.TracerModule.Classes[1].FirstOrderDecayRate, Is.EqualTo(0.5f));
        }

        [Test]
        public void TracerInitialConditionsKeepTheirConstant()
        {
            // The module is switched on and given one class directly, not through its settings
            // editor, before the initial-condition editor opens.
            m_model.TracerModule.Enabled = true;
            m_model.TracerModule.ClassCount = 1;
            Edit<frmIC_Dye>(MainMenuItems.DyeIC, f => Set(f, "IcConstant", "3.5"));
            Model loaded = SaveAndReopen();
            Assert.That(loaded.TracerModule.Classes[0].InitialConditions.IcConstant, Is.EqualTo(3.5f));
        }

        [Test]
        public void WavesKeepTheirParameters()
        {
            m_model.WaveModule.Enabled = true;
            Edit<frmWaves>(MainMenuItems.WaveModule, f => { Set(f, "NikuradseRoughness", "0.001"); Set(f, "FluidMudViscosity", "1E-06"); });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.HydroModule.ControlData.Waves.Parameters.NikuradseRoughness, Is.EqualTo(0.001));
            Assert.That(loaded.HydroModule.ControlData.Waves.FluidMudViscosity, Is.EqualTo(1E-06));
        }

        [Test]
        public void ParticleTrackingKeepsItsDriftersAndPeriod()
        {
            m_model.LPTModule.Enabled = true;
            Edit<frmLPTInputSetting>(MainMenuItems.LPTModule, f =>
            {
                Set(f, "DrifterEnd", "2.5");
                // Each added row is a drifter whose first column is X; the loaded drifters must
                // give X[0] 1050 then 1150, in the order the rows were added.
                List(f, 1).Rows.Add("1050", "2050", "-2", "0", "1", "1");
                List(f, 1).Rows.Add("1150", "2150", "-3", "0", "1", "1");
            });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.LPTModule.DrifterEnd, Is.EqualTo(2.5));
            Assert.That(loaded.LPTModule.Drifters.Select(d => d.X[0]), Is.EqualTo(new[] { 1050.0, 1150.0 }));
        }

        [Test]
        public void HydrokineticDevicesAndTheirCellsAreSaved()
        {
            m_model.IsMHKOn = true;
            Edit<frmMHK>(MainMenuItems.MHK, f =>
            {
                // One device type named Turbine whose second column, 10, must come back as the
                // device width; the cell list gets one row at I 4, J 4 with type 1.
                List(f, 0).Rows.Add("Turbine", "10", "1", "1", "8", "-5", "0.8", "0.5", "2.7", "1", "1", "0", "0", "0", "1.2");
                List(f, 1).Rows.Add("4", "4", "1");
            });
            Model loaded = SaveAndReopen();
            Assert.That(loaded.MHK.ControlData.DeviceTypes.Select(t => t.Name), Is.EqualTo(new[] { "Turbine" }));
            Assert.That(loaded.MHK.ControlData.DeviceTypes[0].Device.Width, Is.EqualTo(10f));
            // CheckQA is run on the loaded model before its Cells are compared.
            loaded.MHK.CheckQA();
            Assert.That(loaded.MHK.Cells.Select(c => (c.I, c.J, c.Type)), Is.EqualTo(new[] { (4, 4, 1) }));
        }

        [Test]
        public void NewPointSourceAndWithdrawalGroupsComeBackWithTheCellsListed()
        {
            // Two timers run at once: the add-group dialog is OK'd with its defaults as it opens,
            // then the point source editor that follows gets cells (4,3) and (5,3) with flow 2.5.
            // Each timer matches only its own form type, so neither can press the other's dialog.
            using (WhenShown<frmBcAddGroup>(f => { }))
            using (WhenShown<frmBC_PointSource>(f => { List(f, 0).Rows.Add("4", "3", "0", "2.5", "0.5"); List(f, 0).Rows.Add("5", "3", "0", "2.5", "0.5"); }))
                m_control.AddNewBcGroup(null, m_model, MainMenuItems.PointSourceBC);
            // The withdrawal/return row reads back as withdrawal at (3,4), return at (6,5) and a
            // constant flow of 1.25.
            using (WhenShown<frmBcAddGroup>(f => { }))
            using (WhenShown<frmBcWR>(f => List(f, 0).Rows.Add("3", "4", "1", "6", "5", "1", "0", "1.25")))
                m_control.AddNewBcGroup(null, m_model, MainMenuItems.WithdrawalReturnBC);
            var bc = SaveAndReopen().BoundaryConditionRepository;
            Assert.That(bc.BcGroupPointSource.Single().Cells.Select(c => (c.Options.column_idx, c.Options.row_idx, c.Options.ConstantFlowRate)), Is.EqualTo(new[] { (4, 3, 2.5f), (5, 3, 2.5f) }));
            var pair = bc.BcGroupWR.Single().Cells.Single().Options;
            Assert.That((pair.Withdrawal.column_idx, pair.Withdrawal.row_idx, pair.Return.column_idx, pair.Return.row_idx, pair.ConstantFlow), Is.EqualTo((3, 4, 6, 5, 1.25f)));
        }

        [Test]
        public void EveryHabitatInputHasItsLabel()
        {
            var unlabelled = new List<string>();
            Edit<frmHabitat>(MainMenuItems.CriticalLimitsTimeSeries, f =>
            {
                // Only the tab selected when the dialog opens is checked.
                var page = ((TabControl)f.Controls.Find("tabControlHabitat", true)[0]).SelectedTab;
                foreach (Control input in Inputs(page).Where(c => c is TextBox || c is ComboBox))
                {
                    var labels = input.Parent.Controls.OfType<Label>();
                    // An input counts as labelled when a sibling Label ends left of it with its
                    // top within 8 px, or sits above it with the same left edge. For example, a
                    // text box at Top 40 is labelled by a label at Top 44 whose Right is at most
                    // the box's Left.
                    if (!labels.Any(l => Math.Abs(l.Top - input.Top) < 8 && l.Right <= input.Left) && !labels.Any(l => l.Left == input.Left && l.Bottom <= input.Top))
                        unlabelled.Add(input.Name);
                }
                Assert.That(f.Text, Is.Not.Empty);
            });
            // The names are gathered inside the timer tick and checked only after the dialog has
            // closed.
            Assert.That(unlabelled, Is.Empty);
        }

        /// <summary>
        /// Depth-first walk over all levels, each control returned before its descendants.
        /// </summary>
        private static IEnumerable<Control> Inputs(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Inputs(c)));
    }
}
