using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis on a sigma-grid model the main window opened (ViewTestModel: 5 x 3 cells, bed
    // -5 m falling 0.5 m a column, EE_WS.OUT at days 1, 2, 3, 2 m deep then 0.5 m deeper a column
    // each day), with stations as the Define dialogs leave them (EE_Calibration.GetParams): the
    // vertical-profile and cruise profile windows as the tree's menu opens them, and Auto Generate.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ModelAnalysisPlotsTests
    {
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        private IDialogService m_saved;
        private string m_folder;
        private frmMain m_main;
        private Model m_model;
        private Cell m_cell;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Quiet();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-analysis-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_main = ViewTestModel.Open(m_folder, 3);
            m_model = (Model)m_main.ActiveModel;
            m_model.JsonInputData.RunControl.Timing.Length = 3;
            m_cell = m_model.Grid.Cells.First(c => c != null && c.Col == 4 && c.Row == m_model.Grid.Cells.Where(k => k != null).Min(k => k.Row));
        }

        [TearDown]
        public void CloseModel()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is frmMain)).ToList()) f.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        private Station Stn(ComparisonType type, string name, string code, string file)
        {
            var stn = new Station { Name = name, X = m_cell.Xc, Y = m_cell.Yc, Type = type, IsUsed = true, GrpID = 1, FileData = file, ViewParID = code };
            EE_Calibration.GetParams(m_model, stn, type, code);
            return stn;
        }

        // Runs plot and takes the profile window it opens (modal, or inside the main window): its charts.
        private List<EFDCChart> ProfileWindow(Action plot)
        {
            List<EFDCChart> charts = null;
            Action take = () =>
            {
                var frm = Application.OpenForms.OfType<frmPlotCalibVP>().Concat(m_main.MdiChildren.OfType<frmPlotCalibVP>()).FirstOrDefault();
                if (frm == null || charts != null) return;
                charts = frm.MTChart.ListCharts.ToList();
                frm.Close();
            };
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => { if (Application.OpenForms.OfType<frmPlotCalibVP>().Any(f => f.Visible)) { timer.Stop(); take(); } };
                timer.Start();
                plot();
            }
            take();
            return charts;
        }

        // View Vertical Profile Plots of a speed station (EE_VEL.OUT of one layer, U 0.3 and V 0.4 on
        // every face, so 0.5 at a cell with east and north neighbours) and an observed profile at day 2.
        [Test]
        public void TheVerticalProfilePlotOpensOnASigmaModel()
        {
            Grid grid = m_model.Grid;
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", FileOut.Out_VEL))))
            {
                w.Write(8400); w.Write(36 + 16 * (grid.LC + 3)); w.Write(16 + 12 * grid.LC); w.Write(0); w.Write(grid.LC);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(grid.LC);
                for (int b = 0; b < 4 * (grid.LC + 3); b++) w.Write(1f);
                for (int t = 0; t < 3; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(0);
                    foreach (float v in new[] { 0.3f, 0.4f, 0f }) for (int l = 0; l < grid.LC; l++) w.Write(v);
                }
            }
            // EE_WC.OUT of a hydrodynamics-only run (no constituents: one field a snapshot), which
            // the profile extraction needs.
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", "EE_WC.OUT"))))
            {
                foreach (int v in new[] { 8400, 112, 8 + 4 * grid.LC, 0, grid.LC, grid.IC, grid.JC, 1, 1, grid.LC }) w.Write(v);
                for (int i = 0; i < 14; i++) w.Write(0);
                w.Write(0f); w.Write(0); w.Write(0); w.Write(0);
                for (int t = 0; t < 3; t++) { w.Write(1.0 + t); for (int l = 0; l < grid.LC; l++) w.Write(0f); }
            }
            m_model.CheckOutput();
            m_model.ActivateQuantities();
            string obs = Path.Combine(m_folder, "vp.dat");
            File.WriteAllText(obs, $"2 {m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(2):yyyy-MM-dd} 00:00\n1.5 0.5\n0.45 0.55\n");
            m_model.CalVP = new List<Station> { Stn(ComparisonType.VP, "VP one", "1702", obs) };

            var charts = ProfileWindow(() => CalibPlots.Calib_TSPlots(m_main, m_model, 0, ComparisonType.VP));

            // Day 2: 2 + 0.5 x Col deep; the observed depths stand below that surface, the model's
            // one layer at mid-depth.
            double depth = 2 + 0.5 * m_cell.Col, surface = m_cell.BELV + depth;
            Assert.That(charts, Has.Count.EqualTo(1));
            var series = charts[0].Series;
            Assert.That(series[0].Points.Select(p => p.X), Is.EqualTo(new[] { 0.45, 0.55 }).Within(1e-4));
            Assert.That(series[0].Points.Select(p => p.Y), Is.EqualTo(new[] { surface - 1.5, surface - 0.5 }).Within(1e-4));
            Assert.That(series[1].Points.Select(p => p.X), Is.EqualTo(new[] { 0.5 }).Within(1e-4));
            Assert.That(series[1].Points.Select(p => p.Y), Is.EqualTo(new[] { m_cell.BELV + depth / 2 }).Within(1e-4));
            Assert.That(series.First(s => s.Title == "Watersurface").Points[0].Y, Is.EqualTo(surface).Within(1e-4));
        }

        // View Cruise Profile Plots of a track of three depth profiles at day 2 and a second station
        // whose file is not given.
        [Test]
        public void TheCruiseProfilePlotOpensAndAStationWithoutAFileShowsNothing()
        {
            string obs = Path.Combine(m_folder, "cruise.dat");
            double y = m_cell.Yc;
            File.WriteAllText(obs, $"* time x y z value\n2 1150 {y} 0.5 0.5\n2 1150 {y} 1.5 0.4\n2 1250 {y} 0.5 0.52\n2 1250 {y} 1.5 0.42\n2 1350 {y} 0.5 0.62\n2 1350 {y} 1.5 0.52\n");
            m_model.CalTrack = new List<Station> { Stn(ComparisonType.CR, "Cruise one", "1302", obs), Stn(ComparisonType.CR, "Cruise no file", "1302", "") };

            var menu = typeof(frmModelControl).GetMethod("PlotCruseProfile", BindingFlags.Instance | BindingFlags.NonPublic);
            EVRALIX.Common.IODiagnostic diag = null;
            using (var control = new frmModelControl(m_main, m_model, ref diag))
            {
                var charts = ProfileWindow(() => menu.Invoke(control, new object[] { new ToolStripMenuItem { Tag = (int)MainMenuItems.CruiseTracks }, EventArgs.Empty }));
                // The observed and the model section of the track.
                Assert.That(charts, Has.Count.EqualTo(2));
                Assert.That(charts.Select(c => c.cruiseCells.Count), Has.All.GreaterThan(0));
            }
            Assert.That(m_model.CalTrack[1].CruiseData, Is.Null);
            Assert.That(m_model.CalTrack[1].CruiseResult, Is.Null);
        }

        // View Cruise Profile Plots of a track observed at day 1.7, between the outputs of days 1 and 2:
        // each model column stands on its bed up to the depth of one output, the nearest (day 2,
        // 2 + 0.5 x Col deep), as its values do.
        [Test]
        public void ACruiseColumnComesFromTheNearestOutput()
        {
            string obs = Path.Combine(m_folder, "cruise.dat");
            double y = m_cell.Yc;
            File.WriteAllText(obs, $"* time x y z value\n1.7 1150 {y} 0.5 0.5\n1.7 1150 {y} 1.5 0.4\n1.7 1250 {y} 0.5 0.52\n1.7 1250 {y} 1.5 0.42\n1.7 1350 {y} 0.5 0.62\n1.7 1350 {y} 1.5 0.52\n");
            m_model.CalTrack = new List<Station> { Stn(ComparisonType.CR, "Cruise one", "1302", obs) };

            var menu = typeof(frmModelControl).GetMethod("PlotCruseProfile", BindingFlags.Instance | BindingFlags.NonPublic);
            EVRALIX.Common.IODiagnostic diag = null;
            using (var control = new frmModelControl(m_main, m_model, ref diag))
                ProfileWindow(() => menu.Invoke(control, new object[] { new ToolStripMenuItem { Tag = (int)MainMenuItems.CruiseTracks }, EventArgs.Empty }));

            var cells = m_model.Grid.Cells.Where(c => c != null && Math.Abs(c.Yc - y) < 1 && c.Xc > 1100 && c.Xc < 1400).OrderBy(c => c.Xc);
            var tops = m_model.CalTrack[0].CruiseResult.SelectMany(c => c.Nodes.Take(4)).GroupBy(n => Math.Round(n.Item1, 1)).OrderBy(g => g.Key).Select(g => g.Max(n => n.Item2)).ToArray();
            Assert.That(tops, Is.EqualTo(cells.Select(c => c.BELV + 2 + 0.5 * c.Col).ToArray()).Within(1e-3));
        }

        // Model Analysis (frmAutoGenerate, as the tree's root opens it) with ASCII Report File chosen:
        // Generate on a water level station.
        [Test]
        public void AutoGenerateWritesItsPlotsIntoTheCalibPlotsFolderAndAnAsciiReport()
        {
            string obs = Path.Combine(m_folder, "ts.dat");
            File.WriteAllLines(obs, new[] { "Time WSEL", "1.5 -3.4", "2.5 -3.1" });
            m_model.CalTS = new List<Station> { Stn(ComparisonType.TS, "Gauge A", "1301", obs) };

            using (var frm = new frmAutoGenerate(m_model, false, (int)MainMenuItems.Output))
            {
                frm.Show();
                ((RadioButton)frm.Controls.Find("rbntxt", true)[0]).Checked = true;
                // The value format chosen in the statistics options (btnStats' dialog).
                frm.StatFormats = new[] { "F5", "yyyy-MM-dd HH:mm" };
                typeof(frmAutoGenerate).GetMethod("btnAutoGen_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
            }
            Assert.That(Directory.GetFiles(Path.Combine(m_folder, "#calib_plots"), "*.png").Select(Path.GetFileName),
                Is.EquivalentTo(new[] { "TS000_Gauge A_Water Elevation.png", "CP000_Gauge A_Water Elevation.png" }));
            Assert.That(Directory.GetFiles(Path.Combine(m_folder, "#calib_stats")).Select(Path.GetFileName), Is.EqualTo(new[] { "calibTS_stats.txt" }));
            Assert.That(File.ReadAllText(Path.Combine(m_folder, "#calib_stats", "calibTS_stats.txt")), Does.Contain(">1.94551<"));
        }
    }
}
