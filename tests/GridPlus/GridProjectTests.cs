using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ (GridPlus.frmMain): a regular grid made from the toolbar's Regular Grid (CreateRegularGrid,
    // its dialog confirmed with OK) is saved in a .gpp project (SaveProject) and comes back node for
    // node when the project is opened in a new window (LoadProject), and it comes back the same from
    // an export to EFDC input files. The windows are not shown: the undo store their Load makes,
    // after the standalone licence check, is made here.
    [TestFixture]
    public class GridProjectTests
    {
        [Test]
        public void ARegularGridSavedInAProjectOpensAgain()
        {
            string gpp = Path.Combine(Path.GetTempPath(), "grid-" + Guid.NewGuid() + ".gpp");
            try
            {
                global::GridPlus.RegularGrid made;
                using (var frm = Window())
                {
                    made = MakeRegularGrid(frm);
                    // 10 km at 100 m: 100 cells, 101 nodes each way.
                    Assert.That(made.NX, Is.EqualTo(101));
                    Assert.That(made.NY, Is.EqualTo(101));
                    frm.SaveProject(gpp);
                }

                using (var frm = Window())
                {
                    frm.LoadProject(gpp);
                    var grids = Layers(frm).OfType<CurvilinearGrid>().ToList();
                    Assert.That(grids, Has.Count.EqualTo(1));
                    var opened = grids[0];
                    Assert.That(opened.NX, Is.EqualTo(made.NX));
                    Assert.That(opened.NY, Is.EqualTo(made.NY));
                    for (int i = 0; i < made.NX; i++)
                        for (int j = 0; j < made.NY; j++)
                        {
                            Assert.That(opened.Nodes[i, j].X, Is.EqualTo(made.Nodes[i, j].X).Within(1e-6));
                            Assert.That(opened.Nodes[i, j].Y, Is.EqualTo(made.Nodes[i, j].Y).Within(1e-6));
                        }
                }
            }
            finally
            {
                File.Delete(gpp);
            }
        }

        // Grid+'s Regular Grid at 105.8 E, 21 N: 10 x 10 km in UTM 48N with 100 m cells (its dialog
        // confirmed with OK as soon as it is up).
        private static global::GridPlus.RegularGrid MakeRegularGrid(frmMain frm)
        {
            ConfirmWhenUp<frmRegularGrid>();
            typeof(frmMain).GetMethod("CreateRegularGrid", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { new Point3D(105.8, 21.0) });
            return Layers(frm).OfType<global::GridPlus.RegularGrid>().Single();
        }

        // Refined, then exported by Export To EFDC (CurvilinearGrid.WriteToFileEFDC, after its folder
        // dialog: dxdy.inp, lxly.inp, corners.inp), the grid is read back by the EFDC grid import
        // (EFDC_Grid.LoadEFDCGrid) node for node.
        [Test]
        public void ARegularGridExportedToEfdcIsImportedWithTheSameCells()
        {
            string folder = Path.Combine(Path.GetTempPath(), "efdc-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            try
            {
                using (var frm = Window())
                {
                    var made = MakeRegularGrid(frm);
                    // Refine Grid on the whole grid, by 2 each way (the factors offered as the
                    // dialog opens).
                    GridRefine.MFAC = GridRefine.NFAC = 2;
                    ConfirmWhenUp<frmFactors>();
                    Invoke(frm, "RefineGridBlock_Click");
                    Assert.That(made.NX, Is.EqualTo(201));
                    Assert.That(made.NY, Is.EqualTo(201));
                    made.WriteToFileEFDC(Path.Combine(folder, "Select Folder"), made.CoordSys);

                    var imported = new EFDC_Grid(null);
                    imported.LoadEFDCGrid(Path.Combine(folder, "dxdy.inp"), false);
                    Assert.That(imported.NX, Is.EqualTo(made.NX));
                    Assert.That(imported.NY, Is.EqualTo(made.NY));
                    for (int i = 0; i < made.NX; i++)
                        for (int j = 0; j < made.NY; j++)
                        {
                            Assert.That(imported.Nodes[i, j].X, Is.EqualTo(made.Nodes[i, j].X).Within(1e-3), "X " + i + "," + j);
                            Assert.That(imported.Nodes[i, j].Y, Is.EqualTo(made.Nodes[i, j].Y).Within(1e-3), "Y " + i + "," + j);
                        }
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // An EFDC grid layer with no model and no cells read, its 3 x 3 nodes set 100 m apart,
        // exported to EFDC: cell.inp is written too, its map holding the 4 cells as wet (5).
        [Test]
        public void AnEfdcGridMadeFromNodesWritesItsCellMap()
        {
            string folder = Path.Combine(Path.GetTempPath(), "efdc-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            try
            {
                var grid = new EFDC_Grid(null);
                grid.SetGridSize(3, 3, true);
                foreach (var n in grid.Nodes) { n.X = 1000 + 100 * n.I; n.Y = 2000 + 100 * n.J; n.Flag = 1; }
                grid.WriteToFileEFDC(Path.Combine(folder, "Select Folder"), null);
                string cellInp = Path.Combine(folder, "cell.inp");
                Assert.That(File.Exists(cellInp), Is.True);
                Assert.That(File.ReadLines(cellInp).Skip(4).Sum(l => l.Substring(5).Count(c => c == '5')), Is.EqualTo(4));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        // Create Grid from Splines: four straight splines crossing in a 0.05 x 0.05 degree square,
        // drawn in a new spline layer, give a curvilinear grid (the Grid Points dialog confirmed as
        // it opens) whose corner nodes are the splines' four crossings.
        [Test]
        public void FourSplinesGiveAGridCorneredAtTheirCrossings()
        {
            using (var frm = Window())
            {
                Invoke(frm, "CreateNewSplineLayerClick");
                var splines = Layers(frm).OfType<SplineLayer>().Single();
                foreach (var (x1, y1, x2, y2) in new[] { (105.79, 21.00, 105.86, 21.00), (105.79, 21.05, 105.86, 21.05),
                                                         (105.80, 20.99, 105.80, 21.06), (105.85, 20.99, 105.85, 21.06) })
                    splines.AddSpline(new System.Collections.Generic.List<Point3D> {
                        new Point3D(x1, y1), new Point3D(0.5 * (x1 + x2), 0.5 * (y1 + y2)), new Point3D(x2, y2) });

                ConfirmWhenUp<frmFactors>();
                Invoke(frm, "GenerateCurvilinearGrid_Click");

                var grid = Layers(frm).OfType<CurvilinearGrid>().Single();
                Assert.That(grid.NX, Is.GreaterThan(2));
                Assert.That(grid.NY, Is.GreaterThan(2));
                var corners = new[] { grid.Nodes[0, 0], grid.Nodes[grid.NX - 1, 0], grid.Nodes[0, grid.NY - 1], grid.Nodes[grid.NX - 1, grid.NY - 1] }
                    .Select(n => (Math.Round(n.X, 6), Math.Round(n.Y, 6))).OrderBy(c => c).ToArray();
                Assert.That(corners, Is.EqualTo(new[] { (105.80, 21.00), (105.80, 21.05), (105.85, 21.00), (105.85, 21.05) }));
            }
        }

        // Four splines as above, but the right one doubles back across the bottom one, (105.85,21.06)
        // (105.85,20.99) (105.83,21.02): no grid is made, and the user is told that two splines cross
        // more than once.
        [Test]
        public void SplinesCrossingTwiceAreReported()
        {
            var saved = EVRALIX.Common.SystemHelpers.DialogService.Impl;
            var shown = new Ok();
            EVRALIX.Common.SystemHelpers.DialogService.Impl = shown;
            try
            {
                using (var frm = Window())
                {
                    Invoke(frm, "CreateNewSplineLayerClick");
                    var splines = Layers(frm).OfType<SplineLayer>().Single();
                    foreach (var line in new[] { new[] { (105.79, 21.00), (105.825, 21.00), (105.86, 21.00) },
                                                 new[] { (105.79, 21.05), (105.825, 21.05), (105.86, 21.05) },
                                                 new[] { (105.80, 20.99), (105.80, 21.025), (105.80, 21.06) },
                                                 new[] { (105.85, 21.06), (105.85, 20.99), (105.83, 21.02) } })
                        splines.AddSpline(line.Select(p => new Point3D(p.Item1, p.Item2)).ToList());

                    ConfirmWhenUp<frmFactors>();
                    Invoke(frm, "GenerateCurvilinearGrid_Click");

                    Assert.That(Layers(frm).OfType<CurvilinearGrid>(), Is.Empty);
                    Assert.That(shown.Text, Does.Contain("intersect each other more than one time"));
                }
            }
            finally
            {
                EVRALIX.Common.SystemHelpers.DialogService.Impl = saved;
            }
        }

        class Ok : EVRALIX.Common.SystemHelpers.IDialogService
        {
            public string Text;
            public EVRALIX.Common.SystemHelpers.MsgResult Show(string text, string caption, EVRALIX.Common.SystemHelpers.MsgButtons buttons,
                EVRALIX.Common.SystemHelpers.MsgIcon icon, object owner = null) { Text = text; return EVRALIX.Common.SystemHelpers.MsgResult.Ok; }
        }

        // OK on the first dialog of type T to come up (the timer runs in the dialog's own loop).
        private static void ConfirmWhenUp<T>() where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dlg = Application.OpenForms.OfType<T>().FirstOrDefault();
                if (dlg != null) { timer.Stop(); timer.Dispose(); ((Button)dlg.AcceptButton).PerformClick(); }
            };
            timer.Start();
        }

        private static void Invoke(frmMain frm, string handler)
        {
            typeof(frmMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { null, EventArgs.Empty });
        }

        private static frmMain Window()
        {
            var frm = new frmMain();
            // The view's GL context, current as when the window is up.
            var gl = (OpenTK.WinForms.GLControl)typeof(frmMain).GetField("glControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
            _ = gl.Handle;
            gl.MakeCurrent();
            typeof(frmMain).GetField("m_Undo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(frm, new UndoRedo(Layers(frm), "Grid"));
            return frm;
        }

        private static LayerManager Layers(frmMain frm)
        {
            return (LayerManager)typeof(frmMain).GetField("m_layers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);
        }
    }
}
