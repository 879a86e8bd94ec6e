/*
 * Drives the calibration-series dialogs through their private click handlers by reflection, with
 * every message box answered Ok, and checks what Import, Export and OK leave in the model or on
 * disk. Begin gives each test a fresh temporary folder. End closes leftover report windows,
 * restores the saved dialog service and deletes the folder. StationFile writes the station file
 * that Import feeds to a form: a timer started before the handler waits for the file dialog to be
 * visible, types the path and presses its open/save button. The handler's call therefore returns
 * with the file already read. The last two tests call the calibration helpers directly on
 * in-memory series.
 */
using System;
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
    // Model Analysis > Time Series / High Frequency > Define Calibration Series, as the model
    // control opens them (frmCalib*(main window, model)): Info, Import (a station file answered in
    // Mono's file dialog), OK; and the correlation plot's observed/predicted pairs.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibrationImportTests
    {
        /// <summary>
        /// Replaces the message boxes: each Show returns Ok at once and shows no window.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        /// <summary>
        /// Private and public instance members alike, which the tests need to reach form handlers
        /// and the file dialog's inner controls.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The dialog service in force before the test, put back in End.
        /// </summary>
        IDialogService m_saved;
        string m_dir;

        [SetUp]
        public void Begin()
        {
            // Saved before being replaced, so End can restore it for the tests that follow.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            // The "N" format gives the Guid without dashes, so each test gets its own folder and
            // no station file is shared between tests.
            m_dir = Path.Combine(Path.GetTempPath(), "ee-calimp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        [TearDown]
        public void End()
        {
            // ToList copies the matches first, because closing a form removes it from OpenForms
            // while the loop is still enumerating. Only report windows are closed, such as the
            // help page that InfoShowsTheCalibrationHelpPage leaves open.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f is EVRALIX.Controls.frmReport).ToList()) f.Close();
            DialogService.Impl = m_saved;
            // The recursive delete also removes the station files and exports the tests wrote.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Calls the handler as a button click would, with the form as sender and EventArgs.Empty.
        /// A handler name that does not exist makes GetMethod return null, so the test fails here
        /// with a NullReferenceException.
        /// </summary>
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });

        // The station file Export writes: [General] nKEYCalib=n, then one section per station, all used.
        private string StationFile(string key, params string[] names)
        {
            // For key TSCalib and two names this starts with "[General]" and "nTSCalib=2",
            // followed by sections [TSCalib_1] and [TSCalib_2].
            var lines = new System.Collections.Generic.List<string> { "[General]", "n" + key + "=" + names.Length };
            // Station i gets X = 1050 + 100 i (1050, then 1150) at Y 2050, with Use=True so its
            // row comes in ticked. The empty string ends each section with a blank line.
            for (int i = 0; i < names.Length; i++)
                lines.AddRange(new[] { $"[{key}_{i + 1}]", "ID=" + names[i], "I=3", "J=3", "K=0", $"X={1050 + 100 * i}", "Y=2050", "Z=0",
                    "VarID=" + (int)EVRALIX.Common.Enums.Parameters.WaterElevation, "Param=0", "Class=0", "SubOpt=0", "Grp=1", "RAvg=0", "FName=none", "Info=", "Use=True", "" });
            // The file is named after the key, for example TSCalib.EE in the test's folder.
            string file = Path.Combine(m_dir, key + ".EE");
            File.WriteAllLines(file, lines);
            return file;
        }

        // The form's Import (or Export) with its file dialog (Mono's) answered with file.
        private static void Import(Form frm, string file, string handler = "btnImport_Click")
        {
            // Polls every 100 ms on the UI thread. The ticks run inside the modal loop the file
            // dialog starts, which is what lets the handler below be invoked synchronously.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The file dialog appears as a form whose type is named DialogForm. Until one is
                // visible, the tick returns and waits for the next tick.
                var d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                if (d == null) return;
                // Stopped before acting, so a later tick cannot answer a second dialog.
                timer.Stop();
                // The DialogForm's private owner field holds the FileDialog. Its private file-name
                // box and open/save button are then filled and clicked as a user would.
                var dlg = (FileDialog)d.GetType().GetField("owner", Any).GetValue(d);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = file;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
            };
            // Disposing the timer after the handler returns also stops it if no dialog ever
            // showed.
            using (timer)
            {
                // Started before Invoke because Invoke does not return until the dialog has been
                // answered.
                timer.Start();
                Invoke(frm, handler);
            }
        }

        /// <summary>
        /// The form has no main window (null) and is disposed right away. The help window it opened
        /// is still read afterwards and closed in End.
        /// </summary>
        [Test]
        public void InfoShowsTheCalibrationHelpPage()
        {
            using (var frm = new frmCalibTS(null, EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel()))
                Invoke(frm, "btnInfo_Click");
            // Single also checks that exactly one report window is open.
            var help = Application.OpenForms.OfType<EVRALIX.Controls.frmReport>().Single();
            // The page's HTML is read from the report's htmlString field.
            Assert.That((string)help.GetType().GetField("htmlString", Any).GetValue(help), Does.Contain("Model Calibration"));
        }

        [Test]
        public void ImportedTimeSeriesStationsKeepTheirUseTicks()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            using (var frm = new frmCalibTS(null, model))
            {
                // Show raises the form's Load before the handlers run, as when the user opens the
                // dialog.
                frm.Show();
                Import(frm, StationFile("TSCalib", "TS one", "TS two"));
                // Only OK writes the edited list back into the model, so the assertions run after
                // the form is gone.
                Invoke(frm, "btnOK_Click");
            }
            // The names come back in the order of the file's sections.
            Assert.That(model.CalTS.Select(s => s.Name), Is.EqualTo(new[] { "TS one", "TS two" }));
            Assert.That(model.CalTS.Select(s => s.IsUsed), Is.EqualTo(new[] { true, true }));
        }

        [Test]
        public void AHighFrequencyImportLeavesTheTimeSeriesStationsAlone()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // An existing time-series station that the high-frequency import must leave untouched.
            model.CalTS.Add(new Station(0) { Name = "TS keep me" });
            using (var frm = new frmCalibHF(null, model))
            {
                frm.Show();
                Import(frm, StationFile("HFCalib", "HF one", "HF two"));
                Invoke(frm, "btnOK_Click");
            }
            Assert.That(model.CalTS.Select(s => s.Name), Is.EqualTo(new[] { "TS keep me" }));
            Assert.That(model.CalHF.Select(s => s.Name), Is.EqualTo(new[] { "HF one", "HF two" }));
            Assert.That(model.CalHF.Select(s => s.IsUsed), Is.EqualTo(new[] { true, true }));
        }

        // Model Analysis > Cruise Track: an imported file's station location is what OK keeps.
        [Test]
        public void ACruiseTrackImportKeepsItsStationLocationFile()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            string file = StationFile("CRCalib", "CR one");
            // Puts a CalTrackStation line right after [General], pointing at stations.dat in the
            // test folder.
            File.WriteAllText(file, File.ReadAllText(file).Replace("[General]", "[General]\nCalTrackStation=" + Path.Combine(m_dir, "stations.dat")));
            using (var frm = new frmCalibTrack(null, model))
            {
                frm.Show();
                Import(frm, file);
                Invoke(frm, "btnOK_Click");
            }
            Assert.That(model.Calibration.CalTrackStationFile, Is.EqualTo(Path.Combine(m_dir, "stations.dat")));
        }

        // A USGS tick made in the cruise track grid is in the file Export writes.
        [Test]
        public void ACruiseTrackExportWritesTheTicksOfTheGrid()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // The file does not exist yet. Import, given btnExport_Click, types this path into the
            // save dialog.
            string exported = Path.Combine(m_dir, "out.EE");
            using (var frm = new frmCalibTrack(null, model))
            {
                frm.Show();
                Import(frm, StationFile("CRCalib", "CR one"));
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                // Ticks the USGS cell of the one imported row before exporting.
                grid.Rows[0].Cells["ColUSGS"].Value = true;
                Import(frm, exported, "btnExport_Click");
            }
            Assert.That(File.ReadAllLines(exported), Does.Contain("USGSFormat=True"));
        }

        // Observations at the model's first and last output times are pairs of the correlation plot.
        [Test]
        public void TheCorrelationPlotPairsTheObservationsAtTheModelsEnds()
        {
            var data = new TimeSeriesData(DateTime.Today);
            var result = new TimeSeriesData(DateTime.Today);
            // At t = 2 the observation is 3 and the model value 4. Every pair differs by one.
            for (int t = 0; t < 5; t++) { data.AddPoint(t, 1 + t); result.AddPoint(t, 2 + t); }
            var series = EE_Calibration.AddSeriesCP(new Station(0), new EVRALIX.EE.EFDCChart(), data, result, "cp");
            // X carries the observed value and Y the predicted one, so the expected points run (1,
            // 2) through (5, 6).
            Assert.That(series.Points.Select(p => (p.X, (double)p.Y)), Is.EqualTo(Enumerable.Range(0, 5).Select(t => ((double)(1 + t), (double)(2 + t)))));
        }

        // A flux station compared with two model series of different lengths exports one row per model.
        [Test]
        public void AFluxStationWithModelSeriesOfDifferentLengthsExportsItsComparison()
        {
            var data = new TimeSeriesData(DateTime.Today);
            // One observation, at t = 5.
            data.AddPoint(5, 1);
            var longer = new TimeSeriesData(DateTime.Today);
            // The longer model series has points at t = 0 to 5, including 5, all equal to 2.
            for (int t = 0; t <= 5; t++) longer.AddPoint(t, 2);
            var shorter = new TimeSeriesData(DateTime.Today);
            // The shorter series jumps from 3 to 10 and has no point at t = 5. Its row is still
            // expected, with 3 as its model value.
            foreach (int t in new[] { 0, 1, 2, 3, 10 }) shorter.AddPoint(t, 3);
            var station = new Station(0) { Type = ComparisonType.FX, Data = data, FluxData = new System.Collections.Generic.List<TimeSeriesData> { longer, shorter } };
            string file = Path.Combine(m_dir, "fx.dat");
            station.ExportCalibrationTimeSeries(file);
            // Only the rows for t = 5 are compared, one per model series in list order, so any
            // header lines are ignored.
            Assert.That(File.ReadAllLines(file).Where(l => l.StartsWith("5\t")), Is.EqualTo(new[] { "5\t1\t2", "5\t1\t3" }));
        }
    }
}
