/*
 * Checks that TimeControl, once given a TimeArray of five output times from 0 to 1, moves by index
 * with Go and GoFirst, and that its private scroll bar follows the index. SetTimeArray has to come
 * first, since each step is taken within that array.
 */
using System;
using EVRALIX.Common.TimeSeries;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    [TestFixture]
    public class TimeControlTests
    {
        [Test]
        public void StepsThroughModelOutputTimesWithinTheirRange()
        {
            var baseDate = new DateTime(2020, 1, 1);
            var times = new TimeArray(null, new[] { 0.0, 0.25, 0.5, 0.75, 1.0 }, baseDate, 0);
            using (var control = new TimeControl())
            {
                control.SetTimeArray(this, times, 0);

                // Index 2 holds time 0.5, read back relative to the base date.
                control.Go(2);
                Assert.That(control.Index, Is.EqualTo(2));
                Assert.That(control.GetTime(baseDate), Is.EqualTo(0.5).Within(1e-9));

                // A step past the end leaves the control on the last index, 4.
                control.Go(10);
                Assert.That(control.Index, Is.EqualTo(4));

                control.GoFirst();
                Assert.That(control.Value, Is.EqualTo(baseDate));
            }
        }

        [Test]
        public void TheSliderFollowsAStep()
        {
            var times = new TimeArray(null, new[] { 0.0, 0.25, 0.5, 0.75, 1.0 }, new DateTime(2020, 1, 1), 0);
            using (var control = new TimeControl())
            {
                control.SetTimeArray(this, times, 0);

                control.Go(3);

                // m_scroll is private, so reflection reads it; its value must match the index 3.
                var slider = (System.Windows.Forms.HScrollBar)typeof(TimeControl).GetField("m_scroll", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(control);
                Assert.That(slider.Value, Is.EqualTo(3));
            }
        }
    }
}
