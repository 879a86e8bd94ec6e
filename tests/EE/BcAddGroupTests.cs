using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Adding a boundary condition group (frmBcAddGroup, which the model control's and the 2D view's
    // "New Boundary Group" open): OK puts a group of the chosen type on the picked cells into the
    // model's boundary repository, under a name no other group of that type has.
    [TestFixture]
    public class BcAddGroupTests
    {
        private static Model SmallModel()
        {
            // 3 x 2 quad cells of 100 m, as New Model builds them.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            model.Grid.IsReady = model.Grid.LC > 0;
            model.Parameters.AddParameters();
            model.Grid.SetUniformDZC(3);
            return model;
        }

        private static void Ok(frmBcAddGroup frm)
        {
            typeof(frmBcAddGroup).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { frm, EventArgs.Empty });
        }

        [Test]
        public void TheTypeListGivesTheKindThatIsChosen()
        {
            using (var frm = new frmBcAddGroup(SmallModel(), MainMenuItems.StructureBC))
            {
                frm.CreateControl();
                Assert.That(frm.Type, Is.EqualTo(BoundaryType.Struct));
                var cbx = (ComboBox)frm.Controls.Find("cbxBoundaryType", true)[0];
                cbx.SelectedItem = "Flow Boundary";
                Assert.That(frm.Type, Is.EqualTo(BoundaryType.Flow));
                cbx.SelectedItem = "Jet/Plume Boundary";
                Assert.That(frm.Type, Is.EqualTo(BoundaryType.JetPlume));
            }
        }

        [Test]
        public void OkAddsAPointSourceGroupOnThePickedCellsUnderAUniqueName()
        {
            Model model = SmallModel();
            var repo = model.BoundaryConditionRepository;
            Cell[] picked = { model.Grid.Cell(4, 3), model.Grid.Cell(5, 3) };

            using (var frm = new frmBcAddGroup(model, picked, null, BoundaryType.PointSource))
            {
                frm.CreateControl();
                Ok(frm);
                Assert.That(repo.BcGroupPointSource.Count, Is.EqualTo(1));
                PointSourceBcGroup group = repo.BcGroupPointSource[0];
                Assert.That(group.Cells.Count, Is.EqualTo(2));
                Assert.That(group.FindBcCell(5, 3), Is.SameAs(group.Cells[1]));
                Assert.That(group.Cells[0].Options.FlowFraction, Is.EqualTo(1f));
                Assert.That(frm.BcCell, Is.SameAs(group.Cells[0]));
            }

            // A second group typed under the first one's name gets a name of its own.
            string first = repo.BcGroupPointSource[0].Name;
            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(4, 3) }, null, BoundaryType.PointSource))
            {
                frm.CreateControl();
                ((TextBox)frm.Controls.Find("txtGroupName", true)[0]).Text = first;
                Ok(frm);
            }
            Assert.That(repo.BcGroupPointSource.Count, Is.EqualTo(2));
            Assert.That(repo.BcGroupPointSource[1].Name, Is.Not.EqualTo(first));
        }
    }
}
