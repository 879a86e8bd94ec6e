using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ as Tools > Edit Grid with Grid+ opens it on a model with no coordinate system, with a
    // Delft3D grid g1 dropped on it (3 x 3 nodes, 100 m by 80 m cells, at (1000, 2000); its
    // projection prompt cancelled). The tools run from their buttons and menu handlers and the
    // mouse handlers of the GL view (its context and view made as its Load makes them), file
    // dialogs answered, messages answered OK.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GridEditToolsTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static;
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }
        class Yes : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Yes; }
        string m_dir;
        frmMain m_frm;
        CurvilinearGrid m_g1;
        IDialogService m_saved;

        [SetUp]
        public void Open()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "gp-edit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_frm = new frmMain(EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel());
            var gl = (OpenTK.WinForms.GLControl)Get("glControl1");
            _ = gl.Handle;
            gl.MakeCurrent();
            typeof(frmMain).GetField("m_Undo", Any).SetValue(m_frm, new global::GridPlus.UndoRedo(Layers(), "Grid"));
            Call("glControl_Load", gl, EventArgs.Empty);
            string grd = Path.Combine(m_dir, "g1.grd");
            File.WriteAllLines(grd, new[] { "Coordinate System = Cartesian", "       3       3", " 0 0 0",
                " ETA=    1  1000 1100 1200", " ETA=    2  1000 1100 1200", " ETA=    3  1000 1100 1200",
                " ETA=    1  2000 2000 2000", " ETA=    2  2080 2080 2080", " ETA=    3  2160 2160 2160" });
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Call("LoadGridFromFile", grd, ".grd");
            m_g1 = Layers().OfType<CurvilinearGrid>().Single(g => g.Name == "g1");
            Select(m_g1);
            View(800, 1800, 1400, 2400);
        }

        [TearDown]
        public void Close()
        {
            m_frm.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_dir, true);
        }

        // Save Project As, New Project, Open Project: the grid, which has no system, is measured in
        // metres as before (not as degrees).
        [Test]
        public void ReopenedGridWithNoSystemKeepsItsCellArea()
        {
            string gpp = Path.Combine(m_dir, "p.gpp");
            Menu("saveProjectAsToolStripMenuItem_Click", gpp);
            Call("newProjectToolStripMenuItem_Click", null, EventArgs.Empty);
            Menu("openProjectToolStripMenuItem_Click", gpp);
            var grid = Layers().OfType<CurvilinearGrid>().Single(g => g.Name == "g1");
            Select(grid);
            Call("ShowGridProperties_Click", Get("cellAreaToolStripMenuItem"), EventArgs.Empty);
            grid.Draw((Viewer)Get("m_viewer"));
            Assert.That(grid.ColorBar.Caption, Is.EqualTo("Cell Area, Mean: 8000.00 (m²)"));
        }

        // Regular Grid (its dialog's defaults, OK) with no system: 10 x 10 km of 100 m cells around
        // the view's centre.
        [Test]
        public void RegularGridWithNoSystemIsMadeAroundTheViewCentre()
        {
            var c = ((Viewer)Get("m_viewer")).Bounds.Center;
            ConfirmWhenUp<frmRegularGrid>();
            Call("btnRegularGrid_Click", null, EventArgs.Empty);
            var grid = Layers().OfType<global::GridPlus.RegularGrid>().Single();
            Assert.That((grid.NX, grid.NY), Is.EqualTo((101, 101)));
            Assert.That(new[] { grid.Node(0, 0).X, grid.Node(0, 0).Y }, Is.EqualTo(new[] { c.X - 5000, c.Y - 5000 }).Within(0.01));
        }

        // Radial Grid (its dialog's defaults, OK) with no system: arcs around the view's centre.
        [Test]
        public void RadialGridWithNoSystemIsMadeAroundTheViewCentre()
        {
            var c = ((Viewer)Get("m_viewer")).Bounds.Center;
            ConfirmWhenUp<frmRadialGrid>();
            Call("btnRadialGrid_Click", null, EventArgs.Empty);
            var grid = Layers().OfType<RadialGrid>().Single();
            var n = grid.Node(0, 0);
            Assert.That(Math.Sqrt((n.X - c.X) * (n.X - c.X) + (n.Y - c.Y) * (n.Y - c.Y)), Is.EqualTo(grid.R2).Within(0.01));
        }

        // Regular Grid and Radial Grid (their dialogs' defaults, OK) in a UTM 17N project, the view
        // centred at (500000, 4000000): both made in zone 17 around that point.
        [Test]
        public void RegularAndRadialGridInAUtm17NProjectAreMadeAroundTheViewCentre()
        {
            m_frm.SetCoordSys(ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(17, true));
            View(495000, 3995000, 505000, 4005000);
            ConfirmWhenUp<frmRegularGrid>();
            Call("btnRegularGrid_Click", null, EventArgs.Empty);
            ConfirmWhenUp<frmRadialGrid>();
            Call("btnRadialGrid_Click", null, EventArgs.Empty);
            var regular = Layers().OfType<global::GridPlus.RegularGrid>().Single();
            var radial = Layers().OfType<RadialGrid>().Single();
            Assert.That(new[] { regular.CoordSys.Name, radial.CoordSys.Name }, Is.All.EqualTo("WGS 84 / UTM zone 17N"));
            Assert.That(new[] { regular.Node(0, 0).X, regular.Node(0, 0).Y }, Is.EqualTo(new[] { 495000.0, 3995000.0 }).Within(5.0));
            var n = radial.Node(0, 0);
            Assert.That(Math.Sqrt((n.X - 500000) * (n.X - 500000) + (n.Y - 4000000) * (n.Y - 4000000)), Is.EqualTo(radial.R2).Within(5.0));
        }

        // Polyline > Show DEM or TIN Profiles in a geographic project: a line drawn along the middle
        // row of a DEM of 5 x 3 cells of 0.002° (z = 10 * row + column) from the centre of its first
        // cell to that of its last; the profile holds its ends and the 4 cell edges it crosses, each
        // at the mean of the two cells.
        [Test]
        public void DemProfileHoldsEveryCellEdgeTheLineCrosses()
        {
            m_frm.SetCoordSys(ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84);
            string asc = Path.Combine(m_dir, "dem.asc");
            File.WriteAllText(asc, "ncols 5\nnrows 3\nxllcorner -81.505\nyllcorner 35.4985\ncellsize 0.002\nNODATA_value -9999\n20 21 22 23 24\n10 11 12 13 14\n0 1 2 3 4\n");
            WhenUp("frmProjection", f => { ((RadioButton)Field(f, "rdbGeographic")).Checked = true; ((Button)Field(f, "btnOK")).PerformClick(); return true; });
            Menu("importDEMToolStripMenuItem_Click", asc);
            View(-81.506, 35.497, -81.494, 35.505);
            Tool("btnPolyline");
            Click(MouseButtons.Left, -81.504, 35.5015);
            Click(MouseButtons.Right, -81.496, 35.5015);
            Tool("btnSelect");
            Click(MouseButtons.Left, -81.502, 35.5015);
            double[] z = null;
            WhenUp("frmXSecPlot", f => { z = ((EVRALIXChart)Field(f, "evralixChart1")).ChartSeries[0].Points.Select(p => (double)p.Values[0]).ToArray(); f.Close(); return true; });
            Mouse("MouseDown", MouseButtons.Right, -81.502, 35.5015);
            // The view's repaints while the plot is up (the selected line's outline raises a GL
            // error) go to the UI-thread handler, as in the program (017 Program.Main).
            System.Threading.ThreadExceptionEventHandler logged = (s, e) => Console.WriteLine(e.Exception.Message);
            Application.ThreadException += logged;
            try { ShownMenu().Items.Cast<ToolStripItem>().First(i => i.Text == "Show DEM or TIN Profiles").PerformClick(); }
            finally { Application.ThreadException -= logged; }
            Assert.That(z, Is.EqualTo(new[] { 10, 10.5, 11.5, 12.5, 13.5, 14 }));
        }

        // Move node: a drag of node (1,1) by 30 m east moves it there.
        [Test]
        public void MoveNodeDragsTheNode()
        {
            Tool("btnEdit");
            Mouse("MouseDown", MouseButtons.Left, 1100, 2080);
            Mouse("MouseMove", MouseButtons.Left, 1130, 2080);
            Mouse("MouseUp", MouseButtons.Left, 1130, 2080);
            Assert.That(new[] { m_g1.Node(1, 1).X, m_g1.Node(1, 1).Y }, Is.EqualTo(new[] { 1130.0, 2080.0 }).Within(2.0));
        }

        // Add node: a click in a cell on the I = 0 edge adds a column of nodes one cell out.
        [Test]
        public void AddNodeInsertsAColumnOfNodes()
        {
            Tool("btnAdd");
            Mouse("MouseDown", MouseButtons.Left, 1050, 2040);
            Mouse("MouseUp", MouseButtons.Left, 1050, 2040);
            Assert.That(m_g1.NX, Is.EqualTo(4));
            Assert.That(new[] { m_g1.Node(0, 0).X, m_g1.Node(0, 1).X }, Is.EqualTo(new[] { 900.0, 900.0 }));
        }

        // The block menu's Modify Bottom Elevation (set to -7.5) on the block (0,0)-(1,1).
        [Test]
        public void BlockModifyBottomElevationSetsAllItsNodes()
        {
            var block = new GridBlock(m_g1);
            block.Update(m_g1.Node(0, 0), true);
            block.Update(m_g1.Node(1, 1));
            typeof(frmMain).GetField("m_selectedObject", Any).SetValue(m_frm, block);
            WhenUp("frmModifySelection", f => { ((TextBox)Field(f, "txtValue")).Text = "-7.5"; ((Button)Field(f, "btnOK")).PerformClick(); return true; });
            Call("ModifyBlockElevation_Click", null, EventArgs.Empty);
            Assert.That(new[] { m_g1.Node(0, 0).Z, m_g1.Node(1, 0).Z, m_g1.Node(0, 1).Z, m_g1.Node(1, 1).Z }, Is.All.EqualTo(-7.5));
            Assert.That(m_g1.Node(2, 2).Z, Is.NaN);
        }

        // Splines > Draw a New Spline (900,1900) (1100,1900) (1300,1900); a right click between its
        // first two nodes shows the spline's menu, whose Insert Spline Control Point adds a node.
        [Test]
        public void RightClickOnASplineShowsItsMenu()
        {
            var spline = DrawSpline();
            Tool("btnSelect");
            Mouse("MouseDown", MouseButtons.Right, 1000, 1900);
            var menu = ShownMenu();
            Assert.That(menu.Items.Cast<ToolStripItem>().Select(i => i.Text), Does.Contain("Insert Spline Control Point"));
            menu.Items.Cast<ToolStripItem>().First(i => i.Text == "Insert Spline Control Point").PerformClick();
            menu.Close();
            Assert.That(spline.Controls.Count, Is.EqualTo(4));
        }

        // A spline and a polyline drawn with the mouse come back with the project (Save Project As,
        // New Project, Open Project).
        [Test]
        public void DrawnSplinesAndPolylinesComeBackWithTheProject()
        {
            DrawSpline();
            Select(m_g1);
            Tool("btnPolyline");
            Click(MouseButtons.Left, 900, 2300);
            Click(MouseButtons.Right, 1300, 2300);
            string gpp = Path.Combine(m_dir, "p.gpp");
            Menu("saveProjectAsToolStripMenuItem_Click", gpp);
            Call("newProjectToolStripMenuItem_Click", null, EventArgs.Empty);
            Menu("openProjectToolStripMenuItem_Click", gpp);
            var spline = Layers().OfType<SplineLayer>().Single().Objects.OfType<Spline>().Single();
            var line = Layers().OfType<OverlayLayer>().Single().Objects.OfType<Polyline3D>().Single();
            Assert.That((spline.Controls.Count, line.Points.Count), Is.EqualTo((3, 2)));
            Assert.That(new[] { spline.Controls[2].X, line.Points[1].X, line.Points[1].Y }, Is.EqualTo(new[] { 1300.0, 1300.0, 2300.0 }).Within(2.0));
        }

        // Export to KML of a drawn spline layer (the project has no coordinate system): the .kml is
        // written with the spline's points as they are.
        [Test]
        public void DrawnSplineExportsToKmlWithoutACoordinateSystem()
        {
            var spline = DrawSpline();
            string kml = Path.Combine(m_dir, "s.kml");
            Menu("exportToKMLToolStripMenuItem_Click", kml);
            Assert.That(File.ReadAllText(kml), Does.Contain(string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "{0:F6},{1:F6},0", spline.Controls[0].X, spline.Controls[0].Y)));
        }

        // Polyline > Break Polyline picked at the last node of a drawn line: there is nothing to
        // break off, and the line stays as drawn.
        [Test]
        public void BreakingAPolylineAtItsLastNodeLeavesItWhole()
        {
            Select(m_g1);
            Tool("btnPolyline");
            Click(MouseButtons.Left, 900, 2300);
            Click(MouseButtons.Right, 1300, 2300);
            var layer = Layers().OfType<OverlayLayer>().Single();
            Select(layer);
            Call("BreakPolyline_Click", new ToolStripMenuItem { Tag = layer.Objects.OfType<Polyline3D>().Single().Points[1] }, EventArgs.Empty);
            Assert.That(layer.Objects.OfType<Polyline3D>().Single().Points.Count, Is.EqualTo(2));
        }

        // Zoom to Rectangle: a drag from (1000,2000) to (1200,2160) zooms the view to that box.
        [Test]
        public void ZoomToRectangleZoomsToTheDraggedBox()
        {
            Tool("btnZoomRect");
            Mouse("MouseDown", MouseButtons.Left, 1000, 2000);
            Mouse("MouseMove", MouseButtons.Left, 1200, 2160);
            Mouse("MouseUp", MouseButtons.Left, 1200, 2160);
            var b = ((Viewer)Get("m_viewer")).Bounds;
            // The view keeps the window's aspect: the box is its full width or height, centred.
            Assert.That(new[] { b.Center.X, b.Center.Y }, Is.EqualTo(new[] { 1100.0, 2080.0 }).Within(2.0));
            Assert.That(Math.Min(b.SizeX - 200, b.SizeY - 160), Is.EqualTo(0).Within(2.0));
        }

        // Import Grid (ECOMSED Grid Files) of a file of 2 x 2 cells of 100 m at 30 N, 90 W, then Export
        // Grid (ECOMSED) and Import Grid of what it wrote: both grids have the 3 x 3 cell corners.
        [Test]
        public void EcomsedGridComesBackFromItsExport()
        {
            double dy = 100 / 111000.0, dx = dy / Math.Cos(Math.PI / 6);
            string inp = Path.Combine(m_dir, "e1.txt"), outp = Path.Combine(m_dir, "e2.txt");
            File.WriteAllLines(inp, new[] { "grid", "Vertical Segmentation", "     2", " 0.000", "-1.000", "Horizontal Segmentation", "     2     2" }
                .Concat(from i in new[] { 1, 2 } from j in new[] { 1, 2 }
                        select FormattableString.Invariant($" {i} {j} 100.00 100.00 5.000 0.000 {30 + (j - 0.5) * dy:F6} {-90 + (i - 0.5) * dx:F6} 0.000")));
            Menu("importCVLGridToolStripMenuItem1_Click", inp, 5);
            var e1 = Layers().OfType<CurvilinearGrid>().Single(g => g.Name == "e1");
            Answer(outp, 5);
            e1.ExportGrid(null, EventArgs.Empty);
            Menu("importCVLGridToolStripMenuItem1_Click", outp, 5);
            var e2 = Layers().OfType<CurvilinearGrid>().Single(g => g.Name == "e2");
            foreach (var g in new[] { e1, e2 })
            {
                Assert.That((g.NX, g.NY), Is.EqualTo((3, 3)));
                Assert.That(new[] { g.Node(2, 2).X, g.Node(2, 2).Y }, Is.EqualTo(new[] { -90 + 2 * dx, 30 + 2 * dy }).Within(2e-5));
            }
        }

        // Export Grid (CH3D) of g1 with its nodes at elevation -5: the file gives them 5 deep, the
        // depth that Import Grid (CH3D) turns back into elevation -5.
        [Test]
        public void Ch3dExportWritesDepths()
        {
            string outp = Path.Combine(m_dir, "c.grd");
            foreach (var n in m_g1.Nodes) n.Z = -5;
            Answer(outp, 8);
            m_g1.ExportGrid(null, EventArgs.Empty);
            Assert.That(File.ReadLines(outp).Skip(2).Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[4]), Is.EqualTo(Enumerable.Repeat("5.000", 9)));
        }

        // Grid block > Coarsen, factor 3 in I, on columns 0 to 10 of a grid of 15 x 2 nodes 100 m
        // apart: columns 0, 3, 6, 9 and 10 stay of the range, and all those after it.
        [Test]
        public void CoarsenKeepsEveryColumnAfterTheBlock()
        {
            string grd = Path.Combine(m_dir, "g2.grd");
            string row = string.Join(" ", Enumerable.Range(0, 15).Select(i => 3000 + 100 * i));
            File.WriteAllLines(grd, new[] { "Coordinate System = Cartesian", "      15       2", " 0 0 0", " ETA=    1  " + row, " ETA=    2  " + row,
                " ETA=    1  " + string.Join(" ", Enumerable.Repeat(2000, 15)), " ETA=    2  " + string.Join(" ", Enumerable.Repeat(2080, 15)) });
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Call("LoadGridFromFile", grd, ".grd");
            var g2 = Layers().OfType<CurvilinearGrid>().Single(g => g.Name == "g2");
            Select(g2);
            var block = new GridBlock(g2);
            block.Update(g2.Node(0, 0), true);
            block.Update(g2.Node(10, 1));
            typeof(frmMain).GetField("m_selectedObject", Any).SetValue(m_frm, block);
            WhenUp("frmFactors", f => { ((NumericUpDown)Field(f, "nudM")).Value = 3; ((NumericUpDown)Field(f, "nudN")).Value = 1; ((Button)f.AcceptButton).PerformClick(); return true; });
            Call("CoarsenGridBlock_Click", null, EventArgs.Empty);
            Assert.That(Enumerable.Range(0, g2.NX).Select(i => g2.Node(i, 1)?.X), Is.EqualTo(new double?[] { 3000, 3300, 3600, 3900, 4000, 4100, 4200, 4300, 4400 }));
        }

        // Flip I, then Flip J, on g1 with its node (0, 0) missing: the missing node moves to the
        // mirrored corner and the others follow.
        [Test]
        public void FlipsMoveAMissingNodeToTheMirroredCorner()
        {
            m_g1.Nodes[0, 0] = null;
            m_g1.FlipIIndices();
            m_g1.FlipJIndices();
            Assert.That(m_g1.Nodes[2, 2], Is.Null);
            Assert.That((m_g1.Nodes[0, 0].X, m_g1.Nodes[0, 0].Y), Is.EqualTo((1200.0, 2160.0)));
        }

        // Refine of the whole of g1 by 1 each way: the grid keeps its size and its nodes.
        [Test]
        public void RefineByOneKeepsTheNodes()
        {
            CurvilinearGrid g = m_g1;
            Assert.That(GridRefine.Refine(ref g, null, 1, 1), Is.EqualTo(0));
            Assert.That((g.NX, g.NY, g.Nodes[2, 1].X, g.Nodes[2, 1].Y), Is.EqualTo((3, 3, 1200.0, 2080.0)));
        }

        // New Project with a drawn spline unsaved, Yes to "save project?", the save dialog
        // answered: the project is saved with the grid and the spline, then a new one is started.
        [Test]
        public void NewProjectSavesTheProjectWhenAnsweredYes()
        {
            DrawSpline();
            DialogService.Impl = new Yes();
            string gpp = Path.Combine(m_dir, "p.gpp");
            Menu("newProjectToolStripMenuItem_Click", gpp);
            Assert.That(Layers().OfType<CurvilinearGrid>(), Is.Empty);
            DialogService.Impl = new Ok();
            Menu("openProjectToolStripMenuItem_Click", gpp);
            Assert.That((Layers().OfType<CurvilinearGrid>().Count(g => g.Name == "g1"), Layers().OfType<SplineLayer>().Count()), Is.EqualTo((1, 1)));
        }

        // Go to Position (Ctrl+G) in a UTM 17N project, 36.1, -81 entered: the view is centred on
        // that latitude and longitude.
        [Test]
        public void GoToPositionInAUtmProjectCentresTheViewOnTheEnteredPoint()
        {
            var utm = ProjNet.CoordinateSystems.ProjectedCoordinateSystem.WGS84_UTM(17, true);
            m_frm.SetCoordSys(utm);
            View(495000, 3995000, 505000, 4005000);
            WhenUp("Form", f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = "36.1, -81";
                ((Button)f.AcceptButton).PerformClick();
                return true;
            });
            Call("GotoPosition");
            var c = ((Viewer)Get("m_viewer")).Bounds.Transform((ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation)Get("_fromViewer")).Center;
            var (x, y) = Cartography.Transform(Cartography.GetCoordTrans(ProjNet.CoordinateSystems.GeographicCoordinateSystem.WGS84, utm), -81, 36.1);
            Assert.That(new[] { c.X, c.Y }, Is.EqualTo(new[] { x, y }).Within(50.0));
        }

        // Splines > Draw a New Spline: left clicks at (900,1900), (1100,1900), a right click at (1300,1900).
        private Spline DrawSpline()
        {
            ((ToolStripMenuItem)Get("mnuDrawNewSpline")).PerformClick();
            Click(MouseButtons.Left, 900, 1900);
            Click(MouseButtons.Left, 1100, 1900);
            Click(MouseButtons.Right, 1300, 1900);
            var layer = Layers().OfType<SplineLayer>().Single();
            Select(layer);
            return layer.Objects.OfType<Spline>().Single();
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

        // The handler, with its file dialog (Mono's) answered with path (and the filter entry, 1-based, where given).
        private void Menu(string handler, string path, int filter = 0)
        {
            Answer(path, filter);
            Call(handler, null, EventArgs.Empty);
        }

        private static void Answer(string path, int filter = 0)
        {
            WhenUp("DialogForm", f =>
            {
                var dlg = f.GetType().GetField("owner", Any).GetValue(f);
                if (filter > 0) ((ComboBox)typeof(FileDialog).GetField("fileTypeComboBox", Any).GetValue(dlg)).SelectedIndex = filter - 1;
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
                return true;
            });
        }

        private static void ConfirmWhenUp<T>() where T : Form =>
            WhenUp(typeof(T).Name, f => { ((Button)f.AcceptButton).PerformClick(); return true; });

        // Works the first visible form of that type as it comes up (in its own modal loop) until act says done.
        private static void WhenUp(string type, Func<Form, bool> act)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == type && x.Visible);
                if (f != null && act(f)) { timer.Stop(); timer.Dispose(); }
            };
            timer.Start();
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
