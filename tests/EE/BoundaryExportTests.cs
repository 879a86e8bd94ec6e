using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The boundary layer's Export... (BoundaryLayer.ExportBoundary) of a small model with one
    // point source group, in the P2D format (filter 3): the file holds the boundary locations
    // without the group names, which only the data format (filter 1) writes.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class BoundaryExportTests
    {
        [Test]
        public void P2DExportWritesTheLocationsWithoutNames()
        {
            Model model = ModuleSwitchTests.SmallModel();
            using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(4, 3) }, null, BoundaryType.PointSource))
            {
                frm.CreateControl();
                typeof(frmBcAddGroup).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(frm, new object[] { frm, EventArgs.Empty });
            }
            string name = model.BoundaryConditionRepository.BcGroupPointSource[0].Name;
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".p2d");
            string[] lines;
            try
            {
                new BoundaryLayer(1, model).ExportBoundary(path, 3);
                lines = File.ReadAllLines(path);
            }
            finally { File.Delete(path); }

            string location = lines.Last();
            Assert.That(location.Split(' ').Length, Is.EqualTo(2));
            Assert.That(lines, Has.None.Contains(name));
        }
    }
}
