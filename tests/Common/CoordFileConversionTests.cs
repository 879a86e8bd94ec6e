/*
 * Runs frmCoordConvertFile's Convert handler without showing the form. Both coordinate-system
 * boxes are set to the first WGS 84 entry, input is set to degrees and output to metres, the .xyz
 * is read into an OverlayLayer and placed in m_layer, and the output path goes into txtFileOut.
 * The first test checks the UTM numbers written for the points. The second runs Convert twice on
 * the same form and layer and requires both runs to write the same text. Ok answers any message
 * box, and finally restores the service and deletes both files.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // Tools > Conversion > Coordinate File Conversion (frmCoordConvertFile): an .xyz of lon/lat points
    // (no .prj), loaded as btnFileIn loads it, converted by Convert to WGS 84 / UTM zone 18 and written.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CoordFileConversionTests
    {
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Ok;
        }

        [Test]
        public void LonLatPointsAreWrittenInUtm()
        {
            // The output name is derived from the input, so both are unique and both are deleted
            // in finally.
            string fin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xyz"), fout = fin + ".utm.xyz";
            // Each row is lon, lat and a third value.
            File.WriteAllText(fin, "-77.0 38.9 1.0\n-75.5 40.25 2.0\n");
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                // 18 is the zone that the output is expected in.
                using (var f = new frmCoordConvertFile(18))
                {
                    T Get<T>(string name) => (T)typeof(frmCoordConvertFile).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    // FindIndex gives -1 when no entry names WGS 84, which leaves the box with no
                    // selection.
                    foreach (var cbx in new[] { Get<System.Windows.Forms.ComboBox>("cbxCoordSysIn"), Get<System.Windows.Forms.ComboBox>("cbxCoordSysOut") })
                        cbx.SelectedIndex = cbx.Items.Cast<object>().ToList().FindIndex(o => o.ToString().Contains("WGS") && o.ToString().Contains("84"));
                    Get<System.Windows.Forms.RadioButton>("rdbDegIn").Checked = true;
                    Get<System.Windows.Forms.RadioButton>("rdbMeterOut").Checked = true;
                    var layer = new OverlayLayer();
                    layer.ReadFromFile(fin, false);
                    // The loaded layer goes straight into m_layer, where btnFileIn would put it.
                    typeof(frmCoordConvertFile).GetField("m_layer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, layer);
                    Get<System.Windows.Forms.TextBox>("txtFileOut").Text = fout;

                    // Invoked with a null sender, so the handler must not need one.
                    typeof(frmCoordConvertFile).GetMethod("btnConvert_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, System.EventArgs.Empty });
                }

                // Line 1 names the system; 77 W is 2 degrees west of the zone's meridian (75 W).
                var pts = File.ReadAllLines(fout).Skip(1).Select(l => l.Split(' ').Select(double.Parse).ToArray()).ToArray();
                // One output row per input point, with the header line already skipped.
                Assert.That(pts.Length, Is.EqualTo(2));
                // A tolerance of 5 m leaves room for small differences in the projection
                // arithmetic.
                Assert.That(pts[0][0], Is.EqualTo(326565).Within(5));
                Assert.That(pts[0][1], Is.EqualTo(4307581).Within(5));
                // The third column must pass through unchanged.
                Assert.That(pts[1][2], Is.EqualTo(2.0));
            }
            finally
            {
                DialogService.Impl = saved;
                File.Delete(fin);
                File.Delete(fout);
            }
        }

        [Test]
        public void ASecondConvertWritesTheSamePoints()
        {
            string fin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xyz"), fout = fin + ".utm.xyz";
            File.WriteAllText(fin, "-77.0 38.9 1.0\n-75.5 40.25 2.0\n");
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            try
            {
                using (var f = new frmCoordConvertFile(18))
                {
                    T Get<T>(string name) => (T)typeof(frmCoordConvertFile).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    foreach (var cbx in new[] { Get<System.Windows.Forms.ComboBox>("cbxCoordSysIn"), Get<System.Windows.Forms.ComboBox>("cbxCoordSysOut") })
                        cbx.SelectedIndex = cbx.Items.Cast<object>().ToList().FindIndex(o => o.ToString().Contains("WGS") && o.ToString().Contains("84"));
                    Get<System.Windows.Forms.RadioButton>("rdbDegIn").Checked = true;
                    Get<System.Windows.Forms.RadioButton>("rdbMeterOut").Checked = true;
                    var layer = new OverlayLayer();
                    layer.ReadFromFile(fin, false);
                    typeof(frmCoordConvertFile).GetField("m_layer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(f, layer);
                    Get<System.Windows.Forms.TextBox>("txtFileOut").Text = fout;
                    // Fetched once and invoked twice on the same form, so any state left by the
                    // first run carries into the second.
                    var convert = typeof(frmCoordConvertFile).GetMethod("btnConvert_Click", BindingFlags.Instance | BindingFlags.NonPublic);

                    convert.Invoke(f, new object[] { null, System.EventArgs.Empty });
                    // The first run's text is kept to compare with the second.
                    string first = File.ReadAllText(fout);
                    convert.Invoke(f, new object[] { null, System.EventArgs.Empty });
                    Assert.That(File.ReadAllText(fout), Is.EqualTo(first));
                }
            }
            finally
            {
                DialogService.Impl = saved;
                File.Delete(fin);
                File.Delete(fout);
            }
        }
    }
}
