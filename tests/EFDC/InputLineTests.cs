using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The EFDC input files (efdc.inp and the series files) are read line by line through
    // InputUtilities.ParseDataLine: the values of a card, and the name written after '!'.
    [TestFixture]
    public class InputLineTests
    {
        [Test]
        public void ADataLineGivesItsValuesAndItsName()
        {
            int count = InputUtilities.ParseDataLine("  1  0.5, .25  3   ! 'Inflow A'", out string[] items, out string text);

            Assert.That(count, Is.EqualTo(4));
            Assert.That(items, Is.EqualTo(new[] { "1", "0.5", "0.25", "3" }));
            Assert.That(text, Is.EqualTo("Inflow A"));
        }

        [Test]
        public void ACardHeaderLineGivesNoValues()
        {
            int count = InputUtilities.ParseDataLine("C9  SPACE RELATED AND SMOOTHING PARAMETERS", out string[] items, out string text);

            Assert.That(count, Is.EqualTo(0));
            Assert.That(items, Is.Null);
        }
    }
}
