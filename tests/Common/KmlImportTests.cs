/*
 * Writes a small KML file with dot decimals, reads it through an overlay layer while the thread
 * culture is German, and checks that the one polyline's X and Y equal the file's longitude and
 * latitude.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // A .kml opened in an overlay layer (OverlayLayer.ReadFromFile, KeyHoleReader) on a machine whose
    // locale writes decimals with a comma: the LineString's lon,lat come in as the file writes them.
    [TestFixture]
    public class KmlImportTests
    {
        [Test]
        public void DotDecimalCoordinatesAreReadUnderACommaLocale()
        {
            string kml = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".kml");
            File.WriteAllText(kml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>" +
                "<Placemark><name>River</name><LineString><coordinates>105.85,21.03,0 105.8625,21.04,0</coordinates></LineString></Placemark>" +
                "</Document></kml>");
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so parsing "105.85" by the current culture would
            // not give 105.85.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var layer = new OverlayLayer();
                layer.ReadFromFile(kml, false);
                var line = layer.Objects.OfType<Polyline3D>().Single();
                Assert.That(line.Points.Select(p => (p.X, p.Y)), Is.EqualTo(new[] { (105.85, 21.03), (105.8625, 21.04) }));
            }
            finally
            {
                // Restores the culture so later tests on this thread run under the one they
                // started with.
                Thread.CurrentThread.CurrentCulture = saved;
                File.Delete(kml);
            }
        }
    }
}
