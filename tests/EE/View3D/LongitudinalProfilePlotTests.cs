using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Longitudinal profile plot (Plot > Longitudinal Profile, after the profile dialog): the
    /// plot lays the section down column I and draws each profile's values from the model's
    /// output against the distance along it.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class LongitudinalProfilePlotTests
    {
        [Test]
        public void WaterDepthAlongAColumnIsDrawnAgainstRiverMile()
        {
            // 3 x 2 quad cells of 100 m, one layer.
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
            foreach (var cell in grid.Cells)
                if (cell != null) cell.DZC = grid.ControlData.GridVertical.GlobalDzc;
            int lc = grid.LC;

            string folder = Path.Combine(Path.GetTempPath(), "ee-lp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string wsFile = Path.Combine(folder, "EE_WS.OUT");
            using (var parent = new Form())
            try
            {
                // One snapshot of water depth: cell l is 1 + l metres deep.
                using (var w = new BinaryWriter(File.Create(wsFile)))
                {
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    w.Write(0); w.Write(1.0); w.Write(30f); w.Write(1);
                    for (int l = 0; l < lc; l++) w.Write(1f + l);
                }
                var ws = new OutputWS(model, wsFile);
                ws.Open(wsFile, true);
                ws.ReadTimes();
                ws.Close();
                model.Results.OutputWS = ws;
                model.Results.IsOutputWSReady = true;
                model.Results.ReadTimes(false);
                // The quantities are set up once the output is found, as loading a model does.
                model.Parameters.AddParameters();
                var manager = new ModelManager();
                manager.Add(model);

                Cell first = grid.Cells.Where(c => c != null).OrderBy(c => c.Col).ThenBy(c => c.Row).First();
                var plot = new frmPlotLP(parent, model, manager);
                var chart = plot.EFDC_Chart;
                chart.UpdateProfile(first.Col, 1);
                var profile = new ChartProfile(chart, 0, model)
                {
                    ViewLayer = new EFDC_Layer(1, model, model.GetParameter(Parameters.Deptho), "Depth"),
                };
                chart.Profiles.Add(profile);
                var profiles = chart.Profiles;
                ChartProfile.GetCellProfiles(plot, model, chart, ref profiles);
                List<Cell> cells = profile.CellProfiles.Select(cp => cp.cell).ToList();

                plot.LongitudinalProfiles(model, chart, cells, 1.0, 1, first.Col);

                // The column's two cells, 100 m apart from half a cell in; the line starts at 0
                // with the first cell's value.
                var series = chart.Series.Single();
                Assert.That(series.Points.Select(p => p.X), Is.EqualTo(new[] { 0.0, 50.0, 150.0 }).Within(1e-6));
                float d0 = 1f + (cells[0].ID - 1), d1 = 1f + (cells[1].ID - 1);
                Assert.That(series.Points.Select(p => p.Values[0]), Is.EqualTo(new[] { d0, d0, d1 }).Within(1e-4));
                plot.Dispose();
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
