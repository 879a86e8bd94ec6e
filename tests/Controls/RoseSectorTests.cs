using System;
using System.Reflection;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    /// <summary>
    /// The 16 sectors of a rose: the wind series rose of the model control (013 frmRose) and the
    /// 2DH view's rose frame (RoseFrame's RosePlot), on winds of 4 m/s from 77.99° (ENE, the
    /// sector from 56.25° to 78.75°).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class RoseSectorTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // The share each of the 16 sectors holds, over all speed classes.
        static float[] Sectors(object rose)
        {
            var pct = (float[,])rose.GetType().GetField("m_pct", Any).GetValue(rose);
            var sum = new float[pct.GetLength(1)];
            for (int i = 0; i < pct.GetLength(0); i++)
                for (int d = 0; d < sum.Length; d++) sum[d] += pct[i, d];
            return sum;
        }

        [Test]
        public void TheWindSeriesRoseCountsEachDirectionInItsSector()
        {
            using (var rose = new frmRose())
            {
                rose.BindData("Wind A", new double[] { 0, 0.5, 1 }, new DateTime(2026, 1, 1), new float[] { 4, 4, 4 },
                    new float[] { 77.99f, 77.99f, 77.99f }, 1, RoseType.Categorical);
                var sectors = Sectors(rose);
                Assert.That(sectors.Length, Is.EqualTo(16));
                Assert.That(sectors[3], Is.GreaterThan(0), "ENE");
                Assert.That(sectors[4], Is.EqualTo(0), "E");
            }
        }

        [Test]
        public void TheRoseFrameCountsEachDirectionInItsSector()
        {
            var series = new WindDataSeries(1) { Name = "Wind A", RowCnt = 3 };
            for (int i = 0; i < 3; i++) { series.Times[i] = 0.5 * i; series.Values[i, 0] = 4; series.Values[i, 1] = 77.99f; }
            using (var frame = new RoseFrame(new Model(DateTime.Today), series, 0, 1e-6, 0, 1))
            {
                var sectors = Sectors(frame.GetType().GetField("m_plot", Any).GetValue(frame));
                Assert.That(sectors.Length, Is.EqualTo(16));
                Assert.That(sectors[3], Is.GreaterThan(0), "ENE");
                Assert.That(sectors[4], Is.EqualTo(0), "E");
            }
        }
    }
}
