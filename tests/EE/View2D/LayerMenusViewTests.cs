/*
 * Each test runs against a fresh 2DH view that SetUp builds. The view is opened on ViewTestModel
 * in a unique temp folder, shown under a plain owner form, with a dialog service that answers
 * every message box Yes. Menu entries are reached through a layer's Menu, the view's context menu
 * m_menu, or the key handler invoked by reflection. WhenUp is always armed before the click that
 * opens a modal dialog. Dialogs whose settings sit in a Part | Setting | Value grid are filled
 * through SetRow and accepted with their AcceptButton. TearDown disposes everything in reverse
 * order of creation, restores the saved dialog service and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View (ViewTestModel: 5 x 3 cells of 100 m, x 1000..1500, y 2000..2300) with the
    /// layer settings editor the program registers: Go To Cell by L, the mask layer's block
    /// editor, Bottom Elevation's Combine with and a photo placed from the map menu.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class LayerMenusViewTests
    {
        /// <summary>
        /// Every message box is answered Yes, so no box can block the test thread with a modal loop
        /// that nothing answers.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly List<System.Windows.Forms.Timer> m_timers = new List<System.Windows.Forms.Timer>();
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-menus-" + Guid.NewGuid().ToString("N"));
            // DialogService.Impl is program-wide, so the previous implementation is saved here and
            // restored in Close for other fixtures.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            // The settings editor is registered before the model and view are opened.
            LayerSettingsEditor.Register(new WinFormsLayerSettingsEditor());
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            // Pumps the messages that Show queues, so the view is loaded before tests look up its
            // layers.
            Application.DoEvents();
        }

        [TearDown]
        public void Close()
        {
            // Timers are disposed first, then the view before its owner form and the main window,
            // the reverse of SetUp.
            m_timers.ForEach(t => t.Dispose());
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return (T)fi.GetValue(o);
            }
            return default;
        }

        // Works the first visible form that matches as it comes up, in its own modal loop.
        void WhenUp(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                // Unlike a Modal-only match, this accepts any visible form, including the file
                // dialog's window, which the photo test matches by type name.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && match(x));
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        /// <summary>
        /// Only top-level items are searched, and the text must match exactly. First throws if no
        /// item has that text.
        /// </summary>
        static void Click(ContextMenuStrip menu, string text) =>
            menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == text).PerformClick();

        // A setting of the field editor's grid (Part | Setting | Value) typed in.
        static void SetRow(Form f, string setting, string value) =>
            Field<DataGridView>(f, "dgvFields").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[1].Value == setting).Cells[2].Value = value;

        // Save Selection with cell 3 selected; then, with cell 7 selected instead, Load Selection and
        // Invert Selection: the cells drawn as selected are the ones the inverted selection holds.
        [Test]
        public void ALoadedSelectionInvertsWithTheCellsItHolds()
        {
            var model = (Model)m_main.ActiveModel;
            var selection = m_view.Selection;
            selection.Model = model;
            // Indexes 2 and 6 are the cells the test calls 3 and 7.
            Cell saved = model.Grid.Cells[2], other = model.Grid.Cells[6];
            selection.Add(saved);
            // Both the selection's list and the cell's IsSelected flag are set, since the
            // assertion compares the two.
            saved.IsSelected = true;
            string file = Path.Combine(m_folder, "one.sel");
            selection.SaveSelection(file);
            m_view.ClearSelection();
            selection.Add(other);
            other.IsSelected = true;

            // The file is loaded while cell 7 is still selected, then the selection is inverted.
            // Cell 3, which the file holds, must end up unselected, and every cell flagged as
            // selected must be in the selection.
            selection.LoadSelection(file);
            m_view.InvertSelection();

            Assert.That(model.Grid.Cells.Where(c => c.IsSelected), Is.EquivalentTo(selection.Objects.Cast<Cell>()));
            Assert.That(saved.IsSelected, Is.False);
        }

        [Test]
        public void GoToCellByLSelectsThatCell()
        {
            WhenUp(f => f is frmGotoCell, f =>
            {
                Field<TextBox>(f, "txtL").Text = "7";
                Field<Button>(f, "btnOK").PerformClick();
            });
            // Ctrl+V is delivered straight to the GL control's KeyDown handler, with that control
            // as sender. This opens Go To Cell, which WhenUp fills with L = 7.
            typeof(frmView2D).GetMethod("glControl1_KeyDown", Any).Invoke(m_view, new object[] { Field<Control>(m_view, "glControl1"), new KeyEventArgs(Keys.Control | Keys.V) });

            // m_selection must hold exactly one object, the cell whose ID is the L typed in.
            var cell = (Cell)Field<EE_Selection>(m_view, "m_selection").Objects.Single();
            Assert.That(cell.ID, Is.EqualTo(7));
        }

        [Test]
        public void MaskBlockValuesAreEditedIntoTheModel()
        {
            // A cell with a sill on its U face, as the mask file gives it.
            Cell cell = m_main.ActiveModel.Grid.Cell(7);
            // A U-face sill is set first, so the test also checks that the dialog keeps values it
            // was not asked to change while it writes BLDRAFTV.
            cell.BLSILLU = 0.5f;
            var mask = m_view.LayerManager.Layers.OfType<MaskLayer>().Single();
            WhenUp(f => f is frmLayerBlock, f =>
            {
                SetRow(f, "BLDRAFTV", "1.25");
                ((Button)f.AcceptButton).PerformClick();
            });
            Click(mask.Menu, "Edit Cell Blocking Masks...");

            Assert.That(new[] { cell.BLSILLU, cell.BLDRAFTV }, Is.EqualTo(new[] { 0.5f, 1.25f }));
        }

        [Test]
        public void BedCoresColouredByD50SpanTheCoresD50()
        {
            var bed = new EE_BedCoreViewLayer(null, m_view.LayerManager.Count + 1);
            bed.Objects.Add(new BedCore(1) { X = 1150, Y = 2150, D50 = 100 });
            bed.Objects.Add(new BedCore(2) { X = 1350, Y = 2250, D50 = 400 });
            m_view.AddLayer(bed);
            WhenUp(f => f is frmSedBedCoreOpt, f =>
            {
                SetRow(f, "UseColorRamp", "True");
                ((Button)f.AcceptButton).PerformClick();
            });
            Click(bed.Menu, "Properties ...");

            // With the colour ramp on, the range is taken from the cores' D50 values, 100 and 400.
            Assert.That(new[] { bed.Dmin, bed.Dmax }, Is.EqualTo(new[] { 100f, 400f }));
            // SyncNative builds the marks for the viewer. The core at D50 100 and the core at D50
            // 400 must get different colours.
            bed.SyncNative(Field<EVRALIX.Common.OpenGL.Viewer>(m_view, "m_viewer"));
            var colours = ((EVRALIX.Visualization.Layers.ShapeSetLayer.Marks)bed.ShapeLayer.Shapes.Single()).VertexColors;
            Assert.That(colours[0], Is.Not.EqualTo(colours[1]));
        }

        [Test]
        public void ANewBedCoreInAFileOfTwoCountLinesTakesItsOwnLabel()
        {
            // The reader numbers each count line's cores from 1: P1, P2, Q1, Q2 get IDs 1, 2, 1, 2.
            string dat = Path.Combine(m_folder, "cores.dat");
            // The reader takes a title, a kind, then for each group a name and count followed by
            // that many lines of x, y, two values and a name, and finally END.
            File.WriteAllText(dat, "Cores\nDiscrete\nNorth 2\n1150 2150 0 0 P1\n1250 2150 0 0 P2\nSouth 2\n1150 2250 0 0 Q1\n1250 2250 0 0 Q2\nEND\n");
            var bed = BedSediment.ReadSedimentBedCores(null, dat);
            m_view.AddLayer(bed);
            Field<ViewLayerPanel>(m_view, "layerControl1").SelectedLayer = bed;

            // The right-click at (1450, 2250) builds m_menu and fixes where the new core goes. The
            // menu is closed so the test clicks its item directly.
            m_view.HandleContextMenu(new Point3D(1450, 2250, 0), Point.Empty);
            var menu = Field<ContextMenuStrip>(m_view, "m_menu");
            menu.Close();
            WhenUp(f => f is frmSedBedCores, f =>
            {
                SetRow(f, "Name", "New");
                ((Button)f.AcceptButton).PerformClick();
            });
            Click(menu, "Create New Bed Core");

            // Because IDs repeat across groups, the new core must show the Name typed in, appended
            // after the four read cores at the clicked point.
            Assert.That(bed.Labels.Labels.Select(l => $"{l.Text} ({l.Position.X},{l.Position.Y})"),
                Is.EqualTo(new[] { "P1 (1150,2150)", "P2 (1250,2150)", "Q1 (1150,2250)", "Q2 (1250,2250)", "New (1450,2250)" }));
        }

        [Test]
        public void CombineWithAddsTheCombinedLayer()
        {
            var bed = m_view.LayerManager.Layers.OfType<EE_Surface>().Single();
            WhenUp(f => f is frmCompositeLayer, f =>
            {
                // The combo index is taken from the ComposeType value, so this relies on the items
                // being listed in enum order.
                Field<ComboBox>(f, "cbxKind").SelectedIndex = (int)ComposeType.Addition;
                ((Button)f.AcceptButton).PerformClick();
            });
            Click(bed.Menu, "Combine with ...");

            // The bed with itself (the only surface layer): twice the bed of each cell, -5 m in the
            // first column falling 0.5 m a column.
            var combined = m_view.LayerManager.Layers.OfType<CompositeLayer>().Single();
            // The first five cells are columns 1 to 5 of one row: a bed of -5, -5.5, -6, -6.5, -7
            // doubled gives -10 to -14.
            Assert.That(combined.Data.Take(5), Is.EqualTo(new[] { -10f, -11f, -12f, -13f, -14f }).Within(1e-4));
        }

        [Test]
        public void APhotoIsPlacedFromTheMapMenuAndKeepsItsDescription()
        {
            string png = Path.Combine(m_folder, "pier.png");
            using (var bmp = new Bitmap(4, 3)) bmp.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            // AddPhotoLayer is the handler the map menu runs; it is invoked by reflection since it
            // is not public.
            typeof(frmView2D).GetMethod("AddPhotoLayer", Any).Invoke(m_view, null);
            var layer = m_view.LayerManager.Layers.OfType<PhotoLayer>().Single();
            Field<ViewLayerPanel>(m_view, "layerControl1").SelectedLayer = layer;

            m_view.HandleContextMenu(new Point3D(1250, 2150, 0), Point.Empty);
            var menu = Field<ContextMenuStrip>(m_view, "m_menu");
            menu.Close();
            // The file dialog's window type is matched by name, and its FileDialog is read from
            // its owner field.
            WhenUp(f => f.GetType().Name == "DialogForm", f =>
            {
                var dlg = Field<FileDialog>(f, "owner");
                // Mono's file view makes its thumbnails on a thread that Invokes back: let it finish
                // before Open, which joins it.
                for (var end = DateTime.Now.AddSeconds(2); DateTime.Now < end; Thread.Sleep(20)) Application.DoEvents();
                // The full path is typed into the file name box, so the folder shown in the dialog
                // does not matter.
                Field<ComboBox>(dlg, "fileNameComboBox").Text = png;
                Field<Button>(dlg, "openSaveButton").PerformClick();
            });
            Click(menu, "Add Photos ...");
            var photo = layer.Objects.Cast<PhotoImage>().Single();
            // The photo is placed at the point where the context menu was opened, (1250, 2150).
            Assert.That(new[] { photo.Longitude, photo.Latitude }, Is.EqualTo(new double?[] { 1250, 2150 }));

            WhenUp(f => f is EVRALIX.Common.ViewLayers.Settings.frmPhotoOptions, f =>
            {
                // The photo is selected in the list first, so the description typed in applies to
                // it.
                Field<ListBox>(f, "lstPhoto").SelectedIndex = 0;
                Field<TextBox>(f, "txtDesc").Text = "Pier";
                Field<Button>(f, "btnOK").PerformClick();
            });
            layer.ChangePropertiesClick(null, EventArgs.Empty);
            Assert.That(photo.Desc, Is.EqualTo("Pier"));
        }
    }
}
