/*
 * Checks frmHorizontal_Coordinate_Converter, opened for zone 48, against ProjNet. The expected
 * zone 48N metres for (105.8, 21.0) come from a ProjNet transform. They are typed into the form's
 * private boxes, and btnConvert_Click is invoked by reflection, once from metres to degrees and
 * once back. Both coordinate system combo boxes are set to the WGS84 entry, so only the metre and
 * degree radio buttons change between the two directions.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Mapping;
using NUnit.Framework;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX.Tests.Tools
{
    // The coordinate converter the tools program starts (Program.Main: frmHorizontal_Coordinate_Converter
    // in zone 48): a point typed as UTM metres in the zone converts to WGS84 degrees, and typed back as
    // degrees converts to the same metres. ProjNet's WGS 84 / UTM zone 48N is the check.
    [TestFixture]
    public class CoordinateConverterTests
    {
        /// <summary>
        /// Reads a private field by name. If a control is renamed, GetField returns null and the
        /// GetValue call throws a NullReferenceException, which fails the test.
        /// </summary>
        static T Get<T>(Form frm, string name) =>
            (T)typeof(frmHorizontal_Coordinate_Converter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(frm);

        static void Convert(Form frm) =>
            typeof(frmHorizontal_Coordinate_Converter).GetMethod("btnConvert_Click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(frm, new object[] { null, System.EventArgs.Empty });

        [Test]
        public void AUtmPointTypedInTheZoneConvertsToDegreesAndBack()
        {
            var utm = new CoordinateTransformationFactory().CreateFromCoordinateSystems(
                GeographicCoordinateSystem.WGS84, ProjectedCoordinateSystem.WGS84_UTM(48, true)).MathTransform;
            // ProjNet takes longitude as X and latitude as Y, so the result is easting then
            // northing.
            double[] expected = utm.Transform(new[] { 105.8, 21.0 });

            using (var frm = new frmHorizontal_Coordinate_Converter(48))
            {
                frm.Show();
                foreach (var name in new[] { "cbxCoordSysIn", "cbxCoordSysOut" })
                {
                    var cbx = Get<ComboBox>(frm, name);
                    cbx.SelectedItem = cbx.Items.Cast<CoordSys>().First(c => c.IsWGS84);
                }

                Get<RadioButton>(frm, "rdbMeterIn").Checked = true;
                Get<RadioButton>(frm, "rdbDegOut").Checked = true;
                // The "R" format writes a double that parses back to the same value, so the form
                // receives ProjNet's metres with no digits lost.
                Get<TextBox>(frm, "txtXIn").Text = expected[0].ToString("R");
                Get<TextBox>(frm, "txtYin").Text = expected[1].ToString("R");
                Convert(frm);
                // 1e-7 degrees is about a centimetre on the ground, so the metres-to-degrees
                // result must match ProjNet closely.
                Assert.That(double.Parse(Get<TextBox>(frm, "txtXOut").Text), Is.EqualTo(105.8).Within(1e-7));
                Assert.That(double.Parse(Get<TextBox>(frm, "txtYOut").Text), Is.EqualTo(21.0).Within(1e-7));

                Get<RadioButton>(frm, "rdbDegIn").Checked = true;
                Get<RadioButton>(frm, "rdbMeterOut").Checked = true;
                Get<TextBox>(frm, "txtXIn").Text = "105.8";
                Get<TextBox>(frm, "txtYin").Text = "21";
                Convert(frm);
                // Going back from degrees, the result may differ from ProjNet's metres by up to
                // 0.01 m.
                Assert.That(double.Parse(Get<TextBox>(frm, "txtXOut").Text), Is.EqualTo(expected[0]).Within(0.01));
                Assert.That(double.Parse(Get<TextBox>(frm, "txtYOut").Text), Is.EqualTo(expected[1]).Within(0.01));
            }
        }
    }
}
