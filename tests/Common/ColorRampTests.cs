using System.Drawing;
using EVRALIX.Common.Graphics;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // A layer that takes its colour ramp from another (EFDC_Layer.UpdateSetting, the water depth
    // scheme) copies it with ColorRamp.UpdateSetting.
    [TestFixture]
    public class ColorRampTests
    {
        [Test]
        public void RampCopiedFromAnotherGivesItsColoursOverItsLimits()
        {
            var source = new ColorRamp();
            source.SetColors(new[] { Color.Blue, Color.Red }, new[] { 0f, 1f });
            source.SetLimits(10, 20);

            var copy = new ColorRamp();
            copy.UpdateSetting(source);

            Assert.That(copy.MinValue, Is.EqualTo(10));
            Assert.That(copy.MaxValue, Is.EqualTo(20));
            foreach (float v in new[] { 10f, 15f, 20f })
                Assert.That(copy.Interpolate(v).ToArgb(), Is.EqualTo(source.Interpolate(v).ToArgb()), "value {0}", v);
        }
    }
}
