/*
 * Drives the grid generator through its own controls inside a live main window. SetUp writes a
 * small model, makes every message box answer Yes, and opens the main window without its Load
 * handlers. The generator and its child dialogs run modal loops that block the test's call, so
 * WhenUp arms a UI timer beforehand that finds the form once it is visible and works it from
 * inside that loop. PickFile reaches into Mono's file dialog by reflection, and NewModel opens the
 * generator from the menu. Any exception raised in those loops is kept in m_failed and asserted
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.Tests.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.Tools
{
    /// <summary>
    /// Model > New Model's grid generator (018 frm_GridGeneration), worked through its own buttons and
    /// menus in the main window behind the licence check, on files made here (a model's dxdy.inp and
    /// lxly.inp, land boundaries); UTM zone 17.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class GridGenerationTests
    {
        /// <summary>
        /// Returns Yes for every box shown through DialogService, so a confirmation never waits for
        /// a user.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Reaches private and public instance members alike, which these tests read and write by
        /// reflection.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        /// <summary>
        /// First exception thrown by a WhenUp action. The action runs on a timer tick in another
        /// form's modal loop, not on the test's call stack, so NewModel checks this after the menu
        /// click returns.
        /// </summary>
        Exception m_failed;

        /// <summary>
        /// Runs the setup in order: write the model, swap the dialog service, open the main window,
        /// strip its Load handlers, then show it.
        /// </summary>
        [SetUp]
        public void OpenModel()
        {
            // A model of 5 x 3 cells of 100 m from (1000, 2000), bottom -5 - 0.5 i, written with its dxdy.inp and lxly.inp.
            m_folder = Path.Combine(Path.GetTempPath(), "ee-gridgen-" + Guid.NewGuid().ToString("N"));
            // Kept so TearDown can put back the dialog service that other fixtures expect.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            // The last settings are kept in this test's folder, not in the shared temp folder.
            typeof(frmMain).GetField("m_lastGridSettingsPath", Any).SetValue(m_main, Path.Combine(m_folder, "last.gridsettings"));
            // Form keeps its Load handlers in Component.Events under this static key.
            var key = typeof(Form).GetField("LoadEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var events = (EventHandlerList)typeof(Component).GetProperty("Events", Any).GetValue(m_main);
            // Removing them before Show means showing the window skips its load-time work.
            events.RemoveHandler(key, events[key]);
            m_main.Show();
            // Cleared per test so an earlier test's failure is not reported again.
            m_failed = null;
        }

        [TearDown]
        public void Close()
        {
            m_main.Dispose();
            DialogService.Impl = m_saved;
            // Deletes recursively because the tests leave imported, exported and settings files in
            // the folder.
            Directory.Delete(m_folder, true);
        }

        // Works the first visible form of that type as it comes up, in its own modal loop; message boxes
        // shown meanwhile (the generator's, or Mono's file dialog telling that its last folder is gone) are closed.
        void WhenUp(string type, Action<Form> act)
        {
            // Polls every 100 ms. A WinForms timer ticks on the UI thread, including inside nested
            // modal loops, so it can reach a form shown with ShowDialog.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Matches by type name because the form types are not referenced directly here.
                // Hidden instances are ignored.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && x.Visible);
                if (f == null) return;
                // Stopped before acting so the action runs once. Its own modal loops would
                // otherwise re-enter this tick.
                timer.Stop();
                // A second timer closes any message box that pops up while the action runs. It is
                // disposed when the action ends.
                var closer = new System.Windows.Forms.Timer { Interval = 100 };
                closer.Tick += (s2, e2) => Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(x => x.GetType().Name == "MessageBoxForm" && x.Visible)?.Close();
                closer.Start();
                // On failure, the first exception is kept and the form is cancelled so its modal
                // loop ends and the blocked click can return.
                try { act(f); }
                catch (Exception ex) { m_failed = m_failed ?? ex; if (f.Visible) f.DialogResult = DialogResult.Cancel; }
                finally { closer.Dispose(); }
            };
            // Must start before the call that opens the form, since that call does not return
            // until the form closes.
            timer.Start();
        }

        // The next file dialog picks this file (filter 1-based, 0 keeps it), from the temp folder: the
        // folder it ends in is the one Mono's next file dialog opens in, so it must outlive this test's folder.
        void PickFile(string file, int filter = 0) => WhenUp("DialogForm", d =>
        {
            // Mono's dialog window holds the FileDialog that opened it in its owner field.
            var dlg = (FileDialog)d.GetType().GetField("owner", Any).GetValue(d);
            // Example: filter 2 selects combo index 1. Filter 0 leaves the dialog's default.
            if (filter > 0) ((ComboBox)typeof(FileDialog).GetField("fileTypeComboBox", Any).GetValue(dlg)).SelectedIndex = filter - 1;
            var view = typeof(FileDialog).GetField("mwfFileView", Any).GetValue(dlg);
            view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetTempPath() });
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = file;
            ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
            // Closes the dialog window if it is still open after Open/Save.
            if (d.Visible) d.Close();
        });

        /// <summary>
        /// Looks up the field on the runtime type, so it also works for fields declared on the
        /// form's own class.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        /// <summary>
        /// Clicks a button or a tool strip item found by field name. Any other control type fails
        /// the cast.
        /// </summary>
        void Click(Form f, string item)
        {
            var c = f.GetType().GetField(item, Any).GetValue(f);
            if (c is Button b) b.PerformClick(); else ((ToolStripItem)c).PerformClick();
        }

        // Model > New Model with the generator worked by `work`; the generator's projection is UTM zone 17.
        void NewModel(Action<Form> work)
        {
            // Armed before the menu click, because the click blocks while the generator is open.
            WhenUp("frm_GridGeneration", g =>
            {
                Field<TextBox>(g, "txtZone").Text = "17";
                work(g);
            });
            ((ToolStripItem)typeof(frmMain).GetField("mnuModelNew", Any).GetValue(m_main)).PerformClick();
            // Fails the test with nothing caught if an action threw inside a modal loop.
            Assert.That(m_failed, Is.Null);
        }

        [Test]
        public void AModelsDxdyAndLxlyImportAsTheNewModelsGrid()
        {
            // Imports the model's own grid files back as a new model.
            NewModel(g =>
            {
                Field<RadioButton>(g, "rdbImportGrid").Checked = true;
                // Armed inside the generator's action, before btnImportGrids opens the import
                // dialog.
                WhenUp("frm_GridImport", fi =>
                {
                    Field<ComboBox>(fi, "cmbGrid").SelectedItem = "DXDY/LXLY";
                    // Armed before btnBrowse1, whose file dialog it answers.
                    PickFile(Path.Combine(m_folder, "dxdy.inp"));
                    Click(fi, "btnBrowse1");
                    Click(fi, "btnOk");
                });
                Click(g, "btnImportGrids");
                Click(g, "btnOK");
            });

            var grid = m_main.ActiveModel.Grid;
            // The 5 x 3 model comes back with two extra rows and columns on each side: 5 + 4 = 9,
            // 3 + 4 = 7, and 15 = 5 x 3 active cells.
            Assert.That((grid.IC, grid.JC, grid.LC), Is.EqualTo((9, 7, 15)));
            var cells = grid.Cells.Where(c => c != null).ToList();
            Assert.That(cells.Select(c => (c.DX, c.DY)).Distinct(), Is.EqualTo(new[] { (100f, 100f) }));
            // Cell (3, 3) is the first active cell, so its centre is 1000 + 100 / 2 = 1050 and
            // 2000 + 50 = 2050.
            var first = grid.Cell(3, 3);
            Assert.That(first.Xc, Is.EqualTo(1050).Within(1e-6));
            Assert.That(first.Yc, Is.EqualTo(2050).Within(1e-6));
            // Each cell keeps its own bottom from dxdy.inp.
            Assert.That(grid.Cell(7, 5).BELV, Is.EqualTo(-7f));
        }

        [Test]
        public void OverlaysAndPolygonsExportToLdbFilesThatLoadBack()
        {
            string bound = Path.Combine(m_folder, "bound.ldb"), road = Path.Combine(m_folder, "road.ldb"), shore = Path.Combine(m_folder, "shore.ldb");
            // Each file holds a name line, a point-count line and then its points. The bound is a
            // closed square.
            File.WriteAllLines(bound, new[] { "bound", "5 2", "-10 -10", "1010 -10", "1010 1010", "-10 1010", "-10 -10" });
            File.WriteAllLines(road, new[] { "road", "2 2", "100 100", "900 900" });
            File.WriteAllLines(shore, new[] { "shore", "3 2", "-200 300", "1500 300", "1500 1600" });
            string overlays = Path.Combine(m_folder, "overlays.ldb"), selected = Path.Combine(m_folder, "selected.ldb"), polygons = Path.Combine(m_folder, "polygons.ldb");
            NewModel(g =>
            {
                Field<RadioButton>(g, "rdbUniform").Checked = true;
                PickFile(bound);
                // The bound is loaded as a polygon; the road and shore are added as map overlays.
                Click(g, "PolygonLoadFromFilesToolStripMenuItem");
                PickFile(road);
                Click(g, "MapAddFilesToolStripMenuItem");
                PickFile(shore);
                Click(g, "MapAddFilesToolStripMenuItem");
                // Each entry gives a menu item, the file it writes and the 1-based filter chosen
                // in the save dialog.
                foreach (var (item, file, filter) in new[] { ("MapExportAllToolStripMenuItem", overlays, 1), ("PolygonExportSelectedToolStripMenuItem", selected, 2), ("PolygonExportAllToolStripMenuItem", polygons, 1) })
                {
                    // The first polygon is reselected before every export so Export Selected
                    // always has one to write.
                    Field<ListBox>(g, "lstPolygons").SelectedIndex = 0;
                    PickFile(file, filter);
                    Click(g, item);
                }
                // Cancel closes the generator. The exported files stay in the folder for the
                // checks below.
                Click(g, "btnCancel");
            });

            // Reads a file back as an overlay layer and renders its coordinate system name and
            // each polyline's points.
            string Lines(string file)
            {
                var layer = new OverlayLayer();
                layer.ReadFromFile(file);
                return layer.CoordSys?.Name + ": " + string.Join(" | ", layer.Objects.Cast<Polyline3D>().Select(p => string.Join(" ", Enumerable.Range(0, p.PointCount).Select(i => $"{p[i].X},{p[i].Y}"))));
            }
            Assert.That(Lines(overlays), Is.EqualTo("WGS 84 / UTM zone 17N: 100,100 900,900 | -200,300 1500,300 1500,1600"));
            Assert.That(Lines(selected), Is.EqualTo("WGS 84 / UTM zone 17N: -10,-10 1010,-10 1010,1010 -10,1010 -10,-10"));
            // With a single polygon, exporting all of them gives the same file as exporting the
            // selection.
            Assert.That(Lines(polygons), Is.EqualTo(Lines(selected)));
        }

        [Test]
        public void AfterSaveParametersEveryOptionIsChosenAndGenerated()
        {
            NewModel(g =>
            {
                Field<RadioButton>(g, "rdbPolar").Checked = true;
                foreach (var (box, text) in new[] { ("txtPX0", "5000"), ("txtPY0", "5000"), ("txtPSA", "0"), ("txtPEA", "90"), ("txtPDA", "15"), ("txtPMinR", "100"), ("txtPMaxR", "500"), ("txtPAR", "1"),
                                                    ("txtUX1", "0"), ("txtUY1", "0"), ("txtUX2", "1000"), ("txtUY2", "500"), ("txtUDX", "100"), ("txtUDY", "100"), ("txtURA", "0") })
                    Field<TextBox>(g, box).Text = text;
                // Generates the polar grid before its parameters are saved.
                Click(g, "btnGenerate");
                // Armed before btnSaveParam, which opens the save dialog.
                PickFile(Path.Combine(m_folder, "p.gridsettings"));
                Click(g, "btnSaveParam");
                Field<RadioButton>(g, "rdbUniform").Checked = true;
                Click(g, "btnGenerate");
                Field<RadioButton>(g, "rdbExpanding").Checked = true;
                Click(g, "btnGenerate");
                // After switching methods, the expanding grid still generates nodes.
                Assert.That(Field<RegularGrid>(g, "m_grid").X, Is.Not.Null);
                Field<RadioButton>(g, "rdbUniform").Checked = true;
                // The uniform grid is taken: 1000 / 100 = 10 by 500 / 100 = 5 cells, plus the four
                // extra rows and columns, gives 14 x 9 and 50 cells.
                Click(g, "btnOK");
            });

            var grid = m_main.ActiveModel.Grid;
            Assert.That((grid.IC, grid.JC, grid.LC), Is.EqualTo((14, 9, 50)));
        }

        [Test]
        public void ExpandingGridGrowthFactorIsTheRootAboveOneAndTheGridGenerates()
        {
            NewModel(g =>
            {
                // 400 m left and 600 m right of the focal point, a first cell of 50 m and 10 cells: by hand s = 1.344.
                Field<RadioButton>(g, "rdbExpanding").Checked = true;
                foreach (var (box, text) in new[] { ("txtEX1", "1000"), ("txtEY1", "2000"), ("txtEX2", "2000"), ("txtEY2", "2600"), ("txtEX0", "1400"), ("txtEY0", "2300"),
                                                    ("txtEMinDX", "50"), ("txtEMaxDX", "200"), ("txtEMinDY", "100"), ("txtEMaxDY", "100"), ("txtERA", "0"), ("txtENX", "10"), ("txtENY", "6") })
                    Field<TextBox>(g, box).Text = text;
                // Fills the growth factor box from the extents, focal point, cell sizes and cell
                // count above.
                Click(g, "btnCalEFactor");
                Assert.That(Field<TextBox>(g, "txtEXG").Text, Is.EqualTo("1.344"));
                // Steps 50, 67.2, 90.3, 121.4, 163.1 to the left; then 200 (the maximum) to the right.
                Click(g, "btnGenerate");
                var grid = Field<RegularGrid>(g, "m_grid");
                Assert.That(grid.NX, Is.EqualTo(11));
                // The first node lies 492.045 m left of 1400, the sum of the five left steps, so
                // it falls outside the 1000 m edge.
                Assert.That(grid.X[0, 0], Is.EqualTo(907.955).Within(1e-3));
                Assert.That(grid.X[11, 0], Is.EqualTo(2092.045).Within(1e-3));
                Click(g, "btnCancel");
            });
        }
    }
}
