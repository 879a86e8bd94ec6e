using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using GridPlus;
using NUnit.Framework;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ as Tools > Edit Grid with Grid+ opens it on a model with no coordinate system (the
    // view on (800,1800)-(1400,2400)); projects in UTM 17N/17S set as Project Settings sets them.
    // The jobs run from their buttons, menu handlers and the GL view's mouse handlers.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GridPlusCoordinateTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }
        string m_dir;
        frmMain m_frm;
        IDialogService m_saved;
        static readonly System.Collections.Generic.List<System.Windows.Forms.Timer> m_timers = new System.Collections.Generic.List<System.Windows.Forms.Timer>();

        [SetUp]
        public void Open()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "gp-coord-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_frm = new frmMain(EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel());
            var gl = (OpenTK.WinForms.GLControl)Get("glControl1");
            _ = gl.Handle;
            gl.MakeCurrent();
            typeof(frmMain).GetField("m_Undo", Any).SetValue(m_frm, new global::GridPlus.UndoRedo(Layers(), "Grid"));
            Call("glControl_Load", gl, EventArgs.Empty);
            View(800, 1800, 1400, 2400);
        }

        [TearDown]
        public void Close()
        {
            m_timers.ForEach(t => t.Dispose());
            m_timers.Clear();
            m_frm.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_dir, true);
        }

        // A drawn polyline, selected with a click on it, is drawn highlighted with no GL error.
        [Test]
        public void SelectedPolylineIsDrawnWithoutAGlError()
        {
            Tool("btnPolyline");
            Click(MouseButtons.Left, 900, 2300);
            Click(MouseButtons.Right, 1300, 2300);
            Tool("btnSelect");
            Select(Layers().OfType<OverlayLayer>().Single());
            Click(MouseButtons.Left, 1100, 2300);
            Assert.That(Get("m_selectedObject"), Is.InstanceOf<Polyline3D>());
            Assert.DoesNotThrow(() => Call("glControl_Paint", null, new PaintEventArgs(Graphics.FromImage(new Bitmap(1, 1)), Rectangle.Empty)));
        }

        // Regular Grid (its dialog's defaults, 100 m cells) with no system is measured in metres
        // at once, not as degrees.
        [Test]
        public void NewRegularGridIsMeasuredInMetres()
        {
            ConfirmWhenUp<frmRegularGrid>();
            Call("btnRegularGrid_Click", null, EventArgs.Empty);
            var grid = Layers().OfType<global::GridPlus.RegularGrid>().Single();
            Select(grid);
            Call("ShowGridProperties_Click", Get("cellAreaToolStripMenuItem"), EventArgs.Empty);
            grid.Draw((Viewer)Get("m_viewer"));
            Assert.That(grid.ColorBar.Caption, Is.EqualTo("Cell Area, Mean: 10000.00 (m²)"));
        }

        // Import Overlay and Import Cross-Sections (.ldb files, projection prompts closed), then Save
        // Project As, New Project, Open Project: both layers come back with their lines.
        [Test]
        public void ImportedOverlayAndCrossSectionsComeBackWithTheProject()
        {
            string ov = Path.Combine(m_dir, "ov.ldb"), xs = Path.Combine(m_dir, "xs.ldb");
            File.WriteAllLines(ov, new[] { "road", "2 2", "900 1900", "1300 2300", "shore", "3 2", "800 2000", "1400 2000", "1400 2400" });
            File.WriteAllLines(xs, new[] { "XS1", "2 2", "1000 1900", "1000 2300" });
            ClosePrompts();
            Menu("importOverlayToolStripMenuItem1_Click", ov);
            Menu("importCrossSectionsToolStripMenuItem_Click", xs);
            string gpp = Path.Combine(m_dir, "p.gpp");
            Menu("saveProjectAsToolStripMenuItem_Click", gpp);
            Call("newProjectToolStripMenuItem_Click", null, EventArgs.Empty);
            Menu("openProjectToolStripMenuItem_Click", gpp);
            Assert.That(Layers().OfType<TransectLayer>().Single().Objects.Count, Is.EqualTo(1));
            Assert.That(Layers().OfType<OverlayLayer>().Single(l => l.GetType() == typeof(OverlayLayer)).Objects.Count, Is.EqualTo(2));
        }

        // A spline file dropped on the view while a line is being drawn becomes a layer holding
        // only the file's one spline.
        [Test]
        public void DroppedSplineFileHoldsOnlyItsSplines()
        {
            string spl = Path.Combine(m_dir, "s.spl");
            File.WriteAllLines(spl, new[] { "S1", "2 2", "900 1900", "1300 2300" });
            ((System.Collections.Generic.List<Point3D>)Get("m_points")).AddRange(new[] { new Point3D(1000, 2000, 0), new Point3D(1100, 2100, 0) });
            ClosePrompts();
            m_frm.LoadLayerFromFile(spl);
            Assert.That(Layers().OfType<SplineLayer>().Single(l => l.Name == "s").Objects.Count, Is.EqualTo(1));
        }

        // Regular Grid in a UTM 17S project, the view centred at (500000, 6000000): made in zone
        // 17 south around that point.
        [Test]
        public void RegularGridSouthOfTheEquatorIsMadeInItsSouthZone()
        {
            m_frm.SetCoordSys(ProjectedCoordinateSystem.WGS84_UTM(17, false));
            View(495000, 5995000, 505000, 6005000);
            ConfirmWhenUp<frmRegularGrid>();
            Call("btnRegularGrid_Click", null, EventArgs.Empty);
            var grid = Layers().OfType<global::GridPlus.RegularGrid>().Single();
            Assert.That(grid.CoordSys.Name, Is.EqualTo("WGS 84 / UTM zone 17S"));
            Assert.That(new[] { grid.Node(0, 0).X, grid.Node(0, 0).Y }, Is.EqualTo(new[] { 495000.0, 5995000.0 }).Within(5.0));
        }

        // Polyline > Show DEM or TIN Profiles in a UTM 17N project and in one with no system: a line
        // along the middle row of a DEM of 5 x 3 cells of 100 m from the centre of its first cell to
        // that of its last; stations in metres at the ends and the 4 cell edges.
        [TestCase(true)]
        [TestCase(false)]
        public void DemProfileStationsAreInMetres(bool utm)
        {
            double x0 = utm ? 500000 : 1000, y0 = utm ? 4000000 : 2000;
            if (utm) m_frm.SetCoordSys(ProjectedCoordinateSystem.WGS84_UTM(17, true));
            string asc = Path.Combine(m_dir, "dem.asc");
            File.WriteAllText(asc, $"ncols 5\nnrows 3\nxllcorner {x0}\nyllcorner {y0}\ncellsize 100\nNODATA_value -9999\n20 21 22 23 24\n10 11 12 13 14\n0 1 2 3 4\n");
            WhenUp("frmProjection", f =>
            {
                if (utm) { ((RadioButton)Field(f, "rdbUtm")).Checked = true; ((NumericUpDown)Field(f, "nudZone")).Value = 17; ((Button)Field(f, "btnOK")).PerformClick(); }
                else f.Close();
                return true;
            });
            Menu("importDEMToolStripMenuItem_Click", asc);
            View(x0 - 20, y0 - 20, x0 + 520, y0 + 320);
            Tool("btnPolyline");
            Click(MouseButtons.Left, x0 + 50, y0 + 150);
            Click(MouseButtons.Right, x0 + 450, y0 + 150);
            Tool("btnSelect");
            Select(Layers().OfType<OverlayLayer>().Single());
            Click(MouseButtons.Left, x0 + 200, y0 + 150);
            double[] st = null;
            WhenUp("frmXSecPlot", f => { st = ((EVRALIXChart)Field(f, "evralixChart1")).ChartSeries[0].Points.Select(p => p.X).ToArray(); f.Close(); return true; });
            Mouse("MouseDown", MouseButtons.Right, x0 + 200, y0 + 150);
            ShownMenu().Items.Cast<ToolStripItem>().First(i => i.Text == "Show DEM or TIN Profiles").PerformClick();
            var line = (Polyline3D)Get("m_selectedObject");
            double a = line.Points[0].X - x0;
            Assert.That(st, Is.EqualTo(new[] { 0, 100 - a, 200 - a, 300 - a, 400 - a, line.Points[1].X - line.Points[0].X }).Within(0.05));
        }

        // Measure from (x, y) to 300 m east and 400 m north, in a UTM 17N project and with no system.
        [TestCase(true)]
        [TestCase(false)]
        public void MeasureGivesMetres(bool utm)
        {
            double x = utm ? 500000 : 1000, y = utm ? 4000000 : 2000;
            if (utm) m_frm.SetCoordSys(ProjectedCoordinateSystem.WGS84_UTM(17, true));
            typeof(frmMain).GetField("m_measureStart", Any).SetValue(m_frm, new Point3D(x, y, 0));
            typeof(frmMain).GetField("m_measureEnd", Any).SetValue(m_frm, new Point3D(x + 300, y + 400, 0));
            Call("ShowMeasurement");
            Assert.That(((ToolStripStatusLabel)Get("lblStatus")).Text, Does.StartWith("ΔX = 300.000 m, ΔY = 400.000 m"));
        }

        // DEM Properties > Convert Height with scale -1 on a DEM with one NODATA cell: the cell stays
        // NODATA and the range keeps its minimum below its maximum.
        [Test]
        public void ConvertHeightLeavesNoDataAndKeepsTheRangeInOrder()
        {
            string asc = Path.Combine(m_dir, "dem.asc");
            File.WriteAllText(asc, "ncols 4\nnrows 3\nxllcorner 1000\nyllcorner 2000\ncellsize 100\nNODATA_value -9999\n30 31 32 33\n20 21 -9999 23\n10 11 12 13\n");
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Menu("importDEMToolStripMenuItem_Click", asc);
            var dem = Layers().OfType<DemLayer>().Single();
            WhenUp("frmConvertDemHeight", f => { ((TextBox)Field(f, "txtScale")).Text = "-1"; ((Button)Field(f, "btnOK")).PerformClick(); return true; });
            using (var f = new frmConvertDemHeight(dem)) f.ShowDialog();
            Assert.That(Enumerable.Range(0, 12).Select(k => dem.GetData(k)).Count(v => v == -9999f), Is.EqualTo(1));
            Assert.That((dem.Zmin, dem.Zmax), Is.EqualTo((-33f, -10f)));
        }

        // The view shows (x1,y1)-(x2,y2) of the project's coordinates.
        private void View(double x1, double y1, double x2, double y2) =>
            Call("ViewExtent", new Bounds(new OpenTK.Mathematics.Vector3((float)x1, (float)y1, 0), new OpenTK.Mathematics.Vector3((float)x2, (float)y2, 0)), false);

        // A mouse event of the GL view at the screen point of (x, y).
        private void Mouse(string ev, MouseButtons button, double x, double y)
        {
            var p = ((Viewer)Get("m_viewer")).WorldToScreen(new Point3D(x, y, 0), (ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation)Get("_toViewer"));
            Call("glControl_" + ev, null, new MouseEventArgs(button, 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0));
        }

        private void Click(MouseButtons button, double x, double y)
        {
            Mouse("MouseDown", button, x, y);
            Mouse("MouseUp", button, x, y);
        }

        private void Tool(string button) => ((ToolStripButton)Get(button)).PerformClick();

        // The context menu the program has just shown (Mono keeps every ToolStrip in ToolStripManager).
        private static ContextMenuStrip ShownMenu()
        {
            foreach (var f in typeof(ToolStripManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                if (f.GetValue(null) is System.Collections.IEnumerable e)
                    foreach (var o in e)
                        if ((o is WeakReference w ? w.Target : o) is ContextMenuStrip c && c.Visible) return c;
            return null;
        }

        // The handler, with its file dialog (Mono's) answered with path.
        private void Menu(string handler, string path)
        {
            WhenUp("DialogForm", f =>
            {
                var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                return true;
            });
            Call(handler, null, EventArgs.Empty);
        }

        private static void ConfirmWhenUp<T>() where T : Form =>
            WhenUp(typeof(T).Name, f => { ((Button)f.AcceptButton).PerformClick(); return true; });

        // Closes every projection prompt until the test ends.
        private static void ClosePrompts() => WhenUp("frmProjection", f => { f.Close(); return false; });

        // Works the first visible form of that type as it comes up (in its own modal loop) until act says done
        // (or the test ends).
        private static void WhenUp(string type, Func<Form, bool> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && x.Visible);
                if (f != null && act(f)) { timer.Stop(); timer.Dispose(); }
            };
            timer.Start();
            m_timers.Add(timer);
        }

        // Selects the layer in the layer list (only it) as a click on it does.
        private void Select(object layer)
        {
            var list = (ListBox)Get("lbxLayers");
            for (int i = 0; i < list.Items.Count; i++) list.SetSelected(i, list.Items[i] == layer);
        }

        private static object Field(object o, string name) => o.GetType().GetField(name, Any).GetValue(o);
        private object Get(string name) => typeof(frmMain).GetField(name, Any).GetValue(m_frm);
        private object Call(string method, params object[] args) => typeof(frmMain).GetMethod(method, Any).Invoke(m_frm, args);
        private LayerManager Layers() => (LayerManager)Get("m_layers");
    }
}
