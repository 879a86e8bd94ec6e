using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    [TestFixture]
    public class MassBalanceSeriesTests
    {
        // The mass balance nets its boundary series on one time grid: the union of both series'
        // times, each series interpolated linearly onto it, the outflow subtracted (sign -1).
        [Test]
        public void NetFlowIsInflowMinusOutflowOnTheMergedTimes()
        {
            var inflow = new TimeSeries(new[] { 0.0, 1.0, 2.0 }, new[] { 10f, 20f, 30f });
            var outflow = new TimeSeries(new[] { 0.5, 1.5 }, new[] { 4f, 8f });

            inflow.Add(outflow, -1);

            Assert.That(inflow.Times, Is.EqualTo(new[] { 0.0, 0.5, 1.0, 1.5, 2.0 }));
            // Before its first time the outflow extends its first segment (2 at day 0); after its
            // last it holds the last value (8 at day 2).
            Assert.That(inflow.Values, Is.EqualTo(new[] { 8f, 11f, 14f, 17f, 22f }).Within(1e-5));
        }

        // Times within 30 s of each other are one time of the merged grid.
        [Test]
        public void TimesSecondsApartAreOneTimeOnTheMergedGrid()
        {
            var inflow = new TimeSeries(new[] { 0.0, 1.0, 2.0 }, new[] { 10f, 20f, 30f });
            var outflow = new TimeSeries(new[] { 1.0 + 10.0 / 86400, 2.0 + 10.0 / 86400 }, new[] { 4f, 8f });

            inflow.Add(outflow, -1);

            Assert.That(inflow.Times, Is.EqualTo(new[] { 0.0, 1.0, 2.0 }));
        }
    }
}
