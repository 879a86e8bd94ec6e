using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Flux through a cross-section (Analysis > Flux Tool): frmFluxTools hands a throwaway station
    /// the section's line file, the constituent (Flow) and the time range, and Station.FluxTool
    /// sums the discharge through the cell faces the line crosses from the model's depth
    /// (EE_WS.OUT) and velocity (EE_VEL.OUT) output.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class FluxToolTests
    {
        class Said : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        [Test]
        public void EastwardFlowThroughANorthSouthSection()
        {
            // 3 x 2 quad cells of 100 m, one layer; 2 m deep, flowing east at 1 m/s.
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
            // One sigma layer, as reading the grid gives every cell the global layer fractions.
            foreach (var cell in grid.Cells)
                if (cell != null) cell.DZC = grid.ControlData.GridVertical.GlobalDzc;
            int lc = grid.LC;

            var saved = DialogService.Impl;
            string folder = Path.Combine(Path.GetTempPath(), "ee-flux-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string wsFile = Path.Combine(folder, "EE_WS.OUT"), velFile = Path.Combine(folder, "EE_VEL.OUT");
            string line = Path.Combine(folder, "section.ldb");
            try
            {
                // Water depth: version, header size, block size, IC, JC, LC; per snapshot a word,
                // the time, DT, LMIN and one depth per cell.
                using (var w = new BinaryWriter(File.Create(wsFile)))
                {
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    for (int t = 0; t < 2; t++)
                    {
                        w.Write(0); w.Write(1.0 + t); w.Write(30f); w.Write(1);
                        for (int l = 0; l < lc; l++) w.Write(2f);
                    }
                }
                // Velocity: version, header size, block size, IGRIDV, 3D cells, IC, JC, KC, LC and
                // the four open boundary arrays; per snapshot a word, the time, a word and the
                // components u, v, w of every cell.
                using (var w = new BinaryWriter(File.Create(velFile)))
                {
                    int header = 36 + 16 * (lc + 3);
                    w.Write(8400); w.Write(header); w.Write(16 + 12 * lc); w.Write(0); w.Write(lc);
                    w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(lc);
                    for (int b = 0; b < 4 * (lc + 3); b++) w.Write(0f);
                    for (int t = 0; t < 2; t++)
                    {
                        w.Write(0); w.Write(1.0 + t); w.Write(0);
                        for (int l = 0; l < lc; l++) w.Write(1f);
                        for (int l = 0; l < 2 * lc; l++) w.Write(0f);
                    }
                }
                // The section runs south to north through the middle column.
                File.WriteAllText(line, "Section\n2 2\n1150 1990\n1150 2210\n");

                var ws = new OutputWS(model, wsFile);
                ws.Open(wsFile, true);
                double[] times = ws.ReadTimes();
                ws.Close();
                var vel = new OutputVel(model, velFile);
                vel.Open(velFile, true);
                vel.Close();
                model.Results.OutputWS = ws;
                model.Results.OutputVel = vel;
                // The velocity output being there switches the velocity quantities (Flow among them) on.
                model.Results.IsOutputVelReady = true;
                model.Parameters.ActivateQuantities();

                // The station frmFluxTools builds: the line file, the class (0 = total), the
                // constituent, the sediment class option; option 1 is the I (east-west) direction.
                var sta = new Station(0) { FXLine = line, ClsID = 0, Parameter = model.Parameters[Parameters.Flow], SubOpt = 0 };
                sta.FluxTool(model, 1, times, 0, times.Length - 1, false, out string report, -1, "Flow");

                // Two cells of 100 m, 2 m deep, at 1 m/s: 400 m3/s at each time.
                Assert.That(sta.FluxData, Is.Not.Null.And.Not.Empty);
                Assert.That(sta.FluxData[0].YValues(0), Is.EqualTo(new[] { 400f, 400f }).Within(1e-3));

                // The same through the Flux Tool, its output times not yet read: the flow is plotted.
                model.Results.IsOutputWSReady = true;
                DialogService.Impl = new Said();
                using (var frm = new frmFluxTools(null, model))
                {
                    frm.Controls.Find("txtTransect", true)[0].Text = line;
                    ((RadioButton)frm.Controls.Find("rdFluxOpt1", true)[0]).Checked = true;
                    ((RadioButton)frm.Controls.Find("rdbSeries", true)[0]).Checked = true;
                    frm.GetType().GetMethod("ProcessFluxes", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { false });
                }
                var plot = Application.OpenForms.OfType<frmPlotTS>().Single();
                plot.Close();
                Assert.That(plot.EFDC_Chart.Series[0].Points.Select(pt => pt.Y), Is.Not.Empty.And.All.EqualTo(400f).Within(1e-3));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
