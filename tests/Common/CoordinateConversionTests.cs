using EVRALIX.Common.Mapping;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // The horizontal coordinate converter (frmHorizontal_Coordinate_Converter.btnConvert_Click) builds a
    // Projection on each chosen datum, sets its meridian and scale factor, and goes
    // UTM_2_Geo -> BLH2WGS84 -> WGS842BLH -> Geo_2_UTM.
    [TestFixture]
    public class CoordinateConversionTests
    {
        // Snyder, Map Projections - A Working Manual (USGS PP 1395), p. 269: Clarke 1866,
        // lat 40.5 N, lon 73.5 W, central meridian 75 W, k0 0.9996: x = 127 106.5 m, y = 4 484 124.4 m.
        [Test]
        public void GeographicToUtmMatchesSnydersExample()
        {
            var projection = new Projection(new NAD27()) { Meridian = -75.0, ScaleFactor = 0.9996 };
            projection.Geo_2_UTM(-73.5, 40.5, out double x, out double y);
            Assert.That(x, Is.EqualTo(500000.0 + 127106.5).Within(0.1));
            Assert.That(y, Is.EqualTo(4484124.4).Within(0.1));
        }

        [Test]
        public void UtmToGeographicInvertsTheProjection()
        {
            var projection = new Projection(new NAD27()) { Meridian = -75.0, ScaleFactor = 0.9996 };
            projection.UTM_2_Geo(627106.5, 4484124.4, out double lon, out double lat);
            Assert.That(lon, Is.EqualTo(-73.5).Within(1e-6));
            Assert.That(lat, Is.EqualTo(40.5).Within(1e-6));
        }

        // The NAD27 -> WGS84 shift (-8, 160, 176 m, Clarke 1866 -> WGS-84 ellipsoid) moves that point
        // 1.60" east and (within 0.02") not north, as Molodensky's formulas give; converting back restores it.
        [Test]
        public void DatumShiftThroughWgs84GoesAndComesBack()
        {
            var nad27 = new Projection(new NAD27()) { Meridian = -75.0, ScaleFactor = 0.9996 };
            var wgs84 = new Projection(new CoordSys()) { Meridian = -75.0, ScaleFactor = 0.9996 };
            nad27.UTM_2_Geo(627106.5, 4484124.4, out double lon, out double lat);
            nad27.BLH2WGS84(lon, lat, 0.0, out double lonW, out double latW, out double hW);
            Assert.That((lonW - lon) * 3600.0, Is.EqualTo(1.60).Within(0.02));
            Assert.That((latW - lat) * 3600.0, Is.EqualTo(0.0).Within(0.02));
            wgs84.WGS842BLH(lonW, latW, hW, out double lonOut, out double latOut, out _);
            Assert.That(lonOut, Is.EqualTo(lonW).Within(1e-12));
            nad27.WGS842BLH(lonW, latW, hW, out double lonBack, out double latBack, out _);
            nad27.Geo_2_UTM(lonBack, latBack, out double x, out double y);
            Assert.That(x, Is.EqualTo(627106.5).Within(0.01));
            Assert.That(y, Is.EqualTo(4484124.4).Within(0.01));
        }
    }
}

namespace EVRALIX.Tests.Common
{
    // The coordinate system dialog (frmProjection) offers the zone it is given: OK on a southern
    // zone gives WGS 84 / UTM in that zone, south.
    [TestFixture]
    public class CoordinateSystemDialogTests
    {
        [Test]
        public void OkOnASouthernZoneGivesWgs84UtmSouth()
        {
            using (var dlg = new frmProjection(null, -33, 0))
            {
                typeof(frmProjection).GetMethod("btnOK_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(dlg, new object[] { null, System.EventArgs.Empty });
                Assert.That(dlg.DialogResult, Is.EqualTo(System.Windows.Forms.DialogResult.OK));
                Assert.That(dlg.CoordSys.Name, Is.EqualTo("WGS 84 / UTM zone 33S"));
            }
        }
    }
}
