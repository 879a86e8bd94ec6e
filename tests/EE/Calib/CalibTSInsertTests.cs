/*
 * These tests open ViewTestModel's main window in a fresh temporary folder before each test and
 * close it afterwards. In between they drive the calibration station dialogs frmCalibTS,
 * frmCalibFX, frmCalibHF and frmCalibTrack. They reach private fields and handlers by reflection,
 * through the Any flags and the Call helper. Each test edits the form's own bound station list and
 * grid, then fires Insert, OK or the grid's KeyUp handler. DialogService.Impl is swapped for stubs
 * so no message box waits for a user. SetUp keeps the original service, and TearDown puts it back.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis > Define Calibration Series > Time Series (frmCalibTS) on the model of
    // ViewTestModel: two water level stations typed in and ticked, then Insert on the second row
    // and OK.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibTSInsertTests
    {
        /// <summary>
        /// This stub answers every message with Ok, which lets any message the forms raise return
        /// at once.
        /// </summary>
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        /// <summary>
        /// These flags cover both public and private instance members, which the tests need for the
        /// forms' fields and event handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;

        [SetUp]
        public void OpenModel()
        {
            // The current service is saved before it is replaced, so CloseModel can restore it for
            // other fixtures.
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            // A GUID in the folder name keeps one test's files apart from any other run.
            m_folder = Path.Combine(Path.GetTempPath(), "ee-calts-insert-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_main = ViewTestModel.Open(m_folder, 3);
        }

        [TearDown]
        public void CloseModel()
        {
            // The main window is disposed before the folder is deleted recursively.
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Call passes the form itself as sender with EventArgs.Empty. A wrong method name makes
        /// Invoke throw a NullReferenceException.
        /// </summary>
        static void Call(object o, string method) =>
            o.GetType().GetMethod(method, Any).Invoke(o, new object[] { o, EventArgs.Empty });

        [Test]
        public void InsertKeepsTheUseOfTheStationsBelow()
        {
            var model = (Model)m_main.ActiveModel;
            // The test takes the first cell that has both an east and a north neighbour. First
            // throws if the grid has no such cell.
            Cell cell = model.Grid.Cells.First(c => c != null && c.East != null && c.North != null);
            using (var frm = new frmCalibTS(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                // m_CalTS is the form's working list. model.CalTS is only checked after OK.
                var stations = (BindingList<Station>)typeof(frmCalibTS).GetField("m_CalTS", Any).GetValue(frm);
                string[] names = { "Level A", "Level B" };
                // The loop only counts: with no row selected, each Insert adds one station row.
                foreach (var n in names) Call(frm, "btnInsert_Click");
                for (int i = 0; i < names.Length; i++)
                {
                    (stations[i].Name, stations[i].X, stations[i].Y, stations[i].ViewParID, stations[i].K) = (names[i], cell.Xc, cell.Yc, "1301", 0);
                    // Use is ticked through the grid's ColUse cell, not on the Station object.
                    grid.Rows[i].Cells["ColUse"].Value = true;
                }
                // Insert on Level B's row: a copy of it goes above it.
                grid.ClearSelection();
                // Selecting a cell of row 1 makes the next Insert act on Level B.
                grid.Rows[1].Cells[0].Selected = true;
                Call(frm, "btnInsert_Click");

                // The copy sits at index 1 and the original moves to index 2, which is why the
                // name Level B appears twice.
                Assert.That(stations.Select(s => s.Name), Is.EqualTo(new[] { "Level A", "Level B", "Level B" }));
                // Every row stays ticked, including the inserted copy and the row pushed down
                // below it.
                Assert.That(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ColUse"].Value), Is.EqualTo(new object[] { true, true, true }));
                Call(frm, "btnOK_Click");
            }
            // After OK, model.CalTS must hold three stations, all in use.
            Assert.That(model.CalTS.Select(s => s.IsUsed), Is.EqualTo(new[] { true, true, true }));
        }

        // Transect Flux (frmCalibFX): four flux stations, Insert on the fourth row copies that one.
        [Test]
        public void TransectInsertCopiesTheSelectedRow()
        {
            var model = (Model)m_main.ActiveModel;
            using (var frm = new frmCalibFX(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                var stations = (BindingList<Station>)typeof(frmCalibFX).GetField("m_CalFlux", Any).GetValue(frm);
                // Four inserts with nothing selected give four rows, indexed 0 to 3.
                for (int i = 0; i < 4; i++) Call(frm, "btnInsert_Click");
                for (int i = 0; i < 4; i++) stations[i].Name = "FX " + i;
                grid.ClearSelection();
                grid.Rows[3].Cells[0].Selected = true;
                Call(frm, "btnInsert_Click");

                // The fifth station is the copy of FX 3.
                Assert.That(stations.Select(s => s.Name), Is.EqualTo(new[] { "FX 0", "FX 1", "FX 2", "FX 3", "FX 3" }));
            }
        }

        /// <summary>
        /// This stub answers Yes, which confirms the Ctrl+U question.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        // Ctrl+U in the grid, confirmed: the station edited since the last OK gets back its
        // parameter, filter, group and data file.
        [Test]
        public void CtrlUPutsBackTheStationOfTheLastOK()
        {
            var model = (Model)m_main.ActiveModel;
            Cell cell = model.Grid.Cells.First(c => c != null && c.East != null && c.North != null);
            // The station seeded into model.CalTS holds the values Ctrl+U is expected to restore.
            model.CalTS.Add(new Station(0) { Type = ComparisonType.TS, Name = "Level A", X = cell.Xc, Y = cell.Yc, ViewParID = "1301", Ravg = 2, GrpID = 3, FileData = "a.dat" });
            using (var frm = new frmCalibTS(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                var stations = (BindingList<Station>)typeof(frmCalibTS).GetField("m_CalTS", Any).GetValue(frm);
                (stations[0].ViewParID, stations[0].Ravg, stations[0].GrpID, stations[0].FileData) = ("1302", 5, 4, "b.dat");
                grid.Refresh();
                // The current cell on row 0 picks the station that Ctrl+U acts on.
                grid.CurrentCell = grid.Rows[0].Cells["ColPar"];
                // The stub is switched to Yes only at this point, so messages raised while the
                // form opened were answered Ok.
                DialogService.Impl = new Yes();
                // The KeyUp handler is called directly, with the grid as sender and Control plus U
                // as the keys.
                typeof(frmCalibTS).GetMethod("dgvData_KeyUp", Any).Invoke(frm, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.U) });

                // The expected tuple uses 2f, a float, to match the Ravg field's type. Tuples
                // compare element by element, so a literal of another numeric type would not be
                // equal.
                Assert.That((stations[0].ViewParID, stations[0].Ravg, stations[0].GrpID, stations[0].FileData), Is.EqualTo(("1301", 2f, 3, "a.dat")));
            }
        }

        // The same on Transect Flux (frmCalibFX): parameter, multiplier and data file come back.
        [Test]
        public void TransectCtrlUPutsBackTheStationOfTheLastOK()
        {
            var model = (Model)m_main.ActiveModel;
            // This seeded flux station holds the values the test expects back.
            model.CalFlux.Add(new Station(0) { Type = ComparisonType.FX, Name = "FX A", ViewParID = "1702", Z = 1, FileData = "a.dat" });
            using (var frm = new frmCalibFX(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                var stations = (BindingList<Station>)typeof(frmCalibFX).GetField("m_CalFlux", Any).GetValue(frm);
                (stations[0].ViewParID, stations[0].Z, stations[0].FileData) = ("1301", 2, "b.dat");
                grid.Refresh();
                grid.CurrentCell = grid.Rows[0].Cells["ColPar"];
                DialogService.Impl = new Yes();
                typeof(frmCalibFX).GetMethod("dgvData_KeyUp", Any).Invoke(frm, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.U) });

                // Here 1d is used, matching Z's type in the tuple comparison.
                Assert.That((stations[0].ViewParID, stations[0].Z, stations[0].FileData), Is.EqualTo(("1702", 1d, "a.dat")));
            }
        }

        // The same on High Frequency (frmCalibHF): parameter, filter, group and data file come back.
        [Test]
        public void HighFrequencyCtrlUPutsBackTheStationOfTheLastOK()
        {
            var model = (Model)m_main.ActiveModel;
            Cell cell = model.Grid.Cells.First(c => c != null && c.East != null && c.North != null);
            model.CalHF.Add(new Station(0) { Type = ComparisonType.TS, Name = "HF A", X = cell.Xc, Y = cell.Yc, ViewParID = "1301", Ravg = 2, GrpID = 3, FileData = "a.dat" });
            using (var frm = new frmCalibHF(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                // m_CalHF is accessible from the test, so no reflection is needed to reach it.
                var stations = frm.m_CalHF;
                (stations[0].ViewParID, stations[0].Ravg, stations[0].GrpID, stations[0].FileData) = ("1302", 5, 4, "b.dat");
                grid.Refresh();
                grid.CurrentCell = grid.Rows[0].Cells["ColPar"];
                DialogService.Impl = new Yes();
                typeof(frmCalibHF).GetMethod("dgvData_KeyUp", Any).Invoke(frm, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.U) });

                Assert.That((stations[0].ViewParID, stations[0].Ravg, stations[0].GrpID, stations[0].FileData), Is.EqualTo(("1301", 2f, 3, "a.dat")));
            }
        }

        // The same on Cruise Tracks (frmCalibTrack): name, date, parameter and data file come back.
        [Test]
        public void CruiseTrackCtrlUPutsBackTheStationOfTheLastOK()
        {
            var model = (Model)m_main.ActiveModel;
            // The cruise station's Info holds its date text, and that text is among the fields
            // restored.
            model.CalTrack.Add(new Station(0) { Type = ComparisonType.CR, Name = "Cruise A", Info = "2026-01-01 12:00:00", ViewParID = "1702", FileData = "a.dat" });
            using (var frm = new frmCalibTrack(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                var stations = (BindingList<Station>)typeof(frmCalibTrack).GetField("m_CalTrack", Any).GetValue(frm);
                (stations[0].Name, stations[0].Info, stations[0].ViewParID, stations[0].FileData) = ("Cruise B", "2026-01-02 12:00:00", "1301", "b.dat");
                grid.Refresh();
                grid.CurrentCell = grid.Rows[0].Cells["ColPar"];
                DialogService.Impl = new Yes();
                typeof(frmCalibTrack).GetMethod("dgvData_KeyUp", Any).Invoke(frm, new object[] { grid, new KeyEventArgs(Keys.Control | Keys.U) });

                // Name and Info must come back as well as the parameter and data file.
                Assert.That((stations[0].Name, stations[0].Info, stations[0].ViewParID, stations[0].FileData), Is.EqualTo(("Cruise A", "2026-01-01 12:00:00", "1702", "a.dat")));
            }
        }
    }
}
