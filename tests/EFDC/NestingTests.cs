using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // Model Nesting (frmModelNesting's OK: EFDC_Nesting.Generate with boundary conditions): a parent
    // model of 3 x 3 cells of 100 m with a water surface output of three snapshots, and a child of
    // 4 x 4 cells of 50 m inside it with two open boundary cells, one in each far corner. Each
    // child open cell gets a water level series that is the parent's level (bed plus depth) at the
    // parent cell holding it, over the output that brackets the child's run.
    [TestFixture]
    public class NestingTests
    {
        static Model SmallModel(int nodes, double origin, double size, int runDays, double beginDay)
        {
            var x = new double[nodes, nodes]; var y = new double[nodes, nodes]; var z = new double[nodes, nodes]; var code = new byte[nodes, nodes];
            for (int i = 0; i < nodes; i++)
                for (int j = 0; j < nodes; j++) { x[i, j] = origin + size * i; y[i, j] = origin + size * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new DateTime(2020, 1, 1));
            var grid = new Grid(nodes + 4, nodes + 4, null);
            grid.SetGridNodes(x, y, z, code);
            model.Grid = grid;
            grid.Model = model;
            model.Timing.DateBase = new DateTime(2020, 1, 1);
            model.Timing.TREF = 86400;
            model.Timing.NTC = runDays;
            model.Timing.TBEGIN = beginDay;
            return model;
        }

        static Cell CellAt(Model model, double x, double y) =>
            model.Grid.Cells.Single(c => Math.Abs(c.Xc - x) < 1 && Math.Abs(c.Yc - y) < 1);

        [Test]
        public void TheChildsOpenBoundaryLevelsAreTheParentsAtTheCellsHoldingThem()
        {
            var parent = SmallModel(4, 0, 100, 3, 0);
            var child = SmallModel(5, 50, 50, 1, 1);
            int lc = parent.Grid.LC;

            var group = new OpenBcGroup(child, 1);
            foreach (var c in new[] { CellAt(child, 75, 75), CellAt(child, 225, 225) })
                group.Cells.Add(new BcLevelCell(child, new OpenBoundaryCell(c.Col, c.Row), BoundaryType.OpenBc, group));
            child.BoundaryConditionRepository.BcGroupLevel.Add(group);

            string folder = Path.Combine(Path.GetTempPath(), "efdc-nesting-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Snapshots at days 0.5, 1.5, 2.5; the depth of cell l at snapshot t is 2 + t + 0.25 l.
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WS))))
                {
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(parent.Grid.IC); w.Write(parent.Grid.JC); w.Write(lc);
                    for (int t = 0; t < 3; t++)
                    {
                        w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1);
                        for (int l = 0; l < lc; l++) w.Write(2f + t + 0.25f * l);
                    }
                }
                // The run's velocity output is there too; open boundaries take no velocities.
                File.WriteAllBytes(Path.Combine(folder, FileOut.Out_VEL), new byte[0]);
                parent.WorkPath = folder;
                var manager = new ModelManager();
                manager.Add(parent);
                manager.Add(child);
                parent.Results.CheckOutput();

                EFDC_Nesting.Generate(parent, child, getBC: true);

                Assert.That(child.PSER.Count, Is.EqualTo(2));
                var cells = child.BoundaryConditionRepository.BcGroupLevel.SelectMany(g => g.Cells).ToList();
                Assert.That(cells.Count, Is.EqualTo(2));
                var holders = new[] { CellAt(parent, 50, 50), CellAt(parent, 250, 250) };
                for (int n = 0; n < 2; n++)
                {
                    var series = child.PSER[cells[n].Options.PrimaryId - 1];
                    int l = holders[n].ID - 1;
                    Assert.That(series.Times.Take(3), Is.EqualTo(new[] { 0.5, 1.5, 2.5 }));
                    for (int t = 0; t < 3; t++)
                        Assert.That(series.Values[t, 0], Is.EqualTo(holders[n].BELV + 2f + t + 0.25f * l).Within(1e-4));
                }
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
