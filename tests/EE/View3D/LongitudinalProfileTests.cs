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

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Longitudinal profile (Plot > Longitudinal Profile): frmMain hands the profile dialog the
    /// model, its profile layers and the plot's chart; OK lays the section down the chosen column
    /// and gives every profile of the chart its cells in order with their river mile.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class LongitudinalProfileTests
    {
        [Test]
        public void OkLaysTheSectionDownTheChosenColumn()
        {
            // 3 x 2 quad cells of 100 m.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.Parameters.AddParameters();
            var manager = new ModelManager();
            manager.Add(model);

            int column = model.Grid.Cells.Where(c => c != null).Min(c => c.Col);
            var chart = new EFDCChart();
            chart.Profiles.Add(new ChartProfile(chart, 0, model) { Binding = new EEChart.ChartFieldBinding { Model = model } });
            using (var frm = new frmLProfile(model, manager, model.LPLayers, 0, chart, false, null))
            {
                frm.LPOpt = 1;
                frm.IJin = column;
                frm.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });

                List<CellProfile> section = frm.Profiles[0].CellProfiles;
                // The column's two cells, south to north, centres 100 m apart, the first half a
                // cell from the start of the section.
                Assert.That(section.Select(cp => cp.i), Is.All.EqualTo(column));
                Assert.That(section.Select(cp => cp.j), Is.Ordered);
                Assert.That(section.Select(cp => cp.RM), Is.EqualTo(new[] { 50.0, 150.0 }).Within(1e-6));
                Assert.That(model.LPOpt, Is.EqualTo(1));
                Assert.That(model.IJin, Is.EqualTo(column));
            }
        }

        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        // A plot on the selected cells, its dialog switched to a fixed I, then a layout opened
        // without its settings: the dialog shows the plot's line again, the selected cells.
        [Test]
        public void OpeningALayoutShowsTheSelectedCellsLineOfThePlot()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.LPOpt = 3;
            var manager = new ModelManager();
            manager.Add(model);
            string lpl = Path.Combine(Path.GetTempPath(), "ee-lp-" + Guid.NewGuid().ToString("N") + ".lpl");
            File.WriteAllText(lpl, "[LProfile]\nUserLine=False\nRC=1\nIJ=I\nnLayers=0\n");
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                using (var plot = new frmPlotLP(null, model, manager))
                using (var frm = new frmLProfile(model, manager, model.LPLayers, 0, plot, false, null))
                {
                    RadioButton Radio(string name) => (RadioButton)frm.Controls.Find(name, true)[0];
                    Radio("rdbUseI").Checked = true;
                    var timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        var dlg = Application.OpenForms.OfType<LoadLayoutDialog>().FirstOrDefault(d => d.Visible);
                        if (dlg == null) return;
                        timer.Stop();
                        ((CheckBox)dlg.Controls.Find("chkLoadSettings", true)[0]).Checked = false;
                        dlg.Controls.Find("txtPath", true)[0].Text = lpl;
                        ((Button)dlg.AcceptButton).PerformClick();
                    };
                    timer.Start();
                    frm.GetType().GetMethod("openToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(frm, new object[] { frm, EventArgs.Empty });
                    timer.Dispose();
                    Assert.That(Radio("rdbSelectedCells").Checked, Is.True);
                }
            }
            finally
            {
                DialogService.Impl = saved;
                File.Delete(lpl);
            }
        }

        // Drawing a column of the section on the chart leaves its cell's row as it was.
        [Test]
        public void DrawingAColumnKeepsItsCellRow()
        {
            var chart = new EFDCChart();
            var column = new CellProfile { i = 4, j = 3 };
            column.Boxs.Add(new RectangleD(0, -5, 100, 1));
            using (var bmp = new System.Drawing.Bitmap(100, 100))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
                column.Draw(g, new System.Drawing.RectangleF(0, 0, 100, 100), 0, new ChartProfile(chart, 0, null));
            Assert.That(column.j, Is.EqualTo(3));
        }
    }
}
