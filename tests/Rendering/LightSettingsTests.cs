using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using NUnit.Framework;
using GLControl = OpenTK.WinForms.GLControl;

namespace EVRALIX.Tests.Rendering
{
    /// <summary>
    /// The 3D view's light, saved in the [&lt;view&gt;.Light] section of a 3D layout and read back when
    /// the layout is loaded (Light applies itself to the current GL context, so one is made current).
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class LightSettingsTests
    {
        static void Save(string path)
        {
            using (var fo = new StreamWriter(path))
            {
                fo.WriteLine("[View3D.Light]");
                Light.WriteIniFile(fo, "View3D", "Light");
            }
        }

        static void Load(string path)
        {
            using (var fi = new IniFile(path))
                Light.ReadIniFile(fi, "View3D.Light", "");
        }

        // On a machine whose decimal separator is a comma, the light saved with a layout comes back
        // with the same direction and strengths.
        [Test]
        public void LightSavedUnderACommaCultureIsReadBackTheSame()
        {
            string before = Path.GetTempFileName(), saved = Path.GetTempFileName();
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            using (var form = new Form())
            using (var surface = new GLControl { Dock = DockStyle.Fill })
            {
                form.Controls.Add(surface);
                form.Show();
                Application.DoEvents();
                surface.MakeCurrent();
                Save(before);
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    Light.SetPosition(30, 45);
                    Light.GlobalAmbient = 35;
                    Light.Diffuse = 80;
                    Save(saved);
                    Light.SetPosition(200, 10);
                    Light.GlobalAmbient = 50;
                    Light.Diffuse = 100;

                    Load(saved);

                    Assert.That(Light.Azimuth, Is.EqualTo(30).Within(0.01));
                    Assert.That(Light.Altitude, Is.EqualTo(45).Within(0.01));
                    Assert.That(Light.GlobalAmbient, Is.EqualTo(35).Within(0.01));
                    Assert.That(Light.Diffuse, Is.EqualTo(80).Within(0.01));
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                    Load(before);
                    Thread.CurrentThread.CurrentCulture = culture;
                    File.Delete(before);
                    File.Delete(saved);
                }
            }
        }
    }
}
