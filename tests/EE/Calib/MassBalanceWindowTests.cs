/*
 * SetUp builds a model of 5 x 3 cells with a flat bed at -5 and saves it. It writes EE_WS.OUT with
 * four steps of uniform depth and an EE_VEL.OUT with all velocities zero, then opens the folder
 * through frmMain. The test picks Water over days 0 to 1 with Plot Time Series ticked. It runs the
 * dialog's precompute and compute steps on the test thread, then reads the Water Column series of
 * the dialog's chart. TearDown disposes any other forms still open before the main window.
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
    // Tools > Mass Balance (frmMassBalance with Plot Time Series) on a model of 5 x 3 cells of 1 ha
    // the main window opened, with EE_WS.OUT at days 0.25, 0.5, 0.75 and 1, 2, 2.5, 3 and 3.5 m deep
    // (0.3, 0.375, 0.45, 0.525 10⁶ m³), over a window that begins at day 0, before the first output.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MassBalanceWindowTests
    {
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        /// <summary>
        /// Public and non-public instance members alike, for reaching the dialog's methods and its
        /// chart field.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;

        [SetUp]
        public void OpenModel()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            m_folder = Path.Combine(Path.GetTempPath(), "ee-mbwindow-" + Guid.NewGuid().ToString("N"));
            // 6 x 4 nodes 100 m apart give 5 x 3 cells of 1 ha each, 15 ha in all.
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var written = new Model(DateTime.Today) { Grid = grid };
            grid.Model = written;
            grid.IsReady = true;
            written.WindModule.InitWindSheltering();
            written.Parameters.AddParameters();
            Directory.CreateDirectory(Path.Combine(m_folder, "#output"));
            written.WorkPath = m_folder;
            written.SaveASCII(m_folder, null, null);
            int lc = grid.LC;
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", FileOut.Out_WS))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                // Step t is at day 0.25 (t + 1) with depth 2 + 0.5 t everywhere. For example, t =
                // 0 gives 15 x 10⁴ m² x 2 m = 0.3 x 10⁶ m³.
                for (int t = 0; t < 4; t++) { w.Write(0); w.Write(0.25 * (t + 1)); w.Write(30f); w.Write(1); for (int l = 0; l < lc; l++) w.Write(2f + 0.5f * t); }
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(m_folder, "#output", FileOut.Out_VEL))))
            {
                // A single layer: a header of 36 + 16 (lc + 3) bytes and steps of 16 + 12 lc
                // bytes, with all face flags and velocities 0.
                w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * lc); w.Write(0); w.Write(lc);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(lc);
                for (int i = 0; i < 4 * (lc + 3); i++) w.Write(0f);
                for (int t = 0; t < 4; t++) { w.Write(0); w.Write(0.25 * (t + 1)); w.Write(0); for (int i = 0; i < 3 * lc; i++) w.Write(0f); }
            }
            m_main = new frmMain();
            m_main.LoadModel(new Model(DateTime.Today), m_folder);
        }

        [TearDown]
        public void CloseModel()
        {
            // Any window that the mass balance opened is disposed first. ToList copies the list,
            // because disposing a form changes Application.OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is frmMain)).ToList()) f.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        [Test]
        public void EachTimeOfTheWaterColumnHoldsItsOwnOutput()
        {
            var model = (Model)m_main.ActiveModel;
            using (var frm = new frmMassBalance(m_main, model))
            {
                var cbx = (ComboBox)frm.Controls.Find("cbxParam", true)[0];
                cbx.SelectedIndex = 0;
                // If the first entry is not Water, the test is reported as inconclusive rather
                // than failed.
                Assume.That(cbx.Text, Is.EqualTo("Water"));
                frm.Controls.Find("txtTimeBegin", true)[0].Text = "0";
                frm.Controls.Find("txtTimeEnd", true)[0].Text = "1";
                ((CheckBox)frm.Controls.Find("chkPlotTS", true)[0]).Checked = true;
                // PreComputeMassBalance builds the options object, which is passed in as the work
                // argument. ComputeMassBalance is then called directly on a worker that is never
                // started, so it runs to the end before the chart is read.
                object opt = typeof(frmMassBalance).GetMethod("PreComputeMassBalance", Any).Invoke(frm, null);
                var args = new DoWorkEventArgs(opt);
                typeof(frmMassBalance).GetMethod("ComputeMassBalance", Any)
                    .Invoke(frm, new object[] { new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true }, args });

                var chart = (EFDCChart)typeof(frmMassBalance).GetField("m_chart", Any).GetValue(frm);
                var column = chart.Series.Cast<EFDCSeries>().Single(s => s.Title.StartsWith("Water Column"));
                // The window begins at day 0, before the first output. Keeping only points beyond
                // 0.1 leaves the four output times.
                var outputs = column.Points.Where(p => p.X > 0.1).ToList();
                Assert.That(outputs.Select(p => p.X), Is.EqualTo(new[] { 0.25, 0.5, 0.75, 1 }).Within(1e-6));
                // 15 ha times 2, 2.5, 3 and 3.5 m gives 0.3, 0.375, 0.45 and 0.525 x 10⁶ m³.
                Assert.That(outputs.Select(p => p.Y), Is.EqualTo(new[] { 0.3, 0.375, 0.45, 0.525 }).Within(1e-4));
            }
        }
    }
}
