/*
 * Fills the calibration time-series dialog through its private binding list and grid, calling its
 * button handlers by reflection. It checks that Insert on a ticked row copies it without clearing
 * the Use ticks below. OK then writes the ticks to the model's CalTS.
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
        /// Answers every prompt Ok.
        /// </summary>
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-calts-insert-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            m_main = ViewTestModel.Open(m_folder, 3);
        }

        [TearDown]
        public void CloseModel()
        {
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Calls a handler with any visibility, passing the form as sender.
        /// </summary>
        static void Call(object o, string method) =>
            o.GetType().GetMethod(method, Any).Invoke(o, new object[] { o, EventArgs.Empty });

        [Test]
        public void InsertKeepsTheUseOfTheStationsBelow()
        {
            var model = (Model)m_main.ActiveModel;
            Cell cell = model.Grid.Cells.First(c => c != null && c.East != null && c.North != null);
            using (var frm = new frmCalibTS(m_main, model))
            {
                frm.Show();
                var grid = (DataGridView)frm.Controls.Find("dgvData", true)[0];
                // m_CalTS is the binding list behind the grid; editing its items is what the grid
                // rows show.
                var stations = (BindingList<Station>)typeof(frmCalibTS).GetField("m_CalTS", Any).GetValue(frm);
                string[] names = { "Level A", "Level B" };
                // Two Inserts with nothing selected add the two empty rows to be filled.
                foreach (var n in names) Call(frm, "btnInsert_Click");
                for (int i = 0; i < names.Length; i++)
                {
                    (stations[i].Name, stations[i].X, stations[i].Y, stations[i].ViewParID, stations[i].K) = (names[i], cell.Xc, cell.Yc, "1301", 0);
                    // Use is ticked through the grid cell, the way a user would.
                    grid.Rows[i].Cells["ColUse"].Value = true;
                }
                // Insert on Level B's row: a copy of it goes above it.
                grid.ClearSelection();
                // Only row 1, Level B, is selected, so Insert acts on that row.
                grid.Rows[1].Cells[0].Selected = true;
                Call(frm, "btnInsert_Click");

                // The copy of Level B lies among rows 1 and 2, which both read Level B.
                Assert.That(stations.Select(s => s.Name), Is.EqualTo(new[] { "Level A", "Level B", "Level B" }));
                // All three rows keep their tick, including Level B's, now shifted down.
                Assert.That(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ColUse"].Value), Is.EqualTo(new object[] { true, true, true }));
                Call(frm, "btnOK_Click");
            }
            // OK carries the ticks into the model's IsUsed, in the same order.
            Assert.That(model.CalTS.Select(s => s.IsUsed), Is.EqualTo(new[] { true, true, true }));
        }
    }
}
