/*
 * Builds a 5 x 3 model of 100 m cells with one group of three drifters, writes it with SaveASCII
 * plus binary EE_WS.OUT and EE_DRIFTER.OUT files into a temporary folder, and reloads it through a
 * new main window. The tests therefore see only what was written and read back. Particle tests
 * bind a particle-count layer as the view does, move the view to a day, and render 500 x 300
 * bitmaps. Draw then turns red pixel columns into mark positions and finds the domain's extent
 * from its LightYellow background. One test reads oil density values from the parameter directly.
 * Another opens the layer's Properties item and edits the options form from a timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View of the 5 x 3 cell model (x 1000..1500, y 2000..2300) with particle tracking on:
    /// three drifters released at (1050, 2150), (1150, 2150), (1250, 2150) and an EE_DRIFTER.OUT
    /// (version 8400) of days 1 to 3 in which they move 100 m east a day.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewParticleTests
    {
        /// <summary>
        /// Answers every message with Yes so that no prompt blocks the STA thread.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// A per-test folder that holds the saved model and its #output files, deleted in TearDown.
        /// </summary>
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-lpt-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            // 6 x 4 nodes make 5 x 3 cells. Node x runs 1000..1500 and y runs 2000..2300, and the
            // bed deepens 0.5 m with each node column.
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5 - 0.5 * i; code[i, j] = 5; }
            // The grid is built from the nodes, and then its cell map and neighbour links are
            // checked, in that order.
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            // The model and grid are linked both ways, and the grid is marked ready before
            // anything is saved.
            var written = new Model(DateTime.Today) { Grid = grid };
            grid.Model = written;
            grid.IsReady = true;
            // Wind sheltering and the parameter list are set up on the written model before
            // SaveASCII runs.
            written.WindModule.InitWindSheltering();
            written.Parameters.AddParameters();
            var lpt = written.LPTModule;
            lpt.Enabled = true;
            lpt.ControlData.ISPD = 2;
            lpt.DrifterBeg = 0; lpt.DrifterEnd = 3; lpt.DrifterDelta = 1440;
            // One group numbered 1; every drifter below is put in it with Group = 1.
            lpt.DrifterGroup = new List<EEDrifterGroup> { new EEDrifterGroup(written, 1) };
            lpt.Drifters = new List<DrifterPosition>();
            for (int k = 0; k < 3; k++)
            {
                // Drifter k starts at x 1050, 1150 or 1250 (k = 0, 1, 2), at y 2150 and z -1, with
                // IDs 1 to 3.
                var d = new DrifterPosition(written, 1) { Group = 1, DayStart = 0, DayEnd = 3 };
                d.X[0] = 1050 + 100 * k; d.Y[0] = 2150; d.Z[0] = -1; d.ID = k + 1;
                lpt.Drifters.Add(d);
            }
            // The #output folder must exist before the two binary files are created in it.
            Directory.CreateDirectory(Path.Combine(m_folder, "#output"));
            // The work path is set before saving, so the model is written into the test folder.
            written.WorkPath = m_folder;
            written.SaveASCII(m_folder, null, null);
            // EE_WS.OUT: 2 m deep at days 1 to 3.
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", "EE_WS.OUT"))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * grid.LC); w.Write(grid.IC); w.Write(grid.JC); w.Write(grid.LC);
                // Three steps at days 1.0, 2.0 and 3.0, each holding one value per cell.
                for (int t = 0; t < 3; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(30f); w.Write(1);
                    for (int l = 0; l < grid.LC; l++) w.Write(2f);
                }
            }
            // EE_DRIFTER.OUT as OutputLPT reads it: header (version, header size, drifters, KC,
            // scale, oil), then per time the day, the count and per drifter ID, L, X, Y, Z (x 100).
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", "EE_DRIFTER.OUT"))))
            {
                // The header fields in the order listed above: 3 drifters, KC 1, scale 100, no
                // oil.
                w.Write(8400); w.Write(24); w.Write(3); w.Write(1); w.Write(100); w.Write(0);
                for (int t = 1; t <= 3; t++)
                {
                    // Each step begins with its day as a double and the drifter count.
                    w.Write((double)t); w.Write(3);
                    for (int k = 0; k < 3; k++)
                    {
                        // At day t, drifter k is at 1050 + 100 k + 100 t. For example, k = 2 at t
                        // = 3 gives 1550, which lies past the grid's east edge at 1500.
                        double px = 1050 + 100 * k + 100 * t, py = 2150;
                        // Null entries in Cells are skipped. Outside the grid no cell matches, and
                        // the L written is 0.
                        Cell cell = grid.Cells.FirstOrDefault(c => c != null && c.Contains(px, py));
                        // Positions are written as integers of centimetres, so 1150 m becomes
                        // 115000 and the z of -100 stands for -1 m.
                        w.Write(k + 1); w.Write(cell == null ? 0 : cell.ID + 1); w.Write((int)(px * 100)); w.Write((int)(py * 100)); w.Write(-100);
                    }
                }
            }
            // A new main window loads a new Model from the folder, so nothing from the written
            // model is reused in memory.
            m_main = new frmMain();
            m_main.LoadModel(new Model(DateTime.Today), m_folder);
            m_owner = new Form();
            // The view's owner is a plain form, and the view is shown before the tests add layers
            // to it.
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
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

        // The x (pixel) of each red particle mark, left to right, and the pixel columns of the
        // model domain (painted in the layer's background colour) in a 500 x 300 image.
        static (List<double> marks, int left, int right) Draw(frmView2D view)
        {
            // Every red pixel adds its column, so one column can appear many times. Distinct
            // removes the repeats below.
            var xs = new List<int>();
            // If no LightYellow pixel is found, left stays int.MaxValue and right stays -1.
            int left = int.MaxValue, right = -1;
            using (var bmp = view.GetBitmap(new Size(500, 300)))
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // Red is matched by thresholds, while the background must match
                        // LightYellow exactly.
                        if (c.R > 200 && c.G < 60 && c.B < 60) xs.Add(x);
                        if (c.ToArgb() == Color.LightYellow.ToArgb()) { left = Math.Min(left, x); right = Math.Max(right, x); }
                    }
            var marks = new List<double>();
            var blob = new List<int>();
            foreach (int x in xs.Distinct().OrderBy(v => v))
            {
                // Sorted columns more than 3 px apart start a new mark. For example, columns 100,
                // 101, 102, 150 and 151 give marks at 101 and 150.5.
                if (blob.Count > 0 && x - blob[blob.Count - 1] > 3) { marks.Add(blob.Average()); blob.Clear(); }
                blob.Add(x);
            }
            // The last group is closed after the loop ends.
            if (blob.Count > 0) marks.Add(blob.Average());
            return (marks, left, right);
        }

        [Test]
        public void ParticlesAreDrawnAtTheirPositionsAtEachTime()
        {
            Model model = m_main.ActiveModel;
            // The particle-count layer is bound the way the view binds 2DH layers, starting at day
            // 1 as step 1.
            var lpt = (LPTLayer)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.PCount },
                new TimeRef(1.0, 1), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(lpt);
            DateTime baseDate = model.JsonInputData.RunControl.Timing.BaseDate;
            // Day 1: the three drifters at x 1150, 1250, 1350; day 3: at 1350 and 1450 (the third
            // has left the grid at 1550).
            foreach ((int day, double[] xs) in new[] { (1, new[] { 1150.0, 1250, 1350 }), (3, new[] { 1350.0, 1450 }) })
            {
                // Moves the view to the base date plus the day, so the layer shows that day's
                // positions.
                m_view.UpdateTime(false, baseDate.AddDays(day), false);
                var (marks, left, right) = Draw(m_view);
                // The domain is 500 m wide (1000..1500), so this gives pixels per metre. For
                // example, a 400 px wide domain gives 0.8, and a drifter at 1150 is expected at
                // left + 120.
                double perMetre = (right - left + 1) / 500.0;
                // At day 3 only two marks are expected, because the third drifter is outside the
                // grid.
                Assert.That(marks.Count, Is.EqualTo(xs.Length), "day " + day);
                for (int k = 0; k < xs.Length; k++)
                    Assert.That(marks[k], Is.EqualTo(left + (xs[k] - 1000) * perMetre).Within(4), "day " + day);
            }
        }

        [Test]
        public void UsedRangeOfGroupOneKeepsTheParticlesOfGroupOne()
        {
            // Coloured by group with "used range" clipping and the range 1 to 1: the three
            // drifters of group 1 stay drawn at day 2.
            Model model = m_main.ActiveModel;
            var lpt = (LPTLayer)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.PCount },
                new TimeRef(1.0, 1), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(lpt);
            // The layer is coloured by group, clipped to its used range, and given fixed limits of
            // 1 to 1 instead of automatic ones.
            lpt.LayerOption = (int)LPTColorBy.byGrp;
            lpt.IsClipRange = true;
            lpt.ColorRamp.IsAuto = false;
            lpt.ColorRamp.SetLimits(1, 1);
            // At day 2 the drifters are at 1250, 1350 and 1450, all inside the grid, so clipping
            // alone decides whether they are drawn.
            m_view.UpdateTime(false, model.JsonInputData.RunControl.Timing.BaseDate.AddDays(2), false);
            Assert.That(Draw(m_view).marks.Count, Is.EqualTo(3));
        }

        [Test]
        public void ThreeOilParticlesInOneCellShowTheirGroupsDensity()
        {
            // The group spills oil of 900 kg/m3 and its three particles start in the cell of x
            // 1150: that cell shows 900 at the initial time, not the sum over its particles.
            Model model = m_main.ActiveModel;
            // The group is switched to an oil spill of density 900 on the loaded model, not on the
            // written one.
            model.LPTModule.DrifterGroup[0].OilSpill = true;
            model.LPTModule.DrifterGroup[0].Density = 900;
            Cell cell = model.Grid.Cells.First(c => c != null && c.Contains(1150.0, 2150.0));
            // All three drifters are moved into the cell of x 1150 at the initial time, with L set
            // to that cell's ID.
            foreach (DrifterPosition d in model.LPTModule.Drifters) { d.X[0] = 1150; d.L[0] = cell.ID; }
            var density = (EVRALIX.EFDC.Parameter.OilParams)model.GetParameter(Parameters.OilDensity);
            // Values at time 0.0 are read straight from the parameter, without going through a
            // layer.
            float[] values = density.GetValues(0.0, 0, 0, 0f);
            // Values are indexed by cell ID - 1. The expected 900 rules out a sum over three
            // particles, which would be 2700.
            Assert.That(values[cell.ID - 1], Is.EqualTo(900f));
        }

        [Test]
        public void PropertiesOpenTheParticleOptions()
        {
            // An editor is registered so that the Properties item can open a WinForms options
            // form.
            LayerSettingsEditor.Register(new WinFormsLayerSettingsEditor());
            Model model = m_main.ActiveModel;
            var lpt = (LPTLayer)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.PCount },
                new TimeRef(3.0, 3), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(lpt);
            Form opened = null;
            // This timer is local to the test, not the fixture's field, and is disposed in the
            // finally block even if the click throws.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Takes the first visible modal form, whatever its type, so the type check below
                // can report a wrong form.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal);
                if (f == null) return;
                timer.Stop();
                opened = f;
                // Any other form is closed so that the menu click returns and the assertion below
                // fails cleanly.
                if (!(f is frmLPTOptions)) { f.Close(); return; }
                // Reads the options form's private controls by name through reflection.
                Control Field(string name) => (Control)typeof(frmLPTOptions).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);
                Field("txtName").Text = "Particles A";
                ((Button)Field("btnOK")).PerformClick();
            };
            try
            {
                timer.Start();
                // The menu item is found by its exact text. The click blocks until the timer
                // closes the form.
                lpt.Menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Properties ...").PerformClick();
            }
            finally
            {
                timer.Dispose();
            }
            Assert.That(opened, Is.InstanceOf<frmLPTOptions>());
            // The new name typed in the form must reach the layer after OK.
            Assert.That(lpt.Name, Is.EqualTo("Particles A"));
        }
    }
}
