/*
 * Exercises FlatScrollBar's keyboard handling and range clamping. KeyedScrollBar exposes the
 * protected OnKeyDown so keys can be pressed without a form, and Scroll events are recorded to
 * check their order. A second test narrows Maximum below Value and expects the value pulled in
 * with exactly one ValueChanged.
 */
using System.Collections.Generic;
using EVRALIX.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Controls
{
    [TestFixture]
    public class FlatScrollBarTests
    {
        /// <summary>Presses keys as the form would deliver them.</summary>
        class KeyedScrollBar : FlatScrollBar
        {
            public void Press(Keys key) => OnKeyDown(new KeyEventArgs(key));
        }

        [Test]
        public void KeysStepPageAndJumpToTheLastFullPage()
        {
            using (var bar = new KeyedScrollBar { Minimum = 0, Maximum = 100, LargeChange = 10, SmallChange = 1 })
            {
                var scrolls = new List<ScrollEventType>();
                bar.Scroll += (s, e) => scrolls.Add(e.Type);

                bar.Press(Keys.Down);
                Assert.That(bar.Value, Is.EqualTo(1));
                bar.Press(Keys.PageDown);
                Assert.That(bar.Value, Is.EqualTo(11));
                bar.Press(Keys.End);
                // End goes to Maximum − LargeChange + 1 = 100 − 10 + 1 = 91, the start of the last
                // full page.
                Assert.That(bar.Value, Is.EqualTo(91));
                bar.Press(Keys.Home);
                Assert.That(bar.Value, Is.EqualTo(0));
                bar.Press(Keys.Up);
                // Up at 0 leaves the value at 0, since it does not go below Minimum.
                Assert.That(bar.Value, Is.EqualTo(0));

                // The first key press must raise its own scroll type followed by EndScroll.
                Assert.That(scrolls.GetRange(0, 2), Is.EqualTo(new[] { ScrollEventType.SmallIncrement, ScrollEventType.EndScroll }));
            }
        }

        [Test]
        public void NarrowingTheRangeClampsTheValue()
        {
            using (var bar = new FlatScrollBar { Maximum = 100, Value = 80 })
            {
                int changes = 0;
                bar.ValueChanged += (s, e) => changes++;

                bar.Maximum = 50;

                Assert.That(bar.Value, Is.EqualTo(50));
                Assert.That(changes, Is.EqualTo(1));
            }
        }
    }
}
