/*
 * Checks how Break builds class limits and labels for a rose plot. The cases are Beaufort limits
 * inside a wind speed range, two classes around a single calm speed, Douglas wave classes whose
 * last limit meets the maximum, and evenly spaced classes from RegularScale.
 */
using System.Linq;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    /// <summary>
    /// The speed and height classes a rose plot sorts its records into (Break scales).
    /// </summary>
    [TestFixture]
    public class RoseBreaksTests
    {
        [Test]
        public void WindClassesAreTheBeaufortLimitsInsideTheRange()
        {
            var breaks = Break.BeaufortScale(1f, 9f);

            // Only the scale limits between 1 and 9 are kept. A class label shows its limit and
            // the next one, each with one decimal.
            Assert.That(breaks.Select(b => b.Value), Is.EqualTo(new[] { 1.5f, 3.3f, 5.5f, 8f }));
            Assert.That(breaks[0].Label, Is.EqualTo(string.Format("{0:F1} - {1:F1}", 1.5f, 3.3f)));
        }

        [Test]
        public void CalmWindGetsTwoClassesAroundItsSpeed()
        {
            var breaks = Break.BeaufortScale(4f, 4f);

            // With the minimum equal to the maximum, limits 2 and 6 bracket the speed 4, and the
            // top class is labelled open-ended.
            Assert.That(breaks.Select(b => b.Value), Is.EqualTo(new[] { 2f, 6f }));
            Assert.That(breaks[1].Label, Is.EqualTo(string.Format(" ≥ {0:F1}", 6f)));
        }

        [Test]
        public void WaveClassEndingOnTheMaximumIsOpenEnded()
        {
            var breaks = Break.DouglasScale(0f, 2.5f);

            Assert.That(breaks.Select(b => b.Value), Is.EqualTo(new[] { 0.1f, 0.5f, 1.25f, 2.5f }));
            Assert.That(breaks.Last().Label, Is.EqualTo(string.Format(" ≥ {0:F1}", 2.5f)));
        }

        [Test]
        public void RegularClassesSplitTheRangeEvenlyUpToTheMaximum()
        {
            var breaks = Break.RegularScale(0f, 10f, 3);

            Assert.That(breaks.Select(b => b.Value), Is.EqualTo(new[] { 0f, 5f, 10f }));
            Assert.That(breaks.Select(b => b.Label), Is.EqualTo(new[] { "0 - 5", "5 - 10", " ≥ 10" }));
            // A class count of 0 is not rejected and still gives two breaks.
            Assert.That(Break.RegularScale(0f, 10f, 0).Count, Is.EqualTo(2));
        }
    }
}
