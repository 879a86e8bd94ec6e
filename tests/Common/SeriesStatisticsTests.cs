using EVRALIX.Common.Numerics;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    /// <summary>
    /// The series smoother of the boundary series editors (StatHelpers.Smooth_S, weight 1.5 over one
    /// neighbour each side).
    /// </summary>
    [TestFixture]
    public class SeriesStatisticsTests
    {
        // Smoothing a steady series as the series editor does leaves its values where they were.
        [Test]
        public void SmoothingASteadySeriesKeepsItsValues()
        {
            float[] values = { 10, 10, 10, 10, 10, 10, 10, 10 };

            StatHelpers.Smooth_S(values, values.Length, 1.5, 1);

            Assert.That(values, Is.All.EqualTo(10f).Within(1e-5));
        }
    }
}
