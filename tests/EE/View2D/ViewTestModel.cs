using System;
using System.IO;
using EVRALIX.EE;
using EVRALIX.EFDC;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// The model the GL view tests open in a main window never shown (its Load runs the licence
    /// check): 5 x 3 quad cells of 100 m, the bed falling 0.5 m a column from -5 m, no water at
    /// the start, saved by Model.SaveASCII, and an EE_WS.OUT of two (or steps) daily steps from day
    /// 1, 2 m deep everywhere, then 0.5 m deeper a column each step.
    /// </summary>
    static class ViewTestModel
    {
        public static frmMain Open(string folder, int steps = 2)
        {
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5 - 0.5 * i; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var written = new Model(DateTime.Today) { Grid = grid };
            grid.Model = written;
            grid.IsReady = true;
            written.WindModule.InitWindSheltering();
            written.Parameters.AddParameters();
            Directory.CreateDirectory(Path.Combine(folder, "#output"));
            written.WorkPath = folder;
            written.SaveASCII(folder, null, null);
            using (var w = new BinaryWriter(File.Create(Path.Combine(folder, "#output", "EE_WS.OUT"))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * grid.LC); w.Write(grid.IC); w.Write(grid.JC); w.Write(grid.LC);
                for (int t = 0; t < steps; t++)
                {
                    w.Write(0); w.Write(1.0 + t); w.Write(30f); w.Write(1);
                    for (int l = 0; l < grid.LC; l++) w.Write(2f + t * 0.5f * grid.Cells[l].Col);
                }
            }
            var main = new frmMain();
            main.LoadModel(new Model(DateTime.Today), folder);
            return main;
        }
    }
}
