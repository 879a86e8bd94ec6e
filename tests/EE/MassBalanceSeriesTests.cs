using System.Diagnostics;
using System.Linq;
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

        // A year of 15-minute times merged with a year of hourly ones gives 35041 times, in well
        // under a second: the merge does not compare each time with every other.
        [Test]
        public void AYearOfQuarterHourTimesMergesInUnderASecond()
        {
            double[] hourly = Enumerable.Range(0, 8760).Select(i => i / 24.0).ToArray();
            double[] quarter = Enumerable.Range(0, 35040).Select(i => i / 96.0).ToArray();

            var watch = Stopwatch.StartNew();
            double[] merged = MassBalance.MergeTimes(new[] { hourly, quarter }, 0.0, 365.0);
            watch.Stop();

            Assert.That(merged.Length, Is.EqualTo(35041));
            Assert.That(watch.ElapsedMilliseconds, Is.LessThan(1000));
        }
    }
}
