/*
 * Checks the SWAN export dialog's window and step checks, the boundary dialog's point count, and
 * the line count of wave.inp. The local small model has run timing that starts at 0 and lasts 2,
 * so a window from 0.5 to 1.5 lies inside the run. Private text boxes and handlers are reached by
 * reflection and set or called directly, and no form is shown. Message boxes go through
 * DialogService.Impl. Two tests swap it for Answer and put the saved service back in finally, so
 * later tests see the original.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The SWAN export dialog (frmWaveExportSWAN): its checks of the export window and time step,
    // and what Export hands back to the model's SWAN settings.
    [TestFixture]
    public class WaveExportSwanTests
    {
        private class Answer : IDialogService
        {
            /// <summary>
            /// Holds the last message text and stays null until Show runs, so a Does.Contain check
            /// fails when no message came.
            /// </summary>
            public string Text;
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Text = text;
                // Answers Ok whatever buttons were offered, so code that asks a question goes on
                // as if the user confirmed.
                return MsgResult.Ok;
            }
        }

        // A 3 x 2 cell model whose run lasts two days from day 0.
        private static Model SmallModel()
        {
            // 4 by 3 nodes 100 apart from (1000, 2000), every node at -5 with code 5, make the 3 x
            // 2 cells; the grid is allocated 4 larger in each direction than the node arrays.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            var timing = model.JsonInputData.RunControl.Timing;
            timing.StartTime = 0;
            timing.Length = 2;
            return model;
        }

        /// <summary>
        /// Sets only the Text of a private field's text box, so the export handler reads exactly
        /// the string given here.
        /// </summary>
        private static void Type(frmWaveExportSWAN frm, string box, string text)
        {
            ((TextBox)typeof(frmWaveExportSWAN).GetField(box, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm)).Text = text;
        }

        private static void Export(frmWaveExportSWAN frm)
        {
            typeof(frmWaveExportSWAN).GetMethod("btnExport_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { frm, EventArgs.Empty });
        }

        [Test]
        public void ExportStoresTheWindowStepAndFolderOnTheModelsSwanSettings()
        {
            var model = SmallModel();
            using (var frm = new frmWaveExportSWAN(model))
            {
                Type(frm, "txtDayBegin", "0.5");
                Type(frm, "txtDayEnd", "1.5");
                Type(frm, "tbxTStep", "6");
                Type(frm, "tbxWorkingPath", "/tmp/swan-export");
                Export(frm);
            }
            var swan = model.WaveModule.SwanModel;
            Assert.That(swan.TimeBegin, Is.EqualTo(0.5));
            Assert.That(swan.TimeEnd, Is.EqualTo(1.5));
            // A step of 6 is accepted here, while the next test's 30 is refused over the same
            // window.
            Assert.That(swan.TimeStep, Is.EqualTo(6.0));
            Assert.That(swan.FilePath, Is.EqualTo("/tmp/swan-export"));
        }

        [Test]
        public void AStepLongerThanTheWindowIsRefusedAndTheModelKeepsItsStep()
        {
            var model = SmallModel();
            // The current service is saved before it is replaced and is restored in finally even
            // if an assertion fails.
            IDialogService saved = DialogService.Impl;
            var answer = new Answer();
            DialogService.Impl = answer;
            try
            {
                using (var frm = new frmWaveExportSWAN(model))
                {
                    double before = model.WaveModule.SwanModel.TimeStep;
                    Type(frm, "txtDayBegin", "0.5");
                    Type(frm, "txtDayEnd", "1.5");
                    // The window is 1.5 - 0.5 = 1 day, and a step of 30 is the case the test name
                    // calls longer than the window.
                    Type(frm, "tbxTStep", "30");
                    Export(frm);
                    Assert.That(answer.Text, Does.Contain("time step"));
                    // A DialogResult of None means the export did not close the form, and the
                    // model's step must equal the one read before the refusal.
                    Assert.That(frm.DialogResult, Is.EqualTo(DialogResult.None));
                    Assert.That(model.WaveModule.SwanModel.TimeStep, Is.EqualTo(before));
                }
            }
            finally { DialogService.Impl = saved; }
        }

        // The boundary dialog the export dialog's Set BC opens (frmWaveBcSWAN): a point count of 3
        // typed for a time-varying boundary of 2 points and Enter pressed, then OK.
        [Test]
        public void ANewPointCountOfABoundaryGivesThatManyPoints()
        {
            var model = SmallModel();
            var swan = model.WaveModule.SwanModel;
            // One boundary with Kind 2, which the test comment calls time-varying, and no point
            // count set by the test.
            swan.Boundaries = new System.Collections.Generic.List<SwanBoundary> { new SwanBoundary(model) { Name = "B1", Kind = 2 } };
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic;
            using (var frm = new frmWaveBcSWAN(model, swan))
            {
                ((TextBox)typeof(frmWaveBcSWAN).GetField("txtNLoc", Any).GetValue(frm)).Text = "3";
                // The Enter key is sent to the point count box's KeyDown handler, the step that
                // applies the typed 3 to the time grid.
                typeof(frmWaveBcSWAN).GetMethod("tbxnLoc_KeyDown", Any).Invoke(frm, new object[] { frm, new KeyEventArgs(Keys.Enter) });
                Assert.That(((DataGridView)typeof(frmWaveBcSWAN).GetField("dgvTime", Any).GetValue(frm)).Rows.Count, Is.EqualTo(3));
                typeof(frmWaveBcSWAN).GetMethod("btnOK_Click", Any).Invoke(frm, new object[] { frm, EventArgs.Empty });
            }
            Assert.That(swan.Boundaries[0].NumPnts, Is.EqualTo(3));
            // The point count and the file name array must agree after OK, which gives one file
            // name per point.
            Assert.That(swan.Boundaries[0].FileNames.Length, Is.EqualTo(3));
        }

        // Saving a model with waves writes wave.inp (Model.Save calls WriteWaves): a model with one
        // wave block writes one data line per cell.
        [Test]
        public void WaveInpOfAOneBlockModelHoldsALinePerCell()
        {
            var model = ModuleSwitchTests.SmallModel();
            var waves = model.WaveModule;
            // The expected count of one line per cell relies on the model having one wave block.
            Assert.That(waves.nBlocks, Is.EqualTo(1));
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wave_" + Guid.NewGuid().ToString("N") + ".inp");
            IDialogService saved = DialogService.Impl;
            // A stub service answers any message raised during the write, so the test never waits
            // on a real message box.
            DialogService.Impl = new Answer();
            try
            {
                waves.WriteWaves(file);
                int rows = 0;
                // Blank lines and lines starting with C are skipped. The C check is made on the
                // untrimmed line, so a data line that begins with spaces is still counted.
                foreach (var line in System.IO.File.ReadAllLines(file))
                    if (line.Trim().Length > 0 && !line.StartsWith("C")) rows++;
                Assert.That(rows, Is.EqualTo(model.Grid.Cells.Count));
                // Requiring a positive count stops an empty file from matching a grid that has no
                // cells.
                Assert.That(rows, Is.GreaterThan(0));
            }
            finally { DialogService.Impl = saved; System.IO.File.Delete(file); }
        }
    }
}
