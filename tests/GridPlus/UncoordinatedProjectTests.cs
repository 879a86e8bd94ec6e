using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using GridPlus;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+ as Tools > Edit Grid with Grid+ opens it on a model with no coordinate system
    // (new frmMain(model)): no project system. A Delft3D grid dropped on it (LoadGridFromFile), its
    // projection prompt cancelled, has none either. The jobs run from their menu handlers, file
    // dialogs answered, messages answered OK; the windows are not shown (undo store and GL context
    // made here as their Load makes them).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class UncoordinatedProjectTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }
        // Posts to the loop of the thread that made the control (Mono's WinForms context posts to
        // the first thread that made one, an earlier test's).
        class ThisThread : System.Threading.SynchronizationContext
        {
            readonly Control m_c;
            public ThisThread(Control c) { m_c = c; _ = c.Handle; }
            public override void Post(System.Threading.SendOrPostCallback d, object state) => m_c.BeginInvoke(d, state);
        }
        string m_dir;
        frmMain m_frm;
        IDialogService m_saved;

        [SetUp]
        public void Open()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "gp-nocrs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_frm = Window(EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel());
            // 3 x 3 nodes, 100 m by 80 m cells, at (1000, 2000).
            string grd = Path.Combine(m_dir, "g1.grd");
            File.WriteAllLines(grd, new[] { "Coordinate System = Cartesian", "       3       3", " 0 0 0",
                " ETA=    1  1000 1100 1200", " ETA=    2  1000 1100 1200", " ETA=    3  1000 1100 1200",
                " ETA=    1  2000 2000 2000", " ETA=    2  2080 2080 2080", " ETA=    3  2160 2160 2160" });
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Call("LoadGridFromFile", grd, ".grd");
        }

        [TearDown]
        public void Close()
        {
            m_frm.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_dir, true);
        }

        [Test]
        public void SavedProjectOpensWithBothGrids()
        {
            string gpp = Path.Combine(m_dir, "p.gpp");
            Menu("saveProjectAsToolStripMenuItem_Click", gpp);
            using (var frm = Window(null))
            {
                frm.LoadProject(gpp);
                Assert.That(Layers(frm).OfType<CurvilinearGrid>().Select(g => g.Name).ToList(), Has.Count.EqualTo(2).And.Contains("g1"));
            }
        }

        [Test]
        public void ModelGridExportsToShapefileWithNoProjectionFile()
        {
            Select(Get("m_efdc_grid"));
            Menu("exportToShapefileToolStripMenuItem_Click", Path.Combine(m_dir, "m.shp"));
            Assert.That(Directory.GetFiles(m_dir, "m.*").Select(Path.GetExtension), Is.EquivalentTo(new[] { ".shp", ".shx", ".dbf", ".cpg" }));
        }

        [Test]
        public void AllVisibleGridsExportToJson()
        {
            string json = Path.Combine(m_dir, "g.json");
            Menu("mnuExportJSONAllGrids_Click", json);
            var grids = (JArray)JObject.Parse(File.ReadAllText(json))["grids"];
            Assert.That(grids, Has.Count.EqualTo(2));
            // The model's grid (EFDC_Grid, zone 0) has no system either.
            Assert.That(grids.Select(g => (string)g["coordsys"]), Is.All.Empty);
        }

        // File > Save Project As with an imported DEM and scatter data: the project opens with both.
        [Test]
        public void SavedProjectOpensWithItsDemAndScatterData()
        {
            ImportDem();
            string xyz = Path.Combine(m_dir, "s.xyz"), gpp = Path.Combine(m_dir, "p.gpp");
            File.WriteAllLines(xyz, new[] { "1000.0 2000.0 -1.00", "1100.0 2000.0 -2.00", "1000.0 2080.0 -3.00" });
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Menu("importScatterDataToolStripMenuItem_Click", xyz);
            Menu("saveProjectAsToolStripMenuItem_Click", gpp);
            using (var frm = Window(null))
            {
                frm.LoadProject(gpp);
                Assert.That((Layers(frm).OfType<DemLayer>().Single().NX, Layers(frm).OfType<ScatterLayer>().Single().Objects.Count), Is.EqualTo((4, 3)));
            }
        }

        // An ESRI ASCII grid with its keys in lower case, as ArcGIS writes it, over the grid.
        private DemLayer ImportDem()
        {
            string asc = Path.Combine(m_dir, "dem.asc");
            File.WriteAllText(asc, "ncols 4\nnrows 3\nxllcorner 900\nyllcorner 1900\ncellsize 200\nNODATA_value -9999\n-1 -2 -3 -4\n-2 -3 -4 -5\n-3 -4 -5 -6\n");
            WhenUp("frmProjection", f => { f.Close(); return true; });
            Menu("importDEMToolStripMenuItem_Click", asc);
            return Layers(m_frm).OfType<DemLayer>().Single();
        }

        [Test]
        public void LowerCaseEsriAsciiDemIsRead()
        {
            var dem = ImportDem();
            Assert.That((dem.NX, dem.NY), Is.EqualTo((4, 3)));
            Assert.That((dem.Bounds.Min.Z, dem.Bounds.Max.Z), Is.EqualTo((-6.0, -1.0)));
        }

        // Data > Grid Bathymetry Interpolation: its dialog opens, Interpolate, then OK.
        [Test]
        public void BathymetryIsInterpolatedOntoTheGrid()
        {
            ImportDem();
            var grid = Layers(m_frm).OfType<CurvilinearGrid>().Single(g => g.Name == "g1");
            Select(grid);
            // The worker reports back through this thread's loop, as on the program's UI thread.
            var saved = System.Threading.SynchronizationContext.Current;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new ThisThread(m_frm));
            int ticks = 0;
            WhenUp("frmTopoInterp", f =>
            {
                var ok = (Button)Field(f, "btnOK");
                if (ok.Enabled) { ok.PerformClick(); return true; }
                if (ticks > 300) { f.Close(); return true; }
                if (ticks++ == 0) ((Button)Field(f, "btnInterp")).PerformClick();
                return false;
            });
            Call("interpolateBathymetryToolStripMenuItem_Click", null, EventArgs.Empty);
            System.Threading.SynchronizationContext.SetSynchronizationContext(saved);
            Assert.That(grid.Node(0, 0).Z, Is.EqualTo(-3).Within(1e-6));
        }

        // Grid > Show Grid Properties > Cell Area: the colour bar's caption holds the mean area once
        // the grid is drawn.
        [Test]
        public void CellAreaCaptionShowsTheMean()
        {
            var grid = Layers(m_frm).OfType<CurvilinearGrid>().Single(g => g.Name == "g1");
            Call("ShowGridProperties_Click", Get("cellAreaToolStripMenuItem"), EventArgs.Empty);
            grid.Draw((EVRALIX.Common.OpenGL.Viewer)Get("m_viewer"));
            Assert.That(grid.ColorBar.Caption, Is.EqualTo("Cell Area, Mean: 8000.00 (m²)"));
        }

        // View full layer extent takes the whole of the model grid (4 x 3 nodes, to 1300, 2200).
        [Test]
        public void FullExtentTakesTheWholeModelGrid()
        {
            Call("btnViewExtent_Click", null, EventArgs.Empty);
            Assert.That((Layers(m_frm).Bounds.Max.X, Layers(m_frm).Bounds.Max.Y), Is.EqualTo((1300.0, 2200.0)));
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
        private void Call(string method, params object[] args) => typeof(frmMain).GetMethod(method, Any).Invoke(m_frm, args);

        private static frmMain Window(EVRALIX.EFDC.Model model)
        {
            var frm = new frmMain(model);
            var gl = (OpenTK.WinForms.GLControl)typeof(frmMain).GetField("glControl1", Any).GetValue(frm);
            _ = gl.Handle;
            gl.MakeCurrent();
            typeof(frmMain).GetField("m_Undo", Any).SetValue(frm, new global::GridPlus.UndoRedo(Layers(frm), "Grid"));
            return frm;
        }

        private static LayerManager Layers(frmMain frm) => (LayerManager)typeof(frmMain).GetField("m_layers", Any).GetValue(frm);
    }
}
