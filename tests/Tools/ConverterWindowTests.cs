using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Mapping;
using NUnit.Framework;

namespace EVRALIX.Tests.Tools
{
    // The coordinate converter as the tools program runs it (Program.Main: its window, zone 48, not
    // a dialog), with the systems and units it opens with.
    [TestFixture]
    public class ConverterWindowTests
    {
        static T Get<T>(Form frm, string name) =>
            (T)typeof(frmHorizontal_Coordinate_Converter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);

        // 106.5, 10.75 in degrees: the output's degrees-minutes-seconds carry the rounded seconds
        // into the minutes.
        [Test]
        public void AConvertedPointReadsWholeMinutes()
        {
            using (var frm = new frmHorizontal_Coordinate_Converter(48))
            {
                frm.Show();
                Get<TextBox>(frm, "txtXIn").Text = "106.5";
                Get<TextBox>(frm, "txtYin").Text = "10.75";
                Get<Button>(frm, "btnConvert").PerformClick();
                Assert.That(Get<TextBox>(frm, "txtLonOut").Text, Is.EqualTo("106°30'00.00\"E"));
                Assert.That(Get<TextBox>(frm, "txtLatOut").Text, Is.EqualTo("10°45'00.00\"N"));
            }
        }

        // -122.0333333, 10.7 typed in degrees: the input's degrees-minutes-seconds carry the rounded
        // seconds into the minutes too.
        [Test]
        public void TypedDegreesReadWholeMinutes()
        {
            using (var frm = new frmHorizontal_Coordinate_Converter(48))
            {
                frm.Show();
                Get<TextBox>(frm, "txtXIn").Text = "-122.0333333";
                Get<TextBox>(frm, "txtYin").Text = "10.7";
                Assert.That(Get<TextBox>(frm, "txtLonIn").Text, Is.EqualTo("-122°02'00.00\""));
                Assert.That(Get<TextBox>(frm, "txtLatIn").Text, Is.EqualTo("10°42'00.00\""));
            }
        }

        [Test]
        public void CloseClosesTheWindow()
        {
            var frm = new frmHorizontal_Coordinate_Converter(48);
            frm.Show();
            Get<Button>(frm, "btnClose").PerformClick();
            Assert.That(frm.IsDisposed, Is.True);
        }
    }
}
