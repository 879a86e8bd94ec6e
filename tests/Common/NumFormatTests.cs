using EVRALIX.Common;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The decimals spinner of the layer option dialogs (frmSurfaceOptions, frmVector2DLayerOptions,
    // frm2DVViewPropeties) mirrors frmNumFormat.GetDecimals and rewrites the format through
    // frmNumFormat.SetDecimals, for standard ("F2") and custom ("0.00e-0") formats alike.
    [TestFixture]
    public class NumFormatTests
    {
        [Test]
        public void DecimalsSpinnerRewritesStandardAndCustomFormats()
        {
            Assert.That(frmNumFormat.GetDecimals("F2"), Is.EqualTo(2));
            Assert.That(frmNumFormat.SetDecimals("F2", 4), Is.EqualTo("F4"));
            Assert.That(frmNumFormat.GetDecimals("0.000e-0"), Is.EqualTo(3));
            Assert.That(frmNumFormat.SetDecimals("0.000e-0", 1), Is.EqualTo("0.0e-0"));
            Assert.That(frmNumFormat.SetDecimals("0.00", 0), Is.EqualTo("0"));
        }
    }
}
