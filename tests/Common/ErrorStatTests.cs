using EVRALIX.Common.TimeSeries;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    /// <summary>
    /// The model-data comparison statistics (ErrorStat) of the calibration reports and Taylor
    /// diagrams.
    /// </summary>
    [TestFixture]
    public class ErrorStatTests
    {
        // A model that falls while the observations rise is reported with a correlation of -1.
        [Test]
        public void AModelRunningAgainstTheDataHasANegativeCorrelation()
        {
            var stats = new ErrorStat();
            stats.Add(1, 3, 0, 0, 0);
            stats.Add(2, 2, 1, 1, 1);
            stats.Add(3, 1, 2, 2, 2);

            stats.ComputeErrors(0, 2);

            Assert.That(stats.R, Is.EqualTo(-1).Within(1e-9));
        }

        // Overall statistics of a profile station merge each profile's statistics; a profile with
        // observations only does not change the averages of the paired values.
        [Test]
        public void AProfileWithOnlyObservationsLeavesTheOverallAveragesToThePairs()
        {
            var paired = new ErrorStat();
            paired.Add(1, 2, 0, 0, 0);
            paired.Add(3, 4, 1, 1, 1);
            var observedOnly = new ErrorStat();
            observedOnly.AddObserved(100, 2);

            var overall = new ErrorStat();
            overall.Add(paired);
            overall.Add(observedOnly);
            overall.ComputeErrors(0, 2);

            Assert.That(overall.AvgX, Is.EqualTo(2).Within(1e-9));
            Assert.That(overall.AvgY, Is.EqualTo(3).Within(1e-9));
        }
    }
}
