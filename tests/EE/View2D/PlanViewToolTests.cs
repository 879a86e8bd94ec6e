/*
 * Opens the shared test model in a 2DH view on a plain owner form and drives the view's own tools
 * directly. These are pasting a cell value on the Bottom Elevation layer, the statistics report,
 * measuring, circle selection, drawing polylines, clicking a cell with an overlay present, a
 * polygon from selected cells, and river miles. Click converts world coordinates to screen pixels
 * through the viewer, then sends a press and a release to the view's controller. Private fields
 * and methods are reached by reflection with the Any flags. The river miles dialog is filled in
 * and confirmed from a timer while the modal call waits.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.Visualization.Input;
using EVRALIX.Visualization.Query;
using NUnit.Framework;
using OpenTK.Mathematics;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// The 2DH view's own tools on the 5 x 3 model of 100 m cells (I 3..7, J 3..5, cell (I,J)
    /// centred at x 1050 + 100 (I-3), y 2050 + 100 (J-3), bed -5 - 0.5 (I-3)): cell editing on the
    /// Bottom Elevation layer, statistics, measure, circle selection, polylines and river miles.
    /// Pointer presses go to the view's controller, as its binder hands on the mouse.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewToolTests
    {
        /// <summary>
        /// Answers every message with Yes so that no prompt blocks the STA thread.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Public is included so that Field also finds fields that are not private.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-tools-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            // Lets the window messages queued by Show run before a test uses the view.
            Application.DoEvents();
        }

        [TearDown]
        public void Close()
        {
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Reads a field of the view by name, whether public or not.
        /// </summary>
        object Field(string name) => typeof(frmView2D).GetField(name, Any).GetValue(m_view);
        Cell Cell(int i, int j) => m_main.ActiveModel.Grid.Cell(i, j);
        /// <summary>
        /// Single fails unless the view holds exactly one Bottom Elevation surface.
        /// </summary>
        EE_Surface Bed => m_view.LayerManager.Layers.OfType<EE_Surface>().Single(l => l.Parameter.ID == Parameters.Bottom_Elevation);

        /// <summary>A press and release of the button at world (x, y), through the view's controller.</summary>
        void Click(double x, double y, PointerButton button = PointerButton.Left)
        {
            // The world point is turned into screen pixels through the view's own viewer, so
            // clicks land where that viewer draws them.
            var p = ((Viewer)Field("m_viewer")).WorldToScreen(new Point3D(x, y, 0), null);
            var controller = (ViewController)Field("m_controller");
            // Press and release at the same pixel, so the controller treats this as a click rather
            // than a drag.
            controller.PointerDown(new Vector2d(p.X, p.Y), button, InputModifiers.None);
            controller.PointerUp(new Vector2d(p.X, p.Y), button, InputModifiers.None);
        }

        [Test]
        public void ABedLevelPastedOnACellReachesTheModelAndComesBackAfterSaving()
        {
            // Both calls to IsEditable on this layer must return true before editing is switched
            // on.
            EE_Surface bed = Bed;
            Assert.That(EE_EditCell.IsEditable(bed, false) && EE_EditCell.IsEditable(bed, true), Is.True);
            bed.IsEditable = true;
            ((TextBox)Field("txtCopyCell")).Text = "-4";
            ((RadioButton)Field("rdValue_Equal")).Checked = true;

            // Cell (5,4) is centred at (1250, 2150). Its bed starts at -5 - 0.5 × 2 = -6.
            m_view.PasteCellValue(new Point3D(1250, 2150, 0));

            Assert.That(Cell(5, 4).BELV, Is.EqualTo(-4f));
            Assert.That(bed.Data[Cell(5, 4).ID - 1], Is.EqualTo(-4f));
            // Saved and then read into a new model, so the pasted level must have reached the
            // model files, not only the layer.
            m_main.ActiveModel.SaveASCII(m_folder, null, null);
            var reopened = new Model(DateTime.Today) { WorkPath = m_folder };
            // The EFDC type is set before LoadASCII, as a new model needs.
            reopened.SetEFDC_Type();
            reopened.LoadASCII(m_folder, null, null, true);
            Assert.That(reopened.Grid.Cell(5, 4).BELV, Is.EqualTo(-4f));
            // Neighbour (4,4) keeps -5 - 0.5 × 1 = -5.5, so the paste changed only one cell.
            Assert.That(reopened.Grid.Cell(4, 4).BELV, Is.EqualTo(-5.5f));
        }

        [Test]
        public void DividingByACopiedZeroLeavesTheBedLevelAsItWas()
        {
            EE_Surface bed = Bed;
            bed.IsEditable = true;
            ((TextBox)Field("txtCopyCell")).Text = "0";
            ((RadioButton)Field("rdValue_Devide")).Checked = true;

            m_view.PasteCellValue(new Point3D(1250, 2150, 0));

            // After a divide by 0 the bed stays at its starting -6 in both the model and the layer
            // data.
            Assert.That(Cell(5, 4).BELV, Is.EqualTo(-6f));
            Assert.That(bed.Data[Cell(5, 4).ID - 1], Is.EqualTo(-6f));
        }

        [Test]
        public void StatisticsGiveTheAreaOfTheSelectedCells()
        {
            // Cells (4,4) and (5,4), each 100 m square.
            var selection = new EE_Selection();
            selection.Add(Cell(4, 4));
            selection.Add(Cell(5, 4));
            // The first water elevation output time.
            double time = m_main.ActiveModel.GetTimes(Parameters.WaterElevation, false)[0];

            string report = Report.GeneralStatistics(m_main.ActiveModel, selection, 0, time, Bed);

            // Two cells of 1 ha: 0.02 km².
            Assert.That(report, Does.Contain("Total Area (km²):</td><td class=\"val\"><b>0.02</b>"));
        }

        [Test]
        public void MeasureGivesTheLengthBetweenTwoCellCentres()
        {
            // Measure mode is on before the clicks, so they add points to a path.
            m_view.StartMeasurement();
            // Two cell centres 400 m apart along y 2050.
            Click(1050, 2050);
            Click(1450, 2050);
            // The middle button ends the path, and its release keeps the measure tool and its result.
            var gl = (Control)Field("glControl1");
            var p = ((Viewer)Field("m_viewer")).WorldToScreen(new Point3D(1450, 2050, 0), null);
            var middle = new MouseEventArgs(MouseButtons.Middle, 1, (int)p.X, (int)p.Y, 0);
            // The middle button goes through the GL control's own mouse handlers, not through the
            // controller.
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(gl, new object[] { middle });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(gl, new object[] { middle });

            string text = ((ToolStripItem)Field("tsslStatusLabel")).Text;
            Assert.That(m_view.ActiveMode, Is.EqualTo(MouseMode.Measure));
            // The number after "Length = " in the status text is parsed, with 2 m of tolerance.
            Assert.That(double.Parse(Regex.Match(text, @"Length = ([0-9.]+) m").Groups[1].Value), Is.EqualTo(400).Within(2), text);
        }

        [Test]
        public void ACircleOf120mSelectsTheFiveCellCentresWithinIt()
        {
            // The circle has a 120 m radius at the centre of cell (5,4). The four side neighbours
            // are 100 m away and inside it; the diagonals are 141 m away and outside.
            typeof(frmView2D).GetMethod("FinalizeBandSelection", Any)
                .Invoke(m_view, new object[] { SpatialFilter.Circle(new Vector3d(1250, 2150, 0), 120), true });

            // Distinct allows a cell to be reported more than once by the selection.
            Assert.That(m_view.Selection.AsGridCells().Distinct(), Is.EquivalentTo(new[] { Cell(5, 3), Cell(4, 4), Cell(5, 4), Cell(6, 4), Cell(5, 5) }));
        }

        [Test]
        public void TwoClicksAndARightClickDrawAPolylineOfThreePoints()
        {
            // In polyline mode each left click adds a point, and a right click adds the last point
            // and ends the line.
            m_view.ChangeMouseModeState(MouseMode.DrawPolyline);
            Click(1050, 2050);
            Click(1250, 2150);
            Click(1450, 2250, PointerButton.Right);
            // The new overlay is selected in the layer panel once the line ends; the tool stays on
            // and the next clicks start another line.
            Application.DoEvents();
            Click(1050, 2280);
            Click(1450, 2280, PointerButton.Right);

            var lines = m_view.LayerManager.Layers.OfType<OverlayLayer>().Single().Objects.OfType<Polyline3D>().ToList();
            Assert.That(lines.Select(l => l.PointCount), Is.EqualTo(new[] { 3, 2 }));
            // The right click's point is kept as the third point of the first line.
            Assert.That(lines[0].Points[2].X, Is.EqualTo(1450).Within(2));
            Assert.That(m_view.ActiveMode, Is.EqualTo(MouseMode.DrawPolyline));
        }

        [Test]
        public void AClickOnACellSelectsItWithAnOverlayLoadedInAModelWithNoCoordinateSystem()
        {
            // An editable overlay is in the view while the cell is clicked.
            var overlay = new OverlayLayer { Name = "coast", IsEditable = true };
            var line = new Polyline3D(PolylineType.Polyline);
            line.Add(new Point3D(1050, 2250, 0));
            line.Add(new Point3D(1450, 2250, 0));
            overlay.Add(line);
            // Set with no coordinate system, matching a model that has none.
            overlay.SetCoordSys(null);
            m_view.AddLayer(overlay);

            // (1150, 2050) is the centre of cell (4,3).
            Assert.That(m_view.SelectObjectAtPoint(new Point3D(1150, 2050, 0), System.Drawing.Point.Empty, 0), Is.True);
            Assert.That(m_view.Selection.AsGridCells(), Is.EqualTo(new[] { Cell(4, 3) }));
        }

        [Test]
        public void APolygonFromSelectedCellsHoldsOnlyTheirOutline()
        {
            // A 2 x 2 block of cells covering x 1100..1300 and y 2000..2200.
            foreach (Cell c in new[] { Cell(4, 3), Cell(5, 3), Cell(4, 4), Cell(5, 4) }) m_view.Selection.Add(c);

            m_view.GeneratePolygonFromSelectedCells();

            var outline = m_view.LayerManager.Layers.OfType<OverlayLayer>().Single().Objects.OfType<Polyline3D>().Single();
            // Superset lets the outline have more vertices, provided the block's four outer
            // corners are among them.
            Assert.That(outline.ToArray().Select(q => (q.X, q.Y)), Is.SupersetOf(new[] { (1100.0, 2000.0), (1300.0, 2000.0), (1300.0, 2200.0), (1100.0, 2200.0) }));
        }

        [Test]
        public void RiverMileMarksStartAtTheOffsetTypedAndShowOnOK()
        {
            // Two segments, each √(200² + 100²) ≈ 223.6 m, for 447.2 m in all.
            var overlay = new OverlayLayer { Name = "river", IsEditable = true };
            var line = new Polyline3D(PolylineType.Polyline);
            line.Add(new Point3D(1050, 2050, 0));
            line.Add(new Point3D(1250, 2150, 0));
            line.Add(new Point3D(1450, 2250, 0));
            overlay.Add(line);
            overlay.SetCoordSys(null);
            m_view.AddLayer(overlay);
            // A local timer that fills in the river miles dialog while ShowRiverMiles waits for
            // it.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<frmPolyline3D>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                var grid = form.Controls.OfType<DataGridView>().Single();
                foreach (DataGridViewRow row in grid.Rows)
                    row.Cells[2].Value = (string)row.Cells[1].Value == "Interval" ? "0.1" : (string)row.Cells[1].Value == "Offset" ? "0.05" : row.Cells[2].Value;
                // OK is found by its text among the buttons of the form's panels.
                form.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "OK").PerformClick();
            };
            timer.Start();

            // (1150, 2100) is the midpoint of the line's first segment.
            m_view.ShowRiverMiles(new Point3D(1150, 2100, 0));
            // Disposed once the modal dialog has returned.
            timer.Dispose();

            // 447.2 m from river mile 0.05 km: marks 0.1 … 0.4 at 50, 150, 250 and 350 m along the line.
            var marks = line.RiverMiles.Cast<TextLabel>().ToList();
            Assert.That(marks.Select(t => t.Text), Is.EqualTo(new[] { "0.1", "0.2", "0.3", "0.4" }));
            // The first mark is 50 m along the first segment, whose direction is (2, 1)/√5. So x =
            // 1050 + 100/√5 ≈ 1094.72.
            Assert.That(marks[0].Position.X, Is.EqualTo(1050 + 50 * 2 / Math.Sqrt(5)).Within(0.01));
            // After OK, the line shows its river miles and the overlay is labelled.
            Assert.That(line.ShowRiverMiles && overlay.IsLabeled, Is.True);
        }
    }
}
