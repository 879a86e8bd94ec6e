using System.Linq;
using EVRALIX.Common.Numerical;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    /// <summary>
    /// The series filter of the time-series charts (FFTFilter): x is in days and the period in hours;
    /// the series is resampled on its most common step, filtered, and points inside a run of -999
    /// values come out as -999.
    /// </summary>
    [TestFixture]
    public class FFTFilterTests
    {
        // Irregular readings where one time is logged twice: the zero difference is not a step, so
        // the series is resampled every half day (the smallest real step) from 0 to 3.5 days.
        [Test, Timeout(20000)]
        public void RepeatedTimeIsNotTakenAsTheStep()
        {
            double[] x = { 0, 0.5, 0.5, 1.25, 2.25, 3.5 };
            double[] y = { 1, 2, 2, 3, 2, 1 };

            new FFTFilter(x, y, 24, 1, out double[] outX, out double[] outY);

            Assert.That(outX, Is.EqualTo(new[] { 0, 0.5, 1, 1.5, 2, 2.5, 3, 3.5 }).Within(1e-9));
            Assert.That(outY.All(v => !double.IsNaN(v) && v != -999), Is.True);
        }

        // Six-hourly readings with the first two and the last one missing: those points stay missing,
        // the readings next to them keep a value.
        [Test]
        public void MissingValuesAtBothEndsStayMissing()
        {
            int n = 40;
            double[] x = Enumerable.Range(0, n).Select(i => 0.25 * i).ToArray();
            double[] y = x.Select(t => 10 + System.Math.Sin(t)).ToArray();
            y[0] = y[1] = y[n - 1] = -999;

            new FFTFilter(x, y, 48, 1, out double[] outX, out double[] outY);

            Assert.That(outY.Length, Is.EqualTo(n));
            Assert.That(new[] { outY[0], outY[1], outY[n - 1] }, Is.All.EqualTo(-999));
            Assert.That(new[] { outY[2], outY[n - 2] }, Is.All.Not.EqualTo(-999));
        }
    }
}
