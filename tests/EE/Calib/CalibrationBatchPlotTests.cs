using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis > Generate's calibration plots (EE_Calibration.GenAutoPlot_*) on the model of
    // ViewTestModel (5 x 3 cells, EE_WS.OUT at days 1 to 5) with water level gauges.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationBatchPlotTests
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
            m_folder = Path.Combine(Path.GetTempPath(), "ee-batchplot-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_main = ViewTestModel.Open(m_folder, 5);
            m_model = (Model)m_main.ActiveModel;
            m_model.JsonInputData.RunControl.Timing.Length = 5;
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

        private Station Gauge(string name, params double[] times)
        {
            string file = Path.Combine(m_folder, name + ".dat");
            File.WriteAllLines(file, new[] { "Time WSEL" }.Concat(times.Select(t => t + " -3.2")));
            var stn = new Station { Name = name, X = m_cell.Xc, Y = m_cell.Yc, Type = ComparisonType.TS, IsUsed = true, GrpID = 1, FileData = file, ViewParID = "1301" };
            EE_Calibration.GetParams(m_model, stn, ComparisonType.TS, "1301");
            return stn;
        }

        // Split plots of 1 day, with the whole observed series, for a group whose first gauge was
        // read over 7 days and whose second gauge over 1 day (the run's results span 4 days):
        // every day of the first gauge gets its own plot image.
        [Test]
        public void SplitTimeSeriesPlotsCoverTheLongestGaugeOfTheGroup()
        {
            m_model.CalTS = new List<Station> { Gauge("Long", 1, 2, 3, 4, 5, 6, 7, 8), Gauge("Short", 2, 3) };
            m_model.Calibration.isSplit = true;
            m_model.Calibration.Duration = 1;
            m_model.Calibration.isEntireDataSeries = true;
            string[] paths = Enumerable.Range(0, 5).Select(i => Path.Combine(m_folder, "out" + i)).ToArray();

            EE_Calibration.GenAutoPlot_TS(m_main, m_model, new[] { true, false, false, false, false, false }, paths, new bool[20], true, 0);

            Assert.That(Directory.GetFiles(paths[0], "*.png").Length, Is.EqualTo(7));
        }

        // A split window past the first gauge's own data (1 day) and the run's results (4 days)
        // but within the second gauge's (7 days) still draws the second gauge.
        [Test]
        public void ASplitWindowPastTheFirstGaugeStillDrawsTheNextGauge()
        {
            var stns = new List<Station> { Gauge("Short", 2, 3), Gauge("Long", 1, 2, 3, 4, 5, 6, 7, 8) };
            m_model.CalTS = stns;
            m_model.Calibration.isEntireDataSeries = true;
            m_model.Calibration.CalibrationLoadModel(ViewLayerFactory.Source, m_model, stns, ComparisonType.TS, m_model.Calibration.TBegin, m_model.Calibration.TEnd, false);
            var form = new frmPlotCalibTS(m_main, m_model, m_model.Manager);
            string file = "";

            EE_Calibration.PlottingStationTS(m_model, stns, ComparisonType.TS, form.EFDC_Chart, 0, ref file, out _, true, 1, 6);

            Assert.That(form.EFDC_Chart.Series.Select(s => s.StationName), Has.Member("Long"));
        }

        // Correlation plots: the plot window they are drawn in is a correlation plot window.
        [Test]
        public void CorrelationPlotsAreDrawnInACorrelationPlotWindow()
        {
            m_model.CalTS = new List<Station> { Gauge("Gauge A", 1.5, 2.5) };
            string[] paths = Enumerable.Range(0, 5).Select(i => Path.Combine(m_folder, "out" + i)).ToArray();

            EE_Calibration.GenAutoPlot_CP(m_main, m_model, new[] { true, false, false, false, false, false }, paths, new bool[20], true, 0);

            Assert.That(((frmPlotCalibTS)IODiagnostic.Instance.CurrentForm).Calitype, Is.EqualTo(ComparisonType.CP));
        }
    }
}
