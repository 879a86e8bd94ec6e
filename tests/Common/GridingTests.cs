/*
 * Checks two grid routines: solving an expanding grid's growth factor in place from a starting
 * value, and writing a node grid to an RGF file then reading it into a second grid. The RGF round
 * trip swaps the shared DialogService.Impl for a stub while it runs and puts the saved service
 * back afterwards, so no message raised during writing or reading waits for an answer.
 */
using System.IO;
using EVRALIX.Common.Griding;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // Grid helpers in 002 Griding: the expanding-grid growth factor and the Delft3D (RGF) grid file.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GridingTests
    {
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        [Test]
        public void GrowthFactorIsSolvedFromTheStepCountAndLengths()
        {
            // 100 m before the focal point and 200 m after it, a first cell of 10 m and 10 cells.
            double s = 1.5;
            // s goes in as 1.5 and comes back holding the solved factor that the assertion checks.
            RectangularGrid.SolveGrowthFactor(ref s, 10, 100, 200, 10);
            Assert.That(s, Is.EqualTo(1.5420306).Within(1e-6));
        }

        [Test]
        public void RgfGridOfFiveColumnsReadsBackAsWritten()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".grd");
            // Kept so the finally block can put the shared service back for the tests that follow.
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                // 5 x 3 nodes 100 m apart from (1000, 2000): every row fills exactly one line of five values.
                var x = new double[5, 3];
                var y = new double[5, 3];
                for (int i = 0; i < 5; i++)
                    for (int j = 0; j < 3; j++)
                    {
                        x[i, j] = 1000 + 100 * i;
                        y[i, j] = 2000 + 100 * j;
                    }
                var grid = new CVL_Grid(1);
                grid.SetGridNodes(x, y, new byte[5, 3]);
                grid.WriteToFileRGFGrid(path);

                var back = new CVL_Grid(2);
                back.ReadFromFileRGFGrid(path);
                Assert.That(back.ColCount, Is.EqualTo(5));
                Assert.That(back.RowCount, Is.EqualTo(3));
                // Four by two cells lie between the 5 x 3 nodes, and each centroid is the mean of
                // its corners: cell (0, 0) spans x 1000 to 1100 and y 2000 to 2100, giving (1050,
                // 2050).
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 2; j++)
                    {
                        var c = back.CellCentroid(i, j);
                        Assert.That(c, Is.Not.Null);
                        Assert.That(c.X, Is.EqualTo(1050 + 100 * i).Within(1e-9));
                        Assert.That(c.Y, Is.EqualTo(2050 + 100 * j).Within(1e-9));
                    }
            }
            finally
            {
                DialogService.Impl = saved;
                File.Delete(path);
            }
        }
    }
}
