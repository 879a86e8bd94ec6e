/*
 * Drives the cell map window of the view test model through its toolbar, its key handler and its
 * decomposition dialog, and checks mouse modes, the cell info text and the saved domain file. Each
 * test gets a new temporary folder, a model opened from it with the 2 x 2 layout set, and a map
 * shown over a spare owner form. Teardown disposes these and deletes the folder. Private fields
 * and handlers are reached by reflection. A modal dialog is driven from a Windows Forms timer that
 * ticks inside the dialog's own message loop, finds the visible frmDecomp, acts on it and then
 * closes it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Model > View Cell Map on the view test model (cells I 3..7, J 3..5 of IC 10, JC 8; LC 15), opened on a
    /// 2 x 2 decomposition: widths 4, 6 and heights 4, 4 give SW I3-4 J3-4 (4 cells), SE I5-7 J3-4 (6),
    /// NW I3-4 J5 (2), NE I5-7 J5 (3).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CellMapDomainTests
    {
        /// <summary>
        /// Answers Yes to every message raised through DialogService, so no prompt waits for a
        /// click.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// A GUID makes the folder unique to each test; teardown deletes it with all it holds.
        /// </summary>
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmCellMap m_map;

        [SetUp]
        public void OpenCellMap()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-cellmap-" + Guid.NewGuid().ToString("N"));
            // Kept so teardown can put back the dialog service the test replaced.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            Decomposition decomp = m_main.ActiveModel.Grid.Decomp;
            // Widths 4 + 6 = 10 and heights 4 + 4 = 8 match IC 10 and JC 8; the four flags leave
            // all partitions active.
            decomp.WidthList = "4, 6";
            decomp.HeightList = "4, 4";
            decomp.FlagList = "1, 1, 1, 1";
            m_owner = new Form();
            m_map = new frmCellMap(m_owner, m_main.Manager, false);
            m_map.Show();
            // Pumps the message loop for about 200 ms, so the map's load and paint events run
            // before a test reads its state.
            for (int i = 0; i < 10; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        [TearDown]
        public void CloseCellMap()
        {
            m_map.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// A wrong field name gives a null FieldInfo and fails with a NullReferenceException.
        /// </summary>
        object Field(string name) => typeof(frmCellMap).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_map);

        void Click(string button) => ((ToolStripItem)Field(button)).PerformClick();

        [Test]
        public void PanSetsItsModeAndACursor()
        {
            Click("btnPan");
            Assert.That(Field("m_active_mode"), Is.EqualTo(MouseMode.Pan));
            // Checks only that the cursor left the default, not which cursor it is.
            Assert.That(m_map.Cursor, Is.Not.EqualTo(Cursors.Default));
        }

        // Alt+B in the map turns the grid block selection tool on.
        [Test]
        public void AltBTurnsOnBlockSelection()
        {
            // Calls the private handler directly, with the GL control as sender, so the test does
            // not depend on keyboard focus.
            typeof(frmCellMap).GetMethod("glControl1_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(m_map, new object[] { Field("glControl1"), new KeyEventArgs(Keys.Alt | Keys.B) });
            Assert.That(Field("m_active_mode"), Is.EqualTo(MouseMode.Block));
            Assert.That(((ToolStripButton)Field("btnSelectBlock")).Checked, Is.True);
        }

        [Test]
        public void ACellShowsItsBedElevation()
        {
            // Column 6, row 4 lies in the SE partition, I5-7 J3-4.
            Cell cell = m_main.ActiveModel.Grid.Cells.First(c => c.Col == 6 && c.Row == 4);
            typeof(frmCellMap).GetField("m_cell", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m_map, cell);
            // A move of (0, 0) keeps the cell set above and refreshes the label for it.
            m_map.MoveCell(0, 0);
            Assert.That(((Label)Field("lblCellInfo")).Text, Does.Contain("Bot EL").And.Contain(": " + cell.BELV));
        }

        [Test]
        public void WidthsThatDoNotAddUpKeepTheDialogOpenAndTheOldDecomposition()
        {
            // Abort stays in place if the timer never finds the dialog, so the first assert fails
            // instead of passing by chance.
            DialogResult result = DialogResult.Abort;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<frmDecomp>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                // Stopped before acting, so a later tick cannot drive the same dialog twice.
                timer.Stop();
                // Widths 4 + 5 = 9 fall one short of the 10 columns.
                dialog.Controls.Find("txtSubI", true)[0].Text = "4, 5";
                ((Button)dialog.Controls.Find("btnApply", true)[0]).PerformClick();
                // Read before the forced Cancel: None means Apply left the dialog open.
                result = dialog.DialogResult;
                // Setting DialogResult on a modal form closes it and lets the Click below return.
                dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            using (timer)
                Click("btnDecomp");
            Assert.That(result, Is.EqualTo(DialogResult.None));
            Assert.That(m_main.ActiveModel.Grid.Decomp.WidthList, Is.EqualTo("4, 6"));
        }

        [Test]
        public void AnInactivePartitionKeepsTheActiveDomainCountThroughApply()
        {
            // NW and NE switched off: 2 active domains of the 2 x 2 layout.
            m_main.ActiveModel.Grid.Decomp.FlagList = "1, 1, 0, 0";
            // -1 is left only if the dialog was never found.
            decimal shown = -1;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<frmDecomp>().FirstOrDefault(f => f.Visible);
                if (dialog == null) return;
                timer.Stop();
                shown = ((NumericUpDown)dialog.Controls.Find("nudDomains", true)[0]).Value;
                ((Button)dialog.Controls.Find("btnApply", true)[0]).PerformClick();
                // Cancel only when Apply left the dialog open, so a result Apply set is kept.
                if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            using (timer)
                Click("btnDecomp");
            Assert.That(shown, Is.EqualTo(2));
            Assert.That(m_main.ActiveModel.Grid.Decomp.ND, Is.EqualTo(2));
        }

        [Test]
        public void SavedDomainsListEachNeighbourOnceWithItsCellCount()
        {
            Click("btnSaveDecomp");
            // The save writes decomp.jnp into the model folder, and its subdomains array holds one
            // entry per domain.
            var domains = (JArray)JObject.Parse(File.ReadAllText(Path.Combine(m_folder, "decomp.jnp")))["subdomains"];
            // In a 2 x 2 layout each partition borders exactly one other across and one above or
            // below, which gives two communications each.
            Assert.That(domains.Select(d => ((JArray)d["communications"]).Count), Is.All.EqualTo(2));
            // SW: east to SE over rows 3-4, two columns a row; north to NW over columns 3-4, row 3 to row 5 (row 6 is dry).
            Assert.That(domains[0]["communications"].Select(c => (int)c["count"]), Is.EquivalentTo(new[] { 4, 2 }));
        }
    }
}
