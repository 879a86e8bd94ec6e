using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Linkages;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis jobs on the model the main window opened (ViewTestModel: 5 x 3 cells of 100 m,
    // bed -5 m falling 0.5 m a column, EE_WS.OUT at days 1, 2, 3, 2 m deep then 0.5 m deeper a
    // column each day): HF stations after reopening, a TS row with no file, VP station paging, Run,
    // its run-finished question and Run with auto-generate on the solver stand-in, the cruise profile.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ModelAnalysisJobsTests
    {
        class Quiet : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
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
            m_folder = Path.Combine(Path.GetTempPath(), "ee-jobs-" + Guid.NewGuid().ToString("N"));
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

        // Runs open and looks at the window of type T it opens (modal, or inside the main window), then closes it.
        private void Window<T>(Action open, Action<T> look) where T : Form
        {
            bool seen = false;
            Action take = () =>
            {
                var frm = Application.OpenForms.OfType<T>().Concat(m_main.MdiChildren.OfType<T>()).FirstOrDefault();
                if (frm == null || seen) return;
                seen = true;
                look(frm);
                frm.Close();
            };
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => { if (Application.OpenForms.OfType<T>().Any(f => f.Visible)) take(); };
                timer.Start();
                open();
            }
            take();
            Assert.That(seen, Is.True, typeof(T).Name + " did not open");
        }

        // An HF subset of one named point, saved and opened again: the point keeps its name, so
        // the HF extraction finds the station's cell in the subset.
        [Test]
        public void AnHFSubsetKeepsItsPointsAfterTheModelIsSavedAndOpenedAgain()
        {
            var subset = new TimeSeriesSubset { JDate = 1, Duration = 48, Interval = 60 };
            subset.Cells.X.Add(m_cell.Col); subset.Cells.Y.Add(m_cell.Row); subset.Cells.Names.Add("HFpt1");
            m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Add(subset);
            m_model.SaveASCII(m_folder, null, null);

            var loaded = new Model(DateTime.Today) { WorkPath = m_folder };
            loaded.SetEFDC_Type();
            loaded.LoadASCII(m_folder, null, null, true);

            Assert.That(loaded.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Single().Cells.Names, Is.EqualTo(new[] { "HFpt1" }));
            Assert.That(EVRALIX.EFDC.Parameter.Parameter.GetLocationHF(loaded.Grid.Cell(m_cell.Col, m_cell.Row), loaded, out int sub), Is.EqualTo(0));
        }

        // An HF subset that begins at 01:30 on day 1 (1.0625), exported to subset.inp and imported
        // again: it still begins then.
        [Test]
        public void AnHFSubsetKeepsItsBeginTimeThroughExportAndImport()
        {
            var subsets = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets;
            var subset = new TimeSeriesSubset { JDate = 1.0625, Duration = 48, Interval = 60 };
            subset.Cells.X.Add(m_cell.Col); subset.Cells.Y.Add(m_cell.Row); subset.Cells.Names.Add("HFpt1");
            subsets.Add(subset);
            string file = Path.Combine(m_folder, "subset.inp");
            m_model.Linkage.WriteSubset(file);
            subsets.Clear();

            m_model.Linkage.ReadSubset(file);

            Assert.That(subsets.Single().JDate, Is.EqualTo(1.0625));
        }

        // View Time-Series Plots with a second row whose data file was never given.
        [Test]
        public void TheTimeSeriesPlotOpensWithARowThatHasNoFile()
        {
            string obs = Path.Combine(m_folder, "ts.dat");
            File.WriteAllLines(obs, new[] { "Time WSEL", "1.5 -3.4", "2.5 -3.1" });
            m_model.CalTS = new List<Station> { Stn(ComparisonType.TS, "Gauge A", "1301", obs), Stn(ComparisonType.TS, "No file", "1301", null) };

            Window<frmPlotCalibTS>(() => CalibPlots.Calib_TSPlots(m_main, m_model, 0, ComparisonType.TS),
                plot => Assert.That(plot.EFDC_Chart.Series.Count, Is.GreaterThan(0)));
            Assert.That(m_model.CalTS[1].Data.Data, Is.Empty);
        }

        // The main window's Next/Previous Station on a profile window of three stations.
        [Test]
        public void NextAndPreviousStationStepOneStation()
        {
            using (var plot = new frmPlotCalibVP(null, m_model) { Groups = new List<int> { 1, 2, 3 } })
            {
                var pages = new List<int>();
                foreach (bool next in new[] { true, true, true, false })
                {
                    if (next) plot.btnNextStation_Click(plot, EventArgs.Empty); else plot.btnPreviousStation_Click(plot, EventArgs.Empty);
                    pages.Add(plot.GroupIdx + 1);
                }
                Assert.That(pages, Is.EqualTo(new[] { 2, 3, 3, 2 }));
            }
        }

        // Run (frmRun, handed the main window as Model > Run does) on the solver stand-in with
        // Auto-generate ticked: once the run's flag file has come and gone, the main window's
        // watcher writes the plots and statistics into their folders.
        [Test]
        public void RunWithAutoGenerateWritesThePlotsAndStatisticsWhenTheRunEnds()
        {
            string obs = Path.Combine(m_folder, "ts.dat");
            File.WriteAllLines(obs, new[] { "Time WSEL", "1.5 -3.4", "2.5 -3.1" });
            m_model.CalTS = new List<Station> { Stn(ComparisonType.TS, "Gauge A", "1301", obs) };
            m_model.isAutoGen = true;
            string plots = Path.Combine(m_folder, "#calib_plots"), stats = Path.Combine(m_folder, "#calib_stats");
            Run(() => Directory.Exists(stats) && Directory.GetFiles(stats).Length > 0);
            Assert.That(Directory.GetFiles(plots, "*.png").Select(Path.GetFileName), Does.Contain("TS000_Gauge A_Water Elevation.png"));
            Assert.That(Directory.GetFiles(stats).Select(Path.GetFileName), Has.Some.StartsWith("calibTS_stats"));
            Assert.That(Directory.GetFiles(m_folder).Where(f => f.Contains("\\")), Is.Empty);
        }

        // Run without auto-generate: once the run has ended, the main window asks whether to load
        // its results.
        [Test]
        public void RunAsksToLoadTheResultsWhenTheRunEnds()
        {
            bool asked = false;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    var question = Application.OpenForms.OfType<frmAutoCloseDialog>().FirstOrDefault(f => f.Visible);
                    if (question == null) return;
                    asked = true;
                    question.Close();
                };
                timer.Start();
                Run(() => asked);
            }
            Assert.That(asked, Is.True);
        }

        // Runs the model on the solver stand-in from frmRun, handed the main window as Model > Run
        // does, and waits up to 40 s for done.
        private void Run(Func<bool> done)
        {
            IntPtr handle = m_main.Handle;
            string exeBefore = frmRun.EFDC_EXE;
            try
            {
                using (var frm = new frmRun(m_model, null, null) { parent = m_main })
                {
                    frmRun.EFDC_EXE = Path.Combine(TestContext.CurrentContext.TestDirectory, "EFDCPlus.exe");
                    typeof(frmRun).GetMethod("frm_Run_Load", Any).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    typeof(frmRun).GetMethod("RunEFDCPlus", Any).Invoke(frm, new object[] { false });
                }
                var until = DateTime.Now.AddSeconds(40);
                while (DateTime.Now < until && !done())
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
            }
            finally
            {
                frmRun.EFDC_EXE = exeBefore;
            }
        }

        // View Cruise Profile Plots of a track of three profiles at day 2 along the first row: both
        // sections stand from the bed to the day-2 surface (2 + 0.5 Col deep, the same elevation in
        // every column), at 0, 100 and 200 m along the track.
        [Test]
        public void TheCruiseProfileDrawsItsSectionsFromTheBedToTheSurface()
        {
            string obs = Path.Combine(m_folder, "cruise.dat");
            double y = m_cell.Yc;
            File.WriteAllText(obs, $"* time x y z value\n2 1150 {y} 0.5 0.5\n2 1150 {y} 1.5 0.4\n2 1250 {y} 0.5 0.52\n2 1250 {y} 1.5 0.42\n2 1350 {y} 0.5 0.62\n2 1350 {y} 1.5 0.52\n");
            m_model.CalTrack = new List<Station> { Stn(ComparisonType.CR, "Cruise one", "1302", obs) };
            double surface = m_cell.BELV + 2 + 0.5 * m_cell.Col;

            Window<frmPlotCalibVP>(() => CalibPlots.Calib_TSPlots(m_main, m_model, 0, ComparisonType.CR), plot =>
            {
                foreach (var nodes in plot.MTChart.ListCharts.Select(c => c.cruiseCells.SelectMany(k => k.Nodes).ToList()))
                {
                    Assert.That(nodes.Select(n => n.Item1).Distinct(), Is.EquivalentTo(new[] { 0.0, 100.0, 200.0 }));
                    Assert.That(nodes.Max(n => n.Item2), Is.EqualTo(surface).Within(1e-4));
                }
            });
        }

        // View Cruise Profile Plots of the same track run east to west: the columns follow the track,
        // the eastern cell at 0 m and the western one at 200 m, each standing on its own bed.
        [Test]
        public void ACruiseRunWestwardsPlacesItsColumnsAlongTheTrack()
        {
            string obs = Path.Combine(m_folder, "cruise.dat");
            double y = m_cell.Yc;
            File.WriteAllText(obs, $"* time x y z value\n2 1350 {y} 0.5 0.62\n2 1350 {y} 1.5 0.52\n2 1250 {y} 0.5 0.52\n2 1250 {y} 1.5 0.42\n2 1150 {y} 0.5 0.5\n2 1150 {y} 1.5 0.4\n");
            m_model.CalTrack = new List<Station> { Stn(ComparisonType.CR, "Cruise one", "1302", obs) };
            Func<double, double> bed = x => m_model.Grid.Cells.First(c => c != null && Math.Abs(c.Yc - y) < 1 && Math.Abs(c.Xc - x) < 1).BELV;

            Window<frmPlotCalibVP>(() => CalibPlots.Calib_TSPlots(m_main, m_model, 0, ComparisonType.CR), plot =>
            {
                foreach (var nodes in plot.MTChart.ListCharts.Select(c => c.cruiseCells.SelectMany(k => k.Nodes).ToList()))
                {
                    var columns = nodes.GroupBy(n => Math.Round(n.Item1, 1)).OrderBy(g => g.Key).ToList();
                    Assert.That(columns.Select(g => g.Key), Is.EqualTo(new[] { 0.0, 100.0, 200.0 }));
                    Assert.That(columns.Select(g => (double)g.Min(n => n.Item2)), Is.EqualTo(new[] { bed(1350), bed(1250), bed(1150) }).Within(1e-4));
                }
            });
        }
    }
}
