using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The mass balance's series (TimeSeries of MassBalance.Tools2.cs): a balance subtracts the
    // outflow series from the inflow series on the merged times, and books boundary-output rates,
    // which are interval means, into the interval they start in.
    [TestFixture]
    public class MassBalanceSeriesTests
    {
        [Test]
        public void InflowLessOutflowIsTakenOnTheMergedTimesAndBinnedRatesLandInTheirInterval()
        {
            var balance = new TimeSeries(new[] { 0.0, 1.0, 2.0 }, new[] { 10f, 20f, 30f });
            balance.Add(new TimeSeries(new[] { 0.5, 1.5 }, new[] { 4f, 6f }), -1);

            Assert.That(balance.Times, Is.EqualTo(new[] { 0.0, 0.5, 1.0, 1.5, 2.0 }));
            // The outflow is extrapolated back along its first segment (3 at 0, 5 at 1) and its last value
            // is held past its end (6 at 2).
            Assert.That(balance.Values, Is.EqualTo(new[] { 7f, 11f, 15f, 19f, 24f }).Within(1e-4));

            var volumes = new TimeSeries(new[] { 0.0, 1.0, 2.0 });
            volumes.AddBinnedVolume(new[] { 0.25, 1.5, 5.0 }, new[] { 2f, 3f, 1f }, new[] { 10.0, 20.0, 0.0 }, -1);
            Assert.That(volumes.Values, Is.EqualTo(new[] { -20f, -60f, 0f }));
        }
    }
}
