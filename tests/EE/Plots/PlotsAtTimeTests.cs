/*
 * Builds a 4 x 2 cell model by hand with kc equal layers and writes its water-surface and velocity
 * output for days 1, 2 and 3, so every value a plot shows can be worked out from Depth and U. The
 * tests build the vertical profile, longitudinal profile, 2DV and time series plots directly on a
 * plain parent form. They set the time through the plot's or the manager's time calls and compare
 * chart points with those formulas. The layout tests save a plot through SaveLayoutDialog and load
 * it into a new plot through LoadLayoutDialog. Messages are recorded, and the time series test
 * requires there be none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Plots
{
    // The plots of the main window's 2DV View, Vertical Profile, Longitudinal Profile and Time
    // Series menus on a model with output: each shows the values of the output files at its time.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlotsAtTimeTests
    {
        private sealed class Recorder : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return MsgResult.Ok; }
        }

        private IDialogService m_saved;
        private Recorder m_messages;
        private string m_folder;
        private Form m_parent;

        [SetUp]
        public void SetUp()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = m_messages = new Recorder();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-plots-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            // A plain form that owns the plots, disposed in TearDown.
            m_parent = new Form();
        }

        [TearDown]
        public void TearDown()
        {
            DialogService.Impl = m_saved;
            m_parent.Dispose();
            Directory.Delete(m_folder, true);
        }

        // Depth of a cell at snapshot t (days 1, 2, 3) and velocity of its layer k in EE_WS.OUT / EE_VEL.OUT.
        private static float Depth(Cell c, int t) => 2f + t + 0.5f * c.Col;
        /// <summary>
        /// t counts snapshots from 0. For a cell in column 2 at t 2 (day 3), Depth is 2 + 2 + 1 = 5
        /// m. At t 2, U is 0.3 for layer 0, 0.4 for layer 1 and 0.5 for layer 2; layer 0 is the one
        /// plotted lowest.
        /// </summary>
        private static float U(int k, int t) => 0.1f * (k + 1) + 0.1f * t;

        // 4 x 2 cells of 100 m, bed -5 m, kc layers, with three snapshots of output; the face
        // factors of EE_VEL.OUT are 1 and V and W are 0, so a cell with an east neighbour moves at U.
        private Model MakeModel(int kc, out ModelManager manager)
        {
            // 5 x 3 nodes 100 m apart make 4 x 2 cells.
            int n = 5, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new DateTime(2020, 1, 1));
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            // Cell map and neighbour links are built after the nodes are set; the vertical profile
            // test needs a cell whose East is set.
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            model.Grid = grid;
            grid.Model = model;
            grid.KC = kc;
            // kc layers each 1/kc thick, e.g. three of 1/3, with every cell sharing the same
            // array.
            grid.ControlData.GridVertical.GlobalDzc = Enumerable.Repeat(1f / kc, kc).ToArray();
            foreach (var c in grid.Cells) if (c != null) c.DZC = grid.ControlData.GridVertical.GlobalDzc;
            // n3 is the count of layer values per velocity component in one snapshot, lc times kc.
            int lc = grid.LC, n3 = lc * kc;
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, FileOut.Out_WS))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 3; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(30f); w.Write(1);
                    // One depth per cell, in cell index order.
                    for (int l = 0; l < lc; l++) w.Write(Depth(grid.Cells[l], t));
                }
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, FileOut.Out_VEL))))
            {
                // The header ends with IC, JC, kc and lc from the grid above.
                w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * n3); w.Write(0); w.Write(n3);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(kc); w.Write(lc);
                // 4 * (lc + 3) values of 1, the face factors the comment above names.
                for (int b = 0; b < 4 * (lc + 3); b++) w.Write(1f);
                for (int t = 0; t < 3; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(0);
                    // Per snapshot: U for each cell with its layers inside it in order k 0 upward,
                    // then 2 * n3 zeros for V and W.
                    for (int l = 0; l < lc; l++) for (int k = 0; k < kc; k++) w.Write(U(k, t));
                    for (int i = 0; i < 2 * n3; i++) w.Write(0f);
                }
            }
            model.WorkPath = m_folder;
            manager = new ModelManager();
            manager.Add(model);
            // The output is checked only after both files exist and the model is in the manager;
            // parameters are added before any test calls GetParameter.
            model.CheckOutput();
            model.Parameters.AddParameters();
            return model;
        }

        /// <summary>
        /// Calls an event handler by name, private or public, with the form as sender and empty
        /// arguments.
        /// </summary>
        private static void Click(Form form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, new object[] { form, EventArgs.Empty });

        [Test]
        public void The2DVWizardOffersTheVelocityQuantities()
        {
            var model = MakeModel(3, out var manager);
            var vmag = model.GetParameter(Parameters.VMAG);
            using (var wizard = new frmLProfile(model, manager, model.VSLayers, 0, null, true))
            {
                wizard.CreateControl();
                var groups = (ComboBox)wizard.Controls.Find("cbxGroups", true)[0];
                // Setting the group and reading the same value back shows it is one of the list's
                // values; VMAG must then be among the parameters listed.
                groups.SelectedValue = vmag.Group;
                Assert.That(groups.SelectedValue, Is.EqualTo(vmag.Group));
                var pars = (ComboBox)wizard.Controls.Find("cbxParameters", true)[0];
                Assert.That(pars.Items.Cast<object>(), Does.Contain(vmag));
            }
        }

        [Test]
        public void AVerticalProfileShowsTheFilesVelocitiesAtTheFilesLayersOfTheTimeShown()
        {
            var model = MakeModel(3, out var manager);
            // A cell with an east neighbour, so by the file comment it moves at U.
            Cell cell = model.Grid.Cells.First(c => c != null && c.East != null);
            // The main time control at the last output time.
            manager.UpdateTimes(model);
            // Index 2 is the third snapshot, day 3, the same time passed to VerticalProfilesPlot.
            manager.TimeArray.SetTimeIndex(2, null);
            using (var plot = new frmPlotVP(m_parent, model, manager))
            {
                plot.VPLayers.AddLayer(new EFDC_Layer(0, model, model.GetParameter(Parameters.VMAG)));
                plot.SelCells = new List<Cell> { cell };
                plot.VerticalProfilesPlot(null, 3.0, false);

                var points = plot.EFDC_Chart.Series[0].Points;
                // At t 2 the points' X are 0.3, 0.4 and 0.5, in layer order.
                Assert.That(points.Select(p => p.X), Is.EqualTo(new[] { U(0, 2), U(1, 2), U(2, 2) }).Within(1e-4));
                float d = Depth(cell, 2);
                // Y is the middle of each of three d/3 layers above the bed: d/6, d/2 and 5d/6;
                // with d 5 that is BELV + 0.833, 2.5 and 4.167.
                Assert.That(points.Select(p => p.Y), Is.EqualTo(new[] { cell.BELV + d / 6, cell.BELV + d / 2, cell.BELV + 5 * d / 6 }).Within(1e-4));
            }
        }

        [Test]
        public void ALongitudinalProfileFollowsTheMainTimeToTheValuesOfThatTime()
        {
            var model = MakeModel(1, out var manager);
            // The first cell by column then row; its column is what UpdateProfile and
            // LongitudinalProfiles get.
            Cell first = model.Grid.Cells.Where(c => c != null).OrderBy(c => c.Col).ThenBy(c => c.Row).First();
            using (var plot = new frmPlotLP(m_parent, model, manager))
            {
                var chart = plot.EFDC_Chart;
                chart.UpdateProfile(first.Col, 1);
                // The layer with a level, as the profile wizard gives it.
                var profile = new ChartProfile(chart, 0, model) { ViewLayer = new EFDC_Layer(1, model, model.GetParameter(Parameters.WSEL), "WSE") { Level = 0 } };
                chart.Profiles.Add(profile);
                var profiles = chart.Profiles;
                // GetCellProfiles fills profile.CellProfiles through the ref list, and the cells
                // are taken from it in its order.
                ChartProfile.GetCellProfiles(plot, model, chart, ref profiles);
                List<Cell> cells = profile.CellProfiles.Select(cp => cp.cell).ToList();
                // Drawn at day 1 first, so the values the assert reads can only come from the
                // later move to day 3.
                plot.LongitudinalProfiles(model, chart, cells, 1.0, 1, first.Col);
                plot.Selcells = cells;

                // What the main time control's UpdateTime hands on to, at day 3.
                plot.TSUpdateTime(3.0);

                // After the first point there must be one point per cell, each at BELV + Depth at
                // t 2, not at day 1; e.g. a column 2 cell sits at BELV + 5.
                var ys = chart.Series.Single().Points.Skip(1).Select(p => p.Y);
                Assert.That(ys, Is.EqualTo(cells.Select(c => (double)(c.BELV + Depth(c, 2)))).Within(1e-4));
            }
        }

        // A Save Layout or Load Layout dialog's OK on the path.
        private static void Layout(Form dialog, string path)
        {
            // The dialog is never shown; it is disposed once OK has run.
            using (dialog)
            {
                dialog.CreateControl();
                dialog.Controls.Find("txtPath", true)[0].Text = path;
                Click(dialog, "btnOK_Click");
            }
        }

        [Test]
        public void A2DVLayoutLoadedBackDrawsTheWholeLineAndFollowsTheMainTime()
        {
            var model = MakeModel(3, out var manager);
            manager.UpdateTimes(model);
            int row = model.Grid.Cells.First(c => c != null).Row;
            string path = Path.Combine(m_folder, "v.vsl");
            using (var plot = new frmPlot2DVView(m_parent, model, manager))
            {
                // As 2DV View > New View leaves it: a row, speed, the distance axis fixed.
                plot.timeControl1_GlobalCheck(null, EventArgs.Empty);
                var chart = plot.EFDC_Chart;
                chart.UpdateProfile(row, 2);
                chart.Profiles.Add(new ChartProfile(chart, 0, model) { ViewLayer = new EFDC_Layer(1, model, model.GetParameter(Parameters.VMAG)) });
                var profiles = chart.Profiles;
                ChartProfile.GetCellProfiles(plot, model, chart, ref profiles);
                // Drawn at DateBase + 2 days before the layout is saved.
                plot.UpdateTime(true, model.Timing.DateBase.AddDays(2.0), true);
                // Autoscale off, so the layout carries a fixed distance axis.
                chart.BottomAxis.AutoScale = false;
                Layout(new SaveLayoutDialog(plot, model, plot.LayoutFilter), path);
            }
            using (var plot = new frmPlot2DVView(m_parent, model, manager))
            {
                // Loaded at the first output time.
                manager.TimeArray.SetTimeIndex(0, null);
                // The manager is at index 0 (day 1) when the new plot starts and loads, so the
                // layout comes in at a time other than the one it was saved at.
                plot.timeControl1_GlobalCheck(null, EventArgs.Empty);
                Layout(new LoadLayoutDialog(plot, model, plot.LayoutFilter, false), path);
                // The main time control at the last output time.
                plot.UpdateTime(true, model.Timing.DateBase.AddDays(3.0));

                // DateBase + 3 days above is t 2 of the output files.
                var chart = plot.EFDC_Chart;
                var cells = chart.Profiles.Single().CellProfiles.Where(cp => cp.cell != null).ToList();
                // The vertical axis reaches the water surface of that time, and every cell's middle layer is drawn.
                Assert.That(cells.Select(cp => cp.cell.BELV + Depth(cp.cell, 2)).Max(), Is.LessThanOrEqualTo(chart.LeftAxis.MaxVal + 1e-4));
                // The highest day 3 water surface must fit under the vertical axis maximum, with
                // 1e-4 slack.
                using (var bmp = new Bitmap(600, 400))
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    chart.Draw(g, new RectangleF(0, 0, 600, 400), true, true);
                    foreach (var cp in cells)
                    {
                        // Boxs[1] is the middle of the three layers; its centre is turned into
                        // pixel coordinates and must not be white after drawing on white.
                        var box = cp.Boxs[1];
                        PointF p = chart.ScreenCoords(chart.BottomAxis, chart.LeftAxis, new DataPoint(box.Left + box.Width / 2, box.Top + box.Height / 2));
                        Assert.That(bmp.GetPixel((int)p.X, (int)p.Y).ToArgb(), Is.Not.EqualTo(Color.White.ToArgb()), "cell " + cp.cell.Col);
                    }
                }
            }
        }

        [Test]
        public void ALongitudinalProfileLayoutLoadedBackFollowsTheMainTime()
        {
            var model = MakeModel(1, out var manager);
            Cell first = model.Grid.Cells.Where(c => c != null).OrderBy(c => c.Col).ThenBy(c => c.Row).First();
            string path = Path.Combine(m_folder, "lp.lpl");
            List<Cell> cells;
            using (var plot = new frmPlotLP(m_parent, model, manager))
            {
                var chart = plot.EFDC_Chart;
                chart.UpdateProfile(first.Col, 1);
                var profile = new ChartProfile(chart, 0, model) { ViewLayer = new EFDC_Layer(1, model, model.GetParameter(Parameters.WSEL), "WSE") { Level = 0 } };
                chart.Profiles.Add(profile);
                var profiles = chart.Profiles;
                ChartProfile.GetCellProfiles(plot, model, chart, ref profiles);
                cells = profile.CellProfiles.Select(cp => cp.cell).ToList();
                plot.LongitudinalProfiles(model, chart, cells, 1.0, 1, first.Col);
                // Saved right after the profile is drawn at day 1.
                Layout(new SaveLayoutDialog(plot, model, plot.LayoutFilter), path);
            }
            using (var plot = new frmPlotLP(m_parent, model, manager))
            {
                // The new plot gets its profile only from the layout file.
                Layout(new LoadLayoutDialog(plot, model, plot.LayoutFilter, false), path);
                // What the main time control's UpdateTime hands on to, at day 3.
                plot.TSUpdateTime(3.0);

                var ys = plot.EFDC_Chart.Series.Single().Points.Skip(1).Select(p => p.Y);
                Assert.That(ys, Is.EqualTo(cells.Select(c => (double)(c.BELV + Depth(c, 2)))).Within(1e-4));
            }
        }

        [Test]
        public void ATimeSeriesLayoutLoadedFromTheMainMenuComesBackWithItsCellsAndValues()
        {
            var model = MakeModel(1, out var manager);
            // The first two cells in index order, one series each.
            var cells = model.Grid.Cells.Where(c => c != null).Take(2).ToList();
            string path = Path.Combine(m_folder, "ts.tsl");
            using (var plot = new frmPlotTS(m_parent, model, manager))
            {
                model.TSLayers.AddLayer(new EFDC_Layer(0, model, model.GetParameter(Parameters.WSEL)));
                plot.TimeseriesPlot(model.TSLayers, cells, 1, 3, null, false);
                using (var save = new SaveLayoutDialog(plot, model, plot.LayoutFilter))
                {
                    save.CreateControl();
                    save.Controls.Find("txtPath", true)[0].Text = path;
                    Click(save, "btnOK_Click");
                }
            }
            // As Time Series > Load Layout does: a new plot, and the dialog with its settings on;
            // without and with Load Saved Data.
            foreach (bool data in new[] { false, true })
            using (var plot = new frmPlotTS(m_parent, model, manager))
            using (var load = new LoadLayoutDialog(plot, model, plot.LayoutFilter, false))
            {
                // Run twice, with Load Saved Data off then on, each time on a new plot and dialog.
                load.CreateControl();
                ((CheckBox)load.Controls.Find("chkLoadData", true)[0]).Checked = data;
                load.Controls.Find("txtPath", true)[0].Text = path;
                Click(load, "btnOK_Click");

                // Any message during the save or either load fails here.
                Assert.That(m_messages.Shown, Is.Empty);
                var series = plot.EFDC_Chart.Series;
                // Each series must hold its cell's three surfaces, BELV + Depth at t 0, 1 and 2; a
                // column 1 cell gives BELV + 2.5, 3.5 and 4.5.
                Assert.That(series.Select(s => s.Points.Select(p => p.Y)), Is.EqualTo(cells.Select(c => Enumerable.Range(0, 3).Select(t => (double)(c.BELV + Depth(c, t))))).Within(1e-4));
                // The title numbers cells from one: ID 0 shows as "Cell: 1".
                Assert.That(series[0].Title, Does.StartWith("Cell: " + (cells[0].ID + 1)));
            }
        }
    }
}
