/*
 * Tests drive the harmonic tide series editor (frmHarmonics) and the model control on a small
 * model from ModuleSwitchTests.SmallModel. Each test types into the editor's private field grid,
 * reached by reflection, and presses the form's accept button. It then writes the model with
 * SaveASCII into a fresh temp folder and reads it back with LoadASCII into a new Model. An editor
 * index of -1 adds a new series, and a non-negative index opens an existing one by its position in
 * HARSER. The test data gives a constituent one amplitude and phase per series in its
 * HarmonicForcing0 lists, so each test checks that every series reads back its own entry. Where a
 * test swaps DialogService.Impl for the Ok stub, it restores the saved service in finally.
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
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Input > Harmonic Tides > Add New Data Series (frmHarmonics on a new series): every setting it
    // lists, typed and OK'd, is in the series the saved model opens with.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class HarmonicSeriesTests
    {
        /// <summary>
        /// Dialog stub that returns Ok for every message, so prompts raised during save or load
        /// return at once instead of waiting for a user.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        /// <summary>
        /// Reads the private dgvFields field declared on frmFieldEditor, so the form passed must be
        /// a frmFieldEditor or derive from it, because FieldInfo.GetValue throws for an object of
        /// another type.
        /// </summary>
        static DataGridView Fields(Form frm) =>
            (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);

        /// <summary>
        /// Flattens the grid to "setting=value" strings from column 1 (the setting) and column 2
        /// (the value), in row order, so two editors can be compared with one equality check; a
        /// null cell becomes an empty side because string concatenation treats null as empty.
        /// </summary>
        static string[] Rows(Form frm) => Fields(frm).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[1].Value + "=" + r.Cells[2].Value).ToArray();

        [Test]
        public void ANewSeriesComesBackWithWhatItsEditorLists()
        {
            // The small model holds no harmonic series here, so the reloaded new series is opened
            // at index 0 below.
            Model model = ModuleSwitchTests.SmallModel();
            string[] typed;
            using (var frm = new frmHarmonics(null, model, -1))
            {
                // Shows the form, as the user would see it, before its grid is edited, so the rows
                // are in place to be filled.
                frm.Show();
                foreach (DataGridViewRow row in Fields(frm).Rows)
                    row.Cells[2].Value = (string)row.Cells[1].Value == "Name" ? "Tide H" : "7";
                // The rows are captured before OK and become the listing that the reopened series
                // must show, in the same order.
                typed = Rows(frm);
                ((Button)frm.AcceptButton).PerformClick();
            }
            // A GUID in "N" format (32 hex digits, no hyphens) gives each run its own folder;
            // finally deletes it recursively even when an assertion fails.
            string folder = Path.Combine(Path.GetTempPath(), "ee-harm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                // The reader is set up in a fixed order: a new Model dated today with WorkPath
                // set, then SetEFDC_Type, then LoadASCII. Every round trip in these tests uses
                // this order.
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                // Opening the reloaded series at index 0 and comparing against the typed listing
                // proves that every field, the name included, came back unchanged.
                using (var frm = new frmHarmonics(null, loaded, 0))
                    Assert.That(Rows(frm), Is.EqualTo(typed));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Two series of one constituent (M2 0.5 and 0.8): the second series' editor changes its own
        // amplitude, a series added after them saves, and the saved model opens with each one's.
        [Test]
        public void EachSeriesKeepsItsOwnValuesAndANewSeriesSaves()
        {
            Model model = ModuleSwitchTests.SmallModel();
            // One M2 constituent holds two amplitude/phase pairs, 0.5/10 and 0.8/20, and both
            // series are built over the same Tides list.
            var m2 = new HarmonicConstituent(1, "M2") { Period = 44714.16 };
            m2.HarmonicForcing0.Amplitudes.AddRange(new[] { 0.5, 0.8 });
            m2.HarmonicForcing0.Phases.AddRange(new[] { 10.0, 20.0 });
            model.BoundaryConditionRepository.Tides = new List<HarmonicConstituent> { m2 };
            model.HARSER.Add(new HarmonicDataSeries(1, model.BoundaryConditionRepository.Tides));
            model.HARSER.Add(new HarmonicDataSeries(2, model.BoundaryConditionRepository.Tides));
            using (var frm = new frmHarmonics(null, model, 1))
            {
                frm.Show();
                // Editing Amplitude1 in the second series' editor (index 1) changes its 0.8 to
                // 0.95 and must leave the first series' 0.5 alone.
                Fields(frm).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "Amplitude1").Cells[2].Value = "0.95";
                ((Button)frm.AcceptButton).PerformClick();
            }
            // Pressing OK on an untouched new-series editor adds a third series with default
            // values.
            using (var frm = new frmHarmonics(null, model, -1))
            {
                frm.Show();
                ((Button)frm.AcceptButton).PerformClick();
            }
            string folder = Path.Combine(Path.GetTempPath(), "ee-harm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The current dialog service is kept so finally can put it back for other tests.
            IDialogService saved = DialogService.Impl;
            try
            {
                DialogService.Impl = new Ok();
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                // Expected amplitudes in HARSER order: 0.5 for the untouched first series, 0.95
                // for the edited second and 0 for the added third.
                Assert.That(loaded.HARSER.Select(h => h.Tides[0].Amplitude1), Is.EqualTo(new[] { 0.5, 0.95, 0 }));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        // Three series of M2 (0.5, 0.8, 1.1) and the model control's Delete Data Series on the
        // middle one: the last one's editor shows and keeps its own amplitude, a series added after
        // it starts at 0, and the saved model opens with each one's.
        [Test]
        public void AfterDeletingTheMiddleSeriesTheLastKeepsItsOwnValues()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var m2 = new HarmonicConstituent(1, "M2") { Period = 44714.16 };
            // Three amplitude/phase pairs, one per series, built in the loop below with ids 1 to
            // 3.
            m2.HarmonicForcing0.Amplitudes.AddRange(new[] { 0.5, 0.8, 1.1 });
            m2.HarmonicForcing0.Phases.AddRange(new[] { 10.0, 20.0, 30.0 });
            model.BoundaryConditionRepository.Tides = new List<HarmonicConstituent> { m2 };
            for (int id = 1; id <= 3; id++)
                model.HARSER.Add(new HarmonicDataSeries(id, model.BoundaryConditionRepository.Tides));
            string folder = Path.Combine(Path.GetTempPath(), "ee-harm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            try
            {
                DialogService.Impl = new Ok();
                // frmModelControl takes the diagnostic by ref; null is passed in.
                EVRALIX.Common.IODiagnostic diag = null;
                using (var mc = new frmModelControl(null, model, ref diag))
                {
                    // UpdateMenu fills the tree before the node is searched for.
                    mc.UpdateMenu();
                    var tree = (TreeView)mc.Controls.Find("trvMenu", true)[0];
                    // Nodes flattens every level of the tree; by the test's header, the node
                    // tagged HarmonicData + 2 is the middle series, and selecting it is what the
                    // delete handler acts on.
                    tree.SelectedNode = Nodes(tree.Nodes).First(n => n.Tag != null && Convert.ToInt32(n.Tag) == (int)MainMenuItems.HarmonicData + 2);
                    // Runs the private Delete Data Series handler as a menu click would, with the
                    // form as sender.
                    typeof(frmModelControl).GetMethod("DeleteDataSeriesClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(mc, new object[] { mc, EventArgs.Empty });
                }
                using (var frm = new frmHarmonics(null, model, 1))
                {
                    frm.Show();
                    // After the delete, index 1 is the former third series, so its editor must
                    // show 1.1 and not the deleted 0.8.
                    Assert.That(Rows(frm), Does.Contain("Amplitude1=1.1"));
                    Fields(frm).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "Amplitude1").Cells[2].Value = "1.25";
                    ((Button)frm.AcceptButton).PerformClick();
                }
                using (var frm = new frmHarmonics(null, model, -1))
                {
                    frm.Show();
                    // A series added after the delete must start with amplitude 0 rather than take
                    // a value left by the removed one.
                    Assert.That(Rows(frm), Does.Contain("Amplitude1=0"));
                    ((Button)frm.AcceptButton).PerformClick();
                }
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                // Expected in HARSER order: 0.5 for the first series, 1.25 for the former third
                // after its edit, and 0 for the new one.
                Assert.That(loaded.HARSER.Select(h => h.Tides[0].Amplitude1), Is.EqualTo(new[] { 0.5, 1.25, 0 }));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        // Add New Data Series given only a name, on a model with two series: its node's report (the
        // model control's left click) lists its constituent with amplitude 0.
        [Test]
        public void ANameOnlySeriesNodeShowsItsReport()
        {
            Model model = ModuleSwitchTests.SmallModel();
            var m2 = new HarmonicConstituent(1, "M2") { Period = 44714.16 };
            m2.HarmonicForcing0.Amplitudes.AddRange(new[] { 0.5, 0.8 });
            m2.HarmonicForcing0.Phases.AddRange(new[] { 10.0, 20.0 });
            model.BoundaryConditionRepository.Tides = new List<HarmonicConstituent> { m2 };
            model.HARSER.Add(new HarmonicDataSeries(1, model.BoundaryConditionRepository.Tides));
            model.HARSER.Add(new HarmonicDataSeries(2, model.BoundaryConditionRepository.Tides));
            using (var frm = new frmHarmonics(null, model, -1))
            {
                frm.Show();
                // Only the Name row is filled; every other setting is left as the editor offers
                // it.
                Fields(frm).Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == "Name").Cells[2].Value = "East";
                ((Button)frm.AcceptButton).PerformClick();
            }
            EVRALIX.Common.IODiagnostic diag = null;
            // HarmonicData + 3 addresses the third series, the one just added. The HTML report
            // must contain an M2 label cell and two adjacent label cells reading 0, which the
            // header takes as the new series' amplitude of 0.
            using (var mc = new frmModelControl(null, model, ref diag))
                Assert.That(mc.ModelReport(model, MainMenuItems.HarmonicData + 3), Does.Contain("<td class=\"lbl\">M2</td>").And.Contain("<td class=\"lbl\">0</td><td class=\"lbl\">0</td>"));
        }

        /// <summary>
        /// Recursive depth-first flattening: each node comes before all of its descendants, so a
        /// search sees every node of the tree.
        /// </summary>
        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes) =>
            nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }
}
