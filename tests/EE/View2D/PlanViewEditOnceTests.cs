/*
 * Drives a 2DH view, opened on a plain owner form over the test model in a fresh temporary folder,
 * through its own entry points and checks the model, layers and files it leaves. Private controls
 * are reached by reflection, clicks are sent straight to the GL control's protected mouse
 * handlers, and WhenUp arms a timer that works a modal dialog from inside that dialog's message
 * loop. WhenUp must therefore be armed before the call that opens the dialog, because that call
 * does not return until the dialog closes. Labels are checked by drawing a layer into LabelViewer,
 * and saved data by writing ASCII files and loading them into a new Model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;
using ProjNet.CoordinateSystems.Transformations;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Edits in the 2DH view of the 5 x 3 model of 100 m cells (cell (I,J) centred at x 1050 + 100 (I-3),
    /// y 2050 + 100 (J-3), bed -5 - 0.5 (I-3)): Delete Point / Delete Polyline on one press, Delete and
    /// Fill Missing on the bed, scatter labels and names, the block editor of the map menu, the Selected Cells panel.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewEditOnceTests
    {
        /// <summary>
        /// Answers every confirmation with Yes, so a prompt raised during an edit cannot stop the
        /// test in a message box.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>A viewer that keeps the text of each label written to it.</summary>
        class LabelViewer : Viewer
        {
            public readonly List<string> Texts = new List<string>();
            /// <summary>
            /// A list, not a set, so a point labelled twice shows up as an extra entry and fails
            /// the EquivalentTo checks.
            /// </summary>
            public override void WriteLabel(TextLabel label, ICoordinateTransformation trans, bool isView3D = false) => Texts.Add(label.Text);
        }

        /// <summary>
        /// Includes NonPublic so reflection reaches private fields and the protected OnMouseDown
        /// and OnMouseUp.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;
        /// <summary>
        /// Holds only the timer of the latest WhenUp; it stays null in tests that open no dialog,
        /// hence the ?. in Close.
        /// </summary>
        Timer m_timer;

        [SetUp]
        public void OpenPlanView()
        {
            // A new Guid per test keeps each run's saved files apart; Close deletes the folder
            // with its contents.
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-once-" + Guid.NewGuid().ToString("N"));
            // The global dialog service is swapped for Yes here and put back in Close, so later
            // tests see the original.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            // Lets the shown view handle its pending messages before a test starts working it.
            Application.DoEvents();
        }

        [TearDown]
        public void Close()
        {
            m_timer?.Dispose();
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Type.GetField returns no private fields of base classes, so only fields declared on
        /// frmView2D itself are found; an unknown name fails with a NullReferenceException at
        /// GetValue.
        /// </summary>
        object Field(string name) => typeof(frmView2D).GetField(name, Any).GetValue(m_view);
        Cell Cell(int i, int j) => m_main.ActiveModel.Grid.Cell(i, j);

        /// <summary>Runs act on the first visible form of type T once it is up (a modal dialog).</summary>
        void WhenUp<T>(Action<T> act) where T : Form
        {
            // A WinForms timer ticks on the UI thread, so it still fires while a modal dialog runs
            // its own loop; it polls every 100 ms.
            m_timer = new Timer { Interval = 100 };
            m_timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // Stopped before act runs, so a click that takes a while cannot be repeated by the
                // next tick.
                m_timer.Stop();
                act(f);
            };
            m_timer.Start();
        }

        /// <summary>A left press and release on the GL control at world (x, y), as the mouse gives them.</summary>
        void Click(double x, double y)
        {
            var gl = (Control)Field("glControl1");
            // World to pixel through the view's viewer; the cast to int truncates the pixel
            // position.
            var p = ((Viewer)Field("m_viewer")).WorldToScreen(new Point3D(x, y, 0), null);
            var e = new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0);
            // Calling the protected handlers raises the control's mouse events as a real press
            // would, without moving the cursor.
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(gl, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(gl, new object[] { e });
        }

        /// <summary>An editable overlay of two lines: (1050,2050)-(1250,2150)-(1450,2250) and (1250,2150)-(1450,2050).</summary>
        List<Polyline3D> TwoLines()
        {
            var overlay = new OverlayLayer { Name = "lines", IsEditable = true };
            var a = new Polyline3D(PolylineType.Polyline);
            a.Add(new Point3D(1050, 2050, 0)); a.Add(new Point3D(1250, 2150, 0)); a.Add(new Point3D(1450, 2250, 0));
            var b = new Polyline3D(PolylineType.Polyline);
            // Line b starts on a's middle vertex, so (1250, 2150) is shared by both lines, the
            // case the delete tests press on.
            b.Add(new Point3D(1250, 2150, 0)); b.Add(new Point3D(1450, 2050, 0));
            overlay.Add(a);
            overlay.Add(b);
            overlay.SetCoordSys(null);
            m_view.AddLayer(overlay);
            // The lines are read back from the overlay, so the test counts the objects the view
            // edits.
            return overlay.Objects.OfType<Polyline3D>().ToList();
        }

        [Test]
        public void OneClickOfDeletePointOnASharedVertexDeletesOnePoint()
        {
            var lines = TwoLines();
            m_view.ChangeMouseModeState(MouseMode.DeletePoint);

            Click(1250, 2150);

            Assert.That(lines.Sum(l => l.PointCount), Is.EqualTo(4));
        }

        [Test]
        public void OneClickOfDeletePolylineWhereTwoLinesMeetDeletesOneLine()
        {
            TwoLines();
            m_view.ChangeMouseModeState(MouseMode.DeletePolyline);

            Click(1250, 2150);

            // Of the two lines meeting at the press, one must remain.
            Assert.That(m_view.LayerManager.Layers.OfType<OverlayLayer>().Single().Objects.OfType<Polyline3D>().Count(), Is.EqualTo(1));
        }

        [Test]
        public void ABedDeletedThenFilledKeepsTheWaterLevelInTheModelAndInDxdy()
        {
            EE_Surface bed = m_view.LayerManager.Layers.OfType<EE_Surface>().Single(l => l.Parameter.ID == Parameters.Bottom_Elevation);
            bed.IsEditable = true;
            // Cell (5, 4) lies at x 1250, y 2150 with bed -6; the fill must keep BELV + Depth at
            // the water level.
            Cell cell = Cell(5, 4);
            cell.Depth = 2;
            m_view.Selection.Add(cell);

            m_view.DeleteSelectedValues();
            // Armed before FillMissingValues, which opens frmFillBlanks modally and blocks until
            // OK is pressed.
            WhenUp<frmFillBlanks>(f => ((Button)typeof(frmFillBlanks).GetField("btnOK", Any).GetValue(f)).PerformClick());
            m_view.FillMissingValues();

            // The water level was -6 + 2 = -4; the bed is filled from its neighbours.
            Assert.That(float.IsNaN(cell.BELV), Is.False);
            Assert.That(cell.BELV + cell.Depth, Is.EqualTo(-4f).Within(1e-4));
            // Saving and loading into a new Model checks that the filled depth reaches the files,
            // not only the cell in memory.
            m_main.ActiveModel.SaveASCII(m_folder, null, null);
            var reopened = new Model(DateTime.Today) { WorkPath = m_folder };
            reopened.SetEFDC_Type();
            reopened.LoadASCII(m_folder, null, null, true);
            Assert.That(reopened.Grid.Cell(5, 4).Depth, Is.EqualTo(cell.Depth).Within(1e-3));
        }

        [Test]
        public void AWaterDensityDeletedThenFilledLeavesTheRoughness()
        {
            Model model = m_main.ActiveModel;
            // Water density bound at the first WaterDepth output time, ordered after the existing
            // layers.
            var density = (EE_Surface)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.RHOW },
                new TimeRef(model.GetTimes(Parameters.WaterDepth, false)[0], 0), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(density);
            density.IsEditable = true;
            Cell cell = Cell(5, 4);
            // Kept to compare exactly, since the fill of another parameter must leave roughness as
            // it was.
            float rough = cell.Rough;
            m_view.Selection.Add(cell);

            m_view.DeleteSelectedValues();
            WhenUp<frmFillBlanks>(f => ((Button)typeof(frmFillBlanks).GetField("btnOK", Any).GetValue(f)).PerformClick());
            m_view.FillMissingValues();

            // The density is filled from its neighbours; the cell's bottom roughness is not touched.
            Assert.That(float.IsNaN(density[cell.ID - 1]), Is.False);
            Assert.That(cell.Rough, Is.EqualTo(rough));
        }

        [Test]
        public void EachScatterPointIsLabelledOnceWithItsCurrentValue()
        {
            string xyz = Path.Combine(m_folder, "pts.xyz");
            // Two points with values 1.5 and 2.5, one value per line after x and y.
            File.WriteAllText(xyz, "1100 2100 1.5\n1300 2200 2.5\n");
            var scatter = new ScatterLayer(null, m_view.LayerManager.Count + 1);
            scatter.LoadFromFile(xyz);
            scatter.SetCoordSys(null);
            scatter.IsLabeled = true;
            // Edit Data Point: Z 1.5 -> 11.
            scatter.Objects.OfType<Point3D>().First().Z = 11;
            // Redrawn after the Z edit, so the label is expected to read 11, not the loaded 1.5.
            scatter.ReDraw();
            var viewer = new LabelViewer();

            ((SafeGLControl)Field("glControl1")).MakeCurrent();
            // Drawn straight into the recording viewer, not the view, with the view's GL context
            // made current first.
            scatter.Draw(viewer);

            Assert.That(viewer.Texts, Is.EquivalentTo(new[] { "11", "2.5" }));
        }

        [Test]
        public void ScatterPointNamesAreDrawnBesideTheirValues()
        {
            string xyz = Path.Combine(m_folder, "named.xyz");
            // A fourth column gives each point a name.
            File.WriteAllText(xyz, "1100 2100 1.5 Alpha\n1200 2100 2.5 Beta\n1300 2100 3.5 Gamma\n");
            var scatter = new ScatterLayer(null, m_view.LayerManager.Count + 1);
            scatter.LoadFromFile(xyz);
            scatter.SetCoordSys(null);
            scatter.IsLabeled = true;
            var viewer = new LabelViewer();

            ((SafeGLControl)Field("glControl1")).MakeCurrent();
            scatter.Draw(viewer);

            // Three points, each labelled with its name and its value: six texts.
            Assert.That(viewer.Texts, Is.EquivalentTo(new[] { "Alpha", "1.5", "Beta", "2.5", "Gamma", "3.5" }));
        }

        [Test]
        public void ADeletedScatterPointLeavesNoNameBehind()
        {
            string xyz = Path.Combine(m_folder, "named.xyz");
            File.WriteAllText(xyz, "1100 2100 1.5 Alpha\n1200 2100 2.5 Beta\n1300 2100 3.5 Gamma\n");
            var scatter = new ScatterLayer(null, m_view.LayerManager.Count + 1);
            scatter.LoadFromFile(xyz);
            scatter.SetCoordSys(null);
            scatter.IsLabeled = true;
            // Editable, added to the view and selected in the layer panel before Beta (Z 2.5) is
            // selected and the scatter menu is built at its place.
            scatter.IsEditable = true;
            m_view.AddLayer(scatter);
            ((ViewLayerPanel)Field("layerControl1")).SelectedLayer = scatter;
            m_view.Selection.Add(scatter.Objects.OfType<Point3D>().Single(p => p.Z == 2.5));
            m_view.ScatterLayerContextMenu(scatter, new Point3D(1200, 2100, 0));

            ((ContextMenuStrip)Field("m_menu")).Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Delete Data Point").PerformClick();
            var viewer = new LabelViewer();
            ((SafeGLControl)Field("glControl1")).MakeCurrent();
            scatter.Draw(viewer);

            // Beta's name goes with its value; the other two points keep both.
            Assert.That(viewer.Texts, Is.EquivalentTo(new[] { "Alpha", "1.5", "Gamma", "3.5" }));
        }

        [Test]
        public void LayerBlocksEditedFromTheMapMenuAreSavedAndComeBack()
        {
            // (1150, 2150) is the centre of cell (4, 4): 1050 + 100 (4 - 3) and 2050 + 100 (4 -
            // 3).
            MaskLayer masks = m_view.LayerManager.Layers.OfType<MaskLayer>().Single();
            masks.IsVisible = true;
            masks.IsEditable = true;
            ((ViewLayerPanel)Field("layerControl1")).SelectedLayer = masks;
            m_view.MaskContextMenu(masks, new Point3D(1150, 2150, 0));
            var item = ((ContextMenuStrip)Field("m_menu")).Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Edit Cell Blocking Masks");
            WhenUp<frmLayerBlock>(f =>
            {
                // dgvFields is declared on frmFieldEditor, so it is looked up there; column 1
                // holds the name and column 2 the value, typed as text.
                var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", Any).GetValue(f);
                grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "BLSILLU").Cells[2].Value = "0.5";
                f.AcceptButton.PerformClick();
            });

            // Opens frmLayerBlock modally; the WhenUp armed above sets BLSILLU and accepts.
            item.PerformClick();

            Assert.That(Cell(4, 4).BLSILLU, Is.EqualTo(0.5f));
            m_main.ActiveModel.SaveASCII(m_folder, null, null);
            // The mask edits are expected to be written to layermask.inp on save.
            Assert.That(File.Exists(Path.Combine(m_folder, "layermask.inp")), Is.True);
            var reopened = new Model(DateTime.Today) { WorkPath = m_folder };
            reopened.SetEFDC_Type();
            reopened.LoadASCII(m_folder, null, null, true);
            Assert.That(reopened.Grid.Cell(4, 4).BLSILLU, Is.EqualTo(0.5f));
        }

        [Test]
        public void TheSelectedCellsPanelFollowsInvertAndAppliesAnEditedRow()
        {
            // Cells with Col 6 or 7, two columns of three: 6 of the 15 cells.
            foreach (Cell c in m_main.ActiveModel.Grid.Cells.Where(c => c != null && c.Col >= 6)) m_view.Selection.Add(c);
            m_view.ShowSelectedCells(true);
            var panel = (EVRALIX.Controls.SelectedCells)Field("objSelecteCells");
            var grid = panel.DataGridView;

            ((ToolStripItem)Field("btn2DHInvertSelection")).PerformClick();
            Application.DoEvents();
            // Inversion leaves 15 - 6 = 9 cells; the grid's new-row placeholder is not counted.
            Assert.That(grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow), Is.EqualTo(9));

            // The first row, (3,3), typed to I 7.
            grid.Rows[0].Cells["ColI"].Value = 7;
            Assert.That(grid.Rows[0].Cells["ColL"].Value, Is.EqualTo(Cell(7, 3).ID + 1));
            ((Button)typeof(EVRALIX.Controls.SelectedCells).GetField("btnUpdate", Any).GetValue(panel)).PerformClick();

            // On Update the edited row moves the selection from (3, 3) to (7, 3).
            Assert.That(m_view.Selection.AsGridCells(), Does.Contain(Cell(7, 3)).And.Not.Contain(Cell(3, 3)));
        }

        [Test]
        public void AnUncheckedRowOfTheSelectedCellsPanelIsLeftOutOnApply()
        {
            foreach (Cell c in m_main.ActiveModel.Grid.Cells.Where(c => c != null && c.Col >= 6)) m_view.Selection.Add(c);
            m_view.ShowSelectedCells(true);
            var panel = (EVRALIX.Controls.SelectedCells)Field("objSelecteCells");
            var grid = panel.DataGridView;
            ((ToolStripItem)Field("btn2DHInvertSelection")).PerformClick();
            Application.DoEvents();

            // The first row, (3,3), unticked in the Use column.
            grid.Rows[0].Cells["colUse"].Value = false;
            ((Button)typeof(EVRALIX.Controls.SelectedCells).GetField("btnUpdate", Any).GetValue(panel)).PerformClick();

            // The unticked row is dropped on Update while the other rows, such as (4, 3), stay
            // selected.
            Assert.That(m_view.Selection.AsGridCells(), Does.Not.Contain(Cell(3, 3)).And.Contain(Cell(4, 3)));
        }
    }
}
