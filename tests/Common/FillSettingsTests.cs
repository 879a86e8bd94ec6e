using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The fill style list of the layer option dialogs (FillSettings in frmMeshDataOptions,
    // frmScatterDataOptions …) lists the shading styles and casts the chosen index to the style,
    // so each style must stand at its own value, once.
    [TestFixture]
    public class FillSettingsTests
    {
        [Test]
        public void EachShadingStyleIsListedAtItsOwnIndex()
        {
            using var fill = new FillSettings();
            var combo = (ComboBox)fill.Controls.Find("cbxFillStyle", true).Single();

            Assert.That(combo.Items.Count, Is.EqualTo(Enum.GetNames(typeof(ShadingStyle)).Length));
            foreach (ShadingStyle style in Enum.GetValues(typeof(ShadingStyle)))
            {
                fill.ShadingStyle = style;
                Assert.That(combo.Text, Is.EqualTo(style.ToString()));
                Assert.That(fill.ShadingStyle, Is.EqualTo(style));
            }
        }
    }
}
