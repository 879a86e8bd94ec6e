using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Graphics.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The colour box (ColorSettings) shows its colour as six hex digits and takes a colour typed
    // into it the same way.
    [TestFixture]
    public class ColorSettingsTests
    {
        [Test]
        public void SixHexDigitsTypedBecomeTheColour()
        {
            using var settings = new ColorSettings();
            var text = (TextBox)settings.Controls.Find("txtColor", true).Single();

            text.Text = "336699";

            Assert.That(settings.Color.ToArgb(), Is.EqualTo(Color.FromArgb(0x33, 0x66, 0x99).ToArgb()));
        }
    }
}
