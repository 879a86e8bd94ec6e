/*
 * Drives the tracer editor's row menu and a series grid's Find/Replace. It uses the same mechanics
 * as the editor button tests: an Ok dialog service that accepts every prompt, reflection on
 * private fields and handlers, and a timer that works a modal dialog once it is visible and keeps
 * its first exception. The insert test checks the records saved after OK. The replace test works
 * on a bare grid passed to the shared key handler.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.Tests.EE.Data
{
    // The row menu of the tracer editor (frmSeries_byClass, as the model control opens it through
    // EE_BoundaryDataEdit) and a series grid's Find/Replace (Ctrl+H).
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SeriesRowsReplaceTests
    {
        /// <summary>
        /// Answers Yes to Yes/No prompts and OK otherwise, so no prompt waits for a user.
        /// </summary>
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => b == MsgButtons.YesNo ? MsgResult.Yes : MsgResult.Ok; }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        IDialogService saved;
        /// <summary>
        /// First failure from a driven dialog, unwrapped from reflection's
        /// TargetInvocationException and asserted null after the modal call.
        /// </summary>
        Exception error;

        [SetUp]
        public void Quiet() { saved = DialogService.Impl; DialogService.Impl = new Ok(); error = null; }

        [TearDown]
        public void Restore() => DialogService.Impl = saved;

        static object Field(object f, string name) => f.GetType().GetField(name, Any).GetValue(f);
        static void Click(object f, string handler) => f.GetType().GetMethod(handler, Any).Invoke(f, new object[] { f, EventArgs.Empty });

        // Works the dialog of type T once its modal loop shows it; a step that throws is kept and the
        // dialog closed, so the test fails instead of waiting.
        System.Windows.Forms.Timer When<T>(Action<T> drive) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                try { drive(form); }
                catch (Exception ex) { error ??= ex is TargetInvocationException ? ex.InnerException : ex; }
                // A form still shown with no result is closed so that the modal call returns even
                // after a failed step.
                if (form.Visible && form.DialogResult == DialogResult.None) form.Close();
            };
            timer.Start();
            return timer;
        }

        // Dye C (0: 50, 2: 62): a click on the second row's value, Insert Row; the same click, Insert
        // Blank Row; OK. Each adds one row between its neighbours.
        [Test]
        public void InsertRowAndInsertBlankRowAddOneRowEach()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.TracerModule.Enabled = true;
            model.TracerModule.ClassCount = 1;
            // One class and one series of two rows, with the same value in every layer.
            var dye = new ConcentrationDataSeries(DataSeriesType.Dye, model.Grid.KC, 1, 1) { Name = "Dye C", RowCnt = 2 };
            dye.Times[0] = 0; dye.Times[1] = 2;
            for (int k = 0; k < dye.ColCnt; k++) { dye.Values[0, 0, k] = 50; dye.Values[0, 1, k] = 62; }
            model.TracerModule.DataSeries.Add(dye);
            using (When<frmSeries_byClass>(f =>
            {
                var g = (DataGridView)Field(f, "dgvData");
                foreach (var item in new[] { "insertRowToolStripMenuItem_Click", "insertBlankRowToolStripMenuItem_Click" })
                {
                    // Clearing first leaves only the clicked cell selected, so each menu item acts
                    // on row 1 alone.
                    g.ClearSelection();
                    g.CurrentCell = g.Rows[1].Cells[1];
                    Click(f, item);
                }
                Click(f, "btnOK_Click");
            }))
                EE_BoundaryDataEdit.EditBoundaryClassDataSeries(null, model, ref model.TracerModule.DataSeries, DataSeriesType.Dye, 1, out bool _);
            Assert.That(error, Is.Null);
            var s = model.TracerModule.DataSeries[0];
            // Insert Row gives (1, 56), halfway between (0, 50) and (2, 62); the blank row ends as
            // (0.5, 53), halfway between (0, 50) and (1, 56).
            Assert.That(Enumerable.Range(0, s.RowCnt).Select(i => (s.Times[i], s.Values[0, i, 0])), Is.EqualTo(new[] { (0.0, 50f), (0.5, 53f), (1.0, 56f), (2.0, 62f) }));
        }

        // A wind series' grid (speed, direction), Ctrl+H, 7 replaced with 8: the speeds 7 change, the
        // direction 270 doesn't.
        [Test]
        public void ReplaceChangesOnlyTheCellsHoldingTheValue()
        {
            // No row for new entries, so all three rows are data.
            using (var g = new DataGridView { AllowUserToAddRows = false, ColumnCount = 2, RowCount = 3 })
            {
                // Each row is a speed and a direction; 270 contains the digit 7 without being 7.
                var rows = new[] { ("7", "180"), ("3", "270"), ("7", "0") };
                for (int r = 0; r < 3; r++) { g.Rows[r].Cells[0].Value = rows[r].Item1; g.Rows[r].Cells[1].Value = rows[r].Item2; }
                // Ctrl+H through the shared key handler opens frmReplace modally; the timer fills
                // it in and presses Replace All.
                using (When<frmReplace>(f =>
                {
                    ((TextBox)Field(f, "txtFind")).Text = "7";
                    ((TextBox)Field(f, "txtReplace")).Text = "8";
                    ((Button)Field(f, "btnReplaceAll")).PerformClick();
                }))
                    DataGrid.dgvData_KeyDown(g, new KeyEventArgs(Keys.Control | Keys.H), g);
                Assert.That(error, Is.Null);
                // Only cells equal to 7 change, so 270 keeps its 7.
                Assert.That(g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value), Is.EqualTo(new[] { "8 180", "3 270", "8 0" }));
            }
        }
    }
}
